-- Procedures called by ConfigurationFacade.DriverImportAndRoutes.cs.
DELIMITER //

-- Deletes a driver's assignment to a vehicle (bitType 1) or a vehicle's schedule (bitType 0).
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteAssignment(bigAssignmentId BIGINT, bitType BOOLEAN)
BEGIN
    IF bitType THEN
        DELETE FROM DriverAssignments WHERE AssignmentId = bigAssignmentId;
    ELSE
        DELETE FROM VehicleSchedules WHERE ScheduleId = bigAssignmentId;
    END IF;
END //

-- The rating the organisation gives each kind of message that counts against a driver; then, per
-- vehicle of the organisation (only the fleet's or the vehicle's when given), those messages and
-- their points.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetDriverRating(bigFleetID BIGINT, intBoxID BIGINT, bigVehicleID BIGINT,
    bigOrganizationID BIGINT)
BEGIN
    SELECT t.BoxMsgInTypeId AS MsgInTypeId, t.BoxMsgInTypeName AS MsgInTypeName, r.RatingId, IFNULL(r.Rating, 0) AS Rating
    FROM BoxMessageTypes t
    LEFT JOIN DriverRatings r ON r.BoxMsgInTypeId = t.BoxMsgInTypeId AND r.OrganizationId = bigOrganizationID
    WHERE t.IsViolation OR t.CanSetSeverity OR r.RatingId IS NOT NULL
    ORDER BY t.BoxMsgInTypeId;
    SELECT v.BoxId, v.VehicleDescription, f.FleetId, f.FleetName, COUNT(m.MessageInId) AS Violations,
           IFNULL(SUM(IF(m.MessageInId IS NULL, 0, r.Rating)), 0) AS RatingPoints
    FROM Vehicles v
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN DriverRatings r ON r.OrganizationId = f.OrganizationId
    LEFT JOIN BoxMessagesIn m ON m.BoxId = v.BoxId AND m.BoxMsgInTypeId = r.BoxMsgInTypeId
    WHERE f.OrganizationId = bigOrganizationID
      AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (IFNULL(intBoxID, 0) = 0 OR v.BoxId = intBoxID)
      AND (IFNULL(bigVehicleID, 0) = 0 OR v.BoxId = bigVehicleID)
    GROUP BY v.BoxId, v.VehicleDescription, f.FleetId, f.FleetName
    ORDER BY v.VehicleDescription;
END //

-- Sets the rating of a kind of message for the organisation (bigRatingId: the rating row to change;
-- none or 0: the organisation's row for that kind, added when missing).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveDriverRating(bigOrganizationID BIGINT, bigRatingId BIGINT,
    tintMsgInTypeId INT, tintRating SMALLINT)
BEGIN
    IF IFNULL(bigRatingId, 0) <> 0 THEN
        UPDATE DriverRatings r SET r.BoxMsgInTypeId = tintMsgInTypeId, r.Rating = tintRating
        WHERE r.RatingId = bigRatingId;
    ELSE
        INSERT INTO DriverRatings (OrganizationId, BoxMsgInTypeId, Rating)
        VALUES (bigOrganizationID, tintMsgInTypeId, tintRating)
        ON DUPLICATE KEY UPDATE Rating = VALUES(Rating);
    END IF;
END //

-- Deletes a vehicle of the organisation (bigVehicleId, and the devices listed in EquipId, a comma
-- list of box ids) with its sensors and outputs; with neither, the organisation itself with its
-- fleets, vehicles, users and user groups.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteOrgorVehicle(bigOrganizationId BIGINT, bigVehicleId BIGINT, EquipId VARCHAR(1000))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpBoxes AS
    SELECT v.BoxId FROM Vehicles v LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE IFNULL(f.OrganizationId, v.OrganizationId) = bigOrganizationId
      AND ((IFNULL(bigVehicleId, 0) = 0 AND IFNULL(EquipId, '') = '')
           OR v.BoxId = bigVehicleId OR FIND_IN_SET(v.BoxId, REPLACE(IFNULL(EquipId, ''), ' ', '')));
    DELETE FROM Sensors WHERE BoxId IN (SELECT BoxId FROM tmpBoxes);
    DELETE FROM Outputs WHERE BoxId IN (SELECT BoxId FROM tmpBoxes);
    DELETE FROM Vehicles WHERE BoxId IN (SELECT BoxId FROM tmpBoxes);
    IF IFNULL(bigVehicleId, 0) = 0 AND IFNULL(EquipId, '') = '' THEN
        DELETE FROM Fleets WHERE OrganizationId = bigOrganizationId;
        DELETE FROM Users WHERE OrganizationId = bigOrganizationId;
        DELETE FROM UserGroups WHERE OrganizationId = bigOrganizationId;
        DELETE FROM Organizations WHERE OrganizationId = bigOrganizationId;
    END IF;
    DROP TEMPORARY TABLE tmpBoxes;
END //

-- Deletes a driver of the organisation (bigDriverId, as ConfigurationFacade.DriverSettings.cs's DeleteDriver
-- asks) or the drivers named in vcDriverName (a comma list, before a driver import), with their
-- vehicles, assignments and notified people.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteDriverInfo(bigDriverId BIGINT, bigOrganizationID BIGINT, vcDriverName VARCHAR(8000))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpDrivers AS
    SELECT d.IButtonId FROM RFIDDrivers d
    WHERE d.OrganizationId = bigOrganizationID
      AND ((IFNULL(bigDriverId, 0) <> 0 AND d.IButtonId = bigDriverId) OR FIND_IN_SET(d.DriverName, IFNULL(vcDriverName, '')));
    DELETE FROM VehicleRFIDDrivers WHERE IButtonId IN (SELECT IButtonId FROM tmpDrivers);
    DELETE FROM DriverAssignments WHERE IButtonId IN (SELECT IButtonId FROM tmpDrivers);
    DELETE FROM Notifications WHERE OwnerType = 'Driver' AND OwnerId IN (SELECT IButtonId FROM tmpDrivers);
    DELETE FROM RFIDDrivers WHERE IButtonId IN (SELECT IButtonId FROM tmpDrivers);
    DROP TEMPORARY TABLE tmpDrivers;
END //

-- The messages the organisation's vehicles sent (messages in) and the commands sent to them
-- (messages out) in the period, filtered by fleet, vehicle, message or command type and the
-- device's SIM number (MobileNo) when given; IsMessageIn/IsMessageOut 1 asks for that side only,
-- IsEmail/IsSMS 1 keeps the vehicles with a mail address/SIM number.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationMSGDetails(dtStartDate DATETIME, dtEndDate DATETIME,
    bigOrganizationID BIGINT, bigFleetID BIGINT, bigVehicleID BIGINT, intBoxMsgInTypeId INT, intBoxCmdOutTypeID INT,
    MobileNo VARCHAR(50), bigQueryingUser BIGINT, IsMessageIn BOOLEAN, IsMessageOut BOOLEAN, IsEmail BOOLEAN, IsSMS BOOLEAN)
BEGIN
    DECLARE bIn BOOLEAN DEFAULT NOT (IFNULL(IsMessageOut, 0) = 1 AND IFNULL(IsMessageIn, 0) = 0);
    DECLARE bOut BOOLEAN DEFAULT NOT (IFNULL(IsMessageIn, 0) = 1 AND IFNULL(IsMessageOut, 0) = 0);
    CREATE OR REPLACE TEMPORARY TABLE tmpBoxes AS
    SELECT v.BoxId, v.VehicleDescription, f.FleetName, v.CommAddressValue AS MobileNo
    FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID
      AND (IFNULL(bigFleetID, 0) = 0 OR v.FleetId = bigFleetID)
      AND (IFNULL(bigVehicleID, 0) = 0 OR v.BoxId = bigVehicleID)
      AND (IFNULL(MobileNo, '') = '' OR v.CommAddressValue = MobileNo)
      AND (IFNULL(IsEmail, 0) = 0 OR IFNULL(v.Email, '') <> '')
      AND (IFNULL(IsSMS, 0) = 0 OR IFNULL(v.CommAddressValue, '') <> '');
    SELECT m.MessageInId, b.BoxId, b.VehicleDescription, b.FleetName, b.MobileNo, m.BoxMsgInTypeId, t.BoxMsgInTypeName,
           m.MessageText, m.Latitude, m.Longitude, m.DateTimeReceived
    FROM BoxMessagesIn m
    JOIN tmpBoxes b ON b.BoxId = m.BoxId
    LEFT JOIN BoxMessageTypes t ON t.BoxMsgInTypeId = m.BoxMsgInTypeId
    WHERE bIn AND m.DateTimeReceived BETWEEN dtStartDate AND dtEndDate
      AND (IFNULL(intBoxMsgInTypeId, 0) = 0 OR m.BoxMsgInTypeId = intBoxMsgInTypeId)
    ORDER BY m.DateTimeReceived DESC;
    SELECT c.MessageId, b.BoxId, b.VehicleDescription, b.FleetName, b.MobileNo, c.BoxCmdOutTypeCode AS BoxCmdOutTypeID,
           t.BoxcmdTypeDesc, c.CommandText, u.UserName, c.DateTimeSent, c.DateTimeAck, c.AckText
    FROM SentCommands c
    JOIN tmpBoxes b ON b.BoxId = c.BoxId
    LEFT JOIN CommandTypes t ON t.BoxCmdOutTypeCode = c.BoxCmdOutTypeCode
    LEFT JOIN Users u ON u.UserId = c.UserId
    WHERE bOut AND c.DateTimeSent BETWEEN dtStartDate AND dtEndDate
      AND (IFNULL(intBoxCmdOutTypeID, 0) = 0 OR c.BoxCmdOutTypeCode = intBoxCmdOutTypeID)
    ORDER BY c.DateTimeSent DESC;
    DROP TEMPORARY TABLE tmpBoxes;
END //

-- One route (every route of the organisation for none or 0), then the stops of those routes in order.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetRouteInfo(sintRouteId BIGINT, bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT r.RouteId, r.RouteName, r.Description AS RouteDesc, r.IsCircularTrip,
           (SELECT COUNT(*) FROM RouteStops s WHERE s.RouteId = r.RouteId) AS NoOfStops
    FROM Routes r
    WHERE r.OrganizationId = bigOrganizationID AND (IFNULL(sintRouteId, 0) = 0 OR r.RouteId = sintRouteId)
    ORDER BY r.RouteName;
    SELECT s.RouteId, s.StopNo AS SeqNo, s.LandmarkId, l.LandmarkName, l.Latitude, l.Longitude, s.Duration,
           s.DurationSec, s.TravelDuration, s.TravelDistance, s.Distance, s.TrafficDuration, s.HaultTime, s.BufferTime
    FROM RouteStops s
    JOIN Routes r ON r.RouteId = s.RouteId
    LEFT JOIN Landmarks l ON l.LandmarkId = s.LandmarkId
    WHERE r.OrganizationId = bigOrganizationID AND (IFNULL(sintRouteId, 0) = 0 OR r.RouteId = sintRouteId)
    ORDER BY s.RouteId, s.StopNo;
END //

-- Deletes the route (bitIsDelete 1), or adds it (no id) or changes it, with its stops: the landmark
-- ids, sequence numbers and leg times and distances are comma lists, item by item.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndEditAndDelteRouteInfo_WithDistnce(bitIsDelete BOOLEAN, sintRouteId BIGINT,
    vcRouteName VARCHAR(100), vcRouteDesc VARCHAR(500), vcLanadmaekIds VARCHAR(4000), vcSeqNos VARCHAR(4000),
    bigOrganizationID BIGINT, vcDurations VARCHAR(4000), vcTravelDuration VARCHAR(4000), vcTravelDistance VARCHAR(4000),
    vcDistance VARCHAR(4000), vcTrafficDuration VARCHAR(4000), vcDurationsec VARCHAR(4000), vcHaultTime VARCHAR(4000),
    vcBufferTime VARCHAR(4000), bitIsCircularTrip BOOLEAN)
BEGIN
    DECLARE nRoute BIGINT DEFAULT IFNULL(sintRouteId, 0);
    DECLARE i, n INT DEFAULT 0;
    IF bitIsDelete THEN
        DELETE FROM RouteStops WHERE RouteId = nRoute;
        DELETE FROM Routes WHERE RouteId = nRoute AND OrganizationId = bigOrganizationID;
    ELSE
        IF nRoute = 0 THEN
            INSERT INTO Routes (OrganizationId, RouteName, DisplayName, Description, IsCircularTrip)
            VALUES (bigOrganizationID, vcRouteName, vcRouteName, vcRouteDesc, IFNULL(bitIsCircularTrip, 0));
            SET nRoute = LAST_INSERT_ID();
        ELSE
            UPDATE Routes r SET r.RouteName = vcRouteName, r.Description = vcRouteDesc,
                   r.IsCircularTrip = IFNULL(bitIsCircularTrip, 0)
            WHERE r.RouteId = nRoute AND r.OrganizationId = bigOrganizationID;
        END IF;
        DELETE FROM RouteStops WHERE RouteId = nRoute;
        SET n = IF(IFNULL(vcLanadmaekIds, '') = '', 0,
                   LENGTH(vcLanadmaekIds) - LENGTH(REPLACE(vcLanadmaekIds, ',', '')) + 1);
        WHILE i < n DO
            SET i = i + 1;
            INSERT INTO RouteStops (RouteId, StopNo, LandmarkId, Duration, DurationSec, TravelDuration, TravelDistance,
                                    Distance, TrafficDuration, HaultTime, BufferTime)
            VALUES (nRoute,
                    IFNULL(NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcSeqNos, ''), REPEAT(',', n)), ',', i), ',', -1)), ''), i),
                    TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(vcLanadmaekIds, ',', i), ',', -1)),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcDurations, ''), REPEAT(',', n)), ',', i), ',', -1)), ''),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcDurationsec, ''), REPEAT(',', n)), ',', i), ',', -1)), ''),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcTravelDuration, ''), REPEAT(',', n)), ',', i), ',', -1)), ''),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcTravelDistance, ''), REPEAT(',', n)), ',', i), ',', -1)), ''),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcDistance, ''), REPEAT(',', n)), ',', i), ',', -1)), ''),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcTrafficDuration, ''), REPEAT(',', n)), ',', i), ',', -1)), ''),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcHaultTime, ''), REPEAT(',', n)), ',', i), ',', -1)), ''),
                    NULLIF(TRIM(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(IFNULL(vcBufferTime, ''), REPEAT(',', n)), ',', i), ',', -1)), ''));
        END WHILE;
    END IF;
END //

-- How many other routes of the organisation have that name (0: the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateRouteName(bigRouteId BIGINT, vcRouteName VARCHAR(100), bigOrganizationId BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM Routes r
    WHERE r.OrganizationId = bigOrganizationId AND r.RouteName = vcRouteName AND r.RouteId <> IFNULL(bigRouteId, 0);
END //

-- The drivers (bitIsDriverInfo 1) or vehicles (0) scheduled on a route (every route of the
-- organisation for none or 0) by schedules overlapping the period, times in local time (UTC plus
-- the hours and minutes given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetRouteDriverorVehicleInfo(sintRouteId BIGINT, dtFromDate DATETIME, dtTodate DATETIME,
    bigOrganizationID BIGINT, bitIsDriverInfo BOOLEAN, intHoursToBeAdded INT, intMinsToBeAdded INT)
BEGIN
    DECLARE nMins INT DEFAULT IFNULL(intHoursToBeAdded, 0) * 60 + IFNULL(intMinsToBeAdded, 0);
    IF bitIsDriverInfo THEN
        SELECT s.ScheduleId AS AssignmentId, r.RouteId, r.RouteName, d.IButtonId AS DriverId, d.DriverName,
               s.FromDateTime + INTERVAL nMins MINUTE AS FromDateTime, s.ToDateTime + INTERVAL nMins MINUTE AS ToDateTime
        FROM RouteSchedules s
        JOIN Routes r ON r.RouteId = s.RouteId
        JOIN RouteScheduleDrivers sd ON sd.ScheduleId = s.ScheduleId
        JOIN RFIDDrivers d ON d.IButtonId = sd.IButtonId
        WHERE r.OrganizationId = bigOrganizationID AND (IFNULL(sintRouteId, 0) = 0 OR r.RouteId = sintRouteId)
          AND s.FromDateTime + INTERVAL nMins MINUTE <= dtTodate AND s.ToDateTime + INTERVAL nMins MINUTE >= dtFromDate
        ORDER BY s.FromDateTime, d.DriverName;
    ELSE
        SELECT s.ScheduleId AS AssignmentId, r.RouteId, r.RouteName, v.BoxId AS VehicleId, v.VehicleDescription,
               s.FromDateTime + INTERVAL nMins MINUTE AS FromDateTime, s.ToDateTime + INTERVAL nMins MINUTE AS ToDateTime
        FROM RouteSchedules s
        JOIN Routes r ON r.RouteId = s.RouteId
        JOIN RouteScheduleVehicles sv ON sv.ScheduleId = s.ScheduleId
        JOIN Vehicles v ON v.BoxId = sv.BoxId
        WHERE r.OrganizationId = bigOrganizationID AND (IFNULL(sintRouteId, 0) = 0 OR r.RouteId = sintRouteId)
          AND s.FromDateTime + INTERVAL nMins MINUTE <= dtTodate AND s.ToDateTime + INTERVAL nMins MINUTE >= dtFromDate
        ORDER BY s.FromDateTime, v.VehicleDescription;
    END IF;
END //

-- Takes a driver (bitIsDriverInfo 1: bigDriverId) or the vehicles (0) off a route schedule.
CREATE OR REPLACE PROCEDURE rvlf_sp_DelteRouteDriverorVehicleInfo(bigAssignementId BIGINT, bitIsDriverInfo BOOLEAN, bigDriverId BIGINT)
BEGIN
    IF bitIsDriverInfo THEN
        DELETE FROM RouteScheduleDrivers WHERE ScheduleId = bigAssignementId AND IButtonId = bigDriverId;
    ELSE
        DELETE FROM RouteScheduleVehicles WHERE ScheduleId = bigAssignementId;
    END IF;
END //

-- Adds an employee (no id) to the creating user's organisation, or changes one; a locality given by
-- name only (no bigLocality) is added first.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAndUpdateEmployee(EmployeeId BIGINT, titleId BIGINT, firstName VARCHAR(50),
    lastName VARCHAR(50), age DATETIME, sex BOOLEAN, mobileNumber VARCHAR(30), phoneNumber VARCHAR(30),
    address VARCHAR(500), nearestLandmark BIGINT, latitude DOUBLE, longitude DOUBLE, dateOfJoin DATETIME,
    avilable BOOLEAN, divisionId BIGINT, departmentId BIGINT, shiftId BIGINT, emailId VARCHAR(100), reportTo BIGINT,
    contactName VARCHAR(100), contactName1 VARCHAR(100), contactPhoneNo VARCHAR(30), contactPhoneNo1 VARCHAR(30),
    contactRelation VARCHAR(50), contactRelation1 VARCHAR(50), contactMobileNo VARCHAR(30), contactMobileNo1 VARCHAR(30),
    displayName VARCHAR(100), userName VARCHAR(50), password VARCHAR(100), biguserGroupId BIGINT,
    cubicleNumber VARCHAR(30), extentionNumber VARCHAR(30), building VARCHAR(100), createdOn DATETIME,
    bigcreatedBy BIGINT, bigZoneId BIGINT, bigOfficeAddress BIGINT, bigLocality BIGINT, vcLocalityName VARCHAR(100),
    loclatitude DOUBLE, loclongitude DOUBLE, vcEmployeeCode VARCHAR(50))
BEGIN
    DECLARE nOrg BIGINT;
    DECLARE nLocality BIGINT DEFAULT NULLIF(bigLocality, 0);
    DECLARE dBirth DATETIME DEFAULT IF(YEAR(age) <= 1900, NULL, age);
    SELECT u.OrganizationId INTO nOrg FROM Users u WHERE u.UserId = bigcreatedBy;
    IF nLocality IS NULL AND IFNULL(vcLocalityName, '') <> '' THEN
        INSERT INTO Localities (OrganizationId, LocalityName, DisplayName, Latitude, Longitude, ZoneId)
        VALUES (nOrg, vcLocalityName, vcLocalityName, loclatitude, loclongitude, NULLIF(bigZoneId, 0));
        SET nLocality = LAST_INSERT_ID();
    END IF;
    IF IFNULL(EmployeeId, 0) = 0 THEN
        INSERT INTO Employees (OrganizationId, EmployeeCode, TitleId, FirstName, LastName, DisplayName, DateOfBirth, Sex,
            MobileNumber, PhoneNumber, Address, LandmarkId, Latitude, Longitude, LocalityId, ZoneId, OfficeLocationId,
            DateOfJoin, Available, DivisionId, DepartmentId, ShiftId, EmailId, ReportTo, ContactName, ContactName1,
            ContactPhoneNo, ContactPhoneNo1, ContactRelation, ContactRelation1, ContactMobileNo, ContactMobileNo1,
            UserName, Password, UserGroupId, CubicleNumber, ExtentionNumber, Building, CreatedOn, CreatedBy)
        VALUES (nOrg, vcEmployeeCode, NULLIF(titleId, 0), firstName, lastName, displayName, dBirth, sex,
            mobileNumber, phoneNumber, address, NULLIF(nearestLandmark, 0), latitude, longitude, nLocality,
            NULLIF(bigZoneId, 0), NULLIF(bigOfficeAddress, 0), dateOfJoin, avilable, NULLIF(divisionId, 0),
            NULLIF(departmentId, 0), NULLIF(shiftId, 0), emailId, NULLIF(reportTo, 0), contactName, contactName1,
            contactPhoneNo, contactPhoneNo1, contactRelation, contactRelation1, contactMobileNo, contactMobileNo1,
            userName, password, NULLIF(biguserGroupId, 0), cubicleNumber, extentionNumber, building, createdOn, bigcreatedBy);
    ELSE
        UPDATE Employees e SET e.EmployeeCode = vcEmployeeCode, e.TitleId = NULLIF(titleId, 0), e.FirstName = firstName,
            e.LastName = lastName, e.DisplayName = displayName, e.DateOfBirth = dBirth, e.Sex = sex,
            e.MobileNumber = mobileNumber, e.PhoneNumber = phoneNumber, e.Address = address,
            e.LandmarkId = NULLIF(nearestLandmark, 0), e.Latitude = latitude, e.Longitude = longitude,
            e.LocalityId = nLocality, e.ZoneId = NULLIF(bigZoneId, 0), e.OfficeLocationId = NULLIF(bigOfficeAddress, 0),
            e.DateOfJoin = dateOfJoin, e.Available = avilable, e.DivisionId = NULLIF(divisionId, 0),
            e.DepartmentId = NULLIF(departmentId, 0), e.ShiftId = NULLIF(shiftId, 0), e.EmailId = emailId,
            e.ReportTo = NULLIF(reportTo, 0), e.ContactName = contactName, e.ContactName1 = contactName1,
            e.ContactPhoneNo = contactPhoneNo, e.ContactPhoneNo1 = contactPhoneNo1, e.ContactRelation = contactRelation,
            e.ContactRelation1 = contactRelation1, e.ContactMobileNo = contactMobileNo, e.ContactMobileNo1 = contactMobileNo1,
            e.UserName = userName, e.Password = password, e.UserGroupId = NULLIF(biguserGroupId, 0),
            e.CubicleNumber = cubicleNumber, e.ExtentionNumber = extentionNumber, e.Building = building
        WHERE e.EmployeeId = EmployeeId;
    END IF;
END //

DELIMITER ;
