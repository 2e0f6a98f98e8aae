-- Procedures called by FleetMaintenanceFacade.cs.
-- Service status: 0 overdue (scheduled and past due), 1 scheduled, 2 completed, 3 deferred,
-- 4 cancelled. Service type: 1 planned, 2 ad hoc. A vehicle's reading is the kilometres of its
-- manual entries.
DELIMITER //

-- Stores the people listed in a notification XML (rows "Notification" with a UserId, and
-- IsRegistered 0 for an unregistered person, as rvlf_sp_GetAllNotificationUsers lists them) as
-- those told about a maintenance service, plan or item (the owner), replacing the earlier list.
CREATE OR REPLACE PROCEDURE FleetMaint_SaveNotifications(vcOwnerType VARCHAR(20), bigOwnerId BIGINT, xmlList LONGTEXT)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE vId, vRegistered VARCHAR(20);
    DELETE FROM Notifications WHERE OwnerType = vcOwnerType AND OwnerId = bigOwnerId;
    WHILE i <= IFNULL(ExtractValue(xmlList, 'count(/*/Notification)'), 0) DO
        SET vId = ExtractValue(xmlList, CONCAT('/*/Notification[', i, ']/UserId'));
        SET vRegistered = ExtractValue(xmlList, CONCAT('/*/Notification[', i, ']/IsRegistered'));
        IF vRegistered IN ('0', 'false') THEN
            INSERT INTO Notifications (OwnerType, OwnerId, UserId, IsRegistered, Email, MobileNo)
            SELECT vcOwnerType, bigOwnerId, n.UnregisteredUserId, 0, n.Email, n.MobileNo FROM UnregisteredUsers n
            WHERE n.UnregisteredUserId = vId;
        ELSE
            INSERT INTO Notifications (OwnerType, OwnerId, UserId, Email)
            SELECT vcOwnerType, bigOwnerId, u.UserId, u.Email FROM Users u WHERE u.UserId = vId;
        END IF;
        SET i = i + 1;
    END WHILE;
END //

-- A vehicle's reading: the kilometres of its manual entries.
CREATE OR REPLACE FUNCTION FleetMaint_VehicleReading(bigBoxId BIGINT) RETURNS BIGINT READS SQL DATA
BEGIN
    RETURN (SELECT IFNULL(SUM(KilometersRun), 0) FROM ManualEntries WHERE BoxId = bigBoxId);
END //

-- Schedules the next service of one category of a vehicle's plan, due after the category's
-- interval from dtFrom (or on dtDueOn when given), with the plan's services as its items.
CREATE OR REPLACE PROCEDURE FleetMaint_ScheduleService(bigVehiclePlanId BIGINT, bigCategoryId BIGINT,
    dtFrom DATETIME, dtDueOn DATETIME)
BEGIN
    DECLARE nId BIGINT;
    INSERT INTO VehicleServices (BoxId, VehiclePlanId, PlanId, ServiceCategoryId, ServiceType, Status,
        ScheduledFromDate, DueOnDate, StartReading, DueOnReading, TotalPlannedCost)
    SELECT vp.BoxId, vp.VehiclePlanId, vp.PlanId, pc.ServiceCategoryId, 1, 1, dtFrom,
           IFNULL(dtDueOn, DATE_ADD(dtFrom, INTERVAL IFNULL(pc.IntervalDays, 0) DAY)),
           FleetMaint_VehicleReading(vp.BoxId), FleetMaint_VehicleReading(vp.BoxId) + pc.IntervalKm,
           (SELECT SUM(ps.PlannedCost) FROM MaintenancePlanServices ps
            WHERE ps.PlanId = vp.PlanId AND ps.ServiceCategoryId = pc.ServiceCategoryId)
    FROM VehicleMaintenancePlans vp
    JOIN MaintenancePlanCategories pc ON pc.PlanId = vp.PlanId AND pc.ServiceCategoryId = bigCategoryId
    WHERE vp.VehiclePlanId = bigVehiclePlanId;
    SET nId = LAST_INSERT_ID();
    INSERT INTO VehicleServiceItems (ServiceDetailsId, ServiceId, PlannedCost)
    SELECT nId, ps.ServiceId, ps.PlannedCost
    FROM VehicleMaintenancePlans vp
    JOIN MaintenancePlanServices ps ON ps.PlanId = vp.PlanId AND ps.ServiceCategoryId = bigCategoryId
    WHERE vp.VehiclePlanId = bigVehiclePlanId;
END //

-- chrType 'A' adds a service, 'E' edits it, 'D' deletes it (with its assignments and
-- notification list); the notification list comes as XML.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveMaintenanceService(chrType CHAR(1), bigServiceId BIGINT,
    vcServiceName VARCHAR(100), bigOrganizationId BIGINT, vcDescription VARCHAR(500), CreatedBy BIGINT,
    CreatedDateTime DATETIME, ModifiedBy BIGINT, ModifiedDateTime DATETIME, tblNotificationsList LONGTEXT)
BEGIN
    DECLARE nId BIGINT DEFAULT bigServiceId;
    IF chrType = 'A' THEN
        INSERT INTO MaintenanceServices (OrganizationId, ServiceName, Description, CreatedBy, CreatedDateTime,
            ModifiedBy, ModifiedDateTime)
        VALUES (bigOrganizationId, vcServiceName, vcDescription, CreatedBy, CreatedDateTime, ModifiedBy, ModifiedDateTime);
        SET nId = LAST_INSERT_ID();
    ELSEIF chrType = 'E' THEN
        UPDATE MaintenanceServices s SET s.ServiceName = vcServiceName, s.Description = vcDescription,
            s.ModifiedBy = ModifiedBy, s.ModifiedDateTime = ModifiedDateTime
        WHERE s.ServiceId = bigServiceId;
    ELSEIF chrType = 'D' THEN
        DELETE FROM MaintenanceCategoryServices WHERE ServiceId = bigServiceId;
        DELETE FROM Notifications WHERE OwnerType = 'MaintenanceService' AND OwnerId = bigServiceId;
        DELETE FROM MaintenanceServices WHERE ServiceId = bigServiceId;
    END IF;
    IF chrType IN ('A', 'E') THEN
        CALL FleetMaint_SaveNotifications('MaintenanceService', nId, tblNotificationsList);
    END IF;
    SELECT nId AS ServiceId;
END //

-- The services of the organisation (or the one asked for); then the users notified of them.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMaintenanceServiceDetails(bigServiceId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT s.ServiceId, s.ServiceName, s.Description, s.CreatedBy, s.CreatedDateTime, s.ModifiedDateTime
    FROM MaintenanceServices s
    WHERE s.OrganizationId = bigOrganizationId AND (bigServiceId IS NULL OR s.ServiceId = bigServiceId)
    ORDER BY s.ServiceName;
    SELECT n.OwnerId AS ServiceId, n.UserId, n.IsRegistered, n.UserName, n.Email
    FROM NotifiedPeople n
    JOIN MaintenanceServices s ON s.ServiceId = n.OwnerId
    WHERE n.OwnerType = 'MaintenanceService' AND s.OrganizationId = bigOrganizationId
      AND (bigServiceId IS NULL OR s.ServiceId = bigServiceId);
END //

-- chrType 'A' adds a service category, 'E' edits it, 'D' deletes it with its assignments.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveMaintenanceServiceCategory(chrType CHAR(1), bigServiceCategoryId BIGINT,
    vcServiceCategoryName VARCHAR(100), bigOrganizationId BIGINT, vcDescription VARCHAR(500))
BEGIN
    IF chrType = 'A' THEN
        INSERT INTO MaintenanceServiceCategories (OrganizationId, ServiceCategoryName, Description)
        VALUES (bigOrganizationId, vcServiceCategoryName, vcDescription);
    ELSEIF chrType = 'E' THEN
        UPDATE MaintenanceServiceCategories SET ServiceCategoryName = vcServiceCategoryName,
            Description = vcDescription
        WHERE ServiceCategoryId = bigServiceCategoryId;
    ELSEIF chrType = 'D' THEN
        DELETE FROM MaintenanceCategoryServices WHERE ServiceCategoryId = bigServiceCategoryId;
        DELETE FROM MaintenanceServiceCategories WHERE ServiceCategoryId = bigServiceCategoryId;
    END IF;
END //

-- The service categories of the organisation (or the one asked for), with their service count.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetServiceCategoryDetails(bigServiceCategoryId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT c.ServiceCategoryId, c.ServiceCategoryName, c.Description,
           (SELECT COUNT(*) FROM MaintenanceCategoryServices cs WHERE cs.ServiceCategoryId = c.ServiceCategoryId) AS ServiceCount
    FROM MaintenanceServiceCategories c
    WHERE c.OrganizationId = bigOrganizationId
      AND (bigServiceCategoryId IS NULL OR c.ServiceCategoryId = bigServiceCategoryId)
    ORDER BY c.ServiceCategoryName;
END //

-- The services assigned to the organisation's categories (or to one category); then the
-- services not assigned to that category.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetCategoryServiceAssignments(bigOrganizationID BIGINT, bigServiceCategoryId BIGINT)
BEGIN
    SELECT c.ServiceCategoryId, c.ServiceCategoryName, s.ServiceId, s.ServiceName, cs.AssignedDate
    FROM MaintenanceCategoryServices cs
    JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = cs.ServiceCategoryId
    JOIN MaintenanceServices s ON s.ServiceId = cs.ServiceId
    WHERE c.OrganizationId = bigOrganizationID
      AND (bigServiceCategoryId IS NULL OR c.ServiceCategoryId = bigServiceCategoryId)
    ORDER BY c.ServiceCategoryName, s.ServiceName;
    SELECT s.ServiceId, s.ServiceName
    FROM MaintenanceServices s
    WHERE s.OrganizationId = bigOrganizationID AND bigServiceCategoryId IS NOT NULL
      AND NOT EXISTS (SELECT 1 FROM MaintenanceCategoryServices cs
                      WHERE cs.ServiceCategoryId = bigServiceCategoryId AND cs.ServiceId = s.ServiceId)
    ORDER BY s.ServiceName;
END //

-- Makes the comma-separated services the category's services; returns them.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignMaintenanceService(bigServiceCategoryId BIGINT, vcServiceIDs VARCHAR(4000),
    bigAssignedBy BIGINT, dtAssignedDate DATETIME)
BEGIN
    DELETE FROM MaintenanceCategoryServices
    WHERE ServiceCategoryId = bigServiceCategoryId AND FIND_IN_SET(ServiceId, REPLACE(vcServiceIDs, ' ', '')) = 0;
    INSERT IGNORE INTO MaintenanceCategoryServices (ServiceCategoryId, ServiceId, AssignedBy, AssignedDate)
    SELECT bigServiceCategoryId, s.ServiceId, bigAssignedBy, dtAssignedDate
    FROM MaintenanceServices s WHERE FIND_IN_SET(s.ServiceId, REPLACE(vcServiceIDs, ' ', '')) > 0;
    SELECT cs.ServiceCategoryId, s.ServiceId, s.ServiceName
    FROM MaintenanceCategoryServices cs JOIN MaintenanceServices s ON s.ServiceId = cs.ServiceId
    WHERE cs.ServiceCategoryId = bigServiceCategoryId ORDER BY s.ServiceName;
END //

-- 1 when another service, category or plan (ModuleName 'Service', 'ServiceCategory', 'Plan') of
-- the organisation already has the name, else 0; bigAutoID is the record being edited.
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDuplicatesFleetMaintenance(bigAutoID BIGINT, vcName VARCHAR(100),
    ModuleName VARCHAR(50), bigOrganizationId BIGINT)
BEGIN
    SELECT CASE
        WHEN ModuleName = 'Service' THEN EXISTS (SELECT 1 FROM MaintenanceServices s
            WHERE s.OrganizationId = bigOrganizationId AND s.ServiceName = vcName
              AND (bigAutoID IS NULL OR s.ServiceId <> bigAutoID))
        WHEN ModuleName = 'ServiceCategory' THEN EXISTS (SELECT 1 FROM MaintenanceServiceCategories c
            WHERE c.OrganizationId = bigOrganizationId AND c.ServiceCategoryName = vcName
              AND (bigAutoID IS NULL OR c.ServiceCategoryId <> bigAutoID))
        WHEN ModuleName = 'Plan' THEN EXISTS (SELECT 1 FROM MaintenancePlans p
            WHERE p.OrganizationId = bigOrganizationId AND p.PlanName = vcName
              AND (bigAutoID IS NULL OR p.PlanId <> bigAutoID))
        ELSE 0 END AS IsExists;
END //

-- chrType 'A' adds a plan, 'E' edits it, 'D' deletes it. Its categories (XML rows "PlanDetails":
-- ServiceCategoryId, IntervalDays, IntervalKm), services (rows "ServiceDetails":
-- ServiceCategoryId, ServiceId, PlannedCost) and notification list are replaced on add and edit.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveMaintenancePlan(chrType CHAR(1), bigPlanId BIGINT, vcPlanName VARCHAR(100),
    bigOrganizationId BIGINT, vcDescription VARCHAR(500), bitIsRecurring BOOLEAN, tiOverdueReminder INT,
    bigTotalPlannedCost DECIMAL(18,2), CreatedBy BIGINT, CreatedDateTime DATETIME, ModifiedBy BIGINT,
    ModifiedDateTime DATETIME, tblPlanDetails LONGTEXT, tblServiceDetails LONGTEXT, tblNotificationsList LONGTEXT,
    bigVAT DECIMAL(18,2))
BEGIN
    DECLARE nId BIGINT DEFAULT bigPlanId;
    DECLARE i INT DEFAULT 1;
    IF chrType = 'A' THEN
        INSERT INTO MaintenancePlans (OrganizationId, PlanName, Description, IsRecurring, OverdueReminder,
            TotalPlannedCost, VAT, CreatedBy, CreatedDateTime, ModifiedBy, ModifiedDateTime)
        VALUES (bigOrganizationId, vcPlanName, vcDescription, IFNULL(bitIsRecurring, 0), tiOverdueReminder,
            bigTotalPlannedCost, bigVAT, CreatedBy, CreatedDateTime, ModifiedBy, ModifiedDateTime);
        SET nId = LAST_INSERT_ID();
    ELSEIF chrType = 'E' THEN
        UPDATE MaintenancePlans p SET p.PlanName = vcPlanName, p.Description = vcDescription,
            p.IsRecurring = IFNULL(bitIsRecurring, 0), p.OverdueReminder = tiOverdueReminder,
            p.TotalPlannedCost = bigTotalPlannedCost, p.VAT = bigVAT, p.ModifiedBy = ModifiedBy,
            p.ModifiedDateTime = ModifiedDateTime
        WHERE p.PlanId = bigPlanId;
    END IF;
    IF chrType IN ('E', 'D') THEN
        DELETE FROM MaintenancePlanCategories WHERE PlanId = nId;
        DELETE FROM MaintenancePlanServices WHERE PlanId = nId;
    END IF;
    IF chrType = 'D' THEN
        DELETE FROM Notifications WHERE OwnerType = 'MaintenancePlan' AND OwnerId = nId;
        DELETE FROM VehicleMaintenancePlans WHERE PlanId = nId;
        DELETE FROM MaintenancePlans WHERE PlanId = nId;
    ELSE
        WHILE i <= IFNULL(ExtractValue(tblPlanDetails, 'count(/*/PlanDetails)'), 0) DO
            INSERT INTO MaintenancePlanCategories (PlanId, ServiceCategoryId, IntervalDays, IntervalKm)
            VALUES (nId, ExtractValue(tblPlanDetails, CONCAT('/*/PlanDetails[', i, ']/ServiceCategoryId')),
                NULLIF(ExtractValue(tblPlanDetails, CONCAT('/*/PlanDetails[', i, ']/IntervalDays')), ''),
                NULLIF(ExtractValue(tblPlanDetails, CONCAT('/*/PlanDetails[', i, ']/IntervalKm')), ''));
            SET i = i + 1;
        END WHILE;
        SET i = 1;
        WHILE i <= IFNULL(ExtractValue(tblServiceDetails, 'count(/*/ServiceDetails)'), 0) DO
            INSERT INTO MaintenancePlanServices (PlanId, ServiceCategoryId, ServiceId, PlannedCost)
            VALUES (nId, ExtractValue(tblServiceDetails, CONCAT('/*/ServiceDetails[', i, ']/ServiceCategoryId')),
                ExtractValue(tblServiceDetails, CONCAT('/*/ServiceDetails[', i, ']/ServiceId')),
                NULLIF(ExtractValue(tblServiceDetails, CONCAT('/*/ServiceDetails[', i, ']/PlannedCost')), ''));
            SET i = i + 1;
        END WHILE;
        CALL FleetMaint_SaveNotifications('MaintenancePlan', nId, tblNotificationsList);
    END IF;
END //

-- chrType 'A' (or 'S', the drop-down list) gives the organisation's plans, created in the period
-- when one is given; 'I' gives one plan, then its categories, its services and its notified users.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMaintenancePlanDetails(chrType CHAR(1), bigPlanId BIGINT,
    bigOrganizationId BIGINT, dtFromDate DATETIME, dtToDate DATETIME, bigQueryingUser BIGINT)
BEGIN
    SELECT p.PlanId, p.PlanName, p.Description, p.IsRecurring, p.OverdueReminder, p.TotalPlannedCost, p.VAT,
           p.CreatedDateTime,
           (SELECT COUNT(*) FROM VehicleMaintenancePlans vp WHERE vp.PlanId = p.PlanId) AS VehicleCount
    FROM MaintenancePlans p
    WHERE p.OrganizationId = bigOrganizationId
      AND (bigPlanId IS NULL OR p.PlanId = bigPlanId)
      AND (dtFromDate IS NULL OR p.CreatedDateTime >= dtFromDate)
      AND (dtToDate IS NULL OR p.CreatedDateTime <= dtToDate)
    ORDER BY p.PlanName;
    IF chrType = 'I' THEN
        SELECT pc.PlanId, pc.ServiceCategoryId, c.ServiceCategoryName, pc.IntervalDays, pc.IntervalKm
        FROM MaintenancePlanCategories pc
        JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = pc.ServiceCategoryId
        WHERE pc.PlanId = bigPlanId;
        SELECT ps.PlanId, ps.ServiceCategoryId, ps.ServiceId, s.ServiceName, ps.PlannedCost
        FROM MaintenancePlanServices ps JOIN MaintenanceServices s ON s.ServiceId = ps.ServiceId
        WHERE ps.PlanId = bigPlanId;
        SELECT n.UserId, n.IsRegistered, n.UserName, n.Email
        FROM NotifiedPeople n
        WHERE n.OwnerType = 'MaintenancePlan' AND n.OwnerId = bigPlanId;
    END IF;
END //

-- chrType 'A' gives the vehicle-plan assignments (active status 0/1, 2 either; plan type 0 with an
-- overdue service, 1 with one due in 30 days, 2 with one scheduled, other values any), the next
-- service in the period when one is given; 'U' gives the organisation's vehicles without the plan.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehiclePlanAssignments(chrType CHAR(1), bigOrganizationID BIGINT,
    bigFleetId BIGINT, bigVehicleId BIGINT, bigPlanId BIGINT, tiActiveStatus INT, tiPlanType INT,
    dtFromDate DATETIME, dtToDate DATETIME, bigQueryingUser BIGINT)
BEGIN
    IF chrType = 'U' THEN
        SELECT v.BoxId AS VehicleId, v.VehicleDescription, f.FleetId, f.FleetName
        FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
        WHERE f.OrganizationId = bigOrganizationID
          AND (bigFleetId IS NULL OR v.FleetId = bigFleetId)
          AND (bigVehicleId IS NULL OR v.BoxId = bigVehicleId)
          AND NOT EXISTS (SELECT 1 FROM VehicleMaintenancePlans vp WHERE vp.BoxId = v.BoxId AND vp.PlanId = bigPlanId)
        ORDER BY v.VehicleDescription;
    ELSE
        SELECT vp.VehiclePlanId, vp.BoxId AS VehicleId, v.VehicleDescription, f.FleetId, f.FleetName,
               p.PlanId, p.PlanName, vp.IsActive, vp.AssignedDate, nx.DueOnDate AS NextDueDate,
               nx.DueOnReading AS NextDueReading, nx.ServiceDetailsId AS NextServiceDetailsId
        FROM VehicleMaintenancePlans vp
        JOIN Vehicles v ON v.BoxId = vp.BoxId
        JOIN Fleets f ON f.FleetId = v.FleetId
        JOIN MaintenancePlans p ON p.PlanId = vp.PlanId
        LEFT JOIN VehicleServices nx ON nx.ServiceDetailsId = (
            SELECT vs.ServiceDetailsId FROM VehicleServices vs
            WHERE vs.VehiclePlanId = vp.VehiclePlanId AND vs.Status = 1
            ORDER BY vs.DueOnDate LIMIT 1)
        WHERE f.OrganizationId = bigOrganizationID
          AND (bigFleetId IS NULL OR v.FleetId = bigFleetId)
          AND (bigVehicleId IS NULL OR vp.BoxId = bigVehicleId)
          AND (bigPlanId IS NULL OR vp.PlanId = bigPlanId)
          AND (tiActiveStatus IS NULL OR tiActiveStatus NOT IN (0, 1) OR vp.IsActive = tiActiveStatus)
          AND (tiPlanType IS NULL OR tiPlanType NOT IN (0, 1, 2)
               OR (tiPlanType = 0 AND nx.DueOnDate < UTC_TIMESTAMP())
               OR (tiPlanType = 1 AND nx.DueOnDate BETWEEN UTC_TIMESTAMP() AND UTC_TIMESTAMP() + INTERVAL 30 DAY)
               OR (tiPlanType = 2 AND nx.ServiceDetailsId IS NOT NULL))
          AND (dtFromDate IS NULL OR nx.DueOnDate >= dtFromDate)
          AND (dtToDate IS NULL OR nx.DueOnDate <= dtToDate)
        ORDER BY v.VehicleDescription, p.PlanName;
    END IF;
END //

-- Assigns the plan to the vehicles of the XML rows "VehicleMaintenancePlan" (VehicleId) not yet on
-- it, and schedules each category's first service from the assignment date.
CREATE OR REPLACE PROCEDURE rvlf_sp_AssignVehicleMaintenancePlan(bigOrganizationID BIGINT, bigPlanId BIGINT,
    tblVehiclePlanDetails LONGTEXT, bigAssignedBy BIGINT, dtAssignedDate DATETIME)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE nBoxId BIGINT;
    DECLARE nVehiclePlanId BIGINT;
    DECLARE done INT DEFAULT 0;
    DECLARE nCategoryId BIGINT;
    DECLARE cur CURSOR FOR SELECT ServiceCategoryId FROM MaintenancePlanCategories WHERE PlanId = bigPlanId;
    DECLARE CONTINUE HANDLER FOR NOT FOUND SET done = 1;
    WHILE i <= IFNULL(ExtractValue(tblVehiclePlanDetails, 'count(/*/VehicleMaintenancePlan)'), 0) DO
        SET nBoxId = ExtractValue(tblVehiclePlanDetails, CONCAT('/*/VehicleMaintenancePlan[', i, ']/VehicleId'));
        IF NOT EXISTS (SELECT 1 FROM VehicleMaintenancePlans WHERE PlanId = bigPlanId AND BoxId = nBoxId) THEN
            INSERT INTO VehicleMaintenancePlans (PlanId, BoxId, IsActive, AssignedBy, AssignedDate)
            VALUES (bigPlanId, nBoxId, 1, bigAssignedBy, dtAssignedDate);
            SET nVehiclePlanId = LAST_INSERT_ID();
            SET done = 0;
            OPEN cur;
            read_loop: LOOP
                FETCH cur INTO nCategoryId;
                IF done THEN LEAVE read_loop; END IF;
                CALL FleetMaint_ScheduleService(nVehiclePlanId, nCategoryId, dtAssignedDate, NULL);
            END LOOP;
            CLOSE cur;
        END IF;
        SET i = i + 1;
    END WHILE;
END //

-- Takes the plan off the comma-separated vehicles, with their services not yet done.
CREATE OR REPLACE PROCEDURE rvlf_sp_UnAssignVehicleMaintenancePlan(bigPlanId BIGINT, vcVehicleIDs VARCHAR(4000))
BEGIN
    DELETE FROM VehicleServiceItems WHERE ServiceDetailsId IN (
        SELECT ServiceDetailsId FROM VehicleServices
        WHERE PlanId = bigPlanId AND Status = 1 AND FIND_IN_SET(BoxId, REPLACE(vcVehicleIDs, ' ', '')) > 0);
    DELETE FROM VehicleServices
    WHERE PlanId = bigPlanId AND Status = 1 AND FIND_IN_SET(BoxId, REPLACE(vcVehicleIDs, ' ', '')) > 0;
    DELETE FROM VehicleMaintenancePlans
    WHERE PlanId = bigPlanId AND FIND_IN_SET(BoxId, REPLACE(vcVehicleIDs, ' ', '')) > 0;
END //

-- Makes one vehicle-plan assignment active (1) or inactive (0).
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateVehiclePlanStatus(bigVehiclePlanId BIGINT, bitStatus BOOLEAN)
BEGIN
    UPDATE VehicleMaintenancePlans SET IsActive = bitStatus WHERE VehiclePlanId = bigVehiclePlanId;
END //

-- The services due or done on the organisation's vehicles in the period (by execution date, else
-- due date), filtered by fleet, vehicle, status (0-4), plan and type (1 planned, 2 ad hoc).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleServiceHistory(bigOrganizationID BIGINT, bigFleetId BIGINT,
    bigVehicleId BIGINT, tiServiceStatus INT, bigPlanId BIGINT, tiServiceType INT, dtFromDate DATETIME,
    dtToDate DATETIME, bigQueryingUser BIGINT)
BEGIN
    SELECT vs.ServiceDetailsId, vs.BoxId AS VehicleId, v.VehicleDescription, f.FleetName,
           IFNULL(vs.PlanId, 0) AS PlanId, IFNULL(p.PlanName, 'Ad hoc') AS PlanName,
           c.ServiceCategoryName, IF(vs.ServiceType = 1, 'Planned', 'Adhoc') AS ServiceType,
           CASE WHEN vs.Status = 1 AND vs.DueOnDate < UTC_TIMESTAMP() THEN 'Overdue' WHEN vs.Status = 1 THEN 'Scheduled'
                WHEN vs.Status = 2 THEN 'Completed' WHEN vs.Status = 3 THEN 'Deferred' ELSE 'Cancelled' END AS ServiceStatus,
           vs.DueOnDate, vs.DueOnReading, vs.ExecutionOnDate AS ExecutionDate, vs.ExecutionOnDate AS ExecutionDateSort,
           vs.TotalPlannedCost, vs.TotalActualCost, vs.Comments, vs.RescheduledDate,
           vs.CurrentReading AS ReadingsOnClose, IFNULL(vs.Image1, 'N/A') AS BeforeService,
           IFNULL(vs.Image2, 'N/A') AS AfterService, vs.ServicedBy
    FROM VehicleServices vs
    JOIN Vehicles v ON v.BoxId = vs.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN MaintenancePlans p ON p.PlanId = vs.PlanId
    LEFT JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = vs.ServiceCategoryId
    WHERE f.OrganizationId = bigOrganizationID
      AND (bigFleetId IS NULL OR v.FleetId = bigFleetId)
      AND (bigVehicleId IS NULL OR vs.BoxId = bigVehicleId)
      AND (bigPlanId IS NULL OR vs.PlanId = bigPlanId)
      AND (tiServiceType IS NULL OR tiServiceType = 0 OR vs.ServiceType = tiServiceType)
      AND (tiServiceStatus IS NULL OR tiServiceStatus =
           CASE WHEN vs.Status = 1 AND vs.DueOnDate < UTC_TIMESTAMP() THEN 0 ELSE vs.Status END)
      AND (NULLIF(dtFromDate, '1900-01-01') IS NULL OR IFNULL(vs.ExecutionOnDate, vs.DueOnDate) >= dtFromDate)
      AND (NULLIF(dtToDate, '1900-01-01') IS NULL OR IFNULL(vs.ExecutionOnDate, vs.DueOnDate) < dtToDate + INTERVAL 1 DAY)
    ORDER BY IFNULL(vs.ExecutionOnDate, vs.DueOnDate) DESC;
END //

-- The scheduled services of the organisation's active vehicle plans that have used up at least
-- the nearing percentage (80 unless given) of their interval in days or kilometres; type 1 looks
-- at kilometres only, type 2 at days only and then at the due dates in the period when one is given.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehicleNearingMaintenance(bigOrganizationID BIGINT, bigFleetId BIGINT,
    bigVehicleId BIGINT, bigPlanId BIGINT, bigVehicleTypeId BIGINT, tiServiceType INT, intNearingPercentage INT,
    dtFromDate DATETIME, dtToDate DATETIME, bigQueryingUser BIGINT)
BEGIN
    SELECT * FROM (
        SELECT vs.ServiceDetailsId, vs.BoxId AS VehicleId, v.VehicleDescription, f.FleetName, vs.PlanId, p.PlanName,
               vs.ServiceCategoryId, c.ServiceCategoryName, vs.DueOnDate, vs.DueOnReading,
               FleetMaint_VehicleReading(vs.BoxId) AS CurrentReading,
               IF(vs.DueOnDate < UTC_TIMESTAMP(), 'Overdue', 'Scheduled') AS ServiceStatus,
               ROUND(TIMESTAMPDIFF(HOUR, vs.ScheduledFromDate, UTC_TIMESTAMP()) * 100
                     / NULLIF(TIMESTAMPDIFF(HOUR, vs.ScheduledFromDate, vs.DueOnDate), 0)) AS DaysPercentage,
               ROUND((FleetMaint_VehicleReading(vs.BoxId) - vs.StartReading) * 100
                     / NULLIF(vs.DueOnReading - vs.StartReading, 0)) AS KmPercentage
        FROM VehicleServices vs
        JOIN VehicleMaintenancePlans vp ON vp.VehiclePlanId = vs.VehiclePlanId AND vp.IsActive = 1
        JOIN Vehicles v ON v.BoxId = vs.BoxId
        JOIN Fleets f ON f.FleetId = v.FleetId
        JOIN MaintenancePlans p ON p.PlanId = vs.PlanId
        LEFT JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = vs.ServiceCategoryId
        WHERE vs.Status = 1 AND f.OrganizationId = bigOrganizationID
          AND (bigFleetId IS NULL OR v.FleetId = bigFleetId)
          AND (bigVehicleId IS NULL OR vs.BoxId = bigVehicleId)
          AND (bigPlanId IS NULL OR vs.PlanId = bigPlanId)
          AND (bigVehicleTypeId IS NULL OR v.VehicleTypeId = bigVehicleTypeId)) n
    WHERE (tiServiceType = 2 AND dtFromDate IS NOT NULL AND n.DueOnDate >= dtFromDate
           AND (dtToDate IS NULL OR n.DueOnDate < dtToDate + INTERVAL 1 DAY))
       OR ((dtFromDate IS NULL OR tiServiceType IS NULL OR tiServiceType <> 2) AND (
           ((tiServiceType IS NULL OR tiServiceType <> 1) AND n.DaysPercentage >= IFNULL(intNearingPercentage, 80))
        OR ((tiServiceType IS NULL OR tiServiceType <> 2) AND n.KmPercentage >= IFNULL(intNearingPercentage, 80))))
    ORDER BY n.DueOnDate;
END //

-- One service of a vehicle; then its items (services) with planned and actual cost.
-- bigServiceCategoryID is not needed to find them (the history page sends the plan id in it).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetNearingServiceDetails(bigServiceDetailsId BIGINT, bigServiceCategoryID BIGINT)
BEGIN
    SELECT vs.ServiceDetailsId, vs.BoxId AS VehicleId, v.VehicleDescription, vs.PlanId, p.PlanName,
           vs.ServiceCategoryId, c.ServiceCategoryName, vs.DueOnDate, vs.DueOnReading, vs.Status,
           vs.TotalPlannedCost, vs.TotalActualCost, vs.Comments
    FROM VehicleServices vs
    JOIN Vehicles v ON v.BoxId = vs.BoxId
    LEFT JOIN MaintenancePlans p ON p.PlanId = vs.PlanId
    LEFT JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = vs.ServiceCategoryId
    WHERE vs.ServiceDetailsId = bigServiceDetailsId;
    SELECT i.ServiceDetailsId, i.ServiceId, s.ServiceName, i.PlannedCost, i.ActualCost,
           IF(i.IsServiced, 'Yes', 'No') AS Serviced, i.ServicedOn
    FROM VehicleServiceItems i JOIN MaintenanceServices s ON s.ServiceId = i.ServiceId
    WHERE i.ServiceDetailsId = bigServiceDetailsId
    ORDER BY s.ServiceName;
END //

-- The plans of a vehicle; then its scheduled services.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehiclePlanDetails(bigVehicleId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT vp.VehiclePlanId, vp.BoxId AS VehicleId, v.VehicleDescription, p.PlanId, p.PlanName, vp.IsActive,
           vp.AssignedDate
    FROM VehicleMaintenancePlans vp
    JOIN Vehicles v ON v.BoxId = vp.BoxId
    JOIN MaintenancePlans p ON p.PlanId = vp.PlanId
    WHERE vp.BoxId = bigVehicleId;
    SELECT vs.ServiceDetailsId, vs.VehiclePlanId, vs.PlanId, c.ServiceCategoryName, vs.DueOnDate, vs.DueOnReading,
           vs.TotalPlannedCost
    FROM VehicleServices vs
    LEFT JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = vs.ServiceCategoryId
    WHERE vs.BoxId = bigVehicleId AND vs.Status = 1
    ORDER BY vs.DueOnDate;
END //

-- Records the outcome of a scheduled service: its status, reading, execution date, comments and
-- items (XML rows "serviceDetails": ServiceId, ActualCost, IsServiced). A completed service of a
-- recurring plan, or a deferred one, gets its next schedule: from the due date when IsDueOn is 1,
-- else on dtScheduleOnDate.
CREATE OR REPLACE PROCEDURE rvlf_sp_UpdateMaintenanceServiceDetails(bigQueryingUser BIGINT,
    bigServiceDetailsId BIGINT, tiStatus INT, bigCurrentReading BIGINT, dtExecutionOnDate DATETIME,
    tblMaintenanceServiceDetails LONGTEXT, IsDueOn INT, dtScheduleOnDate DATETIME, vcComments VARCHAR(500),
    ModifiedBy BIGINT, ModifiedDateTime DATETIME)
BEGIN
    DECLARE i INT DEFAULT 1;
    DECLARE nVehiclePlanId BIGINT;
    DECLARE nCategoryId BIGINT;
    DECLARE dtDue DATETIME;
    DECLARE bRecurring BOOLEAN;
    WHILE i <= IFNULL(ExtractValue(tblMaintenanceServiceDetails, 'count(/*/serviceDetails)'), 0) DO
        UPDATE VehicleServiceItems vi
        SET vi.ActualCost = NULLIF(ExtractValue(tblMaintenanceServiceDetails, CONCAT('/*/serviceDetails[', i, ']/ActualCost')), ''),
            vi.IsServiced = IFNULL(NULLIF(ExtractValue(tblMaintenanceServiceDetails, CONCAT('/*/serviceDetails[', i, ']/IsServiced')), ''), 0) IN ('1', 'true'),
            vi.ServicedOn = dtExecutionOnDate
        WHERE vi.ServiceDetailsId = bigServiceDetailsId
          AND vi.ServiceId = ExtractValue(tblMaintenanceServiceDetails, CONCAT('/*/serviceDetails[', i, ']/ServiceId'));
        SET i = i + 1;
    END WHILE;
    UPDATE VehicleServices vs
    SET vs.Status = tiStatus, vs.CurrentReading = bigCurrentReading, vs.ExecutionOnDate = dtExecutionOnDate,
        vs.Comments = vcComments, vs.RescheduledDate = IF(tiStatus = 3, dtScheduleOnDate, vs.RescheduledDate),
        vs.TotalActualCost = (SELECT SUM(vi.ActualCost) FROM VehicleServiceItems vi WHERE vi.ServiceDetailsId = bigServiceDetailsId),
        vs.ModifiedBy = ModifiedBy, vs.ModifiedDateTime = ModifiedDateTime
    WHERE vs.ServiceDetailsId = bigServiceDetailsId;
    SELECT vs.VehiclePlanId, vs.ServiceCategoryId, vs.DueOnDate, p.IsRecurring
    INTO nVehiclePlanId, nCategoryId, dtDue, bRecurring
    FROM VehicleServices vs LEFT JOIN MaintenancePlans p ON p.PlanId = vs.PlanId
    WHERE vs.ServiceDetailsId = bigServiceDetailsId;
    IF nVehiclePlanId IS NOT NULL AND (tiStatus = 3 OR (tiStatus = 2 AND bRecurring)) THEN
        IF IsDueOn = 1 THEN
            CALL FleetMaint_ScheduleService(nVehiclePlanId, nCategoryId, dtDue, NULL);
        ELSE
            CALL FleetMaint_ScheduleService(nVehiclePlanId, nCategoryId, IFNULL(dtExecutionOnDate, dtDue), dtScheduleOnDate);
        END IF;
    END IF;
END //

-- Adds a person without a login to those who may be notified.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUnregisteredUsers(vcUserName VARCHAR(50), vcFirstName VARCHAR(50),
    vcLastName VARCHAR(50), bigOrganizationId BIGINT, vcDisplayName VARCHAR(100), vcEmail VARCHAR(100),
    vcMobile VARCHAR(20), bigCreatedBy BIGINT, dtCreatedDateTime DATETIME, bigModifiedBy BIGINT,
    dtModifiedDateTime DATETIME)
BEGIN
    INSERT INTO UnregisteredUsers (OrganizationId, UserName, FirstName, LastName, DisplayName, Email, MobileNo,
        CreatedBy, CreatedDateTime, ModifiedBy, ModifiedDateTime)
    VALUES (bigOrganizationId, vcUserName, vcFirstName, vcLastName, vcDisplayName, vcEmail, vcMobile,
        bigCreatedBy, dtCreatedDateTime, bigModifiedBy, dtModifiedDateTime);
END //

-- The organisation's users and unregistered people who may be notified (IsRegistered tells them
-- apart), filtered by a comma-separated id list, a name part and a user group.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAllNotificationUsers(bigOrganizationId BIGINT, vcUserIDsList VARCHAR(4000),
    vcUserName VARCHAR(50), intUserGroupID BIGINT, intUserid BIGINT)
BEGIN
    SELECT * FROM (
        SELECT u.UserId, u.UserName, CONCAT_WS(' ', u.FirstName, u.LastName) AS DisplayName, u.Email,
               u.MobileNo, u.UserGroupId, 1 AS IsRegistered
        FROM Users u WHERE u.OrganizationId = bigOrganizationId
        UNION ALL
        SELECT n.UnregisteredUserId, n.UserName, n.DisplayName, n.Email, n.MobileNo, NULL, 0
        FROM UnregisteredUsers n WHERE n.OrganizationId = bigOrganizationId) a
    WHERE (vcUserIDsList IS NULL OR FIND_IN_SET(a.UserId, REPLACE(vcUserIDsList, ' ', '')) > 0)
      AND (vcUserName IS NULL OR a.UserName LIKE CONCAT('%', vcUserName, '%') OR a.DisplayName LIKE CONCAT('%', vcUserName, '%'))
      AND (intUserGroupID IS NULL OR intUserGroupID = 0 OR a.UserGroupId = intUserGroupID)
    ORDER BY a.IsRegistered DESC, a.DisplayName;
END //

-- Records a service done on a vehicle outside any plan (ad hoc, completed), with its items (XML
-- rows "AdhocServices": ServiceId, ActualCost) and two image references.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAdhocServices(bigVehicleId BIGINT, dtExecutionOnDate DATETIME,
    nTotalServiceCost DECIMAL(18,2), vcComments VARCHAR(500), tblAdhocServices LONGTEXT, CreatedBy BIGINT,
    CreatedDateTime DATETIME, Serviceimage1 VARCHAR(500), Serviceimage2 VARCHAR(500), ServicedBy INT)
BEGIN
    DECLARE nId BIGINT;
    DECLARE i INT DEFAULT 1;
    INSERT INTO VehicleServices (BoxId, ServiceType, Status, ExecutionOnDate, CurrentReading, TotalActualCost,
        Comments, Image1, Image2, ServicedBy, ModifiedBy, ModifiedDateTime)
    VALUES (bigVehicleId, 2, 2, dtExecutionOnDate, FleetMaint_VehicleReading(bigVehicleId), nTotalServiceCost,
        vcComments, Serviceimage1, Serviceimage2, ServicedBy, CreatedBy, CreatedDateTime);
    SET nId = LAST_INSERT_ID();
    WHILE i <= IFNULL(ExtractValue(tblAdhocServices, 'count(/*/AdhocServices)'), 0) DO
        INSERT INTO VehicleServiceItems (ServiceDetailsId, ServiceId, ActualCost, IsServiced, ServicedOn)
        VALUES (nId, ExtractValue(tblAdhocServices, CONCAT('/*/AdhocServices[', i, ']/ServiceId')),
            NULLIF(ExtractValue(tblAdhocServices, CONCAT('/*/AdhocServices[', i, ']/ActualCost')), ''), 1, dtExecutionOnDate);
        SET i = i + 1;
    END WHILE;
END //

-- Stores engine hours and kilometres entered by hand for a vehicle over a period.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveManualEntry(bigVehicleId BIGINT, dtFromDate DATETIME, dtToDate DATETIME,
    bigengineHours BIGINT, bigKilometersRun BIGINT, vcComments VARCHAR(500), CreatedBy BIGINT)
BEGIN
    INSERT INTO ManualEntries (BoxId, FromDate, ToDate, EngineHours, KilometersRun, Comments, CreatedBy, CreatedDateTime)
    VALUES (bigVehicleId, dtFromDate, dtToDate, bigengineHours, bigKilometersRun, vcComments, CreatedBy, UTC_TIMESTAMP());
END //

-- The manual entries of the organisation's vehicles, newest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetManualEntry(bigQueryingUser BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT m.ManualEntryId, m.BoxId AS VehicleId, v.VehicleDescription, m.FromDate, m.ToDate, m.EngineHours,
           m.KilometersRun, m.Comments, u.UserName AS CreatedBy, m.CreatedDateTime
    FROM ManualEntries m
    JOIN Vehicles v ON v.BoxId = m.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN Users u ON u.UserId = m.CreatedBy
    WHERE f.OrganizationId = bigOrganizationId
    ORDER BY m.FromDate DESC, m.ManualEntryId DESC;
END //

-- Active vehicle plans to raise a work order on: chrType 'S' one row per vehicle plan with its
-- next service; 'M' one row per plan with its vehicle-plan ids.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetVehiclePlanAssignments_WO(chrType CHAR(1), bigOrganizationID BIGINT,
    bigFleetId BIGINT, bigVehicleId BIGINT, bigPlanId BIGINT, bigQueryingUser BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpVehiclePlans AS
    SELECT vp.VehiclePlanId, vp.BoxId AS VehicleId, v.VehicleDescription, f.FleetName, p.PlanId, p.PlanName,
           (SELECT MIN(vs.DueOnDate) FROM VehicleServices vs WHERE vs.VehiclePlanId = vp.VehiclePlanId AND vs.Status = 1) AS NextDueDate
    FROM VehicleMaintenancePlans vp
    JOIN Vehicles v ON v.BoxId = vp.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    JOIN MaintenancePlans p ON p.PlanId = vp.PlanId
    WHERE vp.IsActive = 1 AND f.OrganizationId = bigOrganizationID
      AND (bigFleetId IS NULL OR v.FleetId = bigFleetId)
      AND (bigVehicleId IS NULL OR vp.BoxId = bigVehicleId)
      AND (bigPlanId IS NULL OR vp.PlanId = bigPlanId);
    IF chrType = 'M' THEN
        SELECT PlanId, PlanName, COUNT(*) AS VehicleCount,
               GROUP_CONCAT(VehiclePlanId ORDER BY VehiclePlanId) AS VehiclePlanIds
        FROM tmpVehiclePlans GROUP BY PlanId, PlanName ORDER BY PlanName;
    ELSE
        SELECT * FROM tmpVehiclePlans ORDER BY VehicleDescription, PlanName;
    END IF;
    DROP TEMPORARY TABLE tmpVehiclePlans;
END //

-- The plans with an active vehicle ('A'), or one plan ('I') and then its services, for work orders.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetMaintenancePlanDetailsWO(chrType CHAR(1), bigPlanId BIGINT,
    bigOrganizationId BIGINT, bigQueryingUser BIGINT)
BEGIN
    SELECT p.PlanId, p.PlanName, p.Description, p.TotalPlannedCost, p.VAT
    FROM MaintenancePlans p
    WHERE p.OrganizationId = bigOrganizationId AND (bigPlanId IS NULL OR p.PlanId = bigPlanId)
      AND EXISTS (SELECT 1 FROM VehicleMaintenancePlans vp WHERE vp.PlanId = p.PlanId AND vp.IsActive = 1)
    ORDER BY p.PlanName;
    IF chrType = 'I' THEN
        SELECT ps.ServiceCategoryId, c.ServiceCategoryName, ps.ServiceId, s.ServiceName, ps.PlannedCost
        FROM MaintenancePlanServices ps
        JOIN MaintenanceServices s ON s.ServiceId = ps.ServiceId
        JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = ps.ServiceCategoryId
        WHERE ps.PlanId = bigPlanId;
    END IF;
END //

-- Work orders. Operation 'I' generates one (number WONo, or WO<id> when empty), 'U' updates it,
-- 'D' deletes it (keeps it, marked deleted, with the remarks), 'A' lists the organisation's,
-- 'V' views one, 'AU' lists the users who may approve.
CREATE OR REPLACE PROCEDURE rvlt_sp_AddEditViewWO(Operation VARCHAR(10), WONo VARCHAR(50), VehiclePlanId BIGINT,
    WOTypeId INT, VendorId BIGINT, StartDate DATETIME, EDC DATETIME, WarrantyorContract VARCHAR(50),
    WarrantyEnddate DATETIME, AssignedTo BIGINT, Remarks VARCHAR(500), CreatedBy BIGINT, CreatedDatetime DATETIME,
    bigOrganizationId BIGINT, vcQuotationFile VARCHAR(200), bigQueryingUser BIGINT)
BEGIN
    IF Operation = 'I' THEN
        INSERT INTO WorkOrders (WONo, OrganizationId, VehiclePlanId, WOTypeId, VendorId, StartDate, EDC,
            WarrantyorContract, WarrantyEnddate, AssignedTo, Remarks, QuotationFile, CreatedBy, CreatedDatetime)
        VALUES (IFNULL(NULLIF(WONo, ''), ''), bigOrganizationId, VehiclePlanId, WOTypeId, VendorId, StartDate, EDC,
            WarrantyorContract, WarrantyEnddate, AssignedTo, Remarks, vcQuotationFile, CreatedBy, CreatedDatetime);
        UPDATE WorkOrders w SET w.WONo = CONCAT('WO', LPAD(w.WOGenId, 5, '0'))
        WHERE w.WOGenId = LAST_INSERT_ID() AND w.WONo = '';
    ELSEIF Operation = 'U' THEN
        UPDATE WorkOrders w SET w.WOTypeId = WOTypeId, w.VendorId = VendorId, w.StartDate = StartDate, w.EDC = EDC,
            w.WarrantyorContract = WarrantyorContract, w.WarrantyEnddate = WarrantyEnddate,
            w.AssignedTo = AssignedTo, w.Remarks = Remarks, w.QuotationFile = IFNULL(vcQuotationFile, w.QuotationFile)
        WHERE w.WONo = WONo AND w.OrganizationId = bigOrganizationId AND w.IsDeleted = 0;
    ELSEIF Operation = 'D' THEN
        UPDATE WorkOrders w SET w.IsDeleted = 1, w.Remarks = Remarks
        WHERE w.WONo = WONo AND w.OrganizationId = bigOrganizationId;
    ELSEIF Operation = 'AU' THEN
        SELECT u.UserId, u.UserName, CONCAT_WS(' ', u.FirstName, u.LastName) AS DisplayName, u.Email
        FROM Users u WHERE u.OrganizationId = bigOrganizationId ORDER BY u.UserName;
    ELSE
        SELECT w.WOGenId, w.WONo, w.VehiclePlanId, vp.BoxId AS VehicleId, v.VehicleDescription, p.PlanId, p.PlanName,
               w.WOTypeId, t.WOTypeName, w.VendorId, vn.VendorName, w.StartDate, w.EDC, w.WarrantyorContract,
               w.WarrantyEnddate, w.AssignedTo, au.UserName AS AssignedToName, w.Remarks, w.QuotationFile, w.Status,
               w.CreatedBy, cu.UserName AS CreatedByName, w.CreatedDatetime
        FROM WorkOrders w
        LEFT JOIN VehicleMaintenancePlans vp ON vp.VehiclePlanId = w.VehiclePlanId
        LEFT JOIN Vehicles v ON v.BoxId = vp.BoxId
        LEFT JOIN MaintenancePlans p ON p.PlanId = vp.PlanId
        LEFT JOIN WorkOrderTypes t ON t.WOTypeId = w.WOTypeId
        LEFT JOIN Vendors vn ON vn.VendorId = w.VendorId
        LEFT JOIN Users au ON au.UserId = w.AssignedTo
        LEFT JOIN Users cu ON cu.UserId = w.CreatedBy
        WHERE w.OrganizationId = bigOrganizationId AND w.IsDeleted = 0
          AND (Operation <> 'V' OR w.WONo = WONo)
        ORDER BY w.WOGenId DESC;
    END IF;
END //

-- Work order approval. Operation 'G' lists the generated orders awaiting approval (or one by
-- WONo); 'S' approves or rejects one (StatusType 'Approved' / 'Rejected'); 'L' lists the approved
-- and rejected ones by status, fleet, vehicle and user; 'CU' lists the users who may close.
CREATE OR REPLACE PROCEDURE rvlt_sp_AddEditViewWOApproval(Operation VARCHAR(10), WOGenId BIGINT, WONo VARCHAR(50),
    StatusType VARCHAR(20), Remarks VARCHAR(500), ApprovedBy BIGINT, ApprovedDate DATETIME, bigQueryingUser BIGINT,
    AssignedTo BIGINT, Status VARCHAR(20), bigFleetId BIGINT, bigVehicleId BIGINT, bigOrganizationId BIGINT)
BEGIN
    IF Operation = 'S' THEN
        UPDATE WorkOrders w SET w.Status = StatusType, w.ApprovedBy = ApprovedBy, w.ApprovedDate = ApprovedDate,
            w.ApprovalRemarks = Remarks, w.AssignedTo = IFNULL(AssignedTo, w.AssignedTo)
        WHERE w.WONo = WONo AND w.OrganizationId = bigOrganizationId AND w.Status IN ('Generated', 'Reopened')
          AND w.IsDeleted = 0 AND StatusType IN ('Approved', 'Rejected');
    ELSEIF Operation = 'CU' THEN
        SELECT u.UserId, u.UserName, CONCAT_WS(' ', u.FirstName, u.LastName) AS DisplayName, u.Email
        FROM Users u WHERE u.OrganizationId = bigOrganizationId ORDER BY u.UserName;
    ELSE
        SELECT w.WOGenId, w.WONo, vp.BoxId AS VehicleId, v.VehicleDescription, f.FleetName, p.PlanName,
               t.WOTypeName, vn.VendorName, w.StartDate, w.EDC, w.Status, w.Remarks, w.ApprovalRemarks,
               w.ApprovedBy, ap.UserName AS ApprovedByName, w.ApprovedDate, w.AssignedTo, au.UserName AS AssignedToName,
               w.CreatedDatetime
        FROM WorkOrders w
        LEFT JOIN VehicleMaintenancePlans vp ON vp.VehiclePlanId = w.VehiclePlanId
        LEFT JOIN Vehicles v ON v.BoxId = vp.BoxId
        LEFT JOIN Fleets f ON f.FleetId = v.FleetId
        LEFT JOIN MaintenancePlans p ON p.PlanId = vp.PlanId
        LEFT JOIN WorkOrderTypes t ON t.WOTypeId = w.WOTypeId
        LEFT JOIN Vendors vn ON vn.VendorId = w.VendorId
        LEFT JOIN Users ap ON ap.UserId = w.ApprovedBy
        LEFT JOIN Users au ON au.UserId = w.AssignedTo
        WHERE w.OrganizationId = bigOrganizationId AND w.IsDeleted = 0
          AND (WONo IS NULL OR w.WONo = WONo)
          AND (Operation <> 'G' OR w.Status IN ('Generated', 'Reopened'))
          AND (Operation <> 'L' OR (Status IS NULL AND w.Status IN ('Approved', 'Rejected')) OR w.Status = Status)
          AND (bigFleetId IS NULL OR v.FleetId = bigFleetId)
          AND (bigVehicleId IS NULL OR vp.BoxId = bigVehicleId)
          AND (Operation <> 'L' OR bigQueryingUser IS NULL OR bigQueryingUser = 0
               OR w.ApprovedBy = bigQueryingUser OR w.AssignedTo = bigQueryingUser)
        ORDER BY w.WOGenId DESC;
    END IF;
END //

-- Work order closing. Operation 'S' closes an approved order (StatusType 'Closed') or reopens a
-- closed one (StatusType 'Reopened'); 'L' lists the closed and reopened ones by status, fleet,
-- vehicle and user.
CREATE OR REPLACE PROCEDURE rvlt_sp_AddEditViewWOClosing(Operation VARCHAR(10), WOGenId VARCHAR(50), WONo VARCHAR(50),
    StatusType VARCHAR(20), Remarks VARCHAR(500), ApprovedBy BIGINT, ApprovedDate DATETIME, bigQueryingUser BIGINT,
    Status VARCHAR(20), bigFleetId BIGINT, bigVehicleId BIGINT, bigOrganizationId BIGINT)
BEGIN
    IF Operation = 'S' THEN
        UPDATE WorkOrders w SET w.Status = StatusType, w.ClosedBy = ApprovedBy, w.ClosedDate = ApprovedDate,
            w.ClosingRemarks = Remarks
        WHERE w.WONo = WONo AND w.OrganizationId = bigOrganizationId AND w.IsDeleted = 0
          AND ((StatusType = 'Closed' AND w.Status = 'Approved') OR (StatusType = 'Reopened' AND w.Status = 'Closed'));
    ELSE
        SELECT w.WOGenId, w.WONo, vp.BoxId AS VehicleId, v.VehicleDescription, f.FleetName, p.PlanName, vn.VendorName,
               w.Status, w.ClosingRemarks, w.ClosedBy, cu.UserName AS ClosedByName, w.ClosedDate, w.ApprovedDate
        FROM WorkOrders w
        LEFT JOIN VehicleMaintenancePlans vp ON vp.VehiclePlanId = w.VehiclePlanId
        LEFT JOIN Vehicles v ON v.BoxId = vp.BoxId
        LEFT JOIN Fleets f ON f.FleetId = v.FleetId
        LEFT JOIN MaintenancePlans p ON p.PlanId = vp.PlanId
        LEFT JOIN Vendors vn ON vn.VendorId = w.VendorId
        LEFT JOIN Users cu ON cu.UserId = w.ClosedBy
        WHERE w.OrganizationId = bigOrganizationId AND w.IsDeleted = 0
          AND (WONo IS NULL OR w.WONo = WONo)
          AND ((Status IS NULL AND w.Status IN ('Closed', 'Reopened')) OR w.Status = Status)
          AND (bigFleetId IS NULL OR v.FleetId = bigFleetId)
          AND (bigVehicleId IS NULL OR vp.BoxId = bigVehicleId)
          AND (bigQueryingUser IS NULL OR bigQueryingUser = 0 OR w.ClosedBy = bigQueryingUser OR w.AssignedTo = bigQueryingUser)
        ORDER BY w.WOGenId DESC;
    END IF;
END //

-- What the work order mail attaches: the order with its vehicle, plan, vendor and people; then the
-- services of its vehicle's next scheduled service; then the asking user's name and address.
CREATE OR REPLACE PROCEDURE rvlf_sp_WOEmailAttachment(bigWONo VARCHAR(50), bigUserId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT w.WOGenId, w.WONo, v.VehicleDescription, f.FleetName, p.PlanName, t.WOTypeName, vn.VendorName,
           w.StartDate, w.EDC, w.WarrantyorContract, w.WarrantyEnddate, au.UserName AS AssignedToName, w.Remarks,
           w.Status, cu.UserName AS CreatedByName, w.CreatedDatetime, ap.UserName AS ApprovedByName, w.ApprovedDate
    FROM WorkOrders w
    LEFT JOIN VehicleMaintenancePlans vp ON vp.VehiclePlanId = w.VehiclePlanId
    LEFT JOIN Vehicles v ON v.BoxId = vp.BoxId
    LEFT JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN MaintenancePlans p ON p.PlanId = vp.PlanId
    LEFT JOIN WorkOrderTypes t ON t.WOTypeId = w.WOTypeId
    LEFT JOIN Vendors vn ON vn.VendorId = w.VendorId
    LEFT JOIN Users au ON au.UserId = w.AssignedTo
    LEFT JOIN Users cu ON cu.UserId = w.CreatedBy
    LEFT JOIN Users ap ON ap.UserId = w.ApprovedBy
    WHERE w.WONo = bigWONo AND w.OrganizationId = bigOrganizationId;
    SELECT c.ServiceCategoryName, s.ServiceName, i.PlannedCost
    FROM WorkOrders w
    JOIN VehicleServices vs ON vs.ServiceDetailsId = (
        SELECT x.ServiceDetailsId FROM VehicleServices x WHERE x.VehiclePlanId = w.VehiclePlanId AND x.Status = 1
        ORDER BY x.DueOnDate LIMIT 1)
    JOIN VehicleServiceItems i ON i.ServiceDetailsId = vs.ServiceDetailsId
    JOIN MaintenanceServices s ON s.ServiceId = i.ServiceId
    LEFT JOIN MaintenanceServiceCategories c ON c.ServiceCategoryId = vs.ServiceCategoryId
    WHERE w.WONo = bigWONo AND w.OrganizationId = bigOrganizationId;
    SELECT u.UserId, u.UserName, CONCAT_WS(' ', u.FirstName, u.LastName) AS DisplayName, u.Email
    FROM Users u WHERE u.UserId = bigUserId;
END //

-- How many of the organisation's work orders (created by or assigned to the user, when one is
-- given) are in each state.
CREATE OR REPLACE PROCEDURE rvlt_sp_GetWOStatistics(bigQueryingUser BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT COUNT(*) AS TotalWO,
           IFNULL(SUM(w.Status IN ('Generated', 'Reopened')), 0) AS PendingWO,
           IFNULL(SUM(w.Status = 'Approved'), 0) AS ApprovedWO,
           IFNULL(SUM(w.Status = 'Rejected'), 0) AS RejectedWO,
           IFNULL(SUM(w.Status = 'Closed'), 0) AS ClosedWO
    FROM WorkOrders w
    WHERE w.OrganizationId = bigOrganizationId AND w.IsDeleted = 0
      AND (bigQueryingUser IS NULL OR bigQueryingUser = 0 OR w.CreatedBy = bigQueryingUser OR w.AssignedTo = bigQueryingUser);
END //

DELIMITER ;
