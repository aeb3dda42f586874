/*
 * Holds one promotion as a set of settable properties and converts it to and from the
 * SPMS2CRS.BDCPromotion type through two static Map overloads. Each overload copies all twenty-six
 * properties by matching name, with no renaming, validation or defaulting. The list properties are
 * passed across as references rather than rebuilt, so a mapped object may share its Rooms, Rates,
 * date and weekday lists with its source.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using SBase;
using SBClasses;

namespace SdlUtils
{
    public class BDCPromotion
    {
        public int ChannelPropertyID { get; set; }
        public int PromotionID { get; set; }
        public String BDCPromoNumber { get; set; }
        public int VenueID { get; set; }
        public String Name { get; set; }
        public String PromoType { get; set; }
        public string Channel { get; set; }
        public Boolean IsNonRefundable { get; set; }
        public Boolean RequireCC { get; set; }
        public int MinStayThrough { get; set; }
        public Decimal Discount { get; set; }
        public DateTime BookableFrom { get; set; }
        public DateTime BookableTo { get; set; }
        /// <summary>
        /// The booking-window times are kept as strings beside the BookableFrom and BookableTo
        /// dates. Nothing here parses or checks their format, so whatever text the source holds is
        /// carried across unchanged.
        /// </summary>
        public String BookFromTime { get; set; }
        public String BookToTime { get; set; }
        public DateTime StayFrom { get; set; }
        public DateTime StayTo { get; set; }
        /// <summary>
        /// The list properties are null on a new instance and are filled only by assignment, such
        /// as from Map, so callers that read them should allow for null.
        /// </summary>
        public List<System.DateTime> ExcludedDates { get; set; }
        public List<System.DateTime> AddedDates { get; set; }
        public List<int> Rooms { get; set; }
        public List<int> Rates { get; set; }

        public List<String> ActiveWeekdays { get; set; }

        public Boolean IsActive { get; set; }
        public String LastMinuteUnit { get; set; }
        public int PromoTypeValue { get; set; }

        /// <summary>
        /// Changed is a plain flag that both Map overloads copy. Nothing in this type sets it when
        /// other properties change.
        /// </summary>
        public Boolean Changed { get; set; }

        /// <summary>
        /// Builds a new instance from the SPMS2CRS type by copying each of its properties into the
        /// property of the same name here.
        /// </summary>
        public static SdlUtils.BDCPromotion Map(SPMS2CRS.BDCPromotion pPromotion)
        {
            return new SdlUtils.BDCPromotion()
            {
                ActiveWeekdays = pPromotion.ActiveWeekdays,
                AddedDates = pPromotion.AddedDates,
                BDCPromoNumber = pPromotion.BDCPromoNumber,
                BookableFrom = pPromotion.BookableFrom,
                BookableTo = pPromotion.BookableTo,
                BookFromTime = pPromotion.BookFromTime,
                BookToTime = pPromotion.BookToTime,
                Changed = pPromotion.Changed,
                Channel = pPromotion.Channel,
                ChannelPropertyID = pPromotion.ChannelPropertyID,
                Discount = pPromotion.Discount,
                ExcludedDates = pPromotion.ExcludedDates,
                IsActive = pPromotion.IsActive,
                IsNonRefundable = pPromotion.IsNonRefundable,
                LastMinuteUnit = pPromotion.LastMinuteUnit,
                MinStayThrough = pPromotion.MinStayThrough,
                Name = pPromotion.Name,
                PromotionID = pPromotion.PromotionID,
                PromoType = pPromotion.PromoType,
                PromoTypeValue = pPromotion.PromoTypeValue,
                Rates = pPromotion.Rates,
                RequireCC = pPromotion.RequireCC,
                Rooms = pPromotion.Rooms,
                StayFrom = pPromotion.StayFrom,
                StayTo = pPromotion.StayTo,
                VenueID = pPromotion.VenueID
            };
        }

        /// <summary>
        /// Does the reverse of the other overload and produces the SPMS2CRS type. A null argument
        /// throws NullReferenceException on the first property read, because no guard comes before
        /// the initializer.
        /// </summary>
        public static SPMS2CRS.BDCPromotion Map(SdlUtils.BDCPromotion pPromotion) 
        {
            return new SPMS2CRS.BDCPromotion()
            {
                ActiveWeekdays = pPromotion.ActiveWeekdays,
                AddedDates = pPromotion.AddedDates,
                BDCPromoNumber = pPromotion.BDCPromoNumber,
                BookableFrom = pPromotion.BookableFrom,
                BookableTo = pPromotion.BookableTo,
                BookFromTime = pPromotion.BookFromTime,
                BookToTime = pPromotion.BookToTime,
                Changed = pPromotion.Changed,
                Channel = pPromotion.Channel,
                ChannelPropertyID = pPromotion.ChannelPropertyID,
                Discount = pPromotion.Discount,
                ExcludedDates = pPromotion.ExcludedDates,
                IsActive = pPromotion.IsActive,
                IsNonRefundable = pPromotion.IsNonRefundable,
                LastMinuteUnit = pPromotion.LastMinuteUnit,
                MinStayThrough = pPromotion.MinStayThrough,
                Name = pPromotion.Name,
                PromotionID = pPromotion.PromotionID,
                PromoType = pPromotion.PromoType,
                PromoTypeValue = pPromotion.PromoTypeValue,
                Rates = pPromotion.Rates,
                RequireCC = pPromotion.RequireCC,
                Rooms = pPromotion.Rooms,
                StayFrom = pPromotion.StayFrom,
                StayTo = pPromotion.StayTo,
                VenueID = pPromotion.VenueID
            };
        }
    }


}
