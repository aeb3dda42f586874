using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Channels;
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Structs;
using Xunit;
using static Tests.Channels.BookingComWindow;
using static Tests.Channels.ChannelsWindow;

namespace Tests.Channels
{
    /// <summary>
    /// What the Booking.com window does, run against the CRS stand-in with its seed (hotel
    /// code 1234567, two room types, two rates, promotions and opportunities on Booking.com).
    /// </summary>
    [Collection("Channels windows")]
    public class BookingComTests
    {
        /// <summary>
        /// The venue the window works on; every database check below is scoped to it.
        /// </summary>
        private static int venueID() { return SdlDB.DBServer.GetActiveVenue().VenueID; }
        /// <summary>
        /// The venue's property on channel 84, the channel ID that the upload assertions and the
        /// cleanup in the upload test also use.
        /// </summary>
        private static int propertyID() { return SdlDB.DBServer.GetChannelProperty(venueID(), 84).ChannelPropertyID; }
        /// <summary>
        /// Item texts in list order, so Assert.Equal checks both the entries and their order.
        /// </summary>
        private static string[] texts(ListView pList) { return pList.Items.Cast<ListViewItem>().Select(I => I.Text).ToArray(); }

        [Fact]
        public void Open_FillsEveryTabFromTheCrs()
        {
            // Two gallery pictures are stored first so the gallery grid has something to show;
            // only the red one is main.
            SdlDB.DBServer.UploadGalleryImages(new List<SdlImage> {
                new SdlImage { Image = new Bitmap(Picture(400, 300, Color.Red)), BDCTagID = 1, IsMain = true },
                new SdlImage { Image = new Bitmap(Picture(400, 300, Color.Blue)), BDCTagID = 2 } }, venueID(), propertyID());
            using (BookingComWindow w = new BookingComWindow())
            {
                DataGridView lRooms = w.Get<DataGridView>("dataGridViewSetupRooms");
                // The seed's two room types, in this order, with two rooms and one room.
                Assert.Equal(new[] { "Standard Room", "Family Room" }, lRooms.Rows.Cast<DataGridViewRow>().Select(R => R.Cells["RoomTypeName"].Value).ToArray());
                Assert.Equal(new object[] { 2, 1 }, lRooms.Rows.Cast<DataGridViewRow>().Select(R => R.Cells["Rooms"].Value).ToArray());
                Assert.True(w.Get<Button>("buttonUploadRooms").Enabled);
                DataGridView lGallery = w.Get<DataGridView>("dataGridViewGallery");
                Assert.Equal(5, lGallery.ColumnCount);
                // The first gallery row holds a picture in its second cell too, and the cell
                // marked main is the first one.
                Assert.NotNull(lGallery.Rows[0].Cells[1].Value);
                Assert.True(((ImageTagStruct)lGallery.Rows[0].Cells[0].Tag).IsMain);
                w.ShowTab(lGallery);
                Assert.Contains("Winter Escape", w.Get<ListView>("listViewPromotions").Items.Cast<ListViewItem>().Select(I => I.SubItems[1].Text));
                Assert.Equal(new[] { "Rack Rate", "Bed and Breakfast" }, texts(w.Get<ListView>("listViewRates1")));
                ListView lCategories = w.Get<ListView>("listViewOppCategories");
                Assert.Equal(new[] { "Content", "Pricing" }, texts(lCategories));
                // The tab is shown and pending messages are processed after the selection, so the
                // opportunities list, which follows the selected category, is filled before it is
                // counted.
                w.ShowTab(lCategories);
                lCategories.Items[0].Selected = true;
                Application.DoEvents();
                Assert.Equal(2, w.Get<ListView>("listViewOpportunities").Items.Count);
                DataGridView lInfo = w.Get<DataGridView>("dataGridViewSetupRoomRateInfo");
                w.ShowTab(lInfo);
                Assert.True(lInfo.RowCount >= 2);
                // Opening the window raised no message box at all, so no step of the loading
                // failed.
                Assert.Empty(w.Messages);
            }
        }

        [Fact]
        public void RoomTypes_ChangeATypeAndEditItsImages()
        {
            // The Family Room's first change: the web holds no room type of it yet.
            SdlDB.DBServer.GetDataSet1("DELETE FROM CrsWebRoomTypes WHERE ProductTypeID = 2");
            using (BookingComWindow w = new BookingComWindow())
            {
                DataGridView lGrid = w.Get<DataGridView>("dataGridViewSetupRooms");
                w.ShowTab(lGrid);
                lGrid.ClearSelection();
                // With no row selected, Change stops at a message and opens no dialog.
                w.Click("buttondataGridViewSetupRoomsChange");
                Assert.Equal("First Select a Room Type !", w.LastMessage);

                lGrid.Rows[1].Selected = true;
                string[] lTicked = null;
                // The dialog's first text box is the description. One more facility is ticked, and
                // the ticked names are kept so they can be compared with what gets saved; the
                // check that not every item is ticked makes sure unticked facilities are really
                // left out.
                w.Answer<SulUtils.InternetRoomSetupForm>(F =>
                {
                    All<TextBox>(F).First().Text = "Family room, sea view";
                    CheckedListBox lFacilities = All<CheckedListBox>(F).First();
                    lFacilities.SetItemChecked(1, true);
                    lTicked = lFacilities.CheckedItems.Cast<string>().ToArray();
                    Assert.True(lTicked.Length < lFacilities.Items.Count);
                    ButtonOf(F, "OK").PerformClick();
                });
                w.Click("buttondataGridViewSetupRoomsChange");
                Assert.Equal("Family room, sea view", lGrid.Rows[1].Cells["Description"].Value);
                // Reads the Family Room's web room type (product type 2) through the window's
                // private getRoomType, which shows what was saved rather than what the grid shows.
                WebRoomType lType = (WebRoomType)w.Call("getRoomType", 2, 1);
                Assert.Equal("Family room, sea view", lType.ProductTypeDescription);
                Assert.Contains("Balcony", lTicked);
                // The saved facilities are exactly the ticked ones, in the same order.
                Assert.Equal(lTicked, lType.Facilities.Select(F => F.Name));

                int lImage1 = lGrid.Columns["Image1"].Index, lImage2 = lGrid.Columns["Image2"].Index;
                // A 200 by 200 picture is refused as too small and the cell stays empty.
                w.PickFile(Picture(200, 200, Color.Green));
                w.Menu("AddMenuItem", lGrid, 0, lImage1);
                Assert.StartsWith("Image selected too small", w.LastMessage);
                Assert.Null(lGrid.Rows[0].Cells[lImage1].Value);
                w.PickFile(Picture(640, 480, Color.Red));
                w.TagImage("Bedroom", true);
                w.Menu("AddMenuItem", lGrid, 0, lImage1);
                w.PickFile(Picture(800, 600, Color.Blue));
                w.TagImage("View", true);
                // The Bedroom picture goes to Image1 as main, then the View picture to Image2 as
                // main; afterwards only Image2 is main, so marking a new main image in a row takes
                // the flag off the earlier one.
                w.Menu("AddMenuItem", lGrid, 0, lImage2);
                Assert.NotNull(lGrid.Rows[0].Cells[lImage1].Value);
                Assert.False(((ImageTagStruct)lGrid.Rows[0].Cells[lImage1].Tag).IsMain);
                Assert.True(((ImageTagStruct)lGrid.Rows[0].Cells[lImage2].Tag).IsMain);
                w.TagImage("Bathroom", false);
                // Re-tagging Image1 as Bathroom, not main, gives its tag the ID 4 and leaves the
                // picture in place.
                w.Menu("AddDescriptionMenuItem", lGrid, 0, lImage1);
                Assert.Equal(4, ((ImageTagStruct)lGrid.Rows[0].Cells[lImage1].Tag).BDCTagID);

                w.Answer<SulUtils.SulImageViewer>(F =>
                {
                    ButtonOf(F, "Remove").PerformClick();
                    ButtonOf(F, "Close").PerformClick();
                });
                // Remove in the preview of Image1 empties only that cell; Image2 keeps its
                // picture.
                w.Menu("PreviewMenuItem", lGrid, 0, lImage1);
                Assert.Null(lGrid.Rows[0].Cells[lImage1].Value);
                Assert.NotNull(lGrid.Rows[0].Cells[lImage2].Value);
                // A preview opened from the second row puts every row's images back in place.
                lGrid.Rows[1].Cells[lImage1].Value = new Bitmap(Picture(400, 300, Color.Gray));
                w.Answer<SulUtils.SulImageViewer>(F => ButtonOf(F, "Close").PerformClick());
                // A picture is put straight into the second row's Image1, and the preview opened
                // from that row is closed without removing anything. Every image cell stays as it
                // was, including row 0's Image2 from the step above.
                w.Menu("PreviewMenuItem", lGrid, 1, lImage1);
                Assert.NotNull(lGrid.Rows[1].Cells[lImage1].Value);
                Assert.Null(lGrid.Rows[1].Cells[lImage2].Value);
                Assert.NotNull(lGrid.Rows[0].Cells[lImage2].Value);

                // A picture that another program holds open for reading can still be added.
                string lHeld = Picture(640, 480, Color.Yellow);
                using (new System.IO.FileStream(lHeld, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // The dialog is skipped: the window's dialog and target cell are set directly
                    // and its FileOk handler is called. The file is held open for reading with
                    // read sharing, so the picture can be added only if the window opens it for
                    // reading alone.
                    w.Set("OpenFileDialog", new OpenFileDialog { FileName = lHeld });
                    w.Set("mImageCell", lGrid.Rows[0].Cells[lImage1]);
                    w.TagImage("Bedroom", false);
                    w.Call("OpenFileDialog_FileOk", null, new System.ComponentModel.CancelEventArgs());
                }
                Assert.NotNull(lGrid.Rows[0].Cells[lImage1].Value);
                // The Remove menu empties just the chosen cell.
                w.Menu("RemoveMenuItem", lGrid, 0, lImage2);
                Assert.Null(lGrid.Rows[0].Cells[lImage2].Value);
            }
        }

        [Fact]
        public void Upload_RoomsRatesRoomRateInfoThenCheckOpenClose()
        {
            // The ticks make the description unique, so the check after reopening cannot pass on a
            // value left by an earlier run.
            string lDescription = "Sunny double with a private terrace " + DateTime.Now.Ticks;
            try
            {
                using (BookingComWindow w = new BookingComWindow())
                {
                    w.Get<DataGridView>("dataGridViewSetupRooms").Rows[0].Cells["Description"].Value = lDescription;
                    w.Get<DataGridView>("dataGridViewSetupRooms").Rows[0].Cells["Image4"].Value = new Bitmap(Picture(400, 300, Color.Teal));
                    // A picture tagged 3 and marked main goes into Image4; after reopening, that
                    // tag must still be there.
                    w.Get<DataGridView>("dataGridViewSetupRooms").Rows[0].Cells["Image4"].Tag = new ImageTagStruct { BDCTagID = 3, IsMain = true };
                    // Room 102 is unticked in the room selection, so after the upload the channel
                    // holds only 101 and 201. The finally block puts 102 back for the other tests.
                    All<ListView>(w.Get<Control>("UserControlRoomSelect")).First().Items.Cast<ListViewItem>().Single(I => (int)I.Tag == 102).Checked = false;
                    w.Click("buttonUploadRooms");
                    Assert.StartsWith("Upload successful", w.LastMessage);
                    Assert.Equal(new[] { 101, 201 }, SdlDB.DBServer.GetVenueChannels(venueID()).Single(C => C.mChannel.ChannelID == 84).ProductIDs);

                    ListView lRates = All<ListView>(w.Get<Control>("UserControlRateSetup")).First();
                    foreach (ListViewItem lRate in lRates.Items)
                        lRate.Checked = false;
                    w.Click("buttonUploadRates");
                    Assert.Contains("No rates are set up", w.LastMessage);
                    Assert.False(w.Get<Button>("buttonUploadRoomRateInfo").Enabled);
                    foreach (ListViewItem lRate in lRates.Items)
                        lRate.Checked = true;
                    w.Click("buttonUploadRates");
                    Assert.StartsWith("Upload successful", w.LastMessage);

                    DataGridView lInfo = w.Get<DataGridView>("dataGridViewSetupRoomRateInfo");
                    w.ShowTab(lInfo);
                    Assert.True(lInfo.RowCount >= 2);
                    // Cells 5 to 8 are, in order, the cancel charge before, cancel until, charge
                    // after and meal plan, as the policy theory below shows.
                    lInfo.Rows[0].Cells[5].Value = "The first night";
                    lInfo.Rows[0].Cells[6].Value = "7 days before arrival";
                    lInfo.Rows[0].Cells[7].Value = "Free";
                    lInfo.Rows[0].Cells[8].Value = "Breakfast included";
                    w.Click("buttonUploadRoomRateInfo");
                    Assert.StartsWith("Upload successful", w.LastMessage);
                    // The stored policy set keeps the edited charge and meal plan.
                    Assert.Contains(SdlDB.DBServer.GetPolicySetups(venueID(), propertyID()), P => P.CancelChargeBefore == "The first night" && P.MealPlan == "Breakfast included");

                    // Check, Open and Close run in this order, and each one reports its own state
                    // of the property.
                    w.Click("buttonCheck");
                    Assert.Equal("Property successfully created and ready to open", w.LastMessage);
                    w.Click("buttonOpen");
                    Assert.Equal("Property successfully created and opened", w.LastMessage);
                    w.Click("buttonCloseProp");
                    Assert.Equal("Property successfully Closed", w.LastMessage);
                }
                // Opened again, as by a new start: the product types are read anew from the CRS, and
                // with no policy stored each room type and rate on the channel gets a blank one.
                typeof(SdlCache).GetField("mProductTypes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
                // With no stored policy, the reopened window must build the room-rate-info rows
                // itself, one blank row for each room type and rate on the channel.
                SdlDB.DBServer.GetDataSet1("DELETE FROM CrsPolicySetups");
                using (BookingComWindow w = new BookingComWindow())
                {
                    Assert.Equal(lDescription, w.Get<DataGridView>("dataGridViewSetupRooms").Rows[0].Cells["Description"].Value);
                    Assert.Equal(3, ((ImageTagStruct)w.Get<DataGridView>("dataGridViewSetupRooms").Rows[0].Cells["Image4"].Tag).BDCTagID);
                    // Each row reads as room type plus rate: three rates for the Standard Room,
                    // including its Winter Special, and two for the Family Room. The grid's
                    // new-row line is skipped.
                    Assert.Equal(new[] { "Standard Room Rack Rate", "Standard Room Bed and Breakfast", "Standard Room Winter Special", "Family Room Rack Rate", "Family Room Bed and Breakfast" },
                        w.Get<DataGridView>("dataGridViewSetupRoomRateInfo").Rows.Cast<DataGridViewRow>().Where(R => !R.IsNewRow).Select(R => R.Cells[4].Value + " " + R.Cells[3].Value));
                }
            }
            finally
            {
                // Puts back what the upload changed: the Standard Room's Image4 and product 102 on
                // channel 84 in both tables. Each insert adds a row only where none exists, so
                // running it twice adds nothing.
                SdlDB.DBServer.GetDataSet1("UPDATE CrsProductTypes SET Image4ID = 0 WHERE ProductTypeID = 1");
                foreach (string lTable in new[] { "CrsVenueChannelProducts", "CrsWebChannelProducts" })
                    SdlDB.DBServer.GetDataSet1("INSERT INTO " + lTable + " (VenueID, ChannelID, ProductID) SELECT 1, 84, 102 WHERE NOT EXISTS "
                        + "(SELECT 1 FROM " + lTable + " WHERE ChannelID = 84 AND ProductID = 102)");
            }
        }

        /// <summary>Fills a valid last-minute promotion: stay in 10 to 40 days, one room type and one rate.</summary>
        private static void fillPromotion(BookingComWindow w, string pName)
        {
            // Starts from clearALL so that excluded dates, rooms and rates added for an earlier
            // promotion are not carried over; the checks after reselecting expect exactly one of
            // each.
            w.Call("clearALL", true);
            w.Get<TextBox>("textBoxPromoName").Text = pName;
            w.Get<ComboBox>("comboBoxPromoType").SelectedItem = "Last Minute";
            w.Get<ComboBox>("comboBoxLastMinUnit").SelectedItem = "days";
            w.Get<TextBox>("textBoxPromoTypeVal").Text = "3";
            w.Get<ComboBox>("comboBoxPromoChannel").SelectedItem = "Public";
            w.Get<TextBox>("textBoxPromoMinStay").Text = "2";
            w.Get<TextBox>("textBoxPromoDiscount").Text = "12.5";
            w.Get<DateTimePicker>("PromoStayFrom").Value = DateTime.Today.AddDays(10);
            w.Get<DateTimePicker>("PromoStayTo").Value = DateTime.Today.AddDays(40);
            // Day 15 lies inside the 10 to 40 day stay, so the filled promotion is valid. The
            // excluded-date case of the theory below adds day 50 to break it.
            w.Get<DateTimePicker>("dateTimePickerExcludedDate").Value = DateTime.Today.AddDays(15);
            w.Click("buttonAddExcludedDate");
            w.Get<ListView>("listViewRooms1").Items[0].Selected = true;
            // Adding moves the first room into listViewRooms2, the promotion's own room list.
            w.Click("buttonAddRoom");
            w.Get<ListView>("listViewRates1").Items[0].Selected = true;
            w.Click("buttonAddRate");
        }

        private static void select(BookingComWindow w, string pName)
        {
            ListView lList = w.Get<ListView>("listViewPromotions");
            // Clearing first leaves only the named promotion selected, and DoEvents lets the
            // window fill the form from that selection. The name is in the second column.
            lList.SelectedItems.Clear();
            lList.Items.Cast<ListViewItem>().First(I => I.SubItems[1].Text == pName).Selected = true;
            Application.DoEvents();
        }

        [Fact]
        public void Promotions_AddEditRemoveUploadAndReload()
        {
            // Names with ticks keep these promotions apart from any left by earlier runs.
            string lA = "Spring " + DateTime.Now.Ticks, lB = "Summer " + DateTime.Now.Ticks;
            using (BookingComWindow w = new BookingComWindow())
            {
                ListView lList = w.Get<ListView>("listViewPromotions");
                w.ShowTab(lList);
                w.Click("buttonAddPromo");
                Assert.Equal("Please enter a valid promotion name !", w.LastMessage);
                fillPromotion(w, lA);
                w.Click("buttonAddPromo");
                fillPromotion(w, lB);
                w.Click("buttonAddPromo");
                // Only the empty-name refusal showed a message; the two valid adds showed none.
                Assert.Equal(1, w.Messages.Count);

                select(w, lA);
                Assert.Equal(lA, w.Get<TextBox>("textBoxPromoName").Text);
                Assert.Single(w.Get<ListView>("listViewExcludedDates").Items.Cast<ListViewItem>());
                Assert.Single(w.Get<ListView>("listViewRooms2").Items.Cast<ListViewItem>());
                w.Get<TextBox>("textBoxPromoDiscount").Text = "20";
                // Adding again under a selected promotion's name updates it: after the upload
                // there is still exactly one A, with discount 20.
                w.Click("buttonAddPromo");
                select(w, lB);
                w.Click("buttonRemovePromo");
                Assert.DoesNotContain(lB, lList.Items.Cast<ListViewItem>().Select(I => I.SubItems[1].Text));

                w.Click("buttonUploadPromotions");
                Assert.StartsWith("Upload successful", w.LastMessage);
                List<BDCPromotion> lReloaded = w.Get<List<BDCPromotion>>("mPromotions");
                BDCPromotion lSaved = lReloaded.Single(P => P.Name == lA);
                // The upload reloads the list from the CRS, which has given A an ID and a
                // Booking.com promotion number.
                Assert.True(lSaved.PromotionID > 0 && !string.IsNullOrEmpty(lSaved.BDCPromoNumber));
                Assert.Equal(20m, lSaved.Discount);
                Assert.Equal(new[] { DateTime.Today.AddDays(15) }, lSaved.ExcludedDates);
                Assert.DoesNotContain(lReloaded, P => P.Name == lB);
                select(w, lA);
                // The reloaded discount shows with two decimals.
                Assert.Equal("20.00", w.Get<TextBox>("textBoxPromoDiscount").Text);
            }
        }

        [Fact]
        public void Pull_MatchesBookingComRoomTypesAndRefillsTheTabs()
        {
            using (BookingComWindow w = new BookingComWindow())
            {
                int lRows = 0;
                // The match dialog lists two Booking.com room types. Matching both to Standard
                // Room is refused when OK is clicked, with the message checked below, and the
                // dialog stays open. Matching the second to Family Room then lets OK through.
                w.Answer<RoomTypeMatch>(F =>
                {
                    DataGridView lMatch = All<DataGridView>(F).First();
                    lRows = lMatch.RowCount;
                    lMatch.Rows[0].Cells[2].Value = lMatch.Rows[1].Cells[2].Value = "Standard Room";
                    ButtonOf(F, "OK").PerformClick();
                    lMatch.Rows[1].Cells[2].Value = "Family Room";
                    ButtonOf(F, "OK").PerformClick();
                });
                w.Click("buttonPullProperty");
                Assert.Equal(2, lRows);
                Assert.Contains("Standard Room is matched to more than one Booking.com room type !", w.Messages);
                Assert.Equal("Successfully retrieved property details", w.LastMessage);
                List<WebRoomType> lOnline = w.Get<List<WebRoomType>>("mOnlineRoomTypes");
                // The matched online room types are product types 1 and 2, and the rooms grid is
                // refilled in the same order.
                Assert.Equal(new[] { 1, 2 }, lOnline.Select(T => T.ProductTypeID).ToArray());
                DataGridView lGrid = w.Get<DataGridView>("dataGridViewSetupRooms");
                Assert.Equal(new object[] { 1, 2 }, lGrid.Rows.Cast<DataGridViewRow>().Select(R => R.Cells["ProductTypeID"].Value).ToArray());
                Assert.Equal(3, w.Get<ChannelRoomSelect>("UserControlRoomSelect").GetSelectedRoomIDs().Count);
                w.ShowTab(lGrid);

                // The matched Booking.com rooms stay Booking.com's rooms on the next upload.
                w.Click("buttonUploadRooms");
                Assert.StartsWith("Upload successful", w.LastMessage);
                string lError;
                List<WebRoomType> lHeld = SdlDB.DBServer.PullBookingComHotel(out lError, venueID(), propertyID(), SdlDB.DBServer.GetChannelProperty(venueID(), 84).HotelCode).OnlineRoomTypes;
                // A fresh pull from the CRS gives the same product type, Booking.com room type ID
                // and room code for each room as before the upload.
                Assert.Equal(lOnline.Select(T => T.ProductTypeID + " " + T.BookingComRoomTypeID + " " + T.BookingComRoomCode),
                    lHeld.Select(T => T.ProductTypeID + " " + T.BookingComRoomTypeID + " " + T.BookingComRoomCode));
            }
        }

        [Fact]
        public void Save_StoresThePropertyWithItsGalleryAndFees()
        {
            using (BookingComWindow w = new BookingComWindow())
            {
                TextBox lCode = w.Get<TextBox>("textBoxHotelCode");
                string lHotelCode = lCode.Text;
                lCode.Text = string.Empty;
                // With no hotel code, saving stops at a message naming the field; the code is then
                // put back.
                w.Click("buttonSaveProperty");
                Assert.Contains("Booking.com hotel code", w.LastMessage);
                lCode.Text = lHotelCode;

                DataGridView lGallery = w.Get<DataGridView>("dataGridViewGallery");
                w.ShowTab(lGallery);
                w.PickFile(Picture(640, 480, Color.Orange));
                w.TagImage("Pool", true);
                // Two pictures go into the gallery's second row, the Pool one as main. A Breakfast
                // fee row goes into the fee grid of bookingComInfo2.
                w.Menu("AddMenuItem", lGallery, 1, 0);
                w.PickFile(Picture(640, 480, Color.Purple));
                w.TagImage("Garden", false);
                w.Menu("AddMenuItem", lGallery, 1, 1);
                All<DataGridView>(w.Get<Control>("bookingComInfo2")).First().Rows.Add("Breakfast", "12.00");
                w.Click("buttonSaveProperty");
                Assert.Equal("Successfully saved property details", w.LastMessage);

                List<SdlImage> lImages = SdlDB.DBServer.LoadGalleryImages1(venueID(), propertyID());
                // Only a lower bound is checked, because the two pictures join whatever gallery
                // the property already holds. Single also requires exactly one stored main image,
                // the Pool picture with tag 6.
                Assert.True(lImages.Count >= 2);
                Assert.Equal(6, lImages.Single(I => I.IsMain).BDCTagID);
                Assert.Contains(SdlDB.DBServer.GetBDCPropertyInfo(propertyID(), "PolicyFee"), L => L.Name == "Breakfast");
            }
        }

        [Theory]
        [InlineData("discount", "Please enter a valid promotion discount !")]
        [InlineData("unit", "Please enter a valid last minute unit !")]
        [InlineData("excluded", "Some excluded dates fall outside stay date range !")]
        [InlineData("rooms", "No rooms selected !")]
        [InlineData("minstay", "Please enter a valid promotion minimum stay through !")]
        public void Promotion_IsRefusedWhenAFieldIsWrong(string pWrong, string pMessage)
        {
            using (BookingComWindow w = new BookingComWindow())
            {
                w.ShowTab(w.Get<ListView>("listViewPromotions"));
                int lCount = w.Get<ListView>("listViewPromotions").Items.Count;
                // Each case starts from a valid promotion and breaks one field. A refusal shows
                // the expected message and adds no row to the list.
                fillPromotion(w, "Refused " + DateTime.Now.Ticks);
                if (pWrong == "discount")
                    w.Get<TextBox>("textBoxPromoDiscount").Text = "abc";
                else if (pWrong == "unit")
                    w.Get<ComboBox>("comboBoxLastMinUnit").SelectedIndex = -1;
                else if (pWrong == "minstay")
                    w.Get<TextBox>("textBoxPromoMinStay").Text = "two";
                else if (pWrong == "excluded")
                {
                    w.Get<DateTimePicker>("dateTimePickerExcludedDate").Value = DateTime.Today.AddDays(50);
                    w.Click("buttonAddExcludedDate");
                }
                else
                {
                    // Takes the only room back out of the promotion's room list.
                    w.Get<ListView>("listViewRooms2").Items[0].Selected = true;
                    w.Click("buttonRemoveRoom");
                }
                w.Click("buttonAddPromo");
                Assert.Equal(pMessage, w.LastMessage);
                Assert.Equal(lCount, w.Get<ListView>("listViewPromotions").Items.Count);
            }
        }

        [Fact]
        public void UploadRooms_RefusesASecondMainImageAndReportsAFailedRoomSelection()
        {
            using (BookingComWindow w = new BookingComWindow())
            {
                DataGridView lGrid = w.Get<DataGridView>("dataGridViewSetupRooms");
                foreach (string lColumn in new[] { "Image3", "Image4" })
                {
                    lGrid.Rows[0].Cells[lColumn].Value = new Bitmap(Picture(400, 300, Color.Gray));
                    // Two images in one row both marked main are refused before anything is
                    // uploaded.
                    lGrid.Rows[0].Cells[lColumn].Tag = new ImageTagStruct { BDCTagID = 1, IsMain = true };
                }
                w.Click("buttonUploadRooms");
                Assert.Equal("Cannot set multiple images as main image !", w.LastMessage);

                // The room types go up, then the room selection fails: the window is usable again.
                lGrid.Rows[0].Cells["Image3"].Value = lGrid.Rows[0].Cells["Image4"].Value = null;
                // With the room selection's channel removed, the room types go up but the room
                // selection upload fails, and the window must be enabled again afterwards.
                w.Get<ChannelRoomSelect>("UserControlRoomSelect").Channel = null;
                w.Click("buttonUploadRooms");
                Assert.StartsWith("Could not upload Rooms", w.LastMessage);
                Assert.True(w.Form.Enabled);
            }
        }

        [Theory]
        [InlineData("Free", "<None>", "Free", "", "", "")]
        [InlineData("The total price", "7 days before arrival", "Free", "The total price", "", "")]
        [InlineData("The first night", "<None>", "Free", "The first night", "", "Free")]
        public void Policy_IsReadBackFromTheGrid(string pBefore, string pUntil, string pAfter, string pStoredBefore, string pStoredUntil, string pStoredAfter)
        {
            using (BookingComWindow w = new BookingComWindow())
            {
                DataGridView lInfo = w.Get<DataGridView>("dataGridViewSetupRoomRateInfo");
                // Only this one row is in the grid, so getRoomRateInfoFromDataGrid must return
                // exactly one policy. The columns are policy ID, room type ID, rate ID, rate name,
                // room type name, charge before, cancel until, charge after and meal plan.
                lInfo.Rows.Clear();
                lInfo.Rows.Add(7, 1, 2, "Bed and Breakfast", "Standard Room", pBefore, pUntil, pAfter, "Half board");
                WebRoomType.PolicySetup lPolicy = ((List<WebRoomType.PolicySetup>)w.Call("getRoomRateInfoFromDataGrid")).Single();
                // In all three cases the until value is stored empty and the IDs and meal plan
                // pass through unchanged. A charge before of Free is stored empty, while other
                // values are kept. Free after is stored only in the third case, where the charge
                // before is not Free and the until is <None>.
                Assert.Equal(new object[] { 7, 1, 2, pStoredBefore, pStoredUntil, pStoredAfter, "Half board" },
                    new object[] { lPolicy.PolicySetupID, lPolicy.ProductTypeID, lPolicy.RateNameID, lPolicy.CancelChargeBefore, lPolicy.CancelUntil, lPolicy.CancelChargeAfter, lPolicy.MealPlan });
            }
        }
    }
}
