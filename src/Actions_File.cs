/*
 * Builds the paths of the report folder and the report files inside it, and writes report text to
 * disk. Every path property builds its string afresh on each read. Each file path goes through
 * Path_ReportDirectory, so changing where reports live only means changing that one property.
 * CanWrite is a check to run before Write: it opens the target for writing once and reports
 * failure both through its out message and a warning box.
 */
using System;

using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Galdetec.ListGraphic
{
    /// <summary>
    /// ファイル関連の定値置き場。
    /// </summary>
    public abstract class Actions_File
    {
        /// <summary>
        /// "レポート"フォルダーのパス。
        /// </summary>
        /// <returns></returns>
        public static string Path_ReportDirectory
        {
            get
            {
                StringBuilder
                    buildPath = new StringBuilder();

                //レポートを収めるフォルダー
                buildPath.Append(Application.StartupPath);
                // Application.StartupPath is the folder of the running executable, so the report
                // folder follows the program, not the current working directory.
                buildPath.Append(Path.DirectorySeparatorChar);
                buildPath.Append("レポート");

                return buildPath.ToString();
            }
        }

        /// <summary>
        /// "report_LoadGraphic.csv"のパス。
        /// </summary>
        /// <returns></returns>
        public static string Path_ReportLoadgraphicCsv
        {
            get
            {
                StringBuilder
                    buildPath = new StringBuilder();

                //スキャン結果１のファイル
                buildPath.Append(Path_ReportDirectory);
                buildPath.Append(Path.DirectorySeparatorChar);
                buildPath.Append("report_loadGraphic.csv");

                return buildPath.ToString();
            }
        }

        /// <summary>
        /// "report_Local.csv"のパス。
        /// </summary>
        public static string Path_ReportLocalCsv
        {
            get
            {
                StringBuilder
                    buildPath = new StringBuilder();

                //スキャン結果１のファイル
                buildPath.Append(Path_ReportDirectory);
                buildPath.Append(Path.DirectorySeparatorChar);
                buildPath.Append("report_local.csv");

                return buildPath.ToString();
            }
        }

        /// <summary>
        /// "report_Function.csv"のパス。
        /// </summary>
        public static string Path_ReportFunctionCsv
        {
            get
            {
                StringBuilder
                    buildPath = new StringBuilder();

                //スキャン結果１のファイル
                buildPath.Append(Path_ReportDirectory);
                buildPath.Append(Path.DirectorySeparatorChar);
                buildPath.Append("report_function.csv");

                return buildPath.ToString();
            }
        }

        /// <summary>
        /// "report_Functioncall.csv"のパス。
        /// </summary>
        public static string Path_ReportFunctioncallCsv
        {
            get
            {
                StringBuilder
                    buildPath = new StringBuilder();

                //スキャン結果１のファイル
                buildPath.Append(Path_ReportDirectory);
                buildPath.Append(Path.DirectorySeparatorChar);
                buildPath.Append("report_functioncall.csv");

                return buildPath.ToString();
            }
        }

        /// <summary>
        /// Path of the HTML report file in the report folder, built the same way as the CSV paths.
        /// </summary>
        public static string Path_ReportGraphicHtml
        {
            get
            {
                StringBuilder
                    buildPath = new StringBuilder();

                //スキャン結果１のファイル
                buildPath.Append(Path_ReportDirectory);
                buildPath.Append(Path.DirectorySeparatorChar);
                buildPath.Append("report_graphic.html");

                return buildPath.ToString();
            }
        }


        /// <summary>
        /// ファイルにテキストを書き込む。
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="text">テキスト</param>
        public static void Write(string path,string text)
        {
            // WriteAllText creates the file or replaces any existing content and writes the text
            // in Shift-JIS; it throws if the report folder does not exist, as nothing here creates
            // it.
            File.WriteAllText(path, text, Encoding.GetEncoding("Shift-JIS"));
        }

        /// <summary>
        /// ファイルに書き込めるか、試す。
        /// </summary>
        /// <param name="path">ファイルのパス</param>
        /// <param name="errorMessage">エラーメッセージ</param>
        /// <returns>書き込めれば真。</returns>
        public static bool CanWrite(string path,out string errorMessage)
        {
            bool booleanReturn = true;
            errorMessage = "";

            StreamWriter
                write = null;

            try
            {
                // Opening a StreamWriter on the path creates the file or empties an existing one,
                // so a successful check leaves an empty file behind. It fails, for example, when
                // another program has the file locked or the folder is missing.
                write = new StreamWriter(path);
            }
            catch (Exception ex)
            {
                StringBuilder
                    buildPath = new StringBuilder();

                // The message asks the user to close the file, then gives the path, a blank line
                // and the full exception text.
                buildPath.AppendLine("ファイルを閉じて下さい。");
                buildPath.AppendLine(path);
                buildPath.AppendLine();
                buildPath.AppendLine(ex.ToString());

                errorMessage = buildPath.ToString();

                // The warning is displayed here already, so the message the caller receives has
                // been shown once.
                MessageBox.Show(
                    errorMessage,
                    "警告",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                booleanReturn = false;
            }
            finally
            {
                // The writer is closed whether or not opening succeeded, so the check itself does
                // not keep the file locked.
                if (null != write)
                {
                    write.Close();
                }
            }

            return booleanReturn;
        }

    }
}
