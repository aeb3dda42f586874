-- Seed for the Channel Management window: a second channel (Expedia) selling the rack rate and a
-- package only it has, on two of the rooms, so the window lists more than one channel and a third
-- rate that may be ticked for the calendar.
INSERT INTO CrsRateNames (RateNameID, VenueID, Name, Description, LastDate, IsPackage) VALUES (3, 1, 'Winter Special', 'Three nights for two', '2026-08-31', 1);
INSERT INTO CrsRoomRates (RateNameID, ProductTypeID) VALUES (3, 1);
INSERT INTO CrsChannels (ChannelID, Name) VALUES (2, 'Expedia');
INSERT INTO CrsVenueChannelRates (VenueID, ChannelID, RateNameID) VALUES (1, 2, 1);
INSERT INTO CrsVenueChannelRates (VenueID, ChannelID, RateNameID) VALUES (1, 2, 3);
INSERT INTO CrsVenueChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 2, 101);
INSERT INTO CrsVenueChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 2, 201);
-- The web has only room 101 online on Expedia: room 201 is still to be uploaded.
INSERT INTO CrsWebChannelProducts (VenueID, ChannelID, ProductID) VALUES (1, 2, 101);
