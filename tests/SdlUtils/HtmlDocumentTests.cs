/*
 * Tests the HTML document templates against a database that TestData resets before each test. It
 * covers saving, loading and role lookup, filling reservation, quote, receipt and statement
 * placeholders, PDF output and the viewer address for each environment. Most fill tests seed a
 * folio or account history, run one fill method on a template of square-bracket placeholders and
 * check the filled text. The e-mail body's link is checked by decoding its pData payload with
 * LinkData. Each fill test also checks that input lacking a reservation, contact, payment or
 * account leaves the template unchanged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BaseClasses.Structs;
using SBase;
using SdlUtils;
using SHDClasses;
using Xunit;

namespace Tests.SdlUtils
{
    /// <summary>
    /// Joins the collection defined in SdlUtilsTests.cs, which has parallel runs turned off, so one
    /// test never resets the database while another is using it.
    /// </summary>
    [Collection("SdlUtils database")]
    public class HtmlDocumentTests
    {
        /// <summary>
        /// The first four placeholders are separated by semicolons, so a test can check the start
        /// of the filled text as name;account;total;.
        /// </summary>
        const string cTemplate = "[GuestName];[AccountName];[Total];[Transactions][Messages][TransactionsPDF][TransactionsPDF2]<p>BPayPayment</p><p>BPayDeposit</p>";

        public HtmlDocumentTests()
        {
            // xUnit builds a new instance for each test, so every test starts from the reset base
            // data.
            TestData.Reset();
        }

        static HtmlDocument Doc(string pText = cTemplate)
        {
            // The body holds two placeholders; [Display] becomes the viewer link whose pData the
            // tests decode.
            return new HtmlDocument { Name = "Tpl", HTMLText = pText, HTMLBody = "Dear [GuestFirstName]\nSee [Display]" };
        }

        /// <summary>
        /// Reservation 100 of John: room 1150 (+ levy 11.50) and dinner 230 on invoice 10, a card payment
        /// of 500 allocated to it, and a dinner of 460 charged to the account.
        /// </summary>
        static void Folio()
        {
            TestData.Reservation(100);
            // Invoice 10 totals 1150 + 11.50 + 230 = 1391.50, the amount inserted for it below.
            TestData.Trans(1, "sale", 1150, 150, 100, TestData.RoomID, pInvoiceID: 10, pPackageID: TestData.PackageID);
            TestData.Trans(2, "levy", 11.50m, 1.50m, 100, 1, pInvoiceID: 10);
            TestData.Trans(3, "sale", 230, 30, 100, TestData.DinnerID, pInvoiceID: 10);
            // The payment carries no invoice of its own; the allocation below ties it to invoice
            // 10, leaving 1391.50 - 500 = 891.50 owing.
            TestData.Trans(4, "pay", -500, 0, 100);
            // This dinner is charged to the account rather than invoiced, so it shows only where
            // the account's share is added, as in the deposit invoice's 1391.50 + 460 = 1851.50.
            TestData.Trans(5, "sale", 460, 60, 100, TestData.DinnerID, pAccountID: TestData.AccountID);
            TestData.Insert("SdInvoices", 10, 100, -1, TestData.GuestID, new DateTime(2025, 3, 12), 1391.50m, "Stay", null);
            TestData.Insert("SdAllocations", 1, 4, 10, -500m, new DateTime(2025, 3, 12), "Card payment");
        }

        static string LinkData(string pBody)
        {
            // Takes the text after pData= up to the next quote or ampersand, reverses the three
            // percent escapes base64 output can need (+, / and =), then decodes the bytes as
            // UTF-8, giving the pipe-separated arguments of the fill call.
            string lData = pBody.Substring(pBody.IndexOf("pData=") + 6);
            lData = lData.Substring(0, lData.IndexOfAny(new[] { '\'', '&' })).Replace("%2b", "+").Replace("%2f", "/").Replace("%3d", "=");
            return Encoding.UTF8.GetString(Convert.FromBase64String(lData));
        }

        [Fact]
        public void Templates_SaveLoadListAndFind()
        {
            // The two templates hold different roles: Invoice on the first, Proforma on the
            // second.
            HtmlDocument lA = new HtmlDocument { Name = "Guest's invoice", HTMLText = "<p>[GuestName]</p>", HTMLBody = "Hi", Invoice = true };
            HtmlDocument lB = new HtmlDocument { Name = "Pro forma", HTMLText = "B", Proforma = true };
            Assert.True(lA.Save());
            Assert.True(lB.Save());
            // IDs are handed out in order, so the second save takes the next one.
            Assert.Equal(lA.HTMLDocID + 1, lB.HTMLDocID);
            lB.HTMLText = "B2";
            // Saving an already saved template updates it rather than adding a row; its text later
            // reads back as B2.
            Assert.True(lB.Save());

            HtmlDocument lLoaded = new HtmlDocument(lA.HTMLDocID);
            // IsActive was never set but loads as true, so a saved template is active.
            Assert.Equal(new object[] { "Guest's invoice", "<p>[GuestName]</p>", "Hi", true, true, false }, new object[] { lLoaded.Name, lLoaded.HTMLText, lLoaded.HTMLBody, lLoaded.IsActive, lLoaded.Invoice, lLoaded.Proforma });
            Assert.Equal(new[] { lA.HTMLDocID, lB.HTMLDocID }, HtmlDocument.LoadHTMLDocs(true).Select(d => d.HTMLDocID).OrderBy(i => i));
            // With false the list is empty, while both saved templates are active.
            Assert.Empty(HtmlDocument.LoadHTMLDocs(false));
            Assert.Equal("B2", HtmlDocument.LoadHTMLDocText(lB.HTMLDocID));
            // The Invoice role answers CasualTaxInvoice and Proforma answers ProFormaInvoice; a
            // type that no template holds gives -1.
            Assert.Equal(lA.HTMLDocID, HtmlDocument.GetHTMLDocID(Enums.HTMLDocType.CasualTaxInvoice));
            Assert.Equal(lB.HTMLDocID, HtmlDocument.GetHTMLDocID(Enums.HTMLDocType.ProFormaInvoice));
            Assert.Equal(-1, HtmlDocument.GetHTMLDocID(Enums.HTMLDocType.Quotation));
            // An unknown ID reads nothing.
            Assert.False(lLoaded.Load(999));
            // A failed Load also sets the object's ID to -1.
            Assert.Equal(-1, lLoaded.HTMLDocID);
            Assert.Equal("", HtmlDocument.LoadHTMLDocText(999));
        }

        [Fact]
        public void Save_TakesItsRolesFromOtherTemplates()
        {
            HtmlDocument lA = new HtmlDocument { Name = "A", Invoice = true, Proforma = true, Deposit = true };
            lA.Save();
            // B claims Invoice and Deposit, both of which A also held.
            HtmlDocument lB = new HtmlDocument { Name = "B", Invoice = true, Deposit = true, WebOnly = true };
            lB.Save();

            lA.Load(lA.HTMLDocID);
            // Reloaded, A has lost the two roles that B took and has kept Proforma, so each role
            // stays with the template saved last.
            Assert.Equal(new[] { false, true, false, true }, new[] { lA.Invoice, lA.Proforma, lA.Deposit, lA.IsActive });
            Assert.Equal(lB.HTMLDocID, HtmlDocument.GetHTMLDocID(Enums.HTMLDocType.TaxInvoice));
            // The second argument of LoadHTMLDocs leaves only B, the one template saved as
            // WebOnly.
            Assert.Equal(lB.HTMLDocID, HtmlDocument.LoadHTMLDocs(true, true).Single().HTMLDocID);
        }

        /// <summary>
        /// Each row gives the document type, the invoice ID (-1 for none), the invoice type, the
        /// expected start of the text, a message the type adds and whether payment 4 is listed. The
        /// tax invoice and the pro forma both total 1391.50 with no account name. The deposit
        /// invoice adds the account's name and its dinner: 1391.50 + 460 = 1851.50.
        /// </summary>
        [Theory]
        [InlineData(Enums.HTMLDocType.TaxInvoice, 10, Enums.InvoiceType.Guest, "John Smith;;1391.50;", "Thank you for staying with us.", false)]
        [InlineData(Enums.HTMLDocType.ProFormaInvoice, -1, Enums.InvoiceType.Guest, "John Smith;;1391.50;", "Pro forma only.", true)]
        [InlineData(Enums.HTMLDocType.DepositInvoice, -1, Enums.InvoiceType.PFDeposit, "John Smith;Acme Travel;1851.50;", "Please pay R 500.00 by Saturday 01 March 2025.", true)]
        public void AddVariables_FillsReservationDocuments(Enums.HTMLDocType pType, int pInvoiceID, Enums.InvoiceType pInvoiceType, string pFields, string pMessage, bool pListsPayment)
        {
            Folio();
            HtmlDocument lDoc = Doc();
            // The decoded link starts with the leading 7, reservation 100 and guest 1, passed
            // straight through.
            lDoc.AddVariables(7, 100, TestData.GuestID, -1, pInvoiceID, 1, pType, pInvoiceType, false, false, "https://docs.example");

            Assert.StartsWith(pFields, lDoc.HTMLText);
            Assert.Contains(pMessage, lDoc.HTMLText);
            Assert.Contains("<b>Banking Details</b><br/>Account Holder :\tSea View Lodge", lDoc.HTMLText);
            // The payment line appears for the two types filled without an invoice ID and not for
            // the tax invoice of invoice 10.
            Assert.Equal(pListsPayment, lDoc.HTMLText.Contains("pay 4"));
            // The PDF table adds the levy to its room and converts at the booking's rate (1161.50 / 18.50).
            Assert.Contains("R 1,161.50", lDoc.HTMLText);
            // 1161.50 / 18.50 = 62.7838..., shown to two places.
            Assert.Contains(">62.78<", lDoc.HTMLText);
            Assert.Contains(">Tourism levy<", lDoc.HTMLText);
            Assert.DoesNotContain("[Trans", lDoc.HTMLText);
            Assert.Contains("&resid=100&", lDoc.HTMLText);
            // The payment link carries venue 1 and a total of 500.00 in every row.
            Assert.Contains("&venueid=1&total=500.00'><u>Here", lDoc.HTMLText);
            // The body's newline becomes a break tag, and [Display] becomes a link to the viewer's
            // datatables page for venue 1.
            Assert.StartsWith("Dear John<br />See <a target='_blank' href='https://docs.example/datatables?pVenueID=1&pData=", lDoc.HTMLBody);
            Assert.StartsWith("7|100|1|", LinkData(lDoc.HTMLBody));
            // The decoded data names the document and invoice types, then the False flag, the -1
            // and the statement type All.
            Assert.Contains("|" + pType + "|" + pInvoiceType + "|False|-1|All|", LinkData(lDoc.HTMLBody));

            // Nothing to fill for an unknown reservation: the template stays as it was.
            HtmlDocument lUnknown = Doc();
            // Reservation 999 has no record.
            lUnknown.AddVariables(7, 999, -1, -1, -1, 1, pType, pInvoiceType, false, false, "x");
            Assert.Equal(cTemplate, lUnknown.HTMLText);
        }

        [Fact]
        public void AddQuoteVariables_FillsQuote()
        {
            // The room goes to the guest and the dinner to the account, which gives the balances
            // 2300.00 and 345.00.
            TestData.Trans(40, "sale", 2300, 300, pProduct: TestData.RoomID, pQuoteID: 77);
            TestData.Trans(41, "sale", 345, 45, pProduct: TestData.DinnerID, pQuoteID: 77, pAccountID: TestData.AccountID);
            SdhQuote lQuote = new SdhQuote { QuoteID = 77, ContactID = 1, OtherAccID = 1, DateArrival = new DateTime(2025, 4, 1), DateDeparture = new DateTime(2025, 4, 1) };
            // The dinner's three adults are not counted; Adults and Children come from the room
            // line, 2 and 1.
            lQuote.AccProducts.Add(new QuoteProduct { ProductID = TestData.DinnerID, Adults = 3 });
            lQuote.AccProducts.Add(new QuoteProduct { ProductID = TestData.RoomID, Adults = 2, Child1 = 1 });
            HtmlDocument lDoc = Doc("[ReservationID]|[DepartureDate]|[Nights]|[Adults]|[Children]|[BalanceGuest]|[BalanceCompany]|[Transactions]");

            lDoc.AddQuoteVariables(3, 1, 1, -1, 1, Enums.HTMLDocType.Quotation, Enums.InvoiceType.Guest, false, false, lQuote, "https://docs.example");

            // Departure shows one day after arrival, with one night, although the quote's
            // departure equals its arrival.
            Assert.StartsWith("77|02 April 2025|1|2|1|2300.00|345.00|<table", lDoc.HTMLText);
            Assert.Contains("sale 41", lDoc.HTMLText);
            Assert.EndsWith("&pVenueID=1'>Click here</a>", lDoc.HTMLBody);
            // The quote ID appears twice in the link data: once where a reservation would be and
            // once as the quote.
            Assert.Equal("3|77|77|1|1|-1|Quotation|Guest|False", LinkData(lDoc.HTMLBody));

            // Without a contact nothing is done.
            HtmlDocument lNoContact = Doc();
            // Contact 0 instead of 1.
            lNoContact.AddQuoteVariables(3, 0, 1, -1, 1, Enums.HTMLDocType.Quotation, Enums.InvoiceType.Guest, false, false, lQuote, "x");
            Assert.Equal(cTemplate, lNoContact.HTMLText);
        }

        [Fact]
        public void AddPaymentVariables_FillsReceipt()
        {
            Folio();
            HtmlDocument lDoc = Doc("[ReceiptNo] [ReservationID] [PaymentAmount] [PaymentDate] [GuestName] [Transactions]");

            // The last argument is the transaction to receipt, here the folio's payment 4.
            lDoc.AddPaymentVariables(8, 0, 1, -1, -1, 1, Enums.HTMLDocType.PaymentReceipt, Enums.InvoiceType.Guest, false, false, "https://docs.example", 4);

            // The payment's -500 shows as 500.00, and [Transactions] is left unfilled.
            Assert.Equal("4 100 500.00 10 March 2025 John Smith [Transactions]", lDoc.HTMLText);
            Assert.StartsWith("8|100|1|-1|-1|PaymentReceipt|Guest|False|4|All|", LinkData(lDoc.HTMLBody));

            // A sale is no payment: the receipt is left as it was.
            HtmlDocument lSale = Doc();
            // Transaction 1 is the room sale.
            lSale.AddPaymentVariables(8, 0, 1, -1, -1, 1, Enums.HTMLDocType.PaymentReceipt, Enums.InvoiceType.Guest, false, false, "x", 1);
            Assert.Equal(cTemplate, lSale.HTMLText);
        }

        /// <summary>
        /// Totals are Current|Days30|Days60|Days90|Unallocated|Balance. With All: Current 500 - 300
        /// = 200, Days30 200 + 30 = 230, Days60 0 because invoice 23 is settled, Days90 300,
        /// Unallocated -200 + 50 + 20 = -130, and Balance 600. Custom ends 20 days back, which
        /// drops invoice 20 and every later transaction, leaving 200 + 300 = 500.
        /// </summary>
        [Theory]
        [InlineData(HtmlDocument.StatementType.All, 0, "200.00|230.00|0.00|300.00|-130.00|600.00", true)]
        [InlineData(HtmlDocument.StatementType.Custom, -20, "0.00|200.00|0.00|300.00|0.00|500.00", true)]
        [InlineData(HtmlDocument.StatementType.Current, 0, "200.00|230.00|0.00|300.00|-130.00|600.00", false)]
        public void AddStatementVariables_AgesAccountStatement(HtmlDocument.StatementType pType, int pEndDays, string pTotals, bool pListsAllocatedAndCommissions)
        {
            // Invoices of 10, 40 and 100 days ago; 300 of a 500 payment is allocated to the first,
            // 30 of an expense of 80 to the second, an expense of 20 is not invoiced, a settled
            // invoice of 100 and a commission paid.
            DateTime lNow = DateTime.Now;
            TestData.Insert("SdInvoices", 20, -1, 1, 2, lNow.AddDays(-10), 500m, "Conference", "V-20");
            TestData.Insert("SdInvoices", 21, -1, 1, 2, lNow.AddDays(-40), 200m, "Dinner", null);
            TestData.Insert("SdInvoices", 22, -1, 1, 2, lNow.AddDays(-100), 300m, "Rooms", null);
            TestData.Insert("SdInvoices", 23, -1, 1, 2, lNow.AddDays(-50), 100m, "Settled", null);
            TestData.Trans(30, "pay", -500, pAccountID: 1, pDate: lNow.AddDays(-5));
            TestData.Trans(31, "exp", 80, pAccountID: 1, pDate: lNow.AddDays(-3));
            TestData.Trans(32, "pay", -100, pAccountID: 1, pDate: lNow.AddDays(-45));
            TestData.Insert("SdAllocations", 2, 30, 20, -300m, lNow.AddDays(-5), "EFT part");
            TestData.Insert("SdAllocations", 3, 32, 23, -100m, lNow.AddDays(-45), "Settled");
            TestData.Trans(33, "exp", 20, pAccountID: 1, pDate: lNow.AddDays(-2));
            TestData.Insert("SdAllocations", 4, 31, 21, 30m, lNow.AddDays(-3), "Shuttle part");
            TestData.Insert("SdCommissions", 1, 1, 100, lNow.AddDays(-30), 50m, true, lNow.AddDays(-25), "Commission paid");
            HtmlDocument lDoc = Doc("[GuestName]|[Current]|[Days30]|[Days60]|[Days90]|[Unallocated]|[Balance]|[Transactions]");

            // The last argument is the statement's end date, now plus pEndDays.
            lDoc.AddStatementVariables(9, 0, 1, 1, -1, 1, Enums.HTMLDocType.CompanyStatement, Enums.InvoiceType.Account, false, false, "https://docs.example", pType, lNow.AddDays(pEndDays));

            Assert.StartsWith("Mary Jones|" + pTotals + "|<table", lDoc.HTMLText);
            // The running balance of the last row is the statement's balance.
            Assert.Equal(pTotals.Substring(pTotals.LastIndexOf('|') + 1), Regex.Matches(lDoc.HTMLText, @">(-?[\d.]+)</td></tr>").Cast<Match>().Last().Groups[1].Value);
            // Only Custom leaves out the unallocated payments section.
            Assert.Equal(pType != HtmlDocument.StatementType.Custom, lDoc.HTMLText.Contains(">Unallocated Payments<"));
            // Current leaves out the settled invoice, the allocation detail and the commissions.
            Assert.Equal(pType != HtmlDocument.StatementType.Current, lDoc.HTMLText.Contains(">Invoice 23<"));
            Assert.Equal(pListsAllocatedAndCommissions, lDoc.HTMLText.Contains(">Commission Transactions Paid<"));
            // The allocation detail shows only for All, while Custom still lists the paid
            // commissions.
            Assert.Equal(pListsAllocatedAndCommissions && pType == HtmlDocument.StatementType.All, lDoc.HTMLText.Contains(">Allocated to Invoice 20<"));
            Assert.Contains("|" + pType + "|", LinkData(lDoc.HTMLBody));
        }

        [Fact]
        public void AddStatementVariables_GuestStatement()
        {
            Folio();
            HtmlDocument lDoc = Doc("[GuestName]|[AccountName]|[Days90]|[Unallocated]|[Balance]|[Transactions]");

            // A guest statement for reservation 100 and contact 1, with no account.
            lDoc.AddStatementVariables(9, 100, 1, -1, -1, 1, Enums.HTMLDocType.GuestStatement, Enums.InvoiceType.Guest, false, false, "https://docs.example", HtmlDocument.StatementType.All, DateTime.Now);

            // Balance 891.50 = 1391.50 - 500 allocated, all of it in Days90; the dinner charged to
            // the account is not part of it.
            Assert.StartsWith("John Smith||891.50|0.00|891.50|<table", lDoc.HTMLText);
            Assert.Contains(">Stay<", lDoc.HTMLText);
            Assert.Contains(">Allocated to Invoice 10<", lDoc.HTMLText);

            // Neither an account nor a contact: the statement is left as it was.
            HtmlDocument lNobody = Doc();
            // Contact -1 with account 99 fills nothing.
            lNobody.AddStatementVariables(9, 100, -1, 99, -1, 1, Enums.HTMLDocType.GuestStatement, Enums.InvoiceType.Guest, false, false, "x", HtmlDocument.StatementType.All, DateTime.Now);
            Assert.Equal(cTemplate, lNobody.HTMLText);
        }

        [Fact]
        public void Pdf_ConvertAndSave()
        {
            Folio();
            // Clears the default report folder so that each expected file is found exactly once.
            string lFolder = Path.Combine(SdhProductTypes.GetReportPath(-1), "Temp", "WebDocuments");
            if (Directory.Exists(lFolder))
                Directory.Delete(lFolder, true);
            // The room's product type keeps its reports under a relative path.
            string lCurrent = Environment.CurrentDirectory;
            // A fresh working directory, so the relative report path set below resolves to an
            // empty folder.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pdf-" + DateTime.Now.Ticks)).FullName;
            SdlCache.ProductTypes.Find(T => T.ProductTypeID == 1).ReportPath = "reports";
            string lRoomFolder = Path.Combine(Environment.CurrentDirectory, "reports", "Temp", "WebDocuments");
            try
            {
                HtmlDocument lDoc = Doc();
                lDoc.AddVariables(1, 100, 1, -1, 10, 1, Enums.HTMLDocType.TaxInvoice, Enums.InvoiceType.Guest, false, false, "x");

                // The converted bytes start with the PDF signature.
                Assert.Equal("%PDF", Encoding.ASCII.GetString(lDoc.ConvertToPDF(), 0, 4));
                // Four saves follow, each expected to leave one of the file prefixes checked
                // below; the save given reservation 100 writes to the room's product type folder.
                Assert.True(lDoc.SaveToPDF("Manual"));
                Assert.True(lDoc.SaveToPDF(1, -1, -1));
                Assert.True(lDoc.SaveToPDF(-1, -1, 100));
                // The static save returns at once and writes on another thread, so its file and
                // its error are polled for.
                HtmlDocument.SaveToPDF(lDoc, -1, 1, -1);
                // A save that fails on the static call's thread is logged, and the process goes on.
                StringWriter lLog = new StringWriter();
                // The writer is synchronized because the saving thread writes to the log while
                // this thread reads it.
                TextWriterTraceListener lListener = new TextWriterTraceListener(TextWriter.Synchronized(lLog));
                Trace.Listeners.Add(lListener);
                HtmlDocument.SaveToPDF(new HtmlDocument { Name = Path.Combine("missing", "Tpl"), HTMLText = "x" }, -1, 1, -1);
                // Polls at most 100 times at 200 ms each, about 20 seconds.
                for (int i = 0; i < 100 && !lLog.ToString().Contains("Error saving Converted HTMLDoc"); i++)
                    System.Threading.Thread.Sleep(200);
                Trace.Listeners.Remove(lListener);
                Assert.Contains("Error saving Converted HTMLDoc", lLog.ToString());

                foreach (string lName in new[] { "Manual_", "Tpl_John Smith_", "Tpl_John Smith_100_", "Tpl_Acme Travel_" })
                {
                    // Only the reservation's document goes under the room's report path; the
                    // others use the default folder.
                    string lIn = lName == "Tpl_John Smith_100_" ? lRoomFolder : lFolder;
                    // File names end with today's day of the month, followed by a part that the
                    // wildcard matches.
                    for (int i = 0; i < 100 && Directory.GetFiles(lIn, lName + DateTime.Now.Day + "_*.pdf").Length == 0; i++)
                        System.Threading.Thread.Sleep(200);
                    string lFile = Directory.GetFiles(lIn, lName + DateTime.Now.Day + "_*.pdf").Single();
                    Assert.Equal("%PDF", Encoding.ASCII.GetString(File.ReadAllBytes(lFile), 0, 4));
                }
            }
            finally
            {
                // Restored even when an assertion fails, because the working directory is shared
                // by the whole process.
                Environment.CurrentDirectory = lCurrent;
            }
        }

        /// <summary>
        /// An environment value outside the enum gets the Live address.
        /// </summary>
        [Theory]
        [InlineData(Enums.Environment.Local, "http://localhost:4300")]
        [InlineData(Enums.Environment.Demo, "https://internal.docviewer.example/WebDocsDemo")]
        [InlineData(Enums.Environment.Debug, "https://internal.docviewer.example/WebDocsDebug")]
        [InlineData(Enums.Environment.Live, "https://services.docviewer.example/WebDocs")]
        [InlineData((Enums.Environment)99, "https://services.docviewer.example/WebDocs")]
        public void GetDocumentViewerURL_PerEnvironment(Enums.Environment pEnvironment, string pURL)
        {
            Assert.Equal(pURL, HtmlDocument.GetDocumentViewerURL(pEnvironment));
        }
    }
}
