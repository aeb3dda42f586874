-- Tables of the CRS server stand-in (stubs/CrsServer): Crs* hold the CRS's own data, Bdc* hold
-- the Booking.com side's copy of what was uploaded to it. The program's own tables are in
-- Database/Schema.sql.

CREATE TABLE CrsVenues (
    VenueID INT NOT NULL PRIMARY KEY,
    Name NVARCHAR(100) NULL,
    CRSActive BIT NOT NULL DEFAULT 0,
    Child1Text NVARCHAR(50) NULL,
    Child2Text NVARCHAR(50) NULL,
    Child3Text NVARCHAR(50) NULL,
    InterfaceUserID INT NOT NULL DEFAULT -1,
    CalendarDisplay NVARCHAR(50) NULL,
    EmailManager NVARCHAR(100) NULL,
    CurrencySymbol NVARCHAR(10) NULL,
    DepositPackage BIT NOT NULL DEFAULT 0,
    ProFormaPackage BIT NOT NULL DEFAULT 0,
    QuotationPackage BIT NOT NULL DEFAULT 0,
    InvoicePackage BIT NOT NULL DEFAULT 0,
    WaitlistPackage BIT NOT NULL DEFAULT 0,
    DepositBanking BIT NOT NULL DEFAULT 0,
    ProFormaBanking BIT NOT NULL DEFAULT 0,
    QuotationBanking BIT NOT NULL DEFAULT 0,
    InvoiceBanking BIT NOT NULL DEFAULT 0,
    WaitlistBanking BIT NOT NULL DEFAULT 0,
    DepositCancel BIT NOT NULL DEFAULT 0,
    ProFormaCancel BIT NOT NULL DEFAULT 0,
    QuotationCancel BIT NOT NULL DEFAULT 0,
    InvoiceCancel BIT NOT NULL DEFAULT 0,
    WaitlistCancel BIT NOT NULL DEFAULT 0
);

CREATE TABLE CrsUsers (
    UserID INT NOT NULL PRIMARY KEY,
    Name NVARCHAR(100) NULL
);

-- Rights: the menu item IDs a user may execute.
CREATE TABLE CrsUserRights (
    UserID INT NOT NULL,
    MenuItemID INT NOT NULL
);

CREATE TABLE CrsImages (
    ImageID INT IDENTITY(1,1) PRIMARY KEY,
    ImageData VARBINARY(MAX) NULL,
    BDCTagID INT NOT NULL DEFAULT -1,
    IsMain BIT NOT NULL DEFAULT 0
);

-- ProductTypeType: 0 normal, 1 room.
CREATE TABLE CrsProductTypes (
    ProductTypeID INT NOT NULL PRIMARY KEY,
    VenueID INT NOT NULL,
    Name NVARCHAR(100) NULL,
    IsActive BIT NOT NULL DEFAULT 1,
    ProductTypeType INT NOT NULL DEFAULT 0,
    InternetDescription NVARCHAR(1000) NULL,
    MaxPax INT NOT NULL DEFAULT 0,
    VideoLink NVARCHAR(200) NULL,
    DisplayDateTime DATETIME NULL,
    AlwaysVisible BIT NOT NULL DEFAULT 0,
    Image1ID INT NOT NULL DEFAULT 0,
    Image2ID INT NOT NULL DEFAULT 0,
    Image3ID INT NOT NULL DEFAULT 0,
    Image4ID INT NOT NULL DEFAULT 0
);

-- Products; those of a room type are the rooms.
CREATE TABLE CrsProducts (
    ProductID INT NOT NULL PRIMARY KEY,
    VenueID INT NOT NULL,
    ProductTypeID INT NOT NULL,
    Name NVARCHAR(100) NULL
);

CREATE TABLE CrsRateNames (
    RateNameID INT NOT NULL PRIMARY KEY,
    VenueID INT NOT NULL,
    Name NVARCHAR(100) NULL,
    Description NVARCHAR(500) NULL,
    LastDate DATETIME NULL,
    IsPackage BIT NOT NULL DEFAULT 0
);

-- The room types a rate is offered on.
CREATE TABLE CrsRoomRates (
    RateNameID INT NOT NULL,
    ProductTypeID INT NOT NULL
);

CREATE TABLE CrsActivities (
    ActivityID INT IDENTITY(1,1) PRIMARY KEY,
    ActivityDate DATETIME NOT NULL,
    Activity NVARCHAR(1000) NULL,
    Category INT NOT NULL,
    ReferenceID INT NOT NULL,
    UserID INT NOT NULL
);

CREATE TABLE CrsChannels (
    ChannelID INT NOT NULL PRIMARY KEY,
    Name NVARCHAR(100) NULL
);

-- The rates and room products a venue sells on a channel.
CREATE TABLE CrsVenueChannelRates (
    VenueID INT NOT NULL,
    ChannelID INT NOT NULL,
    RateNameID INT NOT NULL
);

CREATE TABLE CrsVenueChannelProducts (
    VenueID INT NOT NULL,
    ChannelID INT NOT NULL,
    ProductID INT NOT NULL
);

-- The room products the web has online on each channel, as the venue channels upload last sent them.
CREATE TABLE CrsWebChannelProducts (
    VenueID INT NOT NULL,
    ChannelID INT NOT NULL,
    ProductID INT NOT NULL
);

-- Room products as the web side shows them.
CREATE TABLE CrsWebRooms (
    RoomID INT IDENTITY(1,1) PRIMARY KEY,
    VenueID INT NOT NULL,
    ProductID INT NOT NULL,
    ShowCRS BIT NOT NULL DEFAULT 1,
    ShowWebsite BIT NOT NULL DEFAULT 1,
    ShowIntegrator BIT NOT NULL DEFAULT 1
);

CREATE TABLE CrsChannelProperties (
    ChannelPropertyID INT IDENTITY(1,1) PRIMARY KEY,
    VenueID INT NOT NULL,
    ChannelID INT NOT NULL,
    HotelCode NVARCHAR(50) NULL,
    CAPIAuthorised BIT NOT NULL DEFAULT 0,
    HasRestaurant BIT NOT NULL DEFAULT 0
);

-- Web room types; ChannelPropertyID -1 = on no channel property.
CREATE TABLE CrsWebRoomTypes (
    RoomTypeID INT IDENTITY(1,1) PRIMARY KEY,
    VenueID INT NOT NULL,
    ProductTypeID INT NOT NULL,
    ChannelPropertyID INT NOT NULL DEFAULT -1,
    ProductTypeName NVARCHAR(100) NULL,
    DisplaySequence INT NOT NULL DEFAULT 0,
    BookingComName NVARCHAR(100) NULL,
    BookingComRoomTypeID INT NOT NULL DEFAULT -1,
    BookingComRoomCode NVARCHAR(50) NULL,
    MaxPax INT NOT NULL DEFAULT 0,
    MaxPaxAdults INT NOT NULL DEFAULT 0,
    MaxPaxChild1 INT NOT NULL DEFAULT 0,
    MaxPaxChild2 INT NOT NULL DEFAULT 0,
    MaxPaxChild3 INT NOT NULL DEFAULT 0,
    DisplayTime NVARCHAR(5) NULL,
    AlwaysVisible BIT NOT NULL DEFAULT 0,
    ProductTypeDescription NVARCHAR(1000) NULL,
    ChildPolicy NVARCHAR(1000) NULL,
    VideoLink NVARCHAR(200) NULL,
    FloorSize FLOAT NOT NULL DEFAULT 0,
    Smoking BIT NOT NULL DEFAULT 0,
    ShowCRS BIT NOT NULL DEFAULT 1,
    ShowWebsite BIT NOT NULL DEFAULT 1,
    ShowIntegrator BIT NOT NULL DEFAULT 1
);

CREATE TABLE CrsWebRoomTypeFacilities (
    RoomTypeID INT NOT NULL,
    FacilityID INT NOT NULL,
    Name NVARCHAR(100) NULL
);

CREATE TABLE CrsWebRoomTypeBedSetups (
    RoomTypeID INT NOT NULL,
    BedType NVARCHAR(50) NULL,
    Quantity INT NOT NULL DEFAULT 0
);

CREATE TABLE CrsGalleryImages (
    GalleryImageID INT IDENTITY(1,1) PRIMARY KEY,
    VenueID INT NOT NULL,
    ChannelPropertyID INT NOT NULL,
    Sequence INT NOT NULL,
    ImageData VARBINARY(MAX) NULL,
    BDCTagID INT NOT NULL DEFAULT -1,
    IsMain BIT NOT NULL DEFAULT 0
);

CREATE TABLE CrsPolicySetups (
    PolicySetupID INT IDENTITY(1,1) PRIMARY KEY,
    VenueID INT NOT NULL,
    ChannelPropertyID INT NOT NULL,
    ProductTypeID INT NOT NULL,
    RateNameID INT NOT NULL,
    CancelChargeBefore NVARCHAR(50) NULL,
    CancelUntil NVARCHAR(50) NULL,
    CancelChargeAfter NVARCHAR(50) NULL,
    MealPlan NVARCHAR(50) NULL
);

-- Booking.com side. Status: Closed or Open.
CREATE TABLE BdcHotels (
    HotelCode NVARCHAR(50) NOT NULL PRIMARY KEY,
    Name NVARCHAR(100) NULL,
    Status NVARCHAR(10) NOT NULL DEFAULT 'Closed'
);

CREATE TABLE BdcRoomTypes (
    BookingComRoomTypeID INT IDENTITY(1,1) PRIMARY KEY,
    HotelCode NVARCHAR(50) NOT NULL,
    ProductTypeID INT NOT NULL,
    Name NVARCHAR(100) NULL,
    RoomCode NVARCHAR(50) NULL,
    Description NVARCHAR(1000) NULL,
    MaxPax INT NOT NULL DEFAULT 0,
    MaxPaxAdults INT NOT NULL DEFAULT 0,
    MaxPaxChild1 INT NOT NULL DEFAULT 0,
    MaxPaxChild2 INT NOT NULL DEFAULT 0,
    MaxPaxChild3 INT NOT NULL DEFAULT 0
);

CREATE TABLE BdcRates (
    HotelCode NVARCHAR(50) NOT NULL,
    RateNameID INT NOT NULL
);

-- Promotions; the list members are kept as comma-separated text (dates as yyyy-MM-dd).
CREATE TABLE BdcPromotions (
    PromotionID INT IDENTITY(1,1) PRIMARY KEY,
    ChannelPropertyID INT NOT NULL,
    VenueID INT NOT NULL,
    BDCPromoNumber NVARCHAR(50) NULL,
    Name NVARCHAR(100) NULL,
    PromoType NVARCHAR(50) NULL,
    PromoTypeValue INT NOT NULL DEFAULT -1,
    LastMinuteUnit NVARCHAR(20) NULL,
    Channel NVARCHAR(50) NULL,
    IsNonRefundable BIT NOT NULL DEFAULT 0,
    RequireCC BIT NOT NULL DEFAULT 0,
    MinStayThrough INT NOT NULL DEFAULT 0,
    Discount DECIMAL(18,2) NOT NULL DEFAULT 0,
    BookableFrom DATETIME NULL,
    BookableTo DATETIME NULL,
    BookFromTime NVARCHAR(5) NULL,
    BookToTime NVARCHAR(5) NULL,
    StayFrom DATETIME NULL,
    StayTo DATETIME NULL,
    ExcludedDates NVARCHAR(MAX) NULL,
    AddedDates NVARCHAR(MAX) NULL,
    Rooms NVARCHAR(MAX) NULL,
    Rates NVARCHAR(MAX) NULL,
    ActiveWeekdays NVARCHAR(50) NULL,
    IsActive BIT NOT NULL DEFAULT 1
);

CREATE TABLE BdcOpportunities (
    OpportunityID NVARCHAR(50) NOT NULL PRIMARY KEY,
    HotelCode NVARCHAR(50) NOT NULL,
    Category NVARCHAR(100) NULL,
    Title NVARCHAR(200) NULL,
    Description NVARCHAR(1000) NULL
);
