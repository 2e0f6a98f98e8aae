-- Procedures called by ConfigurationFacade.Assignments.cs.
DELIMITER //

-- Saves a vehicle's information, by bigVehicleId or (new or known) intBoxId, with its alert
-- recipients (<Notification> rows with UserId, Email, MobileNo); returns the vehicle's id.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveVehicleInfo_New(bigVehicleId BIGINT, intBoxId BIGINT, tiVehicleTypeID INT,
    vcVehicleName VARCHAR(100), siMakeID INT, vcIntNo VARCHAR(50), vcVIN VARCHAR(50), siModelID INT,
    vcLicensePlate VARCHAR(50), siYear INT, bigTimeZoneId INT, vcColor VARCHAR(50), bitNotify BOOLEAN,
    bitWarning BOOLEAN, bitCritical BOOLEAN, bigProcessedBy BIGINT, dtProcessedDateTime DATETIME,
    bigOrganizationId BIGINT, tblNotificationsList LONGTEXT, displayName VARCHAR(100), vcLocation VARCHAR(100),
    vcCategory VARCHAR(100), dtInsuranceExpired DATETIME, dtPermitExpired DATETIME, dtFcExpired DATETIME,
    dtPurchasedDate DATETIME, intOpeningEngineHrs INT, intFuelTankCapacity INT, installeddate DATETIME,
    intVehicleOwnership INT, intCapacityValue BIGINT, intCapacityUnit INT, intFuelTankCapcityUnits INT,
    intLifeSpan INT, dtInsuranceExpiryDate DATETIME, dtLeaseExpiryDate DATETIME, bitIsUnderWarranty INT,
    dtWarrantyExpiryDate DATETIME, IsDocumentsUploaded BOOLEAN)
BEGIN
    DECLARE nBoxId BIGINT DEFAULT IFNULL(bigVehicleId, intBoxId);
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT IFNULL(ExtractValue(tblNotificationsList, 'count(//Notification)'), 0);
    INSERT INTO Vehicles (BoxId, FleetId, OrganizationId, VehicleDescription)
    SELECT nBoxId, 0, bigOrganizationId, vcVehicleName FROM DUAL
    WHERE NOT EXISTS (SELECT 1 FROM Vehicles v WHERE v.BoxId = nBoxId);
    UPDATE Vehicles v SET v.VehicleTypeId = tiVehicleTypeID, v.VehicleDescription = vcVehicleName,
        v.MakeId = siMakeID, v.InternalNo = vcIntNo, v.Vin = vcVIN, v.ModelId = siModelID,
        v.LicensePlate = vcLicensePlate, v.ModelYear = siYear, v.TimeZoneId = bigTimeZoneId, v.Color = vcColor,
        v.IsNotify = bitNotify, v.IsWarning = bitWarning, v.IsCritical = bitCritical,
        v.ProcessedBy = bigProcessedBy, v.DateTimeProcessed = dtProcessedDateTime, v.DisplayName = displayName,
        v.Location = vcLocation, v.Category = vcCategory, v.InsuranceExpired = dtInsuranceExpired,
        v.PermitExpired = dtPermitExpired, v.FcExpired = dtFcExpired, v.PurchasedDate = dtPurchasedDate,
        v.OpeningEngineHrs = intOpeningEngineHrs, v.FuelTankCapacity = intFuelTankCapacity,
        v.InstalledDate = installeddate, v.VehicleOwnership = intVehicleOwnership,
        v.CapacityValue = intCapacityValue, v.CapacityUnit = intCapacityUnit,
        v.FuelTankCapacityUnit = intFuelTankCapcityUnits, v.LifeSpan = intLifeSpan,
        v.InsuranceExpiryDate = dtInsuranceExpiryDate, v.LeaseExpiryDate = dtLeaseExpiryDate,
        v.IsUnderWarranty = bitIsUnderWarranty, v.WarrantyExpiryDate = dtWarrantyExpiryDate,
        v.IsDocumentsUploaded = IsDocumentsUploaded
    WHERE v.BoxId = nBoxId;
    DELETE FROM Notifications WHERE Notifications.OwnerType = 'Vehicle' AND Notifications.OwnerId = nBoxId;
    WHILE i <= n DO
        INSERT INTO Notifications (OwnerType, OwnerId, UserId, Email, MobileNo)
        VALUES ('Vehicle', nBoxId, NULLIF(ExtractValue(tblNotificationsList, '//Notification[$i]/UserId'), ''),
                NULLIF(ExtractValue(tblNotificationsList, '//Notification[$i]/Email'), ''),
                NULLIF(ExtractValue(tblNotificationsList, '//Notification[$i]/MobileNo'), ''));
        SET i = i + 1;
    END WHILE;
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription AS VehicleName FROM Vehicles v WHERE v.BoxId = nBoxId;
END //

-- Stores one document record of a vehicle (path '' when none is sent).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveVehicleDocuments(bigVehicleId BIGINT, vcDocumentName VARCHAR(200),
    vcDocumentPath VARCHAR(300), bigProcessedBy BIGINT, dtProcessedDateTime DATETIME)
BEGIN
    INSERT INTO VehicleDocuments (BoxId, DocumentName, FilePath, UploadedBy, DateTimeUploaded)
    VALUES (bigVehicleId, vcDocumentName, IFNULL(vcDocumentPath, ''), bigProcessedBy,
            IFNULL(dtProcessedDateTime, UTC_TIMESTAMP()));
END //

-- Result: how many other sensors of the box have this name (0: none).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateSensor(intBoxID BIGINT, vcSensorName VARCHAR(100), tiSensorID INT)
BEGIN
    SELECT COUNT(*) AS Result FROM Sensors s
    WHERE s.BoxId = intBoxID AND s.SensorName = vcSensorName AND s.SensorId <> IFNULL(tiSensorID, 0);
END //

-- Result: how many other outputs of the box have this name (0: none).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateOutput(intBoxID BIGINT, vcOutputName VARCHAR(100), tiOutputID INT)
BEGIN
    SELECT COUNT(*) AS Result FROM Outputs o
    WHERE o.BoxId = intBoxID AND o.OutputName = vcOutputName AND o.OutputId <> IFNULL(tiOutputID, 0);
END //

-- Changes a vehicle (VehicleId), its box id included.
CREATE OR REPLACE PROCEDURE RVLT_SP_UpdateVechile(Name VARCHAR(100), Vin VARCHAR(50), LicensePlate VARCHAR(50),
    VehicleTypeId INT, MakeId INT, ModelId INT, ModelYear INT, Color VARCHAR(50), VehicleId BIGINT,
    Email VARCHAR(500), BoxId BIGINT)
BEGIN
    UPDATE Vehicles v SET v.VehicleDescription = Name, v.Vin = Vin, v.LicensePlate = LicensePlate,
        v.VehicleTypeId = VehicleTypeId, v.MakeId = MakeId, v.ModelId = ModelId, v.ModelYear = ModelYear,
        v.Color = Color, v.Email = Email, v.BoxId = BoxId
    WHERE v.BoxId = VehicleId;
END //

-- The vehicles in the fleet (as ConfigurationFacade.Fleets.cs's rvlf_sp_GetAllVehicles gives them).
CREATE OR REPLACE PROCEDURE RVLT_SP_getassignedvechiles(FleetId BIGINT)
BEGIN
    CALL rvlf_sp_GetAllVehicles(FleetId);
END //

-- The vehicles of the fleet's organisation (or of none) that are not in the fleet (as
-- ConfigurationFacade.Fleets.cs's rvlf_sp_GetUnassignedFleetVehicles gives them).
CREATE OR REPLACE PROCEDURE RVLT_SP_getunassignedvechiles(FleetId BIGINT)
BEGIN
    CALL rvlf_sp_GetUnassignedFleetVehicles(FleetId);
END //

-- Takes every vehicle out of the fleet.
CREATE OR REPLACE PROCEDURE RVLT_SP_deleteassignedvechiles(FleetId BIGINT)
BEGIN
    UPDATE Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    SET v.OrganizationId = f.OrganizationId, v.FleetId = 0 WHERE v.FleetId = FleetId;
END //

-- Puts one vehicle in the fleet.
CREATE OR REPLACE PROCEDURE RVLT_SP_updateassignedvechiles(FleetId BIGINT, VehicleId BIGINT)
BEGIN
    UPDATE Vehicles v JOIN Fleets f ON f.FleetId = FleetId
    SET v.OrganizationId = f.OrganizationId, v.FleetId = FleetId WHERE v.BoxId = VehicleId;
END //

-- The users linked to the fleet.
CREATE OR REPLACE PROCEDURE RVLT_SP_getassignedusers(FleetId BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName
    FROM FleetUsers fu JOIN Users u ON u.UserId = fu.UserId
    WHERE fu.FleetId = FleetId ORDER BY u.UserName;
END //

-- Every title.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllTitles()
BEGIN
    SELECT t.TitleId, t.TitleName FROM Titles t ORDER BY t.TitleId;
END //

-- Sets active, locked and SMS-based status (and the user group, when not 0) of the users in the
-- comma list Users.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateUserStatus(Users VARCHAR(4000), UserActiveStatus BOOLEAN,
    UserLockStatus BOOLEAN, UserGroupId BIGINT, AssignedBy BIGINT, AssignedDate DATETIME,
    SMSBasedActiveStatus BOOLEAN)
BEGIN
    UPDATE Users u SET u.IsActive = IFNULL(UserActiveStatus, u.IsActive), u.IsLocked = IFNULL(UserLockStatus, u.IsLocked),
        u.IsSMSBasedActive = IFNULL(SMSBasedActiveStatus, u.IsSMSBasedActive),
        u.UserGroupId = IF(IFNULL(UserGroupId, 0) = 0, u.UserGroupId, UserGroupId)
    WHERE FIND_IN_SET(u.UserId, REPLACE(Users, ' ', '')) > 0;
END //

-- The users of the fleet's organisation not linked to the fleet.
CREATE OR REPLACE PROCEDURE RVLT_SP_getunassignedusers(FleetId BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName
    FROM Users u JOIN Fleets f ON f.FleetId = FleetId AND f.OrganizationId = u.OrganizationId
    WHERE NOT EXISTS (SELECT 1 FROM FleetUsers fu WHERE fu.FleetId = FleetId AND fu.UserId = u.UserId)
    ORDER BY u.UserName;
END //

-- Unlinks every user from the fleet.
CREATE OR REPLACE PROCEDURE RVLT_SP_deleteassignedusers(FleetId BIGINT)
BEGIN
    DELETE FROM FleetUsers WHERE FleetUsers.FleetId = FleetId;
END //

-- Links one user to the fleet.
CREATE OR REPLACE PROCEDURE RVLT_SP_updateassignedusers(FleetId BIGINT, UserId BIGINT)
BEGIN
    INSERT IGNORE INTO FleetUsers (FleetId, UserId, DateTimeAssigned) VALUES (FleetId, UserId, UTC_TIMESTAMP());
END //

-- The users of the organisation in (bitIsAssigned 1) or outside (0) the user group, with their status.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUserGroupAssignments(intUserGroupId BIGINT, bitIsAssigned BOOLEAN,
    bigOrganizationID BIGINT, intUserid BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName, u.UserGroupId, g.UserGroupName, u.IsActive, u.IsLocked,
           u.IsSMSBasedActive
    FROM Users u LEFT JOIN UserGroups g ON g.UserGroupId = u.UserGroupId
    WHERE u.OrganizationId = bigOrganizationID AND (u.UserGroupId = intUserGroupId) = IFNULL(bitIsAssigned, 1)
    ORDER BY u.UserName;
END //

-- tag S: the equipment (item types) fitted to the box (isAssign 1) or not fitted (0), then the
-- box's customer and vehicle type (a BoxID that is no number, a list's placeholder, has none);
-- tag A fits the comma list EquipmentIDs, tag U removes them.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveorModifyEquipmentAssign(tag VARCHAR(5), BoxID VARCHAR(50), OrganizationID BIGINT,
    bigUserid BIGINT, isAssign BOOLEAN, EquipmentIDs VARCHAR(4000))
BEGIN
    IF tag = 'S' THEN
        SELECT t.ItemTypeId AS ItemTypeID, t.ItemTypeName, t.Image FROM ItemTypes t
        WHERE t.OrganizationId = OrganizationID
          AND EXISTS (SELECT 1 FROM EquipmentAssignments a WHERE a.BoxId = BoxID AND a.ItemTypeId = t.ItemTypeId)
              = IFNULL(isAssign, 1)
        ORDER BY t.ItemTypeName;
        SELECT v.CustomerName, vt.VehicleTypeName FROM Vehicles v
        LEFT JOIN VehicleTypes vt ON vt.VehicleTypeId = v.VehicleTypeId WHERE v.BoxId = BoxID;
    ELSEIF tag = 'A' THEN
        INSERT IGNORE INTO EquipmentAssignments (BoxId, ItemTypeId, AssignedBy, DateTimeAssigned)
        SELECT BoxID, t.ItemTypeId, bigUserid, UTC_TIMESTAMP() FROM ItemTypes t
        WHERE t.OrganizationId = OrganizationID AND FIND_IN_SET(t.ItemTypeId, REPLACE(EquipmentIDs, ' ', '')) > 0;
    ELSEIF tag = 'U' THEN
        DELETE e FROM EquipmentItems e JOIN Items i ON i.ItemId = e.ItemId
        WHERE e.BoxId = BoxID AND FIND_IN_SET(i.ItemTypeId, REPLACE(EquipmentIDs, ' ', '')) > 0;
        DELETE FROM EquipmentAssignments
        WHERE EquipmentAssignments.BoxId = BoxID
          AND FIND_IN_SET(EquipmentAssignments.ItemTypeId, REPLACE(EquipmentIDs, ' ', '')) > 0;
    END IF;
END //

-- tag S: the items of the equipment EquipmentID, with whether the box holds each (IsChecked) and
-- the remarks; tag I first stores the comma list ItemList as the items the box holds (with the
-- remarks) and then returns the same list.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetEquipmentItemList(tag VARCHAR(5), EquipmentID BIGINT, boxID BIGINT,
    ItemList VARCHAR(4000), bigUserid BIGINT, Remarks VARCHAR(500), OrganizationId BIGINT)
BEGIN
    IF tag = 'I' THEN
        DELETE e FROM EquipmentItems e JOIN Items i ON i.ItemId = e.ItemId
        WHERE e.BoxId = boxID AND i.ItemTypeId = EquipmentID;
        INSERT INTO EquipmentItems (BoxId, ItemId, Remarks, UpdatedBy)
        SELECT boxID, i.ItemId, Remarks, bigUserid FROM Items i
        WHERE i.ItemTypeId = EquipmentID AND FIND_IN_SET(i.ItemId, REPLACE(IFNULL(ItemList, ''), ' ', '')) > 0;
    END IF;
    SELECT i.ItemId, i.ItemName, i.ItemTypeId AS ItemTypeID, (e.ItemId IS NOT NULL) AS IsChecked, e.Remarks
    FROM Items i JOIN ItemTypes t ON t.ItemTypeId = i.ItemTypeId
    LEFT JOIN EquipmentItems e ON e.ItemId = i.ItemId AND e.BoxId = boxID
    WHERE i.ItemTypeId = EquipmentID AND (IFNULL(OrganizationId, 0) = 0 OR t.OrganizationId = OrganizationId)
    ORDER BY i.ItemName;
END //

-- The students of the organisation riding the vehicle (bitIsAssigned 1) or riding none (0).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetStudentAssignments(intVehicleId BIGINT, bitIsAssigned BOOLEAN,
    bigOrganizationID BIGINT, intUserid BIGINT)
BEGIN
    SELECT s.StudentMasterID AS StudentId, CONCAT_WS(' ', s.StudentFirstName, s.StudentLastName) AS StudentName,
           s.BoxId AS VehicleId FROM rvlfStudentMaster s
    WHERE s.OrganizationID = bigOrganizationID AND s.Active = 1
      AND IF(IFNULL(bitIsAssigned, 1) = 1, s.BoxId = intVehicleId, s.BoxId IS NULL)
    ORDER BY StudentName;
END //

-- The boardings (In) and alightings (Out) of students on the vehicle (0: any of the
-- organisation's) in the period.
CREATE OR REPLACE PROCEDURE rvlf_SP_GetStudentHistory(intVehicleId BIGINT, bigOrganizationID BIGINT,
    dtStartDate DATETIME, dtEndDate DATETIME, intUserid BIGINT)
BEGIN
    SELECT s.StudentMasterID AS StudentId, CONCAT_WS(' ', s.StudentFirstName, s.StudentLastName) AS StudentName,
           e.BoxId AS VehicleId, v.VehicleDescription, e.EventType, e.DateTimeEvent
    FROM StudentEvents e JOIN rvlfStudentMaster s ON s.StudentMasterID = e.StudentMasterID
    JOIN Vehicles v ON v.BoxId = e.BoxId
    WHERE s.OrganizationID = bigOrganizationID AND (IFNULL(intVehicleId, 0) = 0 OR e.BoxId = intVehicleId)
      AND e.DateTimeEvent BETWEEN dtStartDate AND dtEndDate
    ORDER BY e.DateTimeEvent;
END //

-- Per student and day in the period on the vehicle (0: any): first boarding and last alighting.
CREATE OR REPLACE PROCEDURE rvlf_SP_GetStudentAttendance(intVehicleId BIGINT, bigOrganizationID BIGINT,
    dtStartDate DATETIME, dtEndDate DATETIME, intUserid BIGINT)
BEGIN
    SELECT s.StudentMasterID AS StudentId, CONCAT_WS(' ', s.StudentFirstName, s.StudentLastName) AS StudentName,
           DATE(e.DateTimeEvent) AS AttendanceDate,
           MIN(IF(e.EventType = 'In', e.DateTimeEvent, NULL)) AS InTime,
           MAX(IF(e.EventType = 'Out', e.DateTimeEvent, NULL)) AS OutTime
    FROM StudentEvents e JOIN rvlfStudentMaster s ON s.StudentMasterID = e.StudentMasterID
    WHERE s.OrganizationID = bigOrganizationID AND (IFNULL(intVehicleId, 0) = 0 OR e.BoxId = intVehicleId)
      AND e.DateTimeEvent BETWEEN dtStartDate AND dtEndDate
    GROUP BY s.StudentMasterID, DATE(e.DateTimeEvent)
    ORDER BY AttendanceDate, StudentName;
END //

-- Puts the users of the comma list vcUserIDs (of the organisation) in the user group.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignUserGroup(intUserGroupId BIGINT, bigAssignedBy BIGINT,
    dtAssignedDate DATETIME, bigOrganizationID BIGINT, vcUserIDs VARCHAR(4000))
BEGIN
    UPDATE Users u SET u.UserGroupId = intUserGroupId
    WHERE u.OrganizationId = bigOrganizationID AND FIND_IN_SET(u.UserId, REPLACE(vcUserIDs, ' ', '')) > 0;
END //

-- Takes the users of the comma list vcUserIDs out of the user group (group 0: none).
CREATE OR REPLACE PROCEDURE rvlf_sp_UnAssignUserGroup(UserGroupId BIGINT, vcUserIDs VARCHAR(4000))
BEGIN
    UPDATE Users u SET u.UserGroupId = 0
    WHERE u.UserGroupId = UserGroupId AND FIND_IN_SET(u.UserId, REPLACE(vcUserIDs, ' ', '')) > 0;
END //

DELIMITER ;
