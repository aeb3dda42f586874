using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using SBase;

namespace SPMS2CRS.DataAccessLayer
{
    /// <summary>
    /// Hands out the next key of a table from the SdlSequences counters; a table without a counter
    /// starts at 1.
    /// </summary>
    public static class SdlSequence
    {
        public static int GetNextValue(string pTableName)
        {
            if (Utils.Execute("UPDATE SdlSequences SET NextValue=NextValue+1 WHERE TableName=@TableName", "@TableName", pTableName) == 0)
            {
                Utils.Execute("INSERT INTO SdlSequences (TableName,NextValue) VALUES (@TableName,2)", "@TableName", pTableName);
                return 1;
            }
            return Convert.ToInt32(Utils.ReadValue("SELECT NextValue FROM SdlSequences WHERE TableName=@TableName", "@TableName", pTableName)) - 1;
        }
    }

    /// <summary>
    /// SQL literals for the columns of the program's tables.
    /// </summary>
    public static class Tables
    {
        private static Dictionary<string, int> mColumnSizes = new Dictionary<string, int>();

        /// <summary>
        /// Utils.SQLString of the value cut to the column's width.
        /// </summary>
        public static string SQLString(string pTable, string pColumn, string pValue, bool pNullIfEmpty)
        {
            int lSize = GetColumnSize(pTable, pColumn);
            if (pValue != null && lSize > 0 && pValue.Length > lSize)
                pValue = pValue.Substring(0, lSize);
            return Utils.SQLString(pValue, pNullIfEmpty);
        }

        /// <summary>
        /// The column's width in characters as the database reports it; 0 when unlimited.
        /// </summary>
        private static int GetColumnSize(string pTable, string pColumn)
        {
            string lKey = pTable + "." + pColumn;
            int lSize;
            lock (mColumnSizes)
            {
                if (mColumnSizes.TryGetValue(lKey, out lSize))
                    return lSize;
            }
            using (SqlConnection lConn = Utils.newConnection())
            using (SqlCommand lCommand = new SqlCommand("SELECT " + pColumn + " FROM " + pTable + " WHERE 1=0", lConn))
            {
                lConn.Open();
                using (SqlDataReader lReader = lCommand.ExecuteReader())
                {
                    lSize = Convert.ToInt32(lReader.GetSchemaTable().Rows[0]["ColumnSize"]);
                }
            }
            if (lSize <= 0 || lSize >= int.MaxValue / 2)
                lSize = 0;
            lock (mColumnSizes)
                mColumnSizes[lKey] = lSize;
            return lSize;
        }
    }
}
