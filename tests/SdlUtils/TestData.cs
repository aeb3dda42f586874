/*
 * Resets the program's tables for one test and writes single rows for tests to build on. Reset
 * empties every table in cTables, then writes fixed rows through Insert, which turns positional
 * values into a parameterised INSERT. Product, Reservation and Trans call Insert and fill the
 * other columns with fixed values. The public constants are IDs of rows Reset writes, so rows
 * built from them only point at existing rows once Reset has run.
 */
using System;
using System.Data.SqlClient;
using SBase;

namespace Tests.SdlUtils
{
    /// <summary>
    /// Puts the program's own tables (Database/Schema.sql) into a known state for one test: one
    /// venue, a user, two contacts, an account, product types, two products, a package rate and a levy.
    /// </summary>
    static class TestData
    {
        /// <summary>
        /// GuestID and AccountID match the contact and account with ID 1, RoomID and DinnerID the
        /// two products, and PackageID the rate name and month rate that Reset writes.
        /// </summary>
        public const int GuestID = 1, AccountID = 1, RoomID = 1001, DinnerID = 1002, PackageID = 5;

        /// <summary>
        /// Reset empties these in this order, and every table it writes to is listed, so its fixed
        /// IDs never meet rows left by an earlier test.
        /// </summary>
        static readonly string[] cTables = { "SdHTMLDocs", "SdlSequences", "SdlVenues", "SdlUsers", "SdlContacts", "SdlAccounts", "SdlProductTypes", "SdlProducts",
            "SdlStorageAreas", "SdlGoodsOnHand", "SdlRateNames", "SdlMonthRates", "SdlLevies", "SdReservations", "SdTransactions", "SdInvoices", "SdAllocations",
            "SdCommissions", "SdlPOSRevenueCentres", "SdPosTerminals" };

        public static void Reset()
        {
            foreach (string lTable in cTables)
                Run("DELETE FROM " + lTable);
            // Values are positional, so their count and order must follow the SdlVenues columns
            // exactly; one added or dropped shifts every later value.
            Insert("SdlVenues", 1, "Sea View Lodge", "https://crs.example/CRSLive", "R", "VAT", new DateTime(2000, 1, 1, 14, 0, 0), new DateTime(2000, 1, 1, 10, 0, 0), false, 0, true, "USD", true, true,
                "Thank you for staying with us.", "Pro forma only.", "Please pay #amount# by #date#.", "You are on the waiting list.", "Valid for 7 days.", "No refunds within 48 hours.",
                "Sea View Lodge", "First Bank", "Harbour", "250655", "62000000001", "FIRBZAJJ", true, true, true, true, true, true, true, true, true, true, true, true, true, true, true);
            Insert("SdlUsers", 1, "Anna");
            Insert("SdlContacts", 1, "John", "Smith", "john@example.com");
            Insert("SdlContacts", 2, "Mary", "Jones", "mary@example.com");
            Insert("SdlAccounts", 1, "Acme Travel", 2);
            Insert("SdlProductTypes", 1, "Rooms", true, null);
            Insert("SdlProductTypes", 2, "Food", false, null);
            Insert("SdlProductTypes", 3, "Beverages", false, null);
            Product(RoomID, "Double Room", "Sea-facing", 1, 0, false, 0, 0, null);
            Product(DinnerID, "Dinner", "Three courses", 2, 0, false, 0, 0, null);
            Insert("SdlRateNames", PackageID, "Half board", true, "Room with dinner");
            Insert("SdlMonthRates", PackageID, 3, 2025, -1, 1, "Room, per night");
            Insert("SdlLevies", 1, "Tourism levy");
            SdlCache.Venues = null;
            SdlCache.Products = null;
            SdlCache.ProductTypes = null;
            SdlCache.RateNames = null;
        }

        public static void Run(string pSql)
        {
            Utils.Execute(pSql);
        }

        /// <summary>
        /// One row, its values in the table's column order.
        /// </summary>
        public static void Insert(string pTable, params object[] pValues)
        {
            // Holds names and values in turn: Insert("SdlUsers", 1, "Anna") gives {"@p0", 1,
            // "@p1", "Anna"} and lNames "@p0,@p1".
            object[] lParams = new object[pValues.Length * 2];
            string lNames = "";
            for (int i = 0; i < pValues.Length; i++)
            {
                lNames += (i > 0 ? "," : "") + "@p" + i;
                lParams[2 * i] = "@p" + i;
                lParams[2 * i + 1] = pValues[i];
            }
            // With no column list, pValues must supply every column of pTable in the table's
            // order.
            Utils.Execute("INSERT INTO " + pTable + " VALUES (" + lNames + ")", lParams);
        }

        public static void Product(int pID, string pName, string pDesc, int pTypeID, int pSubCategoryID, bool pStock, decimal pReOrder, decimal pUnitSize, string pUnit, bool pSmall = false)
        {
            // pStock fills two adjacent columns, and the true and false around the parameters are
            // the same for every product.
            Insert("SdlProducts", pID, pName, pDesc, pTypeID, pSubCategoryID, true, pStock, pStock, pSmall, false, pReOrder, pUnitSize, pUnit);
        }

        public static void Reservation(int pID, int pFolio = -1, int pAgentID = AccountID, decimal pDeposit = 500)
        {
            // Both guest columns take GuestID, and the two dates are 10 and 12 March 2025; the
            // folio defaults to -1 and the deposit to 500.
            Insert("SdReservations", pID, 1, GuestID, GuestID, pAgentID, pFolio, "Smith party", RoomID, PackageID, new DateTime(2025, 3, 10), new DateTime(2025, 3, 12),
                2, 1, 0, 0, pDeposit, new DateTime(2025, 3, 1), false, 18.50m, "Late arrival");
        }

        /// <summary>
        /// A transaction of kind "sale", "levy" (pProduct is then the sale it is raised on), "pay" or "exp".
        /// </summary>
        public static void Trans(int pID, string pKind, decimal pAmount, decimal pTax = 0, int pResID = -1, int pProduct = -1, int pAccountID = -1,
            int pInvoiceID = -1, int pQuoteID = -1, DateTime? pDate = null, int pPackageID = -1, string pTerminal = null)
        {
            DateTime lDate = pDate ?? new DateTime(2025, 3, 10);
            // pKind picks which columns hold a value instead of -1. "sale" puts pProduct in its
            // column. "levy" puts 1, the ID of the only SdlLevies row, followed by pProduct. "pay"
            // and "exp" each put 1 in their own column, and only "pay" fills the second date. Any
            // other kind leaves all of these at -1 and null. The description is pKind and pID, as
            // in "pay 7".
            Insert("SdTransactions", pID, pResID, pQuoteID, pInvoiceID, GuestID, pAccountID, pKind == "sale" ? pProduct : -1, pKind == "levy" ? 1 : -1, pKind == "levy" ? pProduct : -1,
                pPackageID, PackageID, pKind == "pay" ? 1 : -1, pKind == "exp" ? 1 : -1, lDate, pKind == "pay" ? (object)lDate : null, pKind + " " + pID, 1, pAmount, pAmount, pTax, pTerminal);
        }
    }
}
