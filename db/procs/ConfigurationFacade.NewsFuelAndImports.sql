-- Procedures called by ConfigurationFacade.NewsFuelAndImports.cs.
DELIMITER //

-- How many other news items of the organisation (not bigNewsId) have this name: 0 when none.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckDuplicateNewsName(bigNewsId BIGINT, vcNewsName VARCHAR(200), bigOrganizationId BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM PopupNews n
    WHERE n.OrganizationId = bigOrganizationId AND n.Title = vcNewsName AND n.NewsId <> IFNULL(bigNewsId, 0);
END //

-- The news the organisation's users see now (its own and those for everyone, published and not expired),
-- then its tips; latest first, at most bigTopNos of each (0: all).
CREATE OR REPLACE PROCEDURE weldera_sp_GetLatestNewsAndTips(bigOrganizationId BIGINT, bigTopNos BIGINT)
BEGIN
    DECLARE nTop BIGINT DEFAULT IF(IFNULL(bigTopNos, 0) > 0, bigTopNos, 9223372036854775807);
    SELECT n.NewsId, n.Title AS NewsName, n.Description AS NewsDesc, n.NewsType AS Type, n.NavigateURL,
           IFNULL(n.PublishDate, n.DateTimeCreated) AS PublishDate, n.AuthorName, n.ImageName, n.ReleasePDF
    FROM PopupNews n
    WHERE (n.OrganizationId IS NULL OR n.OrganizationId = bigOrganizationId)
      AND IFNULL(n.PublishDate, n.DateTimeCreated) <= UTC_TIMESTAMP()
      AND (n.ExpiryDate IS NULL OR n.ExpiryDate >= UTC_TIMESTAMP())
    ORDER BY IFNULL(n.PublishDate, n.DateTimeCreated) DESC, n.NewsId DESC LIMIT nTop;
    SELECT t.TipsId, t.TipsName, t.TipsDesc, t.TipsType AS Type, t.DateTimeCreated FROM Tips t
    WHERE t.OrganizationId = bigOrganizationId ORDER BY t.DateTimeCreated DESC, t.TipsId DESC LIMIT nTop;
END //

-- The organisation's tips (only bigTipsId when given), latest first.
CREATE OR REPLACE PROCEDURE weldera_sp_GetTipsDetails(bigOrganizationId BIGINT, bigTipsId BIGINT)
BEGIN
    SELECT t.TipsId, t.TipsName, t.TipsDesc, t.TipsType AS Type, t.CreatedBy, t.DateTimeCreated FROM Tips t
    WHERE t.OrganizationId = bigOrganizationId AND (IFNULL(bigTipsId, 0) = 0 OR t.TipsId = bigTipsId)
    ORDER BY t.DateTimeCreated DESC, t.TipsId DESC;
END //

-- bitIsDelete deletes the organisation's tip bigTipsId; otherwise adds a tip (no id) or changes it.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveAndUpdateAndDeleteTips(bitIsDelete BOOLEAN, bigTipsId BIGINT,
    vcTipsName VARCHAR(200), vcTipsDesc VARCHAR(2000), vcType VARCHAR(50), bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    IF bitIsDelete THEN
        DELETE FROM Tips WHERE TipsId = bigTipsId AND OrganizationId = bigOrganizationId;
    ELSEIF IFNULL(bigTipsId, 0) = 0 THEN
        INSERT INTO Tips (OrganizationId, TipsName, TipsDesc, TipsType, CreatedBy, DateTimeCreated)
        VALUES (bigOrganizationId, vcTipsName, vcTipsDesc, vcType, NULLIF(bigUserId, 0), UTC_TIMESTAMP());
    ELSE
        UPDATE Tips t SET t.TipsName = vcTipsName, t.TipsDesc = vcTipsDesc, t.TipsType = vcType
        WHERE t.TipsId = bigTipsId AND t.OrganizationId = bigOrganizationId;
    END IF;
END //

-- How many other tips of the organisation (not bigTipsId) have this name: 0 when none.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckDuplicateTipsName(bigTipsId BIGINT, vcTipsName VARCHAR(200), bigOrganizationId BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM Tips t
    WHERE t.OrganizationId = bigOrganizationId AND t.TipsName = vcTipsName AND t.TipsId <> IFNULL(bigTipsId, 0);
END //

-- Adds a fuel entry of the vehicle (no bigFuelEntryId) or changes entry bigFuelEntryId: litres filled,
-- cost per litre (none when not sent), station and note.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveFuelEntry(bigFuelEntryId BIGINT, bigVehicleId BIGINT, dtFromDate DATETIME,
    bigFuel DECIMAL(12,2), bigFuelCost DECIMAL(12,2), vcFuelStation VARCHAR(100), vcComments VARCHAR(500), CreatedBy BIGINT)
BEGIN
    IF IFNULL(bigFuelEntryId, 0) = 0 THEN
        INSERT INTO FuelEntries (Mode, RefId, FuelQty, Price, Value, FuelStation, Comments, FuelDate, CreatedBy, DateTimeCreated)
        VALUES (1, bigVehicleId, bigFuel, bigFuelCost, bigFuel * IFNULL(bigFuelCost, 0), vcFuelStation, vcComments,
            dtFromDate, CreatedBy, UTC_TIMESTAMP());
    ELSE
        UPDATE FuelEntries fe SET fe.RefId = bigVehicleId, fe.FuelQty = bigFuel, fe.Price = bigFuelCost,
            fe.Value = bigFuel * IFNULL(bigFuelCost, 0), fe.FuelStation = vcFuelStation, fe.Comments = vcComments,
            fe.FuelDate = dtFromDate, fe.ModifiedBy = CreatedBy, fe.DateTimeModified = UTC_TIMESTAMP()
        WHERE fe.Sno = bigFuelEntryId AND fe.Mode = 1;
    END IF;
END //

-- The organisation's vehicle fuel entries, narrowed by whichever of these is given: the entry
-- bigFuelId, the vehicle, the fleet (0: any) and the period.
CREATE OR REPLACE PROCEDURE weldera_sp_GetFuelEntry(bigFuelId BIGINT, bigVehicleId BIGINT, bigFleetId BIGINT,
    bigOrganizationId BIGINT, dtFromDate DATETIME, dtToDate DATETIME, bigQueryingUser BIGINT)
BEGIN
    SELECT fe.Sno AS FuelEntryId, fe.RefId AS VehicleId, v.VehicleDescription AS VehicleName, f.FleetId, f.FleetName,
           fe.FuelDate, fe.FuelQty AS Fuel, fe.Price AS FuelCost, fe.Value AS TotalCost, fe.FuelStation, fe.Comments,
           fe.CreatedBy
    FROM FuelEntries fe
    JOIN Vehicles v ON v.BoxId = fe.RefId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE fe.Mode = 1 AND f.OrganizationId = bigOrganizationId
      AND (IFNULL(bigFuelId, 0) = 0 OR fe.Sno = bigFuelId)
      AND (IFNULL(bigVehicleId, 0) = 0 OR fe.RefId = bigVehicleId)
      AND (IFNULL(bigFleetId, 0) = 0 OR v.FleetId = bigFleetId)
      AND (dtFromDate IS NULL OR fe.FuelDate >= dtFromDate)
      AND (dtToDate IS NULL OR fe.FuelDate <= dtToDate)
    ORDER BY fe.FuelDate DESC, fe.Sno DESC;
END //

-- Deletes the vehicle fuel entry FuelId.
CREATE OR REPLACE PROCEDURE weldera_sp_DeleteManualFuelEntry(FuelId BIGINT)
BEGIN
    DELETE FROM FuelEntries WHERE Sno = FuelId AND Mode = 1;
END //

-- Adds a fuel entry for each row of the sheet (XML of rows with VehicleName, Date, FuelFilled, FuelCost,
-- FuelStation, Comments) whose vehicle the organisation has; dates as yyyy-MM-dd[THH:mm:ss] or M/d/yyyy [H:mm:ss].
CREATE OR REPLACE PROCEDURE weldera_sp_ImportFuelEntry(TableXML LONGTEXT, OrgID BIGINT, UserID BIGINT)
BEGIN
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE i INT DEFAULT 1;
    DECLARE vcDate VARCHAR(50);
    DECLARE dtFuel DATETIME;
    DECLARE nBox BIGINT;
    WHILE i <= n DO
        SET vcDate = TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Date')));
        SET dtFuel = IF(vcDate LIKE '____-__-__%', CAST(REPLACE(LEFT(vcDate, 19), 'T', ' ') AS DATETIME),
            COALESCE(STR_TO_DATE(vcDate, '%m/%d/%Y %H:%i:%s'), STR_TO_DATE(vcDate, '%m/%d/%Y')));
        SET nBox = (SELECT v.BoxId FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
                    WHERE f.OrganizationId = OrgID AND v.VehicleDescription = TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/VehicleName')))
                    ORDER BY v.BoxId LIMIT 1);
        IF nBox IS NOT NULL THEN
            CALL weldera_sp_SaveFuelEntry(NULL, nBox, dtFuel,
                CAST(NULLIF(TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/FuelFilled'))), '') AS DECIMAL(12,2)),
                CAST(NULLIF(TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/FuelCost'))), '') AS DECIMAL(12,2)),
                NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/FuelStation')), ''),
                NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Comments')), ''), UserID);
        END IF;
        SET i = i + 1;
    END WHILE;
END //

-- Adds the organisation's contacts of the sheet (XML of rows with ContactName, Designation, Email,
-- MobileNo, PhoneNo); rows without a name are skipped.
CREATE OR REPLACE PROCEDURE weldera_sp_ImportOrganizationContactDetails(TableXML LONGTEXT, OrgID BIGINT, UserID BIGINT)
BEGIN
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE i INT DEFAULT 1;
    WHILE i <= n DO
        INSERT INTO Contacts (OrganizationId, ContactName, Designation, Email, MobileNo, PhoneNo, CreatedBy, DateTimeCreated)
        SELECT OrgID, c.ContactName, NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Designation')), ''),
               NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Email')), ''),
               NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/MobileNo')), ''),
               NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/PhoneNo')), ''), UserID, UTC_TIMESTAMP()
        FROM (SELECT TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ContactName'))) AS ContactName) c
        WHERE c.ContactName <> '';
        SET i = i + 1;
    END WHILE;
END //

-- Adds the organisation's landmarks of the sheet (XML of rows with LandmarkName, Latitude, Longitude,
-- Radius, Description, StreetAddress); rows without a name are skipped.
CREATE OR REPLACE PROCEDURE weldera_sp_ImportLandmarks(TableXML LONGTEXT, OrgID BIGINT, UserID BIGINT)
BEGIN
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE i INT DEFAULT 1;
    DECLARE vcName VARCHAR(100);
    WHILE i <= n DO
        SET vcName = TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/LandmarkName')));
        IF vcName <> '' THEN
            INSERT INTO Landmarks (OrganizationId, LandmarkName, Latitude, Longitude, Radius, Description, StreetAddress,
                CreatedBy, DateTimeCreated)
            VALUES (OrgID, vcName, CAST(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Latitude')) AS DECIMAL(10,6)),
                CAST(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Longitude')) AS DECIMAL(10,6)),
                CAST(IFNULL(NULLIF(TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Radius'))), ''), '0') AS INT),
                NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Description')), ''),
                NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/StreetAddress')), ''), UserID, UTC_TIMESTAMP());
        END IF;
        SET i = i + 1;
    END WHILE;
END //

-- Adds the organisation's geozones of type GeozoneType from the sheet (XML of rows with GeozoneName,
-- Latitude, Longitude, Radius, Description): consecutive rows of one name are the points of one geozone.
CREATE OR REPLACE PROCEDURE weldera_sp_ImportGeozones(TableXML LONGTEXT, OrgID BIGINT, UserID BIGINT, GeozoneType INT)
BEGIN
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE i INT DEFAULT 1;
    DECLARE nPoint INT DEFAULT 0;
    DECLARE nZone BIGINT;
    DECLARE vcName VARCHAR(100);
    DECLARE vcLast VARCHAR(100) DEFAULT NULL;
    WHILE i <= n DO
        SET vcName = TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/GeozoneName')));
        IF vcName <> '' THEN
            IF vcLast IS NULL OR vcName <> vcLast THEN
                INSERT INTO Geozones (OrganizationId, GeozoneName, GeozoneType, Description, Radius, CreatedBy, DateTimeCreated)
                VALUES (OrgID, vcName, IFNULL(GeozoneType, 0), NULLIF(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Description')), ''),
                    CAST(NULLIF(TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Radius'))), '') AS DECIMAL(12,2)),
                    UserID, UTC_TIMESTAMP());
                SET nZone = LAST_INSERT_ID(), nPoint = 0, vcLast = vcName;
            END IF;
            SET nPoint = nPoint + 1;
            INSERT INTO GeozoneCoordinates (GeozoneNo, Number, Latitude, Longitude)
            VALUES (nZone, nPoint, CAST(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Latitude')) AS DECIMAL(10,6)),
                CAST(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/Longitude')) AS DECIMAL(10,6)));
        END IF;
        SET i = i + 1;
    END WHILE;
END //

-- Marks the messages of the comma list vcMsgInIds read, those of the user's organisation's vehicles.
CREATE OR REPLACE PROCEDURE weldera_sp_UpdateNotificationReadStatus(vcMsgInIds TEXT, UserID BIGINT)
BEGIN
    UPDATE BoxMessagesIn m
    JOIN Vehicles v ON v.BoxId = m.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN Users u ON u.OrganizationId = f.OrganizationId AND u.UserId = UserID
    SET m.IsRead = 1
    WHERE FIND_IN_SET(m.MessageInId, REPLACE(IFNULL(vcMsgInIds, ''), ' ', '')) > 0;
END //

-- Adds a start time for each row of the sheet (XML of rows with ModelName, FromTime as HH:mm, GraceTime in
-- minutes) whose app model the organisation has.
CREATE OR REPLACE PROCEDURE weldera_sp_ImportModelSchedule(TableXML LONGTEXT, OrgID BIGINT, UserID BIGINT)
BEGIN
    DECLARE n INT DEFAULT IFNULL(ExtractValue(TableXML, 'count(/*/*)'), 0);
    DECLARE i INT DEFAULT 1;
    WHILE i <= n DO
        INSERT INTO ModelSchedules (ModelId, FromTime, GraceTime, CreatedBy, DateTimeCreated)
        SELECT m.ModelId, CAST(TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/FromTime'))) AS TIME),
               CAST(IFNULL(NULLIF(TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/GraceTime'))), ''), '0') AS INT),
               UserID, UTC_TIMESTAMP()
        FROM AppModels m
        WHERE m.OrganizationId = OrgID AND m.ModelName = TRIM(ExtractValue(TableXML, CONCAT('/*/*[', i, ']/ModelName')))
        LIMIT 1;
        SET i = i + 1;
    END WHILE;
END //

-- Adds a firmware of a device hardware type (with its child firmware and that one's priority).
CREATE OR REPLACE PROCEDURE weldera_sp_SaveFirmware(bigBoxHwTypeId BIGINT, bigFwTypeId BIGINT, vcFwName VARCHAR(100),
    vcFwLocalPath VARCHAR(500), vcFwOAPPath VARCHAR(500), intMaxGeozones INT, intOAPPort INT, intFirmwareCategoryId INT,
    bigChid BIGINT, tiChPrity TINYINT)
BEGIN
    INSERT INTO Firmwares (BoxHwTypeId, FwTypeId, FwName, FwLocalPath, FwOAPPath, MaxGeozones, OAPPort,
        FirmwareCategoryId, ChildId, ChildPriority)
    VALUES (bigBoxHwTypeId, bigFwTypeId, vcFwName, vcFwLocalPath, vcFwOAPPath, intMaxGeozones, intOAPPort,
        intFirmwareCategoryId, NULLIF(bigChid, 0), tiChPrity);
END //

-- Renames the car make CarId (or MakeId), or adds one when neither is given.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveCarMakeSettings(CarId INT, MakeId INT, CarMakeName VARCHAR(100))
BEGIN
    DECLARE nMake INT DEFAULT COALESCE(NULLIF(CarId, 0), NULLIF(MakeId, 0));
    IF nMake IS NULL THEN
        INSERT INTO VehicleMakes (MakeName) VALUES (CarMakeName);
    ELSE
        UPDATE VehicleMakes m SET m.MakeName = CarMakeName WHERE m.MakeId = nMake;
    END IF;
END //

-- Changes the car model CarId (or ModelId): its name, make and vehicle type (bigVehicleId); or adds one
-- when neither is given.
CREATE OR REPLACE PROCEDURE weldera_sp_SaveCarModelSettings(CarId INT, ModelId INT, CarModelName VARCHAR(100), MakeId INT,
    bigVehicleId BIGINT)
BEGIN
    DECLARE nModel INT DEFAULT COALESCE(NULLIF(CarId, 0), NULLIF(ModelId, 0));
    IF nModel IS NULL THEN
        INSERT INTO VehicleModels (MakeId, ModelName, VehicleTypeId) VALUES (MakeId, CarModelName, NULLIF(bigVehicleId, 0));
    ELSE
        UPDATE VehicleModels m SET m.ModelName = CarModelName, m.MakeId = MakeId, m.VehicleTypeId = NULLIF(bigVehicleId, 0)
        WHERE m.ModelId = nModel;
    END IF;
END //

-- CarID is a make when IsDeleteMake, else a model. bitOpeation deletes it (a make with its models);
-- otherwise gives the makes, then the models with their make (only CarID's when given, only of vehicle
-- type VehicleTypeId when given).
CREATE OR REPLACE PROCEDURE weldera_sp_GetCarMakeandModel(CarID BIGINT, IsDeleteMake BOOLEAN, bitOpeation BOOLEAN,
    VehicleTypeId BIGINT)
BEGIN
    DECLARE nId BIGINT DEFAULT IFNULL(CarID, 0);
    IF bitOpeation THEN
        IF IsDeleteMake THEN
            DELETE FROM VehicleModels WHERE VehicleModels.MakeId = nId;
            DELETE FROM VehicleMakes WHERE VehicleMakes.MakeId = nId;
        ELSE
            DELETE FROM VehicleModels WHERE VehicleModels.ModelId = nId;
        END IF;
    ELSE
        SELECT k.MakeId, k.MakeName FROM VehicleMakes k
        WHERE nId = 0 OR k.MakeId = IF(IsDeleteMake, nId, (SELECT m.MakeId FROM VehicleModels m WHERE m.ModelId = nId))
        ORDER BY k.MakeName;
        SELECT m.ModelId, m.ModelName, m.MakeId, k.MakeName, m.VehicleTypeId, t.VehicleTypeName
        FROM VehicleModels m JOIN VehicleMakes k ON k.MakeId = m.MakeId
        LEFT JOIN VehicleTypes t ON t.VehicleTypeId = m.VehicleTypeId
        WHERE (nId = 0 OR IF(IsDeleteMake, m.MakeId, m.ModelId) = nId)
          AND (IFNULL(VehicleTypeId, 0) = 0 OR m.VehicleTypeId = VehicleTypeId)
        ORDER BY k.MakeName, m.ModelName;
    END IF;
END //

-- Result: how many other car makes (not CarId) have the name CarName; 0 when none.
CREATE OR REPLACE PROCEDURE weldera_sp_CheckCarMakeInfo(CarId BIGINT, CarName VARCHAR(100))
BEGIN
    SELECT COUNT(*) AS Result FROM VehicleMakes k WHERE k.MakeName = CarName AND k.MakeId <> IFNULL(CarId, 0);
END //

-- The organisation's iButton keys, by IntFlag: 1 adds key BigIntIbuttonId (0: the next free id), 2 changes
-- it, both then give it back; 3 gives it; 4 deletes it; 5 gives every key of type intKeyType (0: any type);
-- 6 gives Result, how many other keys have this key code or name.
CREATE OR REPLACE PROCEDURE weldera_sp_InsertUpdateSelectIbuttonSettings(BigIntIbuttonId BIGINT, vcIButtonKey VARCHAR(50),
    vcIButtonName VARCHAR(100), vcOrgId BIGINT, IntFlag INT, intKeyType INT, drvName VARCHAR(100))
BEGIN
    DECLARE nId BIGINT DEFAULT IFNULL(BigIntIbuttonId, 0);
    IF IntFlag = 1 THEN
        IF nId = 0 THEN
            SET nId = (SELECT IFNULL(MAX(IButtonId), 0) + 1 FROM RFIDDrivers);
        END IF;
        INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName, IButtonKey, IButtonName, KeyType)
        VALUES (nId, vcOrgId, IFNULL(drvName, ''), vcIButtonKey, vcIButtonName, IFNULL(NULLIF(intKeyType, 0), 1));
    ELSEIF IntFlag = 2 THEN
        UPDATE RFIDDrivers d SET d.IButtonKey = vcIButtonKey, d.IButtonName = vcIButtonName,
            d.DriverName = IFNULL(drvName, ''), d.KeyType = IFNULL(NULLIF(intKeyType, 0), d.KeyType)
        WHERE d.IButtonId = nId AND d.OrganizationId = vcOrgId;
    ELSEIF IntFlag = 4 THEN
        DELETE FROM VehicleRFIDDrivers WHERE IButtonId = nId;
        DELETE FROM RFIDDrivers WHERE IButtonId = nId;
    END IF;
    IF IntFlag IN (1, 2, 3) THEN
        SELECT d.IButtonId, d.IButtonKey, d.IButtonName, d.DriverName, d.KeyType, d.OrganizationId
        FROM RFIDDrivers d WHERE d.IButtonId = nId;
    ELSEIF IntFlag = 5 THEN
        SELECT d.IButtonId, d.IButtonKey, d.IButtonName, d.DriverName, d.KeyType FROM RFIDDrivers d
        WHERE d.OrganizationId = vcOrgId AND (IFNULL(intKeyType, 0) = 0 OR d.KeyType = intKeyType)
        ORDER BY d.IButtonName, d.IButtonId;
    ELSEIF IntFlag = 6 THEN
        SELECT COUNT(*) AS Result FROM RFIDDrivers d
        WHERE d.IButtonId <> nId AND (d.IButtonKey = vcIButtonKey OR (d.OrganizationId = vcOrgId AND d.IButtonName = vcIButtonName));
    END IF;
END //

-- The organisation's keys of type intKeyType (0: any) that are on a vehicle (IntFlag 1, with the vehicles)
-- or on none (other flags).
CREATE OR REPLACE PROCEDURE weldera_sp_AssignKeys(vcOrgId BIGINT, IntFlag INT, intKeyType INT)
BEGIN
    SELECT d.IButtonId, d.IButtonKey, d.IButtonName, d.DriverName, d.KeyType,
           (SELECT GROUP_CONCAT(v.VehicleDescription ORDER BY v.VehicleDescription SEPARATOR ', ')
            FROM VehicleRFIDDrivers a JOIN Vehicles v ON v.BoxId = a.BoxId WHERE a.IButtonId = d.IButtonId) AS Vehicles
    FROM RFIDDrivers d
    WHERE d.OrganizationId = vcOrgId AND (IFNULL(intKeyType, 0) = 0 OR d.KeyType = intKeyType)
      AND EXISTS (SELECT 1 FROM VehicleRFIDDrivers a WHERE a.IButtonId = d.IButtonId) = (IntFlag = 1)
    ORDER BY d.IButtonName, d.IButtonId;
END //

DELIMITER ;
