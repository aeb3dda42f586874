/*
 * Tests database helpers of SdlUtils: POS revenue centres and terminals, the stock planner's
 * product listing and filters, and the mapping of a channel promotion to and from its SPMS2CRS
 * counterpart. Before each test the constructor resets the database and seeds three centres, two
 * terminals and one sale on T1. The collection defined here turns off parallel runs, and
 * HtmlDocumentTests joins it, as both reset the same database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SdlUtils;
using SdlUtils.Structs;
using Xunit;

namespace Tests.SdlUtils
{
    [CollectionDefinition("SdlUtils database", DisableParallelization = true)]
    public class SdlUtilsDatabase
    {
    }

    [Collection("SdlUtils database")]
    public class SdlUtilsTests
    {
        public SdlUtilsTests()
        {
            TestData.Reset();
            TestData.Insert("SdlPOSRevenueCentres", 1, "Bar", true);
            TestData.Insert("SdlPOSRevenueCentres", 2, "Restaurant", true);
            // Inactive, so LoadPOSRevenues leaves it out.
            TestData.Insert("SdlPOSRevenueCentres", 3, "Closed shop", false);
            TestData.Insert("SdPosTerminals", 1, "Bar till", "T1");
            TestData.Insert("SdPosTerminals", 2, "Restaurant till", "T2");
            // The only sale carrying a terminal number; T1 belongs to terminal 1.
            TestData.Trans(50, "sale", 30, pProduct: TestData.DinnerID, pTerminal: "T1");
        }

        [Fact]
        public void PosTerminals_RevenuesAndUse()
        {
            Assert.Equal(new[] { "1 Bar", "2 Restaurant" }, SdhPosTerminals.LoadPOSRevenues().Select(r => r.ID + " " + r.Name).OrderBy(s => s));
            // Terminal 1 has the seeded sale and terminal 2 has none.
            Assert.Equal(1, SdhPosTerminals.CountTerminalsInDB(1));
            Assert.Equal(0, SdhPosTerminals.CountTerminalsInDB(2));
        }

        /// <summary>
        /// Terminal 1 checked against its own name and number passes. A new terminal (-1) that
        /// reuses T2 fails on the number. Terminal 2 taking both of terminal 1's values is refused
        /// with the name message.
        /// </summary>
        [Theory]
        [InlineData(1, "Bar till", "T1", "")]
        [InlineData(-1, "New till", "T2", "Terminal number already exists !\nPlease change terminal number first !")]
        [InlineData(2, "Bar till", "T1", "Terminal name already exists !\nPlease change terminal name first !")]
        public void PosTerminals_NameAndNumberMustBeFree(int pID, string pName, string pNo, string pMessage)
        {
            ResponseStruct lResponse = SdhPosTerminals.CountTerminalsInfoInDB(pID, pName, pNo);
            Assert.Equal(pMessage == "", lResponse.Result);
            Assert.Equal(pMessage, lResponse.MessageText);
            // ID stays -1 whether or not the check passes.
            Assert.Equal(-1, lResponse.ID);
        }

        /// <summary>
        /// Expected text is id:area=stock/units for each product, where units are stock divided by
        /// the measure: 3750 ml of red wine is 5 bottles of 750. Area 2 keeps 2002 with no areas,
        /// type 4 keeps the wines and subcategory 8 keeps only 2002. The name filter finds Merlot
        /// in the description regardless of case, and a name holding a quote and SQL text lists
        /// nothing.
        /// </summary>
        [Theory]
        [InlineData(0, 0, 0, null, "2001:1=3750.00/5,2=1500.00/2;2002:1=1500.00/2;2003:2=48.00/48")]
        [InlineData(2, 0, 0, null, "2001:2=1500.00/2;2002:;2003:2=48.00/48")]
        [InlineData(0, 4, 0, null, "2001:1=3750.00/5,2=1500.00/2;2002:1=1500.00/2")]
        [InlineData(0, 0, 8, null, "2002:1=1500.00/2")]
        [InlineData(0, 0, 0, "merlot", "2001:1=3750.00/5,2=1500.00/2")]
        [InlineData(0, 0, 0, "x' OR 1=1 --", "")]
        public void StockPlanner_FiltersNarrowTheProductsAndTheirBalances(int pStorageAreaID, int pProductTypeID, int pSubCategoryID, string pName, string pExpected)
        {
            // Wine in ml (750 a bottle), cola in cans; a small product, a product below 1000 and the
            // accommodation and food products of the base data are not listed.
            TestData.Insert("SdlProductTypes", 4, "Wine", false, null);
            TestData.Product(2001, "Red Wine", "Merlot", 4, 7, true, 1500, 750, "ml");
            TestData.Product(2002, "White Wine", "Chenin", 4, 8, true, 750, 750, "ml");
            TestData.Product(2003, "Cola", "Soft drink", 3, 9, true, 24, 1, "can");
            TestData.Product(2004, "Garnish", "Lemon", 3, 9, true, 0, 1, "g", true);
            TestData.Product(999, "Old wine", "Merlot", 4, 7, true, 0, 750, "ml");
            TestData.Insert("SdlStorageAreas", 1, "Cellar");
            TestData.Insert("SdlStorageAreas", 2, "Bar");
            // Product 2001 has two rows in area 1 that add up to 3000 + 750 = 3750 in one entry;
            // cola's zero row in area 1 is left out.
            foreach (object[] lRow in new[] { new object[] { 2001, 1, 3000m }, new object[] { 2001, 1, 750m }, new object[] { 2001, 2, 1500m }, new object[] { 2002, 1, 1500m },
                new object[] { 2003, 2, 48m }, new object[] { 2003, 1, 0m }, new object[] { 2004, 1, 5m }, new object[] { 999, 1, 750m } })
                TestData.Insert("SdlGoodsOnHand", lRow);

            List<StockPlannerProduct> lProducts = StockPlanner.LoadProducts(pStorageAreaID, pProductTypeID, pSubCategoryID, pName);

            Assert.Equal(pExpected, string.Join(";", lProducts.Select(p => p.ProductID + ":" + string.Join(",", p.StorageAreas.Select(a => a.StorageAreaID + "=" + a.StockOnHandDB.ToString("0.00") + "/" + a.StockOnHand.ToString("0.##"))))));
            foreach (StockPlannerProduct lRed in lProducts.Where(p => p.ProductID == 2001))
            {
                // A re-order level of 1500 ml is 2 bottles of 750, and nothing is to be ordered.
                Assert.Equal(new object[] { "Red Wine", "Wine", 1500m, 2m, "750 ml", 0m }, new object[] { lRed.ProductName, lRed.ProductTypeName, lRed.ReOrderLevel, lRed.ReOrderLevelUnits, lRed.MeasurementString, lRed.OrderQty });
                // The first area is the cellar unless the filter keeps only the bar.
                Assert.Equal(pStorageAreaID == 2 ? "Bar" : "Cellar", lRed.StorageAreas.Select(a => a.StorageAreaName).FirstOrDefault());
            }
        }

        [Fact]
        public void BDCPromotion_MapBothWays()
        {
            SPMS2CRS.BDCPromotion lCrs = new SPMS2CRS.BDCPromotion
            {
                ChannelPropertyID = 1, PromotionID = 2, BDCPromoNumber = "P3", VenueID = 4, Name = "Early bird", PromoType = "basic", Channel = "bookingcom",
                IsNonRefundable = true, RequireCC = true, MinStayThrough = 5, Discount = 12.5m, BookableFrom = new DateTime(2025, 1, 1), BookableTo = new DateTime(2025, 2, 1),
                BookFromTime = "08:00", BookToTime = "20:00", StayFrom = new DateTime(2025, 3, 1), StayTo = new DateTime(2025, 4, 1),
                ExcludedDates = new List<DateTime> { new DateTime(2025, 3, 15) }, AddedDates = new List<DateTime>(), Rooms = new List<int> { 7 }, Rates = new List<int> { 8 },
                ActiveWeekdays = new List<string> { "Mon" }, IsActive = true, LastMinuteUnit = "days", PromoTypeValue = 9, Changed = true
            };

            BDCPromotion lLocal = BDCPromotion.Map(lCrs);
            SPMS2CRS.BDCPromotion lBack = BDCPromotion.Map(lLocal);

            // Pins the property count, so a property added to the local class has to be covered by
            // this round trip too.
            Assert.Equal(26, typeof(BDCPromotion).GetProperties().Length);
            foreach (var lProperty in typeof(BDCPromotion).GetProperties())
            {
                // Each local property is looked up by name on the service class, so all 26 must
                // exist there and keep their values both ways.
                object lValue = typeof(SPMS2CRS.BDCPromotion).GetProperty(lProperty.Name).GetValue(lCrs);
                Assert.Equal(lValue, lProperty.GetValue(lLocal));
                Assert.Equal(lValue, typeof(SPMS2CRS.BDCPromotion).GetProperty(lProperty.Name).GetValue(lBack));
            }
            // The list is passed over by reference in both directions, not copied.
            Assert.Same(lCrs.Rooms, lBack.Rooms);
        }
    }
}
