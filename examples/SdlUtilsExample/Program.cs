/*
 * Makes sure reservation 1 exists, writing demo rows through raw INSERTs if it does not. It then
 * saves an HTML template, loads the pro forma document by its type, fills it and writes a PDF.
 * AddDemoData writes one row per Insert call, and each Insert opens its own connection. The rows
 * refer to one another by fixed IDs such as products 1001 and 1002.
 */
using System;
using System.Data.SqlClient;
using SBase;
using SdlUtils;

namespace SdlUtilsExample
{
    /// <summary>
    /// Saves a pro forma template with merge fields and bookmarks, fills it for reservation 1 (made
    /// here with a few transactions if the database has none), prints the result and writes the PDF.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // A reservation ID of 0 or below is taken to mean reservation 1 is not stored, so the
            // demo rows are written only then, while the template below is saved again on every
            // run.
            if (new SdhReservation(1).ReservationID <= 0)
            {
                AddDemoData();
                // The look-up above cached the (then empty) venue list.
                SdlCache.Venues = null;
            }

            HtmlDocument lTemplate = new HtmlDocument()
            {
                Name = "Pro forma",
                Proforma = true,
                HTMLText = "<h2>[VenueName] - pro forma for [GuestName]</h2><p>Folio [ReservationID]: [ArrivalDate] to [DepartureDate], [Adults] adults</p>" +
                    "[TransactionsPDF]<p>[Messages]</p><p>Pay online: BPayDeposit</p>",
                HTMLBody = "Dear [GuestFirstName],\nyour pro forma invoice: [Display]"
            };
            lTemplate.Save();
            Console.WriteLine("Saved template " + lTemplate.HTMLDocID);

            // The document filled here is looked up by type through GetHTMLDocID, not taken from
            // lTemplate.HTMLDocID, so which template gets filled depends on that lookup.
            HtmlDocument lDoc = new HtmlDocument(HtmlDocument.GetHTMLDocID(Enums.HTMLDocType.ProFormaInvoice));
            lDoc.AddVariables(lDoc.HTMLDocID, 1, 1, -1, -1, 1, Enums.HTMLDocType.ProFormaInvoice, Enums.InvoiceType.Guest, false, false,
                HtmlDocument.GetDocumentViewerURL(Enums.Environment.Local));
            Console.WriteLine(lDoc.HTMLText);
            Console.WriteLine(lDoc.HTMLBody);

            lDoc.SaveToPDF(-1, -1, 1);
            // This folder is built here from GetReportPath(-1), not read back from SaveToPDF.
            Console.WriteLine("PDF written to " + SdhProductTypes.GetReportPath(-1) + "Temp/WebDocuments");
        }

        static void AddDemoData()
        {
            Insert("SdlVenues", 1, "Sea View Lodge", "", "R", "VAT", new DateTime(2000, 1, 1, 14, 0, 0), new DateTime(2000, 1, 1, 10, 0, 0), false, 0, false, "", true, true,
                null, "This is not a tax invoice.", null, null, null, "No refunds within 48 hours.", "Sea View Lodge", "First Bank", "Harbour", "250655", "62000000001", "",
                false, true, false, false, false, false, true, false, false, false, false, false, false, false, false);
            Insert("SdlUsers", 1, "Anna");
            Insert("SdlContacts", 1, "John", "Smith", "john@example.com");
            Insert("SdlProductTypes", 1, "Rooms", true, null);
            Insert("SdlProductTypes", 2, "Food", false, null);
            Insert("SdlProducts", 1001, "Double Room", "Sea-facing", 1, 0, true, false, false, false, false, 0m, 0m, null);
            Insert("SdlProducts", 1002, "Dinner", "Three courses", 2, 0, true, false, false, false, false, 0m, 0m, null);
            // The stay starts 14 days after today and ends two days later, with one more date 7
            // days after today; run on 1 May, that gives 15 May, 17 May and 8 May.
            DateTime lArrival = DateTime.Today.AddDays(14);
            Insert("SdReservations", 1, 1, 1, 1, -1, -1, "", 1001, -1, lArrival, lArrival.AddDays(2), 2, 0, 0, 0, 500m, DateTime.Today.AddDays(7), false, 0m, "");
            // The three amounts after the description hold count × price = total: 2 × 1150 = 2300
            // here and 1 × 460 = 460 below.
            Insert("SdTransactions", 1, 1, -1, -1, 1, -1, 1001, -1, -1, -1, -1, -1, -1, lArrival, null, "Double Room, 2 nights", 2, 1150m, 2300m, 300m, null);
            Insert("SdTransactions", 2, 1, -1, -1, 1, -1, 1002, -1, -1, -1, -1, -1, -1, lArrival, null, "Dinner for two", 1, 460m, 460m, 60m, null);
        }

        static void Insert(string pTable, params object[] pValues)
        {
            using (SqlConnection lConn = Utils.newConnection())
            using (SqlCommand lCommand = new SqlCommand("", lConn))
            {
                string lNames = "";
                for (int i = 0; i < pValues.Length; i++)
                {
                    lNames += (i > 0 ? "," : "") + "@p" + i;
                    lCommand.Parameters.AddWithValue("@p" + i, pValues[i] ?? DBNull.Value);
                }
                lCommand.CommandText = "INSERT INTO " + pTable + " VALUES (" + lNames + ")";
                lConn.Open();
                lCommand.ExecuteNonQuery();
            }
        }
    }
}
