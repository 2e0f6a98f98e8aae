-- Procedures called by LandMarkFacade.cs.
DELIMITER //

-- Adds a landmark (lndId 0) or updates the one given, with the people it notifies.
CREATE OR REPLACE PROCEDURE RVLT_SP_AddLandMarks(lndId BIGINT, orgId BIGINT, LandmarkName VARCHAR(100),
    LandmarkType INT, Latitude DECIMAL(10,6), Longitude DECIMAL(10,6), Description VARCHAR(500), Radius INT,
    Email VARCHAR(1000), Timezone INT, stAddress VARCHAR(200), SMS VARCHAR(1000), Notify INT, Warning INT,
    Critical INT, CategoryId BIGINT, CreatedBy BIGINT, CreatedDateTime DATETIME, ModifiedBy BIGINT,
    ModifiedDateTime DATETIME, tblNotificaitons LONGTEXT)
BEGIN
    DECLARE id BIGINT DEFAULT NULLIF(lndId, 0);
    IF id IS NULL THEN
        INSERT INTO Landmarks (OrganizationId, LandmarkName, LandmarkType, Latitude, Longitude, Description,
            Radius, Email, SMS, TimeZoneId, StreetAddress, Notify, Warning, Critical, CategoryId, CreatedBy,
            DateTimeCreated, ModifiedBy, DateTimeModified)
        VALUES (orgId, LandmarkName, COALESCE(LandmarkType, 0), Latitude, Longitude, Description, Radius,
            Email, SMS, NULLIF(Timezone, 0), stAddress, Notify, Warning, Critical, NULLIF(CategoryId, 0),
            CreatedBy, COALESCE(CreatedDateTime, UTC_TIMESTAMP()), ModifiedBy, COALESCE(ModifiedDateTime, UTC_TIMESTAMP()));
        SET id = LAST_INSERT_ID();
    ELSE
        UPDATE Landmarks l SET l.LandmarkName = LandmarkName, l.LandmarkType = COALESCE(LandmarkType, l.LandmarkType),
            l.Latitude = Latitude, l.Longitude = Longitude, l.Description = Description, l.Radius = Radius,
            l.Email = Email, l.SMS = SMS, l.TimeZoneId = NULLIF(Timezone, 0), l.StreetAddress = stAddress,
            l.Notify = Notify, l.Warning = Warning, l.Critical = Critical,
            l.CategoryId = COALESCE(NULLIF(CategoryId, 0), l.CategoryId),
            l.ModifiedBy = COALESCE(ModifiedBy, l.ModifiedBy), l.DateTimeModified = COALESCE(ModifiedDateTime, UTC_TIMESTAMP())
        WHERE l.LandmarkId = id AND l.OrganizationId = orgId;
    END IF;
    CALL SaveNotificationList('Landmark', id, tblNotificaitons);
END //

-- How many other landmarks of the organisation have this name (0: the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateLandmarkName(bigLandmarkID BIGINT, vcLandmarkName VARCHAR(100), bigOrganizationID BIGINT)
BEGIN
    SELECT COUNT(*) AS DuplicateCount FROM Landmarks l
    WHERE l.OrganizationId = bigOrganizationID AND l.LandmarkName = vcLandmarkName
      AND (bigLandmarkID IS NULL OR l.LandmarkId <> bigLandmarkID);
END //

-- How many other landmark categories of the organisation have this name (0: the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicateLandmarkCategory(bigCategoryID BIGINT, vcCategoryName VARCHAR(100), bigOrganizationID BIGINT)
BEGIN
    SELECT COUNT(*) AS DuplicateCount FROM LandmarkCategories c
    WHERE c.OrganizationId = bigOrganizationID AND c.CategoryName = vcCategoryName
      AND (bigCategoryID IS NULL OR c.CategoryId <> bigCategoryID);
END //

-- type 1: the landmarks of the list LandmarkId, to edit; type 2: deletes them with their
-- notifications and returns how many were deleted.
CREATE OR REPLACE PROCEDURE RVLT_SP_EditorDeleteLandMarks(LandmarkId VARCHAR(1000), type INT)
BEGIN
    IF type = 2 THEN
        DELETE FROM Notifications WHERE Notifications.OwnerType = 'Landmark' AND FIND_IN_SET(Notifications.OwnerId, LandmarkId);
        DELETE FROM Landmarks WHERE FIND_IN_SET(Landmarks.LandmarkId, LandmarkId);
        SELECT ROW_COUNT() AS DeletedCount;
    ELSE
        SELECT l.LandmarkId, l.LandmarkName, l.LandmarkType, l.Latitude, l.Longitude, l.Description, l.Radius,
               l.Email, l.SMS, l.TimeZoneId, l.StreetAddress, l.Notify, l.Warning, l.Critical, l.CategoryId
        FROM Landmarks l WHERE FIND_IN_SET(l.LandmarkId, LandmarkId);
    END IF;
END //

-- The landmark categories of an organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllLandmarkCategory(OrganizationId BIGINT)
BEGIN
    SELECT c.CategoryId, c.CategoryName, c.Description, c.ImagePath
    FROM LandmarkCategories c WHERE c.OrganizationId = OrganizationId ORDER BY c.CategoryName;
END //

-- The landmarks of an organisation, of one category (0 or empty: all), with the category name.
CREATE OR REPLACE PROCEDURE RVLT_SP_GetLandMarks_New(bigOrganizationID BIGINT, bigCategoryID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT l.LandmarkId, l.LandmarkName, l.LandmarkType, l.Latitude, l.Longitude, l.Description, l.Radius,
           l.Email, l.SMS, l.StreetAddress, l.CategoryId, c.CategoryName, c.ImagePath
    FROM Landmarks l LEFT JOIN LandmarkCategories c ON c.CategoryId = l.CategoryId
    WHERE l.OrganizationId = bigOrganizationID AND (COALESCE(bigCategoryID, 0) = 0 OR l.CategoryId = bigCategoryID)
    ORDER BY l.LandmarkName;
END //

-- The user's vehicles (of one fleet, or all with fleetID 0) whose description, box and plate, and
-- whose latest position's address, contain the given texts, and that stand within the radius of
-- a landmark named like lndName.
CREATE OR REPLACE PROCEDURE RVLT_SP_SearchVehicleByCriteria(fleetID BIGINT, VehDesc VARCHAR(100),
    stAddr VARCHAR(200), BoxID VARCHAR(20), lndName VARCHAR(100), licPlate VARCHAR(20), bigQueryingUser BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.LicensePlate, p.StreetAddress, p.Latitude, p.Longitude,
           p.DateTimeGps, f.FleetId, f.FleetName
    FROM Vehicles v
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.UserId = bigQueryingUser AND u.OrganizationId = f.OrganizationId
    LEFT JOIN Positions p ON p.PositionId = (SELECT q.PositionId FROM Positions q WHERE q.BoxId = v.BoxId
                                             ORDER BY q.DateTimeGps DESC, q.PositionId DESC LIMIT 1)
    WHERE (COALESCE(fleetID, 0) = 0 OR v.FleetId = fleetID)
      AND (COALESCE(VehDesc, '') = '' OR v.VehicleDescription LIKE CONCAT('%', VehDesc, '%'))
      AND (COALESCE(stAddr, '') = '' OR p.StreetAddress LIKE CONCAT('%', stAddr, '%'))
      AND (COALESCE(BoxID, '') = '' OR CAST(v.BoxId AS CHAR) LIKE CONCAT('%', BoxID, '%'))
      AND (COALESCE(licPlate, '') = '' OR v.LicensePlate LIKE CONCAT('%', licPlate, '%'))
      AND (COALESCE(lndName, '') = '' OR EXISTS (
            SELECT 1 FROM Landmarks l
            WHERE l.OrganizationId = f.OrganizationId AND l.LandmarkName LIKE CONCAT('%', lndName, '%')
              AND ST_Distance_Sphere(POINT(l.Longitude, l.Latitude), POINT(p.Longitude, p.Latitude)) <= l.Radius))
    ORDER BY v.VehicleDescription;
END //

-- Deletes a landmark category; its landmarks are left without one. Returns how many were deleted.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteLandmarkCategory(bigLandmarkCategoryID BIGINT, bigOrganizationID BIGINT)
BEGIN
    UPDATE Landmarks l SET l.CategoryId = NULL WHERE l.CategoryId = bigLandmarkCategoryID AND l.OrganizationId = bigOrganizationID;
    DELETE FROM LandmarkCategories WHERE LandmarkCategories.CategoryId = bigLandmarkCategoryID AND LandmarkCategories.OrganizationId = bigOrganizationID;
    SELECT ROW_COUNT() AS DeletedCount;
END //

-- The landmarks of an organisation (the branch is the organisation; empty: none).
CREATE OR REPLACE PROCEDURE RVLT_SP_GetLandMarks(bigBranchId BIGINT)
BEGIN
    SELECT l.LandmarkId, l.LandmarkName, l.Latitude, l.Longitude, l.Radius, l.Description, l.StreetAddress
    FROM Landmarks l WHERE l.OrganizationId = bigBranchId ORDER BY l.LandmarkName;
END //

-- The landmark categories of an organisation, or the one bigCategoryID names.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLandmarkCategories(bigOrganizationID BIGINT, bigCategoryID BIGINT)
BEGIN
    SELECT c.CategoryId, c.CategoryName, c.Description, c.ImagePath
    FROM LandmarkCategories c
    WHERE c.OrganizationId = bigOrganizationID AND (bigCategoryID IS NULL OR c.CategoryId = bigCategoryID)
    ORDER BY c.CategoryName;
END //

-- Adds a landmark category (CategoryId 0) or updates the one given; returns its id.
CREATE OR REPLACE PROCEDURE rvlf_sp_InsertLandmarkCategory(OrganizationId BIGINT, CategoryId BIGINT,
    CategoryName VARCHAR(100), Description VARCHAR(500), ImagePath VARCHAR(200))
BEGIN
    DECLARE id BIGINT DEFAULT NULLIF(CategoryId, 0);
    IF id IS NULL THEN
        INSERT INTO LandmarkCategories (OrganizationId, CategoryName, Description, ImagePath)
        VALUES (OrganizationId, CategoryName, Description, ImagePath);
        SET id = LAST_INSERT_ID();
    ELSE
        UPDATE LandmarkCategories c SET c.CategoryName = CategoryName, c.Description = Description, c.ImagePath = ImagePath
        WHERE c.CategoryId = id AND c.OrganizationId = OrganizationId;
    END IF;
    SELECT id AS CategoryId;
END //

-- The organisation's landmarks with the distance to each from the selected vehicle's latest
-- position, nearest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLandmarksForSelectedVehicles(OrganizationId BIGINT, vehId BIGINT)
BEGIN
    SELECT l.LandmarkId, l.LandmarkName, l.Latitude, l.Longitude, l.Radius, v.BoxId, v.VehicleDescription,
           ROUND(ST_Distance_Sphere(POINT(l.Longitude, l.Latitude), POINT(p.Longitude, p.Latitude)) / 1000, 2) AS DistanceKm
    FROM Landmarks l JOIN Vehicles v ON v.BoxId = vehId
    LEFT JOIN Positions p ON p.PositionId = (SELECT q.PositionId FROM Positions q WHERE q.BoxId = v.BoxId
                                             ORDER BY q.DateTimeGps DESC, q.PositionId DESC LIMIT 1)
    WHERE l.OrganizationId = OrganizationId
    ORDER BY DistanceKm, l.LandmarkName;
END //

DELIMITER ;
