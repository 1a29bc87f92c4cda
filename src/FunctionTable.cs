/*
 * Collects function definitions found in script files into an in-memory table of file, line, name
 * and parameter text, and answers which definition a given line falls under. ScanFileLines_1syume
 * adds one row per matching line, with Line counting from 1. Rows stay in the order they were
 * added, which is also the order ReportCsv writes them. FindFunctionSignature relies on those line
 * numbers and takes the last definition in the same file that starts before the given line.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;

namespace Galdetec.ListGraphic
{
     public class FunctionTable
    {
        /// <summary>
        /// Access to DB.
        /// </summary>
        private DataTable Table { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FunctionTable()
        {
            Table = new DataTable();
            Table.Columns.Add("Program");
            // Line is typed Int32 so that filters such as Line<12 and sorting compare numbers, not
            // text.
            Table.Columns.Add("Line", Type.GetType("System.Int32"));
            Table.Columns.Add("Name");
            Table.Columns.Add("Params");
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
            // Takes a DataColumn filter expression and a sort string, and returns an empty array
            // when nothing matches.
            return Table.Select(where, orderBy);
        }

        /// <summary>
        /// CreateInitDataRow.
        /// </summary>
        /// <returns></returns>
        public DataRow NewRow()
        {
            // The row has this table's columns but is not part of the table until Add is called.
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
        /// function abc (def)
        /// </remarks>
        public void ScanFileLines_1syume(string file, string[] lines)
        {
            Regex regexFunction = new Regex(
                @"\s*function\s*([^\s\(]*)\s*\(\s*([^\)]*)\)\s*"
                , RegexOptions.Compiled | RegexOptions.Singleline
            );

            int lineCount = 1;
            foreach (string line in lines)
            {
                // The pattern is not anchored and Params stops at the first closing parenthesis.
                // function draw (x, y) gives Name draw and Params x, y, while myfunction(x) also
                // matches, with an empty Name.
                Match match = regexFunction.Match(line);
                if (match.Success)
                {
                    // 登録
                    DataRow row = this.NewRow();
                    row["Program"] = file;
                    row["Line"] = lineCount;
                    row["Name"] = match.Groups[1];
                    row["Params"] = match.Groups[2];
                    Add(row);
                }
                lineCount++;
            }
        }

        /// <summary>
        /// テーブルの内容を、csv形式のテキストに成型する。
        /// </summary>
        /// <returns>csv形式のテキスト</returns>
        public string ReportCsv()
        {
            StringBuilder buildPath = new StringBuilder();
            buildPath.Append("No");
            buildPath.Append(",Program");
            buildPath.Append(",Line");
            buildPath.Append(",Name");
            buildPath.Append(",Params");

            // AppendLine ends each record with Environment.NewLine.
            buildPath.AppendLine();

            // No is a running count in table order, not a stored column.
            int no = 1;
            foreach (DataRow row in this.Rows)
            {
                buildPath.Append(Actions_Csv.EscapeCell(no.ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Program"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Line"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Name"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Params"].ToString()));
                buildPath.AppendLine();

                no++;
            }

            return buildPath.ToString();
        }

        /// <summary>
        /// 同一ファイル、出現箇所判定、名前が合致　する検索。
        /// </summary>
        /// <param name="program1">プログラム</param>
        /// <param name="line1">プログラムの出現箇所</param>
        /// <returns>見つけた行</returns>
        public DataRow FindFunctionSignature(
            string program1, int line1)
        {
            DataRow returnRow = null;

            StringBuilder buildWhere = new StringBuilder();
            // There is no name filter and only start lines are compared. Any line after a
            // definition, up to the next definition, resolves to it.
            // [ ] * % are put in brackets, so like compares the whole path.
            buildWhere.Append("Program like '");
            buildWhere.Append(Regex.Replace((program1 ?? "").Replace("'", "''"), @"[\[\]\*%]", "[$0]"));
            buildWhere.Append("' and ");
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
