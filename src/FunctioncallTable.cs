/*
 * Records every line that looks like a call, a name followed by parenthesised arguments and an
 * optional -- comment, in an in-memory table. It writes that table as CSV and finds all rows for a
 * given name. Rows are added in scan order, one per matching line, with Line counting from 1.
 * FindAllFunctioncall returns them ordered by file and then line.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Text.RegularExpressions;

namespace Galdetec.ListGraphic
{
    public class FunctioncallTable
    {
        /// <summary>
        /// Access to DB.
        /// </summary>
        private DataTable Table { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FunctioncallTable()
        {
            Table = new DataTable();
            Table.Columns.Add("Program");
            Table.Columns.Add("Line", Type.GetType("System.Int32"));
            Table.Columns.Add("Name");
            Table.Columns.Add("Args");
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
        /// abc(def) -- Comment
        /// </remarks>
        public void ScanFileLines_1syume(string file, string[] lines)
        {
            Regex regexFunctioncall =
            new Regex(
                @"\s*([^\s\(]*)\s*\(\s*([^\)]*)\)[^-]*(?:[-][-](.*))?\s*"
                , RegexOptions.Compiled | RegexOptions.Singleline
            );

            int lineCount = 1;
            foreach (string line in lines)
            {
                // The pattern is not anchored and needs only a ( and a later ); only the first
                // match on a line is taken. draw(x, y) -- hi gives Name draw, Args x, y and
                // Comment " hi" with its leading space. Args stop at the first ), so f(g(x)) gives
                // Args g(x. A definition line such as function f(a) is recorded too, with Name f.
                Match match = regexFunctioncall.Match(line);
                if (match.Success)
                {
                    // 登録
                    DataRow row = this.NewRow();
                    row["Program"] = file;
                    row["Line"] = lineCount;
                    row["Name"] = match.Groups[1];
                    row["Args"] = match.Groups[2];
                    row["Comment"] = match.Groups[3];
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
            buildPath.Append(",Args");
            buildPath.Append(",Comment");

            buildPath.AppendLine();

            int no = 1;
            foreach (DataRow row in this.Rows)
            {
                // Every cell, the counter included, passes through EscapeCell, so commas and
                // quotes in arguments or comments stay inside their cell.
                buildPath.Append(Actions_Csv.EscapeCell(no.ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Program"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Line"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Name"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Args"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Comment"].ToString()));
                buildPath.AppendLine();

                no++;
            }

            return buildPath.ToString();
        }

        /// <summary>
        /// 全ての関数呼び出しにヒットする検索。
        /// </summary>
        /// <param name="name1">関数名</param>
        /// <returns>見つけた行</returns>
        public DataRow[] FindAllFunctioncall(string name1)
        {
            StringBuilder buildWhere = new StringBuilder();
            buildWhere.Append("Name like '");
            // Only single quotes are escaped, so * or % in name1 act as like wildcards, e.g. draw*
            // finds every name starting with draw; without them the whole name must match.
            buildWhere.Append((name1 ?? "").Replace("'", "''"));
            buildWhere.Append("'");
            // Sorting by Program then Line lists the calls file by file, top to bottom; an empty
            // array means no call was found.
            return this.Select(buildWhere.ToString(),"Program,Line");
        }
    }
}
