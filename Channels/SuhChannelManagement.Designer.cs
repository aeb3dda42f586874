namespace Channels
{
    partial class SuhChannelManagement
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.tabControlInternet = new System.Windows.Forms.TabControl();
            this.tabPageChannels = new System.Windows.Forms.TabPage();
            this.dataGridViewSetupChannels = new System.Windows.Forms.DataGridView();
            this.ChannelID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProductID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RoomName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.WebRoomID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Online = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ShowCRS = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ShowWebsite = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ShowIntegrator = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.labelRoomsToBeUploaded = new System.Windows.Forms.Label();
            this.buttonUploadVenueChannels = new System.Windows.Forms.Button();
            this.tabPageRates = new System.Windows.Forms.TabPage();
            this.dataGridViewSetupRates = new System.Windows.Forms.DataGridView();
            this.RateNameID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CalendarDisplay = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.RateName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LastDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RateType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ChannelNames = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UploadRates = new System.Windows.Forms.DataGridViewButtonColumn();
            this.RateChangeButton = new System.Windows.Forms.Button();
            this.RatesSaveButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.tabControlInternet.SuspendLayout();
            this.tabPageChannels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupChannels)).BeginInit();
            this.tabPageRates.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupRates)).BeginInit();
            this.SuspendLayout();
            //
            // tabControlInternet
            //
            this.tabControlInternet.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControlInternet.Controls.Add(this.tabPageChannels);
            this.tabControlInternet.Controls.Add(this.tabPageRates);
            this.tabControlInternet.Location = new System.Drawing.Point(8, 8);
            this.tabControlInternet.Name = "tabControlInternet";
            this.tabControlInternet.SelectedIndex = 0;
            this.tabControlInternet.Size = new System.Drawing.Size(884, 470);
            this.tabControlInternet.TabIndex = 0;
            this.tabControlInternet.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControlInternet_Selecting);
            //
            // tabPageChannels
            //
            this.tabPageChannels.Controls.Add(this.dataGridViewSetupChannels);
            this.tabPageChannels.Controls.Add(this.labelRoomsToBeUploaded);
            this.tabPageChannels.Controls.Add(this.buttonUploadVenueChannels);
            this.tabPageChannels.Location = new System.Drawing.Point(4, 22);
            this.tabPageChannels.Name = "tabPageChannels";
            this.tabPageChannels.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageChannels.Size = new System.Drawing.Size(876, 444);
            this.tabPageChannels.TabIndex = 0;
            this.tabPageChannels.Text = "Channels";
            this.tabPageChannels.UseVisualStyleBackColor = true;
            //
            // dataGridViewSetupChannels
            //
            this.dataGridViewSetupChannels.AllowUserToAddRows = false;
            this.dataGridViewSetupChannels.AllowUserToDeleteRows = false;
            this.dataGridViewSetupChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewSetupChannels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSetupChannels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ChannelID,
            this.ChannelName,
            this.ProductID,
            this.RoomName,
            this.WebRoomID,
            this.Online,
            this.ShowCRS,
            this.ShowWebsite,
            this.ShowIntegrator});
            this.dataGridViewSetupChannels.Location = new System.Drawing.Point(6, 6);
            this.dataGridViewSetupChannels.MultiSelect = false;
            this.dataGridViewSetupChannels.Name = "dataGridViewSetupChannels";
            this.dataGridViewSetupChannels.ReadOnly = true;
            this.dataGridViewSetupChannels.RowHeadersVisible = false;
            this.dataGridViewSetupChannels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSetupChannels.Size = new System.Drawing.Size(864, 396);
            this.dataGridViewSetupChannels.TabIndex = 0;
            //
            // ChannelID
            //
            this.ChannelID.HeaderText = "ChannelID";
            this.ChannelID.Name = "ChannelID";
            this.ChannelID.Visible = false;
            //
            // ChannelName
            //
            this.ChannelName.HeaderText = "Channel";
            this.ChannelName.Name = "ChannelName";
            this.ChannelName.Width = 180;
            //
            // ProductID
            //
            this.ProductID.HeaderText = "ProductID";
            this.ProductID.Name = "ProductID";
            this.ProductID.Visible = false;
            //
            // RoomName
            //
            this.RoomName.HeaderText = "Room";
            this.RoomName.Name = "RoomName";
            this.RoomName.Width = 200;
            //
            // WebRoomID
            //
            this.WebRoomID.HeaderText = "Web Room ID";
            this.WebRoomID.Name = "WebRoomID";
            this.WebRoomID.Width = 90;
            //
            // Online
            //
            this.Online.HeaderText = "Online";
            this.Online.Name = "Online";
            this.Online.Width = 70;
            //
            // ShowCRS
            //
            this.ShowCRS.HeaderText = "CRS";
            this.ShowCRS.Name = "ShowCRS";
            this.ShowCRS.Width = 70;
            //
            // ShowWebsite
            //
            this.ShowWebsite.HeaderText = "Website";
            this.ShowWebsite.Name = "ShowWebsite";
            this.ShowWebsite.Width = 70;
            //
            // ShowIntegrator
            //
            this.ShowIntegrator.HeaderText = "Integrator";
            this.ShowIntegrator.Name = "ShowIntegrator";
            this.ShowIntegrator.Width = 70;
            //
            // labelRoomsToBeUploaded
            //
            this.labelRoomsToBeUploaded.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelRoomsToBeUploaded.AutoSize = true;
            this.labelRoomsToBeUploaded.Location = new System.Drawing.Point(6, 417);
            this.labelRoomsToBeUploaded.Name = "labelRoomsToBeUploaded";
            this.labelRoomsToBeUploaded.Size = new System.Drawing.Size(0, 13);
            this.labelRoomsToBeUploaded.TabIndex = 1;
            //
            // buttonUploadVenueChannels
            //
            this.buttonUploadVenueChannels.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUploadVenueChannels.Location = new System.Drawing.Point(720, 410);
            this.buttonUploadVenueChannels.Name = "buttonUploadVenueChannels";
            this.buttonUploadVenueChannels.Size = new System.Drawing.Size(150, 27);
            this.buttonUploadVenueChannels.TabIndex = 2;
            this.buttonUploadVenueChannels.Text = "Upload Venue Channels";
            this.buttonUploadVenueChannels.UseVisualStyleBackColor = true;
            this.buttonUploadVenueChannels.Click += new System.EventHandler(this.buttonUploadVenueChannels_Click);
            //
            // tabPageRates
            //
            this.tabPageRates.Controls.Add(this.dataGridViewSetupRates);
            this.tabPageRates.Controls.Add(this.RateChangeButton);
            this.tabPageRates.Controls.Add(this.RatesSaveButton);
            this.tabPageRates.Location = new System.Drawing.Point(4, 22);
            this.tabPageRates.Name = "tabPageRates";
            this.tabPageRates.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageRates.Size = new System.Drawing.Size(876, 444);
            this.tabPageRates.TabIndex = 1;
            this.tabPageRates.Text = "Rates";
            this.tabPageRates.UseVisualStyleBackColor = true;
            //
            // dataGridViewSetupRates
            //
            this.dataGridViewSetupRates.AllowUserToAddRows = false;
            this.dataGridViewSetupRates.AllowUserToDeleteRows = false;
            this.dataGridViewSetupRates.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewSetupRates.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSetupRates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RateNameID,
            this.CalendarDisplay,
            this.RateName,
            this.Description,
            this.LastDate,
            this.RateType,
            this.ChannelNames,
            this.UploadRates});
            this.dataGridViewSetupRates.Location = new System.Drawing.Point(6, 6);
            this.dataGridViewSetupRates.MultiSelect = false;
            this.dataGridViewSetupRates.Name = "dataGridViewSetupRates";
            this.dataGridViewSetupRates.ReadOnly = true;
            this.dataGridViewSetupRates.RowHeadersVisible = false;
            this.dataGridViewSetupRates.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewSetupRates.Size = new System.Drawing.Size(864, 396);
            this.dataGridViewSetupRates.TabIndex = 0;
            this.dataGridViewSetupRates.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSetupRates_CellClick);
            this.dataGridViewSetupRates.DoubleClick += new System.EventHandler(this.dataGridViewSetupRates_DoubleClick);
            //
            // RateNameID
            //
            this.RateNameID.HeaderText = "RateNameID";
            this.RateNameID.Name = "RateNameID";
            this.RateNameID.Visible = false;
            //
            // CalendarDisplay
            //
            this.CalendarDisplay.HeaderText = "Calendar";
            this.CalendarDisplay.Name = "CalendarDisplay";
            this.CalendarDisplay.ReadOnly = true;
            this.CalendarDisplay.Width = 60;
            //
            // RateName
            //
            this.RateName.HeaderText = "Rate";
            this.RateName.Name = "RateName";
            this.RateName.Width = 160;
            //
            // Description
            //
            this.Description.HeaderText = "Description";
            this.Description.Name = "Description";
            this.Description.Width = 200;
            //
            // LastDate
            //
            this.LastDate.HeaderText = "Last Date";
            this.LastDate.Name = "LastDate";
            this.LastDate.Width = 100;
            //
            // RateType
            //
            this.RateType.HeaderText = "Type";
            this.RateType.Name = "RateType";
            this.RateType.Width = 80;
            //
            // ChannelNames
            //
            this.ChannelNames.HeaderText = "Channels";
            this.ChannelNames.Name = "ChannelNames";
            this.ChannelNames.Width = 150;
            //
            // UploadRates
            //
            this.UploadRates.HeaderText = "Upload";
            this.UploadRates.Name = "UploadRates";
            this.UploadRates.Text = "Upload";
            this.UploadRates.Width = 60;
            //
            // RateChangeButton
            //
            this.RateChangeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.RateChangeButton.Location = new System.Drawing.Point(660, 410);
            this.RateChangeButton.Name = "RateChangeButton";
            this.RateChangeButton.Size = new System.Drawing.Size(100, 27);
            this.RateChangeButton.TabIndex = 1;
            this.RateChangeButton.Text = "Change";
            this.RateChangeButton.UseVisualStyleBackColor = true;
            this.RateChangeButton.Click += new System.EventHandler(this.RateChangeButton_Click);
            //
            // RatesSaveButton
            //
            this.RatesSaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.RatesSaveButton.Location = new System.Drawing.Point(770, 410);
            this.RatesSaveButton.Name = "RatesSaveButton";
            this.RatesSaveButton.Size = new System.Drawing.Size(100, 27);
            this.RatesSaveButton.TabIndex = 2;
            this.RatesSaveButton.Text = "Save";
            this.RatesSaveButton.UseVisualStyleBackColor = true;
            this.RatesSaveButton.Click += new System.EventHandler(this.RatesSaveButton_Click);
            //
            // CloseButton
            //
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CloseButton.Location = new System.Drawing.Point(792, 486);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(100, 27);
            this.CloseButton.TabIndex = 1;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            //
            // SuhChannelManagement
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseButton;
            this.ClientSize = new System.Drawing.Size(900, 521);
            this.Controls.Add(this.tabControlInternet);
            this.Controls.Add(this.CloseButton);
            this.Name = "SuhChannelManagement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Channel Management";
            this.Load += new System.EventHandler(this.SuhChannelManagement_Load);
            this.tabControlInternet.ResumeLayout(false);
            this.tabPageChannels.ResumeLayout(false);
            this.tabPageChannels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupChannels)).EndInit();
            this.tabPageRates.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSetupRates)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabControlInternet;
        private System.Windows.Forms.TabPage tabPageChannels;
        private System.Windows.Forms.DataGridView dataGridViewSetupChannels;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProductID;
        private System.Windows.Forms.DataGridViewTextBoxColumn RoomName;
        private System.Windows.Forms.DataGridViewTextBoxColumn WebRoomID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Online;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ShowCRS;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ShowWebsite;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ShowIntegrator;
        private System.Windows.Forms.Label labelRoomsToBeUploaded;
        private System.Windows.Forms.Button buttonUploadVenueChannels;
        private System.Windows.Forms.TabPage tabPageRates;
        private System.Windows.Forms.DataGridView dataGridViewSetupRates;
        private System.Windows.Forms.DataGridViewTextBoxColumn RateNameID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn CalendarDisplay;
        private System.Windows.Forms.DataGridViewTextBoxColumn RateName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Description;
        private System.Windows.Forms.DataGridViewTextBoxColumn LastDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn RateType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ChannelNames;
        private System.Windows.Forms.DataGridViewButtonColumn UploadRates;
        private System.Windows.Forms.Button RateChangeButton;
        private System.Windows.Forms.Button RatesSaveButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
