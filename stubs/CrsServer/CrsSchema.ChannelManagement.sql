-- Table of the CRS stand-in for the Channel Management window (CrsService.ChannelManagement.cs):
-- each channel's copy of a rate, as last uploaded to it.
CREATE TABLE CrsChannelRateUploads (
    VenueID INT NOT NULL,
    ChannelID INT NOT NULL,
    RateNameID INT NOT NULL,
    Name NVARCHAR(100) NULL,
    Description NVARCHAR(500) NULL,
    LastDate DATETIME NULL,
    IsPackage BIT NOT NULL DEFAULT 0,
    UploadDate DATETIME NOT NULL
);
