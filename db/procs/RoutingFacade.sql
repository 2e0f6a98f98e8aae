-- Procedures called by RoutingFacade.cs.
DELIMITER //

-- An organisation's data (a branch is an organisation): the branch, its divisions, departments and
-- shifts, one result set each.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrgnizationalData(bigOrganizationID BIGINT, bigBranchId BIGINT)
BEGIN
    DECLARE org BIGINT DEFAULT IF(IFNULL(bigOrganizationID, 0) <> 0, bigOrganizationID, bigBranchId);
    SELECT o.OrganizationId AS BranchId, o.OrganizationName AS BranchName FROM Organizations o WHERE o.OrganizationId = org;
    SELECT d.DivisionId, d.DivisionName FROM Divisions d WHERE d.OrganizationId = org ORDER BY d.DivisionName;
    SELECT dp.DepartmentId, dp.DepartmentName, dp.DivisionId FROM Departments dp
    JOIN Divisions d ON d.DivisionId = dp.DivisionId WHERE d.OrganizationId = org ORDER BY dp.DepartmentName;
    SELECT s.ShiftId, s.ShiftName, s.ShiftInTime, s.ShiftOutTime FROM Shifts s WHERE s.OrganizationId = org ORDER BY s.ShiftInTime;
END //

-- The distance in km from a landmark to the home of each employee listed (comma-separated ids), nearest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDistanceForRP(bigLandMarkId BIGINT, vcEmpIDs VARCHAR(4000))
BEGIN
    SELECT e.EmployeeId, IFNULL(e.DisplayName, CONCAT_WS(' ', e.FirstName, e.LastName)) AS EmployeeName,
           e.Latitude, e.Longitude, l.LandmarkName,
           ROUND(6371 * 2 * ASIN(SQRT(POWER(SIN(RADIANS(e.Latitude - l.Latitude) / 2), 2)
               + COS(RADIANS(l.Latitude)) * COS(RADIANS(e.Latitude)) * POWER(SIN(RADIANS(e.Longitude - l.Longitude) / 2), 2))), 2) AS Distance
    FROM Employees e JOIN Landmarks l ON l.LandmarkId = bigLandMarkId
    WHERE FIND_IN_SET(e.EmployeeId, REPLACE(IFNULL(vcEmpIDs, ''), ' ', '')) > 0 AND e.Latitude IS NOT NULL
    ORDER BY Distance, EmployeeName;
END //

-- The employees whose name contains the text, narrowed by organisation (or branch, the same),
-- division, department and shift when given; then how many of them live in each zone.
CREATE OR REPLACE PROCEDURE rvlf_sp_SearchEmployee(vcEmployeeName VARCHAR(100), bigOrganizationID BIGINT, bigBranchId BIGINT,
    bigDivisionID BIGINT, bigDepartmentID BIGINT, bigShiftID BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpEmployees AS
    SELECT e.EmployeeId, IFNULL(e.DisplayName, CONCAT_WS(' ', e.FirstName, e.LastName)) AS EmployeeName, z.ZoneName,
           e.Latitude, e.Longitude, d.DivisionName, dp.DepartmentName, s.ShiftName
    FROM Employees e
    LEFT JOIN Zones z ON z.ZoneId = e.ZoneId
    LEFT JOIN Divisions d ON d.DivisionId = e.DivisionId
    LEFT JOIN Departments dp ON dp.DepartmentId = e.DepartmentId
    LEFT JOIN Shifts s ON s.ShiftId = e.ShiftId
    WHERE IFNULL(e.DisplayName, CONCAT_WS(' ', e.FirstName, e.LastName)) LIKE CONCAT('%', IFNULL(vcEmployeeName, ''), '%')
      AND (IFNULL(bigOrganizationID, 0) = 0 OR e.OrganizationId = bigOrganizationID)
      AND (IFNULL(bigBranchId, 0) = 0 OR e.OrganizationId = bigBranchId)
      AND (IFNULL(bigDivisionID, 0) = 0 OR e.DivisionId = bigDivisionID)
      AND (IFNULL(bigDepartmentID, 0) = 0 OR e.DepartmentId = bigDepartmentID)
      AND (IFNULL(bigShiftID, 0) = 0 OR e.ShiftId = bigShiftID);
    SELECT * FROM tmpEmployees ORDER BY EmployeeName;
    SELECT ZoneName, COUNT(*) AS EmployeeCount FROM tmpEmployees GROUP BY ZoneName ORDER BY ZoneName;
    DROP TEMPORARY TABLE tmpEmployees;
END //

-- For each route of a fleet's vehicle (every fleet of the user's organisation when 0), each stop:
-- its distance in km from the vehicle's latest position and the time it is expected,
-- at the vehicle's speed (40 km/h when it stands).
CREATE OR REPLACE PROCEDURE RVLT_SP_GetRouteETA_Opt(FleetId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT x.RouteId, x.RouteName, x.BoxId, x.VehicleDescription, x.StopNo, x.LandmarkName, x.LastPositionTime,
           x.Distance, DATE_ADD(x.LastPositionTime, INTERVAL ROUND(x.Distance / x.Speed * 60) MINUTE) AS ETA
    FROM (
        SELECT r.RouteId, r.RouteName, v.BoxId, v.VehicleDescription, rs.StopNo, l.LandmarkName,
               p.DateTimeGps AS LastPositionTime, IF(p.Speed > 0, p.Speed, 40) AS Speed,
               ROUND(6371 * 2 * ASIN(SQRT(POWER(SIN(RADIANS(l.Latitude - p.Latitude) / 2), 2)
                   + COS(RADIANS(p.Latitude)) * COS(RADIANS(l.Latitude)) * POWER(SIN(RADIANS(l.Longitude - p.Longitude) / 2), 2))), 2) AS Distance
        FROM Routes r
        JOIN Vehicles v ON v.BoxId = r.BoxId
        JOIN Fleets f ON f.FleetId = v.FleetId
        JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = bigQueryingUser
        JOIN RouteStops rs ON rs.RouteId = r.RouteId
        JOIN Landmarks l ON l.LandmarkId = rs.LandmarkId
        JOIN Positions p ON p.PositionId = (SELECT p2.PositionId FROM Positions p2 WHERE p2.BoxId = v.BoxId
                                            ORDER BY p2.DateTimeGps DESC, p2.PositionId DESC LIMIT 1)
        WHERE IFNULL(FleetId, 0) = 0 OR v.FleetId = FleetId
    ) x
    ORDER BY x.RouteName, x.StopNo;
END //

-- The routes of an organisation (of one fleet or route when given) with the vehicle each is assigned to.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetassignedVehiclesRoute(bigOrganizationID BIGINT, bigFleetID BIGINT,
    bigRouteID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT r.RouteId, r.RouteName, r.BoxId, v.VehicleDescription, v.FleetId, f.FleetName,
           (SELECT COUNT(*) FROM RouteStops rs WHERE rs.RouteId = r.RouteId) AS StopCount
    FROM Routes r
    LEFT JOIN Vehicles v ON v.BoxId = r.BoxId
    LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE r.OrganizationId = IF(IFNULL(bigOrganizationID, 0) <> 0, bigOrganizationID,
                                (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigQueryingUser))
      AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (IFNULL(bigRouteID, 0) = 0 OR r.RouteId = bigRouteID)
    ORDER BY r.RouteName;
END //

DELIMITER ;
