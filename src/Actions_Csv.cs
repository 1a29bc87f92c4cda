/*
 * Converts between one line of delimited text and a list of cell strings, and encloses a single
 * cell value for writing. UnescapeLineToFieldList walks the line with one index, reading a cell
 * that starts with a double quote as quoted text and any other cell up to the next delimiter.
 * EscapeCell produces the form that reading expects when the delimiter is a comma. Both methods
 * are static and keep no state between calls.
 */
using System.Collections.Generic;

using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Galdetec.ListGraphic
{
    public abstract class Actions_Csv
    {
        /// <summary>
        /// 行を、セルリストにする。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="chDelimiter"></param>
        /// <returns></returns>
        public static List<string> UnescapeLineToFieldList(string source, char chDelimiter)
        {
            int sLength = source.Length;
            List<string> productionList = new List<string>();

            // An empty line gives an empty list, not one empty cell.
            if (1 <= source.Length)
            {
                char chCurrent;
                StringBuilder sb = new StringBuilder();
                int i = 0;
                while (i < sLength)
                {
                    sb.Length = 0;

                    chCurrent = source[i];
                    // A delimiter where a cell would start is an empty cell: it is consumed and the
                    // empty buffer is added below. Example: a,,b gives a, empty, b.
                    if (chDelimiter == chCurrent)
                    {
                        i++;
                    }
                    else if ('"' == chCurrent)
                    {
                        i++;
                        //セルが囲いで括られているとき
                        while (i < sLength)
                        {
                           chCurrent = source[i];
                            if ('"' == chCurrent)
                            {
                                if (i + 1 == sLength)
                                {
                                    //　囲いの終わり
                                    i++;
                                    break;
                                }
                                // Two quotes in a row stand for one literal quote, so "a""b" gives
                                // a"b.
                                if ('"' == source[i + 1])
                                {
                                    //　囲いの２連続＝囲いの１つ
                                    i += 2;
                                    sb.Append('"');
                                    continue;
                                }
                                else
                                {
                                    //　囲いの終わり
                                    i += 2;
                                    // Steps over the closing quote and the one character after it,
                                    // which is taken to be the delimiter without being checked.
                                    break;
                                }
                            }
                            else
                            {
                                //　囲い中
                                sb.Append(chCurrent);
                                i++;
                            }
                        }
                    }
                    else
                    {
                        //セルが囲いで括られていないとき
                        sb.Append(chCurrent);
                        i++;

                        while (i < sLength)
                        {
                           chCurrent = source[i];
                            // A quote met here is copied as an ordinary character; only the
                            // delimiter ends an unquoted cell.
                            if (chDelimiter != chCurrent)
                            {
                                sb.Append(chCurrent);
                                i++;
                            }
                            else
                            {
                                // The delimiter is consumed with the cell, so a trailing delimiter
                                // adds no empty last cell: a, gives only a.
                                i++;
                                break;
                            }
                        }
                    }
                    // Also reached for a quoted cell with no closing quote, whose text up to the
                    // line end becomes the cell.
                    productionList.Add(sb.ToString());
                }
            }
            return productionList;
        }

        /// <summary>
        /// 表のセル値を、CSVのセルに収めるための変形。
        /// </summary>
        /// <param name="source"></param>
        /// <returns>CSVに書き込む要領の、セル値。</returns>
        public static string EscapeCell(string source)
        {
            int sLength = source.Length;

            // Set by a comma or a quote; every other character, line breaks included, is copied
            // without causing the cell to be enclosed.
            bool dqUp = false;
            char chCurrent;

            StringBuilder
                sb = new StringBuilder();

            int i = 0;
            while (i < sLength)
            {
                chCurrent = source[i];
                if (',' == chCurrent)
                {
                    dqUp = true;
                    sb.Append(chCurrent);
                    i++;
                }
                else if ('"' == chCurrent)
                {
                    dqUp = true;
                    // Each quote is doubled, so 5"x becomes "5""x" once enclosed.
                    sb.Append("\"\"");
                    i++;
                }
                else
                {
                    sb.Append(chCurrent);
                    i++;
                }
            }
            if (dqUp)
            {
                // Enclosing waits until the whole value is scanned, since only then is the need
                // known; an empty value stays empty.
                sb.Insert(0, '"');
                sb.Append('"');
            }

            return sb.ToString();
        }
    }
}
