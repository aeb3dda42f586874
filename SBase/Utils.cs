using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Diagnostics;

namespace SBase
{
    /// <summary>
    /// Database and logging helpers shared by the server-side classes. The connection string is the
    /// one named SdlDB in the running program's .config.
    /// </summary>
    public static class Utils
    {
        public enum LogType
        {
            Error,
            Debug
        }

        private static Configuration mProgramConfig;

        /// <summary>
        /// The running program's .config, opened from its file: under Mono, System.Web (whose
        /// HttpUtility the documents use) puts its own configuration system in place, after which
        /// ConfigurationManager no longer reads the program's file in a second AppDomain (a test runner's).
        /// </summary>
        private static Configuration ProgramConfig
        {
            get
            {
                if (mProgramConfig == null)
                    mProgramConfig = ConfigurationManager.OpenMappedExeConfiguration(
                        new ExeConfigurationFileMap() { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
                return mProgramConfig;
            }
        }

        /// <summary>
        /// An appSettings value of the program's .config; null when it is not set.
        /// </summary>
        public static string GetAppSetting(string pKey)
        {
            KeyValueConfigurationElement lSetting = ProgramConfig.AppSettings.Settings[pKey];
            return lSetting == null ? null : lSetting.Value;
        }

        /// <summary>
        /// A new connection, not yet opened.
        /// </summary>
        public static SqlConnection newConnection()
        {
            ConnectionStringSettings lSettings = ProgramConfig.ConnectionStrings.ConnectionStrings["SdlDB"];
            if (lSettings == null)
                throw new ConfigurationErrorsException("Connection string 'SdlDB' is missing from the configuration");
            return new SqlConnection(lSettings.ConnectionString);
        }

        /// <summary>
        /// Log lines go to the trace listeners set up in the program's .config, under the log type.
        /// </summary>
        public static void WriteLog(string pText, LogType pLogType)
        {
            Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + pText, pLogType.ToString());
        }

        public static void WriteLog(Exception pException, LogType pLogType)
        {
            WriteLog(pException.ToString(), pLogType);
        }

        #region SQL literals
        public static string SQLBoolean(bool pValue)
        {
            return pValue ? "1" : "0";
        }

        /// <summary>
        /// A quoted string literal with its quotes doubled. With pNullIfEmpty an empty or null value
        /// gives NULL; otherwise null gives ''.
        /// </summary>
        public static string SQLString(string pValue, bool pNullIfEmpty)
        {
            if (string.IsNullOrEmpty(pValue))
                return pNullIfEmpty ? "NULL" : "N''";
            return "N'" + pValue.Replace("'", "''") + "'";
        }

        public static string SQLSetIdStr(int pID)
        {
            return pID.ToString();
        }
        #endregion

        #region NULL-safe getters
        public static string SQLGetString(SqlDataReader pReader, int pOrdinal)
        {
            return pReader.IsDBNull(pOrdinal) ? "" : Convert.ToString(pReader.GetValue(pOrdinal));
        }

        /// <summary>
        /// An ID column; NULL gives -1.
        /// </summary>
        public static int SQLGetId(SqlDataReader pReader, int pOrdinal)
        {
            return pReader.IsDBNull(pOrdinal) ? -1 : Convert.ToInt32(pReader.GetValue(pOrdinal));
        }

        public static int SQLGetInt(SqlDataReader pReader, int pOrdinal)
        {
            return pReader.IsDBNull(pOrdinal) ? 0 : Convert.ToInt32(pReader.GetValue(pOrdinal));
        }

        public static decimal SQLGetDecimal(SqlDataReader pReader, int pOrdinal)
        {
            return pReader.IsDBNull(pOrdinal) ? 0 : Convert.ToDecimal(pReader.GetValue(pOrdinal));
        }

        public static bool SQLGetBoolean(SqlDataReader pReader, int pOrdinal)
        {
            return !pReader.IsDBNull(pOrdinal) && Convert.ToBoolean(pReader.GetValue(pOrdinal));
        }

        /// <summary>
        /// NULL gives SqlDateTime.MinValue, the "no date" value the documents print as blank.
        /// </summary>
        public static DateTime SQLGetDate(SqlDataReader pReader, int pOrdinal)
        {
            return pReader.IsDBNull(pOrdinal) ? SqlDateTime.MinValue.Value : Convert.ToDateTime(pReader.GetValue(pOrdinal));
        }

        /// <summary>
        /// Like SQLGetString, but NULL stays null.
        /// </summary>
        public static string SQLGetText(SqlDataReader pReader, int pOrdinal)
        {
            return pReader.IsDBNull(pOrdinal) ? null : Convert.ToString(pReader.GetValue(pOrdinal));
        }
        #endregion

        #region Commands
        /// <summary>
        /// SELECT COUNT(*) FROM the table with the given clause, which starts with its own WHERE.
        /// </summary>
        public static int CountRows(string pTable, string pWhere)
        {
            return Convert.ToInt32(ReadValue("SELECT COUNT(*) FROM " + pTable + " " + pWhere));
        }

        /// <summary>
        /// Runs a query and turns each row into an item. pParams are name/value pairs.
        /// </summary>
        public static List<T> ReadRows<T>(string pSQL, Func<SqlDataReader, T> pRead, params object[] pParams)
        {
            List<T> lReturn = new List<T>();
            using (SqlConnection lConn = newConnection())
            using (SqlCommand lCommand = NewCommand(pSQL, lConn, pParams))
            {
                lConn.Open();
                using (SqlDataReader lReader = lCommand.ExecuteReader())
                {
                    while (lReader.Read())
                        lReturn.Add(pRead(lReader));
                }
            }
            return lReturn;
        }

        /// <summary>
        /// Runs a query and hands its first row, if any, to pRead. True when there was a row.
        /// </summary>
        public static bool ReadRow(string pSQL, Action<SqlDataReader> pRead, params object[] pParams)
        {
            using (SqlConnection lConn = newConnection())
            using (SqlCommand lCommand = NewCommand(pSQL, lConn, pParams))
            {
                lConn.Open();
                using (SqlDataReader lReader = lCommand.ExecuteReader())
                {
                    if (!lReader.Read())
                        return false;
                    pRead(lReader);
                    return true;
                }
            }
        }

        /// <summary>
        /// The first column of the first row, or null.
        /// </summary>
        public static object ReadValue(string pSQL, params object[] pParams)
        {
            using (SqlConnection lConn = newConnection())
            using (SqlCommand lCommand = NewCommand(pSQL, lConn, pParams))
            {
                lConn.Open();
                object lValue = lCommand.ExecuteScalar();
                return lValue == DBNull.Value ? null : lValue;
            }
        }

        public static int Execute(string pSQL, params object[] pParams)
        {
            using (SqlConnection lConn = newConnection())
            using (SqlCommand lCommand = NewCommand(pSQL, lConn, pParams))
            {
                lConn.Open();
                return lCommand.ExecuteNonQuery();
            }
        }

        private static SqlCommand NewCommand(string pSQL, SqlConnection pConn, object[] pParams)
        {
            SqlCommand lCommand = new SqlCommand(pSQL, pConn);
            for (int i = 0; i + 1 < pParams.Length; i += 2)
                lCommand.Parameters.AddWithValue((string)pParams[i], pParams[i + 1] ?? DBNull.Value);
            return lCommand;
        }
        #endregion
    }
}
