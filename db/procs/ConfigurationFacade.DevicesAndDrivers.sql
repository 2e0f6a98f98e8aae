-- Procedures called by ConfigurationFacade.DevicesAndDrivers.cs.
DELIMITER //

-- The sensors of a box with the severity each raises; then the severities to choose from.
CREATE OR REPLACE PROCEDURE RVLT_SP_SelectSensorDetails(VehicleId BIGINT)
BEGIN
    SELECT s.BoxId AS VehicleId, s.SensorId, s.SensorName, s.AlarmLevelOnId AS SeverityID, l.AlarmLevelName AS SeverityName
    FROM Sensors s
    LEFT JOIN AlarmLevels l ON l.AlarmLevelId = s.AlarmLevelOnId
    WHERE s.BoxId = VehicleId
    ORDER BY s.SensorId;
    SELECT AlarmLevelId AS SeverityID, AlarmLevelName AS SeverityName FROM AlarmLevels ORDER BY AlarmLevelId;
END //

-- Sets the severity a box's sensor raises (0: none).
CREATE OR REPLACE PROCEDURE RVLT_SP_updateBoxSensorsCfg(VehicleId BIGINT, SensorId INT, SeverityID INT)
BEGIN
    UPDATE Sensors s SET s.AlarmLevelOnId = NULLIF(SeverityID, 0)
    WHERE s.BoxId = VehicleId AND s.SensorId = SensorId;
END //

-- The user's mobile number and whether there is one.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckMobileNo(bigUserId BIGINT)
BEGIN
    SELECT u.UserId, u.MobileNo, IF(IFNULL(u.MobileNo, '') = '', 0, 1) AS IsMobileNoExists
    FROM Users u WHERE u.UserId = bigUserId;
END //

-- Adds a user of the authentication service.
CREATE OR REPLACE PROCEDURE RVLT_SP_InsertUserAuthenDetails(UserName VARCHAR(50), Password VARCHAR(100),
    Firstname VARCHAR(50), LastName VARCHAR(50), Email VARCHAR(100), PhoneNo VARCHAR(30), MobileNo VARCHAR(30),
    DisplayName VARCHAR(100))
BEGIN
    INSERT INTO UserAuthentications (UserName, Password, FirstName, LastName, Email, PhoneNo, MobileNo, DisplayName)
    VALUES (UserName, Password, Firstname, LastName, Email, PhoneNo, MobileNo, DisplayName);
END //

-- Changes a user of the authentication service (not the password).
CREATE OR REPLACE PROCEDURE RVLT_SP_UpdateUserAuthenDetails(UserId BIGINT, UserName VARCHAR(50),
    Firstname VARCHAR(50), LastName VARCHAR(50), Email VARCHAR(100), PhoneNo VARCHAR(30), MobileNo VARCHAR(30),
    DisplayName VARCHAR(100))
BEGIN
    UPDATE UserAuthentications a
    SET a.UserName = UserName, a.FirstName = Firstname, a.LastName = LastName, a.Email = Email,
        a.PhoneNo = PhoneNo, a.MobileNo = MobileNo, a.DisplayName = DisplayName
    WHERE a.UserId = UserId;
END //

-- Every user of the authentication service (without passwords).
CREATE OR REPLACE PROCEDURE RVLT_SP_selectalluserauthendication()
BEGIN
    SELECT UserId, UserName, FirstName, LastName, Email, PhoneNo, MobileNo, DisplayName, DateTimeCreated
    FROM UserAuthentications ORDER BY UserName;
END //

-- One user of the authentication service (without the password).
CREATE OR REPLACE PROCEDURE RVLT_SP_selectuserauthendication(UserId BIGINT)
BEGIN
    SELECT a.UserId, a.UserName, a.FirstName, a.LastName, a.Email, a.PhoneNo, a.MobileNo, a.DisplayName, a.DateTimeCreated
    FROM UserAuthentications a WHERE a.UserId = UserId;
END //

-- Changes the password when the old one is right; an error otherwise.
CREATE OR REPLACE PROCEDURE RVLT_SP_UpdateUserPassword(UserId BIGINT, Password VARCHAR(100), OldPassword VARCHAR(100))
BEGIN
    IF NOT EXISTS (SELECT 1 FROM UserAuthentications a WHERE a.UserId = UserId AND a.Password = OldPassword) THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'The old password is not correct.';
    END IF;
    UPDATE UserAuthentications a SET a.Password = Password WHERE a.UserId = UserId;
END //

-- What a device can be set to: firmware, protocols, communication modes, sensors, outputs,
-- severity templates, vehicle models, firmware categories (in the order the pages index them).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDeviceSettings()
BEGIN
    SELECT FirmwareId AS FwId, FwName, FirmwareCategoryId AS FwCategoryID, Paraminfo FROM Firmwares ORDER BY FwName;
    SELECT BoxProtocolTypeId, BoxProtocolTypeName FROM BoxProtocolTypes ORDER BY BoxProtocolTypeName;
    SELECT CommModeId, CommModeName FROM CommModes ORDER BY CommModeId;
    SELECT SensorId, SensorName FROM SensorTypes ORDER BY SensorId;
    SELECT OutputId, OutputName FROM OutputTypes ORDER BY OutputId;
    SELECT SeverityTemplateId, SeverityTemplateName FROM SeverityTemplates ORDER BY SeverityTemplateName;
    SELECT mo.ModelId, mo.ModelName, mo.MakeId, ma.MakeName
    FROM VehicleModels mo LEFT JOIN VehicleMakes ma ON ma.MakeId = mo.MakeId ORDER BY ma.MakeName, mo.ModelName;
    SELECT FwCategoryID, FwCategotyName FROM FirmwareCategories ORDER BY FwCategoryID;
END //

-- The firmware of a category: its name and the parameter text the upgrade command carries.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFirmwareVersions(intFwCategoryID INT)
BEGIN
    SELECT FirmwareId AS FwId, FwName, Paraminfo FROM Firmwares
    WHERE FirmwareCategoryId = intFwCategoryID ORDER BY FwName;
END //

-- A device's settings, then its sensors, then its outputs.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDeviceSensorsOutputs(intBoxId BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.FwId, f.FwName, v.BoxProtocolTypeId, p.BoxProtocolTypeName,
           v.CommModeId, c.CommModeName, v.SeverityTemplateId
    FROM Vehicles v
    LEFT JOIN Firmwares f ON f.FirmwareId = v.FwId
    LEFT JOIN BoxProtocolTypes p ON p.BoxProtocolTypeId = v.BoxProtocolTypeId
    LEFT JOIN CommModes c ON c.CommModeId = v.CommModeId
    WHERE v.BoxId = intBoxId;
    SELECT s.SensorId, s.SensorName, s.AlarmLevelOnId AS SeverityID FROM Sensors s WHERE s.BoxId = intBoxId ORDER BY s.SensorId;
    SELECT o.OutputId, o.OutputName FROM Outputs o WHERE o.BoxId = intBoxId ORDER BY o.OutputId;
END //

-- The next free box id.
CREATE OR REPLACE PROCEDURE rvlf_sp_GenerateBoxId()
BEGIN
    SELECT IFNULL(MAX(BoxId), 0) + 1 AS BoxId FROM Vehicles;
END //

-- Adds the device (a Vehicles row without a fleet) or changes it, and gives it the listed sensors
-- and outputs (comma lists of SensorTypes/OutputTypes ids); vcType (insert/update) needs no telling apart.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveBoxDetails(vcType VARCHAR(20), intBoxId BIGINT, bigFwId BIGINT,
    intBoxProtocolTypeId INT, tiCommModeId INT, vcSensorIds VARCHAR(1000), vcOutputIds VARCHAR(1000))
BEGIN
    INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, FwId, BoxProtocolTypeId, CommModeId)
    VALUES (intBoxId, 0, CONCAT('Box ', intBoxId), NULLIF(bigFwId, 0), NULLIF(intBoxProtocolTypeId, 0), NULLIF(tiCommModeId, 0))
    ON DUPLICATE KEY UPDATE FwId = VALUES(FwId), BoxProtocolTypeId = VALUES(BoxProtocolTypeId), CommModeId = VALUES(CommModeId);
    DELETE FROM Sensors WHERE BoxId = intBoxId AND NOT FIND_IN_SET(SensorId, REPLACE(IFNULL(vcSensorIds, ''), ' ', ''));
    INSERT IGNORE INTO Sensors (BoxId, SensorId, SensorName)
    SELECT intBoxId, t.SensorId, t.SensorName FROM SensorTypes t
    WHERE FIND_IN_SET(t.SensorId, REPLACE(IFNULL(vcSensorIds, ''), ' ', ''));
    DELETE FROM Outputs WHERE BoxId = intBoxId AND NOT FIND_IN_SET(OutputId, REPLACE(IFNULL(vcOutputIds, ''), ' ', ''));
    INSERT IGNORE INTO Outputs (BoxId, OutputId, OutputName)
    SELECT intBoxId, t.OutputId, t.OutputName FROM OutputTypes t
    WHERE FIND_IN_SET(t.OutputId, REPLACE(IFNULL(vcOutputIds, ''), ' ', ''));
END //

-- Gives a device another firmware.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateBoxDetails(intBoxId BIGINT, bigFwId BIGINT)
BEGIN
    UPDATE Vehicles v SET v.FwId = NULLIF(bigFwId, 0) WHERE v.BoxId = intBoxId;
END //

-- Every sensor, then every output, a device can have.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllDeviceSensorsOutputs()
BEGIN
    SELECT SensorId, SensorName FROM SensorTypes ORDER BY SensorId;
    SELECT OutputId, OutputName FROM OutputTypes ORDER BY OutputId;
END //

-- Adds a severity template: its name and its sensors and outputs (comma lists of ids).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveSeverityTemplate(vcSeverityTemplateName VARCHAR(100),
    vcSensorIds VARCHAR(1000), vcOutputIds VARCHAR(1000))
BEGIN
    INSERT INTO SeverityTemplates (SeverityTemplateName, SensorIds, OutputIds)
    VALUES (vcSeverityTemplateName, REPLACE(IFNULL(vcSensorIds, ''), ' ', ''), REPLACE(IFNULL(vcOutputIds, ''), ' ', ''));
END //

-- One severity template (every one for none or 0), then their sensors, then their outputs.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSeverityTemplate(intSeverityTempId INT)
BEGIN
    SELECT t.SeverityTemplateId, t.SeverityTemplateName, t.SensorIds, t.OutputIds
    FROM SeverityTemplates t
    WHERE IFNULL(intSeverityTempId, 0) = 0 OR t.SeverityTemplateId = intSeverityTempId
    ORDER BY t.SeverityTemplateName;
    SELECT t.SeverityTemplateId, s.SensorId, s.SensorName
    FROM SeverityTemplates t JOIN SensorTypes s ON FIND_IN_SET(s.SensorId, t.SensorIds)
    WHERE IFNULL(intSeverityTempId, 0) = 0 OR t.SeverityTemplateId = intSeverityTempId
    ORDER BY t.SeverityTemplateId, s.SensorId;
    SELECT t.SeverityTemplateId, o.OutputId, o.OutputName
    FROM SeverityTemplates t JOIN OutputTypes o ON FIND_IN_SET(o.OutputId, t.OutputIds)
    WHERE IFNULL(intSeverityTempId, 0) = 0 OR t.SeverityTemplateId = intSeverityTempId
    ORDER BY t.SeverityTemplateId, o.OutputId;
END //

-- How many other templates have that name (0: the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateTempName(intSeverityTempId INT, vcSeverityTempName VARCHAR(100))
BEGIN
    SELECT COUNT(*) AS Result FROM SeverityTemplates t
    WHERE t.SeverityTemplateName = vcSeverityTempName AND t.SeverityTemplateId <> IFNULL(intSeverityTempId, 0);
END //

-- Deletes a severity template; the devices that had it keep their sensors and outputs.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteSeverityTemplate(intSeverityTempId INT)
BEGIN
    UPDATE Vehicles v SET v.SeverityTemplateId = NULL WHERE v.SeverityTemplateId = intSeverityTempId;
    DELETE FROM SeverityTemplates WHERE SeverityTemplateId = intSeverityTempId;
END //

-- Adds intNoofVehicles devices under the next free box ids for the organisation, with the firmware,
-- protocol, mode, make and model given and the sensors and outputs of the severity template; isTop 1
-- puts them in the organisation's first fleet, 0 in none. Returns the new devices.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveBulkBoxDetails(intNoofVehicles INT, bigFwId BIGINT, intBoxProtocolTypeId INT,
    tiCommModeId INT, intSeverityTempID INT, intMakeId INT, intModelId INT, bigOrganizationId BIGINT,
    bigUserId BIGINT, isTop BOOLEAN)
BEGIN
    DECLARE nFirst, nBox BIGINT;
    DECLARE nFleet BIGINT DEFAULT 0;
    DECLARE i INT DEFAULT 0;
    IF isTop THEN
        SELECT IFNULL(MIN(FleetId), 0) INTO nFleet FROM Fleets WHERE OrganizationId = bigOrganizationId;
    END IF;
    SELECT IFNULL(MAX(BoxId), 0) + 1 INTO nFirst FROM Vehicles;
    WHILE i < IFNULL(intNoofVehicles, 0) DO
        SET nBox = nFirst + i;
        INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, OrganizationId, FwId, BoxProtocolTypeId, CommModeId,
                              SeverityTemplateId, MakeId, ModelId, ProcessedBy, DateTimeProcessed)
        VALUES (nBox, nFleet, CONCAT('Box ', nBox), bigOrganizationId, NULLIF(bigFwId, 0), NULLIF(intBoxProtocolTypeId, 0),
                NULLIF(tiCommModeId, 0), NULLIF(intSeverityTempID, 0), NULLIF(intMakeId, 0), NULLIF(intModelId, 0),
                bigUserId, NOW());
        INSERT INTO Sensors (BoxId, SensorId, SensorName)
        SELECT nBox, s.SensorId, s.SensorName FROM SeverityTemplates t JOIN SensorTypes s ON FIND_IN_SET(s.SensorId, t.SensorIds)
        WHERE t.SeverityTemplateId = intSeverityTempID;
        INSERT INTO Outputs (BoxId, OutputId, OutputName)
        SELECT nBox, o.OutputId, o.OutputName FROM SeverityTemplates t JOIN OutputTypes o ON FIND_IN_SET(o.OutputId, t.OutputIds)
        WHERE t.SeverityTemplateId = intSeverityTempID;
        SET i = i + 1;
    END WHILE;
    SELECT v.BoxId, v.VehicleDescription, v.FleetId, v.OrganizationId, v.FwId, v.BoxProtocolTypeId, v.CommModeId,
           v.SeverityTemplateId, v.MakeId, v.ModelId
    FROM Vehicles v WHERE v.BoxId >= nFirst AND v.BoxId < nFirst + IFNULL(intNoofVehicles, 0) ORDER BY v.BoxId;
END //

-- How many other drivers of the organisation have that display name or licence number (column
-- Result; 0: none).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDriverInfo(bigDriverId BIGINT, vcDriverDisplayName VARCHAR(100),
    vcLicenseNo VARCHAR(50), bigOrganizationID BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM RFIDDrivers d
    WHERE d.OrganizationId = bigOrganizationID AND d.IButtonId <> IFNULL(bigDriverId, 0)
      AND (d.DisplayName = vcDriverDisplayName OR d.LicenseNo = vcLicenseNo);
END //

-- How many other incentives of the organisation have that name for that vehicle type (column
-- Result; 0: none).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckIncentiveInfo(bigIncentiveId BIGINT, vcVehicletype VARCHAR(100),
    bigOrganizationID BIGINT, vcIncentiveName VARCHAR(100))
BEGIN
    SELECT COUNT(*) AS Result FROM IncentiveSettings i
    WHERE i.OrganizationId = bigOrganizationID AND i.IncentiveId <> IFNULL(bigIncentiveId, 0)
      AND i.IncentiveName = vcIncentiveName AND IFNULL(i.VehicleType, '') = IFNULL(vcVehicletype, '');
END //

-- One driver (every one for none or 0) of the organisation (0: the querying user's), with the group.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverInfo(bigDriverId BIGINT, bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT d.IButtonId AS DriverId, d.DriverName, d.DisplayName, d.DisplayNameAr, d.Gender, d.DateOfBirth,
           d.MailingAddress, d.MobileNo, d.LicenseNo, d.LicenseType, d.LicenseIssuedOn, d.LicenseExpiresOn,
           d.DateOfJoin, d.Experience, d.IButtonId, d.KeyType, d.KeyName, d.DriverGroupId, g.GroupName AS DriverGroupName,
           d.IsActive, d.Photo, d.InsuranceExpiryDate, d.InsuranceRenewDate, d.OrganizationId
    FROM RFIDDrivers d
    LEFT JOIN DriverGroups g ON g.DriverGroupId = d.DriverGroupId
    WHERE d.OrganizationId = IF(IFNULL(bigOrganizationID, 0) = 0,
              (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigQueryingUser), bigOrganizationID)
      AND (IFNULL(bigDriverId, 0) = 0 OR d.IButtonId = bigDriverId)
    ORDER BY d.DriverName;
END //

-- One accident type (every one for none or 0) of the organisation (0: the querying user's).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAccidentDetails(TypeId BIGINT, bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT a.AccidentTypeId AS TypeId, a.AccidentTypeName AS TypeName, a.Description, a.OrganizationId
    FROM AccidentTypes a
    WHERE a.OrganizationId = IF(IFNULL(bigOrganizationID, 0) = 0,
              (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigQueryingUser), bigOrganizationID)
      AND (IFNULL(TypeId, 0) = 0 OR a.AccidentTypeId = TypeId)
    ORDER BY a.AccidentTypeName;
END //

-- The drivers of the group, then the organisation's drivers in no group.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverGroupAssignments(bigDriverGroupId BIGINT, bigOrganizationID BIGINT, bigUserId BIGINT)
BEGIN
    SELECT d.IButtonId AS DriverId, d.DriverName, d.DisplayName FROM RFIDDrivers d
    WHERE d.OrganizationId = bigOrganizationID AND d.DriverGroupId = bigDriverGroupId ORDER BY d.DriverName;
    SELECT d.IButtonId AS DriverId, d.DriverName, d.DisplayName FROM RFIDDrivers d
    WHERE d.OrganizationId = bigOrganizationID AND d.DriverGroupId IS NULL ORDER BY d.DriverName;
END //

-- Puts the listed drivers (comma list of ids) into the group, or takes them out of it.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignAndUnAssignDriverGroup(bigDriverGroupId BIGINT, bigAssignedBy BIGINT,
    bitIsAssign BOOLEAN, vcDriverIDs VARCHAR(4000), bigOrganizationID BIGINT)
BEGIN
    UPDATE RFIDDrivers d SET d.DriverGroupId = IF(bitIsAssign, bigDriverGroupId, NULL)
    WHERE FIND_IN_SET(d.IButtonId, REPLACE(IFNULL(vcDriverIDs, ''), ' ', ''))
      AND d.OrganizationId = bigOrganizationID
      AND (bitIsAssign OR d.DriverGroupId = bigDriverGroupId);
END //

-- How many other driver groups of the organisation have that name (0: the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateDriverGroupName(bigDriverGroupId BIGINT, vcDriverGroupName VARCHAR(100),
    bigOrganizationId BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM DriverGroups g
    WHERE g.OrganizationId = bigOrganizationId AND g.GroupName = vcDriverGroupName
      AND g.DriverGroupId <> IFNULL(bigDriverGroupId, 0);
END //

-- The trips of a driver (every driver for none or 0) of the organisation that start in the period
-- (in local time: UTC plus the hours and minutes given), with the allowance due, issued and left.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverBattaInfo(bigDriverId BIGINT, dtFromDate DATETIME, dtToDate DATETIME,
    bigOrganizationID BIGINT, intHoursToBeAdded INT, intMinsToBeAdded INT)
BEGIN
    CALL rvlf_sp_GetDriverBattaInfo1(bigDriverId, dtFromDate, dtToDate, bigOrganizationID, intHoursToBeAdded,
                                     intMinsToBeAdded, NULL, NULL);
END //

-- As rvlf_sp_GetDriverBattaInfo, for the organisation or the user's (0); bitType 1 keeps the
-- trips whose allowance was issued, 0 those not yet issued (none: every trip).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverBattaInfo1(bigDriverId BIGINT, dtFromDate DATETIME, dtToDate DATETIME,
    bigOrganizationID BIGINT, intHoursToBeAdded INT, intMinsToBeAdded INT, bitType BOOLEAN, bigUserID BIGINT)
BEGIN
    DECLARE nMins INT DEFAULT IFNULL(intHoursToBeAdded, 0) * 60 + IFNULL(intMinsToBeAdded, 0);
    SELECT b.TripId, b.IButtonId AS DriverId, d.DriverName, b.BoxId AS VehicleId, v.VehicleDescription,
           b.TripStartDate + INTERVAL nMins MINUTE AS TripStartDate, b.TripEndDate + INTERVAL nMins MINUTE AS TripEndDate,
           b.Distance, b.BattaAmount, b.IsPartialAmt, b.PartialAmt, b.TotalAmt,
           IFNULL(b.BattaAmount, 0) - IFNULL(b.TotalAmt, 0) AS BalanceAmt, b.DateTimeIssued
    FROM DriverBatta b
    JOIN RFIDDrivers d ON d.IButtonId = b.IButtonId
    JOIN Vehicles v ON v.BoxId = b.BoxId
    WHERE d.OrganizationId = IF(IFNULL(bigOrganizationID, 0) = 0,
              (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigUserID), bigOrganizationID)
      AND (IFNULL(bigDriverId, 0) = 0 OR b.IButtonId = bigDriverId)
      AND (dtFromDate IS NULL OR YEAR(dtFromDate) <= 1900 OR b.TripStartDate + INTERVAL nMins MINUTE >= dtFromDate)
      AND (dtToDate IS NULL OR YEAR(dtToDate) <= 1900 OR b.TripStartDate + INTERVAL nMins MINUTE <= dtToDate)
      AND (bitType IS NULL OR bitType = (b.TotalAmt IS NOT NULL))
    ORDER BY b.TripStartDate;
END //

-- The trip sheet: one trip (every trip of the organisation for none or 0), in local time, with the
-- incentive it earned.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverIncentives(bigTripId BIGINT, bigOrganizationId BIGINT,
    intHoursToBeAdded INT, intMinsToBeAdded INT)
BEGIN
    DECLARE nMins INT DEFAULT IFNULL(intHoursToBeAdded, 0) * 60 + IFNULL(intMinsToBeAdded, 0);
    SELECT b.TripId, b.IButtonId AS DriverId, d.DriverName, b.BoxId AS VehicleId, v.VehicleDescription,
           b.TripStartDate + INTERVAL nMins MINUTE AS TripStartDate, b.TripEndDate + INTERVAL nMins MINUTE AS TripEndDate,
           b.Distance, i.IncentiveName, i.RatePerKM, b.IncentiveAmount, b.BattaAmount
    FROM DriverBatta b
    JOIN RFIDDrivers d ON d.IButtonId = b.IButtonId
    JOIN Vehicles v ON v.BoxId = b.BoxId
    LEFT JOIN IncentiveSettings i ON i.IncentiveId = b.IncentiveId
    WHERE d.OrganizationId = bigOrganizationId AND (IFNULL(bigTripId, 0) = 0 OR b.TripId = bigTripId)
    ORDER BY b.TripStartDate;
END //

-- A driver's (every driver's for none or 0) incentives for the trips starting in the period (local
-- time): bitType 1 one row per trip, 0 the totals per driver.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverIncentives1(driverId BIGINT, bigOrganizationId BIGINT,
    intHoursToBeAdded INT, intMinsToBeAdded INT, dtFrom DATETIME, dtTo DATETIME, bitType BOOLEAN)
BEGIN
    DECLARE nMins INT DEFAULT IFNULL(intHoursToBeAdded, 0) * 60 + IFNULL(intMinsToBeAdded, 0);
    CREATE OR REPLACE TEMPORARY TABLE tmpTrips AS
    SELECT b.TripId, b.IButtonId AS DriverId, d.DriverName, b.BoxId AS VehicleId, v.VehicleDescription,
           b.TripStartDate + INTERVAL nMins MINUTE AS TripStartDate, b.TripEndDate + INTERVAL nMins MINUTE AS TripEndDate,
           b.Distance, i.IncentiveName, b.IncentiveAmount
    FROM DriverBatta b
    JOIN RFIDDrivers d ON d.IButtonId = b.IButtonId
    JOIN Vehicles v ON v.BoxId = b.BoxId
    LEFT JOIN IncentiveSettings i ON i.IncentiveId = b.IncentiveId
    WHERE d.OrganizationId = bigOrganizationId AND (IFNULL(driverId, 0) = 0 OR b.IButtonId = driverId)
      AND b.TripStartDate + INTERVAL nMins MINUTE BETWEEN dtFrom AND dtTo;
    IF bitType THEN
        SELECT * FROM tmpTrips ORDER BY TripStartDate;
    ELSE
        SELECT t.DriverId, t.DriverName, COUNT(*) AS Trips, SUM(t.Distance) AS Distance,
               SUM(IFNULL(t.IncentiveAmount, 0)) AS IncentiveAmount
        FROM tmpTrips t GROUP BY t.DriverId, t.DriverName ORDER BY t.DriverName;
    END IF;
    DROP TEMPORARY TABLE tmpTrips;
END //

-- The active drivers of the organisation (0: the user's), or the one asked for, for a list.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriver(bigDriverId BIGINT, bigOrganizationID BIGINT, bigUserId BIGINT)
BEGIN
    SELECT d.IButtonId AS DriverId, d.DriverName, d.DisplayName FROM RFIDDrivers d
    WHERE d.OrganizationId = IF(IFNULL(bigOrganizationID, 0) = 0,
              (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigUserId), bigOrganizationID)
      AND d.IsActive AND (IFNULL(bigDriverId, 0) = 0 OR d.IButtonId = bigDriverId)
    ORDER BY d.DriverName;
END //

DELIMITER ;
