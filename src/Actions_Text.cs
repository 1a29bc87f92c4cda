/*
 * Removes one pair of enclosing double quotes from a trimmed string.
 */
using System;


namespace Galdetec.ListGraphic
{
    /// <summary>
    /// テキスト処理
    /// </summary>
    public abstract class Actions_Text
    {
        /// <summary>
        /// 二重引用符で囲われたテキストの、囲いを外す。
        /// Like [ "ABC" ] → [ ABC ]
        /// Like [ "" ] → [ ]
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public static string TrimDoubleQuotation(string src)
        {
            string
                returnText = src.Trim();

            // Only a value wrapped in exactly two quotes is changed: "ABC" gives ABC and "" gives
            // empty, while "a"b" or a lone " come back trimmed but still quoted.
            if (2 <= returnText.Length
                && returnText.StartsWith("\"")
                && returnText.EndsWith("\"")
                && 0 > returnText.IndexOf('\"',1,returnText.Length-2)
                )
            {
                returnText = returnText.Substring(1,returnText.Length-2);
            }

            return returnText;
        }
    }
}
