/*
 * Reads every row of SdlVenues into SdlVenueInfo objects, in VenueID order, through one
 * Utils.ReadRows query that hands each row to ReadVenue. SdlCache.Venues calls LoadAll once and
 * keeps the list, so SdlCache.ActiveVenue falls back on the lowest VenueID, and edits to the table
 * show only after that cache is cleared. The Utils getters turn NULL columns into "", -1, 0, false
 * or SqlDateTime.MinValue, except the six message and policy texts, which stay null.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SBase
{
    /// <summary>
    /// Conference invoice settings of a venue. A negative ConfPackagesSummariseBy lists packages in
    /// detail.
    /// </summary>
    public class SdlConfInvoiceSetup
    {
        /// <summary>
        /// Read with SQLGetInt, so a NULL column gives 0, which is not negative and so does not ask
        /// for detail.
        /// </summary>
        public int ConfPackagesSummariseBy;
    }

    /// <summary>
    /// One venue's settings as the documents use them. A message or policy that is NULL in the
    /// database stays null here (no block is printed for it).
    /// </summary>
    public class SdlVenueInfo
    {
        public int VenueID;
        public string Name;
        public string CRSAddress;
        public string CurrencySymbol;
        public string TaxName;
        /// <summary>
        /// A NULL time reads as SqlDateTime.MinValue.
        /// </summary>
        public DateTime TimeArrive;
        public DateTime TimeDepart;
        public bool InvoiceSummarisePackages;
        /// <summary>
        /// ReadVenue always creates this object, so it is never null on a loaded venue.
        /// </summary>
        public SdlConfInvoiceSetup ConfInvoiceSetup;
        public bool ActivateForeignCurrency;
        public string AlternativeCurrencyName;
        public bool ShowSubTotals;
        public bool ShowSummary;
        /// <summary>
        /// Unlike the other strings, these are read with SQLGetText, so a null (no block) and an
        /// empty text stay distinct.
        /// </summary>
        public string InvoiceMessage, ProFormaMessage, DepositMessage, WaitlistMessage, QuotationMessage, CancellationPolicy;
        public string BankAccountHolder, BankName, BankBranchName, BankBranchCode, BankAccountNumber, BankSwiftCode;
        /// <summary>
        /// Each of the three flag groups holds one flag for each of five document kinds; NULL reads
        /// as false.
        /// </summary>
        public bool InvoiceBanking, ProFormaBanking, DepositBanking, QuotationBanking, WaitlistBanking;
        public bool InvoiceCancel, ProFormaCancel, DepositCancel, QuotationCancel, WaitlistCancel;
        public bool InvoicePackage, ProFormaPackage, DepositPackage, QuotationPackage, WaitlistPackage;
    }

    public static class SdlVenues
    {
        /// <summary>
        /// Every venue, in VenueID order.
        /// </summary>
        public static List<SdlVenueInfo> LoadAll()
        {
            // The whole read uses one connection; ReadVenue is called once per row, with the
            // reader on that row.
            return Utils.ReadRows("SELECT VenueID,Name,CRSAddress,CurrencySymbol,TaxName,TimeArrive,TimeDepart,InvoiceSummarisePackages,ConfPackagesSummariseBy," +
                "ActivateForeignCurrency,AlternativeCurrencyName,ShowSubTotals,ShowSummary," +
                "InvoiceMessage,ProFormaMessage,DepositMessage,WaitlistMessage,QuotationMessage,CancellationPolicy," +
                "BankAccountHolder,BankName,BankBranchName,BankBranchCode,BankAccountNumber,BankSwiftCode," +
                "InvoiceBanking,ProFormaBanking,DepositBanking,QuotationBanking,WaitlistBanking," +
                "InvoiceCancel,ProFormaCancel,DepositCancel,QuotationCancel,WaitlistCancel," +
                "InvoicePackage,ProFormaPackage,DepositPackage,QuotationPackage,WaitlistPackage " +
                "FROM SdlVenues ORDER BY VenueID", ReadVenue);
        }

        private static SdlVenueInfo ReadVenue(SqlDataReader r)
        {
            SdlVenueInfo lVenue = new SdlVenueInfo();
            // Each ordinal is the column's position in LoadAll's SELECT, counted from 0. For
            // example, 8 is ConfPackagesSummariseBy, the ninth column.
            lVenue.VenueID = Utils.SQLGetId(r, 0);
            lVenue.Name = Utils.SQLGetString(r, 1);
            lVenue.CRSAddress = Utils.SQLGetString(r, 2);
            lVenue.CurrencySymbol = Utils.SQLGetString(r, 3);
            lVenue.TaxName = Utils.SQLGetString(r, 4);
            lVenue.TimeArrive = Utils.SQLGetDate(r, 5);
            lVenue.TimeDepart = Utils.SQLGetDate(r, 6);
            lVenue.InvoiceSummarisePackages = Utils.SQLGetBoolean(r, 7);
            lVenue.ConfInvoiceSetup = new SdlConfInvoiceSetup() { ConfPackagesSummariseBy = Utils.SQLGetInt(r, 8) };
            lVenue.ActivateForeignCurrency = Utils.SQLGetBoolean(r, 9);
            lVenue.AlternativeCurrencyName = Utils.SQLGetString(r, 10);
            lVenue.ShowSubTotals = Utils.SQLGetBoolean(r, 11);
            lVenue.ShowSummary = Utils.SQLGetBoolean(r, 12);
            lVenue.InvoiceMessage = Utils.SQLGetText(r, 13);
            lVenue.ProFormaMessage = Utils.SQLGetText(r, 14);
            lVenue.DepositMessage = Utils.SQLGetText(r, 15);
            // Ordinal 16 is WaitlistMessage and 17 is QuotationMessage, as in the SELECT; the flag
            // groups below put Quotation before Waitlist.
            lVenue.WaitlistMessage = Utils.SQLGetText(r, 16);
            lVenue.QuotationMessage = Utils.SQLGetText(r, 17);
            lVenue.CancellationPolicy = Utils.SQLGetText(r, 18);
            lVenue.BankAccountHolder = Utils.SQLGetString(r, 19);
            lVenue.BankName = Utils.SQLGetString(r, 20);
            lVenue.BankBranchName = Utils.SQLGetString(r, 21);
            lVenue.BankBranchCode = Utils.SQLGetString(r, 22);
            lVenue.BankAccountNumber = Utils.SQLGetString(r, 23);
            lVenue.BankSwiftCode = Utils.SQLGetString(r, 24);
            lVenue.InvoiceBanking = Utils.SQLGetBoolean(r, 25);
            lVenue.ProFormaBanking = Utils.SQLGetBoolean(r, 26);
            lVenue.DepositBanking = Utils.SQLGetBoolean(r, 27);
            lVenue.QuotationBanking = Utils.SQLGetBoolean(r, 28);
            // Ordinal 28 is QuotationBanking and 29 is WaitlistBanking; the Cancel and Package
            // groups keep the same order, so reordering either the SELECT or these reads means
            // changing both.
            lVenue.WaitlistBanking = Utils.SQLGetBoolean(r, 29);
            lVenue.InvoiceCancel = Utils.SQLGetBoolean(r, 30);
            lVenue.ProFormaCancel = Utils.SQLGetBoolean(r, 31);
            lVenue.DepositCancel = Utils.SQLGetBoolean(r, 32);
            lVenue.QuotationCancel = Utils.SQLGetBoolean(r, 33);
            lVenue.WaitlistCancel = Utils.SQLGetBoolean(r, 34);
            lVenue.InvoicePackage = Utils.SQLGetBoolean(r, 35);
            lVenue.ProFormaPackage = Utils.SQLGetBoolean(r, 36);
            lVenue.DepositPackage = Utils.SQLGetBoolean(r, 37);
            lVenue.QuotationPackage = Utils.SQLGetBoolean(r, 38);
            lVenue.WaitlistPackage = Utils.SQLGetBoolean(r, 39);
            return lVenue;
        }
    }
}
