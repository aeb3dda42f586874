/*
 * Writes a debtor's statement into the active Word document by walking its bookmarks. At "Heading"
 * it writes tab-separated column titles. At "Details" it writes each invoice row with the
 * allocations made against it. Then come sections for the unallocated parts of payments and
 * expenses. For statement types other than Current, it also lists invoices that have allocated
 * payments or expenses, and paid commission transactions. All text goes in through
 * Selection.InsertAfter, so the order of calls is the order on the page. A local running balance
 * is carried across the invoice and unallocated sections, while pBalance and pUnAllocated collect
 * totals for the caller.
 */
using Microsoft.Office.Interop.Word;
using Microsoft.VisualBasic;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Structs;
using SemperFunctions;
using ShMSOffice;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using static ShMSOffice.WordClass;

namespace ShMSOffice
{
   public partial class BookmarkClass
    {
        SdhReservation mRes = null;
        /// <summary>
        /// Writes the column titles at the "Heading" bookmark and the statement rows at the
        /// "Details" bookmark, then returns the same Application it was given. The statement's
        /// balance and unallocated totals are handed back in pBalance and pUnAllocated.
        /// </summary>
        public Application LoadStatementBookMarks(Application pWordApp, ref decimal pBalance, ref decimal pUnAllocated, SdhDebtor pDebtor, SulWordStatementClass.StatementType pStatementType, DateTime pStartDate, DateTime pEndDate)
        {

            // The ref outputs are reset first, so values the caller passed in never carry over;
            // from here they only grow by invoice balances and unallocated remainders.
            pBalance = 0;
            pUnAllocated = 0;
            // Shared by the payment and expense loops below; each loop resets it to zero per
            // transaction before summing that transaction's allocations.
            decimal incAmnt = 0;

            // Every bookmark in the active document is visited. Names other than the two cases
            // below are ignored, and a template missing one of these bookmarks simply gets no text
            // for that part.
            foreach (Bookmark bMark in pWordApp.ActiveDocument.Bookmarks)
            {
                switch (bMark.Name)
                {
                    // The switch compares strings exactly, so the bookmark names must match in
                    // case as well as spelling.
                    case "Heading":
                        // Selecting the bookmark moves the insertion point there, so the titles
                        // land at the bookmark rather than at wherever the selection was left.
                        bMark.Select();
                        // Selection.InsertAfter extends the selection over the inserted text, so
                        // each call lands after the previous one and the call order becomes the
                        // column order. Invoice rows use the same four tabs to
                        // line up under these five titles.
                        pWordApp.Selection.InsertAfter("Date");
                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                        pWordApp.Selection.InsertAfter("Invoice #");
                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                        pWordApp.Selection.InsertAfter("Description");
                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                        pWordApp.Selection.InsertAfter("Amount");
                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                        pWordApp.Selection.InsertAfter("Balance");
                        break;
                    // Everything from here to the end of this case is written after the Details
                    // bookmark, one section after another, in the order the code runs.
                    case "Details":
                        // Without this Select, the rows would follow whatever the selection held
                        // last, for example the heading text inserted above.
                        bMark.Select();
                        // With a null debtor the bookmark is selected but nothing is written, and
                        // both ref outputs stay 0.
                        if (pDebtor != null)
                        {
                            // Holds each invoice ID listed in the allocated-invoices section; the
                            // Contains check keeps every ID in it at most once.
                            List<int> invoicesShown = new List<int>();
                            // Starts at 0 for the Details bookmark and moves with invoice rows,
                            // their allocation rows and the unallocated payment and expense rows;
                            // the later allocated-invoice and commission sections leave it alone
                            // and print a blank balance column.
                            decimal runningBalance = 0;
                            if (pDebtor.DebtorInvoices != null)
                            {
                                // The sorted list is assigned back to the debtor object, so the
                                // caller's DebtorInvoices is reordered too, and the later
                                // allocated-invoices loop also runs in ascending ID order.
                                pDebtor.DebtorInvoices = pDebtor.DebtorInvoices.OrderBy(I => I.mInvoiceID).ToList();
                                for (int i = 0; i < pDebtor.DebtorInvoices.Count; i++)
                                {
                                    SdlBase.LordaliaWCF.Structs.DebtorInvoice aInvoice = pDebtor.DebtorInvoices[i];
                                    // The balance-based skip applies only when AccountID is
                                    // positive and ReservationID is not; for other debtors only
                                    // the date and ID checks below decide.
                                    if (pDebtor.AccountID > 0 && pDebtor.ReservationID <= 0 && mayNotShow(aInvoice.balance, pStatementType))
                                        continue;
                                    // The date check applies to every debtor. Any skipped invoice
                                    // also leaves pBalance untouched, because the continue comes
                                    // before the balance is added at the end of the loop body.
                                    if (mayNotShow(aInvoice.mDate, pStartDate, pEndDate, pStatementType))
                                        continue;
                                    // Invoices with an ID of zero or less are dropped even if they
                                    // passed both checks above.
                                    if (aInvoice.mInvoiceID <= 0)
                                        continue;

                                    //We need to get the payments against this invoice so that we can display them when statement is by date rather than current.
                                    decimal paidSince = 0;
                                    if (pDebtor.PaymentAllocations != null)
                                    {
                                        foreach (DebtorTrans aTrans in pDebtor.PaymentAllocations)
                                        {
                                            if (aTrans.mInvoiceID == aInvoice.mInvoiceID)
                                            {
                                                // When start and end dates are equal, every
                                                // allocation counts regardless of its date.
                                                // Otherwise only allocations dated within the range,
                                                // both ends included, are summed; with a range of
                                                // the first to the last day of a month, an
                                                // allocation dated in the next month is left out.
                                                if (!(pStartDate != pEndDate && (aTrans.mDate > pEndDate | aTrans.mDate < pStartDate)))
                                                {
                                                    paidSince += aTrans.mAmount;
                                                }
                                            }
                                        }
                                    }
                                    // Shown amount defaults to the invoice total. For example, a
                                    // total of 500 with in-range allocations summing to 200 shows
                                    // 300 on a statement of account and 500 for any other debtor.
                                    decimal dispAmnt = aInvoice.mTotal;

                                    if (pDebtor.AccountID > 0 && pDebtor.ReservationID <= 0)
                                    {
                                        //This is a statement of account so we want to show all invoices with balance ("Payments and expenses" are shown seperately).
                                        dispAmnt -= paidSince;
                                    }
                                    // The invoice row's balance column shows the running figure
                                    // after this invoice's shown amount is added.
                                    runningBalance += dispAmnt;

                                    // vbCr ends a paragraph. Each invoice opens with a blank
                                    // paragraph and an "Invoice" title line before its data row.
                                    pWordApp.Selection.InsertAfter(Constants.vbCr);
                                    pWordApp.Selection.InsertAfter("Invoice " + aInvoice.mInvoiceID.ToString());
                                    pWordApp.Selection.InsertAfter(Constants.vbCr);
                                    // A date equal to SqlDateTime.MinValue is treated as no date
                                    // and leaves the cell blank; otherwise the format gives a
                                    // two-digit day, the full month name and a two-digit year.
                                    pWordApp.Selection.InsertAfter(aInvoice.mDate != SqlDateTime.MinValue.Value ? aInvoice.mDate.ToString("dd MMMM yy") : "");
                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                    // PadRight widens short IDs to eight characters; an ID that is
                                    // already eight characters or longer is written unchanged.
                                    pWordApp.Selection.InsertAfter(aInvoice.mInvoiceID.ToString().PadRight(8, ' '));
                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                    // The voucher is appended in parentheses only when it is
                                    // neither null nor empty.
                                    pWordApp.Selection.InsertAfter(aInvoice.mDescription + (String.IsNullOrEmpty(aInvoice.mVoucher) ? "" : " (" + aInvoice.mVoucher + ")"));
                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                    // Amounts always show two decimals; negative values keep their
                                    // minus sign.
                                    pWordApp.Selection.InsertAfter(dispAmnt.ToString("0.00"));
                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                    pWordApp.Selection.InsertAfter(runningBalance.ToString("0.00"));
                                    // Ending the row with a paragraph mark makes each allocation
                                    // row below start on its own line.
                                    pWordApp.Selection.InsertAfter(Constants.vbCr);

                                    // This second pass uses the same invoice match and date test
                                    // as the paidSince loop, so the allocation rows printed here
                                    // are exactly the ones that were summed into paidSince.
                                    if (pDebtor.PaymentAllocations != null)
                                    {
                                        foreach (DebtorTrans aTrans in pDebtor.PaymentAllocations)
                                        {
                                            if (aTrans.mInvoiceID == aInvoice.mInvoiceID)
                                            {
                                                if (!(pStartDate != pEndDate && (aTrans.mDate > pEndDate | aTrans.mDate < pStartDate)))
                                                {
                                                    // Each allocation row adds its own mAmount to the
                                                    // running balance and then prints the updated figure
                                                    // in its balance column.
                                                    runningBalance += aTrans.mAmount;
                                                    pWordApp.Selection.InsertAfter(aTrans.mDate != SqlDateTime.MinValue.Value ? aTrans.mDate.ToString("dd MMMM yy") : "");
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    // Eight spaces stand in the invoice-number column,
                                                    // matching the padded width of an invoice ID above.
                                                    pWordApp.Selection.InsertAfter("".PadRight(8, ' '));
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(aTrans.mDescription);
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(aTrans.mAmount.ToString("0.00"));
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(runningBalance.ToString("0.00"));
                                                    pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                }
                                            }
                                        }
                                    }

                                    // pBalance takes the invoice's balance field rather than the
                                    // shown amount, so it does not depend on the allocation date
                                    // range, only on whether the invoice passed the skips above.
                                    pBalance += aInvoice.balance;
                                }
                            }


                            // The hdr flag makes each section title appear once, and only when at
                            // least one row in that section qualifies; an empty section writes no
                            // title at all.
                            bool hdr = false;
                            //Payments without invoice allocation.
                            if (pDebtor.DebtorPayments != null || pDebtor.DebtorExpenses != null)
                            {
                                if (pDebtor.DebtorPayments != null)
                                {
                                    foreach (DebtorTrans aPayment in pDebtor.DebtorPayments)
                                    {
                                        // Sums every allocation made from this payment, matched on
                                        // transaction ID across all invoices, with no date filter.
                                        incAmnt = 0;
                                        if (pDebtor.PaymentAllocations != null)
                                        {
                                            for (int i = 0; i < pDebtor.PaymentAllocations.Count; i++)
                                            {
                                                if (pDebtor.PaymentAllocations[i].mTransactionID == aPayment.mTransactionID)
                                                {
                                                    incAmnt += pDebtor.PaymentAllocations[i].mAmount;
                                                }
                                            }
                                        }
                                        // Equality is exact. For example, a payment of 1000 with
                                        // allocations of 600 prints a remainder of 400, while one
                                        // allocated for the full 1000 is skipped. Any mismatch,
                                        // including allocations above the payment, is printed.
                                        if (!(incAmnt == aPayment.mAmount))
                                        {
                                            //This payment has at least s nuallocated portion.
                                            if (mayNotShow(aPayment.mDate, pStartDate, pEndDate, pStatementType))
                                                continue;
                                            // The title is written only after the date filter has
                                            // passed, so a payment filtered out by date cannot
                                            // leave behind an empty heading.
                                            if (!hdr)
                                            {
                                                hdr = true;
                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                pWordApp.Selection.InsertAfter("Unallocated Payments");
                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                            }
                                            // The running balance moves by the unallocated
                                            // remainder only, the same figure printed in the
                                            // amount column.
                                            runningBalance += (aPayment.mAmount - incAmnt);
                                            pWordApp.Selection.InsertAfter(aPayment.mDate != SqlDateTime.MinValue.Value ? aPayment.mDate.ToString("dd MMMM yy") : "");
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter("");
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(aPayment.mDescription);
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter((aPayment.mAmount - incAmnt).ToString("0.00"));
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(runningBalance.ToString("0.00"));
                                            pWordApp.Selection.InsertAfter(Constants.vbCr);

                                            // Adding amount plus allocations times minus one
                                            // equals the printed remainder; in the 1000/600
                                            // example both pBalance and pUnAllocated grow by 400.
                                            pBalance += (aPayment.mAmount + (incAmnt * -1));
                                            pUnAllocated += (aPayment.mAmount + (incAmnt * -1));
                                        }
                                    }
                                }

                                //Expenses without invoice allocation.
                                hdr = false;
                                // This block repeats the payment logic for expenses, with its own
                                // section title.
                                if (pDebtor.DebtorExpenses != null)
                                {
                                    foreach (DebtorTrans aExpense in pDebtor.DebtorExpenses)
                                    {
                                        incAmnt = 0;
                                        if (pDebtor.PaymentAllocations != null)
                                        {
                                            for (int i = 0; i < pDebtor.PaymentAllocations.Count; i++)
                                            {
                                                // Expense allocations are matched on the expense's
                                                // transaction ID, the same way payments are matched.
                                                if (pDebtor.PaymentAllocations[i].mTransactionID == aExpense.mTransactionID)
                                                {
                                                    incAmnt += pDebtor.PaymentAllocations[i].mAmount;
                                                }
                                            }
                                        }
                                        // As with payments, only an expense whose allocations do
                                        // not exactly equal its amount is listed.
                                        if (!(incAmnt == aExpense.mAmount))
                                        {
                                            //This payment has at least s nuallocated portion.
                                            if (mayNotShow(aExpense.mDate, pStartDate, pEndDate, pStatementType))
                                                continue;
                                            // hdr was reset before this block, so expenses get
                                            // their own title even when the payment section
                                            // already wrote one.
                                            if (!hdr)
                                            {
                                                hdr = true;
                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                pWordApp.Selection.InsertAfter("Uninvoiced Expenses");
                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                            }
                                            // As for payments, the running balance moves by the
                                            // unallocated remainder only.
                                            runningBalance += (aExpense.mAmount - incAmnt);
                                            pWordApp.Selection.InsertAfter(aExpense.mDate != SqlDateTime.MinValue.Value ? aExpense.mDate.ToString("dd MMMM yy") : "");
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter("");
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(aExpense.mDescription);
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter((aExpense.mAmount - incAmnt).ToString("0.00"));
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(runningBalance.ToString("0.00"));
                                            pWordApp.Selection.InsertAfter(Constants.vbCr);

                                            // The expense remainder counts toward pUnAllocated as
                                            // well as pBalance, just like a payment remainder.
                                            pBalance += (aExpense.mAmount + (incAmnt * -1));
                                            pUnAllocated += (aExpense.mAmount + (incAmnt * -1));
                                        }
                                    }
                                }
                            }


                            //If this is not current statement then we need to show those invoices that have had allocations against them.
                            if (pStatementType != SulWordStatementClass.StatementType.Current)
                            {
                                // hdr is reset once for the whole section and set by both the
                                // payment and expense loops, so the shared title appears at most
                                // once, above the first qualifying row.
                                hdr = false;
                                //Payments with invoice allocation.
                                if (pDebtor.DebtorInvoices != null)
                                {
                                    bool invHdr;
                                    // This loop runs over the full sorted invoice list, including
                                    // invoices the first section skipped; only the transaction
                                    // date is filtered here.
                                    foreach (SdlBase.LordaliaWCF.Structs.DebtorInvoice aInvoice in pDebtor.DebtorInvoices)
                                    {
                                        // Reset for each invoice, so an invoice's summary line is
                                        // written once, before its first qualifying payment or
                                        // expense, and invoices with none are not listed.
                                        invHdr = false;
                                        if (pDebtor.DebtorPayments != null)
                                        {
                                            foreach (DebtorTrans aPayment in pDebtor.DebtorPayments)
                                            {
                                                // Here incAmnt is only what this payment allocated
                                                // to this particular invoice, because both the
                                                // transaction ID and the invoice ID must match.
                                                incAmnt = 0;
                                                if (pDebtor.PaymentAllocations != null)
                                                {
                                                    for (int i = 0; i < pDebtor.PaymentAllocations.Count; i++)
                                                    {
                                                        if (pDebtor.PaymentAllocations[i].mTransactionID == aPayment.mTransactionID)
                                                        {
                                                            if (aInvoice.mInvoiceID == pDebtor.PaymentAllocations[i].mInvoiceID)
                                                            {
                                                                incAmnt += pDebtor.PaymentAllocations[i].mAmount;
                                                            }
                                                        }
                                                    }
                                                }
                                                // Any nonzero allocation from this payment to this
                                                // invoice lists it, whatever its sign.
                                                if (!(incAmnt == 0))
                                                {
                                                    //This invoice has a payment allocated against it.
                                                    if (mayNotShow(aPayment.mDate, pStartDate, pEndDate, pStatementType))
                                                        continue;
                                                    if (!hdr)
                                                    {
                                                        hdr = true;
                                                        pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                        pWordApp.Selection.InsertAfter("Invoices with allocated Payments or Expenses");
                                                        pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                    }
                                                    // The list gains the invoice ID only if it is not
                                                    // already there, so an invoice with several
                                                    // qualifying transactions is recorded once.
                                                    if (!invoicesShown.Contains(aInvoice.mInvoiceID))
                                                    {
                                                        invoicesShown.Add(aInvoice.mInvoiceID);
                                                    }
                                                    if (!invHdr)
                                                    {
                                                        invHdr = true;
                                                        pWordApp.Selection.InsertAfter(aInvoice.mDate != SqlDateTime.MinValue.Value ? aInvoice.mDate.ToString("dd MMMM yy") : "");
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        pWordApp.Selection.InsertAfter(aInvoice.mInvoiceID.ToString().PadRight(8, ' '));
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        pWordApp.Selection.InsertAfter(aInvoice.mDescription + (String.IsNullOrEmpty(aInvoice.mVoucher) ? "" : " (" + aInvoice.mVoucher + ")"));
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        // This summary line shows the invoice's full total
                                                        // rather than an amount reduced by allocations, and
                                                        // its balance column is left empty.
                                                        pWordApp.Selection.InsertAfter(aInvoice.mTotal.ToString("0.00"));
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        pWordApp.Selection.InsertAfter("");
                                                        pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                    }

                                                    // The payment row shows the payment's full amount,
                                                    // not only the part allocated to this invoice.
                                                    pWordApp.Selection.InsertAfter(aPayment.mDate != SqlDateTime.MinValue.Value ? aPayment.mDate.ToString("dd MMMM yy") : "");
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter("");
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(aPayment.mDescription);
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(aPayment.mAmount.ToString("0.00"));
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter("");
                                                    pWordApp.Selection.InsertAfter(Constants.vbCr);

                                                    // Each allocation that matches both this payment and
                                                    // this invoice gets its own row, so a payment split
                                                    // into several allocations to one invoice prints
                                                    // several rows.
                                                    if (pDebtor.PaymentAllocations != null)
                                                    {
                                                        foreach (DebtorTrans aTrans in pDebtor.PaymentAllocations)
                                                        {
                                                            if (aTrans.mTransactionID == aPayment.mTransactionID && aInvoice.mInvoiceID == aTrans.mInvoiceID)
                                                            {
                                                                pWordApp.Selection.InsertAfter("");
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);

                                                                pWordApp.Selection.InsertAfter("");
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                pWordApp.Selection.InsertAfter("Allocated to Invoice " + aTrans.mInvoiceID.ToString());
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                // The allocation amount is printed negated; an
                                                                // allocation of 250 shows as -250.00.
                                                                pWordApp.Selection.InsertAfter((aTrans.mAmount * -1).ToString("0.00"));
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                pWordApp.Selection.InsertAfter("");
                                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                        }

                                        // Expenses are handled like payments here. invHdr is
                                        // shared, so an invoice with both payments and expenses
                                        // allocated gets a single summary line.
                                        if (pDebtor.DebtorExpenses != null)
                                        {
                                            foreach (DebtorTrans aExpense in pDebtor.DebtorExpenses)
                                            {
                                                incAmnt = 0;
                                                if (pDebtor.PaymentAllocations != null)
                                                {
                                                    for (int i = 0; i < pDebtor.PaymentAllocations.Count; i++)
                                                    {
                                                        if (pDebtor.PaymentAllocations[i].mTransactionID == aExpense.mTransactionID)
                                                        {
                                                            if (aInvoice.mInvoiceID == pDebtor.PaymentAllocations[i].mInvoiceID)
                                                            {
                                                                incAmnt += pDebtor.PaymentAllocations[i].mAmount;
                                                            }
                                                        }
                                                    }
                                                }
                                                // The expense is listed only if its allocations to
                                                // this invoice sum to something other than zero.
                                                if (!(incAmnt == 0))
                                                {
                                                    //This invoice has an expense allocated against it.
                                                    if (mayNotShow(aExpense.mDate, pStartDate, pEndDate, pStatementType))
                                                        continue;
                                                    if (!hdr)
                                                    {
                                                        hdr = true;
                                                        pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                        pWordApp.Selection.InsertAfter("Invoices with allocated Payments or Expenses");
                                                        pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                    }
                                                    if (!invoicesShown.Contains(aInvoice.mInvoiceID))
                                                    {
                                                        invoicesShown.Add(aInvoice.mInvoiceID);
                                                    }
                                                    // If a payment for this invoice already wrote the
                                                    // summary line, this check prevents a second one.
                                                    if (!invHdr)
                                                    {
                                                        invHdr = true;
                                                        pWordApp.Selection.InsertAfter(aInvoice.mDate != SqlDateTime.MinValue.Value ? aInvoice.mDate.ToString("dd MMMM yy") : "");
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        pWordApp.Selection.InsertAfter(aInvoice.mInvoiceID.ToString().PadRight(8, ' '));
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        pWordApp.Selection.InsertAfter(aInvoice.mDescription + (String.IsNullOrEmpty(aInvoice.mVoucher) ? "" : " (" + aInvoice.mVoucher + ")"));
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        pWordApp.Selection.InsertAfter(aInvoice.mTotal.ToString("0.00"));
                                                        pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                        pWordApp.Selection.InsertAfter("");
                                                        pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                    }

                                                    pWordApp.Selection.InsertAfter(aExpense.mDate != SqlDateTime.MinValue.Value ? aExpense.mDate.ToString("dd MMMM yy") : "");
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter("");
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(aExpense.mDescription);
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter(aExpense.mAmount.ToString("0.00"));
                                                    pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                    pWordApp.Selection.InsertAfter("");
                                                    pWordApp.Selection.InsertAfter(Constants.vbCr);

                                                    if (pDebtor.PaymentAllocations != null)
                                                    {
                                                        foreach (DebtorTrans aTrans in pDebtor.PaymentAllocations)
                                                        {
                                                            // Rows are written only for allocations that match
                                                            // both this expense's transaction ID and this
                                                            // invoice.
                                                            if (aTrans.mTransactionID == aExpense.mTransactionID && aInvoice.mInvoiceID == aTrans.mInvoiceID)
                                                            {
                                                                pWordApp.Selection.InsertAfter("");
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);

                                                                pWordApp.Selection.InsertAfter("");
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                pWordApp.Selection.InsertAfter("Allocated to Invoice " + aTrans.mInvoiceID.ToString());
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                // As for payments, each expense allocation amount is
                                                                // printed negated.
                                                                pWordApp.Selection.InsertAfter((aTrans.mAmount * -1).ToString("0.00"));
                                                                pWordApp.Selection.InsertAfter(Constants.vbTab);
                                                                pWordApp.Selection.InsertAfter("");
                                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                        }

                                    }
                                }
                            

                        
                                //Also, as the statement is by date, we include commission transactions that have been paid.
                                hdr = false;
                                // This section also runs only for non-Current statement types.
                                // Commission rows change neither the running balance nor pBalance,
                                // and their balance column is left blank.
                                if (pDebtor.DebtorCommisionsPaid != null)
                                {
                                    foreach (DebtorCommTrans aComm in pDebtor.DebtorCommisionsPaid)
                                    {
                                        // Unpaid commission transactions are never listed.
                                        if (aComm.mIsPaid)
                                        {
                                            // The filter tests the date paid, but the row printed
                                            // below shows the transaction's mDate.
                                            if (mayNotShow(aComm.mDatePaid, pStartDate, pEndDate, pStatementType))
                                                continue;
                                            if (!hdr)
                                            {
                                                hdr = true;
                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                                pWordApp.Selection.InsertAfter("Commission Transactions Paid");
                                                pWordApp.Selection.InsertAfter(Constants.vbCr);
                                            }
                                            pWordApp.Selection.InsertAfter(aComm.mDate != SqlDateTime.MinValue.Value ? aComm.mDate.ToString("dd MMMM yy") : "");
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter("");
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter(aComm.mDescription);
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            // The commission amount is printed as stored, with two
                                            // decimals.
                                            pWordApp.Selection.InsertAfter(aComm.mAmount.ToString("0.00"));
                                            pWordApp.Selection.InsertAfter(Constants.vbTab);
                                            pWordApp.Selection.InsertAfter("");
                                            pWordApp.Selection.InsertAfter(Constants.vbCr);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            // The same Application is returned; the statement text has already been written into
            // its active document.
            return (pWordApp);
        }

    }
}
