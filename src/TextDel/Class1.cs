/*
 * Writes the rows of a DataSet's first table to a GB2312-encoded text file under
 * AppConfig.MainPath\Text, one line per row. Column values are joined by a delimiter that defaults
 * to "|" and can be replaced through Delimiter. MangerCall picks a writer method from the
 * destination table name; each writer builds the file path, deletes any existing file through
 * IsFileExsist, opens the file with FileMode.Create, then formats and appends every row. Some
 * writers pad fields to fixed widths by pairing trueLength, which counts non-ASCII characters as
 * two, with MakeBlank, which returns the spaces needed to fill a column. Writers log any exception
 * raised inside their try block through AppLog and return false; otherwise they return true.
 */
using System;
using System.Text;
using System.Data;
using App.SystemFramework;
using System.IO;

namespace TextDel
{
    /// <summary>
    /// One instance can export several tables in turn; of its two fields, only sprt carries a
    /// setting from one MangerCall to the next.
    /// </summary>
    public class TextFileExporter
    {
        /// <summary>
        /// Field separator placed between columns by every writer. It is read each time a line is
        /// built, so a change through Delimiter affects only files written afterwards.
        /// </summary>
        private string sprt = "|";
        /// <summary>
        /// Passed as the third argument to MakeBlank by the writers that declare no local temp,
        /// such as creatStuff and creatStyle. MakeBlank overwrites its own parameter copy, so this
        /// field stays an empty string.
        /// </summary>
        private string temp = "";
        //--------------------------------------------------
        public TextFileExporter()
        {
        }
        /// <summary>
        /// Write-only, with no getter. An empty string makes fields run together with no separator,
        /// and a null value concatenates as nothing in C#.
        /// </summary>
        public string Delimiter
        {
            set
            {
                sprt = value;
            }
        }
        /// <summary>
        /// Despite its name, this removes the file when it exists. It returns true when the file
        /// was absent or was deleted, and false after logging an exception, for example when the
        /// file is held open elsewhere.
        /// </summary>
        public bool IsFileExsist(string filename)
        {
            try
            {
                // File.Exists returns false rather than throwing for a null, empty or invalid
                // path, so such names fall through to return true.
                if (File.Exists(filename))
                    File.Delete(filename);
            }
            catch (Exception e)
            {
                AppLog.WriteError(e.ToString());
                // The writers ignore this result. Their FileMode.Create open truncates an existing
                // file anyway, and throws there if the file cannot be opened.
                return false;
            }
            return true;
        }
        //---------------------------------------------------
        public string MakeBlank(int len, int totlelen, string temp)
        {
            // Returns totlelen - len spaces so that a value whose width is len fills a column of
            // totlelen; the incoming temp is overwritten and never read. For len 5 and totlelen 20
            // the result is 15 spaces. For len 25, Math.Max clamps the count to 0 and gives an
            // empty string, so an overlong value is kept whole and pushes the later columns to the
            // right.
            temp = new string(' ', Math.Max(totlelen - len, 0));
            return temp;
        }
        //--------------------------------------------
        public bool MangerCall(DataSet src, string SrcTblName, string DestTblName)
        {
            // Compares the destination name with a chain of literals. Most names use exact,
            // case-sensitive equality, while the three TdefPosDisSku names and tdefattribdef
            // compare upper-cased copies, so any casing of those works. A name that matches
            // nothing returns true with no file written. A null name passes the exact comparisons
            // and then throws at the first ToUpper call. SrcTblName is only forwarded, and each
            // writer reads src.Tables[0].
            if (DestTblName == "sys_parm")
                return creatParm(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_customer")
                return creatCustomer(src, SrcTblName, DestTblName);
            else if (DestTblName == "sys_user")
                return creatUser(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_custlevelbrand")
                return creatlevelbrand(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_payway")
                return creatPayWay(src, SrcTblName, DestTblName);
            else if (DestTblName.ToUpper() == "TdefPosDisSku".ToUpper())
                return creatPosSku(src, SrcTblName, DestTblName);
            else if (DestTblName.ToUpper() == "TdefPosDisSkuDt".ToUpper())
                return creatPosSkuDt(src, SrcTblName, DestTblName);
            else if (DestTblName.ToUpper() == "TdefPosDisSkuRel".ToUpper())
                return creatPosSkuRel(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_sku")
                return creatSku(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_store")
                return creatStore(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_stuff")
                return creatStuff(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_style")
                return creatStyle(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_styleprice")
                return creatStylePrice(src, SrcTblName, DestTblName);
            else if (DestTblName == "tc_vip")
                return creatVIPTYPE(src, SrcTblName, DestTblName);
            else if (DestTblName == "TDefClr")
                return creatClr(src, SrcTblName, DestTblName);
            else if (DestTblName == "TDefSize")
                return creatSize(src, SrcTblName, DestTblName);
            else if (DestTblName == "TDefMarkBalanceType")
                return creatTDefMarkBalanceType(src, SrcTblName, DestTblName);
            else if (DestTblName.ToUpper() == "tdefattribdef".ToUpper())
                return creatDefAttrib(src, SrcTblName, DestTblName);
            else
                return true;
        }
        private bool creatDefAttrib(DataSet src, string SrcTblName, string DestTblName)
        {
            // The path joins MainPath, a Text folder and the destination name exactly as the
            // caller passed it, so the file name keeps the caller's casing.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            // Clears any previous file first; the return value is not checked here.
            IsFileExsist(filename);
            // The FileStream is opened outside the try, so a missing Text folder or a locked file
            // throws to the caller instead of producing a false result.
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    // GB2312 stores each Chinese character in two bytes. On .NET Core and later,
                    // GetEncoding("GB2312") works only after a code-pages encoding provider is
                    // registered; otherwise it throws and the catch returns false.
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    // Rows are written in table order, and an empty table leaves an empty file
                    // while still returning true. DBNull values become empty strings through
                    // ToString. A missing column throws ArgumentException and ends the export with
                    // false, leaving the rows already flushed in the file.
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        // Writes five unpadded fields, FlowNo through attribdefName. A value that
                        // itself contains the delimiter reads as an extra column to anything
                        // splitting the line on sprt.
                        strContent = row["FlowNo"].ToString() + sprt + row["attribdefid"].ToString() + sprt + row["attribCode"].ToString() + sprt + row["attribName"].ToString() + sprt + row["attribdefName"].ToString();
                        // Flushing before the seek pushes buffered text into the FileStream before
                        // it is repositioned. The file was just created and is written only here,
                        // so the end is already the current position.
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        // WriteLine appends the writer's default newline, which is
                        // Environment.NewLine.
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    // Closing the writer also closes fs; the using block's later Dispose of the
                    // same stream has no further effect.
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    // The full exception text, stack trace included, goes to the application log.
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Writes the balance type code and name as two delimited fields per row, using the same
        /// delete, create, append and flush sequence as the other writers.
        /// </summary>
        private bool creatTDefMarkBalanceType(DataSet src, string SrcTblName, string DestTblName)
        {
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["balancetype"].ToString() + sprt + row["balancetypename"].ToString();
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Writes three unpadded fields per parameter row: id, name and value.
        /// </summary>
        private bool creatParm(DataSet src, string SrcTblName, string DestTblName)
        {
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        // ParmValue is written as stored, so a value containing a line break
                        // splits one record across two lines of the file.
                        strContent = row["ParmId"].ToString() + sprt
                                + row["ParmName"].ToString() + sprt
                                + row["ParmValue"].ToString();
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatUser(DataSet src, string SrcTblName, string DestTblName)
        {
            // Each user line ends with a constant false field after id, name and password, so
            // every row gets the same fourth column whatever the data holds.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["UserId"].ToString() + sprt
                                + row["UserName"].ToString() + sprt
                                + row["Password"].ToString() + sprt
                                + "false";
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatlevelbrand(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes VIP type, brand and two discount values. Numeric columns are formatted by
            // ToString under the current culture, so the decimal separator follows the system
            // settings.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["VipType"].ToString() + sprt
                                + row["Brand"].ToString() + sprt
                                + row["NormalDis"].ToString() + sprt
                                + row["TwiceDis"].ToString();
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatCustomer(DataSet src, string SrcTblName, string DestTblName)
        {
            // Mixes padding rules and date reformatting. Most columns are padded to 20 display
            // units, VipType is padded to 3 by plain character count, ValidDate is rewritten as
            // yyyy-MM-dd, and Sex ends the line unpadded.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";

            // This local temp shadows the field; MakeBlank ignores its value either way.
            string temp = "";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        // VipNo is measured with trueLength, so a 10-character ASCII number gets
                        // 10 spaces. VipType uses Length, so a one-character value gets 2 spaces
                        // and a value of three or more characters gets none.
                        strContent = row["VipNo"].ToString() + MakeBlank(trueLength(row["VipNo"].ToString()), 20, temp) + sprt +
                            row["VipType"].ToString() + MakeBlank(row["VipType"].ToString().Length, 3, temp);
                        // A CardNo or VipName of two Chinese characters measures 4, so 16 spaces
                        // follow it and the column fills 20 GB2312 bytes.
                        strContent = strContent + sprt + row["CardNo"].ToString() +MakeBlank(trueLength(row["CardNo"].ToString()), 20, temp)  + sprt 
                            + row["VipName"].ToString() + MakeBlank(trueLength(row["VipName"].ToString()), 20, temp)  + sprt;
                        // BirthDay keeps whatever text ToString produces for the stored value. For
                        // a DateTime column that includes the time of day in the current culture's
                        // format, unlike ValidDate below.
                        strContent = strContent + row["Store"].ToString() + MakeBlank(trueLength(row["Store"].ToString()), 20, temp) + sprt + 
                            row["BirthDay"].ToString() + MakeBlank(trueLength(row["BirthDay"].ToString()), 20, temp) + sprt;
                        DateTime validDate;
                        // TryParse uses the current culture. An unparsable value, or the empty
                        // text from DBNull, yields an empty field, so a bad date never aborts the
                        // row.
                        string strValidDate = DateTime.TryParse(row["ValidDate"].ToString(), out validDate) ? GetDateShortDateString(validDate) : "";
                        // The try guards only the Attrib1 lookup. If reading it throws, for
                        // example because the column is absent, 20 spaces are written in its place
                        // and the row continues.
                        try
                        {
                            // Attrib1 is measured by Length rather than trueLength. A Chinese
                            // value of 3 characters therefore takes 6 bytes plus 17 spaces, making
                            // this column 23 bytes wide.
                            strContent = strContent + row["Attrib1"].ToString() + MakeBlank(row["Attrib1"].ToString().Length, 20, temp) + sprt
                                + strValidDate + sprt;
                        }
                        catch
                        {
                            // MakeBlank(0, 20) yields exactly 20 spaces, keeping the later columns
                            // at the same offset as an empty Attrib1 would.
                            strContent = strContent + MakeBlank(0, 20, temp)  + sprt
                                 + strValidDate + sprt;
                        }
                        // Phone and Mobil each fill 20 display units, each followed by the
                        // delimiter.
                        strContent= strContent+ row["Phone"].ToString() +MakeBlank(trueLength(row["Phone"].ToString()), 20, temp)  + sprt + 
                                row["Mobil"].ToString() +MakeBlank(trueLength(row["Mobil"].ToString()), 20, temp)  + sprt;
                        // Sex is the last field, with no trailing delimiter or padding.
                        strContent = strContent + row["Sex"].ToString();
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================ 
        private bool creatPayWay(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes two fields per row, the pay way code and its name.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["PayWay"].ToString() + sprt + row["PayWayName"].ToString();
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatPosSku(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes to the fixed file name TdefPosSku.txt rather than the destination name, so
            // the file name differs from the TdefPosDisSku table name that selects this writer.
            string filename = AppConfig.MainPath + "\\Text\\" + "TdefPosSku.txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        // DateBegin and DateEnd are written as ToString renders them, without the
                        // yyyy-MM-dd conversion used for customer dates.
                        strContent = row["FlowNo"].ToString() + sprt + row["PosDisName"].ToString() + sprt
                            + row["Describe"].ToString() + sprt +
                            row["DateBegin"].ToString() + sprt;
                        // NoVipDisc closes the line, giving six fields in total.
                        strContent = strContent + row["DateEnd"].ToString() + sprt + row["NoVipDisc"].ToString();
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatPosSkuDt(DataSet src, string SrcTblName, string DestTblName)
        {
            // Detail lines go to TdefPosSkuDt.txt, and FlowNo leads each line here as it does in
            // TdefPosSku.txt.
            string filename = AppConfig.MainPath + "\\Text\\" + "TdefPosSkuDt.txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["FlowNo"].ToString() + sprt + row["Sku"].ToString() + sprt
                            + row["ExeType"].ToString() + sprt + row["ExeContent"].ToString() ;
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatPosSkuRel(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes one FlowNo and Store pair per line to TdefPosSkuRel.txt.
            string filename = AppConfig.MainPath + "\\Text\\" + "TdefPosSkuRel.txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["FlowNo"].ToString() + sprt + row["Store"].ToString() ;
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatSku(DataSet src, string SrcTblName, string DestTblName)
        {
            // Pads Sku, Style, Clr, Size and SkuOut to 20 display units and PName to 60, each
            // measured with trueLength.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            string temp = "";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["Sku"].ToString()+MakeBlank(trueLength(row["Sku"].ToString()), 20, temp) + sprt +
                                row["Style"].ToString() + MakeBlank(trueLength(row["Style"].ToString()), 20, temp) + sprt ;
                        strContent = strContent +  row["Clr"].ToString()+ MakeBlank(trueLength(row["Clr"].ToString()), 20, temp) + sprt +
                                row["Size"].ToString() + MakeBlank(trueLength(row["Size"].ToString()), 20, temp) + sprt ;
                        // For PName, a 10-character ASCII value is followed by 50 spaces, and
                        // SkuOut closes the line without a delimiter.
                        strContent = strContent +row["PName"].ToString() + MakeBlank(trueLength(row["PName"].ToString()), 60, temp) + sprt +
                                row["SkuOut"].ToString() + MakeBlank(trueLength(row["SkuOut"].ToString()), 20, temp);
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);

                        strContent = strContent.Replace("\r\n", "");
                        strContent = strContent.Replace("\\r\\n", "");
                        strContent = strContent.Replace(" ", "");
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatStore(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes a line per store whose third field is the constant text false for every row.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["Store"].ToString() + sprt + row["StoreName"].ToString() + sprt
                            + "false" + sprt +
                            row["BuyerId"].ToString() + sprt + row["BuyerId"].ToString();
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatStuff(DataSet src, string SrcTblName, string DestTblName)
        {
            // Pads EmpId to 10 and the other columns to 20. Only EmpName is measured with
            // trueLength, so EmpId, Store and PosDis are padded by character count.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["EmpId"].ToString() + MakeBlank(row["EmpId"].ToString().Length, 10, temp) 
                            + sprt + row["EmpName"].ToString() +
                                MakeBlank(trueLength(row["EmpName"].ToString()), 20, temp) + sprt;
                        strContent = strContent + row["Store"].ToString() + MakeBlank(row["Store"].ToString().Length, 20, temp) + sprt + 
                            row["PosDis"].ToString() + MakeBlank(row["PosDis"].ToString().Length, 20, temp) ;
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        
                        temp = temp.Replace("\n", "");
                        temp = temp.Replace("\r\n", "");
                        temp = temp.Replace("\\r\\n", "");
                        temp = temp.Replace(" ", "");
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatStyle(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes eleven columns: Style padded to 20 by character count, StyleName to 40
            // display units, and Attrib1 through Attrib10 to 20 each. Attrib10 ends the line
            // without a delimiter.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";

            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["Style"].ToString() + MakeBlank(row["Style"].ToString().Length, 20, temp) + sprt +
                                row["StyleName"].ToString() + MakeBlank(trueLength(row["StyleName"].ToString()), 40, temp) +
                                sprt;
                        strContent = strContent + row["Attrib1"].ToString() + MakeBlank(trueLength(row["Attrib1"].ToString()), 20, temp)
                            + sprt + row["Attrib2"].ToString() + MakeBlank(trueLength(row["Attrib2"].ToString()), 20, temp) + sprt;
                        strContent = strContent + row["Attrib3"].ToString() + MakeBlank(trueLength(row["Attrib3"].ToString()), 20, temp)
                            + sprt + row["Attrib4"].ToString() + MakeBlank(trueLength(row["Attrib4"].ToString()), 20, temp) + sprt;
                        strContent = strContent + row["Attrib5"].ToString() + MakeBlank(trueLength(row["Attrib5"].ToString()), 20, temp)
                            + sprt + row["Attrib6"].ToString() + MakeBlank(trueLength(row["Attrib6"].ToString()), 20, temp) + sprt;
                        strContent = strContent + row["Attrib7"].ToString() + MakeBlank(trueLength(row["Attrib7"].ToString()), 20, temp)
                            + sprt + row["Attrib8"].ToString() + MakeBlank(trueLength(row["Attrib8"].ToString()), 20, temp) + sprt;
                        strContent = strContent + row["Attrib9"].ToString() + MakeBlank(trueLength(row["Attrib9"].ToString()), 20, temp)
                            + sprt + row["Attrib10"].ToString() + MakeBlank(trueLength(row["Attrib10"].ToString()), 20, temp);
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        strContent = strContent.Replace("\n", "");
                        strContent = strContent.Replace("\r\n", "");
                        strContent = strContent.Replace("\\r\\n", "");
                        strContent = strContent.Replace(" ", "");
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatStylePrice(DataSet src, string SrcTblName, string DestTblName)
        {
            // Style is measured with trueLength, while BuyerId and Price use Length. Price is
            // padded even though it is the last field, so each line ends with spaces up to 20
            // characters.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            string temp = "";
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["Style"].ToString() + MakeBlank(trueLength(row["Style"].ToString()), 20, temp) + sprt +
                                row["BuyerId"].ToString() + MakeBlank(row["BuyerId"].ToString().Length, 20, temp) + sprt;
                        // Price text comes from ToString, so a decimal column keeps its stored
                        // scale and the current culture's decimal separator.
                        strContent  = strContent +row["Price"].ToString() +MakeBlank( row["Price"].ToString().Length , 20, temp);
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatVIPTYPE(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes the VIP type code and name, then a constant false field.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["VipType"].ToString() + sprt +
                                row["VipTypeName"].ToString() +
                                sprt + "false";
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatClr(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes Clr and ClrName as two unpadded fields.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName + ".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["Clr"].ToString() + sprt + row["ClrName"].ToString() ;
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        //================================================
        private bool creatSize(DataSet src, string SrcTblName, string DestTblName)
        {
            // Writes Size and SizeName as two unpadded fields, using the same create-and-append
            // pattern as the other writers.
            string filename = AppConfig.MainPath + "\\Text\\" + DestTblName+".txt";
            IsFileExsist(filename);
            using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    StreamWriter m_sw = new StreamWriter(fs, Encoding.GetEncoding("GB2312"));
                    foreach (DataRow row in src.Tables[0].Rows)
                    {
                        String strContent;
                        strContent = row["Size"].ToString() + sprt + row["SizeName"].ToString() ;
                        m_sw.Flush();
                        m_sw.BaseStream.Seek(0, SeekOrigin.End);
                        m_sw.WriteLine(strContent);
                        m_sw.Flush();
                    }
                    m_sw.Close();
                }
                catch (Exception e)
                {
                    AppLog.WriteError(e.ToString());
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Estimates width in GB2312 bytes: ASCII characters count 1 and every other UTF-16 code
        /// unit counts 2. For "AB" followed by two Chinese characters, the result is 1 + 1 + 2 + 2
        /// = 6, so MakeBlank(6, 20) adds 14 spaces. A surrogate pair counts as 4. A null string
        /// throws at Length, though the writers always pass ToString results.
        /// </summary>
        public int trueLength(string str)
        {
            int i = 0;
            int outlen = str.Length;
            for (int j = 0; j < outlen; j++)
            {
                int c = str[j];
                if (c < 0 || c > 127)
                    i = i + 2;
                else
                    i = i + 1;
            }
            return i;
        }
        /// <summary>
        /// Builds a yyyy-MM-dd string by hand, independent of the current culture, so month 3 and
        /// day 7 become 03 and 07. The year is not padded, so years below 1000 give fewer than four
        /// digits.
        /// </summary>
        public string GetDateShortDateString(DateTime dt)
        {
            string year = dt.Year.ToString();
            string month = dt.Month.ToString();
            string day = dt.Day.ToString();
            if (month.Length < 2)
                month = "0" + month;
            if (day.Length < 2)
                day = "0" + day;
            return year + "-" + month + "-" + day;
        }
    }
}
