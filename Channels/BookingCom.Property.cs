/*
 * Pulls a property's channel details from the database server and saves them back, for a form that
 * keeps the pulled hotel and its active venue, property and hotel code in shared fields. A pull
 * replaces those fields, lets the user match online room types to web room types in a modal
 * dialog, and then rebuilds every tab and grid from the result. A save runs three stages in order
 * (property details, room types, channel rates) and stops at the first one that fails. Each long
 * step disables the form and shows a wait dialog, and a finally block re-enables the form and
 * closes the dialog on every exit path.
 */
using SdlBase;
using SdlBase.LordaliaWCF;
using SdlBase.LordaliaWCF.Structs;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
namespace Channels
{
  public partial class BookingCom : FormTemplate
  {
    private void buttonPullProperty_Click(object sender, EventArgs e)
    {

      // Without a hotel code the handler returns at once, with no prompt and no message.
      if (string.IsNullOrEmpty(this.mHotelCode))
        return;

      if (MessageBox.Show(this, "This will retrieve all property details from Booking.com.\n\nContinue ?", "Semper", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        return;

      SulWaitDiag lSplash = new SulWaitDiag("Retrieving Property Details", "Status");
      this.doEnable(false);
      try
      {
        string returnError;

        // PullBookingComHotel reports failure through returnError, not an exception;
        // mHotel is replaced before that error is checked.
        this.mHotel = SdlDB.DBServer
          .PullBookingComHotel(out returnError, this.mActiveProperty.VenueID,
            this.mActiveProperty.ChannelPropertyID, this.mHotelCode);

        if (string.IsNullOrEmpty(returnError))
        {
          // The wait dialog is closed before the modal match dialog opens, so it stays out of the
          // way while the user maps room types.
          RoomTypeMatch roomTypeMatch = new RoomTypeMatch(this.mChannel.mChannel.ChannelID, this.mActiveProperty.ChannelPropertyID,
            this.mHotel.OnlineRoomTypes,
            this.mHotel.WebRoomTypes);
          if (lSplash != null && !lSplash.IsDisposed)
            lSplash.kill();

          // The match dialog is shown only if construction left it undisposed; its RoomTypes are
          // read in either case.
          if (!roomTypeMatch.IsDisposed)
            roomTypeMatch.ShowDialog();

          // A second wait dialog covers the mapping phase; it replaces the first reference, so the
          // finally block closes this one.
          lSplash = new SulWaitDiag("Mapping Property Details", "Status");
          // Two separate deep copies are taken, so the form field and mHotel never share
          // one list.
          this.mOnlineRoomTypes = SdlCache.DeepCopy<List<WebRoomType>>(roomTypeMatch.RoomTypes);
          this.mHotel.OnlineRoomTypes = SdlCache.DeepCopy<List<WebRoomType>>(roomTypeMatch.RoomTypes);
          roomTypeMatch.Dispose();
          // The active venue, property and hotel code are taken from the pulled hotel, so later
          // saves use the server's values.
          this.mActiveVenue = this.mHotel.VenueInfo;
          this.mActiveProperty = this.mHotel.ChannelProperty;
          this.mHotelCode = this.mActiveProperty.HotelCode;
        }
        else
        {
          // After this return the finally block still re-enables the form.
          this.killSplash(lSplash, "Could not retrieve Booking.Com details, please try again !\n\nMessage : " + returnError);
          return;
        }

        // mInitialLoad stays false while the tabs are rebuilt and is set back to true only after
        // the last tab is set up; an exception in between leaves it false.
        mInitialLoad = false;

        this.mWebRoomTypes = this.mHotel.WebRoomTypes;

        // savePropertyDetails checks CAPIAuthorised on the active property to decide whether the
        // policy, fee, attraction and restaurant uploads run.
        mHotel.ChannelProperty.CAPIAuthorised = true;

        bookingComInfo1.UpdateTab(mHotel);
        bookingComInfo2.UpdateTab(mHotel);
        UserControlRateSetup.Initialise(mHotel);
        UserControlRoomSelect.UpdateSelectedRooms(mHotel, true);

        // When the pull returns no images, the room type images already held are kept.
        if (this.mHotel.RoomTypeImages != null)
          this.mRoomTypeImages = this.mHotel.RoomTypeImages;

        // Columns are set up and old rows are cleared before one row is added per online room
        // type; an empty list leaves the grid empty.
        this.setupDataGridViewSetupRoomRateInfo();
        this.dataGridViewSetupRooms.Rows.Clear();

        if (this.mOnlineRoomTypes != null && !SdlCache.ListIsNullOrEmpty<WebRoomType>(this.mOnlineRoomTypes))
        {
          for (int i = 0; i < this.mOnlineRoomTypes.Count; ++i)
          {
            this.UpdateDatagridViewSetupRooms(this.mOnlineRoomTypes[i], this.mOnlineRoomTypes[i].ProductTypeID);
          }
        }

        this.loadRoomTypes();
        this.setRoomTypeFormInfo();
        this.SetupUploadTab();
        this.populateGallery(this.mHotel.GalleryImages);
        this.setupPromotionsTab();
        this.setupOpportunitiesTab();
        this.buttondataGridViewSetupRoomsChange.Visible = false;
        this.setupContent1Tab();
        mInitialLoad = true;
        if (lSplash != null && !lSplash.IsDisposed)
          lSplash.kill();

        MessageBox.Show(this, "Successfully retrieved property details", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      catch (Exception exception)
      {
        SdlDB.WriteLog(exception, SdlDB.LogType.Error);
        this.killSplash(lSplash, "Could not retrieve Booking.Com details, please try again !\n\nMessage : " + exception.Message);
      }
      finally
      {
        this.doEnable(true);
        if (lSplash != null && !lSplash.IsDisposed)
          lSplash.kill();
      }
    }

    /// <summary>
    /// savePropertyDetails shows its own error messages, so this handler adds no message when that
    /// first stage fails.
    /// </summary>
    private void buttonSaveProperty_Click(object sender, EventArgs e)
    {
      //Save Property Setup

      if (MessageBox.Show(this, "This will update all Venue information and may take a while to complete.\n\nContinue ?", "Semper", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        return;

      bool lSuccess;

      SdlUser lInterfaceUser;
      lSuccess = this.savePropertyDetails(out lInterfaceUser);

      if (!lSuccess)
        return;


      //Save Room Types
      lSuccess = this.UploadRoomTypes();

      if (!lSuccess)
      {
        MessageBox.Show(this, "Error saving Room details", "Result", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }

      //Upload Rates
      lSuccess = this.UserControlRateSetup.UploadChannelRates(false);

      if (!lSuccess)
      {

        MessageBox.Show(this, "Error saving Rate details", "Result", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return;
      }

      if (lSuccess)
      {
        MessageBox.Show(this, "Successfully saved property details", "Result", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
    }

    /// <summary>
    /// Returns true only when no step fails. pInterfaceUser is set to null first so the out value
    /// is assigned on every path.
    /// </summary>
    private bool savePropertyDetails(out SdlUser pInterfaceUser)
    {
      pInterfaceUser = null;
      // The connection check runs before the form is disabled and the wait dialog is created.
      if (!SdlDB.IsConnectedToInternet())
      {
        MessageBox.Show(this, SdlResources.getValue("strConnectInt"), SdlResources.getValue("strResult"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
        return false;
      }

      this.updateVenueInfo();
      this.doEnable(false);
      SulWaitDiag lSplash = new SulWaitDiag("Saving Property Details", "Uploading Status");
      bool lSaved = true;
      try
      {
        string lErrorMessage = string.Empty;
        // Also fails when the check passes but yields no user; lErrorMessage is then whatever
        // CheckMinREQD left in it.
        if (!this.CheckMinREQD(out lErrorMessage, out pInterfaceUser) || pInterfaceUser == null)
        {
          this.killSplash(lSplash, lErrorMessage);
          return false;
        }

        lErrorMessage = string.Empty;
        // -1 is replaced by the ID that SaveChannelPropertyInfo returns, which is then written to
        // the active property.
        int lChannelPropertyID = -1;

        if (!SdlDB.DBServer.SaveChannelPropertyInfo(ref lErrorMessage, ref lChannelPropertyID, this.mActiveProperty))
        {
          this.killSplash(lSplash, "Could not save Booking.Com details, please try again !");
          return false;
        }

        this.mActiveProperty.ChannelPropertyID = lChannelPropertyID;
        // mActiveVenue is passed by ref, so the CRSActive value tested below is the one left by
        // this call.
        SdlDB.DBServer.UpdateCRSActive(ref this.mActiveVenue, true);
        if (!this.saveGalleryImages())
        {
          this.killSplash(lSplash, "Could not save Gallery Images, please try again !");
          return false;
        }

        // An inactive CRS does not return early. lSaved becomes false, which skips the fee,
        // attraction and restaurant saves, but policy setups still upload when CAPIAuthorised is
        // set.
        if (!this.mActiveVenue.CRSActive)
        {
          this.killSplash(lSplash, "Could not save Booking.Com details, CRS is Inactive, please try again !");
          lSaved = false;
        }

        lErrorMessage = string.Empty;

        if (this.mActiveProperty.CAPIAuthorised)
        {
          if (!this.uploadPolicySetups(false, out lErrorMessage))
          {
            this.killSplash(lSplash, lErrorMessage);
            return false;
          }

          if (lSaved)
          {
            // The label is changed before each save so that a failure message names the stage, for
            // example "Error in Saving Fee Policies !".
            lSplash.changeLabel("Saving Fee Policies");
            if (!this.bookingComInfo2.SavePolicyFees())
            {
              this.killSplash(lSplash, "Could not save Booking.Com details, Error in " + lSplash.PromptLabelText + " !");
              lSaved = false;
            }
          }

          if (lSaved)
          {
            lSplash.changeLabel("Saving Attractions");
            if (!this.bookingComInfo2.SaveAttractions())
            {
              this.killSplash(lSplash, "Could not save Booking.Com details, Error in " + lSplash.PromptLabelText + " !");
              lSaved = false;
            }
          }

          if (lSaved)
          {
            lSplash.changeLabel("Saving Restaurant");
            // Without a restaurant this step passes without saving anything.
            if (this.mActiveProperty.HasRestaurant && !this.bookingComInfo1.SaveRestaurant())
            {
              this.killSplash(lSplash, "Could not save Booking.Com details, Error in " + lSplash.PromptLabelText + " !");
              lSaved = false;
            }
          }
        }
      }
      catch (Exception ex)
      {
        SdlDB.WriteLog(ex, SdlDB.LogType.Error);
        // PromptLabelText names the stage that was running when the exception was thrown.
        this.killSplash(lSplash, "Could not save Booking.Com details, Error in " + lSplash.PromptLabelText + ", please try again !\n\nMessage : " + ex.Message);
        lSaved = false;
      }
      finally
      {
        this.doEnable(true);
        if (lSplash != null && !lSplash.IsDisposed)
          lSplash.kill();
      }

      return lSaved;
    }

    private void buttonGetGPS_Click(object sender, EventArgs e)
    {
      // Process.Start hands the address to the shell, which opens it in the default browser.
      System.Diagnostics.Process.Start("http://maps.google.co.za/");
    }

    protected override void Dispose(bool disposing)
    {
      // Designer components are disposed only on an explicit dispose, and then the base form is
      // disposed.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

  }
}
