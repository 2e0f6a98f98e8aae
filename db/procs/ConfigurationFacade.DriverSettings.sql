-- Procedures called by ConfigurationFacade.DriverSettings.cs. A driver is an RFIDDrivers row: the driver id
-- is its IButtonId.
DELIMITER //

-- Saves a driver (a new one when bigDriverId is empty: its id is bigIbuttonId when sent) and the
-- users notified about the driver, the XML of a table of Notification rows (UserId, Email, MobileNo).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndUpdateDriverInfo(bigDriverId BIGINT, vcDriverName VARCHAR(100),
    vcDisplayName VARCHAR(100), bitGender BOOLEAN, dtDateOfBirth DATETIME, vcMailingAddress VARCHAR(500),
    vcMobileNo VARCHAR(50), vcLicenseNo VARCHAR(50), vcLicenseType VARCHAR(50), dtLicenseIssuedOn DATETIME,
    dtLicenseExpiresOn DATETIME, dtDateOfJoin DATETIME, tintExperiense SMALLINT, KeyType VARCHAR(50),
    IButtonKeyName VARCHAR(100), bigDriverGroupId BIGINT, bitActive BOOLEAN, vcPhoto VARCHAR(200),
    bigOrganizationID BIGINT, tblNotificationsList TEXT, bigIbuttonId BIGINT, vcDisplayNameAr VARCHAR(100),
    InsuranceExpiryDate DATETIME, InsuranceRenewDate DATETIME)
BEGIN
    DECLARE nDriverId BIGINT DEFAULT bigDriverId;
    DECLARE i INT DEFAULT 1;
    DECLARE nRows INT DEFAULT ExtractValue(IFNULL(tblNotificationsList, ''), 'count(//Notification)');
    DECLARE vRow TEXT;
    -- A new driver's empty id arrives as 0, an empty date as 1900-01-01.
    SET nDriverId = NULLIF(nDriverId, 0), dtDateOfBirth = NULLIF(dtDateOfBirth, '1900-01-01'),
        dtLicenseIssuedOn = NULLIF(dtLicenseIssuedOn, '1900-01-01'), dtLicenseExpiresOn = NULLIF(dtLicenseExpiresOn, '1900-01-01'),
        dtDateOfJoin = NULLIF(dtDateOfJoin, '1900-01-01'), InsuranceExpiryDate = NULLIF(InsuranceExpiryDate, '1900-01-01'),
        InsuranceRenewDate = NULLIF(InsuranceRenewDate, '1900-01-01');
    IF nDriverId IS NULL THEN
        SET nDriverId = IFNULL(bigIbuttonId, (SELECT IFNULL(MAX(d.IButtonId), 0) + 1 FROM RFIDDrivers d));
        INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName) VALUES (nDriverId, bigOrganizationID, vcDriverName);
    END IF;
    UPDATE RFIDDrivers d SET d.DriverName = vcDriverName, d.DisplayName = vcDisplayName, d.Gender = bitGender,
        d.DateOfBirth = dtDateOfBirth, d.MailingAddress = vcMailingAddress, d.MobileNo = vcMobileNo,
        d.LicenseNo = vcLicenseNo, d.LicenseType = vcLicenseType, d.LicenseIssuedOn = dtLicenseIssuedOn,
        d.LicenseExpiresOn = dtLicenseExpiresOn, d.DateOfJoin = dtDateOfJoin, d.Experience = tintExperiense,
        d.KeyType = KeyType, d.KeyName = IButtonKeyName, d.DriverGroupId = bigDriverGroupId,
        d.IsActive = IFNULL(bitActive, 1), d.Photo = vcPhoto, d.DisplayNameAr = vcDisplayNameAr,
        d.InsuranceExpiryDate = InsuranceExpiryDate, d.InsuranceRenewDate = InsuranceRenewDate
    WHERE d.IButtonId = nDriverId AND d.OrganizationId = bigOrganizationID;
    DELETE FROM Notifications WHERE OwnerType = 'Driver' AND OwnerId = nDriverId;
    WHILE i <= nRows DO
        SET vRow = SUBSTRING_INDEX(SUBSTRING_INDEX(tblNotificationsList, '</Notification>', i), '<Notification>', -1);
        INSERT INTO Notifications (OwnerType, OwnerId, UserId, Email, MobileNo)
        VALUES ('Driver', nDriverId, NULLIF(ExtractValue(vRow, '/UserId'), ''), NULLIF(ExtractValue(vRow, '/Email'), ''),
                NULLIF(ExtractValue(vRow, '/MobileNo'), ''));
        SET i = i + 1;
    END WHILE;
END //

-- The organisation's incentive rules (one when bigIncentiveId is sent); bitOpeation 1 keeps the
-- active ones only.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetIncentiveSettings(bigIncentiveId BIGINT, bigOrgId BIGINT, bitOpeation BOOLEAN)
BEGIN
    SELECT IncentiveId, IncentiveName, VehicleType, NoOfDrivers, RatePerKM, OtherAmt, FromRange, ToRange, IsActive,
           FromTime, ToTime, Ignition, ViolationPoints, Percentage, IsAllowance
    FROM IncentiveSettings
    WHERE OrganizationId = bigOrgId AND (bigIncentiveId IS NULL OR IncentiveId = bigIncentiveId)
      AND (NOT IFNULL(bitOpeation, 0) OR IsActive)
    ORDER BY IncentiveName;
END //

-- Saves an incentive rule: a new one when bigIncentiveId is not given, else changes that one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveIncentiveSettings(bigIncentiveId BIGINT, vcVehicleType VARCHAR(100),
    tiNoOfDrivers TINYINT, vcIncentiveName VARCHAR(100), nuRatePerKM DECIMAL(10,2), nuOtherAmt DECIMAL(10,2),
    bigOrgId BIGINT, intFromRange INT, intToRange INT, bitActive BOOLEAN, tFromTime TIME, tToTime TIME,
    bitIgnition BOOLEAN, sintViolationPoints INT, tintPercentage TINYINT, bitIsAllowance BOOLEAN)
BEGIN
    DECLARE nIncentiveId BIGINT DEFAULT bigIncentiveId;
    IF nIncentiveId IS NULL THEN
        INSERT INTO IncentiveSettings (OrganizationId) VALUES (bigOrgId);
        SET nIncentiveId = LAST_INSERT_ID();
    END IF;
    UPDATE IncentiveSettings SET IncentiveName = vcIncentiveName, VehicleType = vcVehicleType, NoOfDrivers = tiNoOfDrivers,
        RatePerKM = nuRatePerKM, OtherAmt = nuOtherAmt, FromRange = intFromRange, ToRange = intToRange,
        IsActive = IFNULL(bitActive, 1), FromTime = tFromTime, ToTime = tToTime, Ignition = IFNULL(bitIgnition, 0),
        ViolationPoints = sintViolationPoints, Percentage = tintPercentage, IsAllowance = bitIsAllowance
    WHERE IncentiveId = nIncentiveId AND OrganizationId = bigOrgId;
END //

-- Records the allowance (batta) issued to the driver for the vehicle's trip starting at
-- dtTripStartDate (replacing what was recorded for that trip).
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateBattaAmtIssued(bigDriverId BIGINT, bigVehicleId BIGINT,
    dtTripStartDate DATETIME, dtTripEndDate DATETIME, bitIsPartialAmt BOOLEAN, nuPartialAmt DOUBLE, nuTotalAmt DOUBLE)
BEGIN
    SET dtTripEndDate = NULLIF(dtTripEndDate, '1900-01-01');
    INSERT INTO DriverBatta (IButtonId, BoxId, TripStartDate, TripEndDate, IsPartialAmt, PartialAmt, TotalAmt, DateTimeIssued)
    VALUES (bigDriverId, bigVehicleId, dtTripStartDate, dtTripEndDate, bitIsPartialAmt, nuPartialAmt, nuTotalAmt, UTC_TIMESTAMP())
    ON DUPLICATE KEY UPDATE TripEndDate = dtTripEndDate, IsPartialAmt = bitIsPartialAmt, PartialAmt = nuPartialAmt,
        TotalAmt = nuTotalAmt, DateTimeIssued = UTC_TIMESTAMP();
END //

-- Gives the driver the vehicle for the period (dates and times as the user gave them, so the
-- hours and minutes to add are not needed) and lists the driver among the vehicle's drivers.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveDriverAssignment(bigDriverId BIGINT, bigVehicleId BIGINT, dtFromDate DATETIME,
    dtToDate DATETIME, tFromTime TIME, tToTime TIME, bigAssignedBy BIGINT, dtAssiedDate DATETIME, intHoursToBeAdded INT,
    intMinsToBeAdded INT, bigFromLandmarkId BIGINT, bigToLandmarkId BIGINT, bitIsSecondDriver BOOLEAN)
BEGIN
    -- An empty id arrives as 0, an empty date as 1900-01-01.
    SET dtFromDate = NULLIF(dtFromDate, '1900-01-01'), dtToDate = NULLIF(dtToDate, '1900-01-01'),
        dtAssiedDate = NULLIF(dtAssiedDate, '1900-01-01'), bigFromLandmarkId = NULLIF(bigFromLandmarkId, 0),
        bigToLandmarkId = NULLIF(bigToLandmarkId, 0);
    INSERT INTO DriverAssignments (IButtonId, BoxId, FromDate, ToDate, FromTime, ToTime, FromLandmarkId, ToLandmarkId,
        IsSecondDriver, AssignedBy, DateTimeAssigned)
    VALUES (bigDriverId, bigVehicleId, dtFromDate, dtToDate, tFromTime, tToTime, bigFromLandmarkId, bigToLandmarkId,
        IFNULL(bitIsSecondDriver, 0), bigAssignedBy, dtAssiedDate);
    INSERT IGNORE INTO VehicleRFIDDrivers (BoxId, IButtonId) VALUES (bigVehicleId, bigDriverId);
END //

-- Saves a vehicle's schedule: a new one when ScheduledId is not given, else changes that one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveScheduleDetails_App(BoxId BIGINT, FromDate DATETIME, ToDate DATETIME,
    FromTime TIME, GraceTime TIME, bigUserId BIGINT, AssignDate DATETIME, intHoursToBeAdded INT, intMinsToBeAdded INT,
    LandmarkId BIGINT, bigOrganizationId BIGINT, ScheduledId BIGINT, FleetId BIGINT)
BEGIN
    -- An empty fleet arrives as 0, an empty date as 1900-01-01.
    SET FleetId = NULLIF(FleetId, 0), AssignDate = NULLIF(AssignDate, '1900-01-01');
    IF ScheduledId IS NULL THEN
        INSERT INTO VehicleSchedules (OrganizationId, BoxId, FleetId, FromDate, ToDate, FromTime, GraceTime, LandmarkId,
            AssignedBy, DateTimeAssigned)
        VALUES (bigOrganizationId, BoxId, FleetId, FromDate, ToDate, FromTime, GraceTime, LandmarkId, bigUserId, AssignDate);
    ELSE
        UPDATE VehicleSchedules s SET s.BoxId = BoxId, s.FleetId = FleetId, s.FromDate = FromDate, s.ToDate = ToDate,
            s.FromTime = FromTime, s.GraceTime = GraceTime, s.LandmarkId = LandmarkId, s.AssignedBy = bigUserId,
            s.DateTimeAssigned = AssignDate
        WHERE s.ScheduleId = ScheduledId AND s.OrganizationId = bigOrganizationId;
    END IF;
END //

-- The vehicles' schedules of the organisation, narrowed by each filter sent and not empty (dates:
-- schedules running on that period).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetScheduleDetails_Grid(BoxId BIGINT, FromDate DATETIME, ToDate DATETIME,
    bigUserId BIGINT, AssignDate DATETIME, LandmarkId BIGINT, bigOrganizationId BIGINT, ScheduledId BIGINT, FleetId BIGINT)
BEGIN
    SELECT s.ScheduleId, s.BoxId, v.VehicleDescription, s.FleetId, s.FromDate, s.ToDate, s.FromTime, s.GraceTime,
           s.LandmarkId, l.LandmarkName, s.AssignedBy, s.DateTimeAssigned
    FROM VehicleSchedules s
    LEFT JOIN Vehicles v ON v.BoxId = s.BoxId
    LEFT JOIN Landmarks l ON l.LandmarkId = s.LandmarkId
    WHERE (bigOrganizationId IS NULL OR s.OrganizationId = bigOrganizationId)
      AND (BoxId IS NULL OR s.BoxId = BoxId) AND (IFNULL(FleetId, 0) = 0 OR s.FleetId = FleetId)
      AND (LandmarkId IS NULL OR s.LandmarkId = LandmarkId) AND (IFNULL(ScheduledId, 0) = 0 OR s.ScheduleId = ScheduledId)
      AND (FromDate IS NULL OR s.ToDate >= FromDate) AND (ToDate IS NULL OR s.FromDate <= ToDate)
    ORDER BY s.FromDate, s.ScheduleId;
END //

-- Saves (bitIsDelete 0; a new group when bigDriverGroupId is empty) or deletes a driver group;
-- the drivers of a deleted group are left without one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndUpdateAndDeleteDriverGroups(bitIsDelete BOOLEAN, bigDriverGroupId BIGINT,
    vcGroupName VARCHAR(100), vcGroupDesc VARCHAR(500), bigUserId BIGINT, bigOrganizationId BIGINT)
BEGIN
    IF bitIsDelete THEN
        UPDATE RFIDDrivers SET DriverGroupId = NULL WHERE DriverGroupId = bigDriverGroupId;
        DELETE FROM DriverGroups WHERE DriverGroupId = bigDriverGroupId AND OrganizationId = bigOrganizationId;
    ELSEIF IFNULL(bigDriverGroupId, 0) = 0 THEN
        INSERT INTO DriverGroups (OrganizationId, GroupName, GroupDesc, CreatedBy)
        VALUES (bigOrganizationId, vcGroupName, vcGroupDesc, bigUserId);
    ELSE
        UPDATE DriverGroups SET GroupName = vcGroupName, GroupDesc = vcGroupDesc
        WHERE DriverGroupId = bigDriverGroupId AND OrganizationId = bigOrganizationId;
    END IF;
END //

-- The organisation's shifts (one when bigShiftId is not empty), then its driver groups (one when
-- bigDriverGroupId is not empty) with their number of drivers.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverShiftsAndGroups(bigOrganizationId BIGINT, bigShiftId BIGINT,
    bigDriverGroupId BIGINT)
BEGIN
    SELECT ShiftId, ShiftName, ShiftInTime, ShiftOutTime FROM Shifts
    WHERE OrganizationId = bigOrganizationId AND (IFNULL(bigShiftId, 0) = 0 OR ShiftId = bigShiftId)
    ORDER BY ShiftName;
    SELECT g.DriverGroupId, g.GroupName, g.GroupDesc,
           (SELECT COUNT(*) FROM RFIDDrivers d WHERE d.DriverGroupId = g.DriverGroupId) AS NoOfDrivers
    FROM DriverGroups g
    WHERE g.OrganizationId = bigOrganizationId AND (IFNULL(bigDriverGroupId, 0) = 0 OR g.DriverGroupId = bigDriverGroupId)
    ORDER BY g.GroupName;
END //

-- The driver assignments of the period (narrowed to the driver and vehicle when not empty) in the
-- querying user's organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverAssignmentDetails(bigDriverId BIGINT, bigVehicleId BIGINT,
    dtFromdate DATETIME, dtTodate DATETIME, bigUserId BIGINT, intHoursToBeAdded INT, intMinsToBeAdded INT)
BEGIN
    -- An empty date (a null of the caller) arrives as 1900-01-01.
    SET dtFromdate = NULLIF(dtFromdate, '1900-01-01'), dtTodate = NULLIF(dtTodate, '1900-01-01');
    SELECT a.AssignmentId, a.IButtonId AS DriverId, d.DriverName, a.BoxId, v.VehicleDescription, a.FromDate, a.ToDate,
           a.FromTime, a.ToTime, a.FromLandmarkId, a.ToLandmarkId, a.IsSecondDriver
    FROM DriverAssignments a
    JOIN RFIDDrivers d ON d.IButtonId = a.IButtonId
    JOIN Users u ON u.UserId = bigUserId AND u.OrganizationId = d.OrganizationId
    LEFT JOIN Vehicles v ON v.BoxId = a.BoxId
    WHERE (IFNULL(bigDriverId, 0) = 0 OR a.IButtonId = bigDriverId) AND (IFNULL(bigVehicleId, 0) = 0 OR a.BoxId = bigVehicleId)
      AND (dtFromdate IS NULL OR a.ToDate >= dtFromdate)
      AND (dtTodate IS NULL OR a.FromDate <= dtTodate)
    ORDER BY a.FromDate, a.AssignmentId;
END //

-- The schedules of the period (of the vehicle when not empty) in the querying user's organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetModelScheduledDetails_App(bigVehicleId BIGINT, dtFromdate DATETIME,
    dtTodate DATETIME, bigUserId BIGINT, intHoursToBeAdded INT, intMinsToBeAdded INT)
BEGIN
    -- An empty date (a null of the caller) arrives as 1900-01-01.
    SET dtFromdate = NULLIF(dtFromdate, '1900-01-01'), dtTodate = NULLIF(dtTodate, '1900-01-01');
    SELECT s.ScheduleId, s.BoxId, v.VehicleDescription, s.FromDate, s.ToDate, s.FromTime, s.GraceTime, s.LandmarkId,
           l.LandmarkName
    FROM VehicleSchedules s
    JOIN Users u ON u.UserId = bigUserId AND u.OrganizationId = s.OrganizationId
    LEFT JOIN Vehicles v ON v.BoxId = s.BoxId
    LEFT JOIN Landmarks l ON l.LandmarkId = s.LandmarkId
    WHERE (IFNULL(bigVehicleId, 0) = 0 OR s.BoxId = bigVehicleId)
      AND (dtFromdate IS NULL OR s.ToDate >= dtFromdate)
      AND (dtTodate IS NULL OR s.FromDate <= dtTodate)
    ORDER BY s.FromDate, s.ScheduleId;
END //

-- bitMode 1: the driver's assignments of the period (the vehicles the driver drives); 0: the
-- vehicle's (the drivers who drive it); of the organisation's drivers.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverorVehicleSchedules(bigDriverId BIGINT, bigVehicleId BIGINT,
    bigOrganizationID BIGINT, dtFromDate DATETIME, dtTodate DATETIME, bitMode BOOLEAN, bigUserId BIGINT,
    intHoursToBeAdded INT, intMinsToBeAdded INT)
BEGIN
    -- An empty date (a null of the caller) arrives as 1900-01-01.
    SET dtFromDate = NULLIF(dtFromDate, '1900-01-01'), dtTodate = NULLIF(dtTodate, '1900-01-01');
    SELECT a.AssignmentId, a.IButtonId AS DriverId, d.DriverName, a.BoxId, v.VehicleDescription, a.FromDate, a.ToDate,
           a.FromTime, a.ToTime, a.IsSecondDriver
    FROM DriverAssignments a
    JOIN RFIDDrivers d ON d.IButtonId = a.IButtonId AND d.OrganizationId = bigOrganizationID
    LEFT JOIN Vehicles v ON v.BoxId = a.BoxId
    WHERE IF(bitMode, a.IButtonId = bigDriverId, a.BoxId = bigVehicleId)
      AND (dtFromDate IS NULL OR a.ToDate >= dtFromDate)
      AND (dtTodate IS NULL OR a.FromDate <= dtTodate)
    ORDER BY a.FromDate, a.AssignmentId;
END //

DELIMITER ;
