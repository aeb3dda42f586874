namespace Channels
{
    partial class BookingCom
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageProperty = new System.Windows.Forms.TabPage();
            this.labelVenue = new System.Windows.Forms.Label();
            this.labelVenueName = new System.Windows.Forms.Label();
            this.labelHotelCode = new System.Windows.Forms.Label();
            this.textBoxHotelCode = new System.Windows.Forms.TextBox();
            this.checkBoxCAPIAuthorised = new System.Windows.Forms.CheckBox();
            this.checkBoxHasRestaurant = new System.Windows.Forms.CheckBox();
            this.buttonPullProperty = new System.Windows.Forms.Button();
            this.buttonSaveProperty = new System.Windows.Forms.Button();
            this.buttonGetGPS = new System.Windows.Forms.Button();
            this.groupBoxLogo = new System.Windows.Forms.GroupBox();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.bookingComInfo1 = new Channels.BookingComInfo();
            this.tabPageRoomTypeSetup = new System.Windows.Forms.TabPage();
            this.dataGridViewSetupRooms = new System.Windows.Forms.DataGridView();
            this.ProductTypeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RoomTypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rooms = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.BookingComRoomType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.BookingComRoomName = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.MaxPax = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxPaxAdults = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxPaxChild1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxPaxChild2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxPaxChild3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Image1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Image2 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Image3 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Image4 = new System.Windows.Forms.DataGridViewImageColumn();
            this.VideoLink = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.AlwaysVisible = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tabPageRooms = new System.Windows.Forms.TabPage();
            this.UserControlRoomSelect = new Channels.ChannelRoomSelect();
            this.tabPageRates = new System.Windows.Forms.TabPage();
            this.UserControlRateSetup = new Channels.ChannelRateSetup();
            this.RoomRateSetup = new System.Windows.Forms.TabPage();
            this.dataGridViewSetupRoomRateInfo = new System.Windows.Forms.DataGridView();
            this.PolicySetupID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PolicyProductTypeID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PolicyRateNameID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PolicyRateName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PolicyRoomType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CancelBeforeCharge = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.CancelUntil = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.CancelAfterCharge = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.MealPlan = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPageGallery = new System.Windows.Forms.TabPage();
            this.dataGridViewGallery = new System.Windows.Forms.DataGridView();
            this.tabPageContent1 = new System.Windows.Forms.TabPage();
            this.bookingComInfo2 = new Channels.BookingComInfo();
            this.tabPagePromotions = new System.Windows.Forms.TabPage();
            this.listViewPromotions = new System.Windows.Forms.ListView();
            this.columnHeaderPromoType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoUnit = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoValue = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoChannel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoRefund = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoCC = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoMinStay = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoDiscount = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoBookable = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoBookTime = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoStay = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoExcluded = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderPromoAdded = new System.Windows.Forms.ColumnHeader();
            this.labelPromoName = new System.Windows.Forms.Label();
            this.textBoxPromoName = new System.Windows.Forms.TextBox();
            this.labelPromoType = new System.Windows.Forms.Label();
            this.comboBoxPromoType = new System.Windows.Forms.ComboBox();
            this.labelLastMinUnit = new System.Windows.Forms.Label();
            this.comboBoxLastMinUnit = new System.Windows.Forms.ComboBox();
            this.labelPromoTypeVal = new System.Windows.Forms.Label();
            this.textBoxPromoTypeVal = new System.Windows.Forms.TextBox();
            this.labelPromoChannel = new System.Windows.Forms.Label();
            this.comboBoxPromoChannel = new System.Windows.Forms.ComboBox();
            this.labelPromoMinStay = new System.Windows.Forms.Label();
            this.textBoxPromoMinStay = new System.Windows.Forms.TextBox();
            this.labelPromoDiscount = new System.Windows.Forms.Label();
            this.textBoxPromoDiscount = new System.Windows.Forms.TextBox();
            this.checkBoxPromoRefund = new System.Windows.Forms.CheckBox();
            this.checkBoxPromoCC = new System.Windows.Forms.CheckBox();
            this.labelPromoBookable = new System.Windows.Forms.Label();
            this.PromoBookFrom = new System.Windows.Forms.DateTimePicker();
            this.PromoBookTo = new System.Windows.Forms.DateTimePicker();
            this.labelPromoBookTime = new System.Windows.Forms.Label();
            this.PromoBookFromTime = new System.Windows.Forms.DateTimePicker();
            this.PromoBookToTime = new System.Windows.Forms.DateTimePicker();
            this.labelPromoStay = new System.Windows.Forms.Label();
            this.PromoStayFrom = new System.Windows.Forms.DateTimePicker();
            this.PromoStayTo = new System.Windows.Forms.DateTimePicker();
            this.SunCheckBox = new System.Windows.Forms.CheckBox();
            this.MonCheckBox = new System.Windows.Forms.CheckBox();
            this.TueCheckBox = new System.Windows.Forms.CheckBox();
            this.WedCheckBox = new System.Windows.Forms.CheckBox();
            this.ThurCheckBox = new System.Windows.Forms.CheckBox();
            this.FriCheckBox = new System.Windows.Forms.CheckBox();
            this.SatCheckBox = new System.Windows.Forms.CheckBox();
            this.dateTimePickerExcludedDate = new System.Windows.Forms.DateTimePicker();
            this.buttonAddExcludedDate = new System.Windows.Forms.Button();
            this.buttonRemoveExcludedDate = new System.Windows.Forms.Button();
            this.listViewExcludedDates = new System.Windows.Forms.ListView();
            this.columnHeaderExcludedDate = new System.Windows.Forms.ColumnHeader();
            this.dateTimePickerIncludedDate = new System.Windows.Forms.DateTimePicker();
            this.buttonAddIncludedDate = new System.Windows.Forms.Button();
            this.buttonRemoveIncludedDate = new System.Windows.Forms.Button();
            this.listViewIncludedDates = new System.Windows.Forms.ListView();
            this.columnHeaderIncludedDate = new System.Windows.Forms.ColumnHeader();
            this.listViewRooms1 = new System.Windows.Forms.ListView();
            this.columnHeaderRooms1 = new System.Windows.Forms.ColumnHeader();
            this.buttonAddRoom = new System.Windows.Forms.Button();
            this.buttonRemoveRoom = new System.Windows.Forms.Button();
            this.listViewRooms2 = new System.Windows.Forms.ListView();
            this.columnHeaderRooms2 = new System.Windows.Forms.ColumnHeader();
            this.listViewRates1 = new System.Windows.Forms.ListView();
            this.columnHeaderRates1 = new System.Windows.Forms.ColumnHeader();
            this.buttonAddRate = new System.Windows.Forms.Button();
            this.buttonRemoveRate = new System.Windows.Forms.Button();
            this.listViewRates2 = new System.Windows.Forms.ListView();
            this.columnHeaderRates2 = new System.Windows.Forms.ColumnHeader();
            this.buttonAddPromo = new System.Windows.Forms.Button();
            this.buttonRemovePromo = new System.Windows.Forms.Button();
            this.buttonClearPromo = new System.Windows.Forms.Button();
            this.buttonUploadPromotions = new System.Windows.Forms.Button();
            this.tabPageOpportunities = new System.Windows.Forms.TabPage();
            this.listViewOppCategories = new System.Windows.Forms.ListView();
            this.columnHeaderOppCategory = new System.Windows.Forms.ColumnHeader();
            this.listViewOpportunities = new System.Windows.Forms.ListView();
            this.columnHeaderOppTitle = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderOppDescription = new System.Windows.Forms.ColumnHeader();
            this.textBoxOpportunity = new System.Windows.Forms.TextBox();
            this.tabPageUpload = new System.Windows.Forms.TabPage();
            this.buttonUploadRooms = new System.Windows.Forms.Button();
            this.buttonUploadRates = new System.Windows.Forms.Button();
            this.buttonUploadRoomRateInfo = new System.Windows.Forms.Button();
            this.buttonCheck = new System.Windows.Forms.Button();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonCloseProp = new System.Windows.Forms.Button();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.buttondataGridViewSetupRoomsChange = new System.Windows.Forms.Button();
            this.PictureContextMenu = new System.Windows.Forms.ContextMenu();
            this.AddMenuItem = new System.Windows.Forms.MenuItem();
            this.AddDescriptionMenuItem = new System.Windows.Forms.MenuItem();
            this.RemoveMenuItem = new System.Windows.Forms.MenuItem();
            this.PreviewMenuItem = new System.Windows.Forms.MenuItem();
            this.OpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tabControl.SuspendLayout();
            this.tabPageProperty.SuspendLayout();
            this.groupBoxLogo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.tabPageRoomTypeSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupRooms)).BeginInit();
            this.tabPageRooms.SuspendLayout();
            this.tabPageRates.SuspendLayout();
            this.RoomRateSetup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupRoomRateInfo)).BeginInit();
            this.tabPageGallery.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGallery)).BeginInit();
            this.tabPageContent1.SuspendLayout();
            this.tabPagePromotions.SuspendLayout();
            this.tabPageOpportunities.SuspendLayout();
            this.tabPageUpload.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageProperty);
            this.tabControl.Controls.Add(this.tabPageRoomTypeSetup);
            this.tabControl.Controls.Add(this.tabPageRooms);
            this.tabControl.Controls.Add(this.tabPageRates);
            this.tabControl.Controls.Add(this.RoomRateSetup);
            this.tabControl.Controls.Add(this.tabPageGallery);
            this.tabControl.Controls.Add(this.tabPageContent1);
            this.tabControl.Controls.Add(this.tabPagePromotions);
            this.tabControl.Controls.Add(this.tabPageOpportunities);
            this.tabControl.Controls.Add(this.tabPageUpload);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabIndex = 0;
            this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
            // 
            // tabPageProperty
            // 
            this.tabPageProperty.Controls.Add(this.labelVenue);
            this.tabPageProperty.Controls.Add(this.labelVenueName);
            this.tabPageProperty.Controls.Add(this.labelHotelCode);
            this.tabPageProperty.Controls.Add(this.textBoxHotelCode);
            this.tabPageProperty.Controls.Add(this.checkBoxCAPIAuthorised);
            this.tabPageProperty.Controls.Add(this.checkBoxHasRestaurant);
            this.tabPageProperty.Controls.Add(this.buttonPullProperty);
            this.tabPageProperty.Controls.Add(this.buttonSaveProperty);
            this.tabPageProperty.Controls.Add(this.buttonGetGPS);
            this.tabPageProperty.Controls.Add(this.groupBoxLogo);
            this.tabPageProperty.Controls.Add(this.bookingComInfo1);
            this.tabPageProperty.Location = new System.Drawing.Point(4, 22);
            this.tabPageProperty.Name = "tabPageProperty";
            this.tabPageProperty.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageProperty.Size = new System.Drawing.Size(976, 604);
            this.tabPageProperty.TabIndex = 0;
            this.tabPageProperty.Text = "Property";
            this.tabPageProperty.UseVisualStyleBackColor = true;
            // 
            // labelVenue
            // 
            this.labelVenue.Location = new System.Drawing.Point(16, 18);
            this.labelVenue.Name = "labelVenue";
            this.labelVenue.Size = new System.Drawing.Size(100, 20);
            this.labelVenue.Text = "Venue";
            // 
            // labelVenueName
            // 
            this.labelVenueName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelVenueName.Location = new System.Drawing.Point(120, 18);
            this.labelVenueName.Name = "labelVenueName";
            this.labelVenueName.Size = new System.Drawing.Size(400, 20);
            // 
            // labelHotelCode
            // 
            this.labelHotelCode.Location = new System.Drawing.Point(16, 50);
            this.labelHotelCode.Name = "labelHotelCode";
            this.labelHotelCode.Size = new System.Drawing.Size(100, 20);
            this.labelHotelCode.Text = "Hotel code";
            // 
            // textBoxHotelCode
            // 
            this.textBoxHotelCode.Location = new System.Drawing.Point(120, 47);
            this.textBoxHotelCode.Name = "textBoxHotelCode";
            this.textBoxHotelCode.Size = new System.Drawing.Size(150, 20);
            this.textBoxHotelCode.TabIndex = 1;
            // 
            // checkBoxCAPIAuthorised
            // 
            this.checkBoxCAPIAuthorised.Enabled = false;
            this.checkBoxCAPIAuthorised.Location = new System.Drawing.Point(290, 47);
            this.checkBoxCAPIAuthorised.Name = "checkBoxCAPIAuthorised";
            this.checkBoxCAPIAuthorised.Size = new System.Drawing.Size(230, 20);
            this.checkBoxCAPIAuthorised.Text = "Connectivity authorised";
            // 
            // checkBoxHasRestaurant
            // 
            this.checkBoxHasRestaurant.Location = new System.Drawing.Point(120, 76);
            this.checkBoxHasRestaurant.Name = "checkBoxHasRestaurant";
            this.checkBoxHasRestaurant.Size = new System.Drawing.Size(150, 20);
            this.checkBoxHasRestaurant.TabIndex = 2;
            this.checkBoxHasRestaurant.Text = "Has a restaurant";
            this.checkBoxHasRestaurant.CheckedChanged += new System.EventHandler(this.checkBoxHasRestaurant_CheckedChanged);
            // 
            // buttonPullProperty
            // 
            this.buttonPullProperty.Location = new System.Drawing.Point(16, 110);
            this.buttonPullProperty.Name = "buttonPullProperty";
            this.buttonPullProperty.Size = new System.Drawing.Size(170, 28);
            this.buttonPullProperty.TabIndex = 3;
            this.buttonPullProperty.Text = "Pull from Booking.com";
            this.buttonPullProperty.Click += new System.EventHandler(this.buttonPullProperty_Click);
            // 
            // buttonSaveProperty
            // 
            this.buttonSaveProperty.Location = new System.Drawing.Point(196, 110);
            this.buttonSaveProperty.Name = "buttonSaveProperty";
            this.buttonSaveProperty.Size = new System.Drawing.Size(170, 28);
            this.buttonSaveProperty.TabIndex = 4;
            this.buttonSaveProperty.Text = "Save Property";
            this.buttonSaveProperty.Click += new System.EventHandler(this.buttonSaveProperty_Click);
            // 
            // buttonGetGPS
            // 
            this.buttonGetGPS.Location = new System.Drawing.Point(376, 110);
            this.buttonGetGPS.Name = "buttonGetGPS";
            this.buttonGetGPS.Size = new System.Drawing.Size(170, 28);
            this.buttonGetGPS.TabIndex = 5;
            this.buttonGetGPS.Text = "Find GPS Position";
            this.buttonGetGPS.Click += new System.EventHandler(this.buttonGetGPS_Click);
            // 
            // groupBoxLogo
            // 
            this.groupBoxLogo.Controls.Add(this.pictureBoxLogo);
            this.groupBoxLogo.Location = new System.Drawing.Point(700, 12);
            this.groupBoxLogo.Name = "groupBoxLogo";
            this.groupBoxLogo.Size = new System.Drawing.Size(260, 200);
            this.groupBoxLogo.Text = "Logo (right-click)";
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.ContextMenu = this.PictureContextMenu;
            this.pictureBoxLogo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // bookingComInfo1
            // 
            this.bookingComInfo1.Location = new System.Drawing.Point(16, 224);
            this.bookingComInfo1.Size = new System.Drawing.Size(944, 366);
            this.bookingComInfo1.Name = "bookingComInfo1";
            this.bookingComInfo1.Sections = "Restaurant";
            // 
            // tabPageRoomTypeSetup
            // 
            this.tabPageRoomTypeSetup.Controls.Add(this.dataGridViewSetupRooms);
            this.tabPageRoomTypeSetup.Location = new System.Drawing.Point(4, 22);
            this.tabPageRoomTypeSetup.Name = "tabPageRoomTypeSetup";
            this.tabPageRoomTypeSetup.Size = new System.Drawing.Size(976, 604);
            this.tabPageRoomTypeSetup.TabIndex = 1;
            this.tabPageRoomTypeSetup.Text = "Room Types";
            this.tabPageRoomTypeSetup.UseVisualStyleBackColor = true;
            // 
            // dataGridViewSetupRooms
            // 
            this.dataGridViewSetupRooms.AllowUserToAddRows = false;
            this.dataGridViewSetupRooms.AllowUserToDeleteRows = false;
            this.dataGridViewSetupRooms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ProductTypeID,
            this.RoomTypeName,
            this.Rooms,
            this.Description,
            this.BookingComRoomType,
            this.BookingComRoomName,
            this.MaxPax,
            this.MaxPaxAdults,
            this.MaxPaxChild1,
            this.MaxPaxChild2,
            this.MaxPaxChild3,
            this.Image1,
            this.Image2,
            this.Image3,
            this.Image4,
            this.VideoLink,
            this.TypeTime,
            this.AlwaysVisible});
            this.dataGridViewSetupRooms.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewSetupRooms.Name = "dataGridViewSetupRooms";
            this.dataGridViewSetupRooms.RowHeadersWidth = 24;
            this.dataGridViewSetupRooms.RowTemplate.Height = 60;
            this.dataGridViewSetupRooms.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSetupRooms.TabIndex = 0;
            this.dataGridViewSetupRooms.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewSetupRooms_CellMouseClick);
            // 
            // ProductTypeID
            // 
            this.ProductTypeID.HeaderText = "ProductTypeID";
            this.ProductTypeID.Name = "ProductTypeID";
            this.ProductTypeID.Visible = false;
            // 
            // RoomTypeName
            // 
            this.RoomTypeName.HeaderText = "Room Type";
            this.RoomTypeName.Name = "RoomTypeName";
            this.RoomTypeName.ReadOnly = true;
            this.RoomTypeName.Width = 110;
            // 
            // Rooms
            // 
            this.Rooms.HeaderText = "Rooms";
            this.Rooms.Name = "Rooms";
            this.Rooms.ReadOnly = true;
            this.Rooms.Width = 50;
            // 
            // Description
            // 
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            this.Description.Width = 150;
            // 
            // BookingComRoomType
            // 
            this.BookingComRoomType.DisplayMember = "Name";
            this.BookingComRoomType.HeaderText = "Booking.com Room";
            this.BookingComRoomType.Name = "BookingComRoomType";
            this.BookingComRoomType.ValueMember = "ID";
            this.BookingComRoomType.Width = 110;
            // 
            // BookingComRoomName
            // 
            this.BookingComRoomName.HeaderText = "Booking.com Name";
            this.BookingComRoomName.Name = "BookingComRoomName";
            this.BookingComRoomName.Width = 130;
            // 
            // MaxPax
            // 
            this.MaxPax.HeaderText = "Max Pax";
            this.MaxPax.Name = "MaxPax";
            this.MaxPax.Width = 50;
            // 
            // MaxPaxAdults
            // 
            this.MaxPaxAdults.HeaderText = "Max Adults";
            this.MaxPaxAdults.Name = "MaxPaxAdults";
            this.MaxPaxAdults.Width = 50;
            // 
            // MaxPaxChild1
            // 
            this.MaxPaxChild1.HeaderText = "Max Child 1";
            this.MaxPaxChild1.Name = "MaxPaxChild1";
            this.MaxPaxChild1.Width = 60;
            // 
            // MaxPaxChild2
            // 
            this.MaxPaxChild2.HeaderText = "Max Child 2";
            this.MaxPaxChild2.Name = "MaxPaxChild2";
            this.MaxPaxChild2.Width = 60;
            // 
            // MaxPaxChild3
            // 
            this.MaxPaxChild3.HeaderText = "Max Child 3";
            this.MaxPaxChild3.Name = "MaxPaxChild3";
            this.MaxPaxChild3.Width = 60;
            // 
            // Image1
            // 
            this.Image1.HeaderText = "Image 1";
            this.Image1.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.Image1.Name = "Image1";
            this.Image1.ReadOnly = true;
            this.Image1.Width = 70;
            // 
            // Image2
            // 
            this.Image2.HeaderText = "Image 2";
            this.Image2.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.Image2.Name = "Image2";
            this.Image2.ReadOnly = true;
            this.Image2.Width = 70;
            // 
            // Image3
            // 
            this.Image3.HeaderText = "Image 3";
            this.Image3.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.Image3.Name = "Image3";
            this.Image3.ReadOnly = true;
            this.Image3.Width = 70;
            // 
            // Image4
            // 
            this.Image4.HeaderText = "Image 4";
            this.Image4.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.Image4.Name = "Image4";
            this.Image4.ReadOnly = true;
            this.Image4.Width = 70;
            // 
            // VideoLink
            // 
            this.VideoLink.HeaderText = "Video Link";
            this.VideoLink.Name = "VideoLink";
            // 
            // TypeTime
            // 
            dataGridViewCellStyle1.Format = "HH:mm";
            this.TypeTime.DefaultCellStyle = dataGridViewCellStyle1;
            this.TypeTime.HeaderText = "Display Time";
            this.TypeTime.Name = "TypeTime";
            this.TypeTime.Width = 60;
            // 
            // AlwaysVisible
            // 
            this.AlwaysVisible.HeaderText = "Always Visible";
            this.AlwaysVisible.Name = "AlwaysVisible";
            this.AlwaysVisible.Width = 60;
            // 
            // tabPageRooms
            // 
            this.tabPageRooms.Controls.Add(this.UserControlRoomSelect);
            this.tabPageRooms.Location = new System.Drawing.Point(4, 22);
            this.tabPageRooms.Name = "tabPageRooms";
            this.tabPageRooms.Size = new System.Drawing.Size(976, 604);
            this.tabPageRooms.TabIndex = 2;
            this.tabPageRooms.Text = "Rooms";
            this.tabPageRooms.UseVisualStyleBackColor = true;
            // 
            // UserControlRoomSelect
            // 
            this.UserControlRoomSelect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UserControlRoomSelect.Name = "UserControlRoomSelect";
            // 
            // tabPageRates
            // 
            this.tabPageRates.Controls.Add(this.UserControlRateSetup);
            this.tabPageRates.Location = new System.Drawing.Point(4, 22);
            this.tabPageRates.Name = "tabPageRates";
            this.tabPageRates.Size = new System.Drawing.Size(976, 604);
            this.tabPageRates.TabIndex = 3;
            this.tabPageRates.Text = "Rates";
            this.tabPageRates.UseVisualStyleBackColor = true;
            // 
            // UserControlRateSetup
            // 
            this.UserControlRateSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UserControlRateSetup.Name = "UserControlRateSetup";
            // 
            // RoomRateSetup
            // 
            this.RoomRateSetup.Controls.Add(this.dataGridViewSetupRoomRateInfo);
            this.RoomRateSetup.Location = new System.Drawing.Point(4, 22);
            this.RoomRateSetup.Name = "RoomRateSetup";
            this.RoomRateSetup.Size = new System.Drawing.Size(976, 604);
            this.RoomRateSetup.TabIndex = 4;
            this.RoomRateSetup.Text = "Room Rate Info";
            this.RoomRateSetup.UseVisualStyleBackColor = true;
            // 
            // dataGridViewSetupRoomRateInfo
            // 
            this.dataGridViewSetupRoomRateInfo.AllowUserToAddRows = false;
            this.dataGridViewSetupRoomRateInfo.AllowUserToDeleteRows = false;
            this.dataGridViewSetupRoomRateInfo.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.PolicySetupID,
            this.PolicyProductTypeID,
            this.PolicyRateNameID,
            this.PolicyRateName,
            this.PolicyRoomType,
            this.CancelBeforeCharge,
            this.CancelUntil,
            this.CancelAfterCharge,
            this.MealPlan});
            this.dataGridViewSetupRoomRateInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewSetupRoomRateInfo.Name = "dataGridViewSetupRoomRateInfo";
            this.dataGridViewSetupRoomRateInfo.RowHeadersWidth = 24;
            this.dataGridViewSetupRoomRateInfo.TabIndex = 0;
            // 
            // PolicySetupID
            // 
            this.PolicySetupID.HeaderText = "PolicySetupID";
            this.PolicySetupID.Name = "PolicySetupID";
            this.PolicySetupID.Visible = false;
            // 
            // PolicyProductTypeID
            // 
            this.PolicyProductTypeID.HeaderText = "ProductTypeID";
            this.PolicyProductTypeID.Name = "PolicyProductTypeID";
            this.PolicyProductTypeID.Visible = false;
            // 
            // PolicyRateNameID
            // 
            this.PolicyRateNameID.HeaderText = "RateNameID";
            this.PolicyRateNameID.Name = "PolicyRateNameID";
            this.PolicyRateNameID.Visible = false;
            // 
            // PolicyRateName
            // 
            this.PolicyRateName.HeaderText = "Rate";
            this.PolicyRateName.Name = "PolicyRateName";
            this.PolicyRateName.ReadOnly = true;
            this.PolicyRateName.Width = 150;
            // 
            // PolicyRoomType
            // 
            this.PolicyRoomType.HeaderText = "Room Type";
            this.PolicyRoomType.Name = "PolicyRoomType";
            this.PolicyRoomType.ReadOnly = true;
            this.PolicyRoomType.Width = 150;
            // 
            // CancelBeforeCharge
            // 
            this.CancelBeforeCharge.HeaderText = "Charge Before Deadline";
            this.CancelBeforeCharge.Items.AddRange(new object[] {
            "",
            "Free",
            "The first night",
            "50% of the total price",
            "The total price"});
            this.CancelBeforeCharge.Name = "CancelBeforeCharge";
            this.CancelBeforeCharge.Width = 150;
            // 
            // CancelUntil
            // 
            this.CancelUntil.HeaderText = "Cancellation Deadline";
            this.CancelUntil.Items.AddRange(new object[] {
            "",
            "<None>",
            "1 day before arrival",
            "2 days before arrival",
            "7 days before arrival",
            "14 days before arrival"});
            this.CancelUntil.Name = "CancelUntil";
            this.CancelUntil.Width = 150;
            // 
            // CancelAfterCharge
            // 
            this.CancelAfterCharge.HeaderText = "Charge After Deadline";
            this.CancelAfterCharge.Items.AddRange(new object[] {
            "",
            "Free",
            "The first night",
            "50% of the total price",
            "The total price"});
            this.CancelAfterCharge.Name = "CancelAfterCharge";
            this.CancelAfterCharge.Width = 150;
            // 
            // MealPlan
            // 
            this.MealPlan.HeaderText = "Meal Plan";
            this.MealPlan.Name = "MealPlan";
            this.MealPlan.Width = 150;
            // 
            // tabPageGallery
            // 
            this.tabPageGallery.Controls.Add(this.dataGridViewGallery);
            this.tabPageGallery.Location = new System.Drawing.Point(4, 22);
            this.tabPageGallery.Name = "tabPageGallery";
            this.tabPageGallery.Size = new System.Drawing.Size(976, 604);
            this.tabPageGallery.TabIndex = 5;
            this.tabPageGallery.Text = "Gallery";
            this.tabPageGallery.UseVisualStyleBackColor = true;
            // 
            // dataGridViewGallery
            // 
            this.dataGridViewGallery.AllowUserToAddRows = false;
            this.dataGridViewGallery.AllowUserToDeleteRows = false;
            this.dataGridViewGallery.ColumnHeadersVisible = false;
            this.dataGridViewGallery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewGallery.Name = "dataGridViewGallery";
            this.dataGridViewGallery.ReadOnly = true;
            this.dataGridViewGallery.RowHeadersVisible = false;
            this.dataGridViewGallery.TabIndex = 0;
            this.dataGridViewGallery.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewGallery_CellMouseClick);
            // 
            // tabPageContent1
            // 
            this.tabPageContent1.Controls.Add(this.bookingComInfo2);
            this.tabPageContent1.Location = new System.Drawing.Point(4, 22);
            this.tabPageContent1.Name = "tabPageContent1";
            this.tabPageContent1.Size = new System.Drawing.Size(976, 604);
            this.tabPageContent1.TabIndex = 6;
            this.tabPageContent1.Text = "Fees && Attractions";
            this.tabPageContent1.UseVisualStyleBackColor = true;
            // 
            // bookingComInfo2
            // 
            this.bookingComInfo2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bookingComInfo2.Name = "bookingComInfo2";
            this.bookingComInfo2.Sections = "PolicyFee,Attraction";
            // 
            // tabPagePromotions
            // 
            this.tabPagePromotions.Controls.Add(this.listViewPromotions);
            this.tabPagePromotions.Controls.Add(this.labelPromoName);
            this.tabPagePromotions.Controls.Add(this.textBoxPromoName);
            this.tabPagePromotions.Controls.Add(this.labelPromoType);
            this.tabPagePromotions.Controls.Add(this.comboBoxPromoType);
            this.tabPagePromotions.Controls.Add(this.labelLastMinUnit);
            this.tabPagePromotions.Controls.Add(this.comboBoxLastMinUnit);
            this.tabPagePromotions.Controls.Add(this.labelPromoTypeVal);
            this.tabPagePromotions.Controls.Add(this.textBoxPromoTypeVal);
            this.tabPagePromotions.Controls.Add(this.labelPromoChannel);
            this.tabPagePromotions.Controls.Add(this.comboBoxPromoChannel);
            this.tabPagePromotions.Controls.Add(this.labelPromoMinStay);
            this.tabPagePromotions.Controls.Add(this.textBoxPromoMinStay);
            this.tabPagePromotions.Controls.Add(this.labelPromoDiscount);
            this.tabPagePromotions.Controls.Add(this.textBoxPromoDiscount);
            this.tabPagePromotions.Controls.Add(this.checkBoxPromoRefund);
            this.tabPagePromotions.Controls.Add(this.checkBoxPromoCC);
            this.tabPagePromotions.Controls.Add(this.labelPromoBookable);
            this.tabPagePromotions.Controls.Add(this.PromoBookFrom);
            this.tabPagePromotions.Controls.Add(this.PromoBookTo);
            this.tabPagePromotions.Controls.Add(this.labelPromoBookTime);
            this.tabPagePromotions.Controls.Add(this.PromoBookFromTime);
            this.tabPagePromotions.Controls.Add(this.PromoBookToTime);
            this.tabPagePromotions.Controls.Add(this.labelPromoStay);
            this.tabPagePromotions.Controls.Add(this.PromoStayFrom);
            this.tabPagePromotions.Controls.Add(this.PromoStayTo);
            this.tabPagePromotions.Controls.Add(this.SunCheckBox);
            this.tabPagePromotions.Controls.Add(this.MonCheckBox);
            this.tabPagePromotions.Controls.Add(this.TueCheckBox);
            this.tabPagePromotions.Controls.Add(this.WedCheckBox);
            this.tabPagePromotions.Controls.Add(this.ThurCheckBox);
            this.tabPagePromotions.Controls.Add(this.FriCheckBox);
            this.tabPagePromotions.Controls.Add(this.SatCheckBox);
            this.tabPagePromotions.Controls.Add(this.dateTimePickerExcludedDate);
            this.tabPagePromotions.Controls.Add(this.buttonAddExcludedDate);
            this.tabPagePromotions.Controls.Add(this.buttonRemoveExcludedDate);
            this.tabPagePromotions.Controls.Add(this.listViewExcludedDates);
            this.tabPagePromotions.Controls.Add(this.dateTimePickerIncludedDate);
            this.tabPagePromotions.Controls.Add(this.buttonAddIncludedDate);
            this.tabPagePromotions.Controls.Add(this.buttonRemoveIncludedDate);
            this.tabPagePromotions.Controls.Add(this.listViewIncludedDates);
            this.tabPagePromotions.Controls.Add(this.listViewRooms1);
            this.tabPagePromotions.Controls.Add(this.buttonAddRoom);
            this.tabPagePromotions.Controls.Add(this.buttonRemoveRoom);
            this.tabPagePromotions.Controls.Add(this.listViewRooms2);
            this.tabPagePromotions.Controls.Add(this.listViewRates1);
            this.tabPagePromotions.Controls.Add(this.buttonAddRate);
            this.tabPagePromotions.Controls.Add(this.buttonRemoveRate);
            this.tabPagePromotions.Controls.Add(this.listViewRates2);
            this.tabPagePromotions.Controls.Add(this.buttonAddPromo);
            this.tabPagePromotions.Controls.Add(this.buttonRemovePromo);
            this.tabPagePromotions.Controls.Add(this.buttonClearPromo);
            this.tabPagePromotions.Controls.Add(this.buttonUploadPromotions);
            this.tabPagePromotions.Location = new System.Drawing.Point(4, 22);
            this.tabPagePromotions.Name = "tabPagePromotions";
            this.tabPagePromotions.Size = new System.Drawing.Size(976, 604);
            this.tabPagePromotions.TabIndex = 7;
            this.tabPagePromotions.Text = "Promotions";
            this.tabPagePromotions.UseVisualStyleBackColor = true;
            // 
            // listViewPromotions
            // 
            this.listViewPromotions.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderPromoType,
            this.columnHeaderPromoName,
            this.columnHeaderPromoUnit,
            this.columnHeaderPromoValue,
            this.columnHeaderPromoChannel,
            this.columnHeaderPromoRefund,
            this.columnHeaderPromoCC,
            this.columnHeaderPromoMinStay,
            this.columnHeaderPromoDiscount,
            this.columnHeaderPromoBookable,
            this.columnHeaderPromoBookTime,
            this.columnHeaderPromoStay,
            this.columnHeaderPromoExcluded,
            this.columnHeaderPromoAdded});
            this.listViewPromotions.FullRowSelect = true;
            this.listViewPromotions.HideSelection = false;
            this.listViewPromotions.Location = new System.Drawing.Point(8, 8);
            this.listViewPromotions.Name = "listViewPromotions";
            this.listViewPromotions.Size = new System.Drawing.Size(960, 170);
            this.listViewPromotions.TabIndex = 0;
            this.listViewPromotions.View = System.Windows.Forms.View.Details;
            this.listViewPromotions.SelectedIndexChanged += new System.EventHandler(this.listViewPromotions_SelectedIndexChanged);
            this.columnHeaderPromoType.Text = "Type";
            this.columnHeaderPromoType.Width = 85;
            this.columnHeaderPromoName.Text = "Name";
            this.columnHeaderPromoName.Width = 110;
            this.columnHeaderPromoUnit.Text = "Unit";
            this.columnHeaderPromoUnit.Width = 45;
            this.columnHeaderPromoValue.Text = "Value";
            this.columnHeaderPromoValue.Width = 45;
            this.columnHeaderPromoChannel.Text = "Channel";
            this.columnHeaderPromoChannel.Width = 75;
            this.columnHeaderPromoRefund.Text = "Non Refundable";
            this.columnHeaderPromoRefund.Width = 50;
            this.columnHeaderPromoCC.Text = "CC";
            this.columnHeaderPromoCC.Width = 35;
            this.columnHeaderPromoMinStay.Text = "Min Stay";
            this.columnHeaderPromoMinStay.Width = 45;
            this.columnHeaderPromoDiscount.Text = "Discount";
            this.columnHeaderPromoDiscount.Width = 55;
            this.columnHeaderPromoBookable.Text = "Bookable";
            this.columnHeaderPromoBookable.Width = 130;
            this.columnHeaderPromoBookTime.Text = "Book Time";
            this.columnHeaderPromoBookTime.Width = 60;
            this.columnHeaderPromoStay.Text = "Stay";
            this.columnHeaderPromoStay.Width = 130;
            this.columnHeaderPromoExcluded.Text = "Excluded";
            this.columnHeaderPromoExcluded.Width = 70;
            this.columnHeaderPromoAdded.Text = "Added";
            this.columnHeaderPromoAdded.Width = 70;
            // 
            // labelPromoName
            // 
            this.labelPromoName.Location = new System.Drawing.Point(8, 193);
            this.labelPromoName.Name = "labelPromoName";
            this.labelPromoName.Size = new System.Drawing.Size(60, 18);
            this.labelPromoName.Text = "Name";
            // 
            // textBoxPromoName
            // 
            this.textBoxPromoName.Location = new System.Drawing.Point(70, 190);
            this.textBoxPromoName.Name = "textBoxPromoName";
            this.textBoxPromoName.Size = new System.Drawing.Size(160, 20);
            this.textBoxPromoName.TabIndex = 1;
            // 
            // labelPromoType
            // 
            this.labelPromoType.Location = new System.Drawing.Point(245, 193);
            this.labelPromoType.Name = "labelPromoType";
            this.labelPromoType.Size = new System.Drawing.Size(40, 18);
            this.labelPromoType.Text = "Type";
            // 
            // comboBoxPromoType
            // 
            this.comboBoxPromoType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPromoType.Items.AddRange(new object[] {
            "Basic Deal",
            "Last Minute",
            "Early Booker"});
            this.comboBoxPromoType.Location = new System.Drawing.Point(290, 190);
            this.comboBoxPromoType.Name = "comboBoxPromoType";
            this.comboBoxPromoType.Size = new System.Drawing.Size(120, 21);
            this.comboBoxPromoType.TabIndex = 2;
            this.comboBoxPromoType.SelectedIndexChanged += new System.EventHandler(this.comboBoxPromoType_SelectedIndexChanged);
            // 
            // labelLastMinUnit
            // 
            this.labelLastMinUnit.Location = new System.Drawing.Point(425, 193);
            this.labelLastMinUnit.Name = "labelLastMinUnit";
            this.labelLastMinUnit.Size = new System.Drawing.Size(35, 18);
            this.labelLastMinUnit.Text = "Unit";
            // 
            // comboBoxLastMinUnit
            // 
            this.comboBoxLastMinUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLastMinUnit.Items.AddRange(new object[] {
            "days",
            "hours"});
            this.comboBoxLastMinUnit.Location = new System.Drawing.Point(460, 190);
            this.comboBoxLastMinUnit.Name = "comboBoxLastMinUnit";
            this.comboBoxLastMinUnit.Size = new System.Drawing.Size(70, 21);
            this.comboBoxLastMinUnit.TabIndex = 3;
            // 
            // labelPromoTypeVal
            // 
            this.labelPromoTypeVal.Location = new System.Drawing.Point(545, 193);
            this.labelPromoTypeVal.Name = "labelPromoTypeVal";
            this.labelPromoTypeVal.Size = new System.Drawing.Size(40, 18);
            this.labelPromoTypeVal.Text = "Value";
            // 
            // textBoxPromoTypeVal
            // 
            this.textBoxPromoTypeVal.Location = new System.Drawing.Point(588, 190);
            this.textBoxPromoTypeVal.Name = "textBoxPromoTypeVal";
            this.textBoxPromoTypeVal.Size = new System.Drawing.Size(50, 20);
            this.textBoxPromoTypeVal.TabIndex = 4;
            // 
            // labelPromoChannel
            // 
            this.labelPromoChannel.Location = new System.Drawing.Point(655, 193);
            this.labelPromoChannel.Name = "labelPromoChannel";
            this.labelPromoChannel.Size = new System.Drawing.Size(55, 18);
            this.labelPromoChannel.Text = "Channel";
            // 
            // comboBoxPromoChannel
            // 
            this.comboBoxPromoChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPromoChannel.Items.AddRange(new object[] {
            "Public",
            "Members Only",
            "Mobile Only"});
            this.comboBoxPromoChannel.Location = new System.Drawing.Point(712, 190);
            this.comboBoxPromoChannel.Name = "comboBoxPromoChannel";
            this.comboBoxPromoChannel.Size = new System.Drawing.Size(120, 21);
            this.comboBoxPromoChannel.TabIndex = 5;
            // 
            // labelPromoMinStay
            // 
            this.labelPromoMinStay.Location = new System.Drawing.Point(8, 223);
            this.labelPromoMinStay.Name = "labelPromoMinStay";
            this.labelPromoMinStay.Size = new System.Drawing.Size(60, 18);
            this.labelPromoMinStay.Text = "Min stay";
            // 
            // textBoxPromoMinStay
            // 
            this.textBoxPromoMinStay.Location = new System.Drawing.Point(70, 220);
            this.textBoxPromoMinStay.Name = "textBoxPromoMinStay";
            this.textBoxPromoMinStay.Size = new System.Drawing.Size(50, 20);
            this.textBoxPromoMinStay.TabIndex = 6;
            // 
            // labelPromoDiscount
            // 
            this.labelPromoDiscount.Location = new System.Drawing.Point(135, 223);
            this.labelPromoDiscount.Name = "labelPromoDiscount";
            this.labelPromoDiscount.Size = new System.Drawing.Size(70, 18);
            this.labelPromoDiscount.Text = "Discount %";
            // 
            // textBoxPromoDiscount
            // 
            this.textBoxPromoDiscount.Location = new System.Drawing.Point(210, 220);
            this.textBoxPromoDiscount.Name = "textBoxPromoDiscount";
            this.textBoxPromoDiscount.Size = new System.Drawing.Size(60, 20);
            this.textBoxPromoDiscount.TabIndex = 7;
            // 
            // checkBoxPromoRefund
            // 
            this.checkBoxPromoRefund.Location = new System.Drawing.Point(290, 220);
            this.checkBoxPromoRefund.Name = "checkBoxPromoRefund";
            this.checkBoxPromoRefund.Size = new System.Drawing.Size(120, 20);
            this.checkBoxPromoRefund.TabIndex = 8;
            this.checkBoxPromoRefund.Text = "Non refundable";
            // 
            // checkBoxPromoCC
            // 
            this.checkBoxPromoCC.Location = new System.Drawing.Point(425, 220);
            this.checkBoxPromoCC.Name = "checkBoxPromoCC";
            this.checkBoxPromoCC.Size = new System.Drawing.Size(160, 20);
            this.checkBoxPromoCC.TabIndex = 9;
            this.checkBoxPromoCC.Text = "Requires credit card";
            // 
            // labelPromoBookable
            // 
            this.labelPromoBookable.Location = new System.Drawing.Point(8, 253);
            this.labelPromoBookable.Name = "labelPromoBookable";
            this.labelPromoBookable.Size = new System.Drawing.Size(60, 18);
            this.labelPromoBookable.Text = "Bookable";
            // 
            // PromoBookFrom
            // 
            this.PromoBookFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.PromoBookFrom.Location = new System.Drawing.Point(70, 250);
            this.PromoBookFrom.Name = "PromoBookFrom";
            this.PromoBookFrom.Size = new System.Drawing.Size(100, 20);
            this.PromoBookFrom.TabIndex = 10;
            // 
            // PromoBookTo
            // 
            this.PromoBookTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.PromoBookTo.Location = new System.Drawing.Point(175, 250);
            this.PromoBookTo.Name = "PromoBookTo";
            this.PromoBookTo.Size = new System.Drawing.Size(100, 20);
            this.PromoBookTo.TabIndex = 11;
            // 
            // labelPromoBookTime
            // 
            this.labelPromoBookTime.Location = new System.Drawing.Point(290, 253);
            this.labelPromoBookTime.Name = "labelPromoBookTime";
            this.labelPromoBookTime.Size = new System.Drawing.Size(80, 18);
            this.labelPromoBookTime.Text = "Booking hours";
            // 
            // PromoBookFromTime
            // 
            this.PromoBookFromTime.CustomFormat = "HH:00";
            this.PromoBookFromTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.PromoBookFromTime.Location = new System.Drawing.Point(375, 250);
            this.PromoBookFromTime.Name = "PromoBookFromTime";
            this.PromoBookFromTime.ShowUpDown = true;
            this.PromoBookFromTime.Size = new System.Drawing.Size(70, 20);
            this.PromoBookFromTime.TabIndex = 12;
            // 
            // PromoBookToTime
            // 
            this.PromoBookToTime.CustomFormat = "HH:00";
            this.PromoBookToTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.PromoBookToTime.Location = new System.Drawing.Point(450, 250);
            this.PromoBookToTime.Name = "PromoBookToTime";
            this.PromoBookToTime.ShowUpDown = true;
            this.PromoBookToTime.Size = new System.Drawing.Size(70, 20);
            this.PromoBookToTime.TabIndex = 13;
            // 
            // labelPromoStay
            // 
            this.labelPromoStay.Location = new System.Drawing.Point(8, 283);
            this.labelPromoStay.Name = "labelPromoStay";
            this.labelPromoStay.Size = new System.Drawing.Size(60, 18);
            this.labelPromoStay.Text = "Stay";
            // 
            // PromoStayFrom
            // 
            this.PromoStayFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.PromoStayFrom.Location = new System.Drawing.Point(70, 280);
            this.PromoStayFrom.Name = "PromoStayFrom";
            this.PromoStayFrom.Size = new System.Drawing.Size(100, 20);
            this.PromoStayFrom.TabIndex = 14;
            // 
            // PromoStayTo
            // 
            this.PromoStayTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.PromoStayTo.Location = new System.Drawing.Point(175, 280);
            this.PromoStayTo.Name = "PromoStayTo";
            this.PromoStayTo.Size = new System.Drawing.Size(100, 20);
            this.PromoStayTo.TabIndex = 15;
            // 
            // SunCheckBox .. SatCheckBox
            // 
            this.SunCheckBox.Location = new System.Drawing.Point(290, 280);
            this.SunCheckBox.Name = "SunCheckBox";
            this.SunCheckBox.Size = new System.Drawing.Size(50, 20);
            this.SunCheckBox.Text = "Sun";
            this.MonCheckBox.Location = new System.Drawing.Point(345, 280);
            this.MonCheckBox.Name = "MonCheckBox";
            this.MonCheckBox.Size = new System.Drawing.Size(50, 20);
            this.MonCheckBox.Text = "Mon";
            this.TueCheckBox.Location = new System.Drawing.Point(400, 280);
            this.TueCheckBox.Name = "TueCheckBox";
            this.TueCheckBox.Size = new System.Drawing.Size(50, 20);
            this.TueCheckBox.Text = "Tue";
            this.WedCheckBox.Location = new System.Drawing.Point(455, 280);
            this.WedCheckBox.Name = "WedCheckBox";
            this.WedCheckBox.Size = new System.Drawing.Size(50, 20);
            this.WedCheckBox.Text = "Wed";
            this.ThurCheckBox.Location = new System.Drawing.Point(510, 280);
            this.ThurCheckBox.Name = "ThurCheckBox";
            this.ThurCheckBox.Size = new System.Drawing.Size(50, 20);
            this.ThurCheckBox.Text = "Thu";
            this.FriCheckBox.Location = new System.Drawing.Point(565, 280);
            this.FriCheckBox.Name = "FriCheckBox";
            this.FriCheckBox.Size = new System.Drawing.Size(50, 20);
            this.FriCheckBox.Text = "Fri";
            this.SatCheckBox.Location = new System.Drawing.Point(620, 280);
            this.SatCheckBox.Name = "SatCheckBox";
            this.SatCheckBox.Size = new System.Drawing.Size(50, 20);
            this.SatCheckBox.Text = "Sat";
            // 
            // dateTimePickerExcludedDate
            // 
            this.dateTimePickerExcludedDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerExcludedDate.Location = new System.Drawing.Point(8, 312);
            this.dateTimePickerExcludedDate.Name = "dateTimePickerExcludedDate";
            this.dateTimePickerExcludedDate.Size = new System.Drawing.Size(90, 20);
            // 
            // buttonAddExcludedDate
            // 
            this.buttonAddExcludedDate.Location = new System.Drawing.Point(102, 310);
            this.buttonAddExcludedDate.Name = "buttonAddExcludedDate";
            this.buttonAddExcludedDate.Size = new System.Drawing.Size(26, 24);
            this.buttonAddExcludedDate.Text = "+";
            this.buttonAddExcludedDate.Click += new System.EventHandler(this.buttonAddExcludedDate_Click);
            // 
            // buttonRemoveExcludedDate
            // 
            this.buttonRemoveExcludedDate.Location = new System.Drawing.Point(132, 310);
            this.buttonRemoveExcludedDate.Name = "buttonRemoveExcludedDate";
            this.buttonRemoveExcludedDate.Size = new System.Drawing.Size(26, 24);
            this.buttonRemoveExcludedDate.Text = "-";
            this.buttonRemoveExcludedDate.Click += new System.EventHandler(this.buttonRemoveExcludedDate_Click);
            // 
            // listViewExcludedDates
            // 
            this.listViewExcludedDates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderExcludedDate});
            this.listViewExcludedDates.FullRowSelect = true;
            this.listViewExcludedDates.HideSelection = false;
            this.listViewExcludedDates.Location = new System.Drawing.Point(8, 340);
            this.listViewExcludedDates.Name = "listViewExcludedDates";
            this.listViewExcludedDates.Size = new System.Drawing.Size(150, 210);
            this.listViewExcludedDates.View = System.Windows.Forms.View.Details;
            this.columnHeaderExcludedDate.Text = "Excluded dates";
            this.columnHeaderExcludedDate.Width = 125;
            // 
            // dateTimePickerIncludedDate
            // 
            this.dateTimePickerIncludedDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePickerIncludedDate.Location = new System.Drawing.Point(170, 312);
            this.dateTimePickerIncludedDate.Name = "dateTimePickerIncludedDate";
            this.dateTimePickerIncludedDate.Size = new System.Drawing.Size(90, 20);
            // 
            // buttonAddIncludedDate
            // 
            this.buttonAddIncludedDate.Location = new System.Drawing.Point(264, 310);
            this.buttonAddIncludedDate.Name = "buttonAddIncludedDate";
            this.buttonAddIncludedDate.Size = new System.Drawing.Size(26, 24);
            this.buttonAddIncludedDate.Text = "+";
            this.buttonAddIncludedDate.Click += new System.EventHandler(this.buttonAddIncludedDate_Click);
            // 
            // buttonRemoveIncludedDate
            // 
            this.buttonRemoveIncludedDate.Location = new System.Drawing.Point(294, 310);
            this.buttonRemoveIncludedDate.Name = "buttonRemoveIncludedDate";
            this.buttonRemoveIncludedDate.Size = new System.Drawing.Size(26, 24);
            this.buttonRemoveIncludedDate.Text = "-";
            this.buttonRemoveIncludedDate.Click += new System.EventHandler(this.buttonRemoveIncludedDate_Click);
            // 
            // listViewIncludedDates
            // 
            this.listViewIncludedDates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIncludedDate});
            this.listViewIncludedDates.FullRowSelect = true;
            this.listViewIncludedDates.HideSelection = false;
            this.listViewIncludedDates.Location = new System.Drawing.Point(170, 340);
            this.listViewIncludedDates.Name = "listViewIncludedDates";
            this.listViewIncludedDates.Size = new System.Drawing.Size(150, 210);
            this.listViewIncludedDates.View = System.Windows.Forms.View.Details;
            this.columnHeaderIncludedDate.Text = "Added dates";
            this.columnHeaderIncludedDate.Width = 125;
            // 
            // listViewRooms1
            // 
            this.listViewRooms1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderRooms1});
            this.listViewRooms1.FullRowSelect = true;
            this.listViewRooms1.HideSelection = false;
            this.listViewRooms1.Location = new System.Drawing.Point(335, 312);
            this.listViewRooms1.Name = "listViewRooms1";
            this.listViewRooms1.Size = new System.Drawing.Size(140, 238);
            this.listViewRooms1.View = System.Windows.Forms.View.Details;
            this.columnHeaderRooms1.Text = "Room types";
            this.columnHeaderRooms1.Width = 115;
            // 
            // buttonAddRoom
            // 
            this.buttonAddRoom.Location = new System.Drawing.Point(480, 390);
            this.buttonAddRoom.Name = "buttonAddRoom";
            this.buttonAddRoom.Size = new System.Drawing.Size(30, 26);
            this.buttonAddRoom.Text = ">";
            this.buttonAddRoom.Click += new System.EventHandler(this.buttonAddRoom_Click);
            // 
            // buttonRemoveRoom
            // 
            this.buttonRemoveRoom.Location = new System.Drawing.Point(480, 422);
            this.buttonRemoveRoom.Name = "buttonRemoveRoom";
            this.buttonRemoveRoom.Size = new System.Drawing.Size(30, 26);
            this.buttonRemoveRoom.Text = "<";
            this.buttonRemoveRoom.Click += new System.EventHandler(this.buttonRemoveRoom_Click);
            // 
            // listViewRooms2
            // 
            this.listViewRooms2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderRooms2});
            this.listViewRooms2.FullRowSelect = true;
            this.listViewRooms2.HideSelection = false;
            this.listViewRooms2.Location = new System.Drawing.Point(515, 312);
            this.listViewRooms2.Name = "listViewRooms2";
            this.listViewRooms2.Size = new System.Drawing.Size(140, 238);
            this.listViewRooms2.View = System.Windows.Forms.View.Details;
            this.columnHeaderRooms2.Text = "Promotion rooms";
            this.columnHeaderRooms2.Width = 115;
            // 
            // listViewRates1
            // 
            this.listViewRates1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderRates1});
            this.listViewRates1.FullRowSelect = true;
            this.listViewRates1.HideSelection = false;
            this.listViewRates1.Location = new System.Drawing.Point(665, 312);
            this.listViewRates1.Name = "listViewRates1";
            this.listViewRates1.Size = new System.Drawing.Size(130, 238);
            this.listViewRates1.View = System.Windows.Forms.View.Details;
            this.columnHeaderRates1.Text = "Rates";
            this.columnHeaderRates1.Width = 105;
            // 
            // buttonAddRate
            // 
            this.buttonAddRate.Location = new System.Drawing.Point(800, 390);
            this.buttonAddRate.Name = "buttonAddRate";
            this.buttonAddRate.Size = new System.Drawing.Size(30, 26);
            this.buttonAddRate.Text = ">";
            this.buttonAddRate.Click += new System.EventHandler(this.buttonAddRate_Click);
            // 
            // buttonRemoveRate
            // 
            this.buttonRemoveRate.Location = new System.Drawing.Point(800, 422);
            this.buttonRemoveRate.Name = "buttonRemoveRate";
            this.buttonRemoveRate.Size = new System.Drawing.Size(30, 26);
            this.buttonRemoveRate.Text = "<";
            this.buttonRemoveRate.Click += new System.EventHandler(this.buttonRemoveRate_Click);
            // 
            // listViewRates2
            // 
            this.listViewRates2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderRates2});
            this.listViewRates2.FullRowSelect = true;
            this.listViewRates2.HideSelection = false;
            this.listViewRates2.Location = new System.Drawing.Point(835, 312);
            this.listViewRates2.Name = "listViewRates2";
            this.listViewRates2.Size = new System.Drawing.Size(130, 238);
            this.listViewRates2.View = System.Windows.Forms.View.Details;
            this.columnHeaderRates2.Text = "Promotion rates";
            this.columnHeaderRates2.Width = 105;
            // 
            // buttonAddPromo
            // 
            this.buttonAddPromo.Location = new System.Drawing.Point(8, 562);
            this.buttonAddPromo.Name = "buttonAddPromo";
            this.buttonAddPromo.Size = new System.Drawing.Size(130, 28);
            this.buttonAddPromo.TabIndex = 20;
            this.buttonAddPromo.Text = "Add / Update";
            this.buttonAddPromo.Click += new System.EventHandler(this.buttonAddPromo_Click);
            // 
            // buttonRemovePromo
            // 
            this.buttonRemovePromo.Location = new System.Drawing.Point(144, 562);
            this.buttonRemovePromo.Name = "buttonRemovePromo";
            this.buttonRemovePromo.Size = new System.Drawing.Size(130, 28);
            this.buttonRemovePromo.TabIndex = 21;
            this.buttonRemovePromo.Text = "Remove";
            this.buttonRemovePromo.Click += new System.EventHandler(this.buttonRemovePromo_Click);
            // 
            // buttonClearPromo
            // 
            this.buttonClearPromo.Location = new System.Drawing.Point(280, 562);
            this.buttonClearPromo.Name = "buttonClearPromo";
            this.buttonClearPromo.Size = new System.Drawing.Size(130, 28);
            this.buttonClearPromo.TabIndex = 22;
            this.buttonClearPromo.Text = "New";
            this.buttonClearPromo.Click += new System.EventHandler(this.buttonClearPromo_Click);
            // 
            // buttonUploadPromotions
            // 
            this.buttonUploadPromotions.Location = new System.Drawing.Point(815, 562);
            this.buttonUploadPromotions.Name = "buttonUploadPromotions";
            this.buttonUploadPromotions.Size = new System.Drawing.Size(150, 28);
            this.buttonUploadPromotions.TabIndex = 23;
            this.buttonUploadPromotions.Text = "Upload Promotions";
            this.buttonUploadPromotions.Click += new System.EventHandler(this.buttonUploadPromotions_Click);
            // 
            // tabPageOpportunities
            // 
            this.tabPageOpportunities.Controls.Add(this.listViewOppCategories);
            this.tabPageOpportunities.Controls.Add(this.listViewOpportunities);
            this.tabPageOpportunities.Controls.Add(this.textBoxOpportunity);
            this.tabPageOpportunities.Location = new System.Drawing.Point(4, 22);
            this.tabPageOpportunities.Name = "tabPageOpportunities";
            this.tabPageOpportunities.Size = new System.Drawing.Size(976, 604);
            this.tabPageOpportunities.TabIndex = 8;
            this.tabPageOpportunities.Text = "Opportunities";
            this.tabPageOpportunities.UseVisualStyleBackColor = true;
            // 
            // listViewOppCategories
            // 
            this.listViewOppCategories.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderOppCategory});
            this.listViewOppCategories.FullRowSelect = true;
            this.listViewOppCategories.HideSelection = false;
            this.listViewOppCategories.Location = new System.Drawing.Point(8, 8);
            this.listViewOppCategories.MultiSelect = false;
            this.listViewOppCategories.Name = "listViewOppCategories";
            this.listViewOppCategories.Size = new System.Drawing.Size(250, 584);
            this.listViewOppCategories.View = System.Windows.Forms.View.Details;
            this.listViewOppCategories.SelectedIndexChanged += new System.EventHandler(this.listViewOppCategories_SelectedIndexChanged);
            this.columnHeaderOppCategory.Text = "Category";
            this.columnHeaderOppCategory.Width = 225;
            // 
            // listViewOpportunities
            // 
            this.listViewOpportunities.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderOppTitle,
            this.columnHeaderOppDescription});
            this.listViewOpportunities.FullRowSelect = true;
            this.listViewOpportunities.HideSelection = false;
            this.listViewOpportunities.Location = new System.Drawing.Point(266, 8);
            this.listViewOpportunities.MultiSelect = false;
            this.listViewOpportunities.Name = "listViewOpportunities";
            this.listViewOpportunities.Size = new System.Drawing.Size(700, 400);
            this.listViewOpportunities.View = System.Windows.Forms.View.Details;
            this.listViewOpportunities.SelectedIndexChanged += new System.EventHandler(this.listViewOpportunities_SelectedIndexChanged);
            this.columnHeaderOppTitle.Text = "Opportunity";
            this.columnHeaderOppTitle.Width = 250;
            this.columnHeaderOppDescription.Text = "Description";
            this.columnHeaderOppDescription.Width = 420;
            // 
            // textBoxOpportunity
            // 
            this.textBoxOpportunity.Location = new System.Drawing.Point(266, 416);
            this.textBoxOpportunity.Multiline = true;
            this.textBoxOpportunity.Name = "textBoxOpportunity";
            this.textBoxOpportunity.ReadOnly = true;
            this.textBoxOpportunity.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxOpportunity.Size = new System.Drawing.Size(700, 176);
            // 
            // tabPageUpload
            // 
            this.tabPageUpload.Controls.Add(this.buttonUploadRooms);
            this.tabPageUpload.Controls.Add(this.buttonUploadRates);
            this.tabPageUpload.Controls.Add(this.buttonUploadRoomRateInfo);
            this.tabPageUpload.Controls.Add(this.buttonCheck);
            this.tabPageUpload.Controls.Add(this.buttonOpen);
            this.tabPageUpload.Controls.Add(this.buttonCloseProp);
            this.tabPageUpload.Location = new System.Drawing.Point(4, 22);
            this.tabPageUpload.Name = "tabPageUpload";
            this.tabPageUpload.Size = new System.Drawing.Size(976, 604);
            this.tabPageUpload.TabIndex = 9;
            this.tabPageUpload.Text = "Upload";
            this.tabPageUpload.UseVisualStyleBackColor = true;
            // 
            // buttonUploadRooms
            // 
            this.buttonUploadRooms.Location = new System.Drawing.Point(16, 16);
            this.buttonUploadRooms.Name = "buttonUploadRooms";
            this.buttonUploadRooms.Size = new System.Drawing.Size(300, 32);
            this.buttonUploadRooms.TabIndex = 0;
            this.buttonUploadRooms.Text = "1. Upload Rooms";
            this.buttonUploadRooms.Click += new System.EventHandler(this.buttonUploadRooms_Click);
            // 
            // buttonUploadRates
            // 
            this.buttonUploadRates.Enabled = false;
            this.buttonUploadRates.Location = new System.Drawing.Point(16, 56);
            this.buttonUploadRates.Name = "buttonUploadRates";
            this.buttonUploadRates.Size = new System.Drawing.Size(300, 32);
            this.buttonUploadRates.TabIndex = 1;
            this.buttonUploadRates.Text = "2. Upload Rates";
            this.buttonUploadRates.Click += new System.EventHandler(this.buttonUploadRates_Click);
            // 
            // buttonUploadRoomRateInfo
            // 
            this.buttonUploadRoomRateInfo.Enabled = false;
            this.buttonUploadRoomRateInfo.Location = new System.Drawing.Point(16, 96);
            this.buttonUploadRoomRateInfo.Name = "buttonUploadRoomRateInfo";
            this.buttonUploadRoomRateInfo.Size = new System.Drawing.Size(300, 32);
            this.buttonUploadRoomRateInfo.TabIndex = 2;
            this.buttonUploadRoomRateInfo.Text = "3. Upload Room Rate Info";
            this.buttonUploadRoomRateInfo.Click += new System.EventHandler(this.buttonUploadRoomRateInfo_Click);
            // 
            // buttonCheck
            // 
            this.buttonCheck.Enabled = false;
            this.buttonCheck.Location = new System.Drawing.Point(16, 136);
            this.buttonCheck.Name = "buttonCheck";
            this.buttonCheck.Size = new System.Drawing.Size(300, 32);
            this.buttonCheck.TabIndex = 3;
            this.buttonCheck.Text = "4. Check Property";
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Enabled = false;
            this.buttonOpen.Location = new System.Drawing.Point(16, 176);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(300, 32);
            this.buttonOpen.TabIndex = 4;
            this.buttonOpen.Text = "5. Open Property";
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            // 
            // buttonCloseProp
            // 
            this.buttonCloseProp.Enabled = false;
            this.buttonCloseProp.Location = new System.Drawing.Point(16, 216);
            this.buttonCloseProp.Name = "buttonCloseProp";
            this.buttonCloseProp.Size = new System.Drawing.Size(300, 32);
            this.buttonCloseProp.TabIndex = 5;
            this.buttonCloseProp.Text = "6. Close Property";
            this.buttonCloseProp.Click += new System.EventHandler(this.buttonCloseProp_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.buttondataGridViewSetupRoomsChange);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(1000, 40);
            // 
            // buttondataGridViewSetupRoomsChange
            // 
            this.buttondataGridViewSetupRoomsChange.Location = new System.Drawing.Point(8, 6);
            this.buttondataGridViewSetupRoomsChange.Name = "buttondataGridViewSetupRoomsChange";
            this.buttondataGridViewSetupRoomsChange.Size = new System.Drawing.Size(170, 28);
            this.buttondataGridViewSetupRoomsChange.TabIndex = 1;
            this.buttondataGridViewSetupRoomsChange.Text = "Change Room Type";
            this.buttondataGridViewSetupRoomsChange.Visible = false;
            this.buttondataGridViewSetupRoomsChange.Click += new System.EventHandler(this.buttondataGridViewSetupRoomsChange_Click);
            // 
            // PictureContextMenu
            // 
            this.PictureContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.AddMenuItem,
            this.AddDescriptionMenuItem,
            this.RemoveMenuItem,
            this.PreviewMenuItem});
            this.PictureContextMenu.Popup += new System.EventHandler(this.PictureContextMenu_Popup);
            this.AddMenuItem.Index = 0;
            this.AddMenuItem.Text = "Add Image";
            this.AddMenuItem.Click += new System.EventHandler(this.AddMenuItem_Click);
            this.AddDescriptionMenuItem.Index = 1;
            this.AddDescriptionMenuItem.Text = "Tag Image";
            this.AddDescriptionMenuItem.Click += new System.EventHandler(this.AddDescription_Click);
            this.RemoveMenuItem.Index = 2;
            this.RemoveMenuItem.Text = "Remove Image";
            this.RemoveMenuItem.Click += new System.EventHandler(this.RemoveMenuItem_Click);
            this.PreviewMenuItem.Index = 3;
            this.PreviewMenuItem.Text = "Preview Images";
            this.PreviewMenuItem.Click += new System.EventHandler(this.PreviewMenuItem_Click);
            // 
            // OpenFileDialog
            // 
            this.OpenFileDialog.Filter = "All Image Files (*.bmp;*.jpg;*.png;*.gif)|*.bmp;*.jpg;*.png;*.gif";
            this.OpenFileDialog.FileOk += new System.ComponentModel.CancelEventHandler(this.OpenFileDialog_FileOk);
            // 
            // BookingCom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 680);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.panelBottom);
            this.Name = "BookingCom";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Booking.com";
            this.Load += new System.EventHandler(this.BookingCom_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageProperty.ResumeLayout(false);
            this.tabPageProperty.PerformLayout();
            this.groupBoxLogo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.tabPageRoomTypeSetup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupRooms)).EndInit();
            this.tabPageRooms.ResumeLayout(false);
            this.tabPageRates.ResumeLayout(false);
            this.RoomRateSetup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupRoomRateInfo)).EndInit();
            this.tabPageGallery.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGallery)).EndInit();
            this.tabPageContent1.ResumeLayout(false);
            this.tabPagePromotions.ResumeLayout(false);
            this.tabPagePromotions.PerformLayout();
            this.tabPageOpportunities.ResumeLayout(false);
            this.tabPageOpportunities.PerformLayout();
            this.tabPageUpload.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageProperty;
        private System.Windows.Forms.Label labelVenue;
        private System.Windows.Forms.Label labelVenueName;
        private System.Windows.Forms.Label labelHotelCode;
        private System.Windows.Forms.TextBox textBoxHotelCode;
        private System.Windows.Forms.CheckBox checkBoxCAPIAuthorised;
        private System.Windows.Forms.CheckBox checkBoxHasRestaurant;
        private System.Windows.Forms.Button buttonPullProperty;
        private System.Windows.Forms.Button buttonSaveProperty;
        private System.Windows.Forms.Button buttonGetGPS;
        private System.Windows.Forms.GroupBox groupBoxLogo;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private Channels.BookingComInfo bookingComInfo1;
        private System.Windows.Forms.TabPage tabPageRoomTypeSetup;
        private System.Windows.Forms.DataGridView dataGridViewSetupRooms;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProductTypeID;
        private System.Windows.Forms.DataGridViewTextBoxColumn RoomTypeName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rooms;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewComboBoxColumn BookingComRoomType;
        private System.Windows.Forms.DataGridViewComboBoxColumn BookingComRoomName;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxPax;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxPaxAdults;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxPaxChild1;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxPaxChild2;
        private System.Windows.Forms.DataGridViewTextBoxColumn MaxPaxChild3;
        private System.Windows.Forms.DataGridViewImageColumn Image1;
        private System.Windows.Forms.DataGridViewImageColumn Image2;
        private System.Windows.Forms.DataGridViewImageColumn Image3;
        private System.Windows.Forms.DataGridViewImageColumn Image4;
        private System.Windows.Forms.DataGridViewTextBoxColumn VideoLink;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeTime;
        private System.Windows.Forms.DataGridViewCheckBoxColumn AlwaysVisible;
        private System.Windows.Forms.TabPage tabPageRooms;
        private Channels.ChannelRoomSelect UserControlRoomSelect;
        private System.Windows.Forms.TabPage tabPageRates;
        private Channels.ChannelRateSetup UserControlRateSetup;
        private System.Windows.Forms.TabPage RoomRateSetup;
        private System.Windows.Forms.DataGridView dataGridViewSetupRoomRateInfo;
        private System.Windows.Forms.DataGridViewTextBoxColumn PolicySetupID;
        private System.Windows.Forms.DataGridViewTextBoxColumn PolicyProductTypeID;
        private System.Windows.Forms.DataGridViewTextBoxColumn PolicyRateNameID;
        private System.Windows.Forms.DataGridViewTextBoxColumn PolicyRateName;
        private System.Windows.Forms.DataGridViewTextBoxColumn PolicyRoomType;
        private System.Windows.Forms.DataGridViewComboBoxColumn CancelBeforeCharge;
        private System.Windows.Forms.DataGridViewComboBoxColumn CancelUntil;
        private System.Windows.Forms.DataGridViewComboBoxColumn CancelAfterCharge;
        private System.Windows.Forms.DataGridViewTextBoxColumn MealPlan;
        private System.Windows.Forms.TabPage tabPageGallery;
        private System.Windows.Forms.DataGridView dataGridViewGallery;
        private System.Windows.Forms.TabPage tabPageContent1;
        private Channels.BookingComInfo bookingComInfo2;
        private System.Windows.Forms.TabPage tabPagePromotions;
        private System.Windows.Forms.ListView listViewPromotions;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoType;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoName;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoUnit;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoValue;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoChannel;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoRefund;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoCC;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoMinStay;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoDiscount;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoBookable;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoBookTime;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoStay;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoExcluded;
        private System.Windows.Forms.ColumnHeader columnHeaderPromoAdded;
        private System.Windows.Forms.Label labelPromoName;
        private System.Windows.Forms.TextBox textBoxPromoName;
        private System.Windows.Forms.Label labelPromoType;
        private System.Windows.Forms.ComboBox comboBoxPromoType;
        private System.Windows.Forms.Label labelLastMinUnit;
        private System.Windows.Forms.ComboBox comboBoxLastMinUnit;
        private System.Windows.Forms.Label labelPromoTypeVal;
        private System.Windows.Forms.TextBox textBoxPromoTypeVal;
        private System.Windows.Forms.Label labelPromoChannel;
        private System.Windows.Forms.ComboBox comboBoxPromoChannel;
        private System.Windows.Forms.Label labelPromoMinStay;
        private System.Windows.Forms.TextBox textBoxPromoMinStay;
        private System.Windows.Forms.Label labelPromoDiscount;
        private System.Windows.Forms.TextBox textBoxPromoDiscount;
        private System.Windows.Forms.CheckBox checkBoxPromoRefund;
        private System.Windows.Forms.CheckBox checkBoxPromoCC;
        private System.Windows.Forms.Label labelPromoBookable;
        private System.Windows.Forms.DateTimePicker PromoBookFrom;
        private System.Windows.Forms.DateTimePicker PromoBookTo;
        private System.Windows.Forms.Label labelPromoBookTime;
        private System.Windows.Forms.DateTimePicker PromoBookFromTime;
        private System.Windows.Forms.DateTimePicker PromoBookToTime;
        private System.Windows.Forms.Label labelPromoStay;
        private System.Windows.Forms.DateTimePicker PromoStayFrom;
        private System.Windows.Forms.DateTimePicker PromoStayTo;
        private System.Windows.Forms.CheckBox SunCheckBox;
        private System.Windows.Forms.CheckBox MonCheckBox;
        private System.Windows.Forms.CheckBox TueCheckBox;
        private System.Windows.Forms.CheckBox WedCheckBox;
        private System.Windows.Forms.CheckBox ThurCheckBox;
        private System.Windows.Forms.CheckBox FriCheckBox;
        private System.Windows.Forms.CheckBox SatCheckBox;
        private System.Windows.Forms.DateTimePicker dateTimePickerExcludedDate;
        private System.Windows.Forms.Button buttonAddExcludedDate;
        private System.Windows.Forms.Button buttonRemoveExcludedDate;
        private System.Windows.Forms.ListView listViewExcludedDates;
        private System.Windows.Forms.ColumnHeader columnHeaderExcludedDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerIncludedDate;
        private System.Windows.Forms.Button buttonAddIncludedDate;
        private System.Windows.Forms.Button buttonRemoveIncludedDate;
        private System.Windows.Forms.ListView listViewIncludedDates;
        private System.Windows.Forms.ColumnHeader columnHeaderIncludedDate;
        private System.Windows.Forms.ListView listViewRooms1;
        private System.Windows.Forms.ColumnHeader columnHeaderRooms1;
        private System.Windows.Forms.Button buttonAddRoom;
        private System.Windows.Forms.Button buttonRemoveRoom;
        private System.Windows.Forms.ListView listViewRooms2;
        private System.Windows.Forms.ColumnHeader columnHeaderRooms2;
        private System.Windows.Forms.ListView listViewRates1;
        private System.Windows.Forms.ColumnHeader columnHeaderRates1;
        private System.Windows.Forms.Button buttonAddRate;
        private System.Windows.Forms.Button buttonRemoveRate;
        private System.Windows.Forms.ListView listViewRates2;
        private System.Windows.Forms.ColumnHeader columnHeaderRates2;
        private System.Windows.Forms.Button buttonAddPromo;
        private System.Windows.Forms.Button buttonRemovePromo;
        private System.Windows.Forms.Button buttonClearPromo;
        private System.Windows.Forms.Button buttonUploadPromotions;
        private System.Windows.Forms.TabPage tabPageOpportunities;
        private System.Windows.Forms.ListView listViewOppCategories;
        private System.Windows.Forms.ColumnHeader columnHeaderOppCategory;
        private System.Windows.Forms.ListView listViewOpportunities;
        private System.Windows.Forms.ColumnHeader columnHeaderOppTitle;
        private System.Windows.Forms.ColumnHeader columnHeaderOppDescription;
        private System.Windows.Forms.TextBox textBoxOpportunity;
        private System.Windows.Forms.TabPage tabPageUpload;
        private System.Windows.Forms.Button buttonUploadRooms;
        private System.Windows.Forms.Button buttonUploadRates;
        private System.Windows.Forms.Button buttonUploadRoomRateInfo;
        private System.Windows.Forms.Button buttonCheck;
        private System.Windows.Forms.Button buttonOpen;
        private System.Windows.Forms.Button buttonCloseProp;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button buttondataGridViewSetupRoomsChange;
        private System.Windows.Forms.ContextMenu PictureContextMenu;
        private System.Windows.Forms.MenuItem AddMenuItem;
        private System.Windows.Forms.MenuItem AddDescriptionMenuItem;
        private System.Windows.Forms.MenuItem RemoveMenuItem;
        private System.Windows.Forms.MenuItem PreviewMenuItem;
        private System.Windows.Forms.OpenFileDialog OpenFileDialog;
    }
}
