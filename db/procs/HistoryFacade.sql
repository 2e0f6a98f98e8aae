-- Procedures called by HistoryFacade.cs.
DELIMITER //

-- Helper: fills tmpLatest with every vehicle of the organisation (the querying user's when none is
-- given, every organisation's when neither is) and its latest position, status and address.
CREATE OR REPLACE PROCEDURE rvlf_sp_FillLatestPositions(bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpLatest AS
    SELECT v.BoxId, v.BoxId AS VehicleId, v.VehicleDescription, v.FleetId, f.FleetName, f.OrganizationId,
           v.CustomerId, v.CustomerName, v.VehicleTypeId, v.LicensePlate, v.IsAsset, v.CompactorType,
           p.MessageInId, p.Latitude, p.Longitude, p.Speed, p.Speed AS LastSpeed, 'km/h' AS Units,
           p.Direction, p.Ignition, p.ValidGps, p.Odometer, p.Temperature, p.SensorDetails,
           p.StreetAddress AS Address, p.NearestLandmark, p.DateTimeGps AS DateTime,
           CASE WHEN p.PositionId IS NULL THEN 'No Data' WHEN p.Ignition = 0 THEN 'Stopped'
                WHEN p.Speed > 0 THEN 'Moving' ELSE 'Idle' END AS Status
    FROM Vehicles v
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN Positions p ON p.PositionId = (SELECT p2.PositionId FROM Positions p2 WHERE p2.BoxId = v.BoxId
                                             ORDER BY p2.DateTimeGps DESC, p2.PositionId DESC LIMIT 1)
    WHERE IF(IFNULL(bigOrganizationID, 0) <> 0, f.OrganizationId = bigOrganizationID,
             bigQueryingUser IS NULL OR f.OrganizationId = (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigQueryingUser));
END //

-- Helper: fills tmpHistory with one vehicle's messages in a period that the user may see, the first
-- of every `interval` minutes (all when 0); only those of a kind other than a plain position (type 1)
-- when bitIsMessage is set; the driver terminal's texts only with bitIsMDTMsg.
CREATE OR REPLACE PROCEDURE rvlf_sp_FillHistory(VehicleId BIGINT, startdate DATETIME, enddate DATETIME,
    `interval` INT, bigQueryingUser BIGINT, bitIsMDTMsg BOOLEAN, bitIsMessage INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpHistory AS
    SELECT * FROM (
        SELECT p.PositionId, p.MessageInId, p.BoxId, v.VehicleDescription, p.DateTimeGps, p.Latitude, p.Longitude,
               p.Speed, p.Direction, p.Ignition, p.ValidGps, p.Odometer, p.Temperature, p.MessageText,
               p.StreetAddress, p.NearestLandmark, t.BoxMsgInTypeName AS MessageInTypeName,
               ROW_NUMBER() OVER (PARTITION BY IF(IFNULL(`interval`, 0) > 0,
                   FLOOR(TIMESTAMPDIFF(MINUTE, startdate, p.DateTimeGps) / `interval`), p.PositionId)
                   ORDER BY p.DateTimeGps, p.PositionId) AS RowInInterval
        FROM Positions p
        LEFT JOIN BoxMessageTypes t ON t.BoxMsgInTypeId = p.MessageInTypeId
        JOIN Vehicles v ON v.BoxId = p.BoxId
        JOIN Fleets f ON f.FleetId = v.FleetId
        JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = bigQueryingUser
        WHERE p.BoxId = VehicleId AND p.DateTimeGps BETWEEN startdate AND enddate
          AND (IFNULL(bitIsMessage, 0) = 0 OR p.MessageInTypeId <> 1)
          AND (IFNULL(bitIsMDTMsg, 0) = 1 OR p.MessageText IS NULL)
    ) h WHERE h.RowInInterval = 1;
END //

-- The fleets of an organisation.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetFleetByOrgID(orgId BIGINT)
BEGIN
    SELECT f.FleetId, f.FleetName FROM Fleets f WHERE f.OrganizationId = orgId ORDER BY f.FleetName;
END //

-- The fleets of an organisation that hold vehicles of the customer.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetFleetByCustomerID(orgId BIGINT, CustomerID BIGINT)
BEGIN
    SELECT f.FleetId, f.FleetName FROM Fleets f
    WHERE f.OrganizationId = orgId
      AND EXISTS (SELECT 1 FROM Vehicles v WHERE v.FleetId = f.FleetId AND v.CustomerId = CustomerID)
    ORDER BY f.FleetName;
END //

-- The geozones of an organisation.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetAllGeozones(orgId BIGINT)
BEGIN
    SELECT g.GeozoneNo, g.GeozoneName, g.Description
    FROM Geozones g WHERE g.OrganizationId = orgId ORDER BY g.GeozoneName;
END //

-- The latest position of the vehicles listed (comma-separated box ids; all when empty) in the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicles_Live(BoxIds VARCHAR(4000), bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    CALL rvlf_sp_FillLatestPositions(bigOrganizationID, bigQueryingUser);
    SELECT * FROM tmpLatest l
    WHERE IFNULL(BoxIds, '') = '' OR FIND_IN_SET(l.BoxId, REPLACE(BoxIds, ' ', '')) > 0
    ORDER BY l.VehicleDescription;
    DROP TEMPORARY TABLE tmpLatest;
END //

-- The vehicles of a fleet (all the user's fleets when 0) with their latest position, narrowed by
-- status, customer and vehicle when given; one vehicle asked for only when it has a position.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetVehicleByFleetID(FleetId BIGINT, bigQueryingUser BIGINT,
    Status VARCHAR(20), CustomerID BIGINT, bigVehicleID BIGINT)
BEGIN
    CALL rvlf_sp_FillLatestPositions(NULL, bigQueryingUser);
    SELECT * FROM tmpLatest l
    WHERE (IFNULL(FleetId, 0) = 0 OR l.FleetId = FleetId)
      AND (IFNULL(Status, '') IN ('', 'All') OR l.Status = Status)
      AND (IFNULL(CustomerID, 0) = 0 OR l.CustomerId = CustomerID)
      AND (IFNULL(bigVehicleID, 0) = 0 OR (l.BoxId = bigVehicleID AND l.Status <> 'No Data'))
    ORDER BY l.VehicleDescription;
    DROP TEMPORARY TABLE tmpLatest;
END //

-- The monitor of one vehicle: its latest position and status, then its alarms not yet closed.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetMonitorData(BoxID BIGINT, bigQueryingUser BIGINT)
BEGIN
    CALL rvlf_sp_FillLatestPositions(NULL, bigQueryingUser);
    SELECT * FROM tmpLatest l WHERE l.BoxId = BoxID;
    SELECT a.AlarmId, a.AlarmDesc, al.AlarmLevelName, a.DateTimeCreated
    FROM Alarms a JOIN AlarmLevels al ON al.AlarmLevelId = a.AlarmLevelId
    WHERE a.BoxId = BoxID AND a.ClosedBy IS NULL
      AND a.BoxId IN (SELECT l.BoxId FROM tmpLatest l)
    ORDER BY a.DateTimeCreated DESC;
    DROP TEMPORARY TABLE tmpLatest;
END //

-- The latest value of every parameter of the vehicle's controllers (the single-line diagram).
CREATE OR REPLACE PROCEDURE RVLT_SP_GetMonitorData_SLD(BoxID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT c.ControllerId, c.ControllerName, tp.ParamId, tp.ParamName, tv.ParamValue, tp.Units, tv.DateTimeGps AS DateTime
    FROM Controllers c
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = bigQueryingUser
    JOIN TrendParams tp ON tp.ControllerId = c.ControllerId
    LEFT JOIN TrendValues tv ON tv.TrendValueId = (SELECT t2.TrendValueId FROM TrendValues t2 WHERE t2.ParamId = tp.ParamId
                                                   ORDER BY t2.DateTimeGps DESC LIMIT 1)
    WHERE c.BoxId = BoxID
    ORDER BY c.ControllerName, tp.ParamName;
END //

-- The controllers fitted to a vehicle of the organisation.
CREATE OR REPLACE PROCEDURE adr_sp_LoadControllersByVehicleId(bigVehicleId BIGINT, bigOrganizationID BIGINT, bigUserID BIGINT)
BEGIN
    SELECT c.ControllerId, c.ControllerName, c.BoxId
    FROM Controllers c JOIN Vehicles v ON v.BoxId = c.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE c.BoxId = bigVehicleId AND f.OrganizationId = bigOrganizationID
    ORDER BY c.ControllerName;
END //

-- The parameters of a vehicle's controllers (of one controller when given), for the trend chart.
CREATE OR REPLACE PROCEDURE rvlf_sp_LoadTrendParamByVehicleId(bigVehicleId BIGINT, bigControllerId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT tp.ParamId, tp.ParamName, tp.Units, c.ControllerId, c.ControllerName
    FROM TrendParams tp JOIN Controllers c ON c.ControllerId = tp.ControllerId
    WHERE c.BoxId = bigVehicleId AND (IFNULL(bigControllerId, 0) = 0 OR c.ControllerId = bigControllerId)
    ORDER BY c.ControllerName, tp.ParamName;
END //

-- The map values (latest position) of the listed vehicles (comma-separated box ids) the user may see.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMapValues(bigQueryingUser BIGINT, vcBoxids VARCHAR(4000))
BEGIN
    CALL rvlf_sp_FillLatestPositions(NULL, bigQueryingUser);
    SELECT l.BoxId, l.VehicleDescription, l.FleetName, l.Latitude, l.Longitude, l.Speed, l.Direction,
           l.Status, l.DateTime, l.Address, l.NearestLandmark
    FROM tmpLatest l WHERE FIND_IN_SET(l.BoxId, REPLACE(IFNULL(vcBoxids, ''), ' ', '')) > 0
    ORDER BY l.VehicleDescription;
    DROP TEMPORARY TABLE tmpLatest;
END //

-- The map values for the mobile app: as rvlf_sp_GetMapValues, with ignition, odometer, temperature and sensors.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMapValuesMobile(bigQueryingUser BIGINT, vcBoxids VARCHAR(4000))
BEGIN
    CALL rvlf_sp_FillLatestPositions(NULL, bigQueryingUser);
    SELECT l.BoxId, l.VehicleDescription, l.FleetName, l.Latitude, l.Longitude, l.Speed, l.Direction,
           l.Status, l.DateTime, l.Address, l.NearestLandmark, l.Ignition, l.Odometer, l.Temperature, l.SensorDetails
    FROM tmpLatest l WHERE FIND_IN_SET(l.BoxId, REPLACE(IFNULL(vcBoxids, ''), ' ', '')) > 0
    ORDER BY l.VehicleDescription;
    DROP TEMPORARY TABLE tmpLatest;
END //

-- The map values of the vehicles ticked in the list (comma-separated box ids).
CREATE OR REPLACE PROCEDURE RVLT_SP_GetLatLng_ByID1(checkedID VARCHAR(4000), bigQueryingUser BIGINT)
BEGIN
    CALL rvlf_sp_GetMapValues(bigQueryingUser, checkedID);
END //

-- The map values of one vehicle, for the full-screen map.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMapItValuesForFullScreen(bigBoxId BIGINT, bigQueryingUser BIGINT)
BEGIN
    CALL rvlf_sp_GetMapValues(bigQueryingUser, bigBoxId);
END //

-- The map values of one vehicle with ignition, odometer, temperature and sensors, for the advanced full-screen map.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMapItValuesForFullScreenAdv(bigBoxId BIGINT, bigQueryingUser BIGINT)
BEGIN
    CALL rvlf_sp_GetMapValuesMobile(bigQueryingUser, bigBoxId);
END //

-- The vehicles of a fleet (of every fleet of the user's organisation when none), or one vehicle, for the pickers.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicles(bigFleedID BIGINT, bigVehicleID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription, v.FleetId, v.CustomerName
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = bigQueryingUser
    WHERE (IFNULL(bigFleedID, 0) = 0 OR v.FleetId = bigFleedID)
      AND (IFNULL(bigVehicleID, 0) = 0 OR v.BoxId = bigVehicleID)
    ORDER BY v.VehicleDescription;
END //

-- The vehicles of a fleet of one vehicle type, then how many there are.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehiclesByTypeId(bigFleedID BIGINT, bigQueryingUser BIGINT, VehicleTypeId INT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpTyped AS
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription, v.FleetId, v.VehicleTypeId
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = bigQueryingUser
    WHERE (IFNULL(bigFleedID, 0) = 0 OR v.FleetId = bigFleedID) AND v.VehicleTypeId = VehicleTypeId;
    SELECT * FROM tmpTyped ORDER BY VehicleDescription;
    SELECT COUNT(*) AS VehicleCount FROM tmpTyped;
    DROP TEMPORARY TABLE tmpTyped;
END //

-- The vehicles of a fleet that have controllers fitted.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicles_Adr(bigFleedID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription, v.FleetId
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = bigQueryingUser
    WHERE (IFNULL(bigFleedID, 0) = 0 OR v.FleetId = bigFleedID)
      AND EXISTS (SELECT 1 FROM Controllers c WHERE c.BoxId = v.BoxId)
    ORDER BY v.VehicleDescription;
END //

-- The assets (vehicles marked as assets) of a fleet with their latest position, for the app.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAssets_App(bigFleedID BIGINT, bigQueryingUser BIGINT)
BEGIN
    CALL rvlf_sp_FillLatestPositions(NULL, bigQueryingUser);
    SELECT * FROM tmpLatest l
    WHERE l.IsAsset = 1 AND (IFNULL(bigFleedID, 0) = 0 OR l.FleetId = bigFleedID)
    ORDER BY l.VehicleDescription;
    DROP TEMPORARY TABLE tmpLatest;
END //

-- The alarms of an organisation's fleet in a period: new ones (not accepted), accepted ones not
-- closed, or only the open ones (alarm window); all when no flag is set.
CREATE OR REPLACE PROCEDURE RVLF_SP_GetAlarms(bigQueryingUser BIGINT, bigOrganizationID BIGINT, bigFleetID BIGINT,
    dtStartDate DATETIME, dtEndDate DATETIME, bitIsNew BOOLEAN, bitIsAccepted BOOLEAN, bitIsAlarmWindow BOOLEAN)
BEGIN
    SELECT a.AlarmId AS AlarmID, a.BoxId, v.VehicleDescription, a.AlarmLevelId, l.AlarmLevelName, a.AlarmDesc,
           a.StreetAddress, a.DateTimeCreated, a.DateTimeAccepted, a.DateTimeClosed,
           CASE WHEN a.ClosedBy IS NOT NULL THEN 'Closed'
                WHEN a.AcceptedBy IS NOT NULL THEN 'Accepted' ELSE 'New' END AS AlarmStatusDesc
    FROM Alarms a
    JOIN Vehicles v ON v.BoxId = a.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN AlarmLevels l ON l.AlarmLevelId = a.AlarmLevelId
    WHERE f.OrganizationId = bigOrganizationID
      AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND a.DateTimeCreated BETWEEN dtStartDate AND dtEndDate
      AND (IFNULL(bitIsNew, 0) = 0 OR (a.AcceptedBy IS NULL AND a.ClosedBy IS NULL))
      AND (IFNULL(bitIsAccepted, 0) = 0 OR (a.AcceptedBy IS NOT NULL AND a.ClosedBy IS NULL))
      AND (IFNULL(bitIsAlarmWindow, 0) = 0 OR a.ClosedBy IS NULL)
    ORDER BY a.DateTimeCreated DESC;
END //

-- The alarms for the monitor window: as RVLF_SP_GetAlarms, then how many there are of each level.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAlarmsForMonitor_Techno(bigQueryingUser BIGINT, bigOrganizationID BIGINT, bigFleetID BIGINT,
    dtStartDate DATETIME, dtEndDate DATETIME, bitIsNew BOOLEAN, bitIsAccepted BOOLEAN, bitIsAlarmWindow BOOLEAN)
BEGIN
    CALL RVLF_SP_GetAlarms(bigQueryingUser, bigOrganizationID, bigFleetID, dtStartDate, dtEndDate, bitIsNew, bitIsAccepted, bitIsAlarmWindow);
    SELECT l.AlarmLevelName, COUNT(a.AlarmId) AS AlarmCount
    FROM AlarmLevels l
    LEFT JOIN (Alarms a JOIN Vehicles v ON v.BoxId = a.BoxId JOIN Fleets f ON f.FleetId = v.FleetId)
           ON a.AlarmLevelId = l.AlarmLevelId AND f.OrganizationId = bigOrganizationID
          AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
          AND a.DateTimeCreated BETWEEN dtStartDate AND dtEndDate AND a.ClosedBy IS NULL
    GROUP BY l.AlarmLevelId, l.AlarmLevelName ORDER BY l.AlarmLevelId;
END //

-- The GPS data grid of one vehicle in a period, one row per interval, in the order asked (ASC or DESC).
CREATE OR REPLACE PROCEDURE RVLT_SP_GetLatLng2_Optimzd(VehicleId BIGINT, startdate DATETIME, enddate DATETIME,
    `interval` INT, orderby VARCHAR(10), bigQueryingUser BIGINT, bitIsMDTMsg BOOLEAN, bitIsMessage INT)
BEGIN
    CALL rvlf_sp_FillHistory(VehicleId, startdate, enddate, `interval`, bigQueryingUser, bitIsMDTMsg, bitIsMessage);
    SELECT h.MessageInId, h.BoxId, h.VehicleDescription, h.DateTimeGps AS DateTime, h.Latitude, h.Longitude,
           h.Speed, h.Direction, h.Ignition, h.Odometer, h.StreetAddress AS Address, h.NearestLandmark,
           h.MessageInTypeName AS MessageType, h.MessageText
    FROM tmpHistory h
    ORDER BY CASE WHEN UPPER(orderby) = 'DESC' THEN 0 ELSE UNIX_TIMESTAMP(h.DateTimeGps) END, h.DateTimeGps DESC;
    DROP TEMPORARY TABLE tmpHistory;
END //

-- The GPS data grid with the temperature read at each position.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetLatLng2_temp(VehicleId BIGINT, startdate DATETIME, enddate DATETIME,
    `interval` INT, orderby VARCHAR(10), bigQueryingUser BIGINT, bitIsMDTMsg BOOLEAN, bitIsMessage INT)
BEGIN
    CALL rvlf_sp_FillHistory(VehicleId, startdate, enddate, `interval`, bigQueryingUser, bitIsMDTMsg, bitIsMessage);
    SELECT h.MessageInId, h.BoxId, h.VehicleDescription, h.DateTimeGps AS DateTime, h.Latitude, h.Longitude,
           h.Speed, h.Temperature, h.Ignition, h.StreetAddress AS Address
    FROM tmpHistory h
    ORDER BY CASE WHEN UPPER(orderby) = 'DESC' THEN 0 ELSE UNIX_TIMESTAMP(h.DateTimeGps) END, h.DateTimeGps DESC;
    DROP TEMPORARY TABLE tmpHistory;
END //

-- The GPS data grid of a vehicle of the customer (any customer when 0), with the controller's name when one is given.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetLatLng2_LORVEBEX(VehicleId BIGINT, startdate DATETIME, enddate DATETIME,
    `interval` INT, orderby VARCHAR(10), bigQueryingUser BIGINT, bitIsMDTMsg BOOLEAN, bitIsMessage INT,
    controller BIGINT, bigCustomerId BIGINT)
BEGIN
    CALL rvlf_sp_FillHistory(VehicleId, startdate, enddate, `interval`, bigQueryingUser, bitIsMDTMsg, bitIsMessage);
    SELECT h.MessageInId, h.BoxId, h.VehicleDescription, h.DateTimeGps AS DateTime, h.Latitude, h.Longitude,
           h.Speed, h.Direction, h.Ignition, h.Odometer, h.StreetAddress AS Address,
           (SELECT c.ControllerName FROM Controllers c WHERE c.ControllerId = controller AND c.BoxId = h.BoxId) AS ControllerName
    FROM tmpHistory h JOIN Vehicles v ON v.BoxId = h.BoxId
    WHERE IFNULL(bigCustomerId, 0) = 0 OR v.CustomerId = bigCustomerId
    ORDER BY CASE WHEN UPPER(orderby) = 'DESC' THEN 0 ELSE UNIX_TIMESTAMP(h.DateTimeGps) END, h.DateTimeGps DESC;
    DROP TEMPORARY TABLE tmpHistory;
END //

-- The values a vehicle's controller reported in a period for the parameters asked (comma-separated
-- ids; all when empty), one per parameter and interval, if the vehicle is of the type asked (any when empty).
CREATE OR REPLACE PROCEDURE RVLT_SP_GetTrendHistory_Test(VehicleId BIGINT, startdate DATETIME, enddate DATETIME,
    `interval` INT, orderby VARCHAR(10), bigQueryingUser BIGINT, bitIsMDTMsg BOOLEAN, bitIsMessage INT,
    controller BIGINT, Params VARCHAR(4000), VType VARCHAR(50))
BEGIN
    SELECT t.DateTime, t.ParamId, t.ParamName, t.ParamValue, t.Units, t.ControllerName FROM (
        SELECT tv.DateTimeGps AS DateTime, tp.ParamId, tp.ParamName, tv.ParamValue, tp.Units, c.ControllerName,
               ROW_NUMBER() OVER (PARTITION BY tp.ParamId, IF(IFNULL(`interval`, 0) > 0,
                   FLOOR(TIMESTAMPDIFF(MINUTE, startdate, tv.DateTimeGps) / `interval`), tv.TrendValueId)
                   ORDER BY tv.DateTimeGps) AS RowInInterval
        FROM TrendValues tv
        JOIN TrendParams tp ON tp.ParamId = tv.ParamId
        JOIN Controllers c ON c.ControllerId = tp.ControllerId
        JOIN Vehicles v ON v.BoxId = c.BoxId
        JOIN Fleets f ON f.FleetId = v.FleetId
        JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = bigQueryingUser
        WHERE c.BoxId = VehicleId AND (IFNULL(controller, 0) = 0 OR c.ControllerId = controller)
          AND (IFNULL(Params, '') = '' OR FIND_IN_SET(tp.ParamId, REPLACE(Params, ' ', '')) > 0)
          AND (IFNULL(VType, '') = '' OR v.VehicleTypeId = VType)
          AND tv.DateTimeGps BETWEEN startdate AND enddate
    ) t WHERE t.RowInInterval = 1
    ORDER BY CASE WHEN UPPER(orderby) = 'DESC' THEN 0 ELSE UNIX_TIMESTAMP(t.DateTime) END, t.DateTime DESC, t.ParamName;
END //

-- The trips of a vehicle in a period (each run with the ignition on): start and end, where, distance and top speed.
CREATE OR REPLACE PROCEDURE rvlf_sp_AdvHistoryTripSum(VehicleId BIGINT, startdate DATETIME, enddate DATETIME,
    `interval` INT, orderby VARCHAR(10), bigQueryingUser BIGINT, bitIsMDTMsg BOOLEAN, bitIsMessage INT)
BEGIN
    CALL rvlf_sp_FillHistory(VehicleId, startdate, enddate, 0, bigQueryingUser, 0, 0);
    SELECT MIN(s.BoxId) AS BoxId, MIN(s.VehicleDescription) AS VehicleDescription,
           MIN(s.DateTimeGps) AS StartTime, MAX(s.DateTimeGps) AS EndTime, MIN(s.StartAddress) AS StartAddress,
           MIN(s.EndAddress) AS EndAddress, MAX(s.Odometer) - MIN(s.Odometer) AS Distance, MAX(s.Speed) AS MaxSpeed,
           TIMESTAMPDIFF(MINUTE, MIN(s.DateTimeGps), MAX(s.DateTimeGps)) AS DurationMinutes
    FROM (
        SELECT g.*, FIRST_VALUE(g.StreetAddress) OVER (PARTITION BY g.Trip ORDER BY g.DateTimeGps) AS StartAddress,
               FIRST_VALUE(g.StreetAddress) OVER (PARTITION BY g.Trip ORDER BY g.DateTimeGps DESC) AS EndAddress
        FROM (
            SELECT c.*, SUM(c.Changed) OVER (ORDER BY c.DateTimeGps, c.PositionId) AS Trip
            FROM (SELECT h.*, IF(IFNULL(LAG(h.Ignition) OVER (ORDER BY h.DateTimeGps, h.PositionId), -1) <> h.Ignition, 1, 0) AS Changed
                  FROM tmpHistory h) c
        ) g WHERE g.Ignition = 1
    ) s
    GROUP BY s.Trip
    ORDER BY CASE WHEN UPPER(orderby) = 'DESC' THEN 0 ELSE UNIX_TIMESTAMP(MIN(s.DateTimeGps)) END, MIN(s.DateTimeGps) DESC;
    DROP TEMPORARY TABLE tmpHistory;
END //

-- The positions of a vehicle in a period for the map, one per interval.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetLatLng3(VehicleId BIGINT, startdate DATETIME, enddate DATETIME,
    `interval` INT, orderby VARCHAR(10), bigQueryingUser BIGINT)
BEGIN
    CALL rvlf_sp_FillHistory(VehicleId, startdate, enddate, `interval`, bigQueryingUser, 0, 0);
    SELECT h.BoxId, h.VehicleDescription, h.DateTimeGps AS DateTime, h.Latitude, h.Longitude, h.Speed, h.Direction,
           h.StreetAddress AS Address
    FROM tmpHistory h
    ORDER BY CASE WHEN UPPER(orderby) = 'DESC' THEN 0 ELSE UNIX_TIMESTAMP(h.DateTimeGps) END, h.DateTimeGps DESC;
    DROP TEMPORARY TABLE tmpHistory;
END //

-- The latest position of the organisation's vehicles (of a fleet or one vehicle when given), most recent first, the first Top (all when 0).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetCompleteVehicleSummary(FleetID BIGINT, VehicleId BIGINT, bigOrganizationID BIGINT,
    bigQueryingUser BIGINT, Top INT)
BEGIN
    DECLARE rowLimit INT DEFAULT IF(IFNULL(Top, 0) > 0, Top, 2147483647);
    CALL rvlf_sp_FillLatestPositions(bigOrganizationID, bigQueryingUser);
    SELECT * FROM tmpLatest l
    WHERE (IFNULL(FleetID, 0) = 0 OR l.FleetId = FleetID) AND (IFNULL(VehicleId, 0) = 0 OR l.BoxId = VehicleId)
    ORDER BY l.DateTime IS NULL, l.DateTime DESC, l.VehicleDescription
    LIMIT rowLimit;
    DROP TEMPORARY TABLE tmpLatest;
END //

-- The kind of compactor fitted to a vehicle of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_GetCompactorType(VehicleId BIGINT, OrganizationId BIGINT, UserId BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.CompactorType
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE v.BoxId = VehicleId AND f.OrganizationId = OrganizationId;
END //

-- The commands sent to a vehicle in a period, with the device's acknowledgement.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSentMsgs(VehicleId BIGINT, startdate DATETIME, enddate DATETIME)
BEGIN
    SELECT s.MessageId, s.BoxId, ct.BoxcmdTypeDesc, s.CommandText, us.UserName AS SentBy, s.DateTimeSent,
           s.DateTimeAck, s.AckText, IF(s.DateTimeAck IS NULL, 'Pending', 'Acknowledged') AS AckStatus
    FROM SentCommands s JOIN CommandTypes ct ON ct.BoxCmdOutTypeCode = s.BoxCmdOutTypeCode
    LEFT JOIN Users us ON us.UserId = s.UserId
    WHERE s.BoxId = VehicleId AND s.DateTimeSent BETWEEN startdate AND enddate
    ORDER BY s.DateTimeSent DESC;
END //

-- The replies a device (intBoxID or boxID) sent that nobody has read yet, with its position; they
-- count as read afterwards (as GeozoneFacade.cs has it; ValidGps as a number, the page reads it so).
CREATE OR REPLACE PROCEDURE RVLF_SP_GetUpdatePosition(intBoxID BIGINT, boxID BIGINT, bigQueryingUser BIGINT)
BEGIN
    DECLARE box BIGINT DEFAULT COALESCE(intBoxID, boxID);
    CREATE OR REPLACE TEMPORARY TABLE tmpReplies AS
    SELECT m.MessageInId AS MessageInID, m.MessageInId AS MessageID, m.BoxId, m.Latitude, m.Longitude,
           CAST(m.ValidGps AS INT) AS ValidGps, m.MessageText, m.DateTimeReceived
    FROM BoxMessagesIn m WHERE m.BoxId = box AND m.IsRead = 0 ORDER BY m.MessageInId;
    UPDATE BoxMessagesIn m JOIN tmpReplies t ON t.MessageInID = m.MessageInId SET m.IsRead = 1;
    SELECT * FROM tmpReplies;
    DROP TEMPORARY TABLE tmpReplies;
END //

-- One message: the received message of that id (with its vehicle) when given, else the vehicle's
-- messages at the time sent: the commands sent (type 0) or the received messages of that type.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMsgInfo(boxID BIGINT, bigVehicleId BIGINT, sentdate DATETIME, `type` INT,
    uiMessageInID CHAR(36), bigQueryingUser BIGINT)
BEGIN
    IF IFNULL(uiMessageInID, '') <> '' THEN
        SELECT p.MessageInId AS MessageId, p.BoxId, p.DateTimeGps AS DateTime, t.BoxMsgInTypeName AS MessageType,
               p.MessageText, p.Latitude, p.Longitude, p.StreetAddress AS Address
        FROM Positions p LEFT JOIN BoxMessageTypes t ON t.BoxMsgInTypeId = p.MessageInTypeId
        WHERE p.MessageInId = uiMessageInID AND (IFNULL(bigVehicleId, 0) = 0 OR p.BoxId = bigVehicleId);
    ELSEIF IFNULL(`type`, 0) = 0 THEN
        SELECT s.MessageId, s.BoxId, s.DateTimeSent AS DateTime, ct.BoxcmdTypeDesc AS MessageType,
               s.CommandText AS MessageText, s.DateTimeAck, s.AckText
        FROM SentCommands s JOIN CommandTypes ct ON ct.BoxCmdOutTypeCode = s.BoxCmdOutTypeCode
        WHERE s.BoxId = boxID AND s.DateTimeSent = sentdate;
    ELSE
        SELECT p.MessageInId AS MessageId, p.BoxId, p.DateTimeGps AS DateTime, t.BoxMsgInTypeName AS MessageType,
               p.MessageText, p.Latitude, p.Longitude, p.StreetAddress AS Address
        FROM Positions p LEFT JOIN BoxMessageTypes t ON t.BoxMsgInTypeId = p.MessageInTypeId
        WHERE p.BoxId = boxID AND p.DateTimeGps = sentdate AND p.MessageInTypeId = `type`;
    END IF;
END //

-- The commands a user may send: the administrators' commands only to an administrator (the flag
-- carries whether the user is one), only over-the-air ones for the OTA page (bitIspage); each by the
-- code the device understands (CommandCode) where it has one.
CREATE OR REPLACE PROCEDURE RVLF_SP_GetCommands(bigUserID BIGINT, bigOrganizationID BIGINT,
    bitIsNonTalmelinAdmin BOOLEAN, bitIspage BOOLEAN)
BEGIN
    SELECT IFNULL(ct.CommandCode, ct.BoxCmdOutTypeCode) AS BoxCmdOutTypeCode, ct.BoxcmdTypeDesc, ct.IsOTA
    FROM CommandTypes ct
    WHERE (ct.IsAdminOnly = 0 OR IFNULL(bitIsNonTalmelinAdmin, 0) = 1)
      AND (IFNULL(bitIspage, 0) = 0 OR ct.IsOTA = 1)
    ORDER BY ct.BoxcmdTypeDesc;
END //

-- The kinds of message a device sends, the administrators' kinds only to an administrator.
CREATE OR REPLACE PROCEDURE RVLF_SP_GetMessageInTypes(bigUserID BIGINT, bigOrganizationID BIGINT, bitIsNonTalmelinAdmin BOOLEAN)
BEGIN
    SELECT t.BoxMsgInTypeId AS MessageInTypeId, t.BoxMsgInTypeName AS MessageInTypeName
    FROM BoxMessageTypes t
    WHERE t.IsAdminOnly = 0 OR IFNULL(bitIsNonTalmelinAdmin, 0) = 1
    ORDER BY t.BoxMsgInTypeId;
END //

-- The over-the-air commands sent in a period to the vehicles of a fleet (all fleets when 0) of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOTACommands(dtStartDate DATETIME, dtEndDate DATETIME, bigFleetId BIGINT,
    bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT s.MessageId, s.BoxId, v.VehicleDescription, ct.BoxcmdTypeDesc, s.CommandText, s.DateTimeSent,
           s.DateTimeAck, IF(s.DateTimeAck IS NULL, 'Pending', 'Updated') AS UpdateStatus
    FROM SentCommands s
    JOIN CommandTypes ct ON ct.BoxCmdOutTypeCode = s.BoxCmdOutTypeCode
    JOIN Vehicles v ON v.BoxId = s.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE ct.IsOTA = 1 AND f.OrganizationId = bigOrganizationID
      AND (IFNULL(bigFleetId, 0) = 0 OR v.FleetId = bigFleetId)
      AND s.DateTimeSent BETWEEN dtStartDate AND dtEndDate
    ORDER BY s.DateTimeSent DESC;
END //

-- The commands the user sent and the devices' answers, latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetCommandsandMessages(bigUserID BIGINT)
BEGIN
    SELECT s.MessageId, s.BoxId, v.VehicleDescription, ct.BoxcmdTypeDesc, s.CommandText, s.DateTimeSent,
           s.DateTimeAck, s.AckText
    FROM SentCommands s
    JOIN CommandTypes ct ON ct.BoxCmdOutTypeCode = s.BoxCmdOutTypeCode
    JOIN Vehicles v ON v.BoxId = s.BoxId
    WHERE s.UserId = bigUserID
    ORDER BY s.DateTimeSent DESC, s.MessageId DESC;
END //

-- Stores the address found for a message, and for the other messages at the same place still without one.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateAddress_BgProcess(latitude DECIMAL(10,6), longitude DECIMAL(10,6),
    vcstreetaddress VARCHAR(300), vcnearestlandmark VARCHAR(200), vcmessageInID CHAR(36))
BEGIN
    UPDATE Positions p SET p.StreetAddress = vcstreetaddress, p.NearestLandmark = vcnearestlandmark
    WHERE p.MessageInId = vcmessageInID
       OR (p.StreetAddress IS NULL AND p.Latitude = latitude AND p.Longitude = longitude);
END //

-- Helper: the text of the element at an XPath of an XML document, its entities decoded
-- (MariaDB's ExtractValue leaves them as written).
CREATE OR REPLACE FUNCTION rvlf_fn_XmlText(xml LONGTEXT, xpath VARCHAR(200)) RETURNS LONGTEXT DETERMINISTIC
BEGIN
    RETURN REPLACE(REPLACE(REPLACE(REPLACE(REPLACE(ExtractValue(xml, xpath),
        '&lt;', '<'), '&gt;', '>'), '&quot;', '"'), '&apos;', "'"), '&amp;', '&');
END //

-- Stores the addresses of the rows of a table written as XML (columns MessageInID, StreetAddress,
-- NearestLandmark; rows without an address are left alone); returns how many messages were updated, and the table's name.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateAddress_BgProcessTest(TableName VARCHAR(100), TableXML LONGTEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE updated INT DEFAULT 0;
    WHILE i <= n DO
        UPDATE Positions p
        SET p.StreetAddress = rvlf_fn_XmlText(TableXML, CONCAT('/*/*[', i, ']/StreetAddress')),
            p.NearestLandmark = NULLIF(rvlf_fn_XmlText(TableXML, CONCAT('/*/*[', i, ']/NearestLandmark')), '')
        WHERE p.MessageInId = rvlf_fn_XmlText(TableXML, CONCAT('/*/*[', i, ']/MessageInID'))
          AND rvlf_fn_XmlText(TableXML, CONCAT('/*/*[', i, ']/StreetAddress')) <> '';
        SET updated = updated + ROW_COUNT();
        SET i = i + 1;
    END WHILE;
    SELECT updated AS AffectedCount, TableName;
END //

-- Stores the weather of the rows of a table written as XML (columns MessageInID, Weather; rows
-- without weather are left alone); returns how many messages were updated, and the table's name.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateWeather_BgProcessTest(TableName VARCHAR(100), TableXML LONGTEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE updated INT DEFAULT 0;
    WHILE i <= n DO
        UPDATE Positions p SET p.Weather = rvlf_fn_XmlText(TableXML, CONCAT('/*/*[', i, ']/Weather'))
        WHERE p.MessageInId = rvlf_fn_XmlText(TableXML, CONCAT('/*/*[', i, ']/MessageInID'))
          AND rvlf_fn_XmlText(TableXML, CONCAT('/*/*[', i, ']/Weather')) <> '';
        SET updated = updated + ROW_COUNT();
        SET i = i + 1;
    END WHILE;
    SELECT updated AS AffectedCount, TableName;
END //

-- Helper for the background readers: how many messages still lack an address (or weather, for
-- sWhat = 'Weather'), then up to rowLimit of them, newest first (oldest first when oldestFirst).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetPendingPositions(sWhat VARCHAR(20), rowLimit INT, oldestFirst BOOLEAN)
BEGIN
    SELECT COUNT(*) AS PendingCount FROM Positions p
    WHERE IF(sWhat = 'Weather', p.Weather IS NULL, p.StreetAddress IS NULL);
    SELECT p.MessageInId AS MessageInID, p.BoxId, f.OrganizationId, p.Latitude, p.Longitude, p.DateTimeGps AS DateTime,
           p.StreetAddress, p.NearestLandmark, p.Weather,
           MOD(ROW_NUMBER() OVER (ORDER BY p.PositionId), 4) + 1 AS BatchNo
    FROM Positions p JOIN Vehicles v ON v.BoxId = p.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE IF(sWhat = 'Weather', p.Weather IS NULL, p.StreetAddress IS NULL)
    ORDER BY IF(oldestFirst, UNIX_TIMESTAMP(p.DateTimeGps), 0), p.DateTimeGps DESC, p.PositionId
    LIMIT rowLimit;
END //

-- The messages still without an address: the count, then the newest 500.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatLng_ForBG()
BEGIN
    CALL rvlf_sp_GetPendingPositions('Address', 500, 0);
END //

-- The messages still without an address, the oldest first (catching up the backlog).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatLng_ForBG_Back()
BEGIN
    CALL rvlf_sp_GetPendingPositions('Address', 500, 1);
END //

-- The messages still without an address, in batches of 100.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatLng_ForBG_BatchProcess()
BEGIN
    CALL rvlf_sp_GetPendingPositions('Address', 100, 0);
END //

-- The messages still without an address with the organisation of each (for a geocoder per organisation).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatLng_ForBG_ByOrg()
BEGIN
    CALL rvlf_sp_GetPendingPositions('Address', 500, 0);
END //

-- The messages still without an address, each with the batch (1-4) of the parallel worker that takes it.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatLng_ForBG_ParallelBatchProcess()
BEGIN
    CALL rvlf_sp_GetPendingPositions('Address', 400, 0);
END //

-- The messages still without an address, for the Google geocoder.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatLng_ForBG_Google()
BEGIN
    CALL rvlf_sp_GetPendingPositions('Address', 500, 0);
END //

-- The messages still without weather.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLatLng_ForBG_WeatherInfo()
BEGIN
    CALL rvlf_sp_GetPendingPositions('Weather', 500, 0);
END //

DELIMITER ;
