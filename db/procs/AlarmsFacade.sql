-- Procedures called by AlarmsFacade.cs.
DELIMITER //

-- The alarm list of an organisation, filtered by fleet, vehicle, status, severity and period;
-- then the open alarms (mass update), the severity levels, the alarms for the map, and the counts.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAlarms_Opt_Techno(
    bigOrganizationID BIGINT, bigQueryingUser BIGINT, bigFleetID BIGINT, intBoxID BIGINT,
    bitIsNew BOOLEAN, bitIsClosed BOOLEAN, bigClosedBy BIGINT, siSeverityLevel INT,
    dtStartDate DATETIME, dtEndDate DATETIME)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpAlarms AS
    SELECT a.AlarmId AS AlarmID, a.BoxId, v.VehicleDescription, v.CustomerName, a.AlarmLevelId,
           l.AlarmLevelName, a.AlarmDesc, a.StreetAddress, a.DateTimeCreated,
           a.DateTimeCreated AS DateTimeCreatedSort, a.AcceptedBy, au.UserName AS AcceptedUser,
           a.DateTimeAccepted, a.ClosedBy, cu.UserName AS ClosedUser, a.DateTimeClosed, a.Remarks,
           CASE WHEN a.ClosedBy IS NOT NULL THEN 'Closed'
                WHEN a.AcceptedBy IS NOT NULL THEN 'Acknowledged' ELSE 'Pending' END AS AlarmStatusDesc,
           CASE WHEN a.AcceptedBy IS NOT NULL THEN 1 ELSE 0 END AS ACKStatus,
           CAST(a.AlarmId AS CHAR) AS MapitValues, NULL AS Lat, NULL AS `Long`, a.Remarks AS Comments, NULL AS DriverName
    FROM Alarms a
    JOIN Vehicles v ON v.BoxId = a.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN AlarmLevels l ON l.AlarmLevelId = a.AlarmLevelId
    LEFT JOIN Users au ON au.UserId = a.AcceptedBy
    LEFT JOIN Users cu ON cu.UserId = a.ClosedBy
    WHERE f.OrganizationId = bigOrganizationID
      AND (bigFleetID IS NULL OR bigFleetID = 0 OR v.FleetId = bigFleetID)
      AND (intBoxID IS NULL OR intBoxID = 0 OR a.BoxId = intBoxID)
      AND (bitIsNew IS NULL OR bitIsNew = 0 OR (a.AcceptedBy IS NULL AND a.ClosedBy IS NULL))
      AND (bitIsClosed IS NULL OR bitIsClosed = 0 OR a.ClosedBy IS NOT NULL)
      AND (bigClosedBy IS NULL OR bigClosedBy = 0 OR a.ClosedBy = bigClosedBy)
      AND (siSeverityLevel IS NULL OR siSeverityLevel = 0 OR a.AlarmLevelId = siSeverityLevel)
      AND (dtStartDate IS NULL OR a.DateTimeCreated >= dtStartDate)
      AND (dtEndDate IS NULL OR a.DateTimeCreated <= dtEndDate);

    SELECT * FROM tmpAlarms;
    SELECT AlarmID FROM tmpAlarms WHERE ClosedBy IS NULL;
    SELECT AlarmLevelId, AlarmLevelName FROM AlarmLevels ORDER BY AlarmLevelId;
    SELECT AlarmID, BoxId, VehicleDescription, AlarmDesc, AlarmLevelName, StreetAddress, DateTimeCreated
    FROM tmpAlarms WHERE ClosedBy IS NULL;
    SELECT AlarmStatusDesc, COUNT(*) AS AlarmCount FROM tmpAlarms GROUP BY AlarmStatusDesc;
    DROP TEMPORARY TABLE tmpAlarms;
END //

-- The alarms not yet closed in the user's organisation, with their severity and status.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUnClosedAlarmByUserID(UserId BIGINT)
BEGIN
    SELECT a.AlarmId, a.BoxId, v.CustomerName, a.DateTimeCreated, a.AlarmDesc AS Description,
           0 AS IsClosed, l.AlarmLevelName,
           CASE WHEN a.AcceptedBy IS NOT NULL THEN 'Acknowledged' ELSE 'Pending' END AS AlarmStatusDesc
    FROM Alarms a
    JOIN Vehicles v ON v.BoxId = a.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.OrganizationId = f.OrganizationId
    JOIN AlarmLevels l ON l.AlarmLevelId = a.AlarmLevelId
    WHERE u.UserId = UserId AND a.ClosedBy IS NULL
    ORDER BY a.DateTimeCreated DESC;
END //

-- nTag 1 closes the alarm with the remarks, nTag 2 acknowledges it.
CREATE OR REPLACE PROCEDURE rvlf_sp_CloseAlarm(nTag INT, AlarmID BIGINT, UserId BIGINT, Remarks VARCHAR(500))
BEGIN
    IF NOT EXISTS (SELECT 1 FROM Alarms a WHERE a.AlarmId = AlarmID) THEN
        SELECT 0 AS Response_Code, 'Alarm not found' AS Response_Message;
    ELSEIF EXISTS (SELECT 1 FROM Alarms a WHERE a.AlarmId = AlarmID AND a.ClosedBy IS NOT NULL) THEN
        SELECT 0 AS Response_Code, 'Alarm already closed' AS Response_Message;
    ELSEIF nTag = 1 THEN
        UPDATE Alarms a SET a.ClosedBy = UserId, a.DateTimeClosed = UTC_TIMESTAMP(), a.Remarks = Remarks
        WHERE a.AlarmId = AlarmID;
        SELECT 1 AS Response_Code, 'Alarm closed' AS Response_Message;
    ELSE
        UPDATE Alarms a SET a.AcceptedBy = UserId, a.DateTimeAccepted = UTC_TIMESTAMP()
        WHERE a.AlarmId = AlarmID AND a.AcceptedBy IS NULL;
        SELECT 1 AS Response_Code, 'Alarm acknowledged' AS Response_Message;
    END IF;
END //

DELIMITER ;
