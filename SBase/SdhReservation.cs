/*
 * Holds one reservation's booking details, either built in memory with defaults or read from
 * SdReservations by ID, and looks up a reservation's contact. The constructor that takes an ID
 * runs the default one first, so VenueID starts as the active venue's and is replaced only when a
 * row is found. The balances are read by two further queries, and only once the row exists.
 */
using System;
using System.Data.SqlTypes;

namespace SBase
{
    /// <summary>
    /// A reservation (folio). Quotes build unsaved ones in memory; SdhReservation(int) reads a
    /// saved one with its guest and company balances.
    /// </summary>
    public class SdhReservation
    {
        public int ReservationID = -1;
        public int VenueID = -1;
        public int ContactID = -1;
        /// <summary>
        /// BookedByContactID, OtherAccID, AgentAsked, UserID, StartTime, EndTime and the conference
        /// fields are not in the SELECT below; they keep their defaults when a reservation is read.
        /// </summary>
        public int BookedByContactID = -1;
        public int PaymentContactID = -1;
        public int AgentID = -1;
        public int OtherAccID = -1;
        public bool AgentAsked;
        public int GroupReservationFolio = -1;
        public string GroupName = "";
        public int ProductID = -1;
        public int RateNameID = -1;
        public int UserID = -1;
        public string Remarks = "";
        public DateTime DateArrival, DateDeparture;
        public DateTime StartTime, EndTime;
        public bool IsConference, IsConfRoom;
        public int ConfResID = -1;
        public int Adults, Child1, Child2, Child3;
        public decimal DepositAmount;
        /// <summary>
        /// Starts at SqlDateTime.MinValue, the same value SQLGetDate returns for a NULL column, so
        /// an unset date and one stored as NULL compare equal.
        /// </summary>
        public DateTime DepositDate = SqlDateTime.MinValue.Value;
        public bool ExcludeLocalPricePDF;
        /// <summary>
        /// Local amount of one unit of the venue's alternative currency, as agreed on the booking.
        /// </summary>
        public decimal AltCurrRate;
        public decimal BalanceCompany, BalanceGuest;

        /// <summary>
        /// An unsaved reservation at the active venue.
        /// </summary>
        public SdhReservation()
        {
            if (SdlCache.ActiveVenue != null)
                VenueID = SdlCache.ActiveVenue.VenueID;
        }

        /// <summary>
        /// Reads the reservation; an unknown ID leaves an unsaved one (ReservationID -1). BalanceCompany
        /// sums the transactions charged to an account, BalanceGuest all others.
        /// </summary>
        public SdhReservation(int pReservationID) : this()
        {
            // Zero or negative IDs skip the database and leave an unsaved reservation.
            if (pReservationID <= 0)
                return;

            // Each getter's ordinal is its column's position in this list, counted from 0;
            // inserting a column means renumbering every later read.
            Utils.ReadRow("SELECT ReservationID,VenueID,ContactID,PaymentContactID,AgentID,GroupReservationFolio,GroupName,ProductID,RateNameID," +
                "DateArrival,DateDeparture,Adults,Child1,Child2,Child3,DepositAmount,DepositDate,ExcludeLocalPricePDF,AltCurrRate,Remarks " +
                "FROM SdReservations WHERE ReservationID=@ID", r =>
                {
                    ReservationID = Utils.SQLGetId(r, 0);
                    VenueID = Utils.SQLGetId(r, 1);
                    ContactID = Utils.SQLGetId(r, 2);
                    PaymentContactID = Utils.SQLGetId(r, 3);
                    AgentID = Utils.SQLGetId(r, 4);
                    GroupReservationFolio = Utils.SQLGetId(r, 5);
                    GroupName = Utils.SQLGetString(r, 6);
                    ProductID = Utils.SQLGetId(r, 7);
                    RateNameID = Utils.SQLGetId(r, 8);
                    DateArrival = Utils.SQLGetDate(r, 9);
                    DateDeparture = Utils.SQLGetDate(r, 10);
                    Adults = Utils.SQLGetInt(r, 11);
                    Child1 = Utils.SQLGetInt(r, 12);
                    Child2 = Utils.SQLGetInt(r, 13);
                    Child3 = Utils.SQLGetInt(r, 14);
                    DepositAmount = Utils.SQLGetDecimal(r, 15);
                    DepositDate = Utils.SQLGetDate(r, 16);
                    ExcludeLocalPricePDF = Utils.SQLGetBoolean(r, 17);
                    AltCurrRate = Utils.SQLGetDecimal(r, 18);
                    Remarks = Utils.SQLGetString(r, 19);
                }, "@ID", pReservationID);

            // The lambda ran only if a row existed; otherwise ReservationID is still -1 and the
            // balance queries are skipped.
            if (ReservationID <= 0)
                return;

            // SUM over no rows is NULL, which ReadValue returns as null and Convert.ToDecimal
            // turns into 0. A row with a NULL AccountID meets neither AccountID>0 nor
            // AccountID<=0, so it is in neither balance. For example, 500 on AccountID 3 and -200
            // on AccountID 0 give BalanceCompany 500 and BalanceGuest -200.
            BalanceCompany = Convert.ToDecimal(Utils.ReadValue("SELECT SUM(Amount) FROM SdTransactions WHERE ReservationID=@ID AND AccountID>0", "@ID", ReservationID));
            BalanceGuest = Convert.ToDecimal(Utils.ReadValue("SELECT SUM(Amount) FROM SdTransactions WHERE ReservationID=@ID AND AccountID<=0", "@ID", ReservationID));
        }

        /// <summary>
        /// -1 for an unknown reservation.
        /// </summary>
        public static int GetReservationContactID(int pReservationID)
        {
            // ReadValue gives null both when no row matches and when ContactID is NULL; both cases
            // return -1.
            object lValue = Utils.ReadValue("SELECT ContactID FROM SdReservations WHERE ReservationID=@ID", "@ID", pReservationID);
            return lValue == null ? -1 : Convert.ToInt32(lValue);
        }

        public static decimal GetAltCurrRateFromBooking(SdhReservation pRes)
        {
            // A null pRes throws NullReferenceException. Passed to SdlCache.GetAltCurr, a rate of
            // 15 shows an amount of 1500 as 100.00.
            return pRes.AltCurrRate;
        }
    }
}
