/*
 * Holds one row of the SdHTMLDocs template table: a name, an HTMLBody and an HTMLText, plus flags
 * that mark which document type the template serves. Load, Save, LoadHTMLDocs and GetHTMLDocID
 * move that row to and from SQL Server, and Save keeps each type flag on at most one row. The
 * Add*Variables methods gather merge values through VariableClass and replace placeholders in this
 * instance's HTMLText and HTMLBody in place, so each merge should run on a freshly loaded
 * template. The statement path shares the m* fields: AddStatementVariables sets the type, end date
 * and debtor, calcAgeing fills the totals, and filterWordArray hands them to the statement
 * bookmarks. ConvertToPDF renders the merged HTMLText, and the SaveToPDF overloads write it under
 * a report path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BaseClasses;
using BaseClasses.Structs;
using SBase;
using System.Data.SqlClient;
using SHDClasses;
using SHDClasses.Structs;
using SdlUtils.Structs;
using System.Web;
using System.Text;
using System.IO;
using Microsoft.Win32;
using OpenHtmlToPdf;
using SPMS2CRS.DataAccessLayer;
using System.Threading;
using System.Web.Services;

namespace SdlUtils
{
    public class HtmlDocument
    {
        /// <summary>
        /// Controls what the two mayNotShow overloads hide from calcAgeing: All hides nothing,
        /// Custom hides entries dated outside mStartDate..mEndDate, and Current hides future-dated
        /// entries and amounts that round to zero.
        /// </summary>
        public enum StatementType
        {
            All = 0,
            Custom = 1,
            Current = 2
        }

        // Statement Variables

        decimal mBalance = 0, mCurrentTotal = 0, mDays30Total = 0, mDays60Total = 0, mDays90Total = 0, mUnAllocated = 0;
        /// <summary>
        /// Source of the invoices, payments, expenses and allocations that calcAgeing reads;
        /// AddStatementVariables sets it, loaded either for an account or from a guest's
        /// reservation details.
        /// </summary>
        SdhDebtor mDebtor = null;
        /// <summary>
        /// Set only by AddStatementVariables; it bounds Custom statements in mayNotShow and is also
        /// written into the link data that filterWordArray and filterPaymentReceiptWordArray build,
        /// where it is default(DateTime) if no statement was merged.
        /// </summary>
        DateTime mEndDate;
        DateTime mStartDate;
        bool mEmail = false;
        StatementType mStatementType = StatementType.All;

        // Statement Variables End

        public int HTMLDocID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Receives the merged values with every newline turned into &lt;br /&gt;, plus the
        /// [Display] link; bookmarks are never applied to it.
        /// </summary>
        public string HTMLBody { get; set; }
        /// <summary>
        /// The full document text; it receives the merged values and bookmarks, and it is what
        /// ConvertToPDF renders.
        /// </summary>
        public string HTMLText { get; set; }
        public bool IsActive { get; set; }
        public bool WebOnly { get; set; }
        /// <summary>
        /// Type flags; GetHTMLDocID finds a template by one of these, and Save clears each flag
        /// that is set here from every other row.
        /// </summary>
        public bool Invoice { get; set; }
        public bool Proforma { get; set; }
        public bool Deposit { get; set; }
        public bool Quote { get; set; }
        public bool Waitlist { get; set; }
        public bool AutomateDepositInvoice { get; set; }
        public bool GuestStatement { get; set; }
        public bool CompanyStatement { get; set; }
        public bool PaymentReceipt { get; set; }

        /// <summary>
        /// Creates an empty, unsaved template with IsActive on and every type flag off.
        /// </summary>
        public HtmlDocument()
        {
            this.Initialise();
        }

        /// <summary>
        /// Loads the row when the ID is positive; if no such row exists, Load leaves HTMLDocID at
        /// -1 and the defaults from Initialise stay.
        /// </summary>
        public HtmlDocument(int pHTMLDocID)
        {
            this.Initialise();
            if (pHTMLDocID > 0)
                this.Load(pHTMLDocID);
        }

        /// <summary>
        /// Also called by Load's constructor path first, so fields missing from a failed load keep
        /// these defaults.
        /// </summary>
        public void Initialise()
        {
            this.HTMLDocID = -1;
            this.Name = "";
            this.HTMLBody = "";
            this.HTMLText = "";
            this.IsActive = true;
            this.Invoice = false;
            this.Proforma = false;
            this.Deposit = false;
            this.Quote = false;
            this.Waitlist = false;
            this.WebOnly = false;
            this.AutomateDepositInvoice = false;
            this.GuestStatement = false;
            this.CompanyStatement = false;
            this.PaymentReceipt = false;
        }

        /// <summary>
        /// Maps the environment to the document viewer base address; Live and any value not listed
        /// get the same default. Both the chosen address and the environment name are written to
        /// the debug log in finally, whatever the outcome.
        /// </summary>
        public static string GetDocumentViewerURL(Enums.Environment pEnvironment)
        {
            string lReturn = "https://services.docviewer.example/WebDocs";

            try
            {
                switch (pEnvironment)
                {
                    case Enums.Environment.Local: { lReturn = "http://localhost:4300"; break; }
                    case Enums.Environment.Demo: { lReturn = "https://internal.docviewer.example/WebDocsDemo"; break; }
                    case Enums.Environment.Debug: { lReturn = "https://internal.docviewer.example/WebDocsDebug"; break; }
                    case Enums.Environment.Live: { lReturn = "https://services.docviewer.example/WebDocs"; break; }
                    default: { lReturn = "https://services.docviewer.example/WebDocs"; break; }
                }
            }
            catch { }
            finally
            {
                Utils.WriteLog(lReturn, Utils.LogType.Debug);
                Utils.WriteLog(pEnvironment.ToString(), Utils.LogType.Debug);
            }

            return lReturn;
        }


        /// <summary>
        /// Returns the ID of a template flagged for the given document type, or -1 when none is
        /// flagged. Paired types share a flag (both pro forma kinds use Proforma, Quotation and
        /// QuickQuote use Quote), and any type not listed falls back to Proforma. With no ORDER BY,
        /// the database picks the row if several carry the flag; Save's clearing step normally
        /// leaves one.
        /// </summary>
        public static int GetHTMLDocID(Enums.HTMLDocType pHTMLDocType)
        {
            int lReturn = -1;
            string lCommandStr;
            SqlDataReader lDataReader;
            SqlConnection lConn = Utils.newConnection();
            try
            {
                lCommandStr = "SELECT TOP 1 HTMLDocID FROM SdHTMLDocs";
                switch (pHTMLDocType)
                {
                    case Enums.HTMLDocType.ProFormaInvoice:
                    case Enums.HTMLDocType.CasualProFormaInvoice:
                        { lCommandStr = lCommandStr + " WHERE Proforma=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.TaxInvoice:
                    case Enums.HTMLDocType.CasualTaxInvoice:
                        { lCommandStr = lCommandStr + " WHERE Invoice=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.DepositInvoice:
                        { lCommandStr = lCommandStr + " WHERE Deposit=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.Quotation:
                    case Enums.HTMLDocType.QuickQuote:
                        { lCommandStr = lCommandStr + " WHERE Quote=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.Waitlist:
                        { lCommandStr = lCommandStr + " WHERE Waitlist=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.AutomateDepositInvoice:
                        { lCommandStr = lCommandStr + " WHERE AutomateDepositInvoice=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.GuestStatement:
                        { lCommandStr = lCommandStr + " WHERE GuestStatement=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.CompanyStatement:
                        { lCommandStr = lCommandStr + " WHERE CompanyStatement=" + (Utils.SQLBoolean(true)); break; }
                    case Enums.HTMLDocType.PaymentReceipt:
                        { lCommandStr = lCommandStr + " WHERE PaymentReceipt=" + (Utils.SQLBoolean(true)); break; }
                    default:
                        { lCommandStr = lCommandStr + " WHERE Proforma=" + (Utils.SQLBoolean(true)); break; }
                }

                // The connection is opened only after the query text is complete, so an error
                // while building it never leaves an open connection.
                lConn.Open();
                SqlCommand lCommand = new SqlCommand(lCommandStr, lConn);
                lDataReader = lCommand.ExecuteReader();
                if (lDataReader.Read())
                {
                    lReturn = lDataReader.GetInt32(0);
                }

                lDataReader.Close();
                lConn.Close();
            }
            catch (Exception ex)
            {
                // Closes the connection before rethrowing, so the caller sees the database error
                // as the inner exception of this wrapper.
                lConn.Close();
                throw new Exception("Error loading HTMLDocID", ex);
            }

            return lReturn;
        }

        #region Load
        /// <summary>
        /// Fills this instance from the row with the given ID and returns true only when a row was
        /// found. A non-positive ID returns false without querying. HTMLDocID is reset to -1 first,
        /// so a missing row leaves the instance marked unsaved while its other fields keep their
        /// earlier values.
        /// </summary>
        public bool Load(int pHTMLDocID)
        {
            bool lReturn = false;
            string lCommandStr;
            SqlDataReader lDataReader;
            SqlConnection lConn = Utils.newConnection();

            if (pHTMLDocID <= 0)
                return false;

            this.HTMLDocID = -1;
            try
            {
                // The reader indexes below follow this column order, with WebOnly at 10;
                // LoadHTMLDocs uses a different order, so the two must be kept in step separately.
                lCommandStr = "SELECT HTMLDocID,Name,HTMLBody,HTMLText,IsActive,Invoice,Proforma,Deposit,Quote,Waitlist,WebOnly,AutomateDepositInvoice,GuestStatement,CompanyStatement,PaymentReceipt " +
                                "FROM SdHTMLDocs " +
                                "WHERE HTMLDocID=" + pHTMLDocID.ToString();

                lConn.Open();
                SqlCommand lCommand = new SqlCommand(lCommandStr, lConn);
                lDataReader = lCommand.ExecuteReader();
                if (lDataReader.Read())
                {
                    lReturn = true;
                    HTMLDocID = lDataReader.GetInt32(0);
                    // Text columns go through SQLGetString, while the flag columns use GetBoolean,
                    // which throws on a NULL value, so those columns must hold a value.
                    Name = Utils.SQLGetString(lDataReader, 1);
                    HTMLBody = Utils.SQLGetString(lDataReader, 2);
                    HTMLText = Utils.SQLGetString(lDataReader, 3);
                    IsActive = lDataReader.GetBoolean(4);
                    Invoice = lDataReader.GetBoolean(5);
                    Proforma = lDataReader.GetBoolean(6);
                    Deposit = lDataReader.GetBoolean(7);
                    Quote = lDataReader.GetBoolean(8);
                    Waitlist = lDataReader.GetBoolean(9);
                    WebOnly = lDataReader.GetBoolean(10);
                    AutomateDepositInvoice = lDataReader.GetBoolean(11);
                    GuestStatement = lDataReader.GetBoolean(12);
                    CompanyStatement = lDataReader.GetBoolean(13);
                    PaymentReceipt = lDataReader.GetBoolean(14);
                }

                lDataReader.Close();
                lConn.Close();
            }
            catch (Exception ex)
            {
                lConn.Close();
                throw new Exception("Error loading HTMLDoc", ex);
            }

            return lReturn;
        }


        #endregion
        #region Save
        /// <summary>
        /// Inserts a new row when HTMLDocID is zero or less, taking the next value from SdlSequence
        /// first, or else updates the existing row; returns true when exactly one row was affected.
        /// It then clears, on every other row, each type flag that is set on this one, so this
        /// template becomes the one GetHTMLDocID finds for those types.
        /// </summary>
        public bool Save()
        {
            string lCommandStr;
            SqlConnection lConn = Utils.newConnection();

            bool lReturn = false;
            try
            {
                if (HTMLDocID <= 0)
                {
                    this.HTMLDocID = SdlSequence.GetNextValue("SdHTMLDocs");
                    lCommandStr = "INSERT INTO SdHTMLDocs (HTMLDocID,Name,HTMLBody,HTMLText,IsActive,Invoice,Proforma,Deposit,Quote,Waitlist,WebOnly,AutomateDepositInvoice,GuestStatement,CompanyStatement,PaymentReceipt)  " +
                                "VALUES (" + Utils.SQLSetIdStr(HTMLDocID) + "," + Tables.SQLString("SdHTMLDocs", "Name", Name, false) + "," + Tables.SQLString("SdHTMLDocs", "HTMLBody", HTMLBody, true) + 
                                "," + Tables.SQLString("SdHTMLDocs", "HTMLText", HTMLText, false) + 
                                "," + Utils.SQLBoolean(IsActive) + "," + Utils.SQLBoolean(Invoice) + "," + Utils.SQLBoolean(Proforma) + "," + Utils.SQLBoolean(Deposit) + 
                                "," + Utils.SQLBoolean(Quote) + "," + Utils.SQLBoolean(Waitlist) + "," + Utils.SQLBoolean(WebOnly)  + "," + Utils.SQLBoolean(AutomateDepositInvoice) + 
                                "," + Utils.SQLBoolean(GuestStatement) + "," + Utils.SQLBoolean(CompanyStatement) + "," + Utils.SQLBoolean(PaymentReceipt) + ")";
                }
                else
                {
                    lCommandStr = "UPDATE SdHTMLDocs SET Name=" + Tables.SQLString("SdHTMLDocs", "Name", Name, false) + 
                                  ",HTMLText=" + Tables.SQLString("SdHTMLDocs", "HTMLText", HTMLText, false) + 
                                  ",HTMLBody=" + Tables.SQLString("SdHTMLDocs", "HTMLBody", HTMLBody, true) + ",IsActive=" + Utils.SQLBoolean(IsActive) + 
                                  ",Invoice=" + Utils.SQLBoolean(Invoice) + ",Proforma=" + Utils.SQLBoolean(Proforma) + ",Deposit=" + Utils.SQLBoolean(Deposit) + 
                                  ",Quote=" + Utils.SQLBoolean(Quote) + ",Waitlist=" + Utils.SQLBoolean(Waitlist) + ",WebOnly=" + Utils.SQLBoolean(WebOnly) + 
                                  ",AutomateDepositInvoice=" + Utils.SQLBoolean(AutomateDepositInvoice) + 
                                  ",GuestStatement=" + Utils.SQLBoolean(GuestStatement) +
                                  ",CompanyStatement=" + Utils.SQLBoolean(CompanyStatement) +
                                  ",PaymentReceipt=" + Utils.SQLBoolean(PaymentReceipt) + 
                                  " WHERE HTMLDocID=" + HTMLDocID.ToString();
                }

                lConn.Open();
                // ExecuteNonQuery returns the affected row count; an UPDATE for an ID that no
                // longer exists gives 0, so Save returns false but still runs the clearing step.
                lReturn = (new SqlCommand(lCommandStr, lConn).ExecuteNonQuery() == 1);

                // Assigning HTMLDocID to itself changes nothing but gives a valid SET clause, so
                // each flag below can be appended with a leading comma; if no flag is set, the
                // statement runs without effect.
                lCommandStr = "UPDATE SdHTMLDocs SET HTMLDocID=HTMLDocID";

                if(Invoice)
                    lCommandStr = lCommandStr + ",Invoice = " + Utils.SQLBoolean(false);

                if(Proforma)
                    lCommandStr = lCommandStr + ",Proforma = " + Utils.SQLBoolean(false);

                if(Deposit)
                    lCommandStr = lCommandStr + ",Deposit = " + Utils.SQLBoolean(false);

                if(Quote)
                    lCommandStr = lCommandStr + ",Quote = " + Utils.SQLBoolean(false);

                if(Waitlist)
                    lCommandStr = lCommandStr + ",Waitlist = " + Utils.SQLBoolean(false);

                if(AutomateDepositInvoice)
                    lCommandStr = lCommandStr + ",AutomateDepositInvoice = " + Utils.SQLBoolean(false);

                if(GuestStatement)
                    lCommandStr = lCommandStr + ",GuestStatement = " + Utils.SQLBoolean(false);

                if(CompanyStatement)
                    lCommandStr = lCommandStr + ",CompanyStatement = " + Utils.SQLBoolean(false);

                if(PaymentReceipt)
                    lCommandStr = lCommandStr + ",PaymentReceipt = " + Utils.SQLBoolean(false);
                // For doc 7 with Invoice and Quote set, this yields UPDATE SdHTMLDocs SET
                // HTMLDocID=HTMLDocID,Invoice = f,Quote = f WHERE HTMLDocID<>7, where f is
                // SQLBoolean(false). IsActive and WebOnly are never cleared on other rows.
                lCommandStr = lCommandStr + " WHERE HTMLDocID<>" + HTMLDocID.ToString();

                // Both statements run on one open connection with no transaction, so if this one
                // throws, the insert or update above is already applied when the wrapped error
                // reaches the caller.
                new SqlCommand(lCommandStr, lConn).ExecuteNonQuery();

                lConn.Close();
            }
            catch (Exception ex)
            {
                lConn.Close();
                throw new Exception("Error saving HTMLDoc", ex);
            }

            return lReturn;
        }

        /// <summary>
        /// Merges a quote's data into the template. It needs a positive contact ID and returns with
        /// the template unchanged otherwise. It builds one SdhReservation per quote product, totals
        /// the quote's transactions, loads merge values and bookmarks, and adds the [Display] link.
        /// Any exception is only logged, so the caller may receive a partly merged template with no
        /// error.
        /// </summary>
        public void AddQuoteVariables(int pHTMLDocID, int pContactID, int pAccountID, int pInvoiceID, int pActiveUserID, Enums.HTMLDocType pHTMLDocType, Enums.InvoiceType pInvoiceType, Boolean pUseGroupPax, Boolean pEmail, SdhQuote pQuote, string pRequestURL = "")
        {
            try
            {
                SdlContact lSdlContact = null;
                int lConfResID = -1;

                if (pContactID > 0)
                    lSdlContact = new SdlContact(pContactID);

                if (lSdlContact == null)
                {
                    return;
                }

                SdhReservation lres = new SdhReservation();

                SdlAccount lSdlAccount = null;
                List<SdhTransaction.sTransDispInfo> lTransInfos = null;
                List<SdhReservation> lResArray = new List<SdhReservation>();
                List<VariableClass.mergeStruct> lWordArray = new List<VariableClass.mergeStruct>();

                // pQuote and its AccProducts list are read without a null check.
                int lProductCount = pQuote.AccProducts.Count;

                #region create preload reservation list
                // Every product yields a reservation carrying the quote header fields; only
                // accommodation products also get product, guest counts, times and the quote ID as
                // ReservationID.
                for (int i = 0; i < lProductCount; i++)
                {
                    lres = new SdhReservation();

                    lres.GroupName = pQuote.GroupName;                                  // Group Name
                    lres.ContactID = pQuote.ContactID;                                  // ContactID
                    lres.BookedByContactID = pQuote.BookedByContactID;                  // Booked By ContactID
                    lres.AgentAsked = true;                                             // Do not load from main contact
                    lres.OtherAccID = pQuote.OtherAccID;                                // AccountID
                    lres.AgentID = pQuote.OtherAccID;                                   // Debtor Account ID
                    lres.RateNameID = pQuote.RateNameID;                                // RateNameID
                    lres.UserID = pQuote.UserID;                                        // UserID
                    lres.Remarks = pQuote.Remarks;                                      // Remarks
                    lres.DateArrival = pQuote.DateArrival;                              // Arrival Date
                    lres.DateDeparture = pQuote.DateDeparture;                          // Departure Date

                    if (SdlCache.IsAccommodation(pQuote.AccProducts[i].ProductID))
                    {
                        // A quote that arrives and departs on the same calendar day is turned into
                        // one night: the departure becomes arrival plus one day, keeping the
                        // arrival's time of day.
                        if (pQuote.DateArrival.Date == pQuote.DateDeparture.Date)
                        {
                            lres.DateArrival = pQuote.DateArrival;                      // Arrival Date
                            lres.DateDeparture = pQuote.DateArrival.AddDays(1);         // Departure Date
                        }

                        lres.IsConference = false;                                          // IsConference
                        lres.IsConfRoom = false;                                            // IsConfRoom
                        lres.ProductID = pQuote.AccProducts[i].ProductID;                   // ProductID
                        lres.Adults = pQuote.AccProducts[i].Adults;                         // Adults
                        lres.Child1 = pQuote.AccProducts[i].Child1;                         // Child1
                        lres.Child2 = pQuote.AccProducts[i].Child2;                         // Child2
                        lres.Child3 = pQuote.AccProducts[i].Child3;                         // Child3
                        lres.GroupName = pQuote.GroupName;                                  // Group Name
                        lres.StartTime = SdlCache.ActiveVenue.TimeArrive;                   // Start Time / Arrival Time
                        lres.EndTime = SdlCache.ActiveVenue.TimeDepart;                     // End Time / Departure Time
                        lres.ConfResID = lConfResID;                                        // Conference/Resource ID
                        lres.ReservationID = pQuote.QuoteID;                                // ReservationID
                        lres.GroupReservationFolio = -1;                                    // Group Reservation Folio
                    }

                    lResArray.Add(lres);
                }
                #endregion
                #region Get Transaction Balances
                // After the loop, lres is the last reservation built, or a fresh empty one when
                // the quote has no products; that single reservation carries the balances and
                // drives the layout, variables, bookmarks and link below.
                lres.BalanceCompany = 0;
                lres.BalanceGuest = 0;

                if (pAccountID > 0)
                    lSdlAccount = new SdlAccount(pAccountID);

                List<SdhTransaction> lTranArray = new List<SdhTransaction>();
                lTranArray = SdhTransaction.GetQuoteTransactions(pQuote.QuoteID);

                if (lTranArray != null)
                {
                    foreach (var item in lTranArray)
                    {
                        // A transaction with a positive AccountID counts toward the company
                        // balance; all others count toward the guest balance.
                        if (item.AccountID > 0)
                            lres.BalanceCompany = lres.BalanceCompany + item.Amount;
                        else
                            lres.BalanceGuest = lres.BalanceGuest + item.Amount;
                    }
                }
                #endregion

                // The layout is always built as a tax invoice here, whatever pHTMLDocType is; the
                // requested type is only passed on to the variable and bookmark loaders.
                SdhTransactionLayout lTransLayout = new SdhTransactionLayout(Enums.TransactionViewConsts.Invoice, lres, lTranArray, Enums.HTMLDocType.TaxInvoice, true);
                lTransInfos = lTransLayout.Transactions;
                lWordArray = new VariableClass(pActiveUserID).LoadVer6WordVariables(lSdlContact, lSdlAccount, lres, pInvoiceID, lResArray, lTransInfos, pHTMLDocType, "", "", pUseGroupPax);

                if (lWordArray == null)
                {
                    return;
                }

                #region HTMLText and HTMLBody Merge fields
                // Placeholders whose value is null are skipped and stay in the text as written.
                // The newline replacement runs on the whole HTMLBody after each substitution, so
                // newlines already in the template also become <br />.
                for (int i = 0; i < lWordArray.Count; i++)
                {
                    if (lWordArray[i].valueObject != null)
                    {
                        HTMLText = HTMLText.Replace(lWordArray[i].nameString.Trim(), lWordArray[i].valueObject.ToString().Trim());

                        //Add to HTMLBody the merge value and add a break to each replace
                        HTMLBody = HTMLBody.Replace(lWordArray[i].nameString.Trim(), lWordArray[i].valueObject.ToString().Trim()).Replace("\n", "<br />");
                    }
                }

                //Get Bookmarks
                HTMLText = new BookmarkClass().DoBookmarks(HTMLText, pHTMLDocType, lres, lTransInfos, pAccountID, pContactID);
                #endregion

                // Pipe-separated link data: doc ID, reservation ID, quote ID, contact, account,
                // invoice, document type name, invoice type name and the group-pax flag. The
                // reservation ID equals the quote ID only when the last product was accommodation.
                string lData = pHTMLDocID.ToString() + "|" + lres.ReservationID.ToString()+ "|" + pQuote.QuoteID.ToString() + "|" + pContactID.ToString() + "|" + pAccountID.ToString() + "|" + pInvoiceID.ToString() + "|" + pHTMLDocType.ToString() + "|" + pInvoiceType.ToString() + "|" + pUseGroupPax.ToString();

                // Unlike filterWordArray, this link's fields run in a different order with the
                // quote ID third.
                string lRequestURL = pRequestURL + "/datatables?pData=" + HttpUtility.UrlEncode(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lData))) + "&pVenueID=" + lres.VenueID.ToString();

                // Only HTMLBody receives the link; a [Display] token in HTMLText is left as it is.
                HTMLBody = HTMLBody.Replace("[Display]", "<a target='_blank' href='" + lRequestURL + "'>Click here</a>");
            }
            catch (Exception ex)
            {
                // The error is only logged here, unlike AddVariables, which wraps and rethrows.
                SBase.Utils.WriteLog(ex, SBase.Utils.LogType.Error);
            }
        }


        /// <summary>
        /// Merges a reservation or invoice into the template. It picks the transactions, filters
        /// them for the invoice type, turns them into display rows through SdhTransactionLayout,
        /// loads merge values, and lets filterWordArray apply them, bookmarks and the link. Errors
        /// are wrapped and rethrown, and the finally block logs HTMLBody and the link in every
        /// case.
        /// </summary>
        public void AddVariables(int pHTMLDocID, int pReservationID, int pContactID, int pAccountID, int pInvoiceID, int pActiveUserID, Enums.HTMLDocType pHTMLDocType, Enums.InvoiceType pInvoiceType, Boolean pUseGroupPax, Boolean pEmail, string pRequestURL = "")
        {
            string lLog = "";

            try
            {
                SdlContact lSdlContact = null;
                SdlAccount lSdlAccount = null;
                List<SdhReservation> lResArray = null;
                List<VariableClass.mergeStruct> lWordArray = new List<VariableClass.mergeStruct>();

                List<SdhTransaction> lTranArray = new List<SdhTransaction>();

                SdhReservation lres = new SdhReservation(pReservationID);

                // Deposit documents are always addressed to the reservation's agent account,
                // replacing whatever account the caller passed.
                if (pHTMLDocType == Enums.HTMLDocType.AutomateDepositInvoice || pHTMLDocType == Enums.HTMLDocType.DepositInvoice)
                {
                    pAccountID = lres.AgentID;
                }

                if (pContactID > 0)
                    lSdlContact = new SdlContact(pContactID);

                if (pAccountID > 0)
                    lSdlAccount = new SdlAccount(pAccountID);

                // Without an invoice, transactions come from the group folio when the reservation
                // belongs to one, otherwise from the reservation itself; with neither, the list
                // stays empty. With an invoice, the invoice's own transactions are used.
                if (pInvoiceID <= 0)
                {
                    if (lres.GroupReservationFolio > 0 || pReservationID > 0)
                    {
                        if (lres.GroupReservationFolio > 0)
                            lTranArray = SdhTransaction.GetResGroupTrans(lres.GroupReservationFolio, true);
                        else
                            lTranArray = SdhTransaction.GetResGroupTrans(pReservationID, false);
                    }
                }
                else
                {
                    if (pInvoiceID > 0)
                    {
                        SdhInvoice loInv = new SdhInvoice(pInvoiceID);
                        lTranArray = loInv.Transactions;
                    }
                }

                // A null result from either loader becomes an empty list, so the filters and the
                // layout always receive a list.
                if (lTranArray == null)
                    lTranArray = new List<SdhTransaction>();

                // Invoice documents are filtered by invoice; pro forma deposits skip filtering and
                // keep every transaction found above; all other cases use the general filter.
                if (pInvoiceID > 0)
                {
                    lTranArray = SdhTransactionLayout.FilterTransArrayFoInvoice(lTranArray, pReservationID, pInvoiceType, pContactID, pAccountID, pInvoiceID);
                }
                else if (pInvoiceType != Enums.InvoiceType.PFDeposit && pInvoiceType != Enums.InvoiceType.PFDepositAcc)
                {
                    lTranArray = SdhTransactionLayout.FilterTransArray(lTranArray, pReservationID, pInvoiceType, pContactID, pAccountID);
                }

                SdhTransactionLayout lTransLayout = new SdhTransactionLayout(Enums.TransactionViewConsts.Invoice, lres, lTranArray, pHTMLDocType, true);
                List<SdhTransaction.sTransDispInfo> lTransInfos = lTransLayout.Transactions;

                #region variables preload
                // lResArray stays null for a reservation outside a group; LoadVer6WordVariables
                // receives it as is.
                if (lres.GroupReservationFolio > 0)
                    lResArray = SdhGroupReservation.GetGroupResers(lres.GroupReservationFolio);
                #endregion

                lWordArray = new VariableClass(pActiveUserID).LoadVer6WordVariables(lSdlContact, lSdlAccount, lres, pInvoiceID, lResArray, lTransInfos, pHTMLDocType, "", "", pUseGroupPax);

                if (lWordArray == null)
                {
                    return;
                }

                #region HTMLText and HTMLBody Merge fields
                // The returned link is kept only so the finally block can log it.
                lLog = filterWordArray(lWordArray, pHTMLDocType, lres, lTransInfos, pAccountID, pContactID, pHTMLDocID, pInvoiceID, pInvoiceType, pUseGroupPax, pRequestURL);
                #endregion

                return;
            }
            catch (Exception ex)
            {
                throw new Exception("Error generating document", ex);
            }
            finally
            {
                // Runs on success, on the early return and on failure, so the debug log always
                // records the body as it stands.
                SBase.Utils.WriteLog(HTMLBody, SBase.Utils.LogType.Debug);
                SBase.Utils.WriteLog(lLog, SBase.Utils.LogType.Debug);
            }
        }

        /// <summary>
        /// Shared final step for the reservation and statement merges: replaces each non-null
        /// placeholder in HTMLText and HTMLBody, applies statement or ordinary bookmarks to
        /// HTMLText, then replaces [Display] in HTMLBody with a link and returns that link.
        /// Statement bookmarks read mBalance, mUnAllocated, mDebtor, mStartDate, mEndDate and
        /// mStatementType, so those must be set before a statement call. A null transaction list
        /// becomes an empty one.
        /// </summary>
        private string filterWordArray(List<VariableClass.mergeStruct> pWordArray, Enums.HTMLDocType pHTMLDocType, SdhReservation pRes, List<SdhTransaction.sTransDispInfo> pTrans,
            int pAccountID, int pContactID, int pHTMLDocID, int pInvoiceID, Enums.InvoiceType pInvoiceType, Boolean pUseGroupPax, string pRequestURL)
        {
            string lLog = "";
            for (int i = 0; i < pWordArray.Count; i++)
            {
                if (pWordArray[i].valueObject != null)
                {
                    HTMLText = HTMLText.Replace(pWordArray[i].nameString.Trim(), pWordArray[i].valueObject.ToString().Trim());

                    //Add to HTMLBody the merge value and add a break to each replace
                    HTMLBody = HTMLBody.Replace(pWordArray[i].nameString.Trim(), pWordArray[i].valueObject.ToString().Trim()).Replace("\n", "<br />");
                }
            }

            //Get Bookmarks
            if (pHTMLDocType == Enums.HTMLDocType.GuestStatement || pHTMLDocType == Enums.HTMLDocType.CompanyStatement)
                HTMLText = new BookmarkClass().DoStatementBookmarks(HTMLText, pHTMLDocType, pTrans == null ? new List<SdhTransaction.sTransDispInfo>() : pTrans, mBalance, mUnAllocated, mDebtor, mStartDate, mEndDate, mStatementType);
            else
                HTMLText = new BookmarkClass().DoBookmarks(HTMLText, pHTMLDocType, pRes, pTrans == null ? new List<SdhTransaction.sTransDispInfo>() : pTrans, pAccountID, pContactID);

            // Eleven pipe-separated fields; the ninth is a transaction ID, fixed at -1 here, and
            // filterPaymentReceiptWordArray uses the same layout with the real ID. The end date is
            // formatted with the current culture.
            string lData = pHTMLDocID.ToString() + "|" + pRes.ReservationID.ToString() + "|" + pContactID.ToString() + "|" + pAccountID.ToString() +
                "|" + pInvoiceID.ToString() + "|" + pHTMLDocType.ToString() + "|" + pInvoiceType.ToString() + "|" + pUseGroupPax.ToString() +
                "|" + (-1).ToString() + "|" + mStatementType.ToString() + "|" + mEndDate.ToString();

            // The data is UTF-8 encoded, Base64 encoded and then URL-encoded, because Base64
            // output can contain +, / and =, which carry meaning in a query string.
            lLog = pRequestURL + "/datatables?pVenueID=" + pRes.VenueID.ToString() + "&pData=" + HttpUtility.UrlEncode(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lData)));

            HTMLBody = HTMLBody.Replace("[Display]", "<a target='_blank' href='" + lLog + "'>Click here</a>");

            return lLog;
        }

        /// <summary>
        /// Same placeholder replacement and link as filterWordArray, but with no bookmarks, and
        /// with the receipt's transaction ID in the ninth link field.
        /// </summary>
        private string filterPaymentReceiptWordArray(List<VariableClass.mergeStruct> pWordArray, Enums.HTMLDocType pHTMLDocType, SdhReservation pRes, int pTranID,
            int pAccountID, int pContactID, int pHTMLDocID, int pInvoiceID, Enums.InvoiceType pInvoiceType, Boolean pUseGroupPax, string pRequestURL)
        {
            string lLog = "";
            for (int i = 0; i < pWordArray.Count; i++)
            {
                if (pWordArray[i].valueObject != null)
                {
                    HTMLText = HTMLText.Replace(pWordArray[i].nameString.Trim(), pWordArray[i].valueObject.ToString().Trim());

                    //Add to HTMLBody the merge value and add a break to each replace
                    HTMLBody = HTMLBody.Replace(pWordArray[i].nameString.Trim(), pWordArray[i].valueObject.ToString().Trim()).Replace("\n", "<br />");
                }
            }

            string lData = pHTMLDocID.ToString() + "|" + pRes.ReservationID.ToString() + "|" + pContactID.ToString() + "|" + pAccountID.ToString() +
                "|" + pInvoiceID.ToString() + "|" + pHTMLDocType.ToString() + "|" + pInvoiceType.ToString() + "|" + pUseGroupPax.ToString() +
                "|" + pTranID.ToString() + "|" + mStatementType.ToString() + "|" + mEndDate.ToString();

            lLog = pRequestURL + "/datatables?pVenueID=" + pRes.VenueID.ToString() + "&pData=" + HttpUtility.UrlEncode(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lData)));

            HTMLBody = HTMLBody.Replace("[Display]", "<a target='_blank' href='" + lLog + "'>Click here</a>");

            return lLog;
        }

        /// <summary>
        /// Builds a payment receipt: loads the income transaction by ID, the reservation that
        /// transaction points to, and the receipt merge values, then applies them. It has no try
        /// block, so load errors reach the caller unwrapped.
        /// </summary>
        public void AddPaymentVariables(int pHTMLDocID, int pReservationID, int pContactID, int pAccountID, int pInvoiceID, int pActiveUserID, Enums.HTMLDocType pHTMLDocType, Enums.InvoiceType pInvoiceType, Boolean pUseGroupPax, Boolean pEmail, string pRequestURL, int pTranID)
        {
            List<VariableClass.mergeStruct> lWordArray = new List<VariableClass.mergeStruct>();

            SdhTransaction trn = new SdhTransaction(Enums.TransactionTypes.Income);
            trn.Load(pTranID);
            SdhReservation res = new SdhReservation(trn.ReservationID);

            lWordArray = new VariableClass(pActiveUserID).LoadPaymentReceiptVariables(trn);

            if (lWordArray == null)
            {
                return;
            }

            filterPaymentReceiptWordArray(lWordArray, pHTMLDocType, res, pTranID, pAccountID, pContactID, pHTMLDocID, pInvoiceID, pInvoiceType, pUseGroupPax, pRequestURL);

        }

        /// <summary>
        /// Merges a statement. It stores the type and end date, then takes the account path when
        /// the account exists, or the guest path when only a contact is given; with neither,
        /// nothing is merged. Both paths set mDebtor, run calcAgeing, load the statement variables
        /// and call filterWordArray with an empty transaction list, so transaction rows come only
        /// from the statement bookmarks.
        /// </summary>
        public void AddStatementVariables(int pHTMLDocID, int pReservationID, int pContactID, int pAccountID, int pInvoiceID, int pActiveUserID,
            Enums.HTMLDocType pHTMLDocType, Enums.InvoiceType pInvoiceType, Boolean pUseGroupPax, Boolean pEmail, string pRequestURL, StatementType pStatementType, DateTime pEndDate)
        {
            SdlContact lSdlContact = null;
            SdlAccount lSdlAccount = null;
            List<VariableClass.mergeStruct> lWordArray = new List<VariableClass.mergeStruct>();
            List<SdhTransaction.sTransDispInfo> lTransInfos = new List<SdhTransaction.sTransDispInfo>();
            mStatementType = pStatementType;
            mEndDate = pEndDate;

            SdhReservation lRes = new SdhReservation(pReservationID);
            lSdlAccount = new SdlAccount(pAccountID);
            // The account is constructed even for a non-positive ID; the loaded accountID decides
            // which path runs.
            if (lSdlAccount.accountID > 0)
            {
                // A positive pContactID only enables the lookup; the contact actually used is the
                // reservation's payment contact, with the account's main contact as the fallback
                // when none is found.
                if (pContactID > 0)
                    lSdlContact = new SdlContact(lRes.PaymentContactID);

                // The account debtor is loaded up to the statement end date.
                mDebtor = new SdhDebtor(pAccountID, mEndDate); 

                if (lSdlContact == null || lSdlContact.ContactID <= 0)
                    lSdlContact = SdlAccount.GetMainContact(lSdlAccount.accountID);

                calcAgeing();

                lWordArray = new VariableClass(pActiveUserID).LoadStatementVariables(lSdlContact, lSdlAccount,
                    mCurrentTotal, mUnAllocated, mDays30Total, mDays60Total, mDays90Total, mBalance, lRes);

                if (lWordArray == null)
                {
                    return;
                }

                filterWordArray(lWordArray, pHTMLDocType, lRes, lTransInfos, pAccountID, pContactID, pHTMLDocID, pInvoiceID, pInvoiceType, pUseGroupPax, pRequestURL);
            }
            else if (pContactID > 0)
            {
                // The guest path copies invoices, payments, allocations, expenses and commissions
                // from the reservation's allocation details into a new debtor, so calcAgeing can
                // treat both paths alike.
                ReservationAllocateDetails lResAlDet = new ReservationAllocateDetails();

                lResAlDet.IsStatement = true;

                if (pContactID > 0)
                    lSdlContact = new SdlContact(pContactID);

                SdhDebtor.LoadGuestDebtorDetailsForReservation(pReservationID, pContactID, pAccountID, ref lResAlDet);
                mDebtor = new SdhDebtor();

                mDebtor.DebtorInvoices = lResAlDet.DebtorInvoices;
                mDebtor.DebtorPayments = lResAlDet.DebtorPayments;
                mDebtor.PaymentAllocations = lResAlDet.PaymentAllocations;
                mDebtor.DebtorExpenses = lResAlDet.DebtorExpenses;
                mDebtor.DebtorCommisionsPaid = lResAlDet.DebtorCommisionsPaid;

                calcAgeing();

                lWordArray = new VariableClass(pActiveUserID).LoadStatementVariables(lSdlContact, lSdlAccount,
                    mCurrentTotal, mUnAllocated, mDays30Total, mDays60Total, mDays90Total, mBalance, lRes);

                if (lWordArray == null)
                {
                    return;
                }

                filterWordArray(lWordArray, pHTMLDocType, lRes, lTransInfos, pAccountID, pContactID, pHTMLDocID, pInvoiceID, pInvoiceType, pUseGroupPax, pRequestURL);
            }
        }

        /// <summary>
        /// Fills the statement totals from mDebtor. Each shown invoice adds its balance to mBalance
        /// and, when it has a positive invoice ID, to one age bucket. Each shown payment or expense
        /// adds its unallocated part to both mBalance and mUnAllocated. Entries that mayNotShow
        /// rejects by amount or date are skipped entirely.
        /// </summary>
        private void calcAgeing()
        {
            mCurrentTotal = 0;
            mDays30Total = 0;
            mDays60Total = 0;
            mDays90Total = 0;
            mUnAllocated = 0;

            decimal lalloc = 0;

            if (mDebtor != null)
            {
                if (mDebtor.DebtorInvoices != null)
                {
                    for (int i = 0; i < mDebtor.DebtorInvoices.Count; i++)
                    {
                        DebtorInvoice inv = mDebtor.DebtorInvoices[i];

                        if (mayNotShow(inv.balance) || mayNotShow(inv.mDate))
                            continue;

                        mBalance = mBalance + inv.balance;
                        if (inv.mInvoiceID > 0)
                        {
                            // Buckets are calendar months back from now: at 15 March 10:00, an
                            // invoice dated 20 Feb is current, 10 Feb falls in 30 days, 10 Jan in
                            // 60 days, and 1 Dec in 90 days. An invoice dated after now matches no
                            // bucket but still counts in mBalance.
                            if (inv.mDate <= DateTime.Now && inv.mDate > DateTime.Now.AddMonths(-1))
                                mCurrentTotal = mCurrentTotal + inv.balance;
                            else if (inv.mDate <= DateTime.Now.AddMonths(-1) && inv.mDate > DateTime.Now.AddMonths(-2))
                                mDays30Total = mDays30Total + inv.balance;
                            else if (inv.mDate <= DateTime.Now.AddMonths(-2) && inv.mDate > DateTime.Now.AddMonths(-3))
                                mDays60Total = mDays60Total + inv.balance;
                            else if (inv.mDate <= DateTime.Now.AddMonths(-3))
                                mDays90Total = mDays90Total + inv.balance;
                        }
                    }
                }
                if (mDebtor.DebtorPayments != null)
                {
                    for (int i = 0; i < mDebtor.DebtorPayments.Count; i++)
                    {
                        DebtorTrans dPay = mDebtor.DebtorPayments[i];

                        if (mayNotShow(dPay.mAmount) || mayNotShow(dPay.mDate))
                            continue;

                        // Sums every allocation whose transaction ID matches this payment; a
                        // payment of 500 with allocations of 200 and 100 adds 200 to both totals.
                        lalloc = 0;
                        if (mDebtor.PaymentAllocations != null)
                        {
                            for (int ix = 0; ix < mDebtor.PaymentAllocations.Count; ix++)
                            {
                                if (mDebtor.PaymentAllocations[ix].mTransactionID == dPay.mTransactionID)
                                    lalloc = lalloc + mDebtor.PaymentAllocations[ix].mAmount;
                            }
                        }
                        mBalance = mBalance + (dPay.mAmount + (lalloc * (-1)));
                        mUnAllocated = mUnAllocated + (dPay.mAmount + (lalloc * (-1)));
                    }
                }
                // Expenses are matched against PaymentAllocations and totalled exactly as payments
                // are.
                if (mDebtor.DebtorExpenses != null)
                {
                    for (int i = 0; i < mDebtor.DebtorExpenses.Count; i++)
                    {
                        DebtorTrans dExpen = mDebtor.DebtorExpenses[i];

                        if (mayNotShow(dExpen.mAmount) || mayNotShow(dExpen.mDate))
                            continue;

                        lalloc = 0;
                        if (mDebtor.PaymentAllocations != null)
                        {
                            for (int ix = 0; ix < mDebtor.PaymentAllocations.Count; ix++)
                            {
                                if (mDebtor.PaymentAllocations[ix].mTransactionID == dExpen.mTransactionID)
                                    lalloc = lalloc + mDebtor.PaymentAllocations[ix].mAmount;
                            }
                        }
                        mBalance = mBalance + (dExpen.mAmount + (lalloc * (-1)));
                        mUnAllocated = mUnAllocated + (dExpen.mAmount + (lalloc * (-1)));
                    }
                }
            }
        }


        /// <summary>
        /// Custom compares date parts against both bounds, so entries on the start or end day show.
        /// Current compares the entry's midnight with the current time, so entries dated today
        /// still show. All never hides by date.
        /// </summary>
        private bool mayNotShow(DateTime pDate)
        {
            if (mStatementType == StatementType.Custom)
            {
                if (pDate.Date > mEndDate.Date || pDate.Date < mStartDate.Date)
                    return true;
            }
            if (mStatementType == StatementType.Current)
            {
                if (pDate.Date > DateTime.Now)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only Current hides by amount: 0.004 rounds to 0.00 and is hidden, while 0.006 rounds to
        /// 0.01 and shows.
        /// </summary>
        private bool mayNotShow(decimal pAmount)
        {
            if (mStatementType == StatementType.Current)
            {
                if (Math.Round(pAmount, 2) == 0)
                    return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Reads only HTMLText for a template without building an instance; returns an empty string
        /// for a non-positive ID, a missing row or a NULL value.
        /// </summary>
        public static string LoadHTMLDocText(int pHTMLDocID)
        {
            string lReturn = "";
            string lCommandStr;
            SqlDataReader lDataReader;
            SqlConnection lConn = Utils.newConnection();


            if (pHTMLDocID <= 0)
                return lReturn;

            try
            {
                lCommandStr = "SELECT HTMLText " +
                                "FROM SdHTMLDocs " +
                                "WHERE HTMLDocID=" + pHTMLDocID.ToString();

                lConn.Open();
                SqlCommand lCommand = new SqlCommand(lCommandStr, lConn);
                lDataReader = lCommand.ExecuteReader();
                if (lDataReader.Read() && !lDataReader.IsDBNull(0))
                {
                    lReturn = lDataReader.GetString(0);
                }

                lDataReader.Close();
                lConn.Close();
            }
            catch (Exception ex)
            {
                lConn.Close();
                throw new Exception("Error loading HTMLDoc", ex);
            }

            return lReturn;
        }

        #region helpers
        /// <summary>
        /// Returns templates whose IsActive and WebOnly both equal the arguments, so the default
        /// lists only templates that are not web-only.
        /// </summary>
        public static List<HtmlDocument> LoadHTMLDocs(bool pIsActive, bool pWebOnly = false)
        {
            // This SELECT puts WebOnly last at index 14, unlike Load, so the reader indexes below
            // must follow this column order.
            List<HtmlDocument> lReturn = new List<HtmlDocument>();
            HtmlDocument lHTMLDoc = new HtmlDocument();
            SqlDataReader lDataReader;
            SqlConnection lConn = Utils.newConnection();

            try
            {
                string lCommandStr = "SELECT HTMLDocID,Name,HTMLBody,HTMLText,IsActive,Invoice,Proforma,Deposit,Quote,Waitlist,AutomateDepositInvoice,GuestStatement,CompanyStatement,PaymentReceipt,WebOnly " +
                                    "FROM SdHTMLDocs " +
                                    "WHERE IsActive=" + Utils.SQLBoolean(pIsActive) + " AND WebOnly=" + Utils.SQLBoolean(pWebOnly);

                lConn.Open();
                SqlCommand lCommand = new SqlCommand(lCommandStr, lConn);
                lDataReader = lCommand.ExecuteReader();
                while (lDataReader.Read())
                {
                    // A new instance per row keeps every list entry separate; the one created
                    // before the query is never added.
                    lHTMLDoc = new HtmlDocument();
                    lHTMLDoc.HTMLDocID = lDataReader.GetInt32(0);
                    lHTMLDoc.Name = Utils.SQLGetString(lDataReader, 1);
                    lHTMLDoc.HTMLBody = Utils.SQLGetString(lDataReader, 2);
                    lHTMLDoc.HTMLText = Utils.SQLGetString(lDataReader, 3);
                    lHTMLDoc.IsActive = lDataReader.GetBoolean(4);
                    lHTMLDoc.Invoice = lDataReader.GetBoolean(5);
                    lHTMLDoc.Proforma = lDataReader.GetBoolean(6);
                    lHTMLDoc.Deposit = lDataReader.GetBoolean(7);
                    lHTMLDoc.Quote = lDataReader.GetBoolean(8);
                    lHTMLDoc.Waitlist = lDataReader.GetBoolean(9);
                    lHTMLDoc.AutomateDepositInvoice = lDataReader.GetBoolean(10);
                    lHTMLDoc.GuestStatement = lDataReader.GetBoolean(11);
                    lHTMLDoc.CompanyStatement = lDataReader.GetBoolean(12);
                    lHTMLDoc.PaymentReceipt = lDataReader.GetBoolean(13);
                    lHTMLDoc.WebOnly = lDataReader.GetBoolean(14);
                    lReturn.Add(lHTMLDoc);
                }

                lDataReader.Close();
                lConn.Close();
            }
            catch (Exception ex)
            {
                lConn.Close();
                // Unlike the other loaders, the wrapper message also repeats the inner error's
                // message.
                throw new Exception("Error loading HTMLDocs: " + ex.Message, ex);
            }

            return lReturn;
        }

        /// <summary>
        /// Runs the PDF save on a new thread and returns at once; any exception thrown there is
        /// logged, not seen by the caller.
        /// </summary>
        public static void SaveToPDF(HtmlDocument pDoc, int pContactID, int pAccountID, int pReservationID)
        {
            // The thread reads pDoc's Name and HTMLText when it runs, so changes the caller makes
            // to pDoc afterward may or may not reach the PDF. A new Thread is a foreground thread
            // by default, so it keeps the process alive until it finishes.
            System.Threading.Thread lThread = new System.Threading.Thread(() =>
            {
                try { pDoc.SaveToPDF(pContactID, pAccountID, pReservationID); }
                catch (Exception ex) { SBase.Utils.WriteLog(ex, SBase.Utils.LogType.Error); }
            });
            lThread.Start();
        }

        /// <summary>
        /// Picks the part of the file name from the first positive ID: the contact's name, else the
        /// account name, else the reservation contact's name plus the reservation ID. Only the
        /// reservation case passes a product ID for choosing the folder. For a template named
        /// Invoice and reservation 812, the name becomes Invoice_&lt;contact name&gt;_812.
        /// </summary>
        public bool SaveToPDF(int pContactID, int pAccountID, int pReservationID)
        {
            string lDocumentName = Name;
            int lProductID = -1;
            if (pContactID > 0)
            { lDocumentName = SdlContact.GetNameSurname(pContactID); }
            else if (pAccountID > 0)
            { lDocumentName = SdlAccount.GetName(pAccountID); }
            else if (pReservationID > 0)
            {
                lDocumentName = SdlContact.GetNameSurname(SdhReservation.GetReservationContactID(pReservationID));
                lDocumentName = lDocumentName + "_" + pReservationID.ToString();
                lProductID = new SdhReservation(pReservationID).ProductID;
            }

            // The template name always comes first, so a call with no positive ID gives Name_Name.
            return SaveToPDF(Name + "_" + lDocumentName, lProductID);
        }

        /// <summary>
        /// Writes the rendered PDF under the product's report path, or the default path when no
        /// product is given, in a Temp\WebDocuments folder that is created if missing. Returns true
        /// on success; any failure is thrown wrapped rather than returned as false.
        /// </summary>
        public bool SaveToPDF(string pDocumentName, int pProductID = -1)
        {
            try
            {
                string lDocumentPath = SdhProductTypes.GetReportPath(pProductID > 0 ? pProductID : -1) + "Temp\\WebDocuments\\";

                if (!Directory.Exists(lDocumentPath))
                {
                    Directory.CreateDirectory(lDocumentPath);
                }

                // The time parts are not zero-padded, so 9 o'clock appears as _9_, and two saves
                // of the same name within one second write to one file name, where WriteAllBytes
                // overwrites the first.
                pDocumentName = pDocumentName + "_" + DateTime.Now.Day.ToString() +
                    "_" + DateTime.Now.Month.ToString() +
                    "_" + DateTime.Now.Year.ToString() +
                    "_" + DateTime.Now.Hour.ToString() +
                    "_" + DateTime.Now.Minute.ToString() +
                    "_" + DateTime.Now.Second.ToString();

                // A conversion error arrives here already wrapped by ConvertToPDF and is wrapped
                // again below.
                var binaryPDFFile = ConvertToPDF();

                File.WriteAllBytes(lDocumentPath + pDocumentName + ".pdf", binaryPDFFile);
            }
            catch (Exception e)
            {
                throw new Exception("Error saving Converted HTMLDoc to directory", e);
            }

            return true;
        }

        /// <summary>
        /// Renders HTMLText, not HTMLBody, as a compressed A3 portrait PDF with 1 cm margins, no
        /// outline and a fixed title, and returns its bytes; any library error is rethrown wrapped.
        /// </summary>
        public byte[] ConvertToPDF()
        {
            byte[] lReturn = null;

            try
            {
                lReturn = OpenHtmlToPdf.Pdf
                                .From(HTMLText)
                                .OfSize(PaperSize.A3)
                                .WithTitle("Title")
                                .WithoutOutline()
                                .WithMargins(1.Centimeters())
                                .Portrait()
                                .Comressed()
                                .Content();
            }
            catch (Exception e)
            {
                throw new Exception("Error Converting HTMLDoc To PDF", e);
            }

            return lReturn;
        }
        #endregion


    }
}
