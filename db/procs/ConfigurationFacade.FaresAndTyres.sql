-- Procedures called by ConfigurationFacade.FaresAndTyres.cs.
DELIMITER //

-- Assigns each vehicle of the comma list (BoxIds of the organisation) to the vendor under one
-- contract; a vehicle's earlier active assignment ends.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignVendorVehicles(bigVendorID BIGINT, bigAssignedBy BIGINT,
    dtAssignedDate DATETIME, bigOrganizationID BIGINT, vcVehicleIDs VARCHAR(4000), dtContractFrom DATETIME,
    dtContractTo DATETIME, intExpNotificationType INT, intExpNotification1 INT, intExpNotification2 INT,
    intMonthlyRunningDist INT, bitIsDistanceNotify BOOLEAN, intMonthlyEngineHrs INT, bitIsEngineHrsNotify BOOLEAN,
    bitIsRenew BOOLEAN, vcRemarks VARCHAR(500), bigCreatedBy BIGINT, dtCreatedDateTime DATETIME, Email VARCHAR(500))
BEGIN
    DECLARE vIds VARCHAR(4000) DEFAULT REPLACE(vcVehicleIDs, ' ', '');
    UPDATE VendorVehicles vv SET vv.IsActive = 0, vv.DeactivatedBy = bigAssignedBy, vv.DateTimeDeactivated = dtAssignedDate
    WHERE vv.IsActive = 1 AND vv.OrganizationId = bigOrganizationID AND FIND_IN_SET(vv.BoxId, vIds) > 0;
    INSERT INTO VendorVehicles (VendorId, BoxId, OrganizationId, ContractFrom, ContractTo, ExpNotificationType,
        ExpNotification1, ExpNotification2, MonthlyRunningDist, IsDistanceNotify, MonthlyEngineHrs, IsEngineHrsNotify,
        IsRenew, Remarks, Email, AssignedBy, DateTimeAssigned, CreatedBy, DateTimeCreated)
    SELECT bigVendorID, v.BoxId, bigOrganizationID, dtContractFrom, dtContractTo, intExpNotificationType,
        intExpNotification1, intExpNotification2, intMonthlyRunningDist, IFNULL(bitIsDistanceNotify, 0), intMonthlyEngineHrs,
        IFNULL(bitIsEngineHrsNotify, 0), IFNULL(bitIsRenew, 0), vcRemarks, Email, bigAssignedBy, dtAssignedDate,
        bigCreatedBy, dtCreatedDateTime
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND FIND_IN_SET(v.BoxId, vIds) > 0;
END //

-- Ends the vendor's active assignments of the vehicles in the comma list.
CREATE OR REPLACE PROCEDURE rvlf_sp_UnAssignVendorVehicle(bigVendorID BIGINT, bigOrganizationID BIGINT,
    vcVehicleIDs VARCHAR(4000), bigDeactivatedBy BIGINT, dtDeactivatedDateTime DATETIME)
BEGIN
    UPDATE VendorVehicles vv
    SET vv.IsActive = 0, vv.DeactivatedBy = bigDeactivatedBy,
        vv.DateTimeDeactivated = IFNULL(dtDeactivatedDateTime, UTC_TIMESTAMP())
    WHERE vv.IsActive = 1 AND vv.VendorId = bigVendorID AND vv.OrganizationId = bigOrganizationID
      AND FIND_IN_SET(vv.BoxId, REPLACE(vcVehicleIDs, ' ', '')) > 0;
END //

-- The trip fares of the organisation's vendors, by vendor (0: all), trip, vehicle and period
-- (days; an empty date is no limit), with the vendor's fuel cost and consumption.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFareDetails(VendorID BIGINT, TripId BIGINT, boxid BIGINT,
    bigOrganizationId BIGINT, bigUserId BIGINT, StartDate DATETIME, EndDate DATETIME)
BEGIN
    SELECT t.TripId, t.VendorId, vd.VendorName, t.BoxId, v.VehicleDescription, t.TripDate, t.PackageLocation,
           t.UsersDepartment, t.TotalDistance, t.AddDistance, t.UwDistance, t.TollCharge, t.MaintFare, t.FuelRate,
           t.FuelHike, IFNULL(vd.FuelCostPerLit, 0) AS FuelCostPerLit, IFNULL(vd.LiterPerKm, 0) AS LiterPerKm,
           t.IsMaintenance AS ismaintenace, t.TotalDistance AS totdistanceKm
    FROM TripFares t
    JOIN Vendors vd ON vd.VendorId = t.VendorId
    JOIN Vehicles v ON v.BoxId = t.BoxId
    WHERE vd.OrganizationId = bigOrganizationId
      AND (VendorID IS NULL OR VendorID = 0 OR t.VendorId = VendorID)
      AND (TripId IS NULL OR TripId = 0 OR t.TripId = TripId)
      AND (boxid IS NULL OR boxid = 0 OR t.BoxId = boxid)
      AND (StartDate IS NULL OR StartDate <= '1900-01-01' OR t.TripDate >= DATE(StartDate))
      AND (EndDate IS NULL OR EndDate <= '1900-01-01' OR t.TripDate < DATE(EndDate) + INTERVAL 1 DAY)
    ORDER BY t.TripDate, t.TripId;
END //

-- Changes the fare of one trip.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateFareDetails(TripId BIGINT, PackageLocation VARCHAR(200),
    UsersDepartment VARCHAR(200), AddDistance DECIMAL(12,2), UwDistance DECIMAL(12,2), TollCharge DECIMAL(12,2),
    MaintFare DECIMAL(12,2), FuelRate DECIMAL(12,2), FuelHike DECIMAL(12,2), ModifiedBy BIGINT)
BEGIN
    UPDATE TripFares t
    SET t.PackageLocation = PackageLocation, t.UsersDepartment = UsersDepartment, t.AddDistance = AddDistance,
        t.UwDistance = UwDistance, t.TollCharge = TollCharge, t.MaintFare = MaintFare, t.FuelRate = FuelRate,
        t.FuelHike = FuelHike, t.ModifiedBy = ModifiedBy, t.DateTimeModified = UTC_TIMESTAMP()
    WHERE t.TripId = TripId;
END //

-- Saves a Garmin route for a vehicle (RouteId empty or 0: a new one) and returns its id.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveGarminRoute(RouteId BIGINT, RouteName VARCHAR(100), BoxId BIGINT,
    Stops VARCHAR(4000), bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    IF IFNULL(RouteId, 0) = 0 THEN
        INSERT INTO GarminRoutes (OrganizationId, BoxId, RouteName, Stops, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, BoxId, RouteName, Stops, bigUserId, UTC_TIMESTAMP());
        SELECT LAST_INSERT_ID() AS RouteId;
    ELSE
        UPDATE GarminRoutes r SET r.BoxId = BoxId, r.RouteName = RouteName, r.Stops = Stops
        WHERE r.RouteId = RouteId AND r.OrganizationId = bigOrganizationId;
        SELECT RouteId AS RouteId;
    END IF;
END //

-- The organisation's Garmin routes, by vehicle and route (0 or not sent: all).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetGarminroute(bigOrganizationId BIGINT, BoxId BIGINT, RouteId BIGINT)
BEGIN
    SELECT r.RouteId, r.RouteName, r.BoxId, v.VehicleDescription, r.Stops, r.DateTimeCreated
    FROM GarminRoutes r JOIN Vehicles v ON v.BoxId = r.BoxId
    WHERE r.OrganizationId = bigOrganizationId
      AND (BoxId IS NULL OR BoxId = 0 OR r.BoxId = BoxId)
      AND (RouteId IS NULL OR RouteId = 0 OR r.RouteId = RouteId)
    ORDER BY r.RouteName;
END //

-- The vehicle types.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleType()
BEGIN
    SELECT VehicleTypeId, VehicleTypeName FROM VehicleTypes ORDER BY VehicleTypeName;
END //

-- Stores a new Salik fare (charged per crossing of a Salik geozone).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveGeozoneSalikfare(SalikFare DECIMAL(12,2))
BEGIN
    INSERT INTO SalikFares (SalikFare, DateTimeCreated) VALUES (SalikFare, UTC_TIMESTAMP());
END //

-- The Salik fare in force (the latest saved).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSalikFare(OrgID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT s.SalikFare, s.DateTimeCreated FROM SalikFares s ORDER BY s.SalikFareId DESC LIMIT 1;
END //

-- Background resolution of GPRS positions without a GPS fix: with a message id, stores the
-- position found for it and returns that message; without, returns the messages still to resolve.
CREATE OR REPLACE PROCEDURE rvlf_sp_GPRSBGProcess(MessageInID CHAR(36), latitude DECIMAL(10,6), longitute DECIMAL(10,6))
BEGIN
    IF MessageInID IS NULL THEN
        SELECT p.MessageInId AS MessageInID, p.BoxId, p.DateTimeGps, p.Latitude, p.Longitude, p.MessageText
        FROM Positions p WHERE p.ValidGps = 0 ORDER BY p.DateTimeGps;
    ELSE
        UPDATE Positions p SET p.Latitude = latitude, p.Longitude = longitute, p.ValidGps = 1
        WHERE p.MessageInId = MessageInID;
        SELECT p.MessageInId AS MessageInID, p.BoxId, p.DateTimeGps, p.Latitude, p.Longitude, p.MessageText
        FROM Positions p WHERE p.MessageInId = MessageInID;
    END IF;
END //

-- The organisation's vehicles whose latest position lies within Radius metres of the landmark
-- (the landmark's own radius when 0 or not sent), nearest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehiclebyLandmark(LandmarkId BIGINT, bigOrganizationId BIGINT, Radius INT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, p.Latitude, p.Longitude, p.DateTimeGps,
           ROUND(ST_Distance_Sphere(POINT(p.Longitude, p.Latitude), POINT(l.Longitude, l.Latitude))) AS Distance,
           l.LandmarkName
    FROM Landmarks l
    JOIN Fleets f ON f.OrganizationId = l.OrganizationId
    JOIN Vehicles v ON v.FleetId = f.FleetId
    JOIN Positions p ON p.BoxId = v.BoxId
     AND p.DateTimeGps = (SELECT MAX(p2.DateTimeGps) FROM Positions p2 WHERE p2.BoxId = v.BoxId AND p2.ValidGps = 1)
    WHERE l.LandmarkId = LandmarkId AND l.OrganizationId = bigOrganizationId AND p.ValidGps = 1
      AND ST_Distance_Sphere(POINT(p.Longitude, p.Latitude), POINT(l.Longitude, l.Latitude))
          <= IF(IFNULL(Radius, 0) > 0, Radius, l.Radius)
    ORDER BY Distance;
END //

-- Saves a vendor (vendorid not sent: a new one) and returns its id; -1 when another vendor of the
-- organisation has that name.
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertUpdateVendorTyreDetails(vendorid BIGINT, VendorName VARCHAR(100),
    Address VARCHAR(500), VendorDesc VARCHAR(500), VendorType VARCHAR(50), ContactNo VARCHAR(50), MobileNo VARCHAR(50),
    EmailId VARCHAR(200), EmailId1 VARCHAR(200), EmailId2 VARCHAR(200), State VARCHAR(100), Zipcode VARCHAR(20),
    City VARCHAR(100), bigUserId BIGINT, bigOrganizationId BIGINT)
BEGIN
    DECLARE nId INT DEFAULT IFNULL(vendorid, 0);
    IF EXISTS (SELECT 1 FROM Vendors vd WHERE vd.OrganizationId = bigOrganizationId AND vd.VendorName = VendorName
               AND vd.VendorId <> nId) THEN
        SET nId = -1;
    ELSEIF nId = 0 THEN
        INSERT INTO Vendors (OrganizationId, VendorName, VendorType, VendorDesc, Address, City, State, Zipcode, ContactNo,
            MobileNo, EmailId, EmailId1, EmailId2, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, VendorName, VendorType, VendorDesc, Address, City, State, Zipcode, ContactNo,
            MobileNo, EmailId, EmailId1, EmailId2, bigUserId, UTC_TIMESTAMP());
        SET nId = LAST_INSERT_ID();
    ELSE
        UPDATE Vendors vd SET vd.VendorName = VendorName, vd.VendorType = VendorType, vd.VendorDesc = VendorDesc,
            vd.Address = Address, vd.City = City, vd.State = State, vd.Zipcode = Zipcode, vd.ContactNo = ContactNo,
            vd.MobileNo = MobileNo, vd.EmailId = EmailId, vd.EmailId1 = EmailId1, vd.EmailId2 = EmailId2
        WHERE vd.VendorId = nId;
    END IF;
    SELECT nId AS VendorId;
END //

-- The organisation's vendors, by id (not sent: all) and type (empty or not sent: all).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTyreVendorDetails(VendorID BIGINT, VendorType VARCHAR(50), bigOrganizationId BIGINT)
BEGIN
    SELECT vd.VendorId, vd.VendorName, vd.VendorType, vd.VendorDesc, vd.Address, vd.City, vd.State, vd.Zipcode,
           vd.ContactNo, vd.MobileNo, vd.EmailId, vd.EmailId1, vd.EmailId2
    FROM Vendors vd
    WHERE vd.OrganizationId = bigOrganizationId
      AND (VendorID IS NULL OR vd.VendorId = VendorID)
      AND (IFNULL(VendorType, '') = '' OR vd.VendorType = VendorType)
    ORDER BY vd.VendorName;
END //

-- Deletes a vendor that no tyre refers to; returns 1 when deleted, 0 when kept.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteTyreVendorDetails(VendorID BIGINT)
BEGIN
    DECLARE nResult INT DEFAULT 0;
    IF NOT EXISTS (SELECT 1 FROM TyreStock t WHERE t.VendorId = VendorID) THEN
        DELETE FROM Vendors WHERE Vendors.VendorId = VendorID;
        SET nResult = ROW_COUNT();
    END IF;
    SELECT nResult AS Result;
END //

-- The names of the organisation's vendors of a type (empty: all).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVendorNames(bigOrganizationId BIGINT, VendorType VARCHAR(50))
BEGIN
    SELECT vd.VendorId, vd.VendorName FROM Vendors vd
    WHERE vd.OrganizationId = bigOrganizationId AND (IFNULL(VendorType, '') = '' OR vd.VendorType = VendorType)
    ORDER BY vd.VendorName;
END //

-- The organisation's tyres (one tyre by id when sent), with their vendor and how many are fitted.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTyreDetails(TyreID BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT t.TyreStockId AS TyreId, t.VendorId, vd.VendorName, t.BillNo, t.Warranty, t.TyreMake AS BrandName, t.Modal,
           t.PurchaseDate, t.Cost, t.LifeTime, t.Quantity AS Qty, t.TyreSize AS Size, t.Width, t.TotalAmount,
           (SELECT COUNT(*) FROM TyreMappings m WHERE m.TyreId = t.TyreStockId AND m.Status <> 'Removed') AS MappedQty
    FROM TyreStock t LEFT JOIN Vendors vd ON vd.VendorId = t.VendorId
    WHERE t.OrganizationId = bigOrganizationId AND (TyreID IS NULL OR t.TyreStockId = TyreID)
    ORDER BY t.TyreStockId;
END //

-- Saves a tyre purchase (TyreID not sent: a new one) and returns its id.
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertUpdateTyreDetails(TyreID BIGINT, VendorId BIGINT, BillNo VARCHAR(50),
    Warranty VARCHAR(50), BrandName VARCHAR(100), PurchaseDate DATETIME, Cost DECIMAL(12,2), LifeTime INT,
    Modal VARCHAR(100), Qty INT, Size VARCHAR(50), Width VARCHAR(50), TotalAmount DECIMAL(12,2), bigUserId BIGINT,
    bigOrganizationId BIGINT)
BEGIN
    DECLARE nId INT DEFAULT IFNULL(TyreID, 0);
    IF nId = 0 THEN
        INSERT INTO TyreStock (OrganizationId, VendorId, BillNo, Warranty, TyreMake, Modal, PurchaseDate, Cost, LifeTime,
            Quantity, TyreSize, Width, TotalAmount, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, VendorId, BillNo, Warranty, IFNULL(BrandName, ''), Modal, PurchaseDate, Cost, LifeTime,
            IFNULL(Qty, 0), Size, Width, TotalAmount, bigUserId, UTC_TIMESTAMP());
        SET nId = LAST_INSERT_ID();
    ELSE
        UPDATE TyreStock t SET t.VendorId = VendorId, t.BillNo = BillNo, t.Warranty = Warranty,
            t.TyreMake = IFNULL(BrandName, ''), t.Modal = Modal, t.PurchaseDate = PurchaseDate, t.Cost = Cost,
            t.LifeTime = LifeTime, t.Quantity = IFNULL(Qty, 0), t.TyreSize = Size, t.Width = Width, t.TotalAmount = TotalAmount
        WHERE t.TyreStockId = nId;
    END IF;
    SELECT nId AS TyreId;
END //

-- Deletes a tyre purchase none of whose tyres is fitted; returns 1 when deleted, 0 when kept.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteTyreDetails(TyreID BIGINT)
BEGIN
    DECLARE nResult INT DEFAULT 0;
    IF NOT EXISTS (SELECT 1 FROM TyreMappings m WHERE m.TyreId = TyreID AND m.Status <> 'Removed') THEN
        DELETE FROM TyreStock WHERE TyreStock.TyreStockId = TyreID;
        SET nResult = ROW_COUNT();
    END IF;
    SELECT nResult AS Result;
END //

-- Imports tyre purchases from the rows of a DataTable's XML (elements VendorName, BillNo, Warranty,
-- BrandName, Modal, PurchaseDate, Cost, LifeTime, Qty, Size, Width, TotalAmount); the vendor is
-- found by name among the organisation's vendors.
CREATE OR REPLACE PROCEDURE rvlf_sp_ImportTyreMasterDetails(TableXML LONGTEXT, OrgID BIGINT, UserID BIGINT)
BEGIN
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE i INT DEFAULT 1;
    DECLARE vRow VARCHAR(50);
    DECLARE vDate VARCHAR(50);
    WHILE i <= n DO
        SET vRow = CONCAT('/*/*[', i, ']/');
        SET vDate = NULLIF(TRIM(ExtractValue(TableXML, CONCAT(vRow, 'PurchaseDate'))), '');
        INSERT INTO TyreStock (OrganizationId, VendorId, BillNo, Warranty, TyreMake, Modal, PurchaseDate, Cost, LifeTime,
            Quantity, TyreSize, Width, TotalAmount, CreatedBy, DateTimeCreated)
        SELECT OrgID,
            (SELECT vd.VendorId FROM Vendors vd WHERE vd.OrganizationId = OrgID
              AND vd.VendorName = ExtractValue(TableXML, CONCAT(vRow, 'VendorName')) LIMIT 1),
            NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'BillNo')), ''),
            NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'Warranty')), ''),
            ExtractValue(TableXML, CONCAT(vRow, 'BrandName')),
            NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'Modal')), ''),
            IF(vDate IS NULL, NULL, CAST(REPLACE(LEFT(vDate, 19), 'T', ' ') AS DATETIME)),
            CAST(NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'Cost')), '') AS DECIMAL(12,2)),
            CAST(NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'LifeTime')), '') AS SIGNED),
            IFNULL(CAST(NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'Qty')), '') AS SIGNED), 0),
            NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'Size')), ''),
            NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'Width')), ''),
            CAST(NULLIF(ExtractValue(TableXML, CONCAT(vRow, 'TotalAmount')), '') AS DECIMAL(12,2)),
            UserID, UTC_TIMESTAMP();
        SET i = i + 1;
    END WHILE;
END //

-- The organisation's vehicles, for fitting tyres.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleNamesTyre(bigOrganizationId BIGINT)
BEGIN
    SELECT v.BoxId AS VehicleID, v.VehicleDescription AS VehicleName
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationId ORDER BY v.VehicleDescription;
END //

-- The organisation's tyre purchases that still have tyres in stock (bought but not fitted).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTyreID(bigOrganizationId BIGINT)
BEGIN
    SELECT t.TyreStockId AS TyreID, CONCAT(t.TyreMake, ' ', IFNULL(t.Modal, ''), ' (', t.TyreStockId, ')') AS TyreName,
           t.VendorId, t.Quantity - COUNT(m.TyreMapId) AS InStock
    FROM TyreStock t LEFT JOIN TyreMappings m ON m.TyreId = t.TyreStockId AND m.Status <> 'Removed'
    WHERE t.OrganizationId = bigOrganizationId
    GROUP BY t.TyreStockId, t.TyreMake, t.Modal, t.VendorId, t.Quantity
    HAVING InStock > 0
    ORDER BY t.TyreStockId;
END //

-- The tyre positions: axle and place on it.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAxleLocation(bigOrganizationId BIGINT)
BEGIN
    SELECT TyreLocationId AS TyreLocationID, AxleId AS AxleID, LocationName FROM AxleLocations ORDER BY TyreLocationId;
END //

-- Saves a tyre fitting and returns its id. TyreMapId not sent: a new one (Pending until
-- rvlf_sp_UpdateMapping, or Retread when IsRethread); -1 when the position or the tyre's TID is
-- already taken by another fitting. Mode 2 swaps: the fitting moves to the position given and the
-- tyre found there, if any, takes its old place. The notification list (XML rows of Email)
-- replaces the fitting's e-mail addresses. PurchaseDate (the key the facade reads MappedDate
-- from) stands in for a missing MappedDate; on an update, a value not sent (the swap and the
-- duplicate check send fewer) keeps what was saved.
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertUpdateTyreMapping(TyreMapId BIGINT, TyreID BIGINT, VehicleID BIGINT,
    AxleID INT, MappedDate DATETIME, TyreLocationID INT, LifeTime INT, Odometer DECIMAL(12,2), bigUserId BIGINT,
    Notification1 INT, Notification2 INT, Notification3 INT, tblNotificationsList LONGTEXT, Mode VARCHAR(10),
    TyreName VARCHAR(100), TID VARCHAR(50), BrandID BIGINT, ModelID BIGINT, VendorId BIGINT, Comments VARCHAR(500),
    IsRethread BOOLEAN, RetreadVendorId BIGINT, RetreadCost VARCHAR(50), bigOrganizationId BIGINT,
    PurchaseDate DATETIME)
BEGIN
    DECLARE nId INT DEFAULT IFNULL(TyreMapId, 0);
    DECLARE oBox BIGINT;
    DECLARE oAxle INT;
    DECLARE oLoc INT;
    DECLARE n INT;
    DECLARE i INT DEFAULT 1;
    SET MappedDate = IFNULL(MappedDate, PurchaseDate);
    IF Mode = '2' THEN
        SELECT m.BoxId, m.AxleId, m.TyreLocationId INTO oBox, oAxle, oLoc FROM TyreMappings m WHERE m.TyreMapId = nId;
        UPDATE TyreMappings m SET m.BoxId = oBox, m.AxleId = oAxle, m.TyreLocationId = oLoc, m.MappedDate = MappedDate,
            m.Odometer = Odometer
        WHERE m.BoxId = VehicleID AND m.AxleId = AxleID AND m.TyreLocationId = TyreLocationID
          AND m.Status <> 'Removed' AND m.TyreMapId <> nId;
        UPDATE TyreMappings m SET m.BoxId = VehicleID, m.AxleId = AxleID, m.TyreLocationId = TyreLocationID,
            m.MappedDate = MappedDate, m.Odometer = Odometer
        WHERE m.TyreMapId = nId;
    ELSEIF EXISTS (SELECT 1 FROM TyreMappings m WHERE m.Status <> 'Removed' AND m.TyreMapId <> nId
                   AND ((m.BoxId = VehicleID AND m.AxleId = AxleID AND m.TyreLocationId = TyreLocationID)
                        OR (IFNULL(TID, '') <> '' AND m.TID = TID))) THEN
        SET nId = -1;
    ELSEIF nId = 0 THEN
        INSERT INTO TyreMappings (OrganizationId, TyreId, BoxId, AxleId, TyreLocationId, MappedDate, LifeTime, Odometer,
            Notification1, Notification2, Notification3, TyreName, TID, BrandId, ModelId, VendorId, Comments, IsRethread,
            RetreadVendorId, RetreadCost, Status, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, TyreID, VehicleID, AxleID, TyreLocationID, MappedDate, LifeTime, Odometer,
            Notification1, Notification2, Notification3, TyreName, TID, BrandID, ModelID, VendorId, Comments,
            IFNULL(IsRethread, 0), RetreadVendorId, CAST(NULLIF(TRIM(RetreadCost), '') AS DECIMAL(12,2)),
            IF(IFNULL(IsRethread, 0), 'Retread', 'Pending'), bigUserId, UTC_TIMESTAMP());
        SET nId = LAST_INSERT_ID();
    ELSE
        UPDATE TyreMappings m SET m.TyreId = TyreID, m.BoxId = VehicleID, m.AxleId = AxleID,
            m.TyreLocationId = TyreLocationID, m.MappedDate = MappedDate, m.LifeTime = LifeTime, m.Odometer = Odometer,
            m.Notification1 = IFNULL(Notification1, m.Notification1), m.Notification2 = IFNULL(Notification2, m.Notification2),
            m.Notification3 = IFNULL(Notification3, m.Notification3), m.TyreName = IFNULL(TyreName, m.TyreName),
            m.TID = TID, m.BrandId = BrandID, m.ModelId = ModelID, m.VendorId = VendorId,
            m.Comments = IFNULL(Comments, m.Comments), m.IsRethread = IFNULL(IsRethread, 0),
            m.RetreadVendorId = IF(RetreadCost IS NULL, m.RetreadVendorId, RetreadVendorId),
            m.RetreadCost = IF(RetreadCost IS NULL, m.RetreadCost, CAST(NULLIF(TRIM(RetreadCost), '') AS DECIMAL(12,2))),
            m.Status = IF(IFNULL(IsRethread, 0), 'Retread', m.Status)
        WHERE m.TyreMapId = nId;
    END IF;
    IF nId > 0 AND IFNULL(tblNotificationsList, '') <> '' THEN
        DELETE FROM TyreMappingNotifications WHERE TyreMappingNotifications.TyreMapId = nId;
        SET n = ExtractValue(tblNotificationsList, 'count(/*/Notification)');
        WHILE i <= n DO
            INSERT INTO TyreMappingNotifications (TyreMapId, Email)
            VALUES (nId, ExtractValue(tblNotificationsList, CONCAT('/*/Notification[', i, ']/Email')));
            SET i = i + 1;
        END WHILE;
    END IF;
    SELECT nId AS TyreMapId;
END //

DELIMITER ;
