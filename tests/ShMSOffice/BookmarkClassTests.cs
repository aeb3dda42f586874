/*
 * Checks BookmarkClass against a Word document and against the venue row in the CRS database.
 * statement builds a new document with two empty paragraphs bookmarked Heading and Details, has
 * LoadStatementBookMarks fill it from a fixed debtor, and returns the text for an exact or partial
 * comparison. The flag test saves the active venue's CrsVenues row, sets one document flag through
 * setFlags, checks the three mayShow methods for each document type and restores the saved flags
 * in finally. Every database access goes through sql.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Word;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Enums;
using SdlBase.LordaliaWCF.Structs;
using ShMSOffice;
using Xunit;
using StatementType = ShMSOffice.SulWordStatementClass.StatementType;

namespace Tests.ShMSOffice
{
    /// <summary>
    /// BookmarkClass on the Word stand-in; it reads the active venue from the CRS stand-in.
    /// </summary>
    public class BookmarkClassTests
    {
        /// <summary>
        /// March1 is day 1 of the day numbers used below; April30 ends the range of the full
        /// statement test.
        /// </summary>
        static readonly DateTime March1 = new DateTime(2024, 3, 1), April30 = new DateTime(2024, 4, 30);

        /// <summary>
        /// Invoice 11 is partly paid by payment 900 and expense 950, invoice 12 is fully paid by
        /// payment 901; payment 902 is dated in April; expense 951 is not allocated; one commission
        /// is paid, one is not.
        /// </summary>
        static SdhDebtor debtor(int pAccountID, int pReservationID)
        {
            // Invoice 11 keeps a balance of 50: its 100 less 30 from payment 900 and 20 from
            // expense 950. Invoice 12's 80 is covered by payment 901, leaving 0. What stays
            // unallocated is 50 − 30 = 20 on payment 900, 15 on 902, 40 − 20 = 20 on expense 950
            // and 5 on 951, 60 in all. Invoice 12 is listed first, yet the expected text shows
            // invoice 11 first.
            return new SdhDebtor
            {
                AccountID = pAccountID,
                ReservationID = pReservationID,
                DebtorInvoices = new List<DebtorInvoice>
                {
                    new DebtorInvoice { mInvoiceID = 12, mDate = new DateTime(2024, 3, 20), mTotal = 80, balance = 0, mDescription = "Lunch" },
                    new DebtorInvoice { mInvoiceID = 11, mDate = new DateTime(2024, 3, 5), mTotal = 100, balance = 50, mDescription = "Rooms", mVoucher = "V1" }
                },
                PaymentAllocations = new List<DebtorTrans> { trans(11, 900, 10, 30, "Alloc"), trans(11, 950, 12, 20, "Alloc"), trans(12, 901, 21, 80, "Alloc") },
                DebtorPayments = new List<DebtorTrans> { trans(0, 900, 9, 50, "EFT"), trans(0, 901, 21, 80, "Card"), trans(0, 902, 33, 15, "Cash") },
                DebtorExpenses = new List<DebtorTrans> { trans(0, 950, 11, 40, "Shuttle"), trans(0, 951, 13, 5, "Parking") },
                DebtorCommisionsPaid = new List<DebtorCommTrans>
                {
                    new DebtorCommTrans { mIsPaid = true, mDate = new DateTime(2024, 2, 1), mDatePaid = new DateTime(2024, 3, 2), mAmount = 12, mDescription = "Comm" },
                    new DebtorCommTrans { mIsPaid = false, mDate = new DateTime(2024, 3, 3), mDatePaid = new DateTime(2024, 3, 3), mAmount = 9, mDescription = "Unpaid" }
                }
            };
        }

        static DebtorTrans trans(int pInvoiceID, int pTransactionID, int pMarchDay, decimal pAmount, string pDescription)
        {
            // Counts from March1, so day 9 is 9 March, and day 33 runs past March's 31 days to 2
            // April.
            return new DebtorTrans { mInvoiceID = pInvoiceID, mTransactionID = pTransactionID, mDate = March1.AddDays(pMarchDay - 1), mAmount = pAmount, mDescription = pDescription };
        }

        /// <summary>
        /// The text of a document "(Heading)¶(Details)¶" after the statement, with tabs as '|'
        /// and paragraph marks as line feeds.
        /// </summary>
        static string statement(SdhDebtor pDebtor, StatementType pType, DateTime pStart, DateTime pEnd)
        {
            // Starting totals that this overload throws away.
            decimal lBalance = 0, lUnAllocated = 0;
            return statement(pDebtor, pType, pStart, pEnd, ref lBalance, ref lUnAllocated);
        }

        static string statement(SdhDebtor pDebtor, StatementType pType, DateTime pStart, DateTime pEnd, ref decimal pBalance, ref decimal pUnAllocated)
        {
            // The expected strings depend on "50.00" and "05 March 24", so the decimal point and
            // English month names are fixed here.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Application lWordApp = new Application();
            Document lDoc = lWordApp.Documents.Add();
            object lAt = 0, lNext = 1;
            // A new document already ends in a paragraph mark; inserting another at 0 gives two
            // paragraphs, starting at 0 and at 1.
            lDoc.Range(ref lAt, ref lAt).Text = "\r";
            // Both ranges are empty, so the bookmarks only mark where the heading and the details
            // go.
            object lHeading = lDoc.Range(ref lAt, ref lAt), lDetails = lDoc.Range(ref lNext, ref lNext);
            lDoc.Bookmarks.Add("Heading", ref lHeading);
            lDoc.Bookmarks.Add("Details", ref lDetails);
            new BookmarkClass().LoadStatementBookMarks(lWordApp, ref pBalance, ref pUnAllocated, pDebtor, pType, pStart, pEnd);
            object lMissing = Type.Missing;
            // Type.Missing for both ends takes the whole document; tabs become '|' and paragraph
            // marks become line feeds, so the expected text can be written inline.
            return lDoc.Range(ref lMissing, ref lMissing).Text.Replace('\t', '|').Replace('\r', '\n');
        }

        [Fact]
        public void LoadStatementBookMarks_WritesEverySectionOfAnAccountStatement()
        {
            // Seeded with -1, so getting exactly 110 and 60 below shows the method does not add to
            // the values it is given.
            decimal lBalance = -1, lUnAllocated = -1;
            // The last column runs through every section: 50, +30 = 80, +20 = 100, invoice 12 adds
            // 0, +80 = 180, then the unallocated 20, 15, 20 and 5 bring it to 240. The allocated
            // section shows full amounts with no balance. Payment 901 is missing from the
            // unallocated payments because all of its 80 is allocated, and the unpaid commission
            // never shows.
            Assert.Equal(
                "Date|Invoice #|Description|Amount|Balance\n" +
                "\nInvoice 11\n05 March 24|11      |Rooms (V1)|50.00|50.00\n" +
                "10 March 24|        |Alloc|30.00|80.00\n12 March 24|        |Alloc|20.00|100.00\n" +
                "\nInvoice 12\n20 March 24|12      |Lunch|0.00|100.00\n" +
                "21 March 24|        |Alloc|80.00|180.00\n" +
                "\nUnallocated Payments\n09 March 24|||EFT|20.00|200.00\n02 April 24|||Cash|15.00|215.00\n" +
                "\nUninvoiced Expenses\n11 March 24|||Shuttle|20.00|235.00\n13 March 24|||Parking|5.00|240.00\n" +
                "\nInvoices with allocated Payments or Expenses\n05 March 24|11      |Rooms (V1)|100.00|\n" +
                "09 March 24|||EFT|50.00|\n|||Allocated to Invoice 11|-30.00|\n" +
                "11 March 24|||Shuttle|40.00|\n|||Allocated to Invoice 11|-20.00|\n" +
                "20 March 24|12      |Lunch|80.00|\n21 March 24|||Card|80.00|\n|||Allocated to Invoice 12|-80.00|\n" +
                "\nCommission Transactions Paid\n01 February 24|||Comm|12.00|\n\n",
                statement(debtor(1, 0), StatementType.All, March1, April30, ref lBalance, ref lUnAllocated));
            // The invoices' balances (50 and 0) and the unallocated 20 + 15 + 20 + 5.
            Assert.Equal(new[] { 110m, 60m }, new[] { lBalance, lUnAllocated });
        }

        /// <summary>
        /// Custom leaves out what is dated outside the range (invoices, payments, expenses by
        /// their date, paid commissions by their payment date); Current leaves out an account's
        /// invoices whose balance rounds to zero and the allocated and commission sections; a
        /// fully allocated payment is never unallocated; a reservation's invoice shows its total.
        /// </summary>
        [Theory]
        [InlineData(1, 0, StatementType.Custom, 9, 12, "09 March 24|||EFT|20.00|20.00;11 March 24|||Shuttle|20.00|40.00;Allocated to Invoice 11|-30.00",
            "\nInvoice 11\n;Invoice 12;Cash;Commission")]
        [InlineData(1, 0, StatementType.Custom, 1, 5, "05 March 24|11      |Rooms (V1)|100.00|100.00\n\n;01 February 24|||Comm|12.00",
            "Invoice 12;EFT;Cash;Shuttle;Invoices with allocated")]
        [InlineData(0, 7, StatementType.Custom, 1, 12, "05 March 24|11      |Rooms (V1)|100.00|100.00\n10 March 24|        |Alloc|30.00|130.00;Commission",
            "Invoice 12;Cash")]
        [InlineData(1, 0, StatementType.Current, 1, 61, "\nInvoice 11\n;Unallocated Payments\n09 March 24|||EFT|20.00|120.00",
            "Invoice 12;Card;Invoices with allocated;Commission")]
        [InlineData(0, 7, StatementType.Current, 1, 61, "05 March 24|11      |Rooms (V1)|100.00|100.00;20 March 24|12      |Lunch|80.00|230.00",
            "Card;Invoices with allocated;Commission")]
        public void LoadStatementBookMarks_FollowsTheStatementRules(int pAccountID, int pReservationID, StatementType pType, int pFromMarch, int pToMarch, string pShown, string pHidden)
        {
            // Day numbers count from March1, so 61 is 30 April, the same end as the full statement
            // test.
            string lText = statement(debtor(pAccountID, pReservationID), pType, March1.AddDays(pFromMarch - 1), March1.AddDays(pToMarch - 1));
            // Entries are split on ';', so none of them can contain one.
            foreach (string lShown in pShown.Split(';'))
                Assert.Contains(lShown, lText);
            // Entries match as substrings; "\nInvoice 11\n" keeps its line feeds so the heading
            // can be missing while "Allocated to Invoice 11" still shows.
            foreach (string lHidden in pHidden.Split(';'))
                Assert.DoesNotContain(lHidden, lText);
        }

        /// <summary>
        /// Fifteen column names, each document family joined with each flag kind, Package first:
        /// DepositPackage, ProFormaPackage and on to WaitlistCancel.
        /// </summary>
        static readonly string[] Flags = new[] { "Package", "Banking", "Cancel" }
            .SelectMany(F => new[] { "Deposit", "ProForma", "Quotation", "Invoice", "Waitlist" }.Select(D => D + F)).ToArray();

        /// <summary>
        /// With one venue flag set at the CRS, each document type shows what that flag allows:
        /// group proformas and group invoices follow the proforma and invoice flags.
        /// </summary>
        [Theory]
        [InlineData("DepositPackage")]
        [InlineData("ProFormaBanking")]
        [InlineData("InvoiceCancel")]
        public void DocumentDetails_FollowTheVenueFlagsAtTheCrs(string pFlag)
        {
            // Read before any change, so finally can put every flag back as it was.
            DataRow lSaved = sql("SELECT * FROM CrsVenues WHERE VenueID=@p0", SdlCache.ActiveVenueID).Rows[0];
            setFlags(F => F == pFlag);
            try
            {
                BookmarkClass lBookmarks = new BookmarkClass();
                // Group proformas and group invoices share the ProForma and Invoice families. The
                // value cast from 99 gets "None", which begins no flag name, so all three methods
                // must answer false for it.
                var lFamilies = new Dictionary<HTMLDocType, string>
                {
                    { HTMLDocType.wordDeposit, "Deposit" }, { HTMLDocType.wordProforma, "ProForma" }, { HTMLDocType.wordGroupProforma, "ProForma" },
                    { HTMLDocType.wordQuotation, "Quotation" }, { HTMLDocType.wordInvoice, "Invoice" }, { HTMLDocType.wordGroupInvoice, "Invoice" },
                    { HTMLDocType.wordWaitlist, "Waitlist" }, { (HTMLDocType)99, "None" }
                };
                foreach (var lType in lFamilies)
                {
                    // Only true where family plus kind is the one flag set, as "Deposit" +
                    // "Package" for DepositPackage.
                    Assert.Equal(pFlag == lType.Value + "Package", lBookmarks.mayShowPackageDetails(lType.Key));
                    Assert.Equal(pFlag == lType.Value + "Banking", lBookmarks.mayShowBankingDetails(lType.Key));
                    Assert.Equal(pFlag == lType.Value + "Cancel", lBookmarks.mayShowCancellationPolicy(lType.Key));
                }
            }
            finally
            {
                // Writes each flag back from the saved row, by column name.
                setFlags(F => lSaved[F]);
            }
        }

        /// <summary>
        /// Only the venue's document flags are changed, so tests that change other venue fields
        /// at the same time are not disturbed.
        /// </summary>
        static void setFlags(Func<string, object> pValue)
        {
            // Gives "SET DepositPackage=@p0, …, WaitlistCancel=@p14 WHERE VenueID=@p15", with the
            // active venue ID appended as the sixteenth value.
            sql("UPDATE CrsVenues SET " + string.Join(", ", Flags.Select((F, i) => F + "=@p" + i)) + " WHERE VenueID=@p" + Flags.Length,
                Flags.Select(pValue).Concat(new object[] { SdlCache.ActiveVenueID }).ToArray());
        }

        /// <summary>
        /// SQL on the database of the CRS stand-in.
        /// </summary>
        static DataTable sql(string pSQL, params object[] pValues)
        {
            // Fill opens and closes the connection itself, and an UPDATE just returns an empty
            // table.
            using (SqlConnection lConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["SdlDB"].ConnectionString))
            using (SqlCommand lCommand = new SqlCommand(pSQL, lConnection))
            using (SqlDataAdapter lAdapter = new SqlDataAdapter(lCommand))
            {
                // Binds the values in order as @p0, @p1 and so on, matching the names the callers
                // write into pSQL.
                for (int i = 0; i < pValues.Length; i++)
                    lCommand.Parameters.AddWithValue("@p" + i, pValues[i]);
                DataTable lTable = new DataTable();
                lAdapter.Fill(lTable);
                return lTable;
            }
        }

        /// <summary>
        /// Amounts carry the venue's currency symbol from the CRS and group thousands.
        /// </summary>
        [Theory]
        [InlineData(1234.5, "{0}1,234.50")]
        public void GetAmountString_UsesTheVenueCurrency(decimal pAmount, string pExpected)
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The symbol is read from the CRS row, so the expected string follows whatever symbol
            // the venue has.
            string lSymbol = (string)sql("SELECT CurrencySymbol FROM CrsVenues WHERE VenueID=@p0", SdlCache.ActiveVenueID).Rows[0][0];
            // With "$", 1234.5 is expected as "$1,234.50": symbol in front, a comma every three
            // digits and two decimals.
            Assert.Equal(string.Format(pExpected, lSymbol), new BookmarkClass().getAmountString(pAmount));
        }
    }
}
