using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Windows.Forms;
using SdlBase.LordaliaWCF;

namespace SdlBase
{
    /// <summary>
    /// The program's way to the CRS server and the helpers over what it returns.
    /// </summary>
    public static class SdlDB
    {
        public enum LogType { Error, Admin }

        private static readonly object mLock = new object();
        private static DBServerClient mDBServer;
        private static PMS2WEBClient mPMS2WEB;

        /// <summary>
        /// Client of the CRS server's DBServer service, from the "DBServer" endpoint of the
        /// program's config. A client that has faulted is replaced by a new one.
        /// </summary>
        public static DBServerClient DBServer
        {
            get
            {
                lock (mLock)
                {
                    if (mDBServer == null || mDBServer.State == CommunicationState.Faulted)
                    {
                        if (mDBServer != null)
                            mDBServer.Abort();
                        mDBServer = new DBServerClient("DBServer");
                        allowLargeMessages(mDBServer.Endpoint);
                    }
                    return mDBServer;
                }
            }
        }

        /// <summary>
        /// Client of the CRS server's PMS2WEB service, from the "PMS2WEB" endpoint of the config.
        /// </summary>
        public static PMS2WEBClient PMS2WEB
        {
            get
            {
                lock (mLock)
                {
                    if (mPMS2WEB == null || mPMS2WEB.State == CommunicationState.Faulted)
                    {
                        if (mPMS2WEB != null)
                            mPMS2WEB.Abort();
                        mPMS2WEB = new PMS2WEBClient("PMS2WEB");
                        allowLargeMessages(mPMS2WEB.Endpoint);
                    }
                    return mPMS2WEB;
                }
            }
        }

        /// <summary>
        /// Images and data sets exceed WCF's default 64 KB message size.
        /// </summary>
        private static void allowLargeMessages(ServiceEndpoint pEndpoint)
        {
            BasicHttpBinding lBinding = pEndpoint.Binding as BasicHttpBinding;
            if (lBinding == null)
                return;
            lBinding.MaxReceivedMessageSize = int.MaxValue;
            lBinding.MaxBufferSize = int.MaxValue;
            lBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            lBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            lBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;
        }

        /// <summary>
        /// The program reaches the outside world only through the CRS server, so this tells
        /// whether the CRS server answers.
        /// </summary>
        public static bool IsConnectedToInternet()
        {
            try
            {
                return DBServer.IsOnline();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void WriteLog(Exception pException)
        {
            WriteLog(pException, LogType.Error);
        }

        /// <summary>
        /// Appends the exception to SdlBase.log beside the program. Never throws.
        /// </summary>
        public static void WriteLog(Exception pException, LogType pLogType)
        {
            try
            {
                string lPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SdlBase.log");
                File.AppendAllText(lPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + pLogType + "] " + pException + Environment.NewLine);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Leaves the grid visible but greyed out and not editable.
        /// </summary>
        public static void DisableDataGrid(ref DataGridView pDataGridView)
        {
            pDataGridView.ReadOnly = true;
            pDataGridView.Enabled = false;
            pDataGridView.DefaultCellStyle.BackColor = SystemColors.Control;
            pDataGridView.BackgroundColor = SystemColors.Control;
        }

        /// <summary>
        /// The first table of the data set; an empty table when there is none.
        /// </summary>
        public static DataTable GetDataSetTable(DataSet pDataSet)
        {
            if (pDataSet == null || pDataSet.Tables.Count == 0)
                return new DataTable();
            return pDataSet.Tables[0];
        }

        /// <summary>
        /// The value as a quoted SQL literal ('O''Neil'); NULL for a null or empty value when
        /// pNullIfEmpty is set.
        /// </summary>
        public static string SQLString(string pValue, bool pNullIfEmpty)
        {
            if (string.IsNullOrEmpty(pValue))
                return pNullIfEmpty ? "NULL" : "''";
            return "'" + pValue.Replace("'", "''") + "'";
        }

        /// <summary>-1 for NULL.</summary>
        public static int SQLGetId(object pValue)
        {
            if (pValue == null || pValue == DBNull.Value)
                return -1;
            return Convert.ToInt32(pValue);
        }

        /// <summary>Any value as text; "" for NULL.</summary>
        public static string SQLGetString(object pValue)
        {
            if (pValue == null || pValue == DBNull.Value)
                return string.Empty;
            return Convert.ToString(pValue);
        }

        /// <summary>0 for NULL.</summary>
        public static decimal SQLGetDecimal(object pValue)
        {
            if (pValue == null || pValue == DBNull.Value)
                return 0;
            return Convert.ToDecimal(pValue);
        }

        /// <summary>false for NULL.</summary>
        public static bool SQLGetBoolean(object pValue)
        {
            if (pValue == null || pValue == DBNull.Value)
                return false;
            return Convert.ToBoolean(pValue);
        }
    }
}
