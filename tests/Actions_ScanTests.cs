/*
 * Writes two small Lua files into a fresh temp folder, runs a full scan, and checks the CSV and
 * HTML reports against the rows each sample line should produce.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Galdetec.ListGraphic.Tests
{
    public class Actions_ScanTests
    {
        private static string ScanSample()
        {
            // The random folder name keeps runs apart, and the "sub" folder checks that subfolders
            // are scanned too.
            string directoryPath = Path.Combine(Path.GetTempPath(), "[" + Path.GetRandomFileName() + "]");
            Directory.CreateDirectory(Path.Combine(directoryPath, "sub"));
            File.WriteAllLines(Path.Combine(directoryPath, "test1.lua"), new[] {
                "local key = \"choco\"",
                "local pic = \"graphics/pic.png\"",
                "base_1 = loadGraphic(\"graphics/tent.png\") -- テント",
                "item_table[key] = loadGraphic(pic)",
                "miss = loadGraphic(nothere)",
                "pics[1] = \"graphics/p1.png\"",
                "one = loadGraphic(pics[1])",
            });
            File.WriteAllLines(Path.Combine(directoryPath, "sub", "f.lua"), new[] {
                "function draw(g, x)",
                "    img = loadGraphic(g) -- 描く",
                "end",
                "draw(\"graphics/a.png\", 1) -- 一つ目",
                "draw(\"graphics/b.png\", 2) -- 二つ目",
            });

            Actions_Scan.Scan(directoryPath);
            return directoryPath;
        }

        private static string Read(string path)
        {
            // Reports are read as Shift-JIS so the Japanese comments compare equal.
            return File.ReadAllText(path, Encoding.GetEncoding("Shift-JIS"));
        }

        private static List<List<string>> ReadCsv(string path)
        {
            // Skip(1) drops the header, and RemoveEmptyEntries drops the blank entry after the
            // last line break.
            return Read(path).Split(new[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries)
                .Skip(1).Select(line => Actions_Csv.UnescapeLineToFieldList(line, ',')).ToList();
        }

        [Fact]
        public void Scan_WritesCsvReports()
        {
            string directoryPath = ScanSample();
            string test1 = Path.Combine(directoryPath, "test1.lua");
            string f = Path.Combine(directoryPath, "sub", "f.lua");

            // No,Program,Line,Name_Original,Name,Graphic,Comment,ErrorMessage,InFunction1,Params1,Program2,Line2,Args2,Comment2,Delete
            List<List<string>> rows = ReadCsv(Actions_File.Path_ReportLoadgraphicCsv);
            Assert.Equal(7, rows.Count);

            List<string> tent = rows.Single(r => test1 == r[1] && "3" == r[2]);
            Assert.Equal("\"graphics/tent.png\"", tent[5]);
            Assert.Equal(" テント", tent[6]);

            List<string> item = rows.Single(r => test1 == r[1] && "4" == r[2]);
            // The name's mark is replaced by the value of local key, and Trim removes the space
            // left before "=".
            Assert.Equal("item_table[\"choco\"]", item[4].Trim());
            Assert.Equal("\"graphics/pic.png\"", item[5].Trim());

            List<string> miss = rows.Single(r => test1 == r[1] && "5" == r[2]);
            Assert.Equal("nothere", miss[5]);
            Assert.StartsWith("Error(Name)", miss[7]);
            Assert.Equal("\"graphics/p1.png\"", rows.Single(r => test1 == r[1] && "7" == r[2])[5]);

            // A Line2 of "0" picks the in-function row that was not split by call; it stays in the
            // CSV flagged for deletion.
            List<string> own = rows.Single(r => f == r[1] && "0" == r[11]);
            Assert.Equal("True", own[14]);
            List<string> call = rows.Single(r => f == r[1] && "4" == r[11]);
            // Skip(2) drops the No and Program columns.
            Assert.Equal(new[] { "2", "img ", "img ", "graphics/a.png", " 描く", "", "draw", "g, x", f, "4", "\"graphics/a.png\", 1", " 一つ目", "False" },
                call.Skip(2));
            Assert.Equal("graphics/b.png", rows.Single(r => f == r[1] && "5" == r[11])[5]);

            Assert.Contains(ReadCsv(Actions_File.Path_ReportLocalCsv), r => test1 == r[1] && "key" == r[4] && "\"choco\"" == r[5]);
            Assert.Contains(ReadCsv(Actions_File.Path_ReportFunctionCsv), r => f == r[1] && "draw" == r[3] && "g, x" == r[4]);
            Assert.Contains(ReadCsv(Actions_File.Path_ReportFunctioncallCsv), r => f == r[1] && "5" == r[2] && "draw" == r[3] && " 二つ目" == r[5]);
        }

        [Fact]
        public void Scan_WritesHtmlReportWithoutDeletedRow()
        {
            string directoryPath = ScanSample();
            string html = Read(Actions_File.Path_ReportGraphicHtml);

            Assert.Contains("<a href=\"" + directoryPath + Path.DirectorySeparatorChar + "graphics/a.png\">", html);
            Assert.Contains("<a href=\"" + directoryPath + Path.DirectorySeparatorChar + "graphics/b.png\">", html);
            // The deleted in-function row, whose graphic is the parameter g, must not become a
            // link.
            Assert.DoesNotContain(directoryPath + Path.DirectorySeparatorChar + "g\"", html);
            Assert.Contains("item_table[\"choco\"]", html);
        }
    }
}
