/*
 * Holds a promotion's settings as plain auto-properties with no logic of its own: its type and
 * discount, the booking and stay windows, the excluded and added dates, the rooms, rates and
 * weekdays it covers, and several flags. Nothing here checks the values against each other.
 */
using System;
using System.Collections.Generic;

namespace SPMS2CRS
{
    /// <summary>
    /// A Booking.com promotion as the CRS side holds it.
    /// </summary>
    public class BDCPromotion
    {
        public int ChannelPropertyID { get; set; }
        public int PromotionID { get; set; }
        public string BDCPromoNumber { get; set; }
        public int VenueID { get; set; }
        public string Name { get; set; }
        public string PromoType { get; set; }
        public string Channel { get; set; }
        public bool IsNonRefundable { get; set; }
        public bool RequireCC { get; set; }
        public int MinStayThrough { get; set; }
        public decimal Discount { get; set; }
        public DateTime BookableFrom { get; set; }
        public DateTime BookableTo { get; set; }
        public string BookFromTime { get; set; }
        public string BookToTime { get; set; }
        public DateTime StayFrom { get; set; }
        public DateTime StayTo { get; set; }
        /// <summary>
        /// ExcludedDates, AddedDates, Rooms, Rates and ActiveWeekdays have no initializer, so each
        /// stays null until a caller assigns a list; code that adds to them must create the list
        /// first.
        /// </summary>
        public List<DateTime> ExcludedDates { get; set; }
        public List<DateTime> AddedDates { get; set; }
        public List<int> Rooms { get; set; }
        public List<int> Rates { get; set; }
        public List<string> ActiveWeekdays { get; set; }
        public bool IsActive { get; set; }
        public string LastMinuteUnit { get; set; }
        public int PromoTypeValue { get; set; }
        public bool Changed { get; set; }
    }
}
