// Stand-in for the CRS server: its access to the data it keeps in the SQL stand-in.
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace CrsServer
{
    /// <summary>
    /// The stand-in's way to its data: SQL on the database named by the connection string "SdlDB"
    /// of its config. Values are passed as parameters @p0, @p1, ... in order (null = NULL).
    /// </summary>
    internal static class CrsDB
    {
        /// <summary>Serialises the writes that read a row before they change it.</summary>
        internal static readonly object WriteLock = new object();

        internal static SqlConnection Open()
        {
            SqlConnection lConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["SdlDB"].ConnectionString);
            lConnection.Open();
            return lConnection;
        }

        private static SqlCommand command(SqlConnection pConnection, string pSQL, object[] pValues)
        {
            SqlCommand lCommand = new SqlCommand(pSQL, pConnection);
            for (int i = 0; pValues != null && i < pValues.Length; i++)
                lCommand.Parameters.AddWithValue("@p" + i, pValues[i] ?? DBNull.Value);
            return lCommand;
        }

        /// <summary>Runs any SQL (as given) and returns every result set it selects.</summary>
        internal static DataSet SelectDataSet(string pSQL)
        {
            using (SqlConnection lConnection = Open())
            using (SqlDataAdapter lAdapter = new SqlDataAdapter(pSQL, lConnection))
            {
                DataSet lDataSet = new DataSet();
                lAdapter.Fill(lDataSet);
                return lDataSet;
            }
        }

        internal static DataTable Select(string pSQL, params object[] pValues)
        {
            using (SqlConnection lConnection = Open())
            using (SqlCommand lCommand = command(lConnection, pSQL, pValues))
            using (SqlDataAdapter lAdapter = new SqlDataAdapter(lCommand))
            {
                DataTable lTable = new DataTable("Table");
                lAdapter.Fill(lTable);
                return lTable;
            }
        }

        internal static int Execute(string pSQL, params object[] pValues)
        {
            using (SqlConnection lConnection = Open())
            using (SqlCommand lCommand = command(lConnection, pSQL, pValues))
                return lCommand.ExecuteNonQuery();
        }

        internal static object Scalar(string pSQL, params object[] pValues)
        {
            using (SqlConnection lConnection = Open())
            using (SqlCommand lCommand = command(lConnection, pSQL, pValues))
                return lCommand.ExecuteScalar();
        }

        /// <summary>Runs the INSERT and returns the IDENTITY value it made.</summary>
        internal static int Insert(string pSQL, params object[] pValues)
        {
            using (SqlConnection lConnection = Open())
            {
                using (SqlCommand lCommand = command(lConnection, pSQL, pValues))
                    lCommand.ExecuteNonQuery();
                using (SqlCommand lCommand = new SqlCommand("SELECT SCOPE_IDENTITY()", lConnection))
                    return Convert.ToInt32(lCommand.ExecuteScalar());
            }
        }
    }
}
