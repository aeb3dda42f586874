// Stand-in for SQL Server: the SQL side. The project's T-SQL is translated to SQLite only where SQLite lacks it
// (SELECT TOP n, (NOLOCK), N'..', (max), INT IDENTITY(1,1) PRIMARY KEY, SCOPE_IDENTITY(), nvarchar compared without
// regard to case), then run through Microsoft.Data.Sqlite; result columns get the TDS type of the column's declared
// type (int, bit, decimal, float, datetime, nvarchar, varbinary), so SqlDataReader's typed getters work.
// Rules: strings go out as NVARCHAR(MAX), binaries as VARBINARY(MAX); decimal as DECIMAL(38, declared scale);
// datetime values are kept as text 'yyyy-MM-dd HH:mm:ss.fff'; bits as 0/1. A column without a declared type (an
// expression) takes COUNT(..) as int, else the type of a decimal column it names (as decimal(38,s)),
// else the type of the first column it names, else the type of the value in its first row (an integer as int).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStandIn
{
    enum Kind { Int4, Bit, Dec, Flt8, Date, Str, Bin }

    static class SqlRunner
    {
        const RegexOptions cOpt = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        static readonly string[] cSelectEnd = { "FROM", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "LIMIT" };

        public static SqliteConnection Open()
        {
            SqliteConnection lConn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Program.DbPath, DefaultTimeout = 30 }.ToString());
            lConn.Open();
            return lConn;
        }

        public static void ExecPlain(SqliteConnection pConn, string pSql)
        {
            using (SqliteCommand lCmd = pConn.CreateCommand())
            {
                lCmd.CommandText = pSql;
                lCmd.ExecuteNonQuery();
            }
        }

        public static void RunScript(SqliteConnection pConn, string pText, bool pSchema)
        {
            foreach (string lStatement in Split(pText))
                ExecPlain(pConn, Rewrite(lStatement, pSchema));
        }

        /// <summary>Runs a batch (or the statement of sp_executesql when pProc) and writes the answer tokens.</summary>
        public static void Run(SqliteConnection pConn, string pSql, Dictionary<string, object> pParams, TdsWriter pOut, bool pProc)
        {
            byte lDone = pProc ? (byte)0xFF : (byte)0xFD;
            bool lFailed = false, lAny = false;
            foreach (string lStatement in Split(pSql))
            {
                long lMark = pOut.Length;
                try
                {
                    Exec(pConn, Rewrite(lStatement, false), pParams, pOut, lDone);
                    lAny = true;
                }
                catch (Exception ex)
                {
                    pOut.Length = lMark;
                    bool lUnique = ex is SqliteException lSqlEx && (lSqlEx.SqliteExtendedErrorCode == 2067 || lSqlEx.SqliteExtendedErrorCode == 1555);
                    pOut.Error(lUnique ? 2627 : 50000, 16, ex.Message);
                    lFailed = true;
                    break;
                }
            }
            if (pProc)
            {
                pOut.Byte(0x79);
                pOut.I32(lFailed ? -6 : 0);
                pOut.Done(0xFE, lFailed ? 0x02 : 0, 0xE0, 0);
            }
            else if (lFailed)
                pOut.Done(0xFD, 0x02, 0, 0);
            else if (lAny)
                pOut.EndDone();
            else
                pOut.Done(0xFD, 0, 0, 0);
        }

        static void Exec(SqliteConnection pConn, string pSql, Dictionary<string, object> pParams, TdsWriter pOut, byte pDone)
        {
            using (SqliteCommand lCmd = pConn.CreateCommand())
            {
                lCmd.CommandText = pSql;
                if (pParams != null)
                    foreach (KeyValuePair<string, object> lParam in pParams)
                        lCmd.Parameters.AddWithValue(lParam.Key.StartsWith("@") ? lParam.Key : "@" + lParam.Key, ToSqlite(lParam.Value));
                using (SqliteDataReader lReader = lCmd.ExecuteReader())
                {
                    if (lReader.FieldCount == 0)
                    {
                        string lVerb = Regex.Match(Mask(pSql), @"^\s*(\w+)").Groups[1].Value.ToUpperInvariant();
                        int lCmdCode = lVerb == "INSERT" ? 0xC3 : lVerb == "DELETE" ? 0xC4 : lVerb == "UPDATE" ? 0xC5 : 0;
                        pOut.Done(pDone, lCmdCode != 0 ? 0x11 : 0x01, lCmdCode, lCmdCode != 0 ? lReader.RecordsAffected : 0);
                        return;
                    }
                    bool lHas = lReader.Read();
                    Col[] lCols = Columns(pConn, pSql, lReader, lHas);
                    pOut.Byte(0x81);
                    pOut.U16(lCols.Length);
                    foreach (Col lCol in lCols)
                        lCol.WriteMeta(pOut);
                    long lCount = 0;
                    for (; lHas; lHas = lReader.Read(), lCount++)
                    {
                        pOut.Byte(0xD1);
                        for (int i = 0; i < lCols.Length; i++)
                            lCols[i].WriteValue(pOut, lReader.GetValue(i));
                    }
                    pOut.Done(pDone, 0x11, 0xC1, lCount);
                }
            }
        }

        static object ToSqlite(object pValue)
        {
            switch (pValue)
            {
                case null: return DBNull.Value;
                case bool b: return b ? 1L : 0L;
                case decimal d: return (double)d;
                case DateTime t: return t.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case int i: return (long)i;
                default: return pValue;
            }
        }

        static Col[] Columns(SqliteConnection pConn, string pSql, SqliteDataReader pReader, bool pHasRow)
        {
            int n = pReader.FieldCount;
            string[] lDecl = new string[n];
            if (raw.sqlite3_prepare_v2(pConn.Handle, pSql, out sqlite3_stmt lStmt) == raw.SQLITE_OK && lStmt != null)
                using (lStmt)
                    for (int i = 0; i < n && i < raw.sqlite3_column_count(lStmt); i++)
                        lDecl[i] = raw.sqlite3_column_decltype(lStmt, i).utf8_to_string();
            List<string> lItems = null;
            Dictionary<string, string> lKnown = null;
            Col[] lCols = new Col[n];
            for (int i = 0; i < n; i++)
            {
                string lType = lDecl[i];
                if (lType == null)
                {
                    lItems = lItems ?? SelectItems(pSql);
                    if (lItems.Count == n)
                        lType = Infer(lItems[i], lKnown = lKnown ?? KnownColumns(pConn));
                }
                lCols[i] = Col.Make(pReader.GetName(i), lType, pHasRow ? pReader.GetValue(i) : DBNull.Value);
            }
            return lCols;
        }

        static Dictionary<string, string> KnownColumns(SqliteConnection pConn)
        {
            Dictionary<string, string> lTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (SqliteCommand lCmd = pConn.CreateCommand())
            {
                lCmd.CommandText = "SELECT p.name, p.type FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type='table'";
                using (SqliteDataReader lReader = lCmd.ExecuteReader())
                    while (lReader.Read())
                        lTypes.TryAdd(lReader.GetString(0), lReader.GetString(1));
            }
            return lTypes;
        }

        static string Infer(string pItem, Dictionary<string, string> pKnown)
        {
            string lItem = Mask(pItem);
            if (Regex.IsMatch(lItem, @"^\s*COUNT\s*\(", cOpt))
                return "int";
            string lFirst = null;
            int lDecScale = -1;
            foreach (Match lName in Regex.Matches(lItem, @"([A-Za-z_]\w*)\]?(?!\w)(?!\s*\()"))
            {
                if (!pKnown.TryGetValue(lName.Groups[1].Value, out string lType))
                    continue;
                lFirst = lFirst ?? lType;
                if (Col.FromDecl(lType, out byte lScale) == Kind.Dec)
                    lDecScale = Math.Max(lDecScale, lScale);
            }
            return lDecScale >= 0 ? "decimal(38," + lDecScale + ")" : lFirst;
        }

        /// <summary>The items of the outer select list, or none when the statement is not a plain SELECT.</summary>
        static List<string> SelectItems(string pSql)
        {
            List<string> lItems = new List<string>();
            string lMasked = Mask(pSql);
            Match lSelect = Regex.Match(lMasked, @"^\s*SELECT\s+((DISTINCT|ALL)\s+)?", cOpt);
            if (!lSelect.Success)
                return lItems;
            int lStart = lSelect.Length, lDepth = 0;
            for (int i = lStart; i <= lMasked.Length; i++)
            {
                bool lEnd = i == lMasked.Length || lDepth == 0 && Array.Exists(cSelectEnd, w => WordAt(lMasked, i, w));
                if (lEnd || lDepth == 0 && lMasked[i] == ',')
                {
                    lItems.Add(pSql.Substring(lStart, i - lStart));
                    if (lEnd)
                        break;
                    lStart = i + 1;
                }
                else if (lMasked[i] == '(')
                    lDepth++;
                else if (lMasked[i] == ')')
                    lDepth--;
            }
            return lItems;
        }

        static bool WordAt(string pText, int pAt, string pWord)
        {
            int lEnd = pAt + pWord.Length;
            return lEnd <= pText.Length && string.Compare(pText, pAt, pWord, 0, pWord.Length, StringComparison.OrdinalIgnoreCase) == 0
                && (pAt == 0 || !char.IsLetterOrDigit(pText[pAt - 1]) && pText[pAt - 1] != '_')
                && (lEnd == pText.Length || !char.IsLetterOrDigit(pText[lEnd]) && pText[lEnd] != '_');
        }

        /// <summary>The text with string literal contents and comments blanked, same length, so positions match.</summary>
        static string Mask(string pText)
        {
            char[] a = pText.ToCharArray();
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] == '\'')
                {
                    for (i++; i < a.Length; i++)
                    {
                        if (a[i] == '\'' && i + 1 < a.Length && a[i + 1] == '\'')
                            a[i] = a[++i] = ' ';
                        else if (a[i] == '\'')
                            break;
                        else
                            a[i] = ' ';
                    }
                }
                else if (a[i] == '-' && i + 1 < a.Length && a[i + 1] == '-')
                {
                    for (; i < a.Length && a[i] != '\n'; i++)
                        a[i] = ' ';
                }
                else if (a[i] == '/' && i + 1 < a.Length && a[i + 1] == '*')
                {
                    int lEnd = pText.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    lEnd = lEnd < 0 ? a.Length : lEnd + 2;
                    for (; i < lEnd; i++)
                        a[i] = ' ';
                    i--;
                }
            }
            return new string(a);
        }

        /// <summary>The statements of a batch, split at ';' outside literals and comments.</summary>
        static List<string> Split(string pText)
        {
            List<string> lParts = new List<string>();
            string lMasked = Mask(pText);
            int lStart = 0;
            for (int i = 0; i <= lMasked.Length; i++)
            {
                if (i < lMasked.Length && lMasked[i] != ';')
                    continue;
                if (lMasked.Substring(lStart, i - lStart).Trim().Length > 0)
                    lParts.Add(pText.Substring(lStart, i - lStart).Trim());
                lStart = i + 1;
            }
            return lParts;
        }

        /// <summary>Regex replace that matches outside string literals and comments only.</summary>
        static string Sub(string pText, string pPattern, string pReplacement)
        {
            StringBuilder lOut = new StringBuilder();
            int lLast = 0;
            foreach (Match m in Regex.Matches(Mask(pText), pPattern, cOpt))
            {
                lOut.Append(pText, lLast, m.Index - lLast).Append(m.Result(pReplacement));
                lLast = m.Index + m.Length;
            }
            return lOut.Append(pText, lLast, pText.Length - lLast).ToString();
        }

        static string Rewrite(string pSql, bool pSchema)
        {
            string s = Sub(pSql, @"(?<![\w@#$])N(?=')", "");
            s = Sub(s, @"\(\s*max\s*\)", "");
            s = Sub(s, @"\(\s*NOLOCK\s*\)", "");
            s = Sub(s, @"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()");
            if (Regex.IsMatch(Mask(s), @"^\s*CREATE\s", cOpt))
            {
                s = Sub(s, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER PRIMARY KEY AUTOINCREMENT");
                s = Sub(s, @"(AUTOINCREMENT[^,]*?)\s+PRIMARY\s+KEY\b", "$1");
                // Text compares without regard to case, as under the server's default collation.
                s = Sub(s, @"((^|[,(])\s*\w+\s+nvarchar\b(\s*\(\s*\d+\s*\))?)", "$1 COLLATE NOCASE");
                if (pSchema)
                    s = Sub(s, @"^\s*CREATE\s+TABLE\s+(?!IF\s)", "CREATE TABLE IF NOT EXISTS ");
            }
            Match lTop = Regex.Match(Mask(s), @"^\s*SELECT\s+TOP\s+(\d+)\s*", cOpt);
            if (lTop.Success)
                s = "SELECT " + s.Substring(lTop.Length) + "\nLIMIT " + lTop.Groups[1].Value;
            return s;
        }
    }

    /// <summary>A result column: its TDS type, the metadata and the row values.</summary>
    sealed class Col
    {
        string mName;
        Kind mKind;
        byte mScale;

        public static Col Make(string pName, string pDecl, object pFirst)
        {
            byte lScale = 0;
            Kind? lKind = pDecl == null ? null : FromDecl(pDecl, out lScale);
            if (lKind == null)
            {
                switch (pFirst)
                {
                    case double _: lKind = Kind.Flt8; break;
                    case string _: lKind = Kind.Str; break;
                    case byte[] _: lKind = Kind.Bin; break;
                    default: lKind = Kind.Int4; break;
                }
            }
            return new Col { mName = pName.Length > 128 ? pName.Substring(0, 128) : pName, mKind = lKind.Value, mScale = lScale };
        }

        public static Kind? FromDecl(string pDecl, out byte pScale)
        {
            Match m = Regex.Match(pDecl.ToLowerInvariant(), @"^\s*(\w+)\s*(\(\s*(\d+)\s*(,\s*(\d+)\s*)?\))?");
            string lName = m.Groups[1].Value;
            pScale = (byte)(m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0);
            switch (lName)
            {
                case "int": case "integer": return Kind.Int4;
                case "bit": return Kind.Bit;
                case "decimal": return Kind.Dec;
                case "float": return Kind.Flt8;
                case "datetime": return Kind.Date;
            }
            if (lName.Contains("char"))
                return Kind.Str;
            if (lName.Contains("binary"))
                return Kind.Bin;
            return null;
        }

        public void WriteMeta(TdsWriter pOut)
        {
            pOut.I32(0);
            pOut.U16(0x0009);
            switch (mKind)
            {
                case Kind.Bit: pOut.Byte(0x68); pOut.Byte(1); break;
                case Kind.Dec: pOut.Byte(0x6A); pOut.Byte(17); pOut.Byte(38); pOut.Byte(mScale); break;
                case Kind.Flt8: pOut.Byte(0x6D); pOut.Byte(8); break;
                case Kind.Date: pOut.Byte(0x6F); pOut.Byte(8); break;
                case Kind.Str: pOut.Byte(0xE7); pOut.U16(0xFFFF); pOut.Bytes(TdsWriter.Collation); break;
                case Kind.Bin: pOut.Byte(0xA5); pOut.U16(0xFFFF); break;
                default: pOut.Byte(0x26); pOut.Byte(4); break;
            }
            pOut.BVarChar(mName);
        }

        public void WriteValue(TdsWriter pOut, object pValue)
        {
            CultureInfo lInv = CultureInfo.InvariantCulture;
            if (pValue is DBNull)
            {
                if (mKind == Kind.Str || mKind == Kind.Bin)
                    pOut.I64(-1);
                else
                    pOut.Byte(0);
                return;
            }
            switch (mKind)
            {
                case Kind.Bit:
                    pOut.Byte(1);
                    pOut.Byte((byte)(pValue is string s ? (s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToDouble(pValue, lInv) != 0 ? 1 : 0));
                    break;
                case Kind.Dec:
                    decimal lDec = pValue is long l ? l : pValue is double d ? (decimal)d : decimal.Parse(Convert.ToString(pValue, lInv), NumberStyles.Float, lInv);
                    lDec = Math.Round(lDec, mScale, MidpointRounding.AwayFromZero);
                    decimal lScaled = Math.Abs(lDec);
                    for (int i = 0; i < mScale; i++)
                        lScaled *= 10;
                    int[] lBits = decimal.GetBits(decimal.Truncate(lScaled));
                    pOut.Byte(17);
                    pOut.Byte((byte)(lDec < 0 ? 0 : 1));
                    pOut.I32(lBits[0]);
                    pOut.I32(lBits[1]);
                    pOut.I32(lBits[2]);
                    pOut.I32(0);
                    break;
                case Kind.Flt8:
                    pOut.Byte(8);
                    pOut.I64(BitConverter.DoubleToInt64Bits(Convert.ToDouble(pValue, lInv)));
                    break;
                case Kind.Date:
                    DateTime lDate = DateTime.Parse(Convert.ToString(pValue, lInv), lInv);
                    long lTicks = (long)Math.Round(lDate.TimeOfDay.Ticks / (TimeSpan.TicksPerSecond / 300.0));
                    int lDays = (lDate.Date - new DateTime(1900, 1, 1)).Days;
                    if (lTicks >= 25920000)
                    {
                        lDays++;
                        lTicks -= 25920000;
                    }
                    pOut.Byte(8);
                    pOut.I32(lDays);
                    pOut.I32((int)lTicks);
                    break;
                case Kind.Str:
                    Plp(pOut, Encoding.Unicode.GetBytes(pValue as string ?? (pValue is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(pValue, lInv))));
                    break;
                case Kind.Bin:
                    Plp(pOut, pValue as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(pValue, lInv)));
                    break;
                default:
                    long lInt = pValue is double x ? (long)Math.Round(x) : Convert.ToInt64(pValue, lInv);
                    if (lInt < int.MinValue || lInt > int.MaxValue)
                        throw new OverflowException("The value " + lInt + " does not fit the column " + mName + ".");
                    pOut.Byte(4);
                    pOut.I32((int)lInt);
                    break;
            }
        }

        static void Plp(TdsWriter pOut, byte[] pData)
        {
            pOut.I64(pData.Length);
            if (pData.Length > 0)
            {
                pOut.I32(pData.Length);
                pOut.Bytes(pData);
            }
            pOut.I32(0);
        }
    }
}
