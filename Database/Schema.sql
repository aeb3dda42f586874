-- The program's own tables: every table the server-side SQL (SdlUtils and SBase) reads or writes.
-- Plain T-SQL; no IDENTITY, the program inserts its own IDs.

-- Document templates (HtmlDocument)
CREATE TABLE SdHTMLDocs (
    HTMLDocID int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    HTMLBody nvarchar(max) NULL,
    HTMLText nvarchar(max) NULL,
    IsActive bit NOT NULL,
    Invoice bit NOT NULL,
    Proforma bit NOT NULL,
    Deposit bit NOT NULL,
    Quote bit NOT NULL,
    Waitlist bit NOT NULL,
    WebOnly bit NOT NULL,
    AutomateDepositInvoice bit NOT NULL,
    GuestStatement bit NOT NULL,
    CompanyStatement bit NOT NULL,
    PaymentReceipt bit NOT NULL
);

-- Next key per table (SdlSequence)
CREATE TABLE SdlSequences (
    TableName nvarchar(50) NOT NULL PRIMARY KEY,
    NextValue int NOT NULL
);

-- Venues (SdlVenues, SdlVenueInfo)
CREATE TABLE SdlVenues (
    VenueID int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    CRSAddress nvarchar(200) NULL,
    CurrencySymbol nvarchar(10) NULL,
    TaxName nvarchar(20) NULL,
    TimeArrive datetime NULL,
    TimeDepart datetime NULL,
    InvoiceSummarisePackages bit NOT NULL,
    ConfPackagesSummariseBy int NOT NULL,
    ActivateForeignCurrency bit NOT NULL,
    AlternativeCurrencyName nvarchar(20) NULL,
    ShowSubTotals bit NOT NULL,
    ShowSummary bit NOT NULL,
    InvoiceMessage nvarchar(max) NULL,
    ProFormaMessage nvarchar(max) NULL,
    DepositMessage nvarchar(max) NULL,
    WaitlistMessage nvarchar(max) NULL,
    QuotationMessage nvarchar(max) NULL,
    CancellationPolicy nvarchar(max) NULL,
    BankAccountHolder nvarchar(100) NULL,
    BankName nvarchar(100) NULL,
    BankBranchName nvarchar(100) NULL,
    BankBranchCode nvarchar(20) NULL,
    BankAccountNumber nvarchar(30) NULL,
    BankSwiftCode nvarchar(20) NULL,
    InvoiceBanking bit NOT NULL,
    ProFormaBanking bit NOT NULL,
    DepositBanking bit NOT NULL,
    QuotationBanking bit NOT NULL,
    WaitlistBanking bit NOT NULL,
    InvoiceCancel bit NOT NULL,
    ProFormaCancel bit NOT NULL,
    DepositCancel bit NOT NULL,
    QuotationCancel bit NOT NULL,
    WaitlistCancel bit NOT NULL,
    InvoicePackage bit NOT NULL,
    ProFormaPackage bit NOT NULL,
    DepositPackage bit NOT NULL,
    QuotationPackage bit NOT NULL,
    WaitlistPackage bit NOT NULL
);

CREATE TABLE SdlUsers (
    UserID int NOT NULL PRIMARY KEY,
    UserName nvarchar(50) NOT NULL
);

CREATE TABLE SdlContacts (
    ContactID int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NULL,
    Surname nvarchar(50) NULL,
    Email nvarchar(100) NULL
);

CREATE TABLE SdlAccounts (
    AccountID int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    MainContactID int NOT NULL
);

-- Products, stock and rates
CREATE TABLE SdlProductTypes (
    ProductTypeID int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    IsAccommodation bit NOT NULL,
    ReportPath nvarchar(260) NULL
);

CREATE TABLE SdlProducts (
    ProductID int NOT NULL PRIMARY KEY,
    Name nvarchar(100) NOT NULL,
    Description nvarchar(200) NULL,
    ProductTypeID int NOT NULL,
    SubCategoryID int NOT NULL,
    IsActive bit NOT NULL,
    StockItem bit NOT NULL,
    CanBePurchased bit NOT NULL,
    IsSmallProduct bit NOT NULL,
    IsRecipe bit NOT NULL,
    ReOrderLevel decimal(18,2) NOT NULL,
    UnitSize decimal(18,2) NOT NULL,
    MeasurementUnit nvarchar(20) NULL
);

CREATE TABLE SdlStorageAreas (
    StorageAreaID int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL
);

CREATE TABLE SdlGoodsOnHand (
    ProductID int NOT NULL,
    StorageAreaID int NOT NULL,
    BalanceAvail decimal(18,2) NOT NULL
);

CREATE TABLE SdlRateNames (
    RateNameID int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    IsPackage bit NOT NULL,
    PackageDetails nvarchar(max) NULL
);

CREATE TABLE SdlMonthRates (
    RateNameID int NOT NULL,
    RateMonth int NOT NULL,
    RateYear int NOT NULL,
    ProductID int NOT NULL,
    ProductTypeID int NOT NULL,
    InvoiceDescription nvarchar(max) NULL
);

CREATE TABLE SdlLevies (
    LevyID int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL
);

-- Reservations, transactions, invoices and debtors
CREATE TABLE SdReservations (
    ReservationID int NOT NULL PRIMARY KEY,
    VenueID int NOT NULL,
    ContactID int NOT NULL,
    PaymentContactID int NOT NULL,
    AgentID int NOT NULL,
    GroupReservationFolio int NOT NULL,
    GroupName nvarchar(100) NULL,
    ProductID int NOT NULL,
    RateNameID int NOT NULL,
    DateArrival datetime NOT NULL,
    DateDeparture datetime NOT NULL,
    Adults int NOT NULL,
    Child1 int NOT NULL,
    Child2 int NOT NULL,
    Child3 int NOT NULL,
    DepositAmount decimal(18,2) NOT NULL,
    DepositDate datetime NULL,
    ExcludeLocalPricePDF bit NOT NULL,
    AltCurrRate decimal(18,2) NOT NULL,
    Remarks nvarchar(max) NULL
);

-- One row per sale, levy, payment or expense. Levies point at their sale (ParentTransactionID);
-- payments carry a PaymentTypeID, expenses an ExpenseTypeID; payments are negative.
CREATE TABLE SdTransactions (
    TransactionID int NOT NULL PRIMARY KEY,
    ReservationID int NOT NULL,
    QuoteID int NOT NULL,
    InvoiceID int NOT NULL,
    ContactID int NOT NULL,
    AccountID int NOT NULL,
    ProductID int NOT NULL,
    LevyID int NOT NULL,
    ParentTransactionID int NOT NULL,
    PackageID int NOT NULL,
    RateNameID int NOT NULL,
    PaymentTypeID int NOT NULL,
    ExpenseTypeID int NOT NULL,
    DateEffective datetime NOT NULL,
    BankDate datetime NULL,
    Description nvarchar(200) NULL,
    Quantity int NOT NULL,
    UnitPrice decimal(18,2) NOT NULL,
    Amount decimal(18,2) NOT NULL,
    Tax1 decimal(18,2) NOT NULL,
    POSTerminalIDs nvarchar(20) NULL
);

CREATE TABLE SdInvoices (
    InvoiceID int NOT NULL PRIMARY KEY,
    ReservationID int NOT NULL,
    AccountID int NOT NULL,
    ContactID int NOT NULL,
    InvoiceDate datetime NOT NULL,
    Total decimal(18,2) NOT NULL,
    Description nvarchar(200) NULL,
    Voucher nvarchar(50) NULL
);

-- A payment's or expense's amount allocated to an invoice (payment allocations are negative).
CREATE TABLE SdAllocations (
    AllocationID int NOT NULL PRIMARY KEY,
    TransactionID int NOT NULL,
    InvoiceID int NOT NULL,
    Amount decimal(18,2) NOT NULL,
    AllocDate datetime NOT NULL,
    Description nvarchar(200) NULL
);

CREATE TABLE SdCommissions (
    CommissionID int NOT NULL PRIMARY KEY,
    AccountID int NOT NULL,
    ReservationID int NOT NULL,
    TransDate datetime NOT NULL,
    Amount decimal(18,2) NOT NULL,
    IsPaid bit NOT NULL,
    DatePaid datetime NULL,
    Description nvarchar(200) NULL
);

-- Point of sale
CREATE TABLE SdlPOSRevenueCentres (
    POSRevenueID int NOT NULL PRIMARY KEY,
    Name nvarchar(50) NOT NULL,
    IsActive bit NOT NULL
);

CREATE TABLE SdPosTerminals (
    PosTerminalID int NOT NULL PRIMARY KEY,
    TerminalName nvarchar(50) NOT NULL,
    TerminalNo nvarchar(20) NOT NULL
);
