-- Procedures called by ConfigurationFacade.SchoolsAndVendors.cs.
-- (rvlf_SP_GetSchoolInfo, which ConfigurationFacade.SeverityAndStudents.cs also calls, is in ConfigurationFacade.FleetAndRouteAssignments.sql
-- with every mode.)
DELIMITER //

-- The stations of the organisation, narrowed to a station, a fleet (by id or name) and a school
-- when given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetStationName(Mode INT, StationID BIGINT, FleetID VARCHAR(100),
    OrganizationID BIGINT, SchoolID BIGINT)
BEGIN
    SELECT s.StationID, s.StationName, s.FleetID, f.FleetName, s.SchoolID, sc.SchoolName
    FROM Stations s
    LEFT JOIN Fleets f ON f.FleetId = s.FleetID
    LEFT JOIN rvlfSchoolMaster sc ON sc.SchoolID = s.SchoolID
    WHERE s.OrganizationID = OrganizationID
      AND (IFNULL(StationID, 0) = 0 OR s.StationID = StationID)
      AND (IFNULL(FleetID, '') IN ('', '0') OR CAST(s.FleetID AS CHAR) = FleetID OR f.FleetName = FleetID)
      AND (IFNULL(SchoolID, 0) = 0 OR s.SchoolID = SchoolID)
    ORDER BY s.StationName;
END //

-- The schools of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSchoolDetails(OrganizationID BIGINT)
BEGIN
    SELECT SchoolID, SchoolName, StationID, FleetName, StartTime, EndTime, AddressLine1, AddressLine2, Street,
           City, Region, Country
    FROM rvlfSchoolMaster WHERE rvlfSchoolMaster.OrganizationID = OrganizationID ORDER BY SchoolName;
END //

-- The organisation's students with that student id (Mode 1) or that RFID card (Mode 2).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckStudentDataduplicate(StudentId VARCHAR(50), organizationid BIGINT,
    RFID VARCHAR(50), Mode INT)
BEGIN
    SELECT s.StudentMasterID, s.StudentID, s.StudentFirstName, s.RFID FROM rvlfStudentMaster s
    WHERE s.OrganizationID = organizationid
      AND IF(Mode = 2, s.RFID = RFID, s.StudentID = StudentId);
END //

-- How many students have that student id (0 when it is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckStudentAvailability(StudentId VARCHAR(50))
BEGIN
    SELECT COUNT(*) AS StudentCount FROM rvlfStudentMaster s WHERE s.StudentID = StudentId;
END //

-- The users of the organisation a report can be addressed to.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetReportingPerson(OrganizationID BIGINT)
BEGIN
    SELECT UserId, UserName, FirstName, LastName, TRIM(CONCAT(IFNULL(FirstName, ''), ' ', IFNULL(LastName, ''))) AS ReportingPerson
    FROM Users WHERE Users.OrganizationId = OrganizationID ORDER BY UserName;
END //

-- bitIsDelete 1 deletes the notification; else saves it (a new one when bigNotificationId is 0)
-- with the students of the comma list. An empty expiry date (1900-01-01) means none.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUpdateAndDeleteParentNotification(bigNotificationId BIGINT,
    nvcNotificationName VARCHAR(100), nvcDescription VARCHAR(1000), dtExpiryDate DATETIME, tintNotificationType SMALLINT,
    nvcharStudentIDs VARCHAR(4000), bigOrganizationId BIGINT, bigUserId BIGINT, bitIsDelete BOOLEAN)
BEGIN
    DECLARE nId BIGINT DEFAULT IFNULL(bigNotificationId, 0);
    IF bitIsDelete THEN
        DELETE FROM ParentNotificationStudents WHERE NotificationId IN
            (SELECT NotificationId FROM ParentNotifications WHERE NotificationId = nId AND OrganizationId = bigOrganizationId);
        DELETE FROM ParentNotifications WHERE NotificationId = nId AND OrganizationId = bigOrganizationId;
    ELSE
        IF nId = 0 THEN
            INSERT INTO ParentNotifications (OrganizationId, NotificationName, DateTimeCreated)
            VALUES (bigOrganizationId, nvcNotificationName, UTC_TIMESTAMP());
            SET nId = LAST_INSERT_ID();
        END IF;
        UPDATE ParentNotifications SET NotificationName = nvcNotificationName, Description = nvcDescription,
            ExpiryDate = NULLIF(dtExpiryDate, '1900-01-01'), NotificationType = tintNotificationType, CreatedBy = bigUserId
        WHERE NotificationId = nId AND OrganizationId = bigOrganizationId;
        DELETE FROM ParentNotificationStudents WHERE NotificationId = nId;
        INSERT INTO ParentNotificationStudents (NotificationId, StudentMasterID)
        SELECT nId, StudentMasterID FROM rvlfStudentMaster
        WHERE OrganizationID = bigOrganizationId AND FIND_IN_SET(StudentMasterID, REPLACE(IFNULL(nvcharStudentIDs, ''), ' ', ''));
    END IF;
END //

-- The organisation's parent notifications (only bigNotificationId when given, not 0), with their
-- students.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetParentNotifications(bigOrganizationId BIGINT, bigNotificationId BIGINT)
BEGIN
    SELECT n.NotificationId, n.NotificationName, n.Description, n.ExpiryDate, n.NotificationType, n.DateTimeCreated,
           (SELECT GROUP_CONCAT(ns.StudentMasterID ORDER BY ns.StudentMasterID) FROM ParentNotificationStudents ns
            WHERE ns.NotificationId = n.NotificationId) AS StudentIDs
    FROM ParentNotifications n
    WHERE n.OrganizationId = bigOrganizationId AND (IFNULL(bigNotificationId, 0) = 0 OR n.NotificationId = bigNotificationId)
    ORDER BY n.NotificationId DESC;
END //

-- The organisation's students whose parent uses the parent app.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetStudentswithParentApp(bigOrganizationId BIGINT)
BEGIN
    SELECT StudentMasterID, StudentID, StudentFirstName, StudentLastName, ParentUserId
    FROM rvlfStudentMaster
    WHERE OrganizationID = bigOrganizationId AND ParentUserId IS NOT NULL AND AllowmobAccess
    ORDER BY StudentFirstName;
END //

-- The organisation's app models (only ModelId when sent).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetModelDetails_App(bigOrganizationID BIGINT, ModelId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT m.ModelId, m.ModelName, m.Description FROM AppModels m
    WHERE m.OrganizationId = bigOrganizationID AND (ModelId IS NULL OR m.ModelId = ModelId)
    ORDER BY m.ModelName;
END //

-- With IsSave, first gives vehicle VehId its app name VehName; then the organisation's vehicles
-- with their app names.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleDetails_App(bigOrganizationID BIGINT, IsSave BOOLEAN, VehId BIGINT, VehName VARCHAR(100))
BEGIN
    IF IsSave THEN
        UPDATE Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId SET v.AppVehicleName = VehName
        WHERE v.BoxId = VehId AND f.OrganizationId = bigOrganizationID;
    END IF;
    SELECT v.BoxId AS VehId, v.VehicleDescription, IFNULL(v.AppVehicleName, v.VehicleDescription) AS VehName
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID ORDER BY v.BoxId;
END //

-- Saves an app model (a new one when ModelId is empty or 0).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveModelDetails_App(ModelId BIGINT, ModelName VARCHAR(100), Description VARCHAR(200),
    bigOrganizationID BIGINT, bigUserId BIGINT)
BEGIN
    IF IFNULL(ModelId, 0) = 0 THEN
        INSERT INTO AppModels (OrganizationId, ModelName, Description, CreatedBy)
        VALUES (bigOrganizationID, ModelName, Description, bigUserId);
    ELSE
        UPDATE AppModels m SET m.ModelName = ModelName, m.Description = Description
        WHERE m.ModelId = ModelId AND m.OrganizationId = bigOrganizationID;
    END IF;
END //

-- Deletes an app model of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteModelDetails_App(ModelId BIGINT, bigOrganizationID BIGINT)
BEGIN
    DELETE FROM AppModels WHERE AppModels.ModelId = ModelId AND OrganizationId = bigOrganizationID;
END //

-- The organisation's landmarks a stop or way point can be sent to.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetGarminLandmarks(bigOrganizationID BIGINT, bigUserId BIGINT)
BEGIN
    SELECT LandmarkId, LandmarkName, Latitude, Longitude FROM Landmarks
    WHERE OrganizationId = bigOrganizationID ORDER BY LandmarkName;
END //

-- The id the next stop or way point sent to a Garmin unit gets.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetGarminWayOrStopPointId(intBoxId BIGINT, bitIsStopPoint BOOLEAN)
BEGIN
    SELECT IFNULL(MAX(StopId), 0) + 1 AS StopId FROM GarminStops;
END //

-- Saves a stop or way point sent to the vehicle's Garmin unit, with status 1 (sent).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveGarminWayOrStopPoint(StopId BIGINT, intBoxId BIGINT, LandmarkId BIGINT,
    Message VARCHAR(200), bitIsStopPoint BOOLEAN, bigOrganizationID BIGINT, bigUserId BIGINT)
BEGIN
    INSERT INTO GarminStops (StopId, BoxId, LandmarkId, Message, IsStopPoint, StatusId, OrganizationId, SentBy, DateTimeSent)
    VALUES (StopId, intBoxId, NULLIF(LandmarkId, 0), Message, IFNULL(bitIsStopPoint, 1), 1, bigOrganizationID, bigUserId,
            UTC_TIMESTAMP())
    ON DUPLICATE KEY UPDATE BoxId = intBoxId, LandmarkId = NULLIF(LandmarkId, 0), Message = Message,
        IsStopPoint = IFNULL(bitIsStopPoint, 1), StatusId = 1, SentBy = bigUserId, DateTimeSent = UTC_TIMESTAMP();
END //

-- The statuses a stop (bitIsStopStatus 1) or a way point can have.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetGarminStopStatus(bitIsStopStatus BOOLEAN)
BEGIN
    SELECT StatusId, StatusName FROM GarminStopStatuses WHERE IsStopStatus = IFNULL(bitIsStopStatus, 0) ORDER BY StatusId;
END //

-- The vehicles of the user's fleets (the fleets assigned to the user and the user's default fleet).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehiclesInfoByUser(bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    SELECT v.BoxId, v.BoxId AS VehicleID, v.VehicleDescription, v.CustomerName, v.FleetId AS FleetID, f.FleetName
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationId
      AND (v.FleetId IN (SELECT FleetId FROM FleetUsers WHERE UserId = bigUserId)
           OR v.FleetId IN (SELECT DefaultFleetId FROM Users WHERE UserId = bigUserId)
           OR v.BoxId IN (SELECT fv.BoxId FROM FleetVehicles fv JOIN FleetUsers fu ON fu.FleetId = fv.FleetId
                          WHERE fu.UserId = bigUserId))
    ORDER BY v.VehicleDescription;
END //

-- The organisation's name and contact details.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationContactDetails(bigOrganizationId BIGINT)
BEGIN
    SELECT OrganizationId, OrganizationName, ContactPerson, ContactEmail, ContactPhone, Address
    FROM Organizations WHERE OrganizationId = bigOrganizationId;
END //

-- The organisation's vehicles (of one fleet when given, not 0), each with IsAssigned 1 when it is
-- assigned to the geozone.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetGeozoneVehicle(bigGeozoneNo BIGINT, bigOrganizationID BIGINT, bigUserId BIGINT, bigFleetId BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.FleetId AS FleetID, f.FleetName,
           EXISTS (SELECT 1 FROM GeozoneVehicles g WHERE g.GeozoneNo = bigGeozoneNo AND g.BoxId = v.BoxId) AS IsAssigned
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND (IFNULL(bigFleetId, 0) = 0 OR v.FleetId = bigFleetId)
    ORDER BY v.VehicleDescription;
END //

-- The latest news and tips, newest first: the bigTopNos latest (all when empty or 0).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatestNewsAndTips(bigOrganizationId BIGINT, bigTopNos BIGINT, bigUserId BIGINT)
BEGIN
    DECLARE nTop BIGINT DEFAULT IF(IFNULL(bigTopNos, 0) > 0, bigTopNos, 18446744073709551615 >> 1);
    SELECT NewsId, Title, Description, DateTimeCreated FROM PopupNews ORDER BY DateTimeCreated DESC, NewsId DESC LIMIT nTop;
END //

-- The organisation's vendors (only VendorID when sent), with their vehicles as a comma list.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVendorDetails(VendorID INT, bigOrganizationId BIGINT)
BEGIN
    SELECT v.VendorId AS Vendorid, v.VendorName, v.WorkOrder, v.ContractFrom, v.ContractTo, v.FxCostPerMonth,
           v.FxKMPerMonth, v.DutyHourType, v.FuelCostPerLit, v.LiterPerKm, v.ExCostPerKm, v.ExCostPerHr,
           (SELECT GROUP_CONCAT(vv.BoxId ORDER BY vv.BoxId) FROM VendorVehicles vv WHERE vv.VendorId = v.VendorId AND vv.IsActive)
               AS VehicleIDs
    FROM Vendors v
    WHERE (bigOrganizationId IS NULL OR v.OrganizationId = bigOrganizationId) AND (VendorID IS NULL OR v.VendorId = VendorID)
    ORDER BY v.VendorName;
END //

-- The organisation's tyre stock, with the vendor it came from.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetTyreStockDetails(bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    SELECT t.TyreStockId, t.TyreMake, t.TyreSize, t.Quantity, t.VendorId AS Vendorid, v.VendorName
    FROM TyreStock t LEFT JOIN Vendors v ON v.VendorId = t.VendorId
    WHERE t.OrganizationId = bigOrganizationId ORDER BY t.TyreMake;
END //

-- Saves a vendor (a new one when vendorid is not sent) and its vehicles, the BoxId elements of
-- the XML selectedate; returns the vendor's id.
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertVendorDetails(vendorid INT, VendorName VARCHAR(100), WorkOrder VARCHAR(100),
    ContractFrom DATETIME, ContractTo DATETIME, FxCostPerMonth DECIMAL(12,2), FxKMPerMonth DECIMAL(12,2),
    DutyHourType VARCHAR(20), FuelCostPerLit DECIMAL(12,2), LiterPerKm DECIMAL(12,4), ExCostPerKm DECIMAL(12,2),
    ExCostPerHr DECIMAL(12,2), bigUserId BIGINT, selectedate TEXT, bigOrganizationId BIGINT)
BEGIN
    DECLARE nVendorId INT DEFAULT vendorid;
    IF nVendorId IS NULL THEN
        INSERT INTO Vendors (OrganizationId, VendorName, CreatedBy) VALUES (bigOrganizationId, VendorName, bigUserId);
        SET nVendorId = LAST_INSERT_ID();
    END IF;
    UPDATE Vendors v SET v.VendorName = VendorName, v.WorkOrder = WorkOrder, v.ContractFrom = ContractFrom,
        v.ContractTo = ContractTo, v.FxCostPerMonth = FxCostPerMonth, v.FxKMPerMonth = FxKMPerMonth,
        v.DutyHourType = DutyHourType, v.FuelCostPerLit = FuelCostPerLit, v.LiterPerKm = LiterPerKm,
        v.ExCostPerKm = ExCostPerKm, v.ExCostPerHr = ExCostPerHr
    WHERE v.VendorId = nVendorId;
    DELETE FROM VendorVehicles WHERE VendorVehicles.VendorId = nVendorId;
    INSERT INTO VendorVehicles (VendorId, BoxId, OrganizationId, ContractFrom, ContractTo, AssignedBy, DateTimeAssigned)
    SELECT nVendorId, BoxId, bigOrganizationId, ContractFrom, ContractTo, bigUserId, UTC_TIMESTAMP() FROM Vehicles
    WHERE FIND_IN_SET(BoxId, REPLACE(TRIM(ExtractValue(IFNULL(selectedate, ''), '//BoxId')), ' ', ','));
    SELECT nVendorId AS VendorId;
END //

-- Deletes a vendor and its vehicle list.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteVendorDetails(VendorID INT)
BEGIN
    DELETE FROM VendorVehicles WHERE VendorVehicles.VendorId = VendorID;
    DELETE FROM Vendors WHERE Vendors.VendorId = VendorID;
END //

-- bitIsAssigned 1: the vendor's vehicles (every vendor's when none is given); 0: the
-- organisation's vehicles no vendor has.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVendorVehicles(bigVendorID BIGINT, bigOrganizationID BIGINT, bitIsAssigned BOOLEAN)
BEGIN
    SELECT v.BoxId, v.VehicleDescription
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID
      AND EXISTS (SELECT 1 FROM VendorVehicles vv
                  WHERE vv.BoxId = v.BoxId AND vv.IsActive AND (bigVendorID IS NULL OR vv.VendorId = bigVendorID))
          = IFNULL(bitIsAssigned, 0)
    ORDER BY v.VehicleDescription;
END //

DELIMITER ;
