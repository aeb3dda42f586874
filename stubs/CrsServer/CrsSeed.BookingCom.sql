-- Booking.com's side of the seed property (hotel code 1234567): two room types it already holds
-- (one not yet matched to a room type of the venue), promotions, opportunities, fees and attractions.
INSERT INTO BdcRoomTypes (HotelCode, ProductTypeID, Name, RoomCode, Description, MaxPax, MaxPaxAdults, MaxPaxChild1, MaxPaxChild2, MaxPaxChild3)
VALUES ('1234567', 1, 'Double Room Garden View', '1234567-A', 'Double room with garden view', 2, 2, 0, 0, 0);
INSERT INTO BdcRoomTypes (HotelCode, ProductTypeID, Name, RoomCode, Description, MaxPax, MaxPaxAdults, MaxPaxChild1, MaxPaxChild2, MaxPaxChild3)
VALUES ('1234567', 0, 'Family Suite', '1234567-B', 'Two bedrooms and a lounge', 4, 2, 1, 1, 0);

INSERT INTO BdcPromotions (ChannelPropertyID, VenueID, BDCPromoNumber, Name, PromoType, PromoTypeValue, LastMinuteUnit, Channel, IsNonRefundable, RequireCC,
    MinStayThrough, Discount, BookableFrom, BookableTo, BookFromTime, BookToTime, StayFrom, StayTo, ExcludedDates, AddedDates, Rooms, Rates, ActiveWeekdays, IsActive)
VALUES ((SELECT ChannelPropertyID FROM CrsChannelProperties WHERE HotelCode='1234567'), 1, 'BDC-S1', 'Winter Escape', 'basic_deal', -1, NULL, 'Public', 0, 1,
    2, 15, '2030-01-01', '2030-06-30', '00', '23', '2030-06-01', '2030-08-31', '2030-07-15', '2030-09-02', '1,2', '1', 'Sun,Mon,Tue,Wed,Thu,Fri,Sat', 1);
INSERT INTO BdcPromotions (ChannelPropertyID, VenueID, BDCPromoNumber, Name, PromoType, PromoTypeValue, LastMinuteUnit, Channel, IsNonRefundable, RequireCC,
    MinStayThrough, Discount, BookableFrom, BookableTo, BookFromTime, BookToTime, StayFrom, StayTo, ExcludedDates, AddedDates, Rooms, Rates, ActiveWeekdays, IsActive)
VALUES ((SELECT ChannelPropertyID FROM CrsChannelProperties WHERE HotelCode='1234567'), 1, 'BDC-S2', 'Book Early', 'early_booker', 30, NULL, 'Members Only', 1, 0,
    3, 10, '2030-01-01', '2030-12-31', '08', '20', '2030-09-01', '2030-12-15', NULL, NULL, '1', '1,2', 'Fri,Sat', 1);

INSERT INTO BdcOpportunities (OpportunityID, HotelCode, Category, Title, Description)
VALUES ('OPP-1', '1234567', 'Content', 'Add more photos', 'Properties with 20 or more photos get more bookings.');
INSERT INTO BdcOpportunities (OpportunityID, HotelCode, Category, Title, Description)
VALUES ('OPP-2', '1234567', 'Content', 'Describe your rooms', 'Room descriptions help guests choose.');
INSERT INTO BdcOpportunities (OpportunityID, HotelCode, Category, Title, Description)
VALUES ('OPP-3', '1234567', 'Pricing', 'Offer a mobile rate', 'Mobile-only rates reach guests booking on the go.');

INSERT INTO BdcPropertyInfo (HotelCode, Section, Sequence, Name, Value) VALUES ('1234567', 'PolicyFee', 0, 'City tax', '1.50 per person per night');
INSERT INTO BdcPropertyInfo (HotelCode, Section, Sequence, Name, Value) VALUES ('1234567', 'PolicyFee', 1, 'Parking', '5.00 per day');
INSERT INTO BdcPropertyInfo (HotelCode, Section, Sequence, Name, Value) VALUES ('1234567', 'Attraction', 0, 'Botanical garden', '2 km');
INSERT INTO BdcPropertyInfo (HotelCode, Section, Sequence, Name, Value) VALUES ('1234567', 'Attraction', 1, 'Harbour', '5 km');
