-- Procedures called by GeozoneFacade.cs.
DELIMITER //

-- Shared by the geozone, landmark and report-schedule saves: replaces the people told about one
-- owner by the rows of a DataTable.WriteXml list (<Notification><UserId/><Email/><MobileNo/>).
CREATE OR REPLACE PROCEDURE SaveNotificationList(OwnerType VARCHAR(20), OwnerId BIGINT, ListXml LONGTEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT CAST(ExtractValue(COALESCE(ListXml, ''), 'count(//Notification)') AS INT);
    DELETE FROM Notifications WHERE Notifications.OwnerType = OwnerType AND Notifications.OwnerId = OwnerId;
    WHILE i <= n DO
        INSERT INTO Notifications (OwnerType, OwnerId, UserId, Email, MobileNo)
        VALUES (OwnerType, OwnerId,
                NULLIF(ExtractValue(ListXml, '//Notification[$i]/UserId'), ''),
                NULLIF(ExtractValue(ListXml, '//Notification[$i]/Email'), ''),
                NULLIF(ExtractValue(ListXml, '//Notification[$i]/MobileNo'), ''));
        SET i = i + 1;
    END WHILE;
END //

-- The geozones of an organisation with their category, severity and number of corners; then
-- every corner of them.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetAllGeozones_New(OrgID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT g.GeozoneNo, g.GeozoneNo AS GeozoneId, g.GeozoneName, g.Description, g.GeozoneType,
           g.Direction, g.SeverityId, l.AlarmLevelName, g.CategoryId, c.CategoryName, g.Email,
           g.SMS AS SMSUserNameList, g.TimeZoneId, g.Radius, g.LandmarkId,
           (SELECT COUNT(*) FROM GeozoneCoordinates k WHERE k.GeozoneNo = g.GeozoneNo) AS NoOfPoints
    FROM Geozones g
    LEFT JOIN AlarmLevels l ON l.AlarmLevelId = g.SeverityId
    LEFT JOIN GeozoneCategories c ON c.CategoryId = g.CategoryId
    WHERE g.OrganizationId = OrgID
    ORDER BY g.GeozoneName;
    SELECT k.GeozoneNo, k.Number, k.Latitude, k.Longitude
    FROM GeozoneCoordinates k JOIN Geozones g ON g.GeozoneNo = k.GeozoneNo
    WHERE g.OrganizationId = OrgID
    ORDER BY k.GeozoneNo, k.Number;
END //

-- Every time zone, for the list that Type names (all lists show the same zones).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllTimeZones(Type VARCHAR(50), bigQueryingUser BIGINT)
BEGIN
    SELECT t.TimeZoneId, t.TimeZoneName, t.UtcOffsetMinutes FROM TimeZones t ORDER BY t.UtcOffsetMinutes, t.TimeZoneName;
END //

-- The severities a geozone can raise.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSeverities_New(bigUserID BIGINT)
BEGIN
    SELECT l.AlarmLevelId AS AlarmLevelID, l.AlarmLevelName FROM AlarmLevels l ORDER BY l.AlarmLevelId;
END //

-- The severities the alarm page filters by.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSeverities_Alarm(bigUserID BIGINT)
BEGIN
    SELECT l.AlarmLevelId AS AlarmLevelID, l.AlarmLevelName FROM AlarmLevels l ORDER BY l.AlarmLevelId;
END //

-- Adds a geozone (geozoneNo and GeozoneId 0) or updates the one they name; saves who is notified
-- and assigns it to the vehicles (BoxId) of the geozone set. Returns its number.
CREATE OR REPLACE PROCEDURE rvlt_sp_Addgeozone(
    geozoneNo BIGINT, orgId BIGINT, GeozoneId BIGINT, GeozoneName VARCHAR(100), GeozoneType INT,
    dir INT, Severity INT, `desc` VARCHAR(500), Email VARCHAR(1000), dayLight INT, notify INT,
    warning INT, critical INT, autoAdjust INT, Timezone INT, SMS VARCHAR(1000),
    tblNotificaitonList LONGTEXT, categoryId BIGINT, bigUserId BIGINT, LandmarkID BIGINT,
    Radius VARCHAR(20), tblGeozoneSet LONGTEXT)
BEGIN
    DECLARE no BIGINT DEFAULT COALESCE(NULLIF(geozoneNo, 0), NULLIF(GeozoneId, 0));
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT CAST(ExtractValue(COALESCE(tblGeozoneSet, ''), 'count(//GeozoneSetTable)') AS INT);
    IF no IS NULL THEN
        INSERT INTO Geozones (OrganizationId, GeozoneName, GeozoneType, Direction, SeverityId, Description,
            Email, SMS, DayLight, Notify, Warning, Critical, AutoAdjust, TimeZoneId, CategoryId, LandmarkId,
            Radius, CreatedBy, DateTimeCreated)
        VALUES (orgId, GeozoneName, GeozoneType, dir, NULLIF(Severity, 0), `desc`, Email, SMS, dayLight,
            notify, warning, critical, autoAdjust, NULLIF(Timezone, 0), NULLIF(categoryId, 0),
            NULLIF(LandmarkID, 0), NULLIF(Radius, ''), NULLIF(bigUserId, 0), UTC_TIMESTAMP());
        SET no = LAST_INSERT_ID();
    ELSE
        UPDATE Geozones g SET g.GeozoneName = GeozoneName, g.GeozoneType = GeozoneType, g.Direction = dir,
            g.SeverityId = NULLIF(Severity, 0), g.Description = `desc`, g.Email = Email, g.SMS = SMS,
            g.DayLight = dayLight, g.Notify = notify, g.Warning = warning, g.Critical = critical,
            g.AutoAdjust = autoAdjust, g.TimeZoneId = NULLIF(Timezone, 0), g.CategoryId = NULLIF(categoryId, 0),
            g.LandmarkId = NULLIF(LandmarkID, 0), g.Radius = NULLIF(Radius, '')
        WHERE g.GeozoneNo = no AND g.OrganizationId = orgId;
    END IF;
    CALL SaveNotificationList('Geozone', no, tblNotificaitonList);
    WHILE i <= n DO
        INSERT IGNORE INTO GeozoneVehicles (BoxId, GeozoneNo)
        SELECT v.BoxId, no FROM Vehicles v
        WHERE v.BoxId = CAST(ExtractValue(tblGeozoneSet, '//GeozoneSetTable[$i]/BoxId') AS INT);
        SET i = i + 1;
    END WHILE;
    SELECT g.GeozoneNo, g.GeozoneName FROM Geozones g WHERE g.GeozoneNo = no;
END //

-- Stores corner "number" of a geozone when a position is given; returns the geozone (by number,
-- or by name when the number is 0) with its count of corners.
CREATE OR REPLACE PROCEDURE RVLT_SP_AddGeozone_coordinates(
    geozoneNo BIGINT, geoName VARCHAR(100), geodesc VARCHAR(500), number INT,
    latitude VARCHAR(20), longitude VARCHAR(20))
BEGIN
    IF geozoneNo > 0 AND latitude <> '' AND longitude <> '' THEN
        DELETE FROM GeozoneCoordinates WHERE GeozoneCoordinates.GeozoneNo = geozoneNo AND GeozoneCoordinates.Number = number;
        INSERT INTO GeozoneCoordinates (GeozoneNo, Number, Latitude, Longitude) VALUES (geozoneNo, number, latitude, longitude);
    END IF;
    SELECT g.GeozoneNo, g.GeozoneName, g.Description,
           (SELECT COUNT(*) FROM GeozoneCoordinates k WHERE k.GeozoneNo = g.GeozoneNo) AS NoOfPoints
    FROM Geozones g
    WHERE g.GeozoneNo = geozoneNo OR (COALESCE(geozoneNo, 0) = 0 AND g.GeozoneName = geoName);
END //

-- editType 1: the geozones of the list geozoneId, then their corners (viewType 1: the corners
-- only, for the map). editType 2: deletes them with their corners, assignments and notifications,
-- and returns how many were deleted.
CREATE OR REPLACE PROCEDURE RVLT_SP_EditorDeleteGeozones(geozoneId VARCHAR(1000), editType INT, viewType INT)
BEGIN
    IF editType = 2 THEN
        DELETE FROM GeozoneCoordinates WHERE FIND_IN_SET(GeozoneCoordinates.GeozoneNo, geozoneId);
        DELETE FROM GeozoneVehicles WHERE FIND_IN_SET(GeozoneVehicles.GeozoneNo, geozoneId);
        DELETE FROM GeozoneDelayNotifications WHERE FIND_IN_SET(GeozoneDelayNotifications.GeozoneNo, geozoneId);
        DELETE FROM Notifications WHERE Notifications.OwnerType = 'Geozone' AND FIND_IN_SET(Notifications.OwnerId, geozoneId);
        DELETE FROM Geozones WHERE FIND_IN_SET(Geozones.GeozoneNo, geozoneId);
        SELECT ROW_COUNT() AS DeletedCount;
    ELSE
        IF viewType <> 1 THEN
            SELECT g.GeozoneNo, g.GeozoneName, g.Description, g.GeozoneType, g.Direction, g.SeverityId,
                   g.Email, g.SMS, g.DayLight, g.Notify, g.Warning, g.Critical, g.AutoAdjust,
                   g.TimeZoneId, g.CategoryId, g.LandmarkId, g.Radius
            FROM Geozones g WHERE FIND_IN_SET(g.GeozoneNo, geozoneId);
        END IF;
        SELECT k.GeozoneNo, k.Number, k.Latitude, k.Longitude
        FROM GeozoneCoordinates k WHERE FIND_IN_SET(k.GeozoneNo, geozoneId)
        ORDER BY k.GeozoneNo, k.Number;
    END IF;
END //

-- The geozone categories of an organisation (all of them when none is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllCategory(OrganizationId BIGINT)
BEGIN
    SELECT c.CategoryId, c.CategoryName, c.CategoryDescription, c.OrganizationId
    FROM GeozoneCategories c
    WHERE OrganizationId IS NULL OR c.OrganizationId = OrganizationId
    ORDER BY c.CategoryName;
END //

-- Adds a category (CategoryId 0) or renames the one given; returns its id.
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertCategory(CategoryId BIGINT, CategoryName VARCHAR(100),
    CategoryDescription VARCHAR(500), organizationId BIGINT)
BEGIN
    DECLARE id BIGINT DEFAULT NULLIF(CategoryId, 0);
    IF id IS NULL THEN
        INSERT INTO GeozoneCategories (OrganizationId, CategoryName, CategoryDescription)
        VALUES (organizationId, CategoryName, CategoryDescription);
        SET id = LAST_INSERT_ID();
    ELSE
        UPDATE GeozoneCategories c SET c.CategoryName = CategoryName, c.CategoryDescription = CategoryDescription
        WHERE c.CategoryId = id AND c.OrganizationId = organizationId;
    END IF;
    SELECT id AS CategoryId;
END //

-- How many other geozones of the organisation have this name (0: the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateGeoName(bigGeozoneNo BIGINT, vcGeozoneName VARCHAR(100), bigOrganizationID BIGINT)
BEGIN
    SELECT COUNT(*) AS DuplicateCount FROM Geozones g
    WHERE g.OrganizationId = bigOrganizationID AND g.GeozoneName = vcGeozoneName
      AND (bigGeozoneNo IS NULL OR g.GeozoneNo <> bigGeozoneNo);
END //

-- How many other categories of the organisation have this name (0: the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateGeoZoneCategory(CategoryID BIGINT, CategoryName VARCHAR(100), organizationId BIGINT)
BEGIN
    SELECT COUNT(*) AS DuplicateCount FROM GeozoneCategories c
    WHERE c.OrganizationId = organizationId AND c.CategoryName = CategoryName
      AND c.CategoryId <> COALESCE(CategoryID, 0);
END //

-- Deletes a category; its geozones are left without one. Returns how many were deleted.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteCategory(CategoryId BIGINT, OrganizationId BIGINT)
BEGIN
    UPDATE Geozones g SET g.CategoryId = NULL WHERE g.CategoryId = CategoryId AND g.OrganizationId = OrganizationId;
    DELETE FROM GeozoneCategories WHERE GeozoneCategories.CategoryId = CategoryId AND GeozoneCategories.OrganizationId = OrganizationId;
    SELECT ROW_COUNT() AS DeletedCount;
END //

-- How many geozones the vehicle may hold and how many it holds.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMaxGeozoneAssignment(bigBoxId BIGINT)
BEGIN
    SELECT v.MaxGeozones, (SELECT COUNT(*) FROM GeozoneVehicles a WHERE a.BoxId = v.BoxId) AS AssignedGeozones
    FROM Vehicles v WHERE v.BoxId = bigBoxId;
END //

-- The organisation's geozones assigned to the vehicle (bitIsAssigned 1, with their settings), or
-- not assigned to it (0).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleGeozones(intBoxID BIGINT, bigOrganizationID BIGINT, bitIsAssigned BOOLEAN, bigQueryingUser BIGINT)
BEGIN
    SELECT g.GeozoneNo, g.GeozoneName, g.Description, g.Direction, l.AlarmLevelName, c.CategoryName,
           g.Email, g.SMS AS SMSUserNameList, a.IsRestricted, a.FromDate, a.ToDate, a.FromTime, a.ToTime,
           a.FromTime1, a.ToTime1, a.RecurrenceDays
    FROM Geozones g
    LEFT JOIN GeozoneVehicles a ON a.GeozoneNo = g.GeozoneNo AND a.BoxId = intBoxID
    LEFT JOIN AlarmLevels l ON l.AlarmLevelId = g.SeverityId
    LEFT JOIN GeozoneCategories c ON c.CategoryId = g.CategoryId
    WHERE g.OrganizationId = bigOrganizationID
      AND (a.BoxId IS NOT NULL) = (bitIsAssigned = 1)
    ORDER BY g.GeozoneName;
END //

-- IsAssign 1 assigns the geozones of the list GeozoneId to the vehicles of the list BoxId for the
-- dates, times and days given; IsAssign 0 unassigns them.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveTimeBasedGeozone(BoxId VARCHAR(1000), GeozoneId VARCHAR(1000),
    FromDate DATE, Todate DATE, FromTime TIME, ToTime TIME, FromTime1 TIME, ToTime1 TIME,
    RecurrenceDays VARCHAR(50), IsFromGeozoneVehicle INT, IsAssign INT, IsGeozoneVehicle INT)
BEGIN
    DELETE FROM GeozoneVehicles
    WHERE FIND_IN_SET(GeozoneVehicles.BoxId, BoxId) AND FIND_IN_SET(GeozoneVehicles.GeozoneNo, GeozoneId);
    IF IsAssign = 1 THEN
        INSERT INTO GeozoneVehicles (BoxId, GeozoneNo, FromDate, ToDate, FromTime, ToTime, FromTime1, ToTime1, RecurrenceDays)
        SELECT v.BoxId, g.GeozoneNo, FromDate, Todate, FromTime, ToTime, FromTime1, ToTime1, RecurrenceDays
        FROM Vehicles v JOIN Geozones g
        WHERE FIND_IN_SET(v.BoxId, BoxId) AND FIND_IN_SET(g.GeozoneNo, GeozoneId);
    END IF;
END //

-- isAssign 1 assigns the geozone to the vehicle as restricted or not; isAssign 0 unassigns it.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveGeozoneRestricted(bigBoxId BIGINT, geozoneId BIGINT, isRestricted BOOLEAN, isAssign BOOLEAN)
BEGIN
    IF isAssign THEN
        INSERT IGNORE INTO GeozoneVehicles (BoxId, GeozoneNo) VALUES (bigBoxId, geozoneId);
        UPDATE GeozoneVehicles a SET a.IsRestricted = isRestricted WHERE a.BoxId = bigBoxId AND a.GeozoneNo = geozoneId;
    ELSE
        DELETE FROM GeozoneVehicles WHERE GeozoneVehicles.BoxId = bigBoxId AND GeozoneVehicles.GeozoneNo = geozoneId;
    END IF;
END //

-- IsAssign 1 replaces the trip times (up to three, each with its grace minutes) by which the
-- vehicles of the list BoxId are due at the geozones of the list GeozoneId; IsAssign 0 removes them.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveDelayNotification(BoxId VARCHAR(1000), GeozoneId VARCHAR(1000),
    Trip1Time TIME, Trip1GraceTime INT, Trip2Time TIME, Trip2GraceTime INT, Trip3Time TIME, Trip3GraceTime INT,
    RecurrenceDays VARCHAR(50), IsFromGeozoneVehicle INT, IsAssign INT, IsGeozoneVehicle INT,
    bigQueryingUser BIGINT, IsUnAuthorizedGeozone INT)
BEGIN
    DELETE FROM GeozoneDelayNotifications
    WHERE FIND_IN_SET(GeozoneDelayNotifications.BoxId, BoxId) AND FIND_IN_SET(GeozoneDelayNotifications.GeozoneNo, GeozoneId);
    IF IsAssign = 1 THEN
        INSERT INTO GeozoneDelayNotifications (BoxId, GeozoneNo, TripNo, TripTime, GraceTime, RecurrenceDays, IsUnauthorizedGeozone, CreatedBy)
        SELECT v.BoxId, g.GeozoneNo, t.TripNo, t.TripTime, COALESCE(t.GraceTime, 0), RecurrenceDays,
               COALESCE(IsUnAuthorizedGeozone, 0), bigQueryingUser
        FROM Vehicles v JOIN Geozones g
        JOIN (SELECT 1 AS TripNo, Trip1Time AS TripTime, Trip1GraceTime AS GraceTime
              UNION ALL SELECT 2, Trip2Time, Trip2GraceTime UNION ALL SELECT 3, Trip3Time, Trip3GraceTime) t
        WHERE FIND_IN_SET(v.BoxId, BoxId) AND FIND_IN_SET(g.GeozoneNo, GeozoneId) AND t.TripTime IS NOT NULL;
    END IF;
END //

-- The trips whose time and grace have passed today (UTC) with no delay mail sent today, on the
-- days they recur (DAYOFWEEK numbers, 1 = Sunday), with the vehicle, the geozone and its e-mail.
CREATE OR REPLACE PROCEDURE rvlf_sp_DelayNotificationForGeozone()
BEGIN
    SELECT d.BoxId, v.VehicleDescription, d.GeozoneNo, g.GeozoneName, d.TripNo, d.TripTime, d.GraceTime,
           g.Email, d.IsUnauthorizedGeozone
    FROM GeozoneDelayNotifications d
    JOIN Vehicles v ON v.BoxId = d.BoxId
    JOIN Geozones g ON g.GeozoneNo = d.GeozoneNo
    WHERE ADDTIME(UTC_DATE(), d.TripTime) + INTERVAL d.GraceTime MINUTE <= UTC_TIMESTAMP()
      AND (d.DateTimeMailSent IS NULL OR d.DateTimeMailSent < UTC_DATE())
      AND (d.RecurrenceDays IS NULL OR d.RecurrenceDays = '' OR FIND_IN_SET(DAYOFWEEK(UTC_DATE()), d.RecurrenceDays))
    ORDER BY d.BoxId, d.GeozoneNo, d.TripNo;
END //

-- Records that the delay mail of a trip went out.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdatemailStatusDelayNotify(Boxid BIGINT, GeozoneId BIGINT, TripNo INT)
BEGIN
    UPDATE GeozoneDelayNotifications d SET d.DateTimeMailSent = UTC_TIMESTAMP()
    WHERE d.BoxId = Boxid AND d.GeozoneNo = GeozoneId AND d.TripNo = TripNo;
END //

-- The organisation's RFID drivers assigned to the vehicle (bitIsAssigned 1, each row with the
-- number assigned), or not assigned to it (0).
CREATE OR REPLACE PROCEDURE rvlf_sp_RFIDAssignment(intBoxID BIGINT, bigOrganizationID BIGINT, bitIsAssigned BOOLEAN, bigQueryingUser BIGINT)
BEGIN
    SELECT r.IButtonId, r.IButtonKey, r.DriverName,
           (SELECT COUNT(*) FROM VehicleRFIDDrivers x WHERE x.BoxId = intBoxID) AS NoOfRFID
    FROM RFIDDrivers r
    LEFT JOIN VehicleRFIDDrivers a ON a.IButtonId = r.IButtonId AND a.BoxId = intBoxID
    WHERE r.OrganizationId = bigOrganizationID AND (a.BoxId IS NOT NULL) = (bitIsAssigned = 1)
    ORDER BY r.IButtonId;
END //

DELIMITER ;
