/*
 * A local whose value mixes a literal, ".." and a name keeps the whole expression, and the "--"
 * comment is split off.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace Galdetec.ListGraphic.Tests
{
    public class LocalTableTests
    {
        [Fact]
        public void ScanFileLines_KeepsNameAfterDotsAndComment()
        {
            LocalTable localTable = new LocalTable();
            localTable.ScanFileLines_1syume("test1.lua", new[] { "_syudan_stay_1 = \"製造所名：\" .. _syudan_name_1 　-- 構内貼紙" });

            DataRow row = localTable.Rows.Cast<DataRow>().Single();
            // The full-width space before "--" is not part of the value.
            Assert.Equal("\"製造所名：\" .. _syudan_name_1", row["Value"].ToString());
            Assert.Equal(" 構内貼紙", row["Comment"].ToString());
        }
    }
}
