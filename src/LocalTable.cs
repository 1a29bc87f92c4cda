using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;

namespace Galdetec.ListGraphic
{
    /// <summary>
    /// Table of assignments whose value contains a quoted string, one row per matching line, used
    /// to look up a variable's value by file and line.
    /// </summary>
    public class LocalTable
    {
        /// <summary>
        /// Access to DB.
        /// </summary>
        private DataTable Table { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public LocalTable()
        {
            Table = new DataTable();
            Table.Columns.Add("Program");
            Table.Columns.Add("Line", Type.GetType("System.Int32"));
            Table.Columns.Add("Local");
            Table.Columns.Add("Name");
            Table.Columns.Add("Value");
            Table.Columns.Add("Comment");
        }

        #region DataTable:Callユーザーが使わないように、代わりに関数化する。

        /// <summary>
        /// Selection.
        /// </summary>
        /// <param name="where"></param>
        /// <param name="orderBy"></param>
        /// <returns></returns>
        public DataRow[] Select(string where, string orderBy)
        {
            return Table.Select(where, orderBy);
        }

        /// <summary>
        /// CreateInitDataRow.
        /// </summary>
        /// <returns></returns>
        public DataRow NewRow()
        {
            return Table.NewRow();
        }

        /// <summary>
        /// ToGet DataRowCollection.
        /// </summary>
        public DataRowCollection Rows
        {
            get { return Table.Rows; }
        }

        /// <summary>
        /// Add.
        /// </summary>
        /// <param name="row"></param>
        public void Add(DataRow row)
        {
            Table.Rows.Add(row);
        }

        #endregion

        /// <summary>
        /// スキャンの１周目。
        /// 
        /// スクリプトファイル１本を処理する。
        /// </summary>
        /// <param name="file">スキャン元ファイル名。</param>
        /// <param name="lines">スキャンするテキストの内容。</param>
        /// <remarks>
        /// リフレクション付き文字列リテラル。
        /// [?<name1>] [?<cmnt1>] を消す
        /// [<toki1>] を _toki1 に変える
        /// [“] を \”に変える
        /// </remarks>
        public void ScanFileLines_1syume(string file, string[] lines)
        {
            // Optional local, then a name with no spaces, = or ~, then = or ~=, then a quoted
            // value. The value runs to the last quote on the line, so a comment that holds a quote
            // ends up in the value.
            Regex regexScript =
            new Regex(
                @"^\s*(local)?\s*([^~=\s]*)\s*(=|~=)\s*("".*"")\s*(?:[-][-](.*))?\s*"
                , RegexOptions.Compiled | RegexOptions.Singleline
            );

            // Like the pattern above, but a name .. may come before the literal, and .. plus a
            // name may follow it.
            Regex regexScriptPlus =
            new Regex(
                //_syudan_stay_1 = "製造所名：" .. _syudan_name_1 　-- 構内貼紙
                @"^\s*(local)?\s*([^~=\s]*)\s*(=|~=)\s*((?:[^\s]+\s*\.\.\s*)?"".*""\s*(?:\.\.\s*[^\s]+)?)\s*(?:[-][-](.*))?\s*"
                , RegexOptions.Compiled | RegexOptions.Singleline
            );

            int lineCount = 1;
            foreach (string line in lines)
            {
                // Every line the first pattern matches, the second matches too, so such a line is
                // added once, by the second pattern, which also keeps the .. parts.
                if (!regexScriptPlus.IsMatch(line))
                {
                    ScanFileLineA(file, lineCount, regexScript, line);
                }
                ScanFileLineA(file, lineCount, regexScriptPlus, line);
                lineCount++;
            }
        }

        /// <summary>
        /// スキャンの１周目。
        /// 
        /// スクリプトファイル１本中、１行を処理する。
        /// </summary>
        /// <param name="lines">スキャンするテキストの内容。</param>
        private void ScanFileLineA(string file, int lineCount, Regex r, string line)
        {
            Match match = r.Match(line);
            if (match.Success)
            {
                // ~= is a comparison, so only plain = assignments are kept.
                if ("~=" == match.Groups[3].Value)
                {
                    //テーブルは「代入」に限定
                    return;
                }

                // 登録
                DataRow row = this.NewRow();
                row["Program"] = file;
                row["Line"] = lineCount;
                row["Local"] = match.Groups[1];
                row["Name"] = match.Groups[2];
                // Value keeps the surrounding quotes and any .. parts.
                row["Value"] = match.Groups[4].Value;
                row["Comment"] = match.Groups[5];
                Add(row);
            }
        }

        /// <summary>
        /// テーブルの内容を、csv形式のテキストに成型する。
        /// </summary>
        /// <returns>csv形式のテキスト</returns>
        public string ReportCsv()
        {
            // The header order must match the cell order in the loop below. No is a running number
            // and is not stored.
            StringBuilder buildPath = new StringBuilder();
            buildPath.Append("No");
            buildPath.Append(",Program");
            buildPath.Append(",Line");
            buildPath.Append(",Local");
            buildPath.Append(",Name");
            buildPath.Append(",Value");
            buildPath.Append(",Comment");

            buildPath.AppendLine();

            int no = 1;
            foreach (DataRow row in Rows)
            {
                buildPath.Append(Actions_Csv.EscapeCell(no.ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Program"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Line"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Local"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Name"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Value"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Comment"].ToString()));
                buildPath.AppendLine();

                no++;
            }

            return buildPath.ToString();
        }

        /// <summary>
        /// 同一ファイル、出現箇所判定、名前が合致　する検索。
        /// </summary>
        /// <param name="program1">プログラム</param>
        /// <param name="name2">検索する変数名</param>
        /// <param name="line1">プログラムの出現箇所</param>
        /// <returns>見つけた行</returns>
        public DataRow FindLocalDecralation(
            string program1, string name2, int line1)
        {
            DataRow returnRow = null;

            StringBuilder buildWhere = new StringBuilder();
            // Single quotes are doubled for the filter syntax, and [ ] * % are put in brackets, so
            // like compares whole values.
            buildWhere.Append("Program like '");
            buildWhere.Append(Regex.Replace((program1 ?? "").Replace("'", "''"), @"[\[\]\*%]", "[$0]"));
            buildWhere.Append("' and ");
            buildWhere.Append("Name like '");
            buildWhere.Append(Regex.Replace((name2 ?? "").Replace("'", "''"), @"[\[\]\*%]", "[$0]"));
            buildWhere.Append("' and ");
            // Strictly before the line of use, so an assignment on the same line is not found.
            buildWhere.Append("Line<");
            buildWhere.Append(line1);

            DataRow[] mayBeRows =
                this.Select(buildWhere.ToString(), "Line");
                
            if (0 < mayBeRows.Length)
            {
                returnRow = mayBeRows[mayBeRows.Length - 1];
            }

            return returnRow;
        }
    }
}
