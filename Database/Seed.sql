-- The smallest data a person needs to open the windows: one venue, one user with its rights,
-- room types with rooms, rates, and one Booking.com channel property with its hotel code.
-- It fills the CRS stand-in's tables (stubs/CrsServer/CrsSchema.sql), through which the
-- windows reach all their data.

INSERT INTO CrsVenues (VenueID, Name, CRSActive, Child1Text, Child2Text, Child3Text, InterfaceUserID, CalendarDisplay, EmailManager, CurrencySymbol,
    DepositPackage, ProFormaPackage, QuotationPackage, InvoicePackage, WaitlistPackage, DepositBanking, ProFormaBanking, QuotationBanking, InvoiceBanking, WaitlistBanking,
    DepositCancel, ProFormaCancel, QuotationCancel, InvoiceCancel, WaitlistCancel)
VALUES (1, 'Demo Lodge', 1, 'Infants', 'Children', 'Teens', 1, '1', 'manager@lodge.example', 'R',
    1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 1, 1, 1, 0, 1);

-- Right 524: upload to the channels.
INSERT INTO CrsUsers (UserID, Name) VALUES (1, 'Admin');
INSERT INTO CrsUserRights (UserID, MenuItemID) VALUES (1, 524);

-- ProductTypeType 1 = room.
INSERT INTO CrsProductTypes (ProductTypeID, VenueID, Name, IsActive, ProductTypeType, InternetDescription, MaxPax, DisplayDateTime, AlwaysVisible)
VALUES (1, 1, 'Standard Room', 1, 1, 'Double room with garden view', 2, '2024-01-01 14:00:00', 0);
INSERT INTO CrsProductTypes (ProductTypeID, VenueID, Name, IsActive, ProductTypeType, InternetDescription, MaxPax, DisplayDateTime, AlwaysVisible)
VALUES (2, 1, 'Family Room', 1, 1, 'Two bedrooms sharing a lounge', 4, '2024-01-01 14:00:00', 0);

INSERT INTO CrsProducts (ProductID, VenueID, ProductTypeID, Name) VALUES (101, 1, 1, 'Room 101');
INSERT INTO CrsProducts (ProductID, VenueID, ProductTypeID, Name) VALUES (102, 1, 1, 'Room 102');
INSERT INTO CrsProducts (ProductID, VenueID, ProductTypeID, Name) VALUES (201, 1, 2, 'Room 201');

INSERT INTO CrsWebRooms (VenueID, ProductID, ShowCRS, ShowWebsite, ShowIntegrator) VALUES (1, 101, 1, 1, 1);
INSERT INTO CrsWebRooms (VenueID, ProductID, ShowCRS, ShowWebsite, ShowIntegrator) VALUES (1, 102, 1, 1, 1);
INSERT INTO CrsWebRooms (VenueID, ProductID, ShowCRS, ShowWebsite, ShowIntegrator) VALUES (1, 201, 1, 1, 1);

INSERT INTO CrsRateNames (RateNameID, VenueID, Name, Description, LastDate, IsPackage) VALUES (1, 1, 'Rack Rate', 'Room only', '2026-12-31', 0);
INSERT INTO CrsRateNames (RateNameID, VenueID, Name, Description, LastDate, IsPackage) VALUES (2, 1, 'Bed and Breakfast', 'Room with breakfast', '2026-12-31', 1);

INSERT INTO CrsRoomRates (RateNameID, ProductTypeID) VALUES (1, 1);
INSERT INTO CrsRoomRates (RateNameID, ProductTypeID) VALUES (1, 2);
INSERT INTO CrsRoomRates (RateNameID, ProductTypeID) VALUES (2, 1);
INSERT INTO CrsRoomRates (RateNameID, ProductTypeID) VALUES (2, 2);

-- Booking.com (channel 84): the rates and rooms the venue sells there, its property and hotel code.
INSERT INTO CrsChannels (ChannelID, Name) VALUES (84, 'Booking.com');
INSERT INTO CrsVenueChannelRates (VenueID, ChannelID, RateNameID) VALUES (1, 84, 1);
INSERT INTO CrsVenueChannelRates (VenueID, ChannelID, RateNameID) VALUES (1, 84, 2);
INSERT INTO CrsVenueChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 84, 101);
INSERT INTO CrsVenueChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 84, 102);
INSERT INTO CrsVenueChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 84, 201);
INSERT INTO CrsWebChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 84, 101);
INSERT INTO CrsWebChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 84, 102);
INSERT INTO CrsWebChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 84, 201);

INSERT INTO CrsChannelProperties (VenueID, ChannelID, HotelCode, CAPIAuthorised, HasRestaurant) VALUES (1, 84, '1234567', 1, 0);
INSERT INTO BdcHotels (HotelCode, Name, Status) VALUES ('1234567', 'Demo Lodge', 'Closed');
