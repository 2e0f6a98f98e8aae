-- Procedures called by DashboardFacade.cs.
DELIMITER //

-- Whether a time lies in a period; an end left empty by the caller arrives as 1900-01-01 (or
-- NULL) and sets no limit.
CREATE OR REPLACE FUNCTION DashboardInPeriod(x DATETIME, dtStart DATETIME, dtEnd DATETIME) RETURNS BOOLEAN DETERMINISTIC
RETURN (dtStart IS NULL OR dtStart <= '1900-01-01' OR x >= dtStart)
   AND (dtEnd IS NULL OR dtEnd <= '1900-01-01' OR x <= dtEnd) //

-- The organisation dashboard over the vehicles chosen (fleet, customer, type, vehicle; each
-- optional) in the period: alarms per severity, speed alerts per vehicle, driving events per
-- kind, distance per vehicle, then the counts of vehicles and of those with alarms.
CREATE OR REPLACE PROCEDURE rvlfDashboard_ADOR(bigOrganizationID BIGINT, bigFleetID BIGINT, dtStartDate DATETIME,
    dtEndDate DATETIME, bigQueryingUser BIGINT, CustomerID VARCHAR(100), bigVehicleTypeID BIGINT, bigVehicleID BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpVehicles AS
    SELECT v.BoxId, v.VehicleDescription FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID
      AND (COALESCE(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (COALESCE(CustomerID, '') IN ('', '0') OR v.CustomerName = CustomerID)
      AND (COALESCE(bigVehicleTypeID, 0) = 0 OR v.VehicleTypeId = bigVehicleTypeID)
      AND (COALESCE(bigVehicleID, 0) = 0 OR v.BoxId = bigVehicleID);

    SELECT l.AlarmLevelName, COUNT(a.AlarmId) AS AlarmCount
    FROM AlarmLevels l
    LEFT JOIN (Alarms a JOIN tmpVehicles t ON t.BoxId = a.BoxId)
        ON a.AlarmLevelId = l.AlarmLevelId AND DashboardInPeriod(a.DateTimeCreated, dtStartDate, dtEndDate)
    GROUP BY l.AlarmLevelId, l.AlarmLevelName ORDER BY l.AlarmLevelId;
    SELECT t.VehicleDescription, COUNT(*) AS SpeedAlertCount
    FROM DrivingEvents e JOIN tmpVehicles t ON t.BoxId = e.BoxId
    WHERE e.EventType = 'Over Speed' AND DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate)
    GROUP BY t.BoxId, t.VehicleDescription ORDER BY SpeedAlertCount DESC, t.VehicleDescription;
    SELECT e.EventType, COUNT(*) AS EventCount
    FROM DrivingEvents e JOIN tmpVehicles t ON t.BoxId = e.BoxId
    WHERE DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate)
    GROUP BY e.EventType ORDER BY EventCount DESC, e.EventType;
    SELECT t.VehicleDescription, SUM(d.DistanceKm) AS DistanceKm
    FROM VehicleDailyDistance d JOIN tmpVehicles t ON t.BoxId = d.BoxId
    WHERE DashboardInPeriod(d.DistanceDate, DATE(dtStartDate), dtEndDate)
    GROUP BY t.BoxId, t.VehicleDescription ORDER BY DistanceKm DESC, t.VehicleDescription;
    SELECT (SELECT COUNT(*) FROM tmpVehicles) AS TotalVehicles,
           (SELECT COUNT(DISTINCT a.BoxId) FROM Alarms a JOIN tmpVehicles t ON t.BoxId = a.BoxId
            WHERE DashboardInPeriod(a.DateTimeCreated, dtStartDate, dtEndDate)) AS VehiclesWithAlarms;
    DROP TEMPORARY TABLE tmpVehicles;
END //

-- The fleet dashboard: per fleet of the organisation (or the one given) in the period, the
-- alarms, speed alerts, driving events and distance, each the top bigTopNos fleets (0: all).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrgStatisticsforFleetBasedDashboard(bigOrganizationID BIGINT, bigFleetID BIGINT,
    dtStartDate DATETIME, dtEndDate DATETIME, bigQueryingUser BIGINT, bigTopNos INT)
BEGIN
    DECLARE n INT DEFAULT IF(COALESCE(bigTopNos, 0) > 0, bigTopNos, 1000000);
    CREATE OR REPLACE TEMPORARY TABLE tmpFleets AS
    SELECT f.FleetId, f.FleetName,
        (SELECT COUNT(*) FROM Alarms a JOIN Vehicles v ON v.BoxId = a.BoxId
         WHERE v.FleetId = f.FleetId AND DashboardInPeriod(a.DateTimeCreated, dtStartDate, dtEndDate)) AS AlarmCount,
        (SELECT COUNT(*) FROM DrivingEvents e JOIN Vehicles v ON v.BoxId = e.BoxId
         WHERE v.FleetId = f.FleetId AND e.EventType = 'Over Speed' AND DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate)) AS SpeedAlertCount,
        (SELECT COUNT(*) FROM DrivingEvents e JOIN Vehicles v ON v.BoxId = e.BoxId
         WHERE v.FleetId = f.FleetId AND DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate)) AS EventCount,
        (SELECT COALESCE(SUM(d.DistanceKm), 0) FROM VehicleDailyDistance d JOIN Vehicles v ON v.BoxId = d.BoxId
         WHERE v.FleetId = f.FleetId AND DashboardInPeriod(d.DistanceDate, DATE(dtStartDate), dtEndDate)) AS DistanceKm
    FROM Fleets f
    WHERE f.OrganizationId = bigOrganizationID AND (COALESCE(bigFleetID, 0) = 0 OR f.FleetId = bigFleetID);
    SELECT t.FleetId, t.FleetName, t.AlarmCount FROM tmpFleets t ORDER BY t.AlarmCount DESC, t.FleetName LIMIT n;
    SELECT t.FleetId, t.FleetName, t.SpeedAlertCount FROM tmpFleets t ORDER BY t.SpeedAlertCount DESC, t.FleetName LIMIT n;
    SELECT t.FleetId, t.FleetName, t.EventCount FROM tmpFleets t ORDER BY t.EventCount DESC, t.FleetName LIMIT n;
    SELECT t.FleetId, t.FleetName, t.DistanceKm FROM tmpFleets t ORDER BY t.DistanceKm DESC, t.FleetName LIMIT n;
    DROP TEMPORARY TABLE tmpFleets;
END //

-- The alarms in the period of the vehicle clicked (VehicleDesc; empty: every vehicle) in the
-- organisation (and fleet, 0: all), latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAlarmsForDrillDownCriticalChart(bigOrganizationID BIGINT, bigQueryingUser BIGINT,
    VehicleDesc VARCHAR(100), bigFleetID BIGINT, dtStartDate DATETIME, dtEndDate DATETIME)
BEGIN
    SELECT a.AlarmId, a.BoxId, v.VehicleDescription, f.FleetName, l.AlarmLevelName, a.AlarmDesc, a.StreetAddress, a.DateTimeCreated
    FROM Alarms a JOIN Vehicles v ON v.BoxId = a.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN AlarmLevels l ON l.AlarmLevelId = a.AlarmLevelId
    WHERE f.OrganizationId = bigOrganizationID AND (COALESCE(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (COALESCE(VehicleDesc, '') = '' OR v.VehicleDescription = VehicleDesc)
      AND DashboardInPeriod(a.DateTimeCreated, dtStartDate, dtEndDate)
    ORDER BY a.DateTimeCreated DESC;
END //

-- The speed alerts in the period of the vehicle clicked (empty: every vehicle), latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSpeedAlertsForDrillDownCriticalChart(bigOrganizationID BIGINT, bigQueryingUser BIGINT,
    VehicleDesc VARCHAR(100), bigFleetID BIGINT, dtStartDate DATETIME, dtEndDate DATETIME)
BEGIN
    SELECT e.EventId, e.BoxId, v.VehicleDescription, f.FleetName, e.Speed, e.DateTimeEvent
    FROM DrivingEvents e JOIN Vehicles v ON v.BoxId = e.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND e.EventType = 'Over Speed'
      AND (COALESCE(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (COALESCE(VehicleDesc, '') = '' OR v.VehicleDescription = VehicleDesc)
      AND DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate)
    ORDER BY e.DateTimeEvent DESC;
END //

-- The driving events in the period of the vehicle clicked (empty: every vehicle): the count per
-- kind, then the events, latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAlertsForDrillDownDrivingBehavior(bigOrganizationID BIGINT, bigQueryingUser BIGINT,
    VehicleDesc VARCHAR(100), bigFleetID BIGINT, dtStartDate DATETIME, dtEndDate DATETIME)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpEvents AS
    SELECT e.EventId, e.BoxId, v.VehicleDescription, e.EventType, e.Speed, e.DateTimeEvent
    FROM DrivingEvents e JOIN Vehicles v ON v.BoxId = e.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND (COALESCE(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (COALESCE(VehicleDesc, '') = '' OR v.VehicleDescription = VehicleDesc)
      AND DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate);
    SELECT t.EventType, COUNT(*) AS EventCount FROM tmpEvents t GROUP BY t.EventType ORDER BY EventCount DESC, t.EventType;
    SELECT * FROM tmpEvents t ORDER BY t.DateTimeEvent DESC;
    DROP TEMPORARY TABLE tmpEvents;
END //

-- Red, amber or green per vehicle of the user's organisation by its driving events in the
-- period (5 or more red, 2 or more amber), the top bigTopNos (0: all), worst first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverBehaviour_RAG_New(dtStartDate DATETIME, dtEndDate DATETIME,
    bigQueryingUser BIGINT, bigTopNos INT)
BEGIN
    DECLARE n INT DEFAULT IF(COALESCE(bigTopNos, 0) > 0, bigTopNos, 1000000);
    SELECT x.BoxId, x.VehicleDescription, x.EventCount,
           CASE WHEN x.EventCount >= 5 THEN 'Red' WHEN x.EventCount >= 2 THEN 'Amber' ELSE 'Green' END AS RAG
    FROM (SELECT v.BoxId, v.VehicleDescription,
                 (SELECT COUNT(*) FROM DrivingEvents e WHERE e.BoxId = v.BoxId
                  AND DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate)) AS EventCount
          FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
          JOIN Users u ON u.UserId = bigQueryingUser AND u.OrganizationId = f.OrganizationId) x
    ORDER BY x.EventCount DESC, x.VehicleDescription LIMIT n;
END //

-- Where each chart sits on the user's dashboard, or the organisation's order when the user has
-- none of their own.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDashboardChartPosition(bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    SELECT p.ChartName, p.Position FROM DashboardChartPositions p
    WHERE p.OrganizationId = bigOrganizationId
      AND (p.UserId = bigUserId OR (p.UserId IS NULL AND NOT EXISTS (
            SELECT 1 FROM DashboardChartPositions q WHERE q.OrganizationId = bigOrganizationId AND q.UserId = bigUserId)))
    ORDER BY p.Position;
END //

-- Drill-down from a fleet's bar: VehicleDesc is the fleet's name. The alarms in the period per
-- vehicle of that fleet, then the alarms, latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAlarmsForDrillDownCriticalChart_FleetBased(bigOrganizationID BIGINT,
    bigQueryingUser BIGINT, VehicleDesc VARCHAR(100), bigFleetID BIGINT, dtStartDate DATETIME, dtEndDate DATETIME)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpAlarms AS
    SELECT a.AlarmId, a.BoxId, v.VehicleDescription, f.FleetName, l.AlarmLevelName, a.AlarmDesc, a.DateTimeCreated
    FROM Alarms a JOIN Vehicles v ON v.BoxId = a.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN AlarmLevels l ON l.AlarmLevelId = a.AlarmLevelId
    WHERE f.OrganizationId = bigOrganizationID AND (COALESCE(bigFleetID, 0) = 0 OR f.FleetId = bigFleetID)
      AND (COALESCE(VehicleDesc, '') = '' OR f.FleetName = VehicleDesc)
      AND DashboardInPeriod(a.DateTimeCreated, dtStartDate, dtEndDate);
    SELECT t.VehicleDescription, COUNT(*) AS AlarmCount FROM tmpAlarms t
    GROUP BY t.BoxId, t.VehicleDescription ORDER BY AlarmCount DESC, t.VehicleDescription;
    SELECT * FROM tmpAlarms t ORDER BY t.DateTimeCreated DESC;
    DROP TEMPORARY TABLE tmpAlarms;
END //

-- Drill-down from a fleet's bar (VehicleDesc is the fleet's name): the speed alerts in the period
-- per vehicle of that fleet, then the alerts, latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSpeedAlertsForDrillDownCriticalChart_FleetBased(bigOrganizationID BIGINT,
    bigQueryingUser BIGINT, VehicleDesc VARCHAR(100), bigFleetID BIGINT, dtStartDate DATETIME, dtEndDate DATETIME)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpAlerts AS
    SELECT e.EventId, e.BoxId, v.VehicleDescription, f.FleetName, e.Speed, e.DateTimeEvent
    FROM DrivingEvents e JOIN Vehicles v ON v.BoxId = e.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND e.EventType = 'Over Speed'
      AND (COALESCE(bigFleetID, 0) = 0 OR f.FleetId = bigFleetID)
      AND (COALESCE(VehicleDesc, '') = '' OR f.FleetName = VehicleDesc)
      AND DashboardInPeriod(e.DateTimeEvent, dtStartDate, dtEndDate);
    SELECT t.VehicleDescription, COUNT(*) AS SpeedAlertCount FROM tmpAlerts t
    GROUP BY t.BoxId, t.VehicleDescription ORDER BY SpeedAlertCount DESC, t.VehicleDescription;
    SELECT * FROM tmpAlerts t ORDER BY t.DateTimeEvent DESC;
    DROP TEMPORARY TABLE tmpAlerts;
END //

-- The distance per day of the vehicle clicked (empty: every vehicle), over the bigLastDays days
-- up to the end of the period (0: the whole period), oldest day first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDrillDownDistanceChart(bigOrganizationID BIGINT, bigQueryingUser BIGINT,
    VehicleDesc VARCHAR(100), bigFleetID BIGINT, dtStartDate DATETIME, dtEndDate DATETIME, bigLastDays INT)
BEGIN
    DECLARE fromDate DATETIME DEFAULT IF(COALESCE(bigLastDays, 0) > 0 AND dtEndDate > '1900-01-01',
        DATE(dtEndDate) - INTERVAL (bigLastDays - 1) DAY, DATE(dtStartDate));
    SELECT d.DistanceDate, SUM(d.DistanceKm) AS DistanceKm
    FROM VehicleDailyDistance d JOIN Vehicles v ON v.BoxId = d.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID AND (COALESCE(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (COALESCE(VehicleDesc, '') = '' OR v.VehicleDescription = VehicleDesc)
      AND DashboardInPeriod(d.DistanceDate, fromDate, dtEndDate)
    GROUP BY d.DistanceDate ORDER BY d.DistanceDate;
END //

DELIMITER ;
