/*
 * Tags names in a script line with the file and line they were read from, strips such tags again,
 * and looks a tagged name up among recorded assignments. Marking splits the line into tokens and
 * copies whitespace and double-quoted spans unchanged. Every token passes through
 * Marking_EndToken, which prefixes those starting with a letter with a tag of the form
 * {"file*line"}. Demarking reads that form back with a regular expression. ExpandVariable chains
 * Demarking with LocalTable.FindLocalDecralation, falling back to the caller's position when the
 * name carries no tag.
 */
using System;

using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using System.Linq;

namespace Galdetec.ListGraphic
{
    /// <summary>
    /// 変数名に対する処理
    /// </summary>
    public abstract class Actions_Variablename
    {
        /// <summary>
        /// 変数名にマークを付ける。
        /// </summary>
        /// <param name="src">ソーステキスト</param>
        /// <param name="file">スキャン元ファイル名。</param>
        /// <param name="lineCount">スキャン元行数。</param>
        /// <returns></returns>
        /// <remarks>
        /// お手本[ {_location}..{_house} ]
        /// → [ { "test1.ls*1" } {_location}.. { "test1.ls*1" } {_house}  ]
        /// 
        /// 行コメント内なら変更しない。
        /// 
        /// 抜き書きでローカル変数が分かるようマークを付ける。
        /// </remarks>
        public static string Marking(string src,string file,int lineCount)
        {
            StringBuilder buildPath = new StringBuilder();

            if (0< src.Length)
            {
               bool wsUp = true;

                string textWork = src;
                StringBuilder token = new StringBuilder();

                char beforeChar = ' ';

                // True while inside a double-quoted span, whose characters are copied as they are
                // and never tokenised; a quote preceded by a backslash neither opens nor closes a
                // span.
                bool comment = false;
                int cuttingLen;

                // Each pass copies whitespace and quoted text to the output until it meets one
                // token character, adds that character to token and breaks; textWork is then cut
                // past everything the pass consumed.
                while (0 < textWork.Length)
                {
                    comment = false;
                    cuttingLen = 0;
                    foreach (char ch in textWork)
                    {
                        if (comment)
                        {
                            // 行コメント内
                            buildPath.Append(ch);

                            if ('"' == ch
                                && '\\' != beforeChar
                                )
                            {
                                comment = false;
                            }
                        }
                        else if ('"' == ch
                            && '\\' != beforeChar
                            )
                        {
                            // 行コメント開始
                            comment = true;

                            if (! wsUp)
                            {
                                // あと処理
                                buildPath.Append(Marking_EndToken(token.ToString(), file, lineCount));
                                token.Clear();
                            }

                            buildPath.Append(ch);
                        }
                        else if (Char.IsWhiteSpace(ch))
                        {
                            if (! wsUp)
                            {
                                // あと処理
                                buildPath.Append(Marking_EndToken(token.ToString(), file, lineCount));
                                token.Clear();
                            }

                            buildPath.Append(ch);
                        }
                        else
                        {
                            token.Append(ch);
                            wsUp = false;
                            beforeChar = ch;
                            cuttingLen++;
                            break;
                        }
                        wsUp = false;
                        beforeChar = ch;
                        cuttingLen++;
                    }
                    textWork = textWork.Substring(cuttingLen, textWork.Length - cuttingLen);
                }
                if (0 < token.Length)
                {
                    // あと処理
                    buildPath.Append(Marking_EndToken(token.ToString(), file, lineCount));
                    token.Clear();
                }
            }
            return buildPath.ToString();
        }

        /// <summary>
        /// マーキングするかの判定　＆　マーキング
        /// </summary>
        /// <param name="srcToken">ソーストークン</param>
        /// <param name="file">スキャン元ファイル名。</param>
        /// <param name="lineCount">スキャン元行数。</param>
        /// <returns>マーキング済みトークン</returns>
        private static string Marking_EndToken(string srcToken, string file, int lineCount)
        {
            string returnText;
            if (0 < srcToken.Length)
            {
                // Char.IsLetter is false for digits and underscores, so tokens such as 10 or _name
                // come back unmarked.
                if (Char.IsLetter(srcToken.First()))
                {
                    StringBuilder buildPath = new StringBuilder();

                    // This tag layout must stay in step with the pattern in Demarking, which
                    // expects a file name without * and a decimal line number.
                    buildPath.Append("{\"");
                    buildPath.Append(file);
                    buildPath.Append("*");
                    buildPath.Append(lineCount);
                    buildPath.Append("\"}");

                    buildPath.Append(srcToken);
                    returnText = buildPath.ToString();
                }
                else
                {
                    returnText = srcToken;
                }
            }
            else
            {
                returnText = srcToken;
            }
            return returnText;
        }

        /// <summary>
        /// ソーステキストからマークを取り外す。
        /// </summary>
        /// <param name="src">ソーステキスト</param>
        /// <param name="file">マーク後の書式に埋め込まれていた、行の書かれているファイル名。</param>
        /// <param name="lineCount">マーク後の書式に埋め込まれていた、行の行番号。</param>
        /// <returns></returns>
        public static string Demarking(string src,out string file,out int lineCount)
        {
            file = "";
            lineCount = 0;

            // The pattern is not anchored, so any text before the first tag is dropped with it,
            // and at least one character must follow the tag for a match.
            Regex regDemarking = new Regex(@"\{""([^\*]+)\*(\d+)""\}(.+)", RegexOptions.Singleline);
            Match match = regDemarking.Match(src);
            string returnText = src;

            while (match.Success)
            {
                file = match.Groups[1].Value;
                // TryParse leaves lineCount at 0 when the digits overflow an int.
                int.TryParse(match.Groups[2].Value, out lineCount);
                returnText = match.Groups[3].Value;

                match = regDemarking.Match(returnText);
            }

           return returnText;
        }

        /// <summary>
        /// 変数値をローカルテーブルから参照する。
        /// </summary>
        /// <param name="currentFile">スキャン元ファイル名。</param>
        /// <param name="currentLineCount">スキャン元行数。</param>
        /// <param name="variableName">変数名</param>
        /// <param name="variableValue">変数値。</param>
        /// <param name="report_Local">参照するローカルテーブル</param>
        /// <param name="errorMessage">エラーなら。</param>
        /// <returns>成功なら　真。</returns>
        /// <remarks>
        /// true
        ///   string variableValue変数値
        /// </remarks>
        public static bool ExpandVariable(
            string currentFile, int currentLineCount,
            string variableName, out string variableValue,
            LocalTable report_Local,
            out string errorMessage)
        {
            bool componentBoolean = true;
            variableValue = variableName;
            errorMessage = "";

            // マークしてあるか？
            string file;
            int lineCount;
            string shortVariableName =
                Actions_Variablename.Demarking(variableName, out file, out lineCount);
            if ("" == file && 0 == lineCount)
            {
                file = currentFile;
                lineCount = currentLineCount;
            }

            // ローカル変数テーブルから、見つかる
            DataRow localRow
                = report_Local.FindLocalDecralation(
                    file, shortVariableName, lineCount
                );
            // FindLocalDecralation only returns an assignment in the same file on an earlier line,
            // the latest such one; an assignment on the same line as the use is not found.
            if (null == localRow)
            {
                errorMessage = "Error(Name):　変数「" + variableName + "」が使われていましたが、該当するローカル変数はありませんでした。";
                componentBoolean = false;
            }
            else
            {
                // Value holds the right-hand side as LocalTable captured it, quotes included, for
                // example "abc" with its quotes.
                variableValue = (string)localRow["Value"];
            }

            return componentBoolean;
        }
    }
}
