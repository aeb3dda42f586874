/*
 * Reads POS revenue centres and checks POS terminal records through direct SQL. LoadPOSRevenues
 * opens its own connection and returns the active centres as ID and name items. The two count
 * methods pass a WHERE clause built here to SBase.Utils.CountRows.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace SdlUtils
{
    public class SdhPosTerminals
    {
       
        /// <summary>
        /// Any failure while opening, querying or reading is wrapped in a new Exception. Its
        /// message starts with a fixed prefix, and the original exception is kept as
        /// InnerException.
        /// </summary>
        public static List<Structs.POSItem> LoadPOSRevenues()
        {
            SqlDataReader myReader = null;
            SqlConnection myConnection = SBase.Utils.newConnection();
            List<Structs.POSItem> output = new List<Structs.POSItem>();
            try
            {
                string sqlStr = "SELECT POSRevenueID, Name FROM SdlPOSRevenueCentres " +
                    "WHERE IsActive=" + SBase.Utils.SQLBoolean(true);

                myConnection.Open();
                SqlCommand myCommand = new SqlCommand(sqlStr, myConnection);
                myReader = myCommand.ExecuteReader();

                while (myReader.Read())
                {
                    Structs.POSItem anItem = new Structs.POSItem();
                    anItem.ID = SBase.Utils.SQLGetId(myReader, 0);
                    anItem.Name = SBase.Utils.SQLGetString(myReader, 1);

                    output.Add(anItem);

                }
            }
            catch (Exception ex)
            {
                throw new Exception("Could not load info: " + ex.Message, ex);
            }
            finally
            {
                // The reader and connection are closed whether reading succeeds or fails.
                myReader?.Close();
                myConnection.Close();
            }
            return output;
        }

        /// <summary>
        /// Counts the terminals with this ID whose TerminalNo appears in the POSTerminalIDs column
        /// of SdTransactions. A non-zero result means the terminal's number is referenced from that
        /// table.
        /// </summary>
        public static Int32 CountTerminalsInDB(Int32 pTerminalID)
        {
            return SBase.Utils.CountRows("SdPosTerminals", "WHERE POSTerminalID = " + pTerminalID.ToString() +
                " AND TerminalNo IN (SELECT POSTerminalIDs FROM SdTransactions)");
        }

        public static Structs.ResponseStruct CountTerminalsInfoInDB(Int32 pPosTerminalID, String pTerminalName, String pTerminalNo)
        {
            Structs.ResponseStruct aResponse = new Structs.ResponseStruct();
            // The defaults describe success: Result is true, both texts are empty and ID is -1.
            // Only a failing check below changes Result and MessageText, and ID stays -1 in every
            // case.
            aResponse.ID = -1;
            aResponse.Result = true;
            aResponse.CaptionText = "";
            aResponse.MessageText = "";

            // Excluding the terminal's own ID lets a record be saved again under its current name.
            // The name check runs first, so when both the name and the number clash, only the name
            // message is returned.
            if (SBase.Utils.CountRows("SdPosTerminals", "WHERE TerminalName=" + SBase.Utils.SQLString(pTerminalName, false) + " AND PosTerminalID<>"
                        + SBase.Utils.SQLSetIdStr(pPosTerminalID)) != 0)
            {
                aResponse.MessageText = "Terminal name already exists !\nPlease change terminal name first !";
                aResponse.Result = false;
                return aResponse;
            }

            if (SBase.Utils.CountRows("SdPosTerminals", "WHERE TerminalNo = " + SBase.Utils.SQLString(pTerminalNo, false) + " AND PosTerminalID <> "
                + SBase.Utils.SQLSetIdStr(pPosTerminalID)) != 0)
            {
                aResponse.MessageText = "Terminal number already exists !\nPlease change terminal number first !";
                aResponse.Result = false;
                return aResponse;
            }
            return aResponse;
        }
    }


}
