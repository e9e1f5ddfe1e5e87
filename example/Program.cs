/*
 * Runs a small demonstration of the exporter. It takes the output folder from the first argument
 * and builds a color table and a customer table in memory. Each table goes to the exporter under a
 * destination name, and the program prints the returned result followed by the lines of the
 * written text file, read back as GB2312.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using App.SystemFramework;
using TextDel;

namespace Example
{
    class Program
    {
        static void Main(string[] args)
        {
            // Set before any export, because Export reads the file back from a path built on
            // MainPath, under its Text subfolder.
            AppConfig.MainPath = args[0];
            Directory.CreateDirectory(Path.Combine(args[0], "Text"));
            TextFileExporter exporter = new TextFileExporter();

            DataTable clr = new DataTable();
            clr.Columns.Add("Clr");
            clr.Columns.Add("ClrName");
            clr.Rows.Add("01", "红色");
            clr.Rows.Add("02", "Blue");
            Export(exporter, clr, "TDefClr");

            DataTable vip = new DataTable();
            foreach (string name in new string[] { "VipNo", "VipType", "CardNo", "VipName", "Store", "BirthDay", "Attrib1", "ValidDate", "Phone", "Mobil", "Sex" })
                vip.Columns.Add(name);
            vip.Rows.Add("V001", "01", "C001", "李四", "S01", "1990-01-02", "A", "2027-3-5", "021", "13900000000", "男");
            vip.Rows.Add("V002", "02", "C002", "Ann", "S02", "1985-12-31", "B", "2026-12-31", "022", "13800000000", "女");
            Export(exporter, vip, "tc_customer");
        }

        static void Export(TextFileExporter exporter, DataTable table, string destTblName)
        {
            DataSet src = new DataSet();
            src.Tables.Add(table);
            Console.WriteLine(destTblName + ": " + exporter.MangerCall(src, destTblName, destTblName));
            // Assumes the output file is named after the destination table name, which holds for
            // both tables exported here.
            foreach (string line in File.ReadAllLines(Path.Combine(AppConfig.MainPath, "Text", destTblName + ".txt"), Encoding.GetEncoding("GB2312")))
                Console.WriteLine(line);
        }
    }
}
