-- Procedures called by ConfigurationFacade.EmployeesAndRoutes.cs.
DELIMITER //

-- The user with this name and password, with the details the pages read; then the user group's
-- privileges. Nothing is returned for a wrong name or password, or a locked or inactive user.
CREATE OR REPLACE PROCEDURE weldera_sp_AuthenticateUsers(vcUserName VARCHAR(50), vcPassword VARCHAR(100),
    vcIPAddress VARCHAR(50), cOrganizationCode VARCHAR(50), dtLoginDateTime DATETIME)
BEGIN
    DECLARE nUserId BIGINT;
    SELECT u.UserId INTO nUserId FROM Users u
    WHERE u.UserName = vcUserName AND BINARY u.Password = BINARY vcPassword AND u.IsActive AND NOT u.IsLocked;
    UPDATE Users SET LastLoginIP = vcIPAddress, DateTimeLastLogin = dtLoginDateTime WHERE UserId = nUserId;
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName, u.OrganizationId AS OrgId, o.OrganizationName,
           u.UserGroupId, u.IsTalmelinAdmin, u.DefaultFleetId AS DefaultFleetID, u.UserLang,
           o.ResourceFileName, '' AS SessionId, o.DistanceUnit AS Distance, o.FuelUnit AS Fuel
    FROM Users u JOIN Organizations o ON o.OrganizationId = u.OrganizationId
    WHERE u.UserId = nUserId;
    SELECT p.ModuleId AS ModuleID, p.OperationTypeId
    FROM Users u JOIN UserGroupPrivileges p ON p.UserGroupId = u.UserGroupId
    WHERE u.UserId = nUserId;
END //

-- The locality of this name in the branch, made with its coordinates when the branch lacks it;
-- the given locality id when there is one. Used by the employee saves.
CREATE OR REPLACE PROCEDURE weldera_sp_LocalityOfName(bigLocalityId BIGINT, vcLocalityName VARCHAR(100),
    nmLat DOUBLE, nmLong DOUBLE, bigBranchId BIGINT, OUT bigFound BIGINT)
BEGIN
    SET bigFound = NULLIF(bigLocalityId, 0);
    IF bigFound IS NULL AND IFNULL(vcLocalityName, '') <> '' THEN
        SELECT MIN(l.LocalityId) INTO bigFound FROM Localities l
        WHERE l.OrganizationId = bigBranchId AND l.LocalityName = vcLocalityName;
        IF bigFound IS NULL THEN
            INSERT INTO Localities (OrganizationId, LocalityName, DisplayName, Latitude, Longitude)
            VALUES (bigBranchId, vcLocalityName, vcLocalityName, NULLIF(nmLat, 0), NULLIF(nmLong, 0));
            SET bigFound = LAST_INSERT_ID();
        END IF;
    END IF;
END //

-- Adds an employee (EmployeeId empty or 0) in the branch of the user who creates it, or updates
-- every field of the employee; a new locality name is added to the branch's localities.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveAndUpdateEmployee(EmployeeId BIGINT, titleId BIGINT,
    firstName VARCHAR(50), lastName VARCHAR(50), age DATETIME, sex BOOLEAN, mobileNumber VARCHAR(30),
    phoneNumber VARCHAR(30), address VARCHAR(500), nearestLandmark BIGINT, latitude DOUBLE, longitude DOUBLE,
    dateOfJoin DATETIME, avilable BOOLEAN, divisionId BIGINT, departmentId BIGINT, shiftId BIGINT,
    emailId VARCHAR(100), reportTo BIGINT, contactName VARCHAR(100), contactName1 VARCHAR(100),
    contactPhoneNo VARCHAR(30), contactPhoneNo1 VARCHAR(30), contactRelation VARCHAR(50),
    contactRelation1 VARCHAR(50), contactMobileNo VARCHAR(30), contactMobileNo1 VARCHAR(30),
    displayName VARCHAR(100), userName VARCHAR(50), password VARCHAR(100), biguserGroupId BIGINT,
    cubicleNumber VARCHAR(30), extentionNumber VARCHAR(30), building VARCHAR(100), createdOn DATETIME,
    bigcreatedBy BIGINT, bigZoneId BIGINT, bigOfficeAddress BIGINT, bigLocality BIGINT,
    vcLocalityName VARCHAR(100), loclatitude DOUBLE, loclongitude DOUBLE, vcEmployeeCode VARCHAR(50))
BEGIN
    DECLARE nBranch BIGINT;
    DECLARE nLocality BIGINT;
    SELECT COALESCE((SELECT e.OrganizationId FROM Employees e WHERE e.EmployeeId = EmployeeId),
                    (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigcreatedBy),
                    (SELECT o.OrganizationId FROM OfficeLocations o WHERE o.OfficeLocationId = bigOfficeAddress))
    INTO nBranch;
    CALL weldera_sp_LocalityOfName(bigLocality, vcLocalityName, loclatitude, loclongitude, nBranch, nLocality);
    IF IFNULL(EmployeeId, 0) = 0 THEN
        INSERT INTO Employees (OrganizationId, EmployeeCode, TitleId, FirstName, LastName, DisplayName,
            DateOfBirth, Sex, MobileNumber, PhoneNumber, Address, LandmarkId, Latitude, Longitude, LocalityId,
            ZoneId, OfficeLocationId, DateOfJoin, Available, DivisionId, DepartmentId, ShiftId, EmailId, ReportTo,
            ContactName, ContactName1, ContactPhoneNo, ContactPhoneNo1, ContactRelation, ContactRelation1,
            ContactMobileNo, ContactMobileNo1, UserName, Password, UserGroupId, CubicleNumber, ExtentionNumber,
            Building, CreatedOn, CreatedBy)
        VALUES (nBranch, vcEmployeeCode, NULLIF(titleId, 0), firstName, lastName, displayName,
            NULLIF(age, '1900-01-01'), sex, mobileNumber, phoneNumber, address, NULLIF(nearestLandmark, 0),
            NULLIF(latitude, 0), NULLIF(longitude, 0), nLocality, NULLIF(bigZoneId, 0), NULLIF(bigOfficeAddress, 0),
            dateOfJoin, IFNULL(avilable, 1), NULLIF(divisionId, 0), NULLIF(departmentId, 0), NULLIF(shiftId, 0),
            emailId, NULLIF(reportTo, 0), contactName, contactName1, contactPhoneNo, contactPhoneNo1,
            contactRelation, contactRelation1, contactMobileNo, contactMobileNo1, userName, password,
            NULLIF(biguserGroupId, 0), cubicleNumber, extentionNumber, building, createdOn, NULLIF(bigcreatedBy, 0));
    ELSE
        UPDATE Employees e SET e.EmployeeCode = vcEmployeeCode, e.TitleId = NULLIF(titleId, 0),
            e.FirstName = firstName, e.LastName = lastName, e.DisplayName = displayName,
            e.DateOfBirth = NULLIF(age, '1900-01-01'), e.Sex = sex, e.MobileNumber = mobileNumber,
            e.PhoneNumber = phoneNumber, e.Address = address, e.LandmarkId = NULLIF(nearestLandmark, 0),
            e.Latitude = NULLIF(latitude, 0), e.Longitude = NULLIF(longitude, 0), e.LocalityId = nLocality,
            e.ZoneId = NULLIF(bigZoneId, 0), e.OfficeLocationId = NULLIF(bigOfficeAddress, 0),
            e.DateOfJoin = dateOfJoin, e.Available = IFNULL(avilable, 1), e.DivisionId = NULLIF(divisionId, 0),
            e.DepartmentId = NULLIF(departmentId, 0), e.ShiftId = NULLIF(shiftId, 0), e.EmailId = emailId,
            e.ReportTo = NULLIF(reportTo, 0), e.ContactName = contactName, e.ContactName1 = contactName1,
            e.ContactPhoneNo = contactPhoneNo, e.ContactPhoneNo1 = contactPhoneNo1,
            e.ContactRelation = contactRelation, e.ContactRelation1 = contactRelation1,
            e.ContactMobileNo = contactMobileNo, e.ContactMobileNo1 = contactMobileNo1, e.UserName = userName,
            e.Password = password, e.UserGroupId = NULLIF(biguserGroupId, 0), e.CubicleNumber = cubicleNumber,
            e.ExtentionNumber = extentionNumber, e.Building = building
        WHERE e.EmployeeId = EmployeeId;
    END IF;
END //

-- The fields an employee edits in the profile; the password changes too when vcMode is true.
CREATE OR REPLACE PROCEDURE weldera_sp_UpdateEmployeeProfile(vcMobileNumber VARCHAR(30), vcDisplayName VARCHAR(100),
    vcPhoneNumber VARCHAR(30), vcAddress VARCHAR(500), vcCubicleNumber VARCHAR(30), vcExtentionNumber VARCHAR(30),
    vcBuilding VARCHAR(100), vcPassword VARCHAR(100), bigEmployeeId BIGINT, latitude DOUBLE, longitude DOUBLE,
    vcFirstName VARCHAR(50), vcLastName VARCHAR(50), vcMode BOOLEAN)
BEGIN
    UPDATE Employees e SET e.MobileNumber = vcMobileNumber, e.DisplayName = vcDisplayName,
        e.PhoneNumber = vcPhoneNumber, e.Address = vcAddress, e.CubicleNumber = vcCubicleNumber,
        e.ExtentionNumber = vcExtentionNumber, e.Building = vcBuilding,
        e.Latitude = NULLIF(latitude, 0), e.Longitude = NULLIF(longitude, 0),
        e.FirstName = vcFirstName, e.LastName = vcLastName,
        e.Password = IF(vcMode AND IFNULL(vcPassword, '') <> '', vcPassword, e.Password)
    WHERE e.EmployeeId = bigEmployeeId;
END //

-- Result 0 when another employee of the branch already has this user name, else 1.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckEmployeeDuplicates(bigEmployeeId BIGINT, vcUserName VARCHAR(50),
    bigBranchId BIGINT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM Employees e WHERE e.UserName = vcUserName
        AND e.OrganizationId = bigBranchId AND e.EmployeeId <> IFNULL(bigEmployeeId, 0)), 0, 1) AS Result;
END //

-- Of a comma list of user names (an upload), those the branch's employees already have.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckBulkEmployeeDuplicates(vcUserName TEXT, bigBranchId BIGINT)
BEGIN
    SELECT e.EmployeeId, e.UserName, e.FirstName, e.LastName FROM Employees e
    WHERE e.OrganizationId = bigBranchId AND FIND_IN_SET(e.UserName, REPLACE(vcUserName, ' ', '')) > 0
    ORDER BY e.UserName;
END //

-- The branch's available employees who work on that date (not on leave) at the shift times given
-- (an exception day's times before the shift's), filtered by locality name, landmark and zone;
-- TripTime is the shift-in time for a pick-up, the shift-out time for a drop.
CREATE OR REPLACE PROCEDURE weldera_sp_FilterShiftEmployee(dtShiftin VARCHAR(20), dtShiftout VARCHAR(20),
    dtShiftDate DATETIME, vcLocality VARCHAR(100), bigLandmarkId BIGINT, bigZoneId BIGINT, vcTripMode VARCHAR(20),
    bigBranchId BIGINT)
BEGIN
    SELECT e.EmployeeId, e.EmployeeCode, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName, e.DisplayName,
           e.MobileNumber, e.Address, e.Latitude, e.Longitude, e.LocalityId, l.LocalityName, e.LandmarkId, e.ZoneId,
           z.ZoneName,
           TIME_FORMAT(COALESCE(x.ShiftInTime, s.ShiftInTime), '%H:%i') AS ShiftInTime,
           TIME_FORMAT(COALESCE(x.ShiftOutTime, s.ShiftOutTime), '%H:%i') AS ShiftOutTime,
           TIME_FORMAT(IF(vcTripMode = 'Drop', COALESCE(x.ShiftOutTime, s.ShiftOutTime),
               COALESCE(x.ShiftInTime, s.ShiftInTime)), '%H:%i') AS TripTime
    FROM Employees e
    LEFT JOIN Shifts s ON s.ShiftId = e.ShiftId
    LEFT JOIN ExceptionDays x ON x.EmployeeId = e.EmployeeId AND x.ExceptionDate = DATE(dtShiftDate)
    LEFT JOIN Localities l ON l.LocalityId = e.LocalityId
    LEFT JOIN Zones z ON z.ZoneId = e.ZoneId
    WHERE e.OrganizationId = bigBranchId AND e.Available = 1
      AND (NULLIF(dtShiftin, '') IS NULL OR COALESCE(x.ShiftInTime, s.ShiftInTime) = CAST(dtShiftin AS TIME))
      AND (NULLIF(dtShiftout, '') IS NULL OR COALESCE(x.ShiftOutTime, s.ShiftOutTime) = CAST(dtShiftout AS TIME))
      AND (IFNULL(vcLocality, '') = '' OR l.LocalityName = vcLocality)
      AND (IFNULL(bigLandmarkId, 0) = 0 OR e.LandmarkId = bigLandmarkId)
      AND (IFNULL(bigZoneId, 0) = 0 OR e.ZoneId = bigZoneId)
      AND NOT EXISTS (SELECT 1 FROM EmployeeLeaves v WHERE v.EmployeeId = e.EmployeeId
          AND DATE(dtShiftDate) BETWEEN v.LeaveFromDate AND v.LeaveToDate)
    ORDER BY l.LocalityName, EmployeeName;
END //

-- Gives each employee of the branch who has coordinates but no locality the nearest locality of
-- the branch.
CREATE OR REPLACE PROCEDURE weldera_sp_FindLocality(bigBranchId BIGINT)
BEGIN
    UPDATE Employees e SET e.LocalityId = (
        SELECT l.LocalityId FROM Localities l
        WHERE l.OrganizationId = e.OrganizationId AND l.Latitude IS NOT NULL AND l.Longitude IS NOT NULL
        ORDER BY POW(l.Latitude - e.Latitude, 2) + POW(l.Longitude - e.Longitude, 2), l.LocalityId LIMIT 1)
    WHERE e.OrganizationId = bigBranchId AND e.LocalityId IS NULL
      AND e.Latitude IS NOT NULL AND e.Longitude IS NOT NULL;
END //

-- Removes the employee.
CREATE OR REPLACE PROCEDURE weldera_sp_DeleteEmployee(bigEmployeeId BIGINT)
BEGIN
    DELETE FROM Employees WHERE Employees.EmployeeId = bigEmployeeId;
END //

-- vcMode 'Save' stores the address and coordinates of the employee (or of each id in the comma list
-- vcEmpIds), with its locality, made when new; any other mode lists the branch's employees that
-- lack coordinates.
CREATE OR REPLACE PROCEDURE weldera_sp_GetEmployeeWithOutLatLong(bigEmployeeId BIGINT, bigBranchId BIGINT,
    vcMode VARCHAR(20), vcAddress VARCHAR(500), nmEmpLat DOUBLE, nmEmpLong DOUBLE, bigLocalityId BIGINT,
    vcLocalityName VARCHAR(100), nmLocLat DOUBLE, nmLocLong DOUBLE, vcEmpIds TEXT)
BEGIN
    DECLARE nLocality BIGINT;
    IF vcMode = 'Save' THEN
        CALL weldera_sp_LocalityOfName(bigLocalityId, vcLocalityName, nmLocLat, nmLocLong, bigBranchId, nLocality);
        UPDATE Employees e SET e.Address = IFNULL(NULLIF(vcAddress, ''), e.Address),
            e.Latitude = NULLIF(nmEmpLat, 0), e.Longitude = NULLIF(nmEmpLong, 0),
            e.LocalityId = IFNULL(nLocality, e.LocalityId)
        WHERE e.OrganizationId = bigBranchId
          AND (e.EmployeeId = bigEmployeeId OR FIND_IN_SET(e.EmployeeId, REPLACE(IFNULL(vcEmpIds, ''), ' ', '')) > 0);
    ELSE
        SELECT e.EmployeeId, e.EmployeeCode, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName,
               e.Address, e.LocalityId, l.LocalityName
        FROM Employees e LEFT JOIN Localities l ON l.LocalityId = e.LocalityId
        WHERE e.OrganizationId = bigBranchId AND (e.Latitude IS NULL OR e.Longitude IS NULL)
          AND (IFNULL(bigEmployeeId, 0) = 0 OR e.EmployeeId = bigEmployeeId)
        ORDER BY e.EmployeeId;
    END IF;
END //

-- The user logged in under this web session (and not logged off), with the details the login returns.
CREATE OR REPLACE PROCEDURE weldera_sp_GetLoginUserDetails(SessionId VARCHAR(100))
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName, u.OrganizationId AS OrgId, o.OrganizationName,
           u.UserGroupId, u.IsTalmelinAdmin, u.DefaultFleetId AS DefaultFleetID, u.UserLang,
           o.ResourceFileName, l.SessionId
    FROM UserLogins l
    JOIN Users u ON u.UserId = l.UserId
    JOIN Organizations o ON o.OrganizationId = u.OrganizationId
    WHERE l.SessionId = SessionId AND l.DateTimeLogOff IS NULL
    ORDER BY l.DateTimeLogin DESC LIMIT 1;
END //

-- Sets the password of the login of this user name, and of the employee (by id, or by that user
-- name when no id is given).
CREATE OR REPLACE PROCEDURE weldera_sp_ChangePassword(vcUserName VARCHAR(50), vcPassword VARCHAR(100),
    bigEmployeeId BIGINT)
BEGIN
    UPDATE Users u SET u.Password = vcPassword WHERE u.UserName = vcUserName;
    UPDATE Employees e SET e.Password = vcPassword
    WHERE (IFNULL(bigEmployeeId, 0) <> 0 AND e.EmployeeId = bigEmployeeId)
       OR (IFNULL(bigEmployeeId, 0) = 0 AND e.UserName = vcUserName);
END //

-- The employees to carry on that date at those shift times (not on leave), grouped by the route of
-- their locality; employees whose locality is on no route come last.
CREATE OR REPLACE PROCEDURE weldera_sp_GetRouteOptimization4(dtShiftin VARCHAR(20), dtShiftout VARCHAR(20),
    dtShiftdate DATETIME, vcTripMode VARCHAR(20), bigBranchId BIGINT)
BEGIN
    SELECT r.RouteId, r.RouteName, e.EmployeeId, CONCAT_WS(' ', e.FirstName, e.LastName) AS EmployeeName,
           e.Address, e.Latitude, e.Longitude, l.LocalityId, l.LocalityName,
           TIME_FORMAT(IF(vcTripMode = 'Drop', COALESCE(x.ShiftOutTime, s.ShiftOutTime),
               COALESCE(x.ShiftInTime, s.ShiftInTime)), '%H:%i') AS TripTime
    FROM Employees e
    LEFT JOIN Shifts s ON s.ShiftId = e.ShiftId
    LEFT JOIN ExceptionDays x ON x.EmployeeId = e.EmployeeId AND x.ExceptionDate = DATE(dtShiftdate)
    LEFT JOIN Localities l ON l.LocalityId = e.LocalityId
    LEFT JOIN Routes r ON r.RouteId = l.RouteId
    WHERE e.OrganizationId = bigBranchId AND e.Available = 1
      AND (NULLIF(dtShiftin, '') IS NULL OR COALESCE(x.ShiftInTime, s.ShiftInTime) = CAST(dtShiftin AS TIME))
      AND (NULLIF(dtShiftout, '') IS NULL OR COALESCE(x.ShiftOutTime, s.ShiftOutTime) = CAST(dtShiftout AS TIME))
      AND NOT EXISTS (SELECT 1 FROM EmployeeLeaves v WHERE v.EmployeeId = e.EmployeeId
          AND DATE(dtShiftdate) BETWEEN v.LeaveFromDate AND v.LeaveToDate)
    ORDER BY r.RouteId IS NULL, r.RouteName, l.LocalityName, e.EmployeeId;
END //

-- The branch's routes, or the one route asked for.
CREATE OR REPLACE PROCEDURE weldera_sp_GetRouteInfo(bigRouteId BIGINT, bigBranchId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT r.RouteId, r.RouteName, r.DisplayName, r.Description, r.VendorId
    FROM Routes r
    WHERE r.OrganizationId = bigBranchId AND (IFNULL(bigRouteId, 0) = 0 OR r.RouteId = bigRouteId)
    ORDER BY r.RouteName;
END //

-- Adds a route to the branch (no route id) or changes the route.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveAndUpdateRouteInfo(bigRouteId BIGINT, vcRouteName VARCHAR(100),
    vcDisplayName VARCHAR(100), vcDescription VARCHAR(500), bigVendorId BIGINT, bigBranchId BIGINT)
BEGIN
    IF IFNULL(bigRouteId, 0) = 0 THEN
        INSERT INTO Routes (OrganizationId, RouteName, DisplayName, Description, VendorId)
        VALUES (bigBranchId, vcRouteName, vcDisplayName, vcDescription, NULLIF(bigVendorId, 0));
    ELSE
        UPDATE Routes r SET r.RouteName = vcRouteName, r.DisplayName = vcDisplayName,
            r.Description = vcDescription, r.VendorId = NULLIF(bigVendorId, 0)
        WHERE r.RouteId = bigRouteId;
    END IF;
END //

-- Makes a new zone of the branch out of the localities of the comma list (moving them from their
-- former zone).
CREATE OR REPLACE PROCEDURE weldera_sp_SaveAndUpdateZoneInfo(vcLocalityIds TEXT, bigBranchId BIGINT)
BEGIN
    DECLARE nZone BIGINT;
    INSERT INTO Zones (OrganizationId, ZoneName) VALUES (bigBranchId, '');
    SET nZone = LAST_INSERT_ID();
    UPDATE Zones z SET z.ZoneName = CONCAT('Zone ', nZone) WHERE z.ZoneId = nZone;
    UPDATE Localities l SET l.ZoneId = nZone
    WHERE l.OrganizationId = bigBranchId AND FIND_IN_SET(l.LocalityId, REPLACE(vcLocalityIds, ' ', '')) > 0;
END //

-- vcMode 'Assign' gives the vendor the branch's routes of the comma list; any other mode takes
-- them from the vendor.
CREATE OR REPLACE PROCEDURE weldera_sp_AssignAndUnassignRoutes(bigVendorId BIGINT, vcRouteIDs TEXT,
    vcMode VARCHAR(20), bigBranchId BIGINT)
BEGIN
    UPDATE Routes r SET r.VendorId = IF(vcMode = 'Assign', bigVendorId, NULL)
    WHERE FIND_IN_SET(r.RouteId, REPLACE(vcRouteIDs, ' ', '')) > 0
      AND (IFNULL(bigBranchId, 0) = 0 OR r.OrganizationId = bigBranchId)
      AND (vcMode = 'Assign' OR r.VendorId = bigVendorId);
END //

-- The vendor's routes, then the branch's routes that no vendor runs.
CREATE OR REPLACE PROCEDURE weldera_sp_GetRouteAssignments(bigVendorId BIGINT, bigBranchId BIGINT)
BEGIN
    SELECT r.RouteId, r.RouteName, r.DisplayName FROM Routes r
    WHERE r.VendorId = bigVendorId AND (IFNULL(bigBranchId, 0) = 0 OR r.OrganizationId = bigBranchId)
    ORDER BY r.RouteName;
    SELECT r.RouteId, r.RouteName, r.DisplayName FROM Routes r
    WHERE r.VendorId IS NULL AND (IFNULL(bigBranchId, 0) = 0 OR r.OrganizationId = bigBranchId)
    ORDER BY r.RouteName;
END //

-- Result 0 when another route of the branch has this name, else 1.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckRouteInfo(bigRouteId BIGINT, vcRouteName VARCHAR(100), bigBranchId BIGINT)
BEGIN
    SELECT IF(EXISTS (SELECT 1 FROM Routes r WHERE r.RouteName = vcRouteName
        AND r.OrganizationId = bigBranchId AND r.RouteId <> IFNULL(bigRouteId, 0)), 0, 1) AS Result;
END //

-- The vehicles the vendor has now (active rows of VendorVehicles), then the branch's vehicles that
-- no vendor has.
CREATE OR REPLACE PROCEDURE weldera_sp_GetVehicleAssignments(bigVendorId BIGINT, bigBranchId BIGINT)
BEGIN
    SELECT v.BoxId AS VehicleId, v.VehicleDescription AS VehicleName, v.DisplayName, v.LicensePlate
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN VendorVehicles w ON w.BoxId = v.BoxId AND w.IsActive = 1 AND w.VendorId = bigVendorId
    WHERE IFNULL(bigBranchId, 0) = 0 OR f.OrganizationId = bigBranchId
    ORDER BY v.BoxId;
    SELECT v.BoxId AS VehicleId, v.VehicleDescription AS VehicleName, v.DisplayName, v.LicensePlate
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE (IFNULL(bigBranchId, 0) = 0 OR f.OrganizationId = bigBranchId)
      AND NOT EXISTS (SELECT 1 FROM VendorVehicles w WHERE w.BoxId = v.BoxId AND w.IsActive = 1)
    ORDER BY v.BoxId;
END //

-- Removes the vehicle.
CREATE OR REPLACE PROCEDURE weldera_sp_DeleteVehicle(bigVehicleId BIGINT)
BEGIN
    DELETE FROM Vehicles WHERE Vehicles.BoxId = bigVehicleId;
END //

-- vcMode 'Assign' gives the vendor those of the branch's vehicles of the comma list that no vendor
-- has; any other mode ends the vendor's hold on them (the row stays, inactive).
CREATE OR REPLACE PROCEDURE weldera_sp_AssignAndUnassignVehicles(bigVendorId BIGINT, vcVehicleIDs TEXT,
    vcMode VARCHAR(20), bigBranchId BIGINT)
BEGIN
    IF vcMode = 'Assign' THEN
        INSERT INTO VendorVehicles (VendorId, BoxId, OrganizationId, DateTimeAssigned, DateTimeCreated, IsActive)
        SELECT bigVendorId, v.BoxId, f.OrganizationId, UTC_TIMESTAMP(), UTC_TIMESTAMP(), 1
        FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
        WHERE FIND_IN_SET(v.BoxId, REPLACE(vcVehicleIDs, ' ', '')) > 0
          AND (IFNULL(bigBranchId, 0) = 0 OR f.OrganizationId = bigBranchId)
          AND NOT EXISTS (SELECT 1 FROM VendorVehicles w WHERE w.BoxId = v.BoxId AND w.IsActive = 1);
    ELSE
        UPDATE VendorVehicles w SET w.IsActive = 0, w.DateTimeDeactivated = UTC_TIMESTAMP()
        WHERE w.VendorId = bigVendorId AND w.IsActive = 1 AND FIND_IN_SET(w.BoxId, REPLACE(vcVehicleIDs, ' ', '')) > 0
          AND (IFNULL(bigBranchId, 0) = 0 OR w.OrganizationId = bigBranchId);
    END IF;
END //

DELIMITER ;
