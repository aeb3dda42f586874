using System;
using System.Collections.Generic;
using SdlUtils.Structs;
using SHDClasses.Structs;

namespace SdlUtils.Structs
{
    /// <summary>
    /// An invoice on a statement. balance is the total less what has been allocated to it.
    /// </summary>
    public struct DebtorInvoice
    {
        public int mInvoiceID;
        public DateTime mDate;
        public decimal mTotal;
        public decimal balance;
        public string mDescription;
        public string mVoucher;
    }

    /// <summary>
    /// A payment or expense on a statement, or an allocation of one (mTransactionID) to an invoice
    /// (mInvoiceID). Payments and their allocations are negative.
    /// </summary>
    public struct DebtorTrans
    {
        public int mTransactionID;
        public int mInvoiceID;
        public decimal mAmount;
        public DateTime mDate;
        public string mDescription;
    }

    public struct DebtorCommTrans
    {
        public DateTime mDate;
        public decimal mAmount;
        public bool mIsPaid;
        public DateTime mDatePaid;
        public string mDescription;
    }
}

namespace SHDClasses.Structs
{
    /// <summary>
    /// The debtor lists of one guest on one reservation.
    /// </summary>
    public struct ReservationAllocateDetails
    {
        public bool IsStatement;
        public List<DebtorInvoice> DebtorInvoices;
        public List<DebtorTrans> DebtorPayments;
        public List<DebtorTrans> PaymentAllocations;
        public List<DebtorTrans> DebtorExpenses;
        public List<DebtorCommTrans> DebtorCommisionsPaid;
    }
}

namespace SBase
{
    /// <summary>
    /// What a debtor owes: invoices, payments and expenses, their allocations to invoices and the
    /// commissions earned. An account debtor has AccountID set and ReservationID -1.
    /// </summary>
    public class SdhDebtor
    {
        public int AccountID = -1;
        public int ReservationID = -1;
        public List<DebtorInvoice> DebtorInvoices;
        public List<DebtorTrans> DebtorPayments;
        public List<DebtorTrans> PaymentAllocations;
        public List<DebtorTrans> DebtorExpenses;
        public List<DebtorCommTrans> DebtorCommisionsPaid;

        public SdhDebtor()
        {
        }

        /// <summary>
        /// The account's items dated up to and including pEndDate.
        /// </summary>
        public SdhDebtor(int pAccountID, DateTime pEndDate)
        {
            AccountID = pAccountID;
            object[] lParams = { "@AccountID", pAccountID, "@End", pEndDate.Date.AddDays(1) };

            DebtorInvoices = LoadInvoices("AccountID=@AccountID AND InvoiceDate<@End", lParams);
            DebtorPayments = LoadTrans("AccountID=@AccountID AND PaymentTypeID>0 AND DateEffective<@End", lParams);
            DebtorExpenses = LoadTrans("AccountID=@AccountID AND ExpenseTypeID>0 AND DateEffective<@End", lParams);
            PaymentAllocations = LoadAllocations("T.AccountID=@AccountID AND A.AllocDate<@End", lParams);
            DebtorCommisionsPaid = Utils.ReadRows("SELECT TransDate,Amount,IsPaid,DatePaid,Description FROM SdCommissions " +
                "WHERE AccountID=@AccountID AND TransDate<@End ORDER BY TransDate,CommissionID", r => new DebtorCommTrans()
                {
                    mDate = Utils.SQLGetDate(r, 0),
                    mAmount = Utils.SQLGetDecimal(r, 1),
                    mIsPaid = Utils.SQLGetBoolean(r, 2),
                    mDatePaid = Utils.SQLGetDate(r, 3),
                    mDescription = Utils.SQLGetString(r, 4)
                }, lParams);
            SetBalances(DebtorInvoices, PaymentAllocations);
        }

        /// <summary>
        /// The items of one guest on one reservation: those not charged to an account, or those of
        /// pAccountID when it is given. A guest earns no commission.
        /// </summary>
        public static void LoadGuestDebtorDetailsForReservation(int pReservationID, int pContactID, int pAccountID, ref ReservationAllocateDetails pDetails)
        {
            string lAccount = pAccountID > 0 ? "AccountID=@AccountID" : "AccountID<=0";
            object[] lParams = { "@ReservationID", pReservationID, "@ContactID", pContactID, "@AccountID", pAccountID };
            string lWhere = "ReservationID=@ReservationID AND ContactID=@ContactID AND " + lAccount;

            pDetails.DebtorInvoices = LoadInvoices(lWhere, lParams);
            pDetails.DebtorPayments = LoadTrans(lWhere + " AND PaymentTypeID>0", lParams);
            pDetails.DebtorExpenses = LoadTrans(lWhere + " AND ExpenseTypeID>0", lParams);
            pDetails.PaymentAllocations = LoadAllocations("T.ReservationID=@ReservationID AND T.ContactID=@ContactID AND T." + lAccount, lParams);
            pDetails.DebtorCommisionsPaid = new List<DebtorCommTrans>();
            SetBalances(pDetails.DebtorInvoices, pDetails.PaymentAllocations);
        }

        private static List<DebtorInvoice> LoadInvoices(string pWhere, object[] pParams)
        {
            return Utils.ReadRows("SELECT InvoiceID,InvoiceDate,Total,Description,Voucher FROM SdInvoices WHERE " + pWhere + " ORDER BY InvoiceDate,InvoiceID", r => new DebtorInvoice()
            {
                mInvoiceID = Utils.SQLGetId(r, 0),
                mDate = Utils.SQLGetDate(r, 1),
                mTotal = Utils.SQLGetDecimal(r, 2),
                mDescription = Utils.SQLGetString(r, 3),
                mVoucher = Utils.SQLGetString(r, 4)
            }, pParams);
        }

        private static List<DebtorTrans> LoadTrans(string pWhere, object[] pParams)
        {
            return Utils.ReadRows("SELECT TransactionID,Amount,DateEffective,Description FROM SdTransactions WHERE " + pWhere + " ORDER BY DateEffective,TransactionID", r => new DebtorTrans()
            {
                mTransactionID = Utils.SQLGetId(r, 0),
                mInvoiceID = -1,
                mAmount = Utils.SQLGetDecimal(r, 1),
                mDate = Utils.SQLGetDate(r, 2),
                mDescription = Utils.SQLGetString(r, 3)
            }, pParams);
        }

        private static List<DebtorTrans> LoadAllocations(string pWhere, object[] pParams)
        {
            return Utils.ReadRows("SELECT A.TransactionID,A.InvoiceID,A.Amount,A.AllocDate,A.Description FROM SdAllocations AS A " +
                "INNER JOIN SdTransactions AS T ON A.TransactionID=T.TransactionID WHERE " + pWhere + " ORDER BY A.AllocDate,A.AllocationID", r => new DebtorTrans()
                {
                    mTransactionID = Utils.SQLGetId(r, 0),
                    mInvoiceID = Utils.SQLGetId(r, 1),
                    mAmount = Utils.SQLGetDecimal(r, 2),
                    mDate = Utils.SQLGetDate(r, 3),
                    mDescription = Utils.SQLGetString(r, 4)
                }, pParams);
        }

        /// <summary>
        /// An invoice's balance is its total plus its allocations (which carry the payment's sign).
        /// </summary>
        private static void SetBalances(List<DebtorInvoice> pInvoices, List<DebtorTrans> pAllocations)
        {
            for (int i = 0; i < pInvoices.Count; i++)
            {
                DebtorInvoice lInvoice = pInvoices[i];
                lInvoice.balance = lInvoice.mTotal;
                foreach (DebtorTrans lAlloc in pAllocations)
                {
                    if (lAlloc.mInvoiceID == lInvoice.mInvoiceID)
                        lInvoice.balance += lAlloc.mAmount;
                }
                pInvoices[i] = lInvoice;
            }
        }
    }
}
