-- Table of the CRS stand-in for the Booking.com window (CrsService.BookingCom.cs): the
-- property's extra information as Booking.com holds it. Section: Restaurant, PolicyFee or Attraction.
CREATE TABLE BdcPropertyInfo (
    HotelCode NVARCHAR(50) NOT NULL,
    Section NVARCHAR(20) NOT NULL,
    Sequence INT NOT NULL,
    Name NVARCHAR(100) NULL,
    Value NVARCHAR(500) NULL
);
