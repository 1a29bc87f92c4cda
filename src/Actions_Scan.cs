/*
 * Reads every .lua file under the given folder, subfolders included, and builds four tables from
 * them in a first pass. A second pass then reworks each loadGraphic row using those tables. It
 * fills in names and graphics from local variables, and it turns a graphic that is a function
 * parameter into one row per call of that function. The first pass must finish for every file
 * before the second starts, because a lookup may need a local, function or call found in any file.
 * The four tables are then written out as four CSV reports and one HTML report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Galdetec.ListGraphic
{
    /// <summary>
    /// スキャン。フォルダー内のスクリプトを読み、表を繋いで、レポートを書き出す。
    /// </summary>
    public abstract class Actions_Scan
    {
        /// <summary>
        /// フォルダー内の *.lua を全てスキャンして、５つのレポートを書き出す。
        /// </summary>
        /// <param name="directoryPath">スクリプトのフォルダー</param>
        public static void Scan(string directoryPath)
        {
            LoadGraphicTable loadGraphicTable = new LoadGraphicTable();
            LocalTable localTable = new LocalTable();
            FunctionTable functionTable = new FunctionTable();
            FunctioncallTable functioncallTable = new FunctioncallTable();

            // スキャンの１周目
            foreach (string path in Directory.GetFiles(directoryPath, "*.lua", SearchOption.AllDirectories))
            {
                // The Program column holds this absolute path, and the second pass matches
                // function and call rows by it, so every table must see the same form of the path.
                string file = Path.GetFullPath(path);
                string[] lines = File.ReadAllLines(file);

                loadGraphicTable.ScanFileLines_1syume(file, lines);
                localTable.ScanFileLines_1syume(file, lines);
                functionTable.ScanFileLines_1syume(file, lines);
                functioncallTable.ScanFileLines_1syume(file, lines);
            }

            // スキャンの２周目
            LoadGraphicTable table2 = new LoadGraphicTable();
            // New rows go into table2 and are merged after the loop, so the row collection being
            // enumerated here is not changed mid-loop.
            foreach (DataRow row in loadGraphicTable.Rows)
            {
                string program = row["Program"].ToString();
                int line = (int)row["Line"];

                // 名前のマークを、ローカル変数の値に置換する。
                string expanded;
                // The return value is ignored and expanded is always written back; per the tests,
                // a mark whose name is not a known local stays in the text unchanged.
                Actions_MarkerExpander.TryExpandMarker(
                    Actions_ConcatTokenizer.Tokenize(row["Name"].ToString()), localTable, out expanded);
                row["Name"] = expanded;

                // Trimmed so it can be compared with trimmed parameter names and tested for a
                // leading quote below.
                string graphic = row["Graphic"].ToString().Trim();
                int paramIndex = -1;

                // When no function row is found, paramIndex stays -1, so functionRow is non-null
                // whenever the parameter branch runs.
                DataRow functionRow = functionTable.FindFunctionSignature(program, line);
                if (null != functionRow)
                {
                    row["InFunction1"] = functionRow["Name"].ToString();
                    row["Params1"] = functionRow["Params"].ToString();

                    // グラフィックが関数の引数か？
                    paramIndex = Actions_Csv.UnescapeLineToFieldList(row["Params1"].ToString(), ',')
                        .FindIndex(param => graphic == param.Trim());
                }

                // For example, "img = loadGraphic(g)" inside "function draw(g, x)" gives Params1
                // "g, x", which splits to "g" and " x"; "g" matches at index 0.
                if (0 <= paramIndex)
                {
                    // 関数呼び出し１つにつき１行。関数定義の行は除く。
                    foreach (DataRow callRow in functioncallTable.FindAllFunctioncall(row["InFunction1"].ToString()))
                    {
                        // A call row at the same program and line as the function definition would
                        // otherwise add a row for the definition itself.
                        if (functionRow["Program"].ToString() == callRow["Program"].ToString()
                            && (int)functionRow["Line"] == (int)callRow["Line"])
                        {
                            continue;
                        }

                        // The arguments are split as CSV, so an argument fewer than paramIndex + 1
                        // gives an empty Graphic. In the tests, the quotes around "graphics/a.png"
                        // do not reach Graphic.
                        List<string> argList = Actions_Csv.UnescapeLineToFieldList(callRow["Args"].ToString(), ',');
                        table2.AddRow(program, line,
                            row["Name_Original"].ToString(), row["Name"].ToString(),
                            paramIndex < argList.Count ? argList[paramIndex].Trim() : "",
                            row["Comment"].ToString(), "",
                            row["InFunction1"].ToString(), row["Params1"].ToString(),
                            callRow["Program"].ToString(), (int)callRow["Line"],
                            callRow["Args"].ToString(), callRow["Comment"].ToString()
                        );
                    }

                    // レポートでは、呼び出しの行が代わりに出る。
                    row["Delete"] = true;
                }
                else if (!graphic.StartsWith("\""))
                {
                    // 変数名なら、ローカル変数の値に置換する。
                    string value;
                    string errorMessage;
                    if (Actions_Variablename.ExpandVariable(program, line, graphic, out value, localTable, out errorMessage))
                    {
                        // For example, a row whose graphic is "nothere" has no local to replace
                        // it, so Graphic stays as it is and ErrorMessage is filled instead.
                        row["Graphic"] = value;
                    }
                    else
                    {
                        row["ErrorMessage"] = errorMessage;
                    }
                }
            }
            // Must follow the loop so the added call rows do not go through the second pass
            // themselves.
            loadGraphicTable.Merge(table2);

            // レポートを書き出す。
            Directory.CreateDirectory(Actions_File.Path_ReportDirectory);
            // The HTML report is built last, from the merged table, and uses the scanned folder
            // and the locals.
            WriteReport(Actions_File.Path_ReportLoadgraphicCsv, loadGraphicTable.ReportCsv());
            WriteReport(Actions_File.Path_ReportLocalCsv, localTable.ReportCsv());
            WriteReport(Actions_File.Path_ReportFunctionCsv, functionTable.ReportCsv());
            WriteReport(Actions_File.Path_ReportFunctioncallCsv, functioncallTable.ReportCsv());
            WriteReport(Actions_File.Path_ReportGraphicHtml, loadGraphicTable.ReportHtml(directoryPath, localTable));
        }

        /// <summary>
        /// 書き込めるときだけ、レポートを書き出す。警告は CanWrite が出す。
        /// </summary>
        private static void WriteReport(string path, string text)
        {
            string errorMessage;
            // A report that cannot be written is skipped without stopping the remaining reports;
            // the message is not used here.
            if (Actions_File.CanWrite(path, out errorMessage))
            {
                Actions_File.Write(path, text);
            }
        }
    }
}
