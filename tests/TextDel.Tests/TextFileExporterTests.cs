/*
 * Checks the exporter inside a temporary folder. Each test builds a one-table DataSet from short
 * pipe-and-semicolon strings, calls MangerCall, and compares the GB2312 lines written under Text
 * with the expected text. The theory covers each known destination name with its output file name
 * and field layout. The facts cover an unknown destination, a custom delimiter, replacing an older
 * file, a missing column logged to AppLog.txt, and blank or empty customer fields.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using App.SystemFramework;
using TextDel;
using Xunit;

// AppConfig.MainPath is static: no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TextDel.Tests
{
    public class TextFileExporterTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own random folder,
        /// and Dispose deletes it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TextFileExporterTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "Text"));
            // This sends both the export and the error log to the temporary folder.
            AppConfig.MainPath = dir;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // columns and fields are split on '|', rows on ';'
        private static DataSet Table(string columns, string rows)
        {
            DataTable table = new DataTable();
            foreach (string column in columns.Split('|'))
                table.Columns.Add(column);
            // For example, "01|红色;02|Blue" gives two rows of two fields; an empty piece such as
            // the one in "A||021" stays an empty field.
            foreach (string row in rows.Split(';'))
                table.Rows.Add(row.Split('|'));
            DataSet src = new DataSet();
            src.Tables.Add(table);
            return src;
        }

        private string[] Lines(string file)
        {
            return File.ReadAllLines(Path.Combine(dir, "Text", file), Encoding.GetEncoding("GB2312"));
        }

        // lines are split on ';', and {n} stands for n spaces
        private static string[] Expected(string lines)
        {
            // For example, "V001{16}" becomes "V001" followed by sixteen spaces. The text is split
            // on ';' only after that replacement, giving one expected line per row.
            return Regex.Replace(lines, @"\{(\d+)\}", m => new string(' ', int.Parse(m.Groups[1].Value))).Split(';');
        }

        private const string Customer = "VipNo|VipType|CardNo|VipName|Store|BirthDay|Attrib1|ValidDate|Phone|Mobil|Sex";

        /// <summary>
        /// dest is passed as both table-name arguments. The file name can differ from it:
        /// TdefPosDisSku writes TdefPosSku.txt. Some layouts pad fields to a fixed width counted in
        /// GB2312 bytes. 李四 takes four bytes, so 16 spaces bring it to 20, the same width as V001
        /// plus 16. Other layouts change values: 2027-3-5 becomes 2027-03-05, spaces are dropped
        /// from tc_sku and tc_style names, and sys_user, tc_store and tc_vip add a false field.
        /// </summary>
        [Theory]
        [InlineData("sys_parm", "sys_parm.txt", "ParmId|ParmName|ParmValue", "P01|门店编号|S01", "P01|门店编号|S01")]
        [InlineData("tc_customer", "tc_customer.txt", Customer, "V001|01|C001|李四|S01|1990-01-02|A|2027-3-5|021|139|男",
            "V001{16}|01{1}|C001{16}|李四{16}|S01{17}|1990-01-02{10}|A{19}|2027-03-05|021{17}|139{17}|男")]
        [InlineData("sys_user", "sys_user.txt", "UserId|UserName|Password", "U01|王五|pw", "U01|王五|pw|false")]
        [InlineData("tc_custlevelbrand", "tc_custlevelbrand.txt", "VipType|Brand|NormalDis|TwiceDis", "01|B1|0.9|0.8", "01|B1|0.9|0.8")]
        [InlineData("tc_payway", "tc_payway.txt", "PayWay|PayWayName", "01|现金", "01|现金")]
        [InlineData("TdefPosDisSku", "TdefPosSku.txt", "FlowNo|PosDisName|Describe|DateBegin|DateEnd|NoVipDisc",
            "1|春季促销|全场|2026-03-01|2026-03-31|0.95", "1|春季促销|全场|2026-03-01|2026-03-31|0.95")]
        [InlineData("TdefPosDisSkuDt", "TdefPosSkuDt.txt", "FlowNo|Sku|ExeType|ExeContent", "1|SKU1|1|0.8", "1|SKU1|1|0.8")]
        [InlineData("TdefPosDisSkuRel", "TdefPosSkuRel.txt", "FlowNo|Store", "1|S01", "1|S01")]
        [InlineData("tc_sku", "tc_sku.txt", "Sku|Style|Clr|Size|PName|SkuOut", "SKU1|ST1|01|M|红色 T恤|OUT1", "SKU1|ST1|01|M|红色T恤|OUT1")]
        [InlineData("tc_store", "tc_store.txt", "Store|StoreName|BuyerId", "S01|南京路店|B01", "S01|南京路店|false|B01|B01")]
        [InlineData("tc_stuff", "tc_stuff.txt", "EmpId|EmpName|Store|PosDis", "E01|张三|S01|10", "E01{7}|张三{16}|S01{17}|10{18}")]
        [InlineData("tc_style", "tc_style.txt", "Style|StyleName|Attrib1|Attrib2|Attrib3|Attrib4|Attrib5|Attrib6|Attrib7|Attrib8|Attrib9|Attrib10",
            "ST1|衬 衫|A|B|C|D|E|F|G|H|I|J", "ST1|衬衫|A|B|C|D|E|F|G|H|I|J")]
        [InlineData("tc_styleprice", "tc_styleprice.txt", "Style|BuyerId|Price", "ST1|B01|199.00", "ST1{17}|B01{17}|199.00{14}")]
        [InlineData("tc_vip", "tc_vip.txt", "VipType|VipTypeName", "01|金卡", "01|金卡|false")]
        [InlineData("TDefClr", "TDefClr.txt", "Clr|ClrName", "01|红色;02|Blue", "01|红色;02|Blue")]
        [InlineData("TDefSize", "TDefSize.txt", "Size|SizeName", "M|中号", "M|中号")]
        [InlineData("TDefMarkBalanceType", "TDefMarkBalanceType.txt", "balancetype|balancetypename", "1|现金结算", "1|现金结算")]
        [InlineData("tdefattribdef", "tdefattribdef.txt", "FlowNo|attribdefid|attribCode|attribName|attribdefName", "1|2|C1|颜色|属性", "1|2|C1|颜色|属性")]
        public void EachTableWritesALineARow(string dest, string file, string columns, string rows, string expected)
        {
            Assert.True(new TextFileExporter().MangerCall(Table(columns, rows), dest, dest));
            Assert.Equal(Expected(expected), Lines(file));
        }

        [Fact]
        public void UnknownTableWritesNothing()
        {
            Assert.True(new TextFileExporter().MangerCall(Table("Clr|ClrName", "01|红色"), "tc_unknown", "tc_unknown"));
            // The constructor left Text empty, so any entry here would mean a file was written.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(dir, "Text")));
        }

        [Fact]
        public void DelimiterSeparatesTheFields()
        {
            TextFileExporter exporter = new TextFileExporter();
            exporter.Delimiter = ",";
            Assert.True(exporter.MangerCall(Table("Store|StoreName|BuyerId", "S01|南京路店|B01"), "tc_store", "tc_store"));
            // The comma takes the place of '|' between fields; the tc_store layout still adds
            // false and repeats BuyerId.
            Assert.Equal(new[] { "S01,南京路店,false,B01,B01" }, Lines("tc_store.txt"));
        }

        [Fact]
        public void ExportReplacesAnOlderFile()
        {
            // The file starts with three lines, so a single remaining line shows the file was
            // replaced, not appended to.
            File.WriteAllLines(Path.Combine(dir, "Text", "TDefSize.txt"), new[] { "S|小号", "L|大号", "XL|特大号" }, Encoding.GetEncoding("GB2312"));
            Assert.True(new TextFileExporter().MangerCall(Table("Size|SizeName", "M|中号"), "TDefSize", "TDefSize"));
            Assert.Equal(new[] { "M|中号" }, Lines("TDefSize.txt"));
        }

        [Fact]
        public void MissingColumnIsLoggedAndGivesFalse()
        {
            // The log text must name the missing column.
            Assert.False(new TextFileExporter().MangerCall(Table("Clr", "01"), "TDefClr", "TDefClr"));
            Assert.Contains("ClrName", File.ReadAllText(Path.Combine(dir, "AppLog.txt")));
        }

        [Fact]
        public void CustomerWithoutAttrib1WritesABlankField()
        {
            string columns = "VipNo|VipType|CardNo|VipName|Store|BirthDay|ValidDate|Phone|Mobil|Sex";
            Assert.True(new TextFileExporter().MangerCall(Table(columns, "V001|01|C001|李四|S01|1990-01-02|2027-3-5|021|139|男"), "tc_customer", "tc_customer"));
            // tc_customer accepts a missing Attrib1 column and writes twenty spaces, the field's
            // full width.
            Assert.Equal(Expected("V001{16}|01{1}|C001{16}|李四{16}|S01{17}|1990-01-02{10}|{20}|2027-03-05|021{17}|139{17}|男"), Lines("tc_customer.txt"));
        }

        [Fact]
        public void CustomerWithoutAValidDateWritesAnEmptyField()
        {
            Assert.True(new TextFileExporter().MangerCall(Table(Customer, "V001|01|C001|李四|S01|1990-01-02|A||021|139|男"), "tc_customer", "tc_customer"));
            // An empty ValidDate stays empty instead of being padded to ten characters.
            Assert.Equal(Expected("V001{16}|01{1}|C001{16}|李四{16}|S01{17}|1990-01-02{10}|A{19}||021{17}|139{17}|男"), Lines("tc_customer.txt"));
        }
    }
}
