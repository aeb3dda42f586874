/*
 * Maps rows of SdTransactions to SdhTransaction objects. Load reads one row, filtered by the
 * object's kind, while GetQuoteTransactions and GetResGroupTrans fetch lists through ReadList.
 * Every path selects the shared Columns list and copies the values with Fill by ordinal, so the
 * list and Fill must change together. sTransDispInfo is the row shape for document tables.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SBase
{
    /// <summary>
    /// One folio transaction: a sale (ProductID), a levy on a sale (LevyID, ParentTransactionID),
    /// a payment (PaymentTypeID, negative amount) or an expense (ExpenseTypeID).
    /// </summary>
    public class SdhTransaction
    {
        /// <summary>
        /// One row of a document's transaction table (see SdhTransactionLayout). A sale row also
        /// carries the totals of the levies raised on it; mTransacts holds the row's transaction.
        /// </summary>
        public struct sTransDispInfo
        {
            public int mProductID;
            public int mLevyID;
            public int mPackageID;
            public int mRateNameID;
            public int mPaymentTypeID;
            public int mExpenseTypeID;
            public DateTime mDateEffective;
            public string mDateEffectiveShort;
            public string mBankDateShort;
            public string mDescription;
            public int mQuantity;
            public decimal mUnitPrice;
            public decimal mTax;
            public decimal mAmount;
            public decimal mLevies;
            public decimal mLevyTaxes;
            /// <summary>
            /// Copying the struct copies only this list reference, so copies of one row share one
            /// list.
            /// </summary>
            public List<SdhTransaction> mTransacts;
        }

        /// <summary>
        /// Fill reads each value by its position here; QuoteID, at ordinal 2, is selected but has
        /// no field and is skipped.
        /// </summary>
        internal const string Columns = "TransactionID,ReservationID,QuoteID,InvoiceID,ContactID,AccountID,ProductID,LevyID,ParentTransactionID,PackageID,RateNameID," +
            "PaymentTypeID,ExpenseTypeID,DateEffective,BankDate,Description,Quantity,UnitPrice,Amount,Tax1";

        /// <summary>
        /// Set only by the constructor; it chooses Load's filter and is never read from the row.
        /// </summary>
        public Enums.TransactionTypes TransactionType;
        public int TransactionID = -1;
        public int ReservationID = -1;
        public int InvoiceID = -1;
        public int ContactID = -1;
        public int AccountID = -1;
        public int ProductID = -1;
        public int LevyID = -1;
        public int ParentTransactionID = -1;
        public int PackageID = -1;
        public int RateNameID = -1;
        public int PaymentTypeID = -1;
        public int ExpenseTypeID = -1;
        public DateTime DateEffective;
        public DateTime BankDate;
        public string Description = "";
        public int Quantity;
        public decimal UnitPrice;
        public decimal Amount;
        public decimal Tax1;

        public SdhTransaction(Enums.TransactionTypes pTransactionType)
        {
            TransactionType = pTransactionType;
        }

        /// <summary>
        /// Reads the transaction if it is of this object's type (an Income object loads payments
        /// only). False, with TransactionID -1, otherwise.
        /// </summary>
        public bool Load(int pTransactionID)
        {
            // Income matches payments, Expense matches expense rows, and any other type matches
            // sales and levies. Only this fixed text is concatenated; the ID goes in as a
            // parameter.
            string lTypeCondition = TransactionType == Enums.TransactionTypes.Income ? "PaymentTypeID>0"
                : TransactionType == Enums.TransactionTypes.Expense ? "ExpenseTypeID>0" : "(ProductID>0 OR LevyID>0)";
            // Reset first, so a missing or wrong-kind row returns false with TransactionID -1,
            // while the other fields keep their old values.
            TransactionID = -1;
            return Utils.ReadRow("SELECT " + Columns + " FROM SdTransactions WHERE TransactionID=@ID AND " + lTypeCondition, Fill, "@ID", pTransactionID);
        }

        public static List<SdhTransaction> GetQuoteTransactions(int pQuoteID)
        {
            // TransactionID breaks ties between rows with the same DateEffective, so the order is
            // repeatable.
            return ReadList("SELECT " + Columns + " FROM SdTransactions WHERE QuoteID=@ID ORDER BY DateEffective,TransactionID", "@ID", pQuoteID);
        }

        /// <summary>
        /// The transactions of every reservation in a group folio, or of one reservation.
        /// </summary>
        public static List<SdhTransaction> GetResGroupTrans(int pID, bool pIsGroupFolio)
        {
            // Both tables have a ReservationID column, so every column needs the T. alias. Replace
            // adds it after each comma, and the literal supplies it for the first column:
            // "TransactionID,ReservationID" becomes "T.TransactionID,T.ReservationID".
            if (pIsGroupFolio)
                return ReadList("SELECT T." + Columns.Replace(",", ",T.") + " FROM SdTransactions AS T INNER JOIN SdReservations AS R ON T.ReservationID=R.ReservationID " +
                    "WHERE R.GroupReservationFolio=@ID ORDER BY T.DateEffective,T.TransactionID", "@ID", pID);
            return ReadList("SELECT " + Columns + " FROM SdTransactions WHERE ReservationID=@ID ORDER BY DateEffective,TransactionID", "@ID", pID);
        }

        internal static List<SdhTransaction> ReadList(string pSQL, params object[] pParams)
        {
            return Utils.ReadRows(pSQL, r =>
            {
                // Every item is built as a Sale whatever its row holds, so callers tell payments,
                // levies and expenses apart by their ID fields.
                SdhTransaction lTrans = new SdhTransaction(Enums.TransactionTypes.Sale);
                lTrans.Fill(r);
                return lTrans;
            }, pParams);
        }

        private void Fill(SqlDataReader r)
        {
            // NULL ID columns come back as -1, matching the field defaults.
            TransactionID = Utils.SQLGetId(r, 0);
            ReservationID = Utils.SQLGetId(r, 1);
            InvoiceID = Utils.SQLGetId(r, 3);
            ContactID = Utils.SQLGetId(r, 4);
            AccountID = Utils.SQLGetId(r, 5);
            ProductID = Utils.SQLGetId(r, 6);
            LevyID = Utils.SQLGetId(r, 7);
            ParentTransactionID = Utils.SQLGetId(r, 8);
            PackageID = Utils.SQLGetId(r, 9);
            RateNameID = Utils.SQLGetId(r, 10);
            PaymentTypeID = Utils.SQLGetId(r, 11);
            ExpenseTypeID = Utils.SQLGetId(r, 12);
            DateEffective = Utils.SQLGetDate(r, 13);
            BankDate = Utils.SQLGetDate(r, 14);
            Description = Utils.SQLGetString(r, 15);
            Quantity = Utils.SQLGetInt(r, 16);
            UnitPrice = Utils.SQLGetDecimal(r, 17);
            Amount = Utils.SQLGetDecimal(r, 18);
            Tax1 = Utils.SQLGetDecimal(r, 19);
        }
    }
}
