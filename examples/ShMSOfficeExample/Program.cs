/*
 * Builds an unsaved Word document with a title paragraph, an empty paragraph and two bookmarks,
 * and fills an SdhDebtor by hand with invoices, payments, expenses, allocations and a commission.
 * BookmarkClass then writes the statement, and Main prints the whole document text and the two
 * totals returned by ref.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Structs;
using ShMSOffice;

namespace ShMSOfficeExample
{
    /// <summary>
    /// Writes a debtor's statement into a Word document with "Heading" and "Details" bookmarks
    /// and prints the document's text. Needs the CRS stand-in (BookmarkClass reads the active
    /// venue when it is made). Arguments: [All|Custom|Current [start end]], default All for
    /// March 2024.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            // Enum.Parse ignores case here and throws on a name that is not in StatementType.
            SulWordStatementClass.StatementType lType = args.Length > 0 ? (SulWordStatementClass.StatementType)Enum.Parse(typeof(SulWordStatementClass.StatementType), args[0], true) : SulWordStatementClass.StatementType.All;
            // The dates are parsed only when a third argument is given; with just two, the start
            // given is ignored and March 2024 is used.
            DateTime lStart = args.Length > 2 ? DateTime.Parse(args[1]) : new DateTime(2024, 3, 1);
            DateTime lEnd = args.Length > 2 ? DateTime.Parse(args[2]) : new DateTime(2024, 3, 31);

            Application lWordApp = new Application();
            Document lDoc = lWordApp.Documents.Add();
            string lTitle = "Statement of account\r";
            object lAt = 0;
            lDoc.Range(ref lAt, ref lAt).Text = lTitle + "\r";
            // The inserted 22 characters come before the document's own final paragraph mark: the
            // title at 0–19, its mark at 20 and an empty paragraph's mark at 21. Heading thus sits
            // at 21, the start of the empty paragraph, and Details at 22, the start of the last
            // one.
            addBookmark(lDoc, "Heading", lTitle.Length);
            addBookmark(lDoc, "Details", lTitle.Length + 1);

            // Invoice 11's balance of 45 is its total of 100 less the three allocations to it (30
            // + 20 + 5 = 55); invoice 12 has no allocations, so its balance equals its total of
            // 80.
            SdhDebtor lDebtor = new SdhDebtor
            {
                AccountID = 1,
                DebtorInvoices = new List<DebtorInvoice>
                {
                    new DebtorInvoice { mInvoiceID = 12, mDate = new DateTime(2024, 3, 20), mTotal = 80, balance = 80, mDescription = "Conference lunch" },
                    new DebtorInvoice { mInvoiceID = 11, mDate = new DateTime(2024, 3, 5), mTotal = 100, balance = 45, mDescription = "Accommodation", mVoucher = "V1" }
                },
                PaymentAllocations = new List<DebtorTrans>
                {
                    trans(11, 900, 10, 30, "Payment allocated"),
                    trans(11, 950, 12, 20, "Expense allocated"),
                    trans(11, 951, 12, 5, "Expense allocated")
                },
                DebtorPayments = new List<DebtorTrans> { trans(0, 900, 9, 50, "EFT payment"), trans(0, 901, 14, 60, "Card payment") },
                DebtorExpenses = new List<DebtorTrans> { trans(0, 950, 11, 40, "Airport shuttle"), trans(0, 951, 11, 10, "Laundry") },
                DebtorCommisionsPaid = new List<DebtorCommTrans>
                {
                    new DebtorCommTrans { mIsPaid = true, mDate = new DateTime(2024, 2, 1), mDatePaid = new DateTime(2024, 3, 2), mDescription = "Agent commission", mAmount = 12 }
                }
            };

            decimal lBalance = 0, lUnAllocated = 0;
            new BookmarkClass().LoadStatementBookMarks(lWordApp, ref lBalance, ref lUnAllocated, lDebtor, lType, lStart, lEnd);

            object lMissing = Type.Missing;
            Console.WriteLine(lDoc.Range(ref lMissing, ref lMissing).Text.Replace("\r", Environment.NewLine));
            Console.WriteLine("Balance " + lBalance.ToString("0.00") + ", unallocated " + lUnAllocated.ToString("0.00"));
            return 0;
        }

        static void addBookmark(Document pDoc, string pName, int pAt)
        {
            object lAt = pAt;
            object lRange = pDoc.Range(ref lAt, ref lAt);
            pDoc.Bookmarks.Add(pName, ref lRange);
        }

        /// <summary>
        /// Every date falls in March 2024, and a day outside 1–31 makes the DateTime constructor
        /// throw.
        /// </summary>
        static DebtorTrans trans(int pInvoiceID, int pTransactionID, int pMarchDay, decimal pAmount, string pDescription)
        {
            return new DebtorTrans { mInvoiceID = pInvoiceID, mTransactionID = pTransactionID, mDate = new DateTime(2024, 3, pMarchDay), mAmount = pAmount, mDescription = pDescription };
        }
    }
}
