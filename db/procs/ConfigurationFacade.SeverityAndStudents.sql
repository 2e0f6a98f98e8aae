-- Procedures called by ConfigurationFacade.SeverityAndStudents.cs.
-- (rvlf_SP_GetStudentInfo and rvlf_SP_GetSchoolInfo are in ConfigurationFacade.FleetAndRouteAssignments.sql,
-- rvlf_sp_SaveMDTUserTable, rvlf_sp_SaveMDTMessageTable and rvlf_sp_GenerateMDTMsgID in CommandsFacade.sql,
-- rvlf_sp_SaveGarminWayOrStopPoint in ConfigurationFacade.SchoolsAndVendors.sql, rvlf_sp_GetPackageAssignments in
-- LicensingFacade.sql.)
DELIMITER //

-- Assigns (sells) a package to an organisation for a period (a new period when it has it already).
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignPackages(bigOrganizationID BIGINT, bigPackageId BIGINT,
    dtPurchasedOn DATETIME, dtExpiresOn DATETIME, bigCreatedBy BIGINT, dtCreatedDateTime DATETIME)
BEGIN
    INSERT INTO OrganizationPackages (OrganizationId, PackageId, PurchasedOn, ExpiresOn, CreatedBy, DateTimeCreated)
    VALUES (bigOrganizationID, bigPackageId, dtPurchasedOn, dtExpiresOn, bigCreatedBy,
            IFNULL(dtCreatedDateTime, UTC_TIMESTAMP()))
    ON DUPLICATE KEY UPDATE PurchasedOn = VALUES(PurchasedOn), ExpiresOn = VALUES(ExpiresOn),
        CreatedBy = VALUES(CreatedBy), DateTimeCreated = VALUES(DateTimeCreated);
END //

-- The message types whose severity can be set, with the level the box has for each (NULL: none);
-- then the alarm levels to choose from.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBoxSeverity(bigFleetID BIGINT, intBoxID BIGINT, bigOrganizationID BIGINT,
    bigQueryingUser BIGINT)
BEGIN
    SELECT t.BoxMsgInTypeId, t.BoxMsgInTypeName, s.AlarmLevelId, l.AlarmLevelName
    FROM BoxMessageTypes t
    LEFT JOIN BoxMsgSeverities s ON s.BoxMsgInTypeId = t.BoxMsgInTypeId AND s.BoxId = intBoxID
    LEFT JOIN AlarmLevels l ON l.AlarmLevelId = s.AlarmLevelId
    WHERE t.CanSetSeverity = 1
    ORDER BY t.BoxMsgInTypeName;
    SELECT AlarmLevelId, AlarmLevelName FROM AlarmLevels ORDER BY AlarmLevelId;
END //

-- The box's sensors with the levels and actions when each turns on and off; then the alarm levels.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBoxSensorSeverity(bigFleetID BIGINT, intBoxID BIGINT,
    bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT s.SensorId, s.SensorName, s.AlarmLevelOnId, lon.AlarmLevelName AS AlarmLevelOnName, s.AlarmLevelOffId,
           loff.AlarmLevelName AS AlarmLevelOffName, s.ActionOn, s.ActionOff
    FROM Sensors s
    LEFT JOIN AlarmLevels lon ON lon.AlarmLevelId = s.AlarmLevelOnId
    LEFT JOIN AlarmLevels loff ON loff.AlarmLevelId = s.AlarmLevelOffId
    WHERE s.BoxId = intBoxID
    ORDER BY s.SensorId;
    SELECT AlarmLevelId, AlarmLevelName FROM AlarmLevels ORDER BY AlarmLevelId;
END //

-- Sets the level the box raises for a message type, or removes it when bitIsDelete.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveBoxMsgSeverity(bigFleetID BIGINT, intBoxID BIGINT, tiBoxMsgInTypeID INT,
    siAlarmLevelID INT, bitIsDelete BOOLEAN)
BEGIN
    IF bitIsDelete THEN
        DELETE FROM BoxMsgSeverities WHERE BoxId = intBoxID AND BoxMsgInTypeId = tiBoxMsgInTypeID;
    ELSE
        INSERT INTO BoxMsgSeverities (BoxId, BoxMsgInTypeId, AlarmLevelId, FleetId)
        VALUES (intBoxID, tiBoxMsgInTypeID, siAlarmLevelID, bigFleetID)
        ON DUPLICATE KEY UPDATE AlarmLevelId = siAlarmLevelID, FleetId = bigFleetID;
    END IF;
END //

-- Saves a sensor of the box with its levels and actions, or clears its levels and actions when
-- bitIsDelete.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveBoxSensorSeverity(intBoxID BIGINT, siSensorID INT, siAlarmLevelONID INT,
    siAlarmLevelOffID INT, vcSensorName VARCHAR(100), vcActionOff VARCHAR(100), vcActionOn VARCHAR(100),
    bitIsDelete BOOLEAN)
BEGIN
    IF bitIsDelete THEN
        UPDATE Sensors SET AlarmLevelOnId = NULL, AlarmLevelOffId = NULL, ActionOn = NULL, ActionOff = NULL
        WHERE BoxId = intBoxID AND SensorId = siSensorID;
    ELSE
        INSERT INTO Sensors (BoxId, SensorId, SensorName, AlarmLevelOnId, AlarmLevelOffId, ActionOn, ActionOff)
        VALUES (intBoxID, siSensorID, vcSensorName, NULLIF(siAlarmLevelONID, 0), NULLIF(siAlarmLevelOffID, 0),
                vcActionOn, vcActionOff)
        ON DUPLICATE KEY UPDATE SensorName = vcSensorName, AlarmLevelOnId = NULLIF(siAlarmLevelONID, 0),
            AlarmLevelOffId = NULLIF(siAlarmLevelOffID, 0), ActionOn = vcActionOn, ActionOff = vcActionOff;
    END IF;
END //

-- The outputs of the box (intBoxID, or bigVehicleID as the SendCommands page sends it) of the
-- organisation, with the texts of their on and off states.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBoxOutputs(bigFleetID BIGINT, intBoxID BIGINT, bigOrganizationID BIGINT,
    bigVehicleID BIGINT)
BEGIN
    SELECT o.OutputId AS OutputID, o.OutputName, IFNULL(o.OutputOn, 'On') AS OutputOn,
           IFNULL(o.OutputOff, 'Off') AS OutputOff
    FROM Outputs o
    JOIN Vehicles v ON v.BoxId = o.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE o.BoxId = IFNULL(intBoxID, bigVehicleID) AND f.OrganizationId = bigOrganizationID
    ORDER BY o.OutputId;
END //

-- Saves an output of the box: its name and the texts of its on and off states.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveBoxOutputs(intBoxID BIGINT, tiOutputID INT, vcOutputName VARCHAR(100),
    vcActionOn VARCHAR(50), vcActionOff VARCHAR(50))
BEGIN
    INSERT INTO Outputs (BoxId, OutputId, OutputName, OutputOn, OutputOff)
    VALUES (intBoxID, tiOutputID, vcOutputName, vcActionOn, vcActionOff)
    ON DUPLICATE KEY UPDATE OutputName = vcOutputName, OutputOn = vcActionOn, OutputOff = vcActionOff;
END //

-- The drivers of a driver group; then the drivers of its organisation in no group.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverGroupAssignment(driverGroupId BIGINT)
BEGIN
    SELECT d.IButtonId, d.DriverName, g.DriverGroupId, g.GroupName
    FROM RFIDDrivers d JOIN DriverGroups g ON g.DriverGroupId = d.DriverGroupId
    WHERE d.DriverGroupId = driverGroupId
    ORDER BY d.DriverName;
    SELECT d.IButtonId, d.DriverName
    FROM RFIDDrivers d JOIN DriverGroups g ON g.DriverGroupId = driverGroupId AND g.OrganizationId = d.OrganizationId
    WHERE d.DriverGroupId IS NULL
    ORDER BY d.DriverName;
END //

-- The vehicles a driver is assigned to.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverAssign(DRIVERID BIGINT)
BEGIN
    SELECT a.IButtonId, d.DriverName, a.BoxId, v.VehicleDescription, v.FleetId, f.FleetName
    FROM VehicleRFIDDrivers a
    JOIN RFIDDrivers d ON d.IButtonId = a.IButtonId
    JOIN Vehicles v ON v.BoxId = a.BoxId
    LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE a.IButtonId = DRIVERID
    ORDER BY v.VehicleDescription;
END //

DELIMITER ;
