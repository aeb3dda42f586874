/*
 * Turns booking and debtor transaction lists into HTML fragments and splices them into document
 * text. DoBookmarks handles booking documents. It fills four placeholders by calling
 * getTransactions, getMessages, getTransactionsPDF and getTransactionsPDF2, then adds payment
 * links built from getReference and getNorrotoReferenceNumber. DoStatementBookmarks passes debtor
 * data to getStatementTransactions. Every builder reads venue settings through mActiveVenue, which
 * is set once when the instance is created. The two PDF builders share the fields mShowLocalRates
 * and mAltCurrencyRate and set them again for themselves before use. Every data cell goes through
 * getTableData, which inserts its text as it stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Data.SqlClient;
using SBase;



using System.Data.SqlTypes;
using Newtonsoft.Json;

namespace SdlUtils {
    /// <summary>
    /// Fills the placeholders of a booking document template with HTML: transaction tables, venue
    /// messages and online payment links. Debtor statements are filled through
    /// DoStatementBookmarks. All output is built as HTML strings, so every table builder must emit
    /// the same number of cells per row as its own header row.
    /// </summary>
    public class BookmarkClass {

        /// <summary>
        /// Per-levy totals for the levy summary rows of the PDF tables. Amount is net of the levy's
        /// tax and LevyTax holds that tax.
        /// </summary>
        private struct Levy {
            /// <summary>
            /// Key of the levy being totalled. The summary loops create one Levy for each distinct
            /// ID found in the transactions' mTransacts lists.
            /// </summary>
            public int LevyID;
            /// <summary>
            /// Built up as Amount minus Tax1 over every matching SdhTransaction. A levy is listed
            /// only when this ends above zero.
            /// </summary>
            public decimal Amount;
            /// <summary>
            /// Sum of Tax1 over the same transactions. The summary loops add it into lTotalLevyTax.
            /// </summary>
            public decimal LevyTax;
        }

        /// <summary>
        /// Taken from SdlCache.ActiveVenue once, in the constructor. Every builder reads its venue
        /// settings here. The payment link and getNorrotoReferenceNumber read the venue ID from
        /// SdlCache.ActiveVenue instead.
        /// </summary>
        private SdlVenueInfo mActiveVenue;
        /// <summary>
        /// Set from the booking by each PDF builder when the venue has foreign currency active.
        /// That builder passes it to SdlCache.GetAltCurr for every converted amount.
        /// </summary>
        private decimal mAltCurrencyRate;
        /// <summary>
        /// Passed as the symbol argument to every SdlCache.GetAltCurr call in the PDF builders.
        /// </summary>
        private string mAltCurrSymbol;
        /// <summary>
        /// Set again at the start of each PDF table builder, because the same instance builds both
        /// PDF tables in one DoBookmarks call.
        /// </summary>
        private bool mShowLocalRates = true;

        /// <summary>
        /// Reloads every venue into the shared cache each time an instance is created. The active
        /// venue is then read from that cache, so it reflects the fresh load.
        /// </summary>
        public BookmarkClass() {

            SdlCache.Venues = SdlVenues.LoadAll();
            // mActiveVenue is assigned only here. Later builder calls on this instance read it
            // rather than asking SdlCache again.
            mActiveVenue = SdlCache.ActiveVenue;

        }

        /// <summary>
        /// Replaces [Transactions], [Messages], [TransactionsPDF] and [TransactionsPDF2] with their
        /// tables and text. It then replaces the BPayPayment and BPayDeposit markers with payment
        /// links. pAccID and pCntID only feed the payment link.
        /// </summary>
        public string DoBookmarks(string pText, Enums.HTMLDocType pHTMLDocType, SdhReservation pRes, List<SdhTransaction.sTransDispInfo> pTrans, int pAccID, int pCntID) {

            // Replace acts on every occurrence. Each builder runs even when its placeholder is
            // absent, because the argument is built before Replace is called. The closing brackets
            // keep the names apart: [Transactions] does not match inside [TransactionsPDF], and
            // [TransactionsPDF] does not match inside [TransactionsPDF2]. The order of these four
            // replacements therefore does not change the result.
            pText = pText.Replace("[Transactions]", this.getTransactions(pHTMLDocType, pTrans));

            // getMessages reads pRes only for deposit invoices, where it takes the deposit amount
            // and date.
            pText = pText.Replace("[Messages]", this.getMessages(pHTMLDocType, pRes));

            // Each PDF builder sets mShowLocalRates for itself before building, so running them
            // one after the other does not carry one table's layout into the other.
            pText = pText.Replace("[TransactionsPDF]", this.getTransactionsPDF(pHTMLDocType, pTrans, pRes));
            pText = pText.Replace("[TransactionsPDF2]", this.getTransactionsPDF2(pHTMLDocType, pTrans, pRes));
            // Any exception while building the link is logged and both link markers are removed.
            // The document is still returned with its tables filled.
            try {
                // Default payment page. The checks below switch to the debug host only for
                // matching CRS addresses, and the query string is appended to whichever host is
                // chosen.
                string strUrl = "https://pay.example/BPay/BPayLink.aspx/";
                // The CRS address decides which payment host is used. Any address containing
                // "crsdebug" or "crsdev", in any case, gets the debug host.
                if (mActiveVenue.CRSAddress.ToLower().Contains("crsdebug"))
                {
                    strUrl = "https://internal.example/BPayDebug/BPayLink.aspx/";
                }
                else if (mActiveVenue.CRSAddress.ToLower().Contains("crsdev"))
                {
                    strUrl = "https://internal.example/BPayDebug/BPayLink.aspx/";
                }
                // When an account ID is present the contact ID is sent as -1, so the link
                // identifies either the account or the contact. The description and reference both
                // carry a time-of-day component, so two links made at different seconds differ.
                strUrl += "?desc=" + getReference("Payment", pRes.ReservationID) + "&reference=" + getNorrotoReferenceNumber(pRes.ReservationID, pAccID, pCntID) + "&resid=" + pRes.ReservationID.ToString() + "&accid=" + pAccID.ToString() + "&cntid=" + ((pAccID > 0) ? (-1) : pCntID).ToString() + "&download=false" + "&venueid=" + SdlCache.ActiveVenue.VenueID.ToString();
                // The description from getReference contains spaces, for example "Payment - Folio
                // 123 - 7140509". Only spaces are encoded here, so other characters in the parts
                // pass through as they are.
                strUrl = strUrl.Replace(" ", "%20");

                // The payment markers are plain words, not bracketed placeholders. Every
                // occurrence in the text is replaced, including one inside a longer word. This
                // general link carries no total, unlike the deposit link below.
                pText = pText.Replace("BPayPayment", "<span>Click <a href='" + strUrl  + "'><u>Here</u></a></span>");

                // A zero or negative deposit removes the deposit marker entirely rather than
                // offering a link for no amount.
                if (pRes.DepositAmount <= 0)
                {
                    pText = pText.Replace("BPayDeposit", "");
                }
                else
                {
                    // The deposit link is the payment link plus a fixed total with two decimals,
                    // for example a deposit of 150 gives "&total=150.00".
                    pText = pText.Replace("BPayDeposit", "<span>Click <a href='" + strUrl  + "&total=" + pRes.DepositAmount.ToString("0.00") + "'><u>Here</u></a></span>");
                }
                

            }
            catch (Exception ex) {
                // Failures anywhere in this block, such as a null CRS address, are caught here. By
                // then the tables and messages have already been substituted into pText.
                Utils.WriteLog(ex, Utils.LogType.Error);
                // Removing both markers keeps the bare marker words out of the finished document
                // when no link could be made.
                pText = pText.Replace("BPayPayment", "");
                pText = pText.Replace("BPayDeposit", "");
            }

            return pText;
        }

        /// <summary>
        /// Only the [Transactions] placeholder is replaced for statements. The balance and
        /// unallocated arguments are recalculated inside the builder from the debtor data.
        /// </summary>
        public string DoStatementBookmarks(string pText, Enums.HTMLDocType pHTMLDocType, List<SdhTransaction.sTransDispInfo> pTrans, decimal pBalance, decimal pUnAllocated, SdhDebtor pDebtor, 
                DateTime pStartDate, DateTime pEndDate, HtmlDocument.StatementType pStatementType) {

            // Replace substitutes every [Transactions] occurrence, so a template that holds it
            // twice shows the statement twice. The booking placeholders and payment markers are
            // left as they are in statements.
            return pText.Replace("[Transactions]", this.getStatementTransactions(pHTMLDocType, pTrans, pBalance, pUnAllocated, pDebtor, pStartDate, pEndDate, pStatementType));
        }

        /// <summary>
        /// Builds a five-column statement table with the columns Date, Invoice #, Description,
        /// Amount and Balance. Invoices come first, each followed by its allocations. Unallocated
        /// payments and uninvoiced expenses follow. For statement types other than Current,
        /// invoices with their allocated payments or expenses and then paid commissions are added.
        /// A null debtor returns only the header row, with the table left unclosed.
        /// </summary>
        private string getStatementTransactions(Enums.HTMLDocType pHTMLDocType, List<SdhTransaction.sTransDispInfo> pTrans, decimal pBalance, decimal pUnAllocated, SdhDebtor pDebtor, DateTime pStartDate, DateTime pEndDate, HtmlDocument.StatementType pStatementType) {
            
            String lBackColor = "#eeeeee";
            String lHeaderForeColor = "##000000";
            // A fixed table layout takes its column widths from the first row. The header widths
            // below, 20, 14, 34, 16 and 16 per cent, add up to 100 and set the columns for the
            // whole table.
            String lText = "<table border=\"0\" cellpadding=\"3\" cellspacing=\"1\" style=\"table-layout: fixed; background-color:" + lBackColor + "; width:100%\">";
            lText += "<tbody>";
            lText += "<tr style=\"border-bottom: 2px\">";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; width:20%\"><span style=\"color:" + lHeaderForeColor + "\">Date</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; width:14%\"><span style=\"color:" + lHeaderForeColor + "\">Invoice #</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; width:34%\"><span style=\"color:" + lHeaderForeColor + "\">Description</span></th>";
            
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; width:16%\"><span style=\"color:" + lHeaderForeColor + "\">Amount</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; width:16%\"><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
            // The header has five cells. Detail rows below write five cells each, while section
            // headings and invoice headings write a single cell.
            lText += "</tr>";

            // Both totals are rebuilt from zero from the debtor lists below.
            pBalance = 0;
            pUnAllocated = 0;

            // Reused as a per-item accumulator. It is reset before every invoice, payment or
            // expense it sums.
            decimal _amountsAllocated = 0;

            if (pDebtor != null) {

                // Section heading flag, reused by each section and reset before it. A heading is
                // therefore written at most once, and only when that section lists at least one
                // row.
                bool lHasPayment = false;
                // Collects each invoice ID listed in the allocated section, adding each ID at most
                // once.
                List<int> lInvoicesWithAllocatedPayments = new List<int>();
                // The running balance printed in the Balance column. It starts at zero and carries
                // on through invoices, unallocated payments and uninvoiced expenses without being
                // reset. The allocated section and the commissions never change it.
                decimal lBalance = 0;

                #region Debtor Statements
                if (pDebtor.DebtorInvoices != null) {
                    // Invoices are listed in list order. Each one is filtered first and then
                    // written as a heading row, a detail row and its allocation rows.
                    for (int i = 0; i < pDebtor.DebtorInvoices.Count; i++) {
                        Structs.DebtorInvoice lInvoice = pDebtor.DebtorInvoices[i];

                        #region May not show
                        // Account-level statements with no reservation hide invoices whose balance
                        // rounds to zero, but only on Current statements (see mayNotShow).
                        if (pDebtor.AccountID > 0 && pDebtor.ReservationID <= 0 && mayNotShow(lInvoice.balance, pStatementType)) {
                            continue;
                        }
                        if (mayNotShow(lInvoice.mDate, pStartDate, pEndDate, pStatementType)) {
                            continue; //invoice is outside scope of print period.
                        }
                        // Invoices without a positive ID are never listed.
                        if (lInvoice.mInvoiceID <= 0) {
                            continue;
                        }
                        #endregion May not show

                        _amountsAllocated = 0;
                        // Sums every allocation against this invoice. It feeds the net total for
                        // account-level statements.
                        if (pDebtor.PaymentAllocations != null) {

                            // Matching on mInvoiceID alone picks up allocations from every payment
                            // and expense against this invoice. For example, allocations of -150
                            // and -50 sum to -200.
                            foreach (Structs.DebtorTrans lAlloc in pDebtor.PaymentAllocations) {
                                if (lAlloc.mInvoiceID == lInvoice.mInvoiceID) {
                                    _amountsAllocated += lAlloc.mAmount;
                                }
                            }
                        }
                        
                        decimal lInvTotal = lInvoice.mTotal;
                        // Account-level statements with no reservation show what is left of the
                        // invoice after its allocations, which carry the payment's sign.
                        // Reservation statements show the full invoice total.
                        if (pDebtor.AccountID > 0 && pDebtor.ReservationID <= 0) {
                            // Allocations carry the payment's sign, so adding them reduces the
                            // invoice. For example, a total of 500 with -200 allocated shows
                            // 300.00.
                            lInvTotal += _amountsAllocated;
                        }

                        // Running balance shown in the last column. For example, invoice totals of
                        // 500 and 200 give balances of 500.00 and then 700.00.
                        lBalance += lInvTotal;

                        lText += "<tr>";
                        // Heading row with a single cell naming the invoice, placed above the
                        // invoice's detail row.
                        lText += getTableData("Invoice " + lInvoice.mInvoiceID.ToString(), true, "left", 1);
                        lText += "</tr>";

                        lText += "<tr>";

                        string lDateStr = "";
                        // SqlDateTime.MinValue is the "no date" value. Such dates print as a blank
                        // cell instead of 1753.
                        if (lInvoice.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                            // The format gives a two-digit day, the full month name and a
                            // two-digit year. Month names come from the current culture.
                            lDateStr = lInvoice.mDate.ToString("dd MMMM yy");
                        }

                        lText += getTableData(lDateStr, true, "left", 1);
                        // The invoice ID appears both in the heading row above and here, under the
                        // Invoice # column.
                        lText += getTableData(lInvoice.mInvoiceID.ToString(), true, "center", 1);
                        // A voucher is added in brackets when present. For example, description
                        // Conference with voucher V12 gives Conference (V12).
                        string lDescription = lInvoice.mDescription + (string.IsNullOrEmpty(lInvoice.mVoucher) ? "" : " (" + lInvoice.mVoucher + ")");
                        lText += getTableData(lDescription, true, "left", 1);
                        lText += getTableData(lInvTotal.ToString("0.00"), true, "right", 1);
                        lText += getTableData(lBalance.ToString("0.00"), true, "right", 1);
                        lText += "</tr>";

                        #region include allocated payments
                        // Each allocation against the invoice is listed under it and added to the
                        // running balance with its own sign, unless the invoice amount above is
                        // already net of it.
                        if (pDebtor.PaymentAllocations != null) {

                            foreach (Structs.DebtorTrans lAlloc in pDebtor.PaymentAllocations) {
                                if (lAlloc.mInvoiceID == lInvoice.mInvoiceID) {
                                    // This condition is the exact opposite of the netting test
                                    // above, so each allocation enters the running balance once.
                                    // On account-level statements it is netted into the invoice
                                    // amount; on all others it is added here.
                                    if (pDebtor.AccountID <= 0 || pDebtor.ReservationID > 0) {
                                        lBalance += lAlloc.mAmount;
                                    }
                                    lText += "<tr>";
                                    // Allocation rows leave Invoice # blank. Their date follows
                                    // the same no-date rule as invoices.
                                    lText += getTableData(lAlloc.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value ? lAlloc.mDate.ToString("dd MMMM yy") : "", true, "left", 1);
                                    lText += getTableData("", true, "center", 1);
                                    lText += getTableData(lAlloc.mDescription, true, "left", 1);
                                    // Shown with its stored sign, unlike the allocated section
                                    // further down, which prints allocations negated.
                                    lText += getTableData(lAlloc.mAmount.ToString("0.00"), true, "right", 1);
                                    lText += getTableData(lBalance.ToString("0.00"), true, "right", 1);
                                    lText += "</tr>";

                                }
                            }
                        }
                        #endregion

                        // The statement total uses the invoice's stored balance, not the running
                        // balance shown in the table.
                        pBalance += lInvoice.balance;
                    }
                }
                #endregion

                lHasPayment = false;
                // The payment and expense blocks are entered when either list exists, and each
                // block then checks its own list.
                if (pDebtor.DebtorPayments != null || pDebtor.DebtorExpenses != null) {

                    if (pDebtor.DebtorPayments != null) {

                        // Blank five-cell row that separates the invoice block from the payment
                        // block when both exist.
                        if (pDebtor.DebtorInvoices != null) {
                            #region Seperate tables
                            // The separator depends only on the invoice list existing, not on any
                            // invoice having been printed. It also appears when every invoice was
                            // filtered out.
                            lText += "<tr>";
                            lText += "<td></td>";
                            lText += "<td></td>";
                            lText += "<td></td>";
                            lText += "<td></td>";
                            lText += "<td></td>";
                           lText += "</tr>";
                            #endregion
                        }
                        // Unallocated payments section. A payment is listed only for the part not
                        // yet allocated to invoices.
                        for (int i = 0; i < pDebtor.DebtorPayments.Count; i++) {
                            
                            Structs.DebtorTrans lTrans = pDebtor.DebtorPayments[i];

                            _amountsAllocated = 0;

                            // Here allocations are matched by transaction ID, so every allocation
                            // of this payment counts, whichever invoice it went to. For example, a
                            // payment of -300 split as -100 and -200 over two invoices sums to
                            // -300 and is skipped below.
                            if (pDebtor.PaymentAllocations != null) {
                                for (int j = 0; j < pDebtor.PaymentAllocations.Count; j++) {
                                    if (pDebtor.PaymentAllocations[j].mTransactionID == lTrans.mTransactionID) {
                                        _amountsAllocated += pDebtor.PaymentAllocations[j].mAmount;
                                    }
                                }
                            }
                            
                            // Fully allocated payments are skipped. This is an exact decimal
                            // comparison, so a remainder of 0.01 still shows the payment.
                            if (_amountsAllocated == lTrans.mAmount) {
                                continue;
                            }

                            // Checked after the allocation test, so a fully allocated payment is
                            // skipped whatever its date.
                            if (mayNotShow(lTrans.mDate, pStartDate, pEndDate, pStatementType)) {
                                continue; //payment is outside scope of print period.
                            }


                            // The section heading is written once, before the first payment that
                            // passes the filters. It is never written if no payment qualifies.
                            if (lHasPayment == false) {
                                lHasPayment = true;
                                lText += "<tr>";
                                // The heading row has one cell, and the rows after it have five.
                                lText += getTableData("Unallocated Payments", true, "left", 1);
                                lText += "</tr>";
                            }

                            // The running balance takes only the unallocated remainder: the
                            // allocated part is already in the balance under its invoice.
                            lBalance += lTrans.mAmount - _amountsAllocated;

                            lText += "<tr>";

                            string lDateStr = "";
                            if (lTrans.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                                lDateStr = lTrans.mDate.ToString("dd MMMM yy");
                            }

                            lText += getTableData(lDateStr, true, "left", 1);
                            lText += getTableData("", true, "center", 1);
                            lText += getTableData(lTrans.mDescription, true, "left", 1);
                            // Only the unallocated remainder is shown. For example, a payment of
                            // -300 with -100 allocated shows -200.00.
                            lText += getTableData((lTrans.mAmount - _amountsAllocated).ToString("0.00"), true, "right", 1);
                            lText += getTableData(lBalance.ToString("0.00"), true, "right", 1);
                            lText += "</tr>";

                            // Both statement totals take only the unallocated remainder of the
                            // payment.
                            pBalance += lTrans.mAmount - _amountsAllocated;
                            // pUnAllocated grows by the same remainders as pBalance, but pBalance
                            // also holds the invoice balances added above. For example, invoice
                            // balances of 500 plus an unallocated -200 give pBalance 300 and
                            // pUnAllocated -200.
                            pUnAllocated += lTrans.mAmount - _amountsAllocated;
                        }
                    }
                    // Reset so the expense section gets its own heading.
                    lHasPayment = false;
                    if (pDebtor.DebtorExpenses != null) {
                        // The separator row is written whenever the expense list exists, even if
                        // every expense is later skipped.
                        lText += "<tr>";
                        lText += "<td></td>";
                        lText += "<td></td>";
                        lText += "<td></td>";
                        lText += "<td></td>";
                        lText += "<td></td>";
                        lText += "</tr>";
                        // Uninvoiced expenses section. It follows the same rules as unallocated
                        // payments: fully allocated items are skipped and only the remainder is
                        // shown and totalled.
                        for (int i = 0; i < pDebtor.DebtorExpenses.Count; i++) {
                            Structs.DebtorTrans lTrans = pDebtor.DebtorExpenses[i];

                            _amountsAllocated = 0;

                            // Expense allocations are matched by transaction ID, as for payments.
                            // An expense allocated in full is hidden here and may show in the
                            // allocated section instead.
                            if (pDebtor.PaymentAllocations != null) {
                                for (int j = 0; j < pDebtor.PaymentAllocations.Count; j++) {
                                    if (pDebtor.PaymentAllocations[j].mTransactionID == lTrans.mTransactionID) {
                                        _amountsAllocated += pDebtor.PaymentAllocations[j].mAmount;
                                    }
                                }
                            }

                            if (_amountsAllocated == lTrans.mAmount) {
                                continue;
                            }

                            if (mayNotShow(lTrans.mDate, pStartDate, pEndDate, pStatementType)) {
                                continue; //expense is outside scope of print period.
                            }


                            if (lHasPayment == false) {
                                lHasPayment = true;
                                lText += "<tr>";
                                // Same single-cell heading row as the payment section.
                                lText += getTableData("Uninvoiced Expenses", true, "left", 1);
                                lText += "</tr>";
                            }

                            // The running balance continues from the last payment or invoice row,
                            // so expenses extend the same column. For example, a balance of 300.00
                            // followed by an expense remainder of 40 shows 340.00.
                            lBalance += lTrans.mAmount - _amountsAllocated;

                            lText += "<tr>";

                            string lDateStr = "";
                            if (lTrans.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                                lDateStr = lTrans.mDate.ToString("dd MMMM yy");
                            }

                            lText += getTableData(lDateStr, true, "left", 1);
                            lText += getTableData("", true, "center", 1);
                            lText += getTableData(lTrans.mDescription, true, "left", 1);
                            lText += getTableData((lTrans.mAmount - _amountsAllocated).ToString("0.00"), true, "right", 1);
                            lText += getTableData(lBalance.ToString("0.00"), true, "right", 1);
                            lText += "</tr>";

                            pBalance += lTrans.mAmount - _amountsAllocated;
                            pUnAllocated += lTrans.mAmount - _amountsAllocated;
                        }
                    }
                }

                // Current statements stop here. All other types add the allocated detail and paid
                // commissions.
                if (pStatementType != HtmlDocument.StatementType.Current) {

                    // Reset so the allocated section gets its own heading even when the expense
                    // section wrote one.
                    lHasPayment = false;
                    if (pDebtor.DebtorInvoices != null) {
                        // This pass applies none of the invoice filters used above: no
                        // zero-balance test, no invoice date test and no positive-ID test. Only
                        // the allocation and date tests on each payment or expense decide what is
                        // shown.
                        for (int i = 0; i < pDebtor.DebtorInvoices.Count; i++) {
                            Structs.DebtorInvoice lInvoice = pDebtor.DebtorInvoices[i];
                            // An invoice's detail row is printed once, before the first payment or
                            // expense allocated to it. Its later allocated items are listed below
                            // without repeating it.
                            bool lInvoiceFound = false; //display each invoice only once

                            if (pDebtor.DebtorPayments != null) {

                                for (int j = 0; j < pDebtor.DebtorPayments.Count; j++) {
                                    Structs.DebtorTrans lTrans = pDebtor.DebtorPayments[j];

                                    _amountsAllocated = 0;

                                    if (pDebtor.PaymentAllocations != null) {
                                        for (int t = 0; t < pDebtor.PaymentAllocations.Count; t++) {
                                            // Only allocations linking this payment to this
                                            // particular invoice count. The same payment can
                                            // appear under several invoices.
                                            if (pDebtor.PaymentAllocations[t].mTransactionID == lTrans.mTransactionID && lInvoice.mInvoiceID == pDebtor.PaymentAllocations[t].mInvoiceID) {
                                                _amountsAllocated += pDebtor.PaymentAllocations[t].mAmount;
                                            }
                                        }
                                    }

                                    // Payments with nothing allocated to this invoice are not
                                    // listed under it.
                                    if (_amountsAllocated == 0) {
                                        continue;
                                    }

                                    // The date test uses the payment's date, not the invoice's. An
                                    // invoice outside a Custom period can therefore still appear
                                    // here through a payment inside it.
                                    if (mayNotShow(lTrans.mDate, pStartDate, pEndDate, pStatementType)) {
                                        continue; //payment is outside scope of print period.
                                    }


                                    if (lHasPayment == false) {
                                        // Add the "Invoices with Allocated Payments" Header
                                        lHasPayment = true;

                                        lText += "<tr>";
                                        lText += getTableData("Invoices with allocated Payments or Expenses", true, "left", 1);
                                        lText += "</tr>";
                                    }

                                    // Records each invoice that has at least one allocated item
                                    // shown in this section. Each ID is stored only once.
                                    if (!lInvoicesWithAllocatedPayments.Contains(lInvoice.mInvoiceID)) {
                                        lInvoicesWithAllocatedPayments.Add(lInvoice.mInvoiceID);
                                    }

                                    if (lInvoiceFound == false) {
                                        lInvoiceFound = true;
                                        lText += "<tr>";
                                        string lDateStr = "";
                                        if (lInvoice.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                                            lDateStr = lInvoice.mDate.ToString("dd MMMM yy");
                                        }

                                        lText += getTableData(lDateStr, true, "left", 1);
                                        lText += getTableData(lInvoice.mInvoiceID.ToString(), true, "center", 1);
                                        string lDescription = lInvoice.mDescription + (string.IsNullOrEmpty(lInvoice.mVoucher) ? "" : " (" + lInvoice.mVoucher + ")");
                                        lText += getTableData(lDescription, true, "left", 1);
                                        // Prints the invoice's full mTotal. On account-level
                                        // statements this can differ from the net amount shown for
                                        // the same invoice in the first section.
                                        lText += getTableData(lInvoice.mTotal.ToString("0.00"), true, "right", 1);
                                        // Rows in this section leave the balance column blank.
                                        // They do not change the running balance.
                                        lText += getTableData("", true, "right", 1); // Don't show the item balance
                                        lText += "</tr>";
                                    }

                                    lText += "<tr>";

                                    string lTransDateStr = "";
                                    if (lTrans.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                                        lTransDateStr = lTrans.mDate.ToString("dd MMMM yy");
                                    }

                                    // The payment row shows the payment's own date and
                                    // description, with an empty Invoice # cell.
                                    lText += getTableData(lTransDateStr, true, "left", 1);
                                    lText += getTableData("", true, "center", 1);
                                    lText += getTableData(lTrans.mDescription, true, "left", 1);
                                    // The full payment amount is shown here, followed by one row
                                    // for each allocation to this invoice.
                                    lText += getTableData((lTrans.mAmount).ToString("0.00"), true, "right", 1);
                                    lText += getTableData("", true, "right", 1); // Don't show the item balance
                                    lText += "</tr>";

                                    if (pDebtor.PaymentAllocations != null) {
                                        for (int t = 0; t < pDebtor.PaymentAllocations.Count; t++) {
                                            Structs.DebtorTrans lAlloc = pDebtor.PaymentAllocations[t];
                                            // Repeats the pair test used for the sum, so only
                                            // allocations from this payment to this invoice get a
                                            // row.
                                            if (lAlloc.mTransactionID == lTrans.mTransactionID && lInvoice.mInvoiceID == lAlloc.mInvoiceID) {
                                                lText += "<tr>";
                                                lText += getTableData("", true, "left", 1);
                                                lText += getTableData("", true, "center", 1);
                                                // The label uses the invoice ID from the allocation,
                                                // which equals this invoice's ID because of the test
                                                // above.
                                                lText += getTableData("Allocated to Invoice " + lAlloc.mInvoiceID.ToString(), true, "left", 1);
                                                // Allocations are printed with the opposite sign of
                                                // their stored amount. For example, a stored -100 is
                                                // shown as 100.00.
                                                lText += getTableData((lAlloc.mAmount * -1).ToString("0.00"), true, "right", 1);
                                                lText += getTableData("", true, "right", 1); // Don't show the item balance
                                                lText += "</tr>";
                                            }
                                        }
                                    }
                                }
                            }

                            // Expenses allocated to this invoice are listed the same way as
                            // payments. They share the section heading and the single invoice row.
                            if (pDebtor.DebtorExpenses != null) {
                                for (int j = 0; j < pDebtor.DebtorExpenses.Count; j++) {
                                    Structs.DebtorTrans lTrans = pDebtor.DebtorExpenses[j];

                                    _amountsAllocated = 0;

                                    if (pDebtor.PaymentAllocations != null) {
                                        for (int t = 0; t < pDebtor.PaymentAllocations.Count; t++) {
                                            if (pDebtor.PaymentAllocations[t].mTransactionID == lTrans.mTransactionID && lInvoice.mInvoiceID == pDebtor.PaymentAllocations[t].mInvoiceID) {
                                                _amountsAllocated += pDebtor.PaymentAllocations[t].mAmount;
                                            }
                                        }
                                    }

                                    if (_amountsAllocated == 0) {
                                        continue;
                                    }

                                    // As with payments, the date filter uses the expense's date,
                                    // not the invoice's.
                                    if (mayNotShow(lTrans.mDate, pStartDate, pEndDate, pStatementType)) {
                                        continue; //expense is outside scope of print period.
                                    }


                                    if (lHasPayment == false) {
                                        // Add the "Invoices with Allocated Payments" Header
                                        lHasPayment = true;

                                        lText += "<tr>";
                                        lText += getTableData("Invoices with allocated Payments or Expenses", true, "left", 1);
                                        lText += "</tr>";
                                    }

                                    if (!lInvoicesWithAllocatedPayments.Contains(lInvoice.mInvoiceID)) {
                                        lInvoicesWithAllocatedPayments.Add(lInvoice.mInvoiceID);
                                    }

                                    // lInvoiceFound is shared by the payment and expense loops of
                                    // one invoice. An invoice already printed for a payment is not
                                    // printed again for its expenses.
                                    if (lInvoiceFound == false) {
                                        lInvoiceFound = true;
                                        lText += "<tr>";
                                        string lDateStr = "";
                                        if (lInvoice.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                                            lDateStr = lInvoice.mDate.ToString("dd MMMM yy");
                                        }

                                        lText += getTableData(lDateStr, true, "left", 1);
                                        lText += getTableData(lInvoice.mInvoiceID.ToString(), true, "center", 1);
                                        string lDescription = lInvoice.mDescription + (string.IsNullOrEmpty(lInvoice.mVoucher) ? "" : " (" + lInvoice.mVoucher + ")");
                                        lText += getTableData(lDescription, true, "left", 1);
                                        lText += getTableData(lInvoice.mTotal.ToString("0.00"), true, "right", 1);
                                        lText += getTableData("", true, "right", 1); // Don't show the item balance
                                        lText += "</tr>";
                                    }

                                    lText += "<tr>";

                                    string lTransDateStr = "";
                                    if (lTrans.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                                        lTransDateStr = lTrans.mDate.ToString("dd MMMM yy");
                                    }

                                    lText += getTableData(lTransDateStr, true, "left", 1);
                                    lText += getTableData("", true, "center", 1);
                                    lText += getTableData(lTrans.mDescription, true, "left", 1);
                                    lText += getTableData((lTrans.mAmount).ToString("0.00"), true, "right", 1);
                                    lText += getTableData("", true, "right", 1); // Don't show the item balance
                                    lText += "</tr>";

                                    if (pDebtor.PaymentAllocations != null) {
                                        for (int t = 0; t < pDebtor.PaymentAllocations.Count; t++) {
                                            Structs.DebtorTrans lAlloc = pDebtor.PaymentAllocations[t];
                                            if (lAlloc.mTransactionID == lTrans.mTransactionID && lInvoice.mInvoiceID == lAlloc.mInvoiceID) {
                                                lText += "<tr>";
                                                lText += getTableData("", true, "left", 1);
                                                lText += getTableData("", true, "center", 1);
                                                lText += getTableData("Allocated to Invoice " + lAlloc.mInvoiceID.ToString(), true, "left", 1);
                                                lText += getTableData((lAlloc.mAmount * -1).ToString("0.00"), true, "right", 1);
                                                lText += getTableData("", true, "right", 1); // Don't show the item balance
                                                lText += "</tr>";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
               
                    // Reset so the commission section gets its own heading.
                    lHasPayment = false;
                    // Paid commissions section, skipped on Current statements.
                    if (pDebtor.DebtorCommisionsPaid != null) {
                        // Commissions come from their own list and are never matched against
                        // allocations or added to the running balance.
                        for (int i = 0; i < pDebtor.DebtorCommisionsPaid.Count; i++) {
                            Structs.DebtorCommTrans lTrans = pDebtor.DebtorCommisionsPaid[i];

                            // Unpaid commissions are never listed.
                            if (lTrans.mIsPaid == false) {
                                continue;
                            }

                            // The period filter uses the payment date of the commission, while the
                            // printed date is the transaction date.
                            if (mayNotShow(lTrans.mDatePaid, pStartDate, pEndDate, pStatementType)) {
                                continue; //commission is outside scope of print period.
                            }


                            if (lHasPayment == false) {
                                lHasPayment = true;
                                lText += "<tr>";
                                lText += getTableData("Commission Transactions Paid", true, "left", 1);
                                lText += "</tr>";
                            }

                            lText += "<tr>";

                            string lDateStr = "";
                            // The printed date is the transaction date. As with other rows, a
                            // SqlDateTime.MinValue date prints blank.
                            if (lTrans.mDate != System.Data.SqlTypes.SqlDateTime.MinValue.Value) {
                                lDateStr = lTrans.mDate.ToString("dd MMMM yy");
                            }

                            lText += getTableData(lDateStr, true, "left", 1);
                            lText += getTableData("", true, "center", 1);
                            lText += getTableData(lTrans.mDescription, true, "left", 1);
                            // Commission rows are left-aligned and leave the balance blank. They
                            // are not added to any total.
                            lText += getTableData(lTrans.mAmount.ToString("0.00"), true, "left", 1);
                            lText += getTableData("", true, "left", 1);
                            lText += "</tr>";

                        }
                    }
                }

                // The table is closed only inside the debtor branch.
                lText += "</tbody>";
                lText += "</table>";
            }

            return lText;
        }

        /// <summary>
        /// Hides amounts that round to zero at two decimals, for example 0.004 becomes 0.00 and is
        /// hidden. This applies only to Current statements; every other type shows all amounts.
        /// </summary>
        private bool mayNotShow(decimal pAmount, HtmlDocument.StatementType pStatementType) {
            // Only Current statements can hide amounts. Every other type returns false straight
            // away.
            if (pStatementType == HtmlDocument.StatementType.Current) {
                // decimal.Round with two digits uses banker's rounding by default. So 0.005 rounds
                // to 0.00 and is hidden, while 0.015 rounds to 0.02 and is shown. Negative amounts
                // behave the same way.
                if (decimal.Round(pAmount, 2) == 0) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Date filtering applies only to Custom statements. A date is kept when it falls between
        /// the start and end dates, inclusive and compared by calendar day only. Every other
        /// statement type keeps all dates.
        /// </summary>
        public bool mayNotShow(DateTime pDate, DateTime pStartDate, DateTime pEndDate, HtmlDocument.StatementType pStatementType) {
            if(pStatementType == HtmlDocument.StatementType.Custom) {
                // Comparing .Date values drops the time of day. An item at 23:59 on the end day is
                // kept, and a start and end on the same day keep exactly that day.
                if (pDate.Date > pEndDate.Date || pDate.Date < pStartDate.Date) { 
                    return true;
                }
                if (pStatementType == HtmlDocument.StatementType.Current) {
                    if (pDate.Date > DateTime.Now) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the payment description from the type, the folio number, the venue ID and the
        /// current time as HHmmss, with no separator between the last two. For example, venue 7,
        /// reservation 123 at 14:05:09 gives "Payment - Folio 123 - 7140509".
        /// </summary>
        private string getReference(string pType, int pReservationID) {
            return pType + " - Folio " + pReservationID.ToString() + " - " + mActiveVenue.VenueID.ToString() + DateTime.Now.ToString("HHmmss");
        }

        /// <summary>
        /// Builds a payment reference from "V" and the venue ID, "-R" and the reservation ID when
        /// positive, "-A" and the account ID when positive, then the current local time as
        /// yyyy:MM:dd-HH:mm:ss. The contact ID never appears in it.
        /// </summary>
        private string getNorrotoReferenceNumber(int pResID, int pAccID, int pCntID) {
            // Reads the venue from SdlCache.ActiveVenue rather than mActiveVenue. The constructor
            // filled mActiveVenue from the same property.
            string lRef = "V" + SdlCache.ActiveVenue.VenueID.ToString();
            if (pResID > 0) {
                lRef += "-R" + pResID.ToString();
            }
            // The account part does not depend on the reservation part. For example, reservation 0
            // and account 45 at venue 7 give V7-A45- followed by the timestamp.
            if (pAccID > 0) {
                lRef += "-A" + pAccID.ToString();
            }
            // In a custom DateTime format, ':' stands for the culture's time separator. Every
            // colon here, including those between year, month and day, comes out as that
            // separator.
            lRef += "-" + DateTime.Now.ToString("yyyy:MM:dd-HH:mm:ss");
            return lRef;
        }

        /// <summary>
        /// Returns one table cell. pValue is inserted without encoding, so callers can pass markup
        /// such as &lt;b&gt; and &lt;br&gt;. Any text containing '&lt;' or '&amp;' is read as HTML.
        /// </summary>
        private string getTableData(String pValue, bool pShowBorder, String pAlign, int colspan = 1) {
            // pAlign is lower-cased into the text-align style, so callers may pass Left or RIGHT.
            // colspan defaults to 1.
            string lStr = "<td colspan=\"" + colspan.ToString() + "\" "; 
            // word-break: break-all lets long unbroken values, such as references, wrap inside the
            // fixed-width columns.
            lStr += "style=\"vertical-align:top; font-family: Arial, Helvetica, sans-serif; word-break: break-all; text-align:" + pAlign.ToLower() + ";\">";
            lStr += pValue;
            lStr += "</td>";
            return lStr;
        }

        /// <summary>
        /// Same cell as getTableData, but its colspan defaults to 2. It is used where a label spans
        /// two columns.
        /// </summary>
        private string getTableData2(string pValue, bool pShowBorder, string pAlign, int colspan = 2) {
            // Produces the same markup as getTableData for the same arguments. Every call in this
            // class passes a colspan of 2 explicitly.
            string lStr = "<td colspan=\"" + colspan.ToString() + "\" ";
            lStr += "style=\"vertical-align:top; font-family: Arial, Helvetica, sans-serif; word-break: break-all; text-align:" + pAlign.ToLower() + ";\">";
            lStr += pValue;
            lStr += "</td>";
            return lStr;
        } 

        /// <summary>
        /// Builds the six-column HTML table: Date, Description, Qty, Unit Price, tax and Total.
        /// Product and levy rows come first, then payment and expense rows. A single total row sums
        /// tax and amount over everything listed. A null list still gives the header and a zero
        /// total row.
        /// </summary>
        private string getTransactions(Enums.HTMLDocType pHTMLDocType, List<SdhTransaction.sTransDispInfo> pTrans) {

            String lBackColor = "#eeeeee";
            String lHeaderForeColor = "##000000";
            
            // A fixed layout takes its widths from this header: 14, 36, 5, 16, 13 and 16 per cent,
            // which add up to 100.
            String lText = "<table border=\"0\" cellpadding=\"3\" cellspacing=\"1\" style=\"table-layout: fixed; background-color:" + lBackColor + "; width:100%\">";
            lText += "<tbody>";
            lText += "<tr>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; width:14%\"><span style=\"color:" + lHeaderForeColor + "\">Date</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; width:36%\"><span style=\"color:" + lHeaderForeColor + "\">Description</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:center; vertical-align:middle; width:5%\"><span style=\"color:" + lHeaderForeColor + "\">Qty</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; width:16%\"><span style=\"color:" + lHeaderForeColor + "\">Unit Price</span></th>";
            // The tax column title comes from SdlCache.GetDefaultTaxName, so it follows the
            // configured tax name.
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; width:13%\"><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetDefaultTaxName() + "</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; width:16%\"><span style=\"color:" + lHeaderForeColor + "\">Total</span></th>";
            lText += "</tr>";

            // Totals over every listed row of both passes, each with its stored sign.
            decimal lTaxTot = 0;
            decimal lTotal = 0;

            // Set by both passes but read only for the spacer after the first pass, so the spacer
            // depends on products and levies alone.
            bool lHasTrans = false;
            // A negative summarise setting in the conference invoice setup forces the per-package
            // detail path. Disabling package summarising for the venue does the same.
            bool lCompPkgSet = (mActiveVenue.ConfInvoiceSetup != null && mActiveVenue.ConfInvoiceSetup.ConfPackagesSummariseBy < 0);
            // With InvoiceSummarisePackages false, every row takes the detail path below.
            bool lFullPackageSumm = !mActiveVenue.InvoiceSummarisePackages;
            
            // With a null list both passes are skipped, and the footer row shows zero totals.
            if (pTrans != null) {
                // Shared across the rows so rate values are loaded again only when the package
                // changes.
                SdhMonthRates lRateNameInfo = new SdhMonthRates();

                // First pass: products and levies, in list order.
                foreach (var T in pTrans) {
                    // A row is listed if it is a product or a levy. Payments and expenses are
                    // listed in the second pass.
                    if (T.mProductID > 0 || T.mLevyID > 0) {
                        lText += "<tr>";
                        // Product and levy rows are dated by their effective date.
                        lText += getTableData(T.mDateEffectiveShort, true, "left", 1);

                        string lDesc = "";
                        // Inside this branch, only rows with a positive package ID look for
                        // details; a zero or negative ID keeps the plain description. Rows outside
                        // the branch look up details in the cached rate names instead.
                        if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {

                            if (T.mPackageID > 0) {
                                // The product type decides how the rate value is matched below.
                                int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                                // Rate values are reloaded only when the package differs from the
                                // one loaded. The month and year come from the first row seen for
                                // that package, so later rows of the same package in another month
                                // reuse them.
                                if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                    lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                                }

                                String lDetails = "";
                                // Package details are shown only for package IDs above 1. Levy
                                // rows never get details, and the document type must allow them.
                                if (T.mPackageID > 1 && mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                    // Non-accommodation products are matched to their rate value
                                    // by product. Accommodation is matched by product type.
                                    if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                        // Matches the first rate value for the same product.
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                    } else {
                                        // Accommodation matches by product type, so products of
                                        // one type share the first matching description.
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                    }
                                }

                                // When details exist, the description is shown bold with the
                                // details on the next line. Otherwise it is shown plain.
                                if (!string.IsNullOrEmpty(lDetails)) { //It has Values.
                                    // The description goes in bold with the details on the next
                                    // line. Both are inserted as HTML without encoding.
                                    lDesc += "<b>" + T.mDescription + "</b><br>";
                                    lDesc += lDetails;				 
                                } else {
                                    lDesc += T.mDescription;
                                }
                            } else {
                                lDesc += T.mDescription;
                            }
                        } else {
                            // Summarised packages take their details from SdlCache.RateNames
                            // instead of loading month rates.
                            String lDetails = "";

                            // When packages are summarised, the details come from the cached rate
                            // names. The first package rate name with non-empty details is used.
                            if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                if (SdlCache.RateNames != null) {
                                    foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                        // The match uses the row's mRateNameID, not its package
                                        // ID.
                                        if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !string.IsNullOrEmpty(lInfo.PackageDetails)) {
                                            lDetails = lInfo.PackageDetails;
                                            break;
                                        }
	                                }
                                }
                            }
                            // lDetails starts empty and is only ever given non-empty text, so
                            // Length needs no null check here.
                            if (lDetails.Length > 0) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            } else {
                                lDesc += T.mDescription;
                            }
                        }
                        

                        lText += getTableData(lDesc, true, "left", 1);
                        // An empty format string gives the default number format.
                        lText += getTableData(T.mQuantity.ToString(""), true, "center", 1);
                        // The venue currency symbol is prefixed to a grouped two-decimal number.
                        // For example, 1234.5 with symbol "R" prints as "R1,234.50" under a
                        // culture using commas and points.
                        lText += getTableData(T.mUnitPrice.ToString(mActiveVenue.CurrencySymbol + "##,###0.00"), true, "right", 1);
                        // Tax and amount use the same symbol-prefixed, grouped format as the unit
                        // price.
                        lText += getTableData((T.mTax).ToString(mActiveVenue.CurrencySymbol + "##,###0.00"), true, "right", 1);
                        lText += getTableData((T.mAmount).ToString(mActiveVenue.CurrencySymbol + "##,###0.00"), true, "right", 1);
                        // The totals add each row's stored tax and amount, and levy rows add their
                        // own amounts here.
                        lTaxTot += T.mTax;
                        lTotal += T.mAmount;
                        lHasTrans = true;
                        lText += "</tr>";
                    }	
                }
                // The spacer spans all six columns and appears only when at least one product or
                // levy row was written.
                if (lHasTrans) {
                    lText += "<tr>";
                    // colspan 6 spans every column of this table. The non-breaking space gives the
                    // spacer row content, so it keeps a visible height.
                    lText += getTableData("&nbsp;", false, "left", 6);
                    lText += "</tr>";
                }
                // Second pass over the same list, so payments and expenses follow all products and
                // levies whatever their position in pTrans.
                foreach (var T in pTrans) {
                    if (T.mPaymentTypeID > 0 || T.mExpenseTypeID > 0) {
                        lText += "<tr>";
                        // Payments are dated by bank date and expenses by effective date.
                        if (T.mPaymentTypeID > 0) {
                            lText += getTableData(T.mBankDateShort, true, "left", 1);
                        } else {
                            lText += getTableData(T.mDateEffectiveShort, true, "left", 1);
                        }

                        string lDesc = "";
                        // Same description rules as the first pass.
                        if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {
                            if (T.mPackageID > 0) {
                                int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                                if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                    lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                                }
                                String lDetails = "";
                                // Unlike the first pass, this check does not require a package ID
                                // above 1.
                                if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                    if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                    } else {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lDetails)) {
                                    lDesc += "<b>" + T.mDescription + "</b><br>";
                                    lDesc += lDetails;
                                } else {
                                    lDesc += T.mDescription;
                                }
                            } else {
                                lDesc += T.mDescription;
                            }
                        } else {
                            String lDetails = "";
                            if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                if (SdlCache.RateNames != null) {
                                    foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                        if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !String.IsNullOrEmpty(lInfo.PackageDetails)) {
                                            lDetails = lInfo.PackageDetails;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (lDetails.Length > 0) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            } else {
                                lDesc += T.mDescription;
                            }
						}
                        lText += getTableData(lDesc, true, "left", 1);
                        lText += getTableData(T.mQuantity.ToString(""), true, "center", 1);
                        lText += getTableData(T.mUnitPrice.ToString(mActiveVenue.CurrencySymbol + "##,###0.00"), true, "right", 1);
                        lText += getTableData((T.mTax).ToString(mActiveVenue.CurrencySymbol + "##,###0.00"), true, "right", 1);
                        lText += getTableData((T.mAmount).ToString(mActiveVenue.CurrencySymbol + "##,###0.00"), true, "right", 1);
                        // Payments keep their stored sign, so a negative payment reduces the
                        // total. For example, products of 1000 and a payment of -400 give a total
                        // of 600.00.
                        lTaxTot += T.mTax;
                        lTotal += T.mAmount;
                        lHasTrans = true;
                        lText += "</tr>";
                    }
                }
            }	

            // Four empty leading columns keep the tax and amount totals under their own headers.
            lText += "<tr>";
            lText += "<th colspan=\"4\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
            // The tax total sits under the tax column and the overall total under Total.
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lTaxTot.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
            lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lTotal.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
            lText += "</tr>";


            lText += "</tbody>";
            lText += "</table>";
            return lText;
        }

        /// <summary>
        /// Builds the main PDF table. Its columns are Date, Description, Price (Excl), an optional
        /// Levy (Excl), tax and Total Price, plus an alternative-currency column that is always
        /// present, even at zero width. With local prices excluded only Date, Description and a
        /// blank column remain. Sales, expenses and payments come in that order, followed by the
        /// balance and an optional summary.
        /// </summary>
        private string getTransactionsPDF(Enums.HTMLDocType pHTMLDocType, List<SdhTransaction.sTransDispInfo> pTrans, SdhReservation pRes) {

            String lBackColor = "#eeeeee";
            String lHeaderForeColor = "##000000";
            bool lHasLevies = false;
            bool lHasTax = false;

            // The alternative rate is refreshed from the booking only when foreign currency is
            // active. Otherwise the field keeps whatever value it had, but it is never used.
            if (mActiveVenue.ActivateForeignCurrency) {
                // The rate comes from the booking, so each document converts at that booking's
                // rate.
                mAltCurrencyRate = SdhReservation.GetAltCurrRateFromBooking(pRes);
            }

            #region Level Check
            if (pTrans != null) {
                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    // Set to true once any transaction has non-zero levies. The Levy column then
                    // appears in every row and total of this table.
                    lHasLevies = T.mLevies != 0;
                    if (lHasLevies) {
                        break;
                    }
                }

                // The loop stops at the first row with non-zero tax, so the flag is true when any
                // row has tax.
                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    lHasTax = T.mTax != 0;
                    if (lHasTax) {
                        break;
                    }
                }
            }
            #endregion

            mShowLocalRates = true;
            if (mActiveVenue.ActivateForeignCurrency) {
                // Local prices can be hidden only when foreign currency is active, because the
                // alternative-currency column then still carries the amounts.
                mShowLocalRates = pRes.ExcludeLocalPricePDF == false;
            }

            string lText = "<table border=\"0\" cellpadding=\"3\" cellspacing=\"1\" style=\"table-layout: fixed; background-color:" + lBackColor + "; width:100%\">";
            lText += "<tbody>";

            lText += "<tr>";
            if (mShowLocalRates) {
                // Widths with levies are 12, 36, 10, 10, 12 and 10 per cent. Without levies,
                // Description takes 46 and the Levy column is dropped. Either way the local
                // columns add up to 90, leaving 10 for the alternative currency.
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:12%\"><span style=\"color:" + lHeaderForeColor + "\">Date</span></th>";
                if (lHasLevies) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:36%\"><span style=\"color:" + lHeaderForeColor + "\">Description</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:46%\"><span style=\"color:" + lHeaderForeColor + "\">Description</span></th>";		
		        } 
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:10%\"><span style=\"color:" + lHeaderForeColor + "\">Price (Excl)</span></th>";
                if (lHasLevies) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:10%\"><span style=\"color:" + lHeaderForeColor + "\">Levy (Excl)</span></th>";
		        }
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:12%\"><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetDefaultTaxName() + "</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:10%\"><span style=\"color:" + lHeaderForeColor + "\">Total Price</span></th>";
            } else {
                // With local prices hidden the widths are 12, 60 and 18 per cent, again 90 before
                // the alternative-currency column.
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:12%\"><span style=\"color:" + lHeaderForeColor + "\">Date</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:60%\"><span style=\"color:" + lHeaderForeColor + "\">Description</span></th>";		
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:18%\"><span style=\"color:" + lHeaderForeColor + "\">&nbsp</span></th>";
            }

            // This last column is emitted in every layout so each row has the same cell count. It
            // is a zero-width header when foreign currency is off.
            if (mActiveVenue.ActivateForeignCurrency) {
                // The column title is the venue's alternative currency name.
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:10%\"><span style=\"color:" + lHeaderForeColor + "\">" + mActiveVenue.AlternativeCurrencyName + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:0%\"><span style=\"color:" + lHeaderForeColor + "\"></span></th>";
            }
            lText += "</tr>";

            // Sales totals come from product rows. Expense and payment totals are kept apart and
            // then combined into the non-sales totals. The levy, tax, grand sub-total and summary
            // balance totals are built only in the summary.
            decimal lSalesExcl = 0;
            decimal lLevyExcl = 0;
            decimal lTax = 0;
            decimal lSales = 0;
            decimal lExpenseExcl = 0;
            decimal lExpenseTax = 0;
            decimal lExpenseAmount = 0;
            decimal lTotalLevy = 0;
            decimal lTotalLevyTax = 0;
            decimal lPaymentExcl = 0;
            decimal lPaymentTax = 0;
            decimal lNonSalesExcl = 0;
            decimal lNonTax = 0;
            decimal lNonSales = 0;
            // Sum of sales and non-sales. It is the amount on the Balance row, which is written
            // after the transaction blocks whether or not the summary is enabled.
            decimal lSubTotal = 0;
            decimal lExpensesExcl = 0;
            decimal lTaxTotal = 0;
            decimal lGrandSubTotal = 0;
            decimal lPayments = 0;
            decimal lBalance = 0;

            // Set by product rows. A sales sub-total and spacer are written only when it is true.
            bool lHasSales = false;
            // Set by both expense and payment rows, so it means at least one non-sales row was
            // written.
            bool lHasExpenses = false;
            // The same package flags as getTransactions, so the description rules match across the
            // tables.
            bool lCompPkgSet = (mActiveVenue.ConfInvoiceSetup != null && mActiveVenue.ConfInvoiceSetup.ConfPackagesSummariseBy < 0);
            bool lFullPackageSumm = !mActiveVenue.InvoiceSummarisePackages;

            if (pTrans != null) {
                // Rate values cached for the sales pass only. The expense and payment passes start
                // a new cache.
                SdhMonthRates lRateNameInfo = new SdhMonthRates();

                foreach (SdhTransaction.sTransDispInfo T in pTrans) {

                    // Only product rows appear in the sales block. Levies are folded into each
                    // product row's totals through mLevies.
                    if (T.mProductID > 0) {
                        lText += "<tr>";
                        lText += getTableData(T.mDateEffectiveShort, true, "left", 1);

                        string lDesc = "";
                        if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {
                            if (T.mPackageID > 0) {
                                int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                                if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                    lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                                }
                                String lDetails = "";
                                // Unlike the other passes, product rows here do not exclude levy
                                // rows from package details.
                                if (T.mPackageID > 1 && mayShowPackageDetails(pHTMLDocType)) {
                                    if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                    } else {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                    }
                                }
                                
                                if (!string.IsNullOrEmpty(lDetails)) {
                                    lDesc += "<b>" + T.mDescription + "</b><br>";
                                    lDesc += lDetails;
                                } else {
                                    lDesc += T.mDescription;
						        }
                            } else {
                                lDesc += T.mDescription;
                            }
                        } else {
                            String lDetails = "";
                            // Summarised descriptions here do not exclude levy rows either.
                            if (mayShowPackageDetails(pHTMLDocType)) {
                                if (SdlCache.RateNames != null) {
                                    foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                        if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !string.IsNullOrEmpty(lInfo.PackageDetails)) {
                                            lDetails = lInfo.PackageDetails;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (lDetails.Length > 0) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            }
						else {
							lDesc += T.mDescription;
						}
                        }

                        // After the date, the local layout writes the description, net, tax and
                        // total, plus the levy cell when that column exists. The hidden layout
                        // writes only the description and a blank cell, matching its three-column
                        // header.
                        if (mShowLocalRates) {
                            lText += getTableData(lDesc, true, "left", 1);
                            // Per-row split. For example, amount 115, tax 15, levies 10 and levy
                            // tax 1.30 give excl 100.00, levy excl 8.70, tax 16.30 and total
                            // 125.00.
                            lText += getTableData((T.mAmount-T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            if (lHasLevies) {
                                // Net levy for the row, written only when the Levy column exists.
                                lText += getTableData(((T.mLevies) - (T.mLevyTaxes)).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            }
                            lText += getTableData((T.mTax + T.mLevyTaxes).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            lText += getTableData((T.mAmount + T.mLevies).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                        } else {
                            lText += getTableData(lDesc, true, "left", 1);
                            lText += getTableData("&nbsp;", false, "left", 1);
                        }
                        // The alternative-currency value converts the total including levies,
                        // matching the Total Price column.
                        if (mActiveVenue.ActivateForeignCurrency) {
                            lText += getTableData(SdlCache.GetAltCurr(T.mAmount + T.mLevies, mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            // An empty cell still fills the zero-width column, so the row has the
                            // header's cell count.
                            lText += getTableData("", false, "right", 1);
                        }

                        // These sales totals feed both the Sub-Total row and the summary below.
                        lSalesExcl += T.mAmount - T.mTax;
                        lLevyExcl += T.mLevies - T.mLevyTaxes;
                        lTax += T.mTax + T.mLevyTaxes;
                        // lSales includes levies and tax, and it is the sales part of the Balance
                        // row.
                        lSales += T.mAmount + T.mLevies;
                        lHasSales = true;
                        lText += "</tr>";
                    }
                }
                // A sales sub-total row appears only when the venue enables sub-totals. Otherwise
                // an empty row is written.
                if (lHasSales && mActiveVenue.ShowSubTotals) {
                    lText += "<tr>";
                    if (mShowLocalRates) {
                        // An empty cell under Date, then the label under Description, then the
                        // totals under their own columns.
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lSalesExcl.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                        if (lHasLevies) {
                            lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lLevyExcl.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                        }
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lTax.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lSales.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                    } else {
                        // With local prices hidden, the label sits in the third column under the
                        // blank header, and no local amount is printed.
                        lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                    }
                    if (mActiveVenue.ActivateForeignCurrency) {
                        // The alternative-currency sub-total converts the sales total including
                        // levies and tax.
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lSales, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                    } else {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "</tr>";
                } else {
                    // An empty row is written instead of the sub-total when none is shown.
                    lText += "<tr>";
                    lText += "</tr>";
                }
                if (lHasSales) {
                    lText += "<tr>";
                    // The spacer spans up to seven columns, the widest layout of this table.
                    lText += getTableData("&nbsp;", false, "left", 7);
                    lText += "</tr>";
                }
            }

            if (pTrans != null) {
                SdhMonthRates lRateNameInfo = new SdhMonthRates();

                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    // Expenses carry no levies. When the Levy column exists, an empty cell keeps
                    // the row aligned.
                    if (T.mExpenseTypeID > 0) {
                        lText += "<tr>";
                        // The inner test repeats the outer one, so the effective date is always
                        // written.
                        if (T.mExpenseTypeID > 0) {
                            lText += getTableData(T.mDateEffectiveShort, true, "left", 1);
                        }

                        string lDesc = "";
                        if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {
                            if (T.mPackageID > 0) {
                                int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                                if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                    lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                                }
                                string lDetails = "";
                                // Expense descriptions exclude levy rows from package details but
                                // do not require a package ID above 1.
                                if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                    if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                    } else {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lDetails)) {
                                    lDesc += "<b>" + T.mDescription + "</b><br>";
                                    lDesc += lDetails;
                                } else {
                                    lDesc += T.mDescription;
                                }
                            } else {
                                lDesc += T.mDescription;
                            }
                        }
                        else {
                            string lDetails = "";
                            if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                if (SdlCache.RateNames != null) {
                                    foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                        if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !string.IsNullOrEmpty(lInfo.PackageDetails)) {
                                            lDetails = lInfo.PackageDetails;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (lDetails.Length > 0) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            } else {
                                lDesc += T.mDescription;
                            }
						}

                        if (mShowLocalRates) {
                            lText += getTableData(lDesc, true, "left", 1);
                            // Expense rows show their own net, tax and amount, and they carry no
                            // levies.
                            lText += getTableData((T.mAmount - T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            if (lHasLevies) {
                                lText += getTableData("&nbsp;", false, "left", 1);
                            }
                            lText += getTableData((T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            lText += getTableData((T.mAmount).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                        } else {
                            lText += getTableData(lDesc, true, "left", 1);
                            lText += getTableData("&nbsp;", false, "left", 1);
                        }
                        if (mActiveVenue.ActivateForeignCurrency) {
                            // Converts the expense amount alone.
                            lText += getTableData(SdlCache.GetAltCurr(T.mAmount, mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            lText += getTableData("", false, "right", 1);
                        }

                        lExpenseExcl += T.mAmount - T.mTax;
                        lExpenseTax += T.mTax;
                        lExpenseAmount += T.mAmount;
                        // Kept twice: lExpenseExcl feeds the non-sales sub-total and lExpensesExcl
                        // feeds the summary's "Expenses Excl" row.
                        lExpensesExcl += T.mAmount - T.mTax;
                        lHasExpenses = true;
                        lText += "</tr>";
                    }
                }

                // Payments share the non-sales block with expenses and set the same flag, so
                // payments alone still produce the sub-total row.
                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    // Payments come last and are dated by bank date.
                    if (T.mPaymentTypeID > 0) {
                        lText += "<tr>";
                        if (T.mPaymentTypeID > 0) {
                            lText += getTableData(T.mBankDateShort, true, "left", 1);
                        } else {
                            lText += getTableData(T.mDateEffectiveShort, true, "left", 1);
                        }

                        string lDesc = "";
                        if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {
                            if (T.mPackageID > 0) {
                                int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                                if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                    lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                                }
                                string lDetails = "";
                                if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                    if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                    } else {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lDetails)) {
                                    lDesc += "<b>" + T.mDescription + "</b><br>";
                                    lDesc += lDetails;
                                } else {
                                    lDesc += T.mDescription;
                                }
                            } 
                            else {
                                lDesc += T.mDescription;
                            }
                        }
                        else {
                            string lDetails = "";
                            if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                if (SdlCache.RateNames != null) {
                                    foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                        if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !string.IsNullOrEmpty(lInfo.PackageDetails)) {
                                            lDetails = lInfo.PackageDetails;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (lDetails.Length > 0) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            } else {
                                lDesc += T.mDescription;
                            }
						}

                        if (mShowLocalRates) {
                            lText += getTableData(lDesc, true, "left", 1);
                            // A payment's net is its amount less its tax, keeping the stored sign.
                            lText += getTableData((T.mAmount - T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            if (lHasLevies) {
                                lText += getTableData("&nbsp;", false, "left", 1);
                            }
                            lText += getTableData((T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            lText += getTableData((T.mAmount).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                        } else {
                            lText += getTableData(lDesc, true, "left", 1);
                            lText += getTableData("&nbsp;", false, "left", 1);
                        }
                        if (mActiveVenue.ActivateForeignCurrency) {
                            lText += getTableData(SdlCache.GetAltCurr(T.mAmount, mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            lText += getTableData("", false, "right", 1);
                        }
                        // Payment totals keep the stored sign, so a payment stored as -200 reduces
                        // every total it enters.
                        lPaymentExcl += T.mAmount - T.mTax;
                        lPaymentTax += T.mTax;
                        lPayments += T.mAmount;
                        lHasExpenses = true;
                        lText += "</tr>";
                    }
                }

                // Non-sales totals combine expenses and payments. For example, an expense of 50
                // and a payment of -200 give a non-sales total of -150.
                lNonSalesExcl += lExpenseExcl + lPaymentExcl;
                // Non-sales tax adds expense tax and payment tax.
                lNonTax += lExpenseTax + lPaymentTax;
                lNonSales += lPayments + lExpenseAmount;

                // The non-sales sub-total follows the same ShowSubTotals rule as the sales
                // sub-total.
                if (lHasExpenses && mActiveVenue.ShowSubTotals) {
                    lText += "<tr>";
                    if (mShowLocalRates) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th colspan=\"1\" style=\"font-style: bold; text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lNonSalesExcl.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                        if (lHasLevies) {
                            // A blank cell keeps the tax and total under their headers when the
                            // Levy column exists.
                            lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">&nbsp</span></th>";
                        }
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lNonTax.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lNonSales.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                    } else {
                        lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"font-style: bold; text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                    }
                    if (mActiveVenue.ActivateForeignCurrency) {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lNonSales, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                    } else {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "</tr>";
                } else {
                    lText += "<tr>";
                    lText += "</tr>";
                }
            }

            // The balance row adds sales and non-sales totals with their stored signs. For
            // example, sales 1000 and non-sales -150 give 850.00.
            lSubTotal += lSales + lNonSales;

            lText += "<tr>";
            if (mShowLocalRates) {
                // Three leading columns, plus one for the Levy column, put the Balance label under
                // the tax column and the amount under Total Price.
                lText += "<th colspan=\"3\" style=\"border-top:solid; background-color:" + lHeaderForeColor + "\"></th>";
                if (lHasLevies) {
                    lText += "<th colspan=\"1\" style=\"border-top:solid; background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
                // The amount is sales plus non-sales with stored signs.
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lSubTotal.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
            } else {
                // With local prices hidden, the Balance label stands alone. The amount appears
                // only in the alternative-currency column when that is active.
                lText += "<th colspan=\"2\" style=\"border-top:solid; background-color:" + lHeaderForeColor + "\"></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
            }
            if (mActiveVenue.ActivateForeignCurrency) {
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lSubTotal, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
            } else {
                lText += "<th style=\"border-top:solid; background-color:" + lHeaderForeColor + "\"></th>";
            }
            lText += "</tr>";

            // The summary block appears only when the venue enables it. It repeats the totals by
            // kind and adds levy rows.
            if (mActiveVenue.ShowSummary) {
                lText += "<tr>";
                if (mShowLocalRates) {
                    // Three empty cells, plus one when there are levies, place the Sales Excl
                    // label under the tax column and its value under Total Price.
                    lText += "<th colspan=\"3\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    if (lHasLevies) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Sales Excl</span></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lSalesExcl.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Sales Excl</span></th>";
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lSalesExcl, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";
                lText += "<tr>";
                if (mShowLocalRates) {
                    // This row's label spans two columns. Two leading cells, three with levies,
                    // reach the same position as the three used on the other summary rows.
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    if (lHasLevies) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Expenses Excl</span></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lExpensesExcl.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Expenses Excl</span></th>";		
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lExpensesExcl, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";
 
                if (pTrans != null) {
                    List<Levy> lLevies = new List<Levy>();
                    // IDs already totalled. Each levy is totalled in full the first time its ID is
                    // met.
                    List<int> lLevyIDs = new List<int>();
                    foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                        // Each levy ID is totalled once over every underlying transaction, and the
                        // ID list prevents repeats. For example, two levy-5 transactions of 11.50
                        // with tax 1.50 each give an amount of 20.00 and tax of 3.00.
                        foreach (SdhTransaction s in T.mTransacts) {
                            if (s.LevyID > 0 && (!(lLevyIDs.Contains(s.LevyID)))) {
                                Levy lLevy = new Levy();
                                lLevy.LevyID = s.LevyID;
                                lLevyIDs.Add(s.LevyID);
                                // Each new levy ID rescans every transaction, so the work grows
                                // with the number of distinct levies times the number of
                                // transactions.
                                foreach (SdhTransaction.sTransDispInfo lDispInfo in pTrans) {
                                    foreach (SdhTransaction lLevyTran in lDispInfo.mTransacts) {
                                        if (lLevyTran.LevyID == s.LevyID) {
                                            lLevy.Amount += lLevyTran.Amount;
                                            lLevy.Amount -= lLevyTran.Tax1;
                                            lLevy.LevyTax += lLevyTran.Tax1;
                                        }
                                    }
                                }
                                // Levies whose net total is zero or negative are not listed and do
                                // not count toward the levy total.
                                if (lLevy.Amount > 0) {
                                    lLevies.Add(lLevy);
                                }
                            }
                        }
                    }

                    foreach (Levy lLevy in lLevies) {
                        lText += "<tr style=\"overflow:hidden; font-weight: bold;\">";
                        if (mShowLocalRates) {
                            // The cell count matches the header. With levies, three fillers, a
                            // name spanning two columns and the amount make six; without levies
                            // they make five. The alternative-currency cell follows.
                            lText += getTableData("&nbsp;", false, "right", 1);
                            if (lHasLevies) {
                                lText += getTableData("&nbsp;", false, "right", 1);
                            }
                            lText += getTableData("&nbsp;", false, "right", 1);
                            lText += getTableData2(SdhLevies.GetLevyName(lLevy.LevyID), false, "right", 2);
                            getTableData(lLevy.LevyTax.ToString(""), false, "right", 1);
                            lText += getTableData((lLevy.Amount).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                        } else {
                            // With local prices hidden, two blank columns and the levy name fill
                            // the three local columns, and no local amount is shown.
                            lText += getTableData2("&nbsp;", false, "right", 2);         
                            lText += getTableData(SdhLevies.GetLevyName(lLevy.LevyID), false, "right", 1);
                            getTableData(lLevy.LevyTax.ToString(""), false, "right", 1);
                        }
                        if (mActiveVenue.ActivateForeignCurrency) {
                            lText += getTableData(SdlCache.GetAltCurr(lLevy.Amount, mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            lText += getTableData("", false, "right", 1);
                        }
                        // Only listed levies, those with a positive net total, reach the summary
                        // totals.
                        lTotalLevy += lLevy.Amount;
                        lTotalLevyTax += lLevy.LevyTax;
                        lHasSales = true;
                        lText += "</tr>";
                    }
                }

                // The tax total covers sales tax, levy tax, expense tax and payment tax.
                lTaxTotal += lTax + lNonTax;
                // The grand sub-total is sales excl plus expenses excl plus net levies plus all
                // tax. For example, 100 + 50 + 8.70 + 16.30 gives 175.00.
                lGrandSubTotal += lSalesExcl + lExpensesExcl + lTotalLevy + lTaxTotal;
                // The summary balance adds payments, with their stored sign, to the grand
                // sub-total.
                lBalance += lGrandSubTotal + lPayments;

                // The tax row appears only when the total tax is positive. Otherwise an empty row
                // is written.
                if (lTaxTotal > 0) {
                    lText += "<tr>";
                    if (mShowLocalRates) {
                        lText += "<th colspan=\"3\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        if (lHasLevies) {
                            lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        }
                        // The tax row uses the configured tax name as its label.
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetDefaultTaxName() + "</span></th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lTaxTotal.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                    } else {
                        lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetDefaultTaxName() + "</span></th>";		
                    }
                    if (mActiveVenue.ActivateForeignCurrency) {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lTaxTotal, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                    } else {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "</tr>";
                } else {
                    lText += "<tr>";
                    lText += "</tr>";
                }

                // The Sub-Total row prints lGrandSubTotal, not the earlier Balance amount.
                lText += "<tr>";
                if (mShowLocalRates) {
                    lText += "<th colspan=\"3\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    if (lHasLevies) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">Sub-Total </ span ></ th > ";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lGrandSubTotal.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">Sub-Total </ span ></ th > ";		
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lGrandSubTotal, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";

                lText += "<tr>";
                if (mShowLocalRates) {
                    lText += "<th colspan=\"3\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    if (lHasLevies) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    // Payments print with their stored sign.
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Payments</ span ></ th > ";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lPayments.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Payments</ span ></ th > ";		
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lPayments, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";

                lText += "<tr>";
                if (mShowLocalRates) {
                    lText += "<th colspan=\"3\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    if (lHasLevies) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    // The summary Balance is the grand sub-total plus payments.
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lBalance.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
                }		
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lBalance, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";
            }

            lText += "</tbody>";
            lText += "</table>";
            return lText;
        }

        /// <summary>
        /// A narrower PDF variant. With local prices it has four columns: Date, Description, Price
        /// (Excl) and Price (Incl). The alternative-currency column is always present, even at zero
        /// width. There is no levy or tax column per row, but the totals and summary follow the
        /// same formulas as getTransactionsPDF.
        /// </summary>
        private string getTransactionsPDF2(Enums.HTMLDocType pHTMLDocType, List<SdhTransaction.sTransDispInfo> pTrans, SdhReservation pRes) {

            String lBackColor = "#eeeeee";
            String lHeaderForeColor = "##000000";


            bool lHasLevies = true;
            bool lHasTax = false;

            // The alternative rate is refreshed from the booking, as in the main PDF table.
            if (mActiveVenue.ActivateForeignCurrency) {
                mAltCurrencyRate = SdhReservation.GetAltCurrRateFromBooking(pRes);
            }
            #region Level Check
            if (pTrans != null) {
                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    lHasLevies = T.mLevies != 0;
                    if (lHasLevies) {
                        break;
                    }
                }

                // Same tax scan as the main PDF table.
                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    lHasTax = T.mTax != 0;
                    if (lHasTax) {
                        break;
                    }
                }
            }
            #endregion

            // Local prices can be hidden only when foreign currency is active, as in
            // getTransactionsPDF.
            mShowLocalRates = true;
            if (mActiveVenue.ActivateForeignCurrency) {
                mShowLocalRates = pRes.ExcludeLocalPricePDF == false;
            }

            string lText = "<table border=\"0\" cellpadding=\"3\" cellspacing=\"1\" style=\"table-layout: fixed; background-color:" + lBackColor + "; width:100%\">";
            lText += "<tbody>";

            lText += "<tr>";
            if (mShowLocalRates) {
                // Widths of 12, 50, 18 and 10 per cent add up to 90, leaving 10 for the
                // alternative-currency column.
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:12%\"><span style=\"color:" + lHeaderForeColor + "\">Date</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:50%\"><span style=\"color:" + lHeaderForeColor + "\">Description</span></th>";		
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:18%\"><span style=\"color:" + lHeaderForeColor + "\">Price (Excl)</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:10%\"><span style=\"color:" + lHeaderForeColor + "\">Price (Incl)</span></th>";
            } else {
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:12%\"><span style=\"color:" + lHeaderForeColor + "\">Date</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:left; vertical-align:middle; border-bottom:solid; width:60%\"><span style=\"color:" + lHeaderForeColor + "\">Description</span></th>";		
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:18%\"><span style=\"color:" + lHeaderForeColor + "\">&nbsp</span></th>";
            }

            if (mActiveVenue.ActivateForeignCurrency) {
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:10%\"><span style=\"color:" + lHeaderForeColor + "\">" + mActiveVenue.AlternativeCurrencyName + "</span></th>";
            } else {
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; font-family: Arial, Helvetica, sans-serif; text-align:right; vertical-align:middle; border-bottom:solid; width:0%\"><span style=\"color:" + lHeaderForeColor + "\"></span></th>";
            }
            lText += "</tr>";
            #region TotalInitializeVariables
            // Same set of totals as getTransactionsPDF, so the summary rows can use the same
            // formulas.
            decimal lSalesExcl = 0;
            decimal lLevyExcl = 0;
            decimal lTax = 0;
            decimal lSales = 0;
            decimal lExpenseExcl = 0;
            decimal lExpenseTax = 0;
            decimal lExpenseAmount = 0;
            decimal lTotalLevy = 0;
            decimal lTotalLevyTax = 0;
            decimal lPaymentExcl = 0;
            decimal lPaymentTax = 0;
            decimal lNonSalesExcl = 0;
            decimal lNonTax = 0;
            decimal lNonSales = 0;
            decimal lSubTotal = 0;
            decimal lExpensesExcl = 0;
            decimal lTaxTotal = 0;
            decimal lGrandSubTotal = 0;
            decimal lPayments = 0;
            decimal lBalance = 0;
            #endregion

            bool lHasSales = false;
            bool lHasExpenses = false;
            bool lCompPkgSet = (mActiveVenue.ConfInvoiceSetup != null && mActiveVenue.ConfInvoiceSetup.ConfPackagesSummariseBy < 0);
            bool lFullPackageSumm = !mActiveVenue.InvoiceSummarisePackages;

            #region Sales, Expenses, Payments, and Refund.
            if (pTrans != null) {
                // A new rate cache for the sales pass.
                SdhMonthRates lRateNameInfo = new SdhMonthRates();

                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    if (T.mProductID > 0) {
                        lText += "<tr>";
                        lText += getTableData(T.mDateEffectiveShort, true, "left", 1);

                        string lDesc = "";
                        if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {
                            if (T.mPackageID > 0) {
                                int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                                if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                    lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                                }
                                string lDetails = "";
                                // As in the main PDF table, product rows need a package ID above 1
                                // but do not exclude levy rows.
                                if (T.mPackageID > 1 && mayShowPackageDetails(pHTMLDocType)) {
                                    if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                    } else {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lDetails)) {
                                    lDesc += "<b>" + T.mDescription + "</b><br>";
                                    lDesc += lDetails;
                                }
						else {
							lDesc += T.mDescription;
						}
                            } else {
                                lDesc += T.mDescription;
						}
                        } else {
                            string lDetails = "";
                            if (mayShowPackageDetails(pHTMLDocType)) {
                                if (SdlCache.RateNames != null) {
                                    foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                        if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !string.IsNullOrEmpty(lInfo.PackageDetails)) {
                                            lDetails = lInfo.PackageDetails;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (lDetails.Length > 0) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            }
						else {
							lDesc += T.mDescription;
						}
                        }

                        if (mShowLocalRates) {
                            lText += getTableData(lDesc, true, "left", 1);
                            // "Price (Incl)" for sales includes the row's levies. For example,
                            // amount 115 and levies 10 show 125.00.
                            lText += getTableData((T.mAmount - T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                        lText += getTableData((T.mAmount + T.mLevies).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);

                        } else {
                            lText += getTableData(lDesc, true, "left", 1);
                            lText += getTableData("&nbsp;", false, "left", 1);
                        }
                        if (mActiveVenue.ActivateForeignCurrency) {
                            // Converts the same amount, including levies, that Price (Incl) shows.
                            lText += getTableData(SdlCache.GetAltCurr(T.mAmount + T.mLevies , mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            lText += getTableData("", false, "right", 1);
                        }


                        // These sums match the main PDF table's, including levies and levy tax,
                        // even though no levy or tax column is shown here.
                        lSalesExcl += T.mAmount - T.mTax;
                        lLevyExcl += T.mLevies - T.mLevyTaxes;
                        lTax += T.mTax + T.mLevyTaxes;
                        lSales += T.mAmount + T.mLevies;
                        lHasSales = true;
                        lText += "</tr>";
                    }
                }

                // The local sub-total row has four cells: a blank, the label, the total excluding
                // tax and the total including it.
                if (lHasSales && mActiveVenue.ShowSubTotals) {
                    lText += "<tr>";
                    if (mShowLocalRates) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lSalesExcl.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lSales.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                    } else {
                        lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                    }
                    if (mActiveVenue.ActivateForeignCurrency) {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lSales, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                    } else {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "</tr>";
                } else {
                    lText += "<tr>";
                    lText += "</tr>";
                }

                if (lHasSales) {
                    lText += "<tr>";
                    // The spacer spans five columns, the width of this table's layout.
                    lText += getTableData("&nbsp;", false, "left", 5);
                    lText += "</tr>";
                }
            }

            if (pTrans != null) {
                // A new rate cache for expenses and payments.
                SdhMonthRates lRateNameInfo = new SdhMonthRates();

                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    if (T.mExpenseTypeID > 0) {
                        lText += "<tr>";
                        if (T.mExpenseTypeID > 0) {
                            lText += getTableData(T.mDateEffectiveShort, true, "left", 1);
                        }

                    string lDesc = "";
                    if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {
                        if (T.mPackageID > 0) {
                            int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                            if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                            }
                            string lDetails = "";
                            // Expense descriptions exclude levy rows, as in the main PDF table.
                            if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                    lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                } else {
                                    lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                }
                            }

                            if (!string.IsNullOrEmpty(lDetails)) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            }
					else {
						lDesc += T.mDescription;
					}
                        } else {
                            lDesc += T.mDescription;
					}
                    } else {
                        string lDetails = "";
                        if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                            if (SdlCache.RateNames != null) {
                                foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                    if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !string.IsNullOrEmpty(lInfo.PackageDetails)) {
                                        lDetails = lInfo.PackageDetails;
                                        break;
                                    }
                                }
                            }
                        }
                        if (lDetails.Length > 0) {
                            lDesc += "<b>" + T.mDescription + "</b><br>";
                            lDesc += lDetails;
                        }
					else {
						lDesc += T.mDescription;
					}
                    }

                        if (mShowLocalRates) {
                            lText += getTableData(lDesc, true, "left", 1);
                            // The amount net of tax goes under Price (Excl).
                            lText += getTableData((T.mAmount - T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                           
                        // Expenses and payments have no levies, so the inclusive price is the
                        // amount alone.
                        lText += getTableData((T.mAmount).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                        } else {
                        lText += getTableData(lDesc, true, "left", 1);
                            lText += getTableData("&nbsp;", false, "left", 1);
                        }
                        if (mActiveVenue.ActivateForeignCurrency) {
                        lText += getTableData(SdlCache.GetAltCurr(T.mAmount, mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            lText += getTableData("", false, "right", 1);
                        }

                        // Expense totals follow the main PDF table, kept twice for the sub-total
                        // and the summary.
                        lExpenseExcl += T.mAmount - T.mTax;
                        lExpenseTax += T.mTax;
                        lExpenseAmount += T.mAmount;
                        lExpensesExcl += T.mAmount - T.mTax;
                        lHasExpenses = true;
                        lText += "</tr>";
                    }
                }

                foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                    if (T.mPaymentTypeID > 0) {
                        lText += "<tr>";
                        if (T.mPaymentTypeID > 0) {
                            // Payments are dated by bank date.
                            lText += getTableData(T.mBankDateShort, true, "left", 1);
                        } else {
                            lText += getTableData(T.mDateEffectiveShort, true, "left", 1);
                        }

                        string lDesc = "";
                        if ((T.mPackageID < 0) || (lFullPackageSumm) || lCompPkgSet) {
                            if (T.mPackageID > 0) {
                                int lTypeID = SdlCache.GetProductTypeID(T.mProductID);
                                if (lRateNameInfo.mRateVals == null || lRateNameInfo.mRateVals[0].mRateNameID != T.mPackageID) {
                                    lRateNameInfo.Load(T.mPackageID, T.mDateEffective.Month, T.mDateEffective.Year);
                                }
                                string lDetails = "";
                                if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                    if (SdlCache.IsTypeNonAccommodation(lTypeID)) {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductID == T.mProductID).mInvoiceDescription;
                                    } else {
                                        lDetails = lRateNameInfo.mRateVals.FirstOrDefault(p => p.mProductTypeID == lTypeID).mInvoiceDescription;
                                    }
                                }

                                if (!string.IsNullOrEmpty(lDetails)) {
                                    lDesc += "<b>" + T.mDescription + "</b><br>";
                                    lDesc += lDetails;
                                }
					else {
						lDesc += T.mDescription;
					}
                            } else {
                                lDesc += T.mDescription;
                            }
                        }
                        else {
                            string lDetails = "";
                            if (mayShowPackageDetails(pHTMLDocType) && T.mLevyID <= 0) {
                                if (SdlCache.RateNames != null) {
                                    foreach (SdhRateName lInfo in SdlCache.RateNames) {
                                        if (lInfo.RateNameID == T.mRateNameID && lInfo.IsPackage && !string.IsNullOrEmpty(lInfo.PackageDetails)) {
                                            lDetails = lInfo.PackageDetails;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (lDetails.Length > 0) {
                                lDesc += "<b>" + T.mDescription + "</b><br>";
                                lDesc += lDetails;
                            }
					else {
						lDesc += T.mDescription;
					}
                        }

                        if (mShowLocalRates) {
                            lText += getTableData(lDesc, true, "left", 1);
                            lText += getTableData((T.mAmount - T.mTax).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                            // Price (Incl) for a payment is its amount with the stored sign.
                            lText += getTableData((T.mAmount).ToString(mActiveVenue.CurrencySymbol + " ##,###0.00"), true, "right", 1);
                        } else {
                        lText += getTableData(lDesc, true, "left", 1);
                            lText += getTableData("&nbsp;", false, "left", 1);
                        }
                        if (mActiveVenue.ActivateForeignCurrency) {
                        lText += getTableData(SdlCache.GetAltCurr(T.mAmount, mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            lText += getTableData("", false, "right", 1);
                        }
                        lPaymentExcl += T.mAmount - T.mTax;
                        lPaymentTax += T.mTax;
                        lPayments += T.mAmount;
                        lHasExpenses = true;
                        lText += "</tr>";
                    }
                }

                // Non-sales totals combine expenses and payments exactly as in the main PDF table.
                lNonSalesExcl += lExpenseExcl + lPaymentExcl;
                lNonTax += lExpenseTax + lPaymentTax;
                lNonSales += lPayments + lExpenseAmount;


                // Sub-total row with four local cells, like the sales sub-total.
                if (lHasExpenses && mActiveVenue.ShowSubTotals) {
                    lText += "<tr>";
                    if (mShowLocalRates) {
                        lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th colspan=\"1\" style=\"font-style: bold; text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lNonSalesExcl.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lNonSales.ToString(mActiveVenue.CurrencySymbol + " ##,###0.00") + "</span></th>";
                    } else {
                        lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"font-style: bold; text-align:right; background-color:" + lHeaderForeColor + "\">Sub-Total</th>";
                    }
                    if (mActiveVenue.ActivateForeignCurrency) {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lNonSales, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                    } else {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "</tr>";
                } else {
                    lText += "<tr>";
                    lText += "</tr>";
                }
            }
            #endregion

            // Balance is sales plus non-sales, as in the main PDF table.
            lSubTotal += lSales + lNonSales;

            lText += "<tr>";
            if (mShowLocalRates) {
            // Two leading columns in this narrower layout keep the Balance label and amount under
            // the last two price columns.
            lText += "<th colspan=\"2\" style=\"border-top:solid; background-color:" + lHeaderForeColor + "\"></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
                // From here on, this table formats amounts without a space after the currency
                // symbol, while its transaction rows and sub-totals keep the space. For example,
                // symbol R with 850 gives R850.00 here.
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lSubTotal.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
            } else {
            lText += "<th colspan=\"2\" style=\"border-top:solid; background-color:" + lHeaderForeColor + "\"></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";		
            }
            if (mActiveVenue.ActivateForeignCurrency) {
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lSubTotal, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
            } else {
                lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
            }
            lText += "</tr>";

            if (mActiveVenue.ShowSummary) {
                lText += "<tr>";
                if (mShowLocalRates) {
                    // Two leading cells place the label under Price (Excl) and the value under
                    // Price (Incl).
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Sales Excl</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lSalesExcl.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
                } else {
                lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Sales Excl</span></th>";
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lSalesExcl, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";
                lText += "<tr>";
                if (mShowLocalRates) {
                    // The Expenses Excl label spans two columns, so one leading cell reaches the
                    // same position.
                    lText += "<th colspan=\"1\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Expenses Excl</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lExpensesExcl.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">Expenses Excl</span></th>";
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lExpensesExcl, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";
 
                // Levy totals are built the same way as in getTransactionsPDF: each levy ID once,
                // net of tax, and only positive totals listed.
                if (pTrans != null) {
                    List<Levy> lLevies = new List<Levy>();
                    List<int> lLevyIDs = new List<int>();
                    foreach (SdhTransaction.sTransDispInfo T in pTrans) {
                        foreach (SdhTransaction s in T.mTransacts) {
                            if (s.LevyID > 0 && (!(lLevyIDs.Contains(s.LevyID)))) {
                                Levy lLevy = new Levy();
                                lLevy.LevyID = s.LevyID;
                                lLevyIDs.Add(s.LevyID);
                                foreach (SdhTransaction.sTransDispInfo lDispInfo in pTrans) {
                                    foreach (SdhTransaction lLevyTran in lDispInfo.mTransacts) {
                                        if (lLevyTran.LevyID == s.LevyID) {
                                            lLevy.Amount += lLevyTran.Amount;
                                            lLevy.Amount -= lLevyTran.Tax1;
                                            lLevy.LevyTax += lLevyTran.Tax1;
                                        }
                                    }
                                }
                                if (lLevy.Amount > 0) {
                                    lLevies.Add(lLevy);
                                }
                            }
                        }
                    }

                    foreach (Levy lLevy in lLevies) {
                        // Local levy row: a filler, the name spanning two columns and the amount
                        // make four cells, matching the four local headers.
                        lText += "<tr style=\"font-weight: bold;\">";
                        if (mShowLocalRates) {
                            lText += getTableData("&nbsp;", false, "right", 1); 
                            lText += getTableData2(SdhLevies.GetLevyName(lLevy.LevyID), false, "right", 2);
                            getTableData(lLevy.LevyTax.ToString(""), false, "right", 1);
                            lText += getTableData((lLevy.Amount).ToString(mActiveVenue.CurrencySymbol + "##,###0.00"), true, "right", 1);
                        } else {
                            lText += getTableData2("&nbsp;", false, "right", 2);        
                            lText += getTableData(SdhLevies.GetLevyName(lLevy.LevyID), false, "right", 1);
                            getTableData(lLevy.LevyTax.ToString(""), false, "right", 1);
                        }
                        if (mActiveVenue.ActivateForeignCurrency) {
                            lText += getTableData(SdlCache.GetAltCurr(lLevy.Amount, mAltCurrencyRate, true, mAltCurrSymbol), true, "right", 1);
                        } else {
                            lText += getTableData("", false, "right", 1);
                        }
                        lTotalLevy += lLevy.Amount;
                        lTotalLevyTax += lLevy.LevyTax;
                        lHasSales = true;
                        lText += "</tr>";
                    }
                }

                // The same total formulas as getTransactionsPDF, so both PDF tables report equal
                // totals for the same transactions.
                lTaxTotal += lTax + lNonTax;
                lGrandSubTotal += lSalesExcl + lExpensesExcl + lTotalLevy + lTaxTotal;
                lBalance += lGrandSubTotal + lPayments;

                // The tax row is written only for a positive total tax; otherwise an empty row is
                // written.
                if (lTaxTotal > 0) {
                    lText += "<tr>";
                    if (mShowLocalRates) {
                        lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetDefaultTaxName() + "</span></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + lTaxTotal.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
                    } else {
                        lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetDefaultTaxName() + "</span></th>";		
                    }
                    if (mActiveVenue.ActivateForeignCurrency) {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lTaxTotal, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                    } else {
                        lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    }
                    lText += "</tr>";
                } else {
                    lText += "<tr>";
                    lText += "</tr>";
                }

                lText += "<tr>";
                if (mShowLocalRates) {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">Sub-Total </ span ></ th > ";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lGrandSubTotal.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">Sub-Total </ span ></ th > ";		
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-top:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lGrandSubTotal, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";

                lText += "<tr>";
                if (mShowLocalRates) {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Payments</ span ></ th > ";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lPayments.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Payments</ span ></ th > ";		
                }
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lPayments, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";

                lText += "<tr>";
                if (mShowLocalRates) {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
                lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + lBalance.ToString(mActiveVenue.CurrencySymbol + "##,###0.00") + "</span></th>";
                } else {
                    lText += "<th colspan=\"2\" style=\"background-color:" + lHeaderForeColor + "\"></th>";
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">Balance</span></th>";
                }		
                if (mActiveVenue.ActivateForeignCurrency) {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "; text-align:right; font-family: Arial, Helvetica, sans-serif; vertical-align:middle; border-bottom:solid;><span style=\"color:" + lHeaderForeColor + "\">" + SdlCache.GetAltCurr(lBalance, mAltCurrencyRate, true, mAltCurrSymbol) + "</span></th>";
                } else {
                    lText += "<th style=\"background-color:" + lHeaderForeColor + "\"></th>";
                }
                lText += "</tr>";
            }

            lText += "</tbody>";
            lText += "</table>";
            return lText;
        }

        /// <summary>
        /// Builds the message block for the document type: the venue's message for that type, then
        /// banking details, then the cancellation policy, each only when enabled. Line breaks in
        /// the venue text become &lt;br&gt;.
        /// </summary>
        private string getMessages(Enums.HTMLDocType pHTMLDocType, SdhReservation pRes) {

            string lText = "";
            // Records whether a block has already been written, so a blank line is placed only
            // between blocks and never before the first one.
            bool lHasBlock = false;

            // At most one message comes from this switch, chosen by the document type. Types with
            // no case here add no venue message.
            switch (pHTMLDocType) {
                // Casual tax invoices share the tax-invoice message.
                case Enums.HTMLDocType.TaxInvoice:
                case Enums.HTMLDocType.CasualTaxInvoice:
                    // A null message adds nothing, but an empty string still counts as a block and
                    // adds a separator before later blocks.
                    if (mActiveVenue.InvoiceMessage != null) {
                        if (lHasBlock) {
                            lText += "<br>";
                            lText += "<br>";
                        }
                        lHasBlock = true;
                        lText += mActiveVenue.InvoiceMessage;
                    }
                    break;
                // Casual pro forma invoices share the pro forma message.
                case Enums.HTMLDocType.ProFormaInvoice:
                case Enums.HTMLDocType.CasualProFormaInvoice:
                    if (mActiveVenue.ProFormaMessage != null) {
                        if (lHasBlock) {
                            lText += "<br>";
                            lText += "<br>";
                        }
                        lHasBlock = true;
                        lText += mActiveVenue.ProFormaMessage;
                    }
                    break;
                case Enums.HTMLDocType.DepositInvoice:
                    if (mActiveVenue.DepositMessage != null) {
                        // pRes is read only here, so deposit invoices need a booking. For example,
                        // a deposit of 150 with symbol R turns #amount# into R 150.00.
                        decimal lDepAmount = pRes.DepositAmount;
                        System.DateTime lDepDate = pRes.DepositDate;
                        string lMessage = mActiveVenue.DepositMessage;
                        // The deposit message may contain #amount# and #date# markers. They are
                        // replaced with the booking's deposit amount and its long-form date.
                        lMessage = lMessage.Replace("#amount#", lDepAmount.ToString(mActiveVenue.CurrencySymbol + " 0.00"));
                        // The date marker becomes the full weekday name, a two-digit day, the full
                        // month name and a four-digit year, in the current culture.
                        lMessage = lMessage.Replace("#date#", lDepDate.ToString("dddd dd MMMM yyyy"));
                        if (lHasBlock) {
                            lText += "<br>";
                            lText += "<br>";
                        }
                        lHasBlock = true;
                        lText += lMessage;                     
                    }
                    break;
                case Enums.HTMLDocType.Waitlist:
                    if (mActiveVenue.WaitlistMessage != null) {
                        if (lHasBlock) {
                            lText += "<br>";
                            lText += "<br>";
                        }
                        lHasBlock = true;
                        lText += mActiveVenue.WaitlistMessage;   
                    }
                    break;
                case Enums.HTMLDocType.Quotation:
                    if (mActiveVenue.QuotationMessage != null) {
                        if (lHasBlock) {
                            lText += "<br>";
                            lText += "<br>";
                        }
                        lHasBlock = true;
                        lText += mActiveVenue.QuotationMessage;                     
                    }
                    break;
            }

            // Each bank field is added only when it is non-empty. The heading alone is never
            // printed.
            if (mayShowBankingDetails(pHTMLDocType)) {
                if (lHasBlock) {
                    lText += "<br>";
                    lText += "<br>";
                }
                lHasBlock = true;
                String lData = "<b>Banking Details</b>";
                if (!string.IsNullOrEmpty(mActiveVenue.BankAccountHolder)) {
                    // Each field starts on a new line. The tab renders as ordinary whitespace in
                    // HTML.
                    lData += "<br/>Account Holder :\t" + mActiveVenue.BankAccountHolder;
                }
                if (!string.IsNullOrEmpty(mActiveVenue.BankName)) {
                    lData += "<br/>Bank Name :\t" + mActiveVenue.BankName;
                }
                if (!string.IsNullOrEmpty(mActiveVenue.BankBranchName)) {
                    lData += "<br/>Branch :\t" + mActiveVenue.BankBranchName;
                }
                if (!string.IsNullOrEmpty(mActiveVenue.BankBranchCode)) {
                    lData += "<br/>Branch Code :\t" + mActiveVenue.BankBranchCode;
                }
                if (!string.IsNullOrEmpty(mActiveVenue.BankAccountNumber)) {
                    lData += "<br/>Account Number :\t" + mActiveVenue.BankAccountNumber;
                }
                if (!string.IsNullOrEmpty(mActiveVenue.BankSwiftCode)) {
                    lData += "<br/>Swift Code :\t" + mActiveVenue.BankSwiftCode;
                }
                // True only when at least one bank field was added. The separator above is still
                // written even when nothing follows it.
                if (lData != null && lData != "<b>Banking Details</b>") {
                    lText += lData;
                }
	        }

            // The policy needs both the per-type flag and a non-null policy text.
            if (mayShowCancellationPolicy(pHTMLDocType) && mActiveVenue.CancellationPolicy != null) {
                if (lHasBlock) {
                    lText += "<br>";
                    lText += "<br>";
                }
                lHasBlock = true;
                // The heading is followed by a line break, and the policy text is inserted as it
                // stands; its newlines are converted below.
                lText += "<b>Cancellation Policy</b><br/>" + mActiveVenue.CancellationPolicy;
            }


            // Converts the newlines of every block, including the message text, to HTML breaks.
            return lText.Replace("\n", "<br>");
        }

        /// <summary>
        /// Casual invoice and pro forma types share the flags of their regular types. Types not
        /// listed never show banking details.
        /// </summary>
        private bool mayShowBankingDetails(Enums.HTMLDocType pHTMLDocType) {
            if ((pHTMLDocType == Enums.HTMLDocType.DepositInvoice && mActiveVenue.DepositBanking) ||
                    (pHTMLDocType == Enums.HTMLDocType.ProFormaInvoice && mActiveVenue.ProFormaBanking) ||
                    (pHTMLDocType == Enums.HTMLDocType.CasualProFormaInvoice && mActiveVenue.ProFormaBanking) ||
                    (pHTMLDocType == Enums.HTMLDocType.Quotation && mActiveVenue.QuotationBanking) ||
                    (pHTMLDocType == Enums.HTMLDocType.TaxInvoice && mActiveVenue.InvoiceBanking) ||
                    (pHTMLDocType == Enums.HTMLDocType.CasualTaxInvoice && mActiveVenue.InvoiceBanking) ||
                    (pHTMLDocType == Enums.HTMLDocType.Waitlist && mActiveVenue.WaitlistBanking)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same type-to-flag mapping as banking details, applied to the cancellation
        /// policy.
        /// </summary>
        private bool mayShowCancellationPolicy(Enums.HTMLDocType pHTMLDocType) {
            if ((pHTMLDocType == Enums.HTMLDocType.DepositInvoice && mActiveVenue.DepositCancel) ||
                    (pHTMLDocType == Enums.HTMLDocType.ProFormaInvoice && mActiveVenue.ProFormaCancel) ||
                    (pHTMLDocType == Enums.HTMLDocType.CasualProFormaInvoice && mActiveVenue.ProFormaCancel) ||
                    (pHTMLDocType == Enums.HTMLDocType.Quotation && mActiveVenue.QuotationCancel) ||
                    (pHTMLDocType == Enums.HTMLDocType.TaxInvoice && mActiveVenue.InvoiceCancel) ||
                    (pHTMLDocType == Enums.HTMLDocType.CasualTaxInvoice && mActiveVenue.InvoiceCancel) ||
                    (pHTMLDocType == Enums.HTMLDocType.Waitlist && mActiveVenue.WaitlistCancel)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same type-to-flag mapping, applied to package details in the transaction
        /// descriptions.
        /// </summary>
        private bool mayShowPackageDetails(Enums.HTMLDocType pHTMLDocType) {
            // Every type not listed returns false, so those documents show plain descriptions in
            // all three transaction tables.
            if ((pHTMLDocType == Enums.HTMLDocType.DepositInvoice && mActiveVenue.DepositPackage) ||
                    (pHTMLDocType == Enums.HTMLDocType.ProFormaInvoice && mActiveVenue.ProFormaPackage) ||
                    (pHTMLDocType == Enums.HTMLDocType.CasualProFormaInvoice && mActiveVenue.ProFormaPackage) ||
                    (pHTMLDocType == Enums.HTMLDocType.Quotation && mActiveVenue.QuotationPackage) ||
                    (pHTMLDocType == Enums.HTMLDocType.TaxInvoice && mActiveVenue.InvoicePackage) ||
                    (pHTMLDocType == Enums.HTMLDocType.CasualTaxInvoice && mActiveVenue.InvoicePackage) ||
                    (pHTMLDocType == Enums.HTMLDocType.Waitlist && mActiveVenue.WaitlistPackage)) {
                return true;
            }
            return false;
        }

    }
}
