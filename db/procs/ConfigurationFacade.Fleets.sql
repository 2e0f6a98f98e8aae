-- Procedures called by ConfigurationFacade.Fleets.cs.
DELIMITER //

-- Removes the alert recipients of one fleet and turns its alert levels off.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteFleetNotification(FleetID BIGINT)
BEGIN
    DELETE FROM Notifications WHERE Notifications.OwnerType = 'Fleet' AND Notifications.OwnerId = FleetID;
    UPDATE Fleets f SET f.IsNotify = 0, f.IsWarning = 0, f.IsCritical = 0 WHERE f.FleetId = FleetID;
END //

-- Sets a fleet's alert recipients (the e-mail list and SMS number) and alert levels.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateEmailNotification(FleetID BIGINT, Email VARCHAR(200), SMS VARCHAR(50),
    Notify BOOLEAN, Warning BOOLEAN, Critical BOOLEAN)
BEGIN
    UPDATE Fleets f SET f.IsNotify = IFNULL(Notify, 0), f.IsWarning = IFNULL(Warning, 0), f.IsCritical = IFNULL(Critical, 0)
    WHERE f.FleetId = FleetID;
    DELETE FROM Notifications WHERE Notifications.OwnerType = 'Fleet' AND Notifications.OwnerId = FleetID;
    INSERT INTO Notifications (OwnerType, OwnerId, Email, MobileNo) VALUES ('Fleet', FleetID, Email, SMS);
END //

-- The alert recipients of fleets and vehicles with their alert levels: the one with this id, or
-- all of them for 0 or none.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetNotifications(NotificationId BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpNotifications (NotificationId BIGINT, OwnerType VARCHAR(20), FleetID BIGINT,
        FleetName VARCHAR(100), BoxId BIGINT, Email VARCHAR(200), SMS VARCHAR(50), Notify BOOLEAN, Warning BOOLEAN,
        Critical BOOLEAN);
    INSERT INTO tmpNotifications
    SELECT n.NotificationId, n.OwnerType, f.FleetId, f.FleetName, NULL, n.Email, n.MobileNo, f.IsNotify, f.IsWarning,
           f.IsCritical
    FROM Notifications n JOIN Fleets f ON f.FleetId = n.OwnerId WHERE n.OwnerType = 'Fleet'
    UNION ALL
    SELECT n.NotificationId, n.OwnerType, v.FleetId, NULL, v.BoxId, n.Email, n.MobileNo, v.IsNotify, v.IsWarning,
           v.IsCritical
    FROM Notifications n JOIN Vehicles v ON v.BoxId = n.OwnerId WHERE n.OwnerType = 'Vehicle';
    SELECT * FROM tmpNotifications t WHERE IFNULL(NotificationId, 0) = 0 OR t.NotificationId = NotificationId
    ORDER BY t.NotificationId;
    DROP TEMPORARY TABLE tmpNotifications;
END //

-- Every fleet, or the one with this id; narrowed to an organisation and to a user's fleets when
-- those are sent.
CREATE OR REPLACE PROCEDURE RVLT_SP_SelectAllFleets(FleetID BIGINT, bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName, f.Description, f.OrganizationId, o.OrganizationName,
           f.IsNotify, f.IsWarning, f.IsCritical, f.PowerplantRating, f.RatingOfHVREquip, f.ControllerType
    FROM Fleets f JOIN Organizations o ON o.OrganizationId = f.OrganizationId
    WHERE (IFNULL(FleetID, 0) = 0 OR f.FleetId = FleetID)
      AND (IFNULL(bigOrganizationId, 0) = 0 OR f.OrganizationId = bigOrganizationId)
      AND (bigUserId IS NULL OR f.FleetId IN (SELECT fu.FleetId FROM FleetUsers fu WHERE fu.UserId = bigUserId))
    ORDER BY f.FleetName;
END //

-- The running costs of an organisation (the user's when none is sent), or the one with CostId;
-- deleted ones are left out.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllROICosts(CostId BIGINT, bigOrganizationId BIGINT, bigUserId BIGINT)
BEGIN
    SELECT c.CostId, c.CostName, c.CostDesc, c.CostTypeId, t.CostTypeName, c.OrganizationId
    FROM Costs c JOIN CostTypes t ON t.CostTypeId = c.CostTypeId
    WHERE c.IsDeleted = 0
      AND (IFNULL(CostId, 0) = 0 OR c.CostId = CostId)
      AND c.OrganizationId = IFNULL(NULLIF(bigOrganizationId, 0),
                                    (SELECT u.OrganizationId FROM Users u WHERE u.UserId = bigUserId))
    ORDER BY c.CostName;
END //

-- The cost amounts of vehicles, filtered by any mix of fleet, vehicle, cost type and cost
-- (0 or none: any) within an organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleCostAssignment(bigFleetId BIGINT, bigOrganizationId BIGINT,
    vehicleId BIGINT, costtype INT, CostId BIGINT, bigUserId BIGINT)
BEGIN
    SELECT vc.FleetId AS FleetID, f.FleetName, vc.BoxId AS VehicleId, v.VehicleDescription, vc.CostId,
           c.CostName, c.CostTypeId, t.CostTypeName, vc.Amount
    FROM VehicleCosts vc
    JOIN Vehicles v ON v.BoxId = vc.BoxId
    JOIN Costs c ON c.CostId = vc.CostId
    JOIN CostTypes t ON t.CostTypeId = c.CostTypeId
    LEFT JOIN Fleets f ON f.FleetId = vc.FleetId
    WHERE c.IsDeleted = 0
      AND (IFNULL(bigOrganizationId, 0) = 0 OR c.OrganizationId = bigOrganizationId)
      AND (IFNULL(bigFleetId, 0) = 0 OR vc.FleetId = bigFleetId)
      AND (IFNULL(vehicleId, 0) = 0 OR vc.BoxId = vehicleId)
      AND (IFNULL(costtype, 0) = 0 OR c.CostTypeId = costtype)
      AND (IFNULL(CostId, 0) = 0 OR vc.CostId = CostId)
    ORDER BY v.VehicleDescription, c.CostName;
END //

-- Adds a running cost (no CostId), changes it, or with isBitDelete marks it deleted.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveROICost(CostId BIGINT, isBitDelete BOOLEAN, CostName VARCHAR(100),
    CostDesc VARCHAR(500), CostTypeId INT, bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    IF IFNULL(isBitDelete, 0) = 1 THEN
        UPDATE Costs c SET c.IsDeleted = 1 WHERE c.CostId = CostId;
    ELSEIF IFNULL(CostId, 0) = 0 THEN
        INSERT INTO Costs (OrganizationId, CostName, CostDesc, CostTypeId, CreatedBy)
        VALUES (bigOrganizationID, CostName, CostDesc, CostTypeId, bigQueryingUser);
    ELSE
        UPDATE Costs c SET c.CostName = CostName, c.CostDesc = CostDesc, c.CostTypeId = CostTypeId
        WHERE c.CostId = CostId;
    END IF;
END //

-- Replaces a vehicle's cost amounts by the <ServiceDetails> rows (CostId, Amount) of TableXML.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveVehicleCost(bigFleetId BIGINT, VehicleId BIGINT, TableXML LONGTEXT,
    bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE n INT DEFAULT ExtractValue(TableXML, 'count(//ServiceDetails)');
    DELETE FROM VehicleCosts WHERE VehicleCosts.BoxId = VehicleId;
    WHILE i <= n DO
        INSERT INTO VehicleCosts (BoxId, CostId, FleetId, Amount, ProcessedBy)
        VALUES (VehicleId, ExtractValue(TableXML, '//ServiceDetails[$i]/CostId'), bigFleetId,
                NULLIF(ExtractValue(TableXML, '//ServiceDetails[$i]/Amount'), ''), bigQueryingUser);
        SET i = i + 1;
    END WHILE;
END //

-- The fleets linked to a user, with the user's default fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFleetByUserId(UserId BIGINT)
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName FROM Fleets f
    WHERE f.FleetId IN (SELECT fu.FleetId FROM FleetUsers fu WHERE fu.UserId = UserId)
       OR f.FleetId = (SELECT u.DefaultFleetId FROM Users u WHERE u.UserId = UserId)
    ORDER BY f.FleetName;
END //

-- The same, limited to fleets holding a vehicle of this customer (none or 0: any).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFleetByUser_Customer(UserId BIGINT, CustomerID BIGINT)
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName FROM Fleets f
    WHERE (f.FleetId IN (SELECT fu.FleetId FROM FleetUsers fu WHERE fu.UserId = UserId)
           OR f.FleetId = (SELECT u.DefaultFleetId FROM Users u WHERE u.UserId = UserId))
      AND (IFNULL(CustomerID, 0) = 0
           OR EXISTS (SELECT 1 FROM Vehicles v WHERE v.FleetId = f.FleetId AND v.CustomerId = CustomerID))
    ORDER BY f.FleetName;
END //

-- With bitIsLogin, the user's landing page (the first module the user may open when none is
-- chosen); otherwise the modules the user may open as landing page (only bigModuleId if sent).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetLandingPages(bigModuleId BIGINT, bigUserId BIGINT, bitIsLogin BOOLEAN)
BEGIN
    IF IFNULL(bitIsLogin, 0) = 1 THEN
        SELECT m.ModuleId, m.ModuleName, m.PageUrl FROM Users u
        JOIN UserGroupPrivileges p ON p.UserGroupId = u.UserGroupId
        JOIN Modules m ON m.ModuleId = p.ModuleId
        WHERE u.UserId = bigUserId AND (u.LandingModuleId IS NULL OR m.ModuleId = u.LandingModuleId)
        ORDER BY m.ModuleId LIMIT 1;
    ELSE
        SELECT DISTINCT m.ModuleId, m.ModuleName, m.PageUrl,
               (m.ModuleId = IFNULL(u.LandingModuleId, 0)) AS IsLandingPage
        FROM Users u
        JOIN UserGroupPrivileges p ON p.UserGroupId = u.UserGroupId
        JOIN Modules m ON m.ModuleId = p.ModuleId
        WHERE u.UserId = bigUserId AND (IFNULL(bigModuleId, 0) = 0 OR m.ModuleId = bigModuleId)
        ORDER BY m.ModuleId;
    END IF;
END //

-- The vehicles of the fleet's organisation (or of none) that are not in the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUnassignedFleetVehicles(FleetID BIGINT)
BEGIN
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription, v.LicensePlate
    FROM Vehicles v JOIN Fleets f ON f.FleetId = FleetID
    LEFT JOIN Fleets vf ON vf.FleetId = v.FleetId
    WHERE v.FleetId <> FleetID
      AND IFNULL(IFNULL(vf.OrganizationId, v.OrganizationId), f.OrganizationId) = f.OrganizationId
    ORDER BY v.VehicleDescription;
END //

-- The vehicles in the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllVehicles(FleetID BIGINT)
BEGIN
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription, v.LicensePlate
    FROM Vehicles v WHERE v.FleetId = FleetID ORDER BY v.VehicleDescription;
END //

-- The fleets of that name (none when the name is free).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckFleetName(FleetName VARCHAR(100))
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName FROM Fleets f WHERE f.FleetName = TRIM(FleetName);
END //

-- Adds a fleet (FleetID empty or 0) or changes it, with its alert recipients and levels.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveFleetName(FleetID BIGINT, FleetName VARCHAR(100), Description VARCHAR(200),
    Notify BOOLEAN, Warning BOOLEAN, Critical BOOLEAN, Emails VARCHAR(200), SMS VARCHAR(50), OrgnID BIGINT,
    CreatedBy BIGINT, Date DATETIME, intTimeZomeID INT)
BEGIN
    DECLARE nFleetId BIGINT DEFAULT FleetID;
    IF IFNULL(nFleetId, 0) = 0 THEN
        INSERT INTO Fleets (OrganizationId, FleetName, Description, TimeZone, IsNotify, IsWarning, IsCritical,
                            ProcessedBy, DateTimeProcessed)
        VALUES (OrgnID, FleetName, Description, intTimeZomeID, IFNULL(Notify, 0), IFNULL(Warning, 0),
                IFNULL(Critical, 0), CreatedBy, Date);
        SET nFleetId = LAST_INSERT_ID();
    ELSE
        UPDATE Fleets f SET f.FleetName = FleetName, f.Description = Description, f.TimeZone = intTimeZomeID,
            f.IsNotify = IFNULL(Notify, 0), f.IsWarning = IFNULL(Warning, 0), f.IsCritical = IFNULL(Critical, 0),
            f.ProcessedBy = CreatedBy, f.DateTimeProcessed = Date
        WHERE f.FleetId = nFleetId;
    END IF;
    DELETE FROM Notifications WHERE Notifications.OwnerType = 'Fleet' AND Notifications.OwnerId = nFleetId;
    INSERT INTO Notifications (OwnerType, OwnerId, Email, MobileNo) VALUES ('Fleet', nFleetId, Emails, SMS);
END //

-- Every organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrganizationList()
BEGIN
    SELECT o.OrganizationId, o.OrganizationName FROM Organizations o ORDER BY o.OrganizationName;
END //

-- Takes every vehicle out of the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteVehicles(FleetID BIGINT)
BEGIN
    UPDATE Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    SET v.OrganizationId = f.OrganizationId, v.FleetId = 0 WHERE v.FleetId = FleetID;
END //

-- Puts the vehicle in the fleet (IsActive 1 or none) or takes it out (IsActive 0).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAssignedVehicles(FleetID BIGINT, VehicleId BIGINT, IsActive BOOLEAN, AssignedBy BIGINT)
BEGIN
    IF IFNULL(IsActive, 1) = 1 THEN
        UPDATE Vehicles v JOIN Fleets f ON f.FleetId = FleetID
        SET v.OrganizationId = f.OrganizationId, v.FleetId = FleetID WHERE v.BoxId = VehicleId;
    ELSE
        UPDATE Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
        SET v.OrganizationId = f.OrganizationId, v.FleetId = 0 WHERE v.BoxId = VehicleId AND v.FleetId = FleetID;
    END IF;
END //

-- The users of the fleet's organisation not linked to the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUnassignedFleetUsers(FleetID BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName
    FROM Users u JOIN Fleets f ON f.FleetId = FleetID AND f.OrganizationId = u.OrganizationId
    WHERE NOT EXISTS (SELECT 1 FROM FleetUsers fu WHERE fu.FleetId = FleetID AND fu.UserId = u.UserId)
    ORDER BY u.UserName;
END //

-- The users linked to the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllUsers(FleetID BIGINT)
BEGIN
    SELECT u.UserId, u.UserName, u.FirstName, u.LastName
    FROM FleetUsers fu JOIN Users u ON u.UserId = fu.UserId
    WHERE fu.FleetId = FleetID ORDER BY u.UserName;
END //

-- Unlinks every user from the fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteUsers(FleetID BIGINT)
BEGIN
    DELETE FROM FleetUsers WHERE FleetUsers.FleetId = FleetID;
END //

-- Links one user to a fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAssignedUsers(FleetID BIGINT, UserId BIGINT, AssignedBy BIGINT)
BEGIN
    INSERT IGNORE INTO FleetUsers (FleetId, UserId, AssignedBy, DateTimeAssigned)
    VALUES (FleetID, UserId, AssignedBy, UTC_TIMESTAMP());
END //

-- Deletes a fleet with its user links and alert recipients; its vehicles are left without fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteFleets(FleetID BIGINT)
BEGIN
    UPDATE Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    SET v.OrganizationId = f.OrganizationId, v.FleetId = 0 WHERE v.FleetId = FleetID;
    DELETE FROM FleetUsers WHERE FleetUsers.FleetId = FleetID;
    DELETE FROM Notifications WHERE Notifications.OwnerType = 'Fleet' AND Notifications.OwnerId = FleetID;
    DELETE FROM Fleets WHERE Fleets.FleetId = FleetID;
END //

-- The fleets of an organisation, or only bigFleedID when sent.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetFleets(bigFleedID BIGINT, bigOrganizationID BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName, f.Description FROM Fleets f
    WHERE f.OrganizationId = bigOrganizationID AND (IFNULL(bigFleedID, 0) = 0 OR f.FleetId = bigFleedID)
    ORDER BY f.FleetName;
END //

-- Adds a fleet to the (first) organisation and returns its id and name.
CREATE OR REPLACE PROCEDURE RVLT_SP_InsertFleetsgso(FleetName VARCHAR(100), Description VARCHAR(200))
BEGIN
    INSERT INTO Fleets (OrganizationId, FleetName, Description, DateTimeProcessed)
    SELECT MIN(o.OrganizationId), FleetName, Description, UTC_TIMESTAMP() FROM Organizations o;
    SELECT f.FleetId AS FleetID, f.FleetName, f.Description FROM Fleets f WHERE f.FleetId = LAST_INSERT_ID();
END //

-- One fleet's name and description, for editing.
CREATE OR REPLACE PROCEDURE RVLT_SP_SelToEditFleetgso(FleetID BIGINT)
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName, f.Description FROM Fleets f WHERE f.FleetId = FleetID;
END //

-- Changes a fleet's name and description.
CREATE OR REPLACE PROCEDURE RVLT_SP_UpdateFleetgso(FleetID BIGINT, FleetName VARCHAR(100), Description VARCHAR(200))
BEGIN
    UPDATE Fleets f SET f.FleetName = FleetName, f.Description = Description WHERE f.FleetId = FleetID;
END //

-- Every fleet with its alert recipients and levels.
CREATE OR REPLACE PROCEDURE RVLT_SP_selectEmailinFleetgso()
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName, GROUP_CONCAT(n.Email) AS Email, GROUP_CONCAT(n.MobileNo) AS SMS,
           f.IsNotify AS Notify, f.IsWarning AS Warning, f.IsCritical AS Critical
    FROM Fleets f LEFT JOIN Notifications n ON n.OwnerType = 'Fleet' AND n.OwnerId = f.FleetId
    GROUP BY f.FleetId ORDER BY f.FleetName;
END //

-- Changes a fleet's name and its alert recipients and levels.
CREATE OR REPLACE PROCEDURE RVLT_SP_UpdateEmailinFleetgso(FleetID BIGINT, FleetName VARCHAR(100), Email VARCHAR(200),
    Notify BOOLEAN, Warning BOOLEAN, Critical BOOLEAN, sms VARCHAR(50))
BEGIN
    UPDATE Fleets f SET f.FleetName = FleetName, f.IsNotify = IFNULL(Notify, 0), f.IsWarning = IFNULL(Warning, 0),
        f.IsCritical = IFNULL(Critical, 0)
    WHERE f.FleetId = FleetID;
    DELETE FROM Notifications WHERE Notifications.OwnerType = 'Fleet' AND Notifications.OwnerId = FleetID;
    INSERT INTO Notifications (OwnerType, OwnerId, Email, MobileNo) VALUES ('Fleet', FleetID, Email, sms);
END //

-- One fleet's alert recipients and levels, for editing.
CREATE OR REPLACE PROCEDURE RVLT_SP_seltoeditEmailinFleetgso(FleetID BIGINT)
BEGIN
    SELECT f.FleetId AS FleetID, f.FleetName, GROUP_CONCAT(n.Email) AS Email, GROUP_CONCAT(n.MobileNo) AS SMS,
           f.IsNotify AS Notify, f.IsWarning AS Warning, f.IsCritical AS Critical
    FROM Fleets f LEFT JOIN Notifications n ON n.OwnerType = 'Fleet' AND n.OwnerId = f.FleetId
    WHERE f.FleetId = FleetID GROUP BY f.FleetId;
END //

-- Every vehicle type.
CREATE OR REPLACE PROCEDURE RVLT_SP_selectvehicleType()
BEGIN
    SELECT t.VehicleTypeId, t.VehicleTypeName FROM VehicleTypes t ORDER BY t.VehicleTypeName;
END //

-- Every box id.
CREATE OR REPLACE PROCEDURE RVLT_SP_selAllBoxID()
BEGIN
    SELECT v.BoxId FROM Vehicles v ORDER BY v.BoxId;
END //

-- Adds a vehicle on a box, in no fleet yet.
CREATE OR REPLACE PROCEDURE RVLT_SP_InsertVechile(Name VARCHAR(100), Vin VARCHAR(50), LicensePlate VARCHAR(50),
    VehicleTypeId INT, MakeId INT, ModelId INT, ModelYear INT, Color VARCHAR(50), Email VARCHAR(500), BoxId BIGINT)
BEGIN
    INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, Vin, LicensePlate, VehicleTypeId, MakeId, ModelId,
                          ModelYear, Color, Email)
    VALUES (BoxId, 0, Name, Vin, LicensePlate, VehicleTypeId, MakeId, ModelId, ModelYear, Color, Email);
END //

-- Every vehicle with its type and fleet.
CREATE OR REPLACE PROCEDURE RVLT_SP_selectallvehicle()
BEGIN
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription, v.Vin, v.LicensePlate, v.VehicleTypeId,
           t.VehicleTypeName, v.MakeId, v.ModelId, v.ModelYear, v.Color, v.Email, v.FleetId AS FleetID, f.FleetName
    FROM Vehicles v LEFT JOIN VehicleTypes t ON t.VehicleTypeId = v.VehicleTypeId
    LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    ORDER BY v.VehicleDescription;
END //

-- One vehicle's details, for editing.
CREATE OR REPLACE PROCEDURE RVLT_SP_selectvehicleForEdit(VehicleId BIGINT)
BEGIN
    SELECT v.BoxId AS VehicleId, v.BoxId, v.VehicleDescription, v.Vin, v.LicensePlate, v.VehicleTypeId,
           t.VehicleTypeName, v.MakeId, v.ModelId, v.ModelYear, v.Color, v.Email, v.FleetId AS FleetID
    FROM Vehicles v LEFT JOIN VehicleTypes t ON t.VehicleTypeId = v.VehicleTypeId
    WHERE v.BoxId = VehicleId;
END //

DELIMITER ;
