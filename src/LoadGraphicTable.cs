/*
 * Records each script line that assigns a loadGraphic call, keeping the assigned name, the graphic
 * argument and any trailing -- comment. It turns the table into a CSV or an HTML report.
 * ScanFileLines_1syume fills the first-pass columns through AddRow, leaving the other text columns
 * empty, Line2 0 and Delete false. Merge appends another table's rows and re-sorts them, and
 * ReportHtml skips rows whose Delete is true. All access goes through the wrapped DataTable, which
 * Merge replaces with a new instance.
 */
using System;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.IO;

namespace Galdetec.ListGraphic
{
    public class LoadGraphicTable
    {
        /// <summary>
        /// Access to DB.
        /// </summary>
        private DataTable Table { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public LoadGraphicTable()
        {
            Table = new DataTable();
            Table.Columns.Add("Program");
            Table.Columns.Add("Line",Type.GetType("System.Int32"));
            Table.Columns.Add("Name_Original");
            Table.Columns.Add("Name");
            Table.Columns.Add("Graphic");
            Table.Columns.Add("Comment");
            Table.Columns.Add("ErrorMessage");
            Table.Columns.Add("InFunction1");
            Table.Columns.Add("Params1");
            Table.Columns.Add("Program2");
            Table.Columns.Add("Line2", Type.GetType("System.Int32"));
            Table.Columns.Add("Args2");
            Table.Columns.Add("Comment2");
            // Delete is the only Boolean column; ReportHtml casts it directly, so every row must
            // have it set, which AddRow does.
            Table.Columns.Add("Delete",Type.GetType("System.Boolean"));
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
            // A new row has every column DBNull until it is set; AddRow sets all of them.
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
        private void Add(DataRow row)
        {
            Table.Rows.Add(row);
        }

        #endregion

        /// <summary>
        /// Add
        /// </summary>
        public void AddRow(
           string program,
           int line,
           string nameOriginal,
           string name,
           string graphic,
           string comment,
           string errorMessage,
           string inFunction1,
           string params1,
           string program2,
           int line2,
           string args2,
           string comment2
           )
        {
            DataRow row = this.NewRow();
            row["Program"] = program;
            row["Line"] = line;
            row["Name_Original"] = nameOriginal;
            row["Name"] = name;
            row["Graphic"] = graphic;
            row["Comment"] = comment;
            row["ErrorMessage"] = errorMessage;
            row["InFunction1"] = inFunction1;
            row["Params1"] = params1;
            row["Program2"] = program2;
            row["Line2"] = line2;
            row["Args2"] = args2;
            row["Comment2"] = comment2;
            // Delete always starts false; ReportHtml hides the row only once something sets it to
            // true.
            row["Delete"] = false;
            Add(row);
        }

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
        /// 
        /// stdx.OA_position("_punker_001")			-- ﾊﾟﾝｶ
        /// --wall01 = loadGraphic("graphics/objects/super_scenery/phin_s_restcabin_sleep.png");
        /// base_99998 = loadGraphic("graphics/objects/item/tent.png");
        /// item_class2 = loadGraphic("[[graphics/miracle/レンタルチョコ.png]]");
        /// </remarks>
        public void ScanFileLines_1syume(string file, string[] lines)
        {
            Regex regexLoadGraphic = new Regex(
                @"\s*(.*)\s*=\s*loadGraphic\s*\(\s*(.*)\)[^-]*(?:--(.*))?\s*"
                , RegexOptions.Compiled | RegexOptions.Singleline
            );

            int lineCount = 1;
            // Line numbers count from 1 in line order, and at most one row is added per line.
            foreach (string line in lines)
            {
                // The greedy groups split at the last = before loadGraphic and at the last ) on
                // the line. base_1 = loadGraphic("a.png"); -- x gives name "base_1 " with its
                // trailing space, graphic "a.png" with its quotes, and comment " x". A line
                // starting with -- matches as well, the -- staying in the name.
                Match match = regexLoadGraphic.Match(line);
                if (match.Success)
                {
                    // 登録

                    string str_name = match.Groups[1].Value;
                    string graphic = match.Groups[2].Value;

                    string name_AppendMarker;
                    string str_name_open;
                    string str_name_close;
                    string name_original;
                    // When OpenBlacket returns true, it hands back an opening part, a middle part
                    // and a closing part. Only the middle part goes through AppendMarker with this
                    // file and line, then the three are joined again. When it returns false, the
                    // matched name is used unchanged.
                    if (Actions_BlacketOpener.OpenBlacket(str_name,
                        out str_name_open, out name_AppendMarker, out str_name_close,
                        file, lineCount)
                        )
                    {
                        // 括弧を開ける成功

                        // "マーキングを付ける。
                        Actions_AppendMarker.AppendMarker(name_AppendMarker,
                            out name_AppendMarker, file, lineCount);

                        // 再度、括弧で囲い直す。
                        name_original = str_name_open + name_AppendMarker + str_name_close;
                    }
                    else
                    {
                        // 括弧を開けるスキップ
                        name_original = str_name;
                    }

                    // The matched name goes into Name_Original and the possibly marked one into
                    // Name; the empty strings and 0 fill ErrorMessage, InFunction1, Params1,
                    // Program2, Line2, Args2 and Comment2.
                    AddRow(file, lineCount,
                        str_name, name_original,
                        graphic, match.Groups[3].Value,
                        "", "", "", "", 0,
                        "", ""
                    );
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
            buildPath.Append(",Name_Original");
            buildPath.Append(",Name");
            buildPath.Append(",Graphic");
            buildPath.Append(",Comment");
            buildPath.Append(",ErrorMessage");
            buildPath.Append(",InFunction1");
            buildPath.Append(",Params1");
            buildPath.Append(",Program2");
            buildPath.Append(",Line2");
            buildPath.Append(",Args2");
            buildPath.Append(",Comment2");
            buildPath.Append(",Delete");

            buildPath.AppendLine();

            int no = 1;
            foreach (DataRow row in this.Rows)
            {
                // The CSV keeps every row, deleted ones included, with Delete written as True or
                // False, so its No differs from the HTML numbering once rows are deleted.
                buildPath.Append(Actions_Csv.EscapeCell(no.ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Program"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Line"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Name_Original"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Name"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Graphic"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Comment"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["ErrorMessage"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["InFunction1"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Params1"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Program2"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Line2"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Args2"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Comment2"].ToString()));
                buildPath.Append(",");
                buildPath.Append(Actions_Csv.EscapeCell(row["Delete"].ToString()));
                buildPath.AppendLine();

                no++;
            }

            return buildPath.ToString();
        }

        /// <summary>
        /// テーブルの内容を、html形式のテキストに成型する。
        /// </summary>
        /// <returns>html形式のテキスト</returns>
        /// <remarks>
        /// Path.DirectorySeparatorChar が使われていても、webでは「/」のままにしておくこと。
        /// </remarks>
        public string ReportHtml(string directoryPath , LocalTable localTable)
        {
            StringBuilder buildPath = new StringBuilder();
            // The page wrapper is written once around all entries, so an empty or fully deleted
            // table still gives a complete page with no entries.
            buildPath.AppendLine(@"<html>
<head>
    <title>レポート：　グラフィック</title>
</head>
<body>");

            int no = 1;
            foreach (DataRow row in this.Rows)
            {
                // Deleted rows are skipped without advancing no, so with the second of three rows
                // deleted the headings read No.1 and No.2.
                bool del = (bool)row["Delete"];
                if (!del)
                {

                    buildPath.Append("<h1>No.");
                    buildPath.Append(no);
                    buildPath.Append("　");
                    // The heading joins the counter, Comment and, when not empty, Comment2,
                    // separated by full-width spaces.
                    buildPath.Append(row["Comment"].ToString());
                    string rowComment2 = row["Comment2"].ToString();
                    if ("" != rowComment2)
                    {
                        buildPath.Append("　");
                        buildPath.Append(rowComment2);
                    }
                    buildPath.Append("</h1>");
                    buildPath.AppendLine();
                    // Each entry's body sits in an indented div holding the program link with its
                    // line, the name, the graphic link and the image.
                    buildPath.Append("<div style=\"margin-left:40px; margin-bottom:20px;\">");
                    buildPath.AppendLine();
                    buildPath.Append("<a href=\"");
                    // The program name is written as stored, both as link target and as link text.
                    buildPath.Append(row["Program"].ToString());
                    buildPath.Append("\">");
                    buildPath.Append(row["Program"].ToString());
                    buildPath.Append("</a>");
                    buildPath.Append("　(");
                    buildPath.Append(row["Line"].ToString());
                    buildPath.Append(")　");
                    buildPath.Append("<br/>");
                    buildPath.AppendLine();

                    string name = row["Name"].ToString();
                    buildPath.Append(name);
                    buildPath.Append("　=<br/>");
                    buildPath.AppendLine();

                    // Graphic is stored with its quotes, so they are stripped before joining. With
                    // directoryPath root and Graphic "img/a.png" on Windows, the link becomes
                    // root\img/a.png, the separator only coming between the two parts.
                    string graphic = Actions_Text.TrimDoubleQuotation(row["Graphic"].ToString());
                    string regularGraphicPath
                        = directoryPath + Path.DirectorySeparatorChar + graphic;

                    buildPath.Append("　　　　<a href=\"");
                    buildPath.Append(regularGraphicPath);
                    buildPath.Append("\">");
                    buildPath.Append(regularGraphicPath);
                    buildPath.Append("</a><br/>");
                    buildPath.AppendLine();

                    buildPath.Append("　<img src=\"");
                    // The image source is built from the same parts again, so it matches the link
                    // text above.
                    buildPath.Append(directoryPath);
                    buildPath.Append(Path.DirectorySeparatorChar);
                    buildPath.Append(graphic);
                    buildPath.Append("\" alt=\"");
                    buildPath.Append(row["Name"].ToString());
                    buildPath.Append("\"><br/>");
                    buildPath.AppendLine();

                    buildPath.Append("</div>");
                    buildPath.AppendLine();
                    buildPath.AppendLine();
                    no++;
                }

            }
            buildPath.AppendLine(@"</body>
</html>");

            return buildPath.ToString();
        }

        /// <summary>
        /// テーブルのマージ。
        /// </summary>
        /// <param name="table2"></param>
        public void Merge(LoadGraphicTable table2)
        { 
            //テーブルをマージ
            Table.Merge(table2.Table);

            // ソートしてから・・・

            DataRow[] sortedRows = Table.Select(null,"Program,Line,Program2,Line2");

            // Merge above appends table2's rows, as the table has no primary key to match them on.
            // Select then orders all rows by Program, Line, Program2 and Line2, with the line
            // columns comparing as numbers.
            DataTable sortedTable = Table.Clone();
            foreach (DataRow row in sortedRows)
            {
                // Clone copies only the columns, and ImportRow copies each row's values into the
                // new table in sorted order.
                sortedTable.ImportRow(row);
            }
            // Table now refers to the new sorted instance, so a Rows collection taken before Merge
            // still belongs to the old table.
            Table = sortedTable;
        }
    }
}
