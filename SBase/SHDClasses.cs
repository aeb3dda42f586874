using System;
using System.Collections.Generic;
using BaseClasses;
using BaseClasses.Structs;
using SBase;

namespace SHDClasses
{
    /// <summary>
    /// A quote as the quote screen hands it over; it is not read from the database.
    /// </summary>
    public class SdhQuote
    {
        public int QuoteID = -1;
        public int ContactID = -1;
        public int BookedByContactID = -1;
        public int OtherAccID = -1;
        public int RateNameID = -1;
        public int UserID = -1;
        public string GroupName = "";
        public string Remarks = "";
        public DateTime DateArrival;
        public DateTime DateDeparture;
        public List<QuoteProduct> AccProducts = new List<QuoteProduct>();
    }

    public class SdhInvoice
    {
        public List<SdhTransaction> Transactions;

        public SdhInvoice(int pInvoiceID)
        {
            Transactions = SdhTransaction.ReadList("SELECT " + SdhTransaction.Columns + " FROM SdTransactions WHERE InvoiceID=@ID ORDER BY DateEffective,TransactionID", "@ID", pInvoiceID);
        }
    }

    public static class SdhGroupReservation
    {
        public static List<SdhReservation> GetGroupResers(int pGroupReservationFolio)
        {
            List<int> lIDs = Utils.ReadRows("SELECT ReservationID FROM SdReservations WHERE GroupReservationFolio=@Folio ORDER BY ReservationID",
                r => Utils.SQLGetId(r, 0), "@Folio", pGroupReservationFolio);
            return lIDs.ConvertAll(id => new SdhReservation(id));
        }
    }

    /// <summary>
    /// Lays a folio's transactions out as document rows: one row per transaction, in the order
    /// given. With pAddLevies a sale's row also carries the amounts and taxes of the levies raised
    /// on it (mLevies, mLevyTaxes); the levies keep their own rows as well. The view, reservation
    /// and document type do not change the layout.
    /// </summary>
    public class SdhTransactionLayout
    {
        public List<SdhTransaction.sTransDispInfo> Transactions = new List<SdhTransaction.sTransDispInfo>();

        public SdhTransactionLayout(Enums.TransactionViewConsts pView, SdhReservation pRes, List<SdhTransaction> pTrans, Enums.HTMLDocType pHTMLDocType, bool pAddLevies)
        {
            if (pTrans == null)
                return;

            foreach (SdhTransaction lTrans in pTrans)
            {
                SdhTransaction.sTransDispInfo lRow = new SdhTransaction.sTransDispInfo();
                lRow.mProductID = lTrans.ProductID;
                lRow.mLevyID = lTrans.LevyID;
                lRow.mPackageID = lTrans.PackageID;
                lRow.mRateNameID = lTrans.RateNameID;
                lRow.mPaymentTypeID = lTrans.PaymentTypeID;
                lRow.mExpenseTypeID = lTrans.ExpenseTypeID;
                lRow.mDateEffective = lTrans.DateEffective;
                lRow.mDateEffectiveShort = lTrans.DateEffective.ToString("dd MMM yyyy");
                lRow.mBankDateShort = lTrans.BankDate == System.Data.SqlTypes.SqlDateTime.MinValue.Value ? "" : lTrans.BankDate.ToString("dd MMM yyyy");
                lRow.mDescription = lTrans.Description;
                lRow.mQuantity = lTrans.Quantity;
                lRow.mUnitPrice = lTrans.UnitPrice;
                lRow.mTax = lTrans.Tax1;
                lRow.mAmount = lTrans.Amount;
                lRow.mTransacts = new List<SdhTransaction>() { lTrans };

                if (pAddLevies && lTrans.ProductID > 0)
                {
                    foreach (SdhTransaction lLevy in pTrans)
                    {
                        if (lLevy.LevyID > 0 && lLevy.ParentTransactionID == lTrans.TransactionID)
                        {
                            lRow.mLevies += lLevy.Amount;
                            lRow.mLevyTaxes += lLevy.Tax1;
                        }
                    }
                }
                Transactions.Add(lRow);
            }
        }

        /// <summary>
        /// The transactions that belong to the invoice.
        /// </summary>
        public static List<SdhTransaction> FilterTransArrayFoInvoice(List<SdhTransaction> pTrans, int pReservationID, Enums.InvoiceType pInvoiceType, int pContactID, int pAccountID, int pInvoiceID)
        {
            return pTrans.FindAll(t => t.InvoiceID == pInvoiceID);
        }

        /// <summary>
        /// An account document lists the transactions charged to the account (to any account when
        /// none is given); a guest document those charged to no account.
        /// </summary>
        public static List<SdhTransaction> FilterTransArray(List<SdhTransaction> pTrans, int pReservationID, Enums.InvoiceType pInvoiceType, int pContactID, int pAccountID)
        {
            if (pInvoiceType == Enums.InvoiceType.Account)
                return pTrans.FindAll(t => pAccountID > 0 ? t.AccountID == pAccountID : t.AccountID > 0);
            return pTrans.FindAll(t => t.AccountID <= 0);
        }
    }

    /// <summary>
    /// The merge fields of the documents. Each name is written in a template as it stands, e.g.
    /// [GuestName], and is replaced by its value.
    /// </summary>
    public class VariableClass
    {
        public struct mergeStruct
        {
            public string nameString;
            public object valueObject;
        }

        private int mActiveUserID;

        public VariableClass(int pActiveUserID)
        {
            mActiveUserID = pActiveUserID;
        }

        /// <summary>
        /// Fields of a reservation (or quote) document. With pUseGroupPax the guest counts are those
        /// of the whole group. Null when there is neither a reservation nor a contact or account to
        /// fill from. pText1 and pText2 are not used by these documents.
        /// </summary>
        public List<mergeStruct> LoadVer6WordVariables(SdlContact pContact, SdlAccount pAccount, SdhReservation pRes, int pInvoiceID, List<SdhReservation> pGroupRes,
            List<SdhTransaction.sTransDispInfo> pTrans, Enums.HTMLDocType pHTMLDocType, string pText1, string pText2, bool pUseGroupPax)
        {
            if ((pRes == null || pRes.ReservationID <= 0) && !HasContact(pContact) && !HasAccount(pAccount))
                return null;

            List<mergeStruct> lList = LoadCommon(pContact, pAccount);
            if (pRes == null)
                pRes = new SdhReservation();

            List<SdhReservation> lPaxFrom = (pUseGroupPax && pGroupRes != null && pGroupRes.Count > 0) ? pGroupRes : new List<SdhReservation>() { pRes };
            int lAdults = 0, lChildren = 0;
            foreach (SdhReservation lRes in lPaxFrom)
            {
                lAdults += lRes.Adults;
                lChildren += lRes.Child1 + lRes.Child2 + lRes.Child3;
            }

            decimal lTotal = 0;
            if (pTrans != null)
            {
                foreach (SdhTransaction.sTransDispInfo lRow in pTrans)
                {
                    if (lRow.mProductID > 0 || lRow.mLevyID > 0)
                        lTotal += lRow.mAmount;
                }
            }

            Add(lList, "[ReservationID]", pRes.ReservationID > 0 ? pRes.ReservationID.ToString() : "");
            Add(lList, "[GroupName]", pRes.GroupName);
            Add(lList, "[ArrivalDate]", FormatDate(pRes.DateArrival));
            Add(lList, "[DepartureDate]", FormatDate(pRes.DateDeparture));
            Add(lList, "[Nights]", Math.Max(0, (pRes.DateDeparture.Date - pRes.DateArrival.Date).Days).ToString());
            Add(lList, "[Adults]", lAdults.ToString());
            Add(lList, "[Children]", lChildren.ToString());
            Add(lList, "[Remarks]", pRes.Remarks);
            Add(lList, "[DepositAmount]", pRes.DepositAmount.ToString("0.00"));
            Add(lList, "[DepositDate]", FormatDate(pRes.DepositDate));
            Add(lList, "[BalanceGuest]", pRes.BalanceGuest.ToString("0.00"));
            Add(lList, "[BalanceCompany]", pRes.BalanceCompany.ToString("0.00"));
            Add(lList, "[InvoiceNo]", pInvoiceID > 0 ? pInvoiceID.ToString() : "");
            Add(lList, "[Total]", lTotal.ToString("0.00"));
            return lList;
        }

        /// <summary>
        /// Fields of a payment receipt; null when the payment was not loaded.
        /// </summary>
        public List<mergeStruct> LoadPaymentReceiptVariables(SdhTransaction pTrans)
        {
            if (pTrans == null || pTrans.TransactionID <= 0)
                return null;

            List<mergeStruct> lList = LoadCommon(new SdlContact(pTrans.ContactID), null);
            Add(lList, "[ReceiptNo]", pTrans.TransactionID.ToString());
            Add(lList, "[ReservationID]", pTrans.ReservationID > 0 ? pTrans.ReservationID.ToString() : "");
            Add(lList, "[PaymentDate]", FormatDate(pTrans.DateEffective));
            Add(lList, "[PaymentAmount]", (-pTrans.Amount).ToString("0.00"));
            Add(lList, "[PaymentDescription]", pTrans.Description);
            return lList;
        }

        /// <summary>
        /// Fields of a statement: the ageing totals and whom it is for. Null without a contact or
        /// account.
        /// </summary>
        public List<mergeStruct> LoadStatementVariables(SdlContact pContact, SdlAccount pAccount, decimal pCurrentTotal, decimal pUnAllocated,
            decimal pDays30Total, decimal pDays60Total, decimal pDays90Total, decimal pBalance, SdhReservation pRes)
        {
            if (!HasContact(pContact) && !HasAccount(pAccount))
                return null;

            List<mergeStruct> lList = LoadCommon(pContact, pAccount);
            Add(lList, "[ReservationID]", (pRes != null && pRes.ReservationID > 0) ? pRes.ReservationID.ToString() : "");
            Add(lList, "[Current]", pCurrentTotal.ToString("0.00"));
            Add(lList, "[Days30]", pDays30Total.ToString("0.00"));
            Add(lList, "[Days60]", pDays60Total.ToString("0.00"));
            Add(lList, "[Days90]", pDays90Total.ToString("0.00"));
            Add(lList, "[Unallocated]", pUnAllocated.ToString("0.00"));
            Add(lList, "[Balance]", pBalance.ToString("0.00"));
            return lList;
        }

        /// <summary>
        /// Today's date, the venue, the active user, the contact and the account.
        /// </summary>
        private List<mergeStruct> LoadCommon(SdlContact pContact, SdlAccount pAccount)
        {
            List<mergeStruct> lList = new List<mergeStruct>();
            Add(lList, "[Date]", FormatDate(DateTime.Now));
            Add(lList, "[VenueName]", SdlCache.ActiveVenue == null ? "" : SdlCache.ActiveVenue.Name);
            Add(lList, "[UserName]", Convert.ToString(Utils.ReadValue("SELECT UserName FROM SdlUsers WHERE UserID=@ID", "@ID", mActiveUserID)));
            bool lHasContact = HasContact(pContact);
            Add(lList, "[GuestName]", lHasContact ? pContact.NameSurname : "");
            Add(lList, "[GuestFirstName]", lHasContact ? pContact.Name : "");
            Add(lList, "[GuestSurname]", lHasContact ? pContact.Surname : "");
            Add(lList, "[GuestEmail]", lHasContact ? pContact.Email : "");
            Add(lList, "[AccountName]", HasAccount(pAccount) ? pAccount.Name : "");
            return lList;
        }

        private static bool HasContact(SdlContact pContact)
        {
            return pContact != null && pContact.ContactID > 0;
        }

        private static bool HasAccount(SdlAccount pAccount)
        {
            return pAccount != null && pAccount.accountID > 0;
        }

        private static string FormatDate(DateTime pDate)
        {
            return (pDate == DateTime.MinValue || pDate == System.Data.SqlTypes.SqlDateTime.MinValue.Value) ? "" : pDate.ToString("dd MMMM yyyy");
        }

        private static void Add(List<mergeStruct> pList, string pName, object pValue)
        {
            pList.Add(new mergeStruct() { nameString = pName, valueObject = pValue });
        }
    }
}
