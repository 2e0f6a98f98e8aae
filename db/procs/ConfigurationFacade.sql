-- Procedures called by ConfigurationFacade.cs.
DELIMITER //

-- Stores a packet received from a device (its message type is the number after the last '-' of
-- the packet's "msg").
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateMessageReceived(intBoxID BIGINT, dtOriginDateTime DATETIME,
    dtDateTimeReceived DATETIME, vcCommMode VARCHAR(50), tiBoxMsgInTypeId INT, vcBoxProtocolTypeName VARCHAR(50),
    vcCommInfo1 VARCHAR(50), siCommInfo2 INT, tiValidGps BOOLEAN, dLatitude DECIMAL(10,6), dLongitude DECIMAL(10,6),
    tiSpeed INT, siHeading INT, vcSensorMask VARCHAR(100), vcCustomProp VARCHAR(500), bigSequenceNum BIGINT,
    bitIsArmed BOOLEAN, tiPriority INT, bitIsAlarm BOOLEAN, dtSentDateTime DATETIME, bitIgnitionStatus BOOLEAN,
    bigOdoMeterReading BIGINT)
BEGIN
    INSERT INTO BoxMessagesIn (BoxId, BoxMsgInTypeId, Latitude, Longitude, ValidGps, DateTimeReceived, IsRead,
        OriginDateTime, CommMode, BoxProtocolTypeName, CommInfo1, CommInfo2, Speed, Heading, SensorMask, CustomProp,
        SequenceNum, IsArmed, Priority, IsAlarm, SentDateTime, IgnitionStatus, OdometerReading)
    VALUES (intBoxID, tiBoxMsgInTypeId, dLatitude, dLongitude, tiValidGps, dtDateTimeReceived, 0,
        dtOriginDateTime, vcCommMode, vcBoxProtocolTypeName, vcCommInfo1, siCommInfo2, tiSpeed, siHeading, vcSensorMask,
        vcCustomProp, bigSequenceNum, bitIsArmed, tiPriority, bitIsAlarm, dtSentDateTime, bitIgnitionStatus,
        bigOdoMeterReading);
END //

-- Marks the command sent to the device at dtSendDateTime as answered (ACK, Response) or
-- expired (NA): tiAck is the text of that state.
CREATE OR REPLACE PROCEDURE rvlf_sp_ExpireCommand(intBoxID BIGINT, dtSendDateTime DATETIME, tiAck VARCHAR(20))
BEGIN
    UPDATE SentCommands SET AckText = tiAck, DateTimeAck = UTC_TIMESTAMP()
    WHERE BoxId = intBoxID AND DateTimeSent = dtSendDateTime;
END //

-- Removes a user of the organisation and the user's fleets.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteUser(bigUserId BIGINT, bigOrganizationId BIGINT, Modifyby VARCHAR(50))
BEGIN
    DELETE FROM FleetUsers WHERE UserId = bigUserId
      AND EXISTS (SELECT 1 FROM Users WHERE UserId = bigUserId AND OrganizationId = bigOrganizationId);
    DELETE FROM Users WHERE UserId = bigUserId AND OrganizationId = bigOrganizationId;
END //

-- The organisation's report intervals (IsRptInterval 1) and durations (0), in seconds.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetReportingIntDur_Live(nOrgId BIGINT, nUserId BIGINT)
BEGIN
    SELECT Sno, Value, IsRptInterval FROM ReportingIntervals
    WHERE OrganizationId = nOrgId ORDER BY IsRptInterval DESC, Value;
END //

-- nOperation 1 adds the value nVal, 2 changes row nSno to it, 3 deletes row nSno; Result is the
-- number of rows changed, 0 when the organisation already has that value of that kind.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveReportingIntDur_Live(nSno INT, nVal BIGINT, nOrgId BIGINT, nUserId BIGINT,
    nOperation INT, bIsRptInt BOOLEAN)
BEGIN
    IF nOperation IN (1, 2) AND EXISTS (SELECT 1 FROM ReportingIntervals WHERE OrganizationId = nOrgId
            AND IsRptInterval = bIsRptInt AND Value = nVal AND Sno <> IFNULL(nSno, 0)) THEN
        SELECT 0 AS Result;
    ELSEIF nOperation = 1 THEN
        INSERT INTO ReportingIntervals (OrganizationId, Value, IsRptInterval, ModifiedBy, DateTimeModified)
        VALUES (nOrgId, nVal, bIsRptInt, nUserId, UTC_TIMESTAMP());
        SELECT ROW_COUNT() AS Result;
    ELSEIF nOperation = 2 THEN
        UPDATE ReportingIntervals SET Value = nVal, IsRptInterval = bIsRptInt, ModifiedBy = nUserId,
            DateTimeModified = UTC_TIMESTAMP()
        WHERE Sno = nSno AND OrganizationId = nOrgId;
        SELECT ROW_COUNT() AS Result;
    ELSE
        DELETE FROM ReportingIntervals WHERE Sno = nSno AND OrganizationId = nOrgId;
        SELECT ROW_COUNT() AS Result;
    END IF;
END //

-- Keeps the user's filter of the module's grid.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveGridAdvancedFilterSettings(bigUserId BIGINT, bigModuleId INT,
    nvFilterExpr TEXT)
BEGIN
    INSERT INTO GridFilterSettings (UserId, ModuleId, FilterExpression) VALUES (bigUserId, bigModuleId, nvFilterExpr)
    ON DUPLICATE KEY UPDATE FilterExpression = nvFilterExpr;
END //

-- The user's saved filter of the module's grid.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetGridAdvancedFilterSettings(bigUserId BIGINT, bigModuleId INT)
BEGIN
    SELECT FilterExpression FROM GridFilterSettings WHERE UserId = bigUserId AND ModuleId = bigModuleId;
END //

-- Saves an employee: a new one when EmployeeId is 0 or empty, else changes that one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveEmployee(EmployeeId BIGINT, titleId BIGINT, firstName VARCHAR(50),
    lastName VARCHAR(50), age INT, sex BOOLEAN, mobileNumber VARCHAR(30), phoneNumber VARCHAR(30), address VARCHAR(500),
    nearestLandmark BIGINT, latitude DOUBLE, longitude DOUBLE, dateOfJoin DATETIME, avilable BOOLEAN, divisionId BIGINT,
    departmentId BIGINT, shiftId BIGINT, emailId VARCHAR(100), reportTo BIGINT, contactName VARCHAR(100),
    contactName1 VARCHAR(100), contactPhoneNo VARCHAR(30), contactPhoneNo1 VARCHAR(30), contactRelation VARCHAR(50),
    contactRelation1 VARCHAR(50), contactMobileNo VARCHAR(30), contactMobileNo1 VARCHAR(30), displayName VARCHAR(100),
    organizationId BIGINT)
BEGIN
    DECLARE nEmployeeId BIGINT DEFAULT NULLIF(EmployeeId, 0);
    -- An empty id or date (a null of the caller) arrives as 0 or 1900-01-01.
    SET titleId = NULLIF(titleId, 0), nearestLandmark = NULLIF(nearestLandmark, 0), divisionId = NULLIF(divisionId, 0),
        departmentId = NULLIF(departmentId, 0), shiftId = NULLIF(shiftId, 0), reportTo = NULLIF(reportTo, 0),
        dateOfJoin = NULLIF(dateOfJoin, '1900-01-01');
    IF nEmployeeId IS NULL THEN
        INSERT INTO Employees (OrganizationId, FirstName, CreatedOn) VALUES (organizationId, firstName, UTC_TIMESTAMP());
        SET nEmployeeId = LAST_INSERT_ID();
    END IF;
    UPDATE Employees e SET e.TitleId = titleId, e.FirstName = firstName, e.LastName = lastName, e.Age = age,
        e.Sex = sex, e.MobileNumber = mobileNumber, e.PhoneNumber = phoneNumber, e.Address = address,
        e.LandmarkId = nearestLandmark, e.Latitude = latitude, e.Longitude = longitude, e.DateOfJoin = dateOfJoin,
        e.Available = avilable, e.DivisionId = divisionId, e.DepartmentId = departmentId, e.ShiftId = shiftId,
        e.EmailId = emailId, e.ReportTo = reportTo, e.ContactName = contactName, e.ContactName1 = contactName1,
        e.ContactPhoneNo = contactPhoneNo, e.ContactPhoneNo1 = contactPhoneNo1, e.ContactRelation = contactRelation,
        e.ContactRelation1 = contactRelation1, e.ContactMobileNo = contactMobileNo, e.ContactMobileNo1 = contactMobileNo1,
        e.DisplayName = displayName
    WHERE e.EmployeeId = nEmployeeId AND e.OrganizationId = organizationId;
END //

-- The module operations the organisation may grant (every one for a Talmelin admin, i.e.
-- bitIsNonTalmelinAdmin 0; else those of its packages), IsAllowed telling which the group holds.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUserGroupPriviledges(bigOrganizationID BIGINT, intUserGroupId BIGINT,
    bitIsNonTalmelinAdmin BOOLEAN)
BEGIN
    SELECT m.ModuleId, m.ModuleName, o.OperationTypeId, o.OperationTypeName,
           EXISTS (SELECT 1 FROM UserGroupPrivileges g WHERE g.UserGroupId = intUserGroupId AND g.ModuleId = m.ModuleId
                   AND g.OperationTypeId = o.OperationTypeId) AS IsAllowed
    FROM ModuleOperations mo
    JOIN Modules m ON m.ModuleId = mo.ModuleId
    JOIN OperationTypes o ON o.OperationTypeId = mo.OperationTypeId
    WHERE NOT IFNULL(bitIsNonTalmelinAdmin, 1)
       OR EXISTS (SELECT 1 FROM OrganizationPackages op JOIN PackageOperations p ON p.PackageId = op.PackageId
                  WHERE op.OrganizationId = bigOrganizationID AND p.ModuleId = mo.ModuleId
                    AND p.OperationTypeId = mo.OperationTypeId)
    ORDER BY m.ModuleName, o.OperationTypeId;
END //

-- Deletes a user group and its privileges.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteUserGroup(bigUserGroupId BIGINT)
BEGIN
    DELETE FROM UserGroupPrivileges WHERE UserGroupId = bigUserGroupId;
    DELETE FROM UserGroups WHERE UserGroupId = bigUserGroupId;
END //

-- 1 when another group of the organisation than bigUserGroupId has the name, else 0.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateUserGroupName(bigUserGroupId BIGINT, vcUserGroupName VARCHAR(100),
    bigOrganizationId BIGINT)
BEGIN
    SELECT EXISTS (SELECT 1 FROM UserGroups WHERE OrganizationId = bigOrganizationId AND UserGroupName = vcUserGroupName
                   AND (bigUserGroupId IS NULL OR UserGroupId <> bigUserGroupId)) AS Result;
END //

-- One user group.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUserGroup(userGroupId BIGINT)
BEGIN
    SELECT g.UserGroupId, g.UserGroupName, g.UserGroupDescription, g.IsDefault, g.OrganizationId, g.CreatedBy,
           g.DateTimeCreated AS CreatedDate, g.ModifiedBy, g.DateTimeModified AS ModifiedDate
    FROM UserGroups g WHERE g.UserGroupId = userGroupId;
END //

-- Saves a user group: a new one when userGroupId is 0, else changes that one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUserGroup(userGroupId BIGINT, userGroupName VARCHAR(100),
    userGroupDescription VARCHAR(500), isDefault BOOLEAN, organizationId BIGINT, createdBy BIGINT, createdDate DATETIME,
    modifiedBy BIGINT, modifiedDate DATETIME)
BEGIN
    SET createdDate = NULLIF(createdDate, '1900-01-01'), modifiedDate = NULLIF(modifiedDate, '1900-01-01'),
        createdBy = NULLIF(createdBy, 0), modifiedBy = NULLIF(modifiedBy, 0);
    IF IFNULL(userGroupId, 0) = 0 THEN
        INSERT INTO UserGroups (OrganizationId, UserGroupName, UserGroupDescription, IsDefault, CreatedBy, DateTimeCreated)
        VALUES (organizationId, userGroupName, userGroupDescription, IFNULL(isDefault, 0), createdBy, createdDate);
    ELSE
        UPDATE UserGroups g SET g.UserGroupName = userGroupName, g.UserGroupDescription = userGroupDescription,
            g.IsDefault = IFNULL(isDefault, 0), g.ModifiedBy = modifiedBy, g.DateTimeModified = modifiedDate
        WHERE g.UserGroupId = userGroupId AND g.OrganizationId = organizationId;
    END IF;
END //

-- The sensors of a vehicle of the organisation (of all its vehicles when VehicleID is empty).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSensorDetails(VehicleID BIGINT, bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    SELECT s.BoxId, v.VehicleDescription, s.SensorId, s.SensorName
    FROM Sensors s
    JOIN Vehicles v ON v.BoxId = s.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationId AND (IFNULL(VehicleID, 0) = 0 OR s.BoxId = VehicleID)
    ORDER BY s.BoxId, s.SensorId;
END //

-- Changes one vehicle of the organisation from a row of a bulk update (its model found by name).
CREATE OR REPLACE PROCEDURE rvlf_sp_BulkVehDetailsUpdate(intBoxId BIGINT, vcVehicleName VARCHAR(100),
    vcLicensePlate VARCHAR(50), vcIntNo VARCHAR(50), vcVIN VARCHAR(50), siYear INT, vcColor VARCHAR(50),
    dtInsuranceExpired DATETIME, dtPermitExpired DATETIME, dtFcExpired DATETIME, dtPurchasedDate DATETIME,
    intOpeningEngineHrs INT, intFuelTankCapacity INT, bigProcessedBy BIGINT, bigOrganizationId BIGINT,
    vcModelName VARCHAR(100), intLifeSpan INT)
BEGIN
    -- An empty date (a null of the caller) arrives as 1900-01-01.
    SET dtInsuranceExpired = NULLIF(dtInsuranceExpired, '1900-01-01'), dtPermitExpired = NULLIF(dtPermitExpired, '1900-01-01'),
        dtFcExpired = NULLIF(dtFcExpired, '1900-01-01'), dtPurchasedDate = NULLIF(dtPurchasedDate, '1900-01-01');
    UPDATE Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    SET v.VehicleDescription = vcVehicleName, v.LicensePlate = vcLicensePlate, v.InternalNo = vcIntNo, v.Vin = vcVIN,
        v.ModelYear = siYear, v.Color = vcColor, v.InsuranceExpired = dtInsuranceExpired,
        v.PermitExpired = dtPermitExpired, v.FcExpired = dtFcExpired, v.PurchasedDate = dtPurchasedDate,
        v.OpeningEngineHrs = intOpeningEngineHrs, v.FuelTankCapacity = intFuelTankCapacity, v.LifeSpan = intLifeSpan,
        v.ModelId = IFNULL((SELECT ModelId FROM VehicleModels WHERE ModelName = vcModelName LIMIT 1), v.ModelId),
        v.ProcessedBy = bigProcessedBy, v.DateTimeProcessed = UTC_TIMESTAMP()
    WHERE v.BoxId = intBoxId AND f.OrganizationId = bigOrganizationId;
END //

DELIMITER ;
