-- Procedures called by MakcontrolsFacade.cs.
DELIMITER //
-- A device is a Vehicles row (bigboxid, DeviceID: its BoxId; sno: its serial number); equipment is an
-- ItemTypes row (EquipmentID) assigned to devices through EquipmentAssignments.

-- Adds the device bigboxid to a fleet of the organisation, or updates it, and replaces who is notified
-- about it with the rows of the XML the facade writes (<DocumentElement><Notification><UserId/>
-- <Email/><MobileNo/>...).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveDeviceMgmt(bigboxid BIGINT, Sno VARCHAR(50), EquipmentName VARCHAR(100),
    CustomerID BIGINT, bigFleetId BIGINT, ProductId BIGINT, SubProductId BIGINT, LocationId BIGINT,
    OrgId BIGINT, UserID BIGINT, tblNotificationsList LONGTEXT)
BEGIN
    DECLARE n INT;
    DECLARE i INT DEFAULT 1;
    IF EXISTS (SELECT 1 FROM Vehicles v WHERE v.BoxId = bigboxid) THEN
        UPDATE Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
        SET v.Sno = Sno, v.VehicleDescription = EquipmentName, v.CustomerId = NULLIF(CustomerID, 0),
            v.CustomerName = (SELECT c.CustomerName FROM Customers c WHERE c.CustomerId = CustomerID),
            v.FleetId = IFNULL(NULLIF(bigFleetId, 0), v.FleetId), v.ProductId = NULLIF(ProductId, 0),
            v.SubProductId = NULLIF(SubProductId, 0), v.LocationId = NULLIF(LocationId, 0)
        WHERE v.BoxId = bigboxid AND f.OrganizationId = OrgId;
    ELSE
        INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerId, CustomerName, Sno, ProductId, SubProductId,
               LocationId)
        SELECT bigboxid, f.FleetId, EquipmentName, NULLIF(CustomerID, 0),
               (SELECT c.CustomerName FROM Customers c WHERE c.CustomerId = CustomerID), Sno, NULLIF(ProductId, 0),
               NULLIF(SubProductId, 0), NULLIF(LocationId, 0)
        FROM Fleets f WHERE f.FleetId = bigFleetId AND f.OrganizationId = OrgId;
    END IF;
    DELETE FROM Notifications WHERE OwnerType = 'Device' AND OwnerId = bigboxid;
    SET n = IFNULL(ExtractValue(tblNotificationsList, 'count(/DocumentElement/Notification)'), 0);
    WHILE i <= n DO
        INSERT INTO Notifications (OwnerType, OwnerId, UserId, Email, MobileNo)
        VALUES ('Device', bigboxid,
                NULLIF(ExtractValue(tblNotificationsList, CONCAT('/DocumentElement/Notification[', i, ']/UserId')), ''),
                ExtractValue(tblNotificationsList, CONCAT('/DocumentElement/Notification[', i, ']/Email')),
                NULLIF(ExtractValue(tblNotificationsList, CONCAT('/DocumentElement/Notification[', i, ']/MobileNo')), ''));
        SET i = i + 1;
    END WHILE;
END //

-- Stores a piece of equipment's rated power and tariff, and replaces its shifts with the rows of the
-- XML (<DocumentElement><Shift><ShiftName/><StartTime/><EndTime/>...) when one is sent.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveEnergyConsumption(EquipmentID BIGINT, RatedPower DECIMAL(12,2),
    TariffPerUnit DECIMAL(12,2), tblShift LONGTEXT)
BEGIN
    DECLARE n INT;
    DECLARE i INT DEFAULT 1;
    UPDATE ItemTypes t SET t.RatedPower = RatedPower, t.TariffPerUnit = TariffPerUnit WHERE t.ItemTypeId = EquipmentID;
    IF IFNULL(tblShift, '') <> '' THEN
        DELETE FROM Shifts WHERE Shifts.ItemTypeId = EquipmentID;
        SET n = ExtractValue(tblShift, 'count(/DocumentElement/Shift)');
        WHILE i <= n DO
            INSERT INTO Shifts (OrganizationId, ShiftName, ShiftInTime, ShiftOutTime, ItemTypeId)
            SELECT t.OrganizationId, ExtractValue(tblShift, CONCAT('/DocumentElement/Shift[', i, ']/ShiftName')),
                   ExtractValue(tblShift, CONCAT('/DocumentElement/Shift[', i, ']/StartTime')),
                   ExtractValue(tblShift, CONCAT('/DocumentElement/Shift[', i, ']/EndTime')), t.ItemTypeId
            FROM ItemTypes t WHERE t.ItemTypeId = EquipmentID;
            SET i = i + 1;
        END WHILE;
    END IF;
END //

-- Result: how many devices of the organisation already have this serial number, box id or name
-- (0 when none, or when nothing is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDeviceInfo(Sno VARCHAR(50), bigboxid BIGINT, vcEquipDescription VARCHAR(100),
    bigOrganizationID BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID
      AND (v.Sno = Sno OR v.BoxId = bigboxid OR v.VehicleDescription = vcEquipDescription);
END //

-- Customers of an organisation: Operation Select lists them, Check returns in Result how many others
-- have CustomerName, Save adds one, Update renames CustomerId, Delete removes it.
CREATE OR REPLACE PROCEDURE rvlf_sp_CustomerInfoOpr(OrgId BIGINT, UserID BIGINT, Operation VARCHAR(10),
    CustomerId BIGINT, CustomerName VARCHAR(100))
BEGIN
    IF Operation = 'Check' THEN
        SELECT COUNT(*) AS Result FROM Customers c
        WHERE c.OrganizationId = OrgId AND c.CustomerName = CustomerName
          AND (NULLIF(CustomerId, 0) IS NULL OR c.CustomerId <> CustomerId);
    ELSE
        IF Operation = 'Save' THEN
            INSERT INTO Customers (OrganizationId, CustomerName) VALUES (OrgId, CustomerName);
        ELSEIF Operation = 'Update' THEN
            UPDATE Customers c SET c.CustomerName = CustomerName WHERE c.CustomerId = CustomerId AND c.OrganizationId = OrgId;
        ELSEIF Operation = 'Delete' THEN
            DELETE FROM Customers WHERE Customers.CustomerId = CustomerId AND OrganizationId = OrgId;
        END IF;
        SELECT c.CustomerId, c.CustomerName FROM Customers c WHERE c.OrganizationId = OrgId ORDER BY c.CustomerName;
    END IF;
END //

-- Alarm limits of a device's parameters (called by name through SaveorUpdateAlarmConfig): Operation
-- Save stores the limits of ParamId; then the limits configured on the device bigboxid.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAlarmConfig(Operation VARCHAR(10), bigboxid BIGINT, ParamId BIGINT,
    MinLimit DECIMAL(12,3), MaxLimit DECIMAL(12,3), AlarmLevelId INT, UserID BIGINT)
BEGIN
    IF Operation = 'Save' THEN
        REPLACE INTO AlarmConfigs (ParamId, MinLimit, MaxLimit, AlarmLevelId, UpdatedBy)
        VALUES (ParamId, MinLimit, MaxLimit, AlarmLevelId, UserID);
    END IF;
    SELECT a.ParamId, p.ParamName, c.BoxId, a.MinLimit, a.MaxLimit, a.AlarmLevelId, l.AlarmLevelName
    FROM AlarmConfigs a
    JOIN TrendParams p ON p.ParamId = a.ParamId
    JOIN Controllers c ON c.ControllerId = p.ControllerId
    LEFT JOIN AlarmLevels l ON l.AlarmLevelId = a.AlarmLevelId
    WHERE c.BoxId = bigboxid
    ORDER BY p.ParamName;
END //

-- The organisation's devices (those with a serial number) by serial number, equipment assigned,
-- customer and fleet (any left NULL: all) and, for NewEdit New, those with no equipment yet, Edit
-- those with; then who is notified about each.
CREATE OR REPLACE PROCEDURE DeviceList(sno VARCHAR(50), EquipmentID BIGINT, OrgId BIGINT, CustomerID BIGINT,
    bigFleetId BIGINT, NewEdit VARCHAR(10))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpDevices AS
    SELECT v.BoxId, v.VehicleDescription AS EquipmentName, v.Sno, v.CustomerId, c.CustomerName, v.FleetId,
           f.FleetName, v.ProductId, p.ProductName, v.SubProductId, s.SubProductName, v.LocationId, l.LocationName,
           (SELECT GROUP_CONCAT(t.ItemTypeName ORDER BY t.ItemTypeName) FROM EquipmentAssignments a
            JOIN ItemTypes t ON t.ItemTypeId = a.ItemTypeId WHERE a.BoxId = v.BoxId) AS Equipment
    FROM Vehicles v
    JOIN Fleets f ON f.FleetId = v.FleetId
    LEFT JOIN Customers c ON c.CustomerId = v.CustomerId
    LEFT JOIN Products p ON p.ProductId = v.ProductId
    LEFT JOIN SubProducts s ON s.SubProductId = v.SubProductId
    LEFT JOIN EquipmentLocations l ON l.LocationId = v.LocationId
    WHERE f.OrganizationId = OrgId AND v.Sno IS NOT NULL
      AND (sno IS NULL OR v.Sno = sno)
      AND (NULLIF(EquipmentID, 0) IS NULL
           OR EXISTS (SELECT 1 FROM EquipmentAssignments a WHERE a.BoxId = v.BoxId AND a.ItemTypeId = EquipmentID))
      AND (NULLIF(CustomerID, 0) IS NULL OR v.CustomerId = CustomerID)
      AND (NULLIF(bigFleetId, 0) IS NULL OR v.FleetId = bigFleetId)
      AND (IFNULL(NewEdit, '') NOT IN ('New', 'Edit')
           OR (NewEdit = 'Edit') = EXISTS (SELECT 1 FROM EquipmentAssignments a WHERE a.BoxId = v.BoxId))
    ORDER BY v.VehicleDescription;
    SELECT * FROM tmpDevices;
    SELECT n.OwnerId AS BoxId, n.UserId, u.UserName, n.Email, n.MobileNo
    FROM Notifications n JOIN tmpDevices d ON d.BoxId = n.OwnerId LEFT JOIN Users u ON u.UserId = n.UserId
    WHERE n.OwnerType = 'Device'
    ORDER BY n.OwnerId, n.NotificationId;
    DROP TEMPORARY TABLE tmpDevices;
END //

-- The organisation's devices (see DeviceList) by serial number, equipment and fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBriteroDevices(sno VARCHAR(50), EquipmentID BIGINT, UserID BIGINT,
    OrgId BIGINT, bigFleetId BIGINT)
BEGIN
    CALL DeviceList(sno, EquipmentID, OrgId, NULL, bigFleetId, NULL);
END //

-- The same for equipment management, also by customer.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBriteroDevices_MngEquip(sno VARCHAR(50), EquipmentID BIGINT, UserID BIGINT,
    OrgId BIGINT, CustomerID BIGINT, bigFleetId BIGINT)
BEGIN
    CALL DeviceList(sno, EquipmentID, OrgId, CustomerID, bigFleetId, NULL);
END //

-- The same for system configuration: NewEdit New the devices with no equipment yet, Edit the others.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBriteroDevicesForSystemConfig(sno VARCHAR(50), EquipmentID BIGINT,
    UserID BIGINT, OrgId BIGINT, CustomerID BIGINT, bigFleetId BIGINT, NewEdit VARCHAR(10))
BEGIN
    CALL DeviceList(sno, EquipmentID, OrgId, CustomerID, bigFleetId, NewEdit);
END //

-- The parameters the organisation's devices report, then the latest value of each.
CREATE OR REPLACE PROCEDURE rvlf_sp_Getparam(bigOrganizationID BIGINT)
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpParams AS
    SELECT p.ParamId, p.ParamName, p.Units, c.BoxId, v.VehicleDescription
    FROM TrendParams p
    JOIN Controllers c ON c.ControllerId = p.ControllerId
    JOIN Vehicles v ON v.BoxId = c.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID;
    SELECT ParamId, ParamName, Units, BoxId FROM tmpParams ORDER BY BoxId, ParamName;
    SELECT t.BoxId, t.VehicleDescription, t.ParamId, t.ParamName, tv.ParamValue, t.Units, tv.DateTimeGps
    FROM tmpParams t JOIN TrendValues tv ON tv.ParamId = t.ParamId
    WHERE tv.DateTimeGps = (SELECT MAX(x.DateTimeGps) FROM TrendValues x WHERE x.ParamId = t.ParamId)
    ORDER BY t.BoxId, t.ParamName;
    DROP TEMPORARY TABLE tmpParams;
END //

-- The sub-products (of one product when given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSubProduct(ProductId BIGINT)
BEGIN
    SELECT s.SubProductId, s.SubProductName, s.ProductId FROM SubProducts s
    WHERE ProductId IS NULL OR s.ProductId = ProductId
    ORDER BY s.SubProductName;
END //

-- The locations a device may stand at (for one product when given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetEquipmentLocation(ProductId BIGINT)
BEGIN
    SELECT l.LocationId, l.LocationName, l.ProductId FROM EquipmentLocations l
    WHERE ProductId IS NULL OR l.ProductId = ProductId
    ORDER BY l.LocationName;
END //

-- The organisation's equipment not assigned to any device.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUnassignedEquipIds(bigUserId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT t.ItemTypeId AS EquipmentID, t.ItemTypeName AS EquipmentName FROM ItemTypes t
    WHERE t.OrganizationId = bigOrganizationId
      AND NOT EXISTS (SELECT 1 FROM EquipmentAssignments a WHERE a.ItemTypeId = t.ItemTypeId)
    ORDER BY t.ItemTypeName;
END //

-- The serial numbers of the organisation's devices (of a product and fleet when given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetProductSNo(OrgID BIGINT, ProductId BIGINT, BigFleetID BIGINT)
BEGIN
    SELECT v.BoxId, v.Sno, v.VehicleDescription AS EquipmentName FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = OrgID AND v.Sno IS NOT NULL
      AND (ProductId IS NULL OR v.ProductId = ProductId)
      AND (BigFleetID IS NULL OR v.FleetId = BigFleetID)
    ORDER BY v.Sno;
END //

-- Adds a spare order (no OrderId): what it asks for goes in SparesRequestItems; or updates one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUpdateOrderSpares(OrderId BIGINT, OrgId BIGINT, UserID BIGINT,
    DeviceID BIGINT, EquipmentID BIGINT, ItemsID VARCHAR(1000), TotalQty VARCHAR(1000))
BEGIN
    IF NULLIF(OrderId, 0) IS NULL THEN
        INSERT INTO SparesRequests (OrganizationId, RequestBy, RequestDate) VALUES (OrgId, UserID, NOW());
        INSERT INTO SparesRequestItems (RequestID, DeviceID, EquipmentID, ItemsID, TotalQty)
        VALUES (LAST_INSERT_ID(), DeviceID, EquipmentID, ItemsID, TotalQty);
    ELSE
        UPDATE SparesRequestItems i JOIN SparesRequests r ON r.RequestID = i.RequestID
        SET i.DeviceID = DeviceID, i.EquipmentID = EquipmentID, i.ItemsID = ItemsID, i.TotalQty = TotalQty
        WHERE r.RequestID = OrderId AND r.OrganizationId = OrgId;
    END IF;
END //

-- The organisation's spare orders (one when OrderId is given), newest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrderedSpares(OrderId BIGINT, UserID BIGINT, OrgId BIGINT)
BEGIN
    SELECT r.RequestID AS OrderId, i.DeviceID, v.VehicleDescription AS DeviceName, i.EquipmentID,
           t.ItemTypeName AS EquipmentName, i.ItemsID, i.TotalQty, r.Status, u.UserName AS RequestBy, r.RequestDate
    FROM SparesRequests r
    JOIN SparesRequestItems i ON i.RequestID = r.RequestID
    LEFT JOIN Vehicles v ON v.BoxId = i.DeviceID
    LEFT JOIN ItemTypes t ON t.ItemTypeId = i.EquipmentID
    LEFT JOIN Users u ON u.UserId = r.RequestBy
    WHERE r.OrganizationId = OrgId AND (OrderId IS NULL OR r.RequestID = OrderId)
    ORDER BY r.RequestID DESC;
END //

-- Removes a spare order of the organisation with what it asked for.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteSpareOrders(OrderId BIGINT, UserId BIGINT, Orgid BIGINT)
BEGIN
    DELETE i FROM SparesRequestItems i JOIN SparesRequests r ON r.RequestID = i.RequestID
    WHERE r.RequestID = OrderId AND r.OrganizationId = Orgid;
    DELETE FROM SparesRequests WHERE RequestID = OrderId AND OrganizationId = Orgid;
END //

-- Adds a field service report on a device of the organisation (no FSRID) or updates one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUpdateServiceLog(FSRID BIGINT, OrgId BIGINT, UserID BIGINT,
    DeviceID BIGINT, ServiceDate DATETIME, Engineer VARCHAR(100), Remarks VARCHAR(500))
BEGIN
    IF NULLIF(FSRID, 0) IS NULL THEN
        INSERT INTO VehicleServices (BoxId, ExecutionOnDate, Engineer, Comments, ModifiedBy, ModifiedDateTime)
        SELECT v.BoxId, ServiceDate, Engineer, Remarks, UserID, NOW()
        FROM Vehicles v JOIN Fleets f ON f.FleetId = v.FleetId WHERE v.BoxId = DeviceID AND f.OrganizationId = OrgId;
    ELSE
        UPDATE VehicleServices s JOIN Vehicles v ON v.BoxId = s.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
        SET s.ExecutionOnDate = ServiceDate, s.Engineer = Engineer, s.Comments = Remarks, s.ModifiedBy = UserID,
            s.ModifiedDateTime = NOW()
        WHERE s.ServiceDetailsId = FSRID AND f.OrganizationId = OrgId;
    END IF;
END //

-- The service reports of the organisation's devices (one when FSRID is given), latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetServiceLog(FSRID BIGINT, UserID BIGINT, OrgId BIGINT)
BEGIN
    SELECT s.ServiceDetailsId AS FSRID, s.BoxId AS DeviceID, v.VehicleDescription AS DeviceName, v.Sno,
           s.ExecutionOnDate AS ServiceDate, s.Engineer, s.Comments AS Remarks
    FROM VehicleServices s JOIN Vehicles v ON v.BoxId = s.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = OrgId AND (FSRID IS NULL OR s.ServiceDetailsId = FSRID)
    ORDER BY s.ExecutionOnDate DESC, s.ServiceDetailsId DESC;
END //

-- Removes a service report on a device of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteServiceLog(FSRID BIGINT, UserID BIGINT, OrgId BIGINT)
BEGIN
    DELETE s FROM VehicleServices s JOIN Vehicles v ON v.BoxId = s.BoxId JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE s.ServiceDetailsId = FSRID AND f.OrganizationId = OrgId;
END //

-- The parameter values carried by an incoming message or reported by a vehicle, of the parameters in
-- the comma list selectedVal when given, latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetParamValueList(MessageInID BIGINT, selectedVal VARCHAR(4000), intVehID BIGINT)
BEGIN
    SELECT tv.MessageInId, c.BoxId, p.ParamId, p.ParamName, tv.ParamValue, p.Units, tv.DateTimeGps
    FROM TrendValues tv
    JOIN TrendParams p ON p.ParamId = tv.ParamId
    JOIN Controllers c ON c.ControllerId = p.ControllerId
    WHERE (MessageInID IS NULL OR tv.MessageInId = MessageInID)
      AND (intVehID IS NULL OR c.BoxId = intVehID)
      AND (selectedVal IS NULL OR FIND_IN_SET(p.ParamId, selectedVal))
    ORDER BY tv.DateTimeGps DESC, p.ParamName;
END //

-- The work cycles of a device in the period, then their count, minutes and energy.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAdvHistoryCycle(VehicleId BIGINT, FromDate DATETIME, ToDate DATETIME)
BEGIN
    SELECT c.CycleId, c.BoxId, c.StartTime, c.EndTime, TIMESTAMPDIFF(MINUTE, c.StartTime, c.EndTime) AS DurationMinutes,
           c.EnergyKWh
    FROM WorkCycles c
    WHERE c.BoxId = VehicleId AND (FromDate IS NULL OR c.StartTime >= FromDate) AND (ToDate IS NULL OR c.StartTime <= ToDate)
    ORDER BY c.StartTime;
    SELECT COUNT(*) AS CycleCount, IFNULL(SUM(TIMESTAMPDIFF(MINUTE, c.StartTime, c.EndTime)), 0) AS TotalMinutes,
           IFNULL(SUM(c.EnergyKWh), 0) AS TotalEnergyKWh
    FROM WorkCycles c
    WHERE c.BoxId = VehicleId AND (FromDate IS NULL OR c.StartTime >= FromDate) AND (ToDate IS NULL OR c.StartTime <= ToDate);
END //

-- The device's snapshot parameters with the latest value of each.
CREATE OR REPLACE PROCEDURE RVLF_SP_GetSnapshotCMDList(VehicleId BIGINT)
BEGIN
    SELECT p.ParamId, p.ParamName, p.Units,
           (SELECT tv.ParamValue FROM TrendValues tv WHERE tv.ParamId = p.ParamId ORDER BY tv.DateTimeGps DESC LIMIT 1) AS ParamValue,
           (SELECT MAX(tv.DateTimeGps) FROM TrendValues tv WHERE tv.ParamId = p.ParamId) AS DateTimeGps
    FROM TrendParams p JOIN Controllers c ON c.ControllerId = p.ControllerId
    WHERE c.BoxId = VehicleId AND p.IsSnapshot = 1
    ORDER BY p.ParamName;
END //

-- The compactor body of a vehicle (of all vehicles that have one when none is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetCompactorDetails(VehicleId BIGINT)
BEGIN
    SELECT v.BoxId, v.VehicleDescription, v.CompactorType, v.CompactorCapacityM3
    FROM Vehicles v
    WHERE v.CompactorType IS NOT NULL AND (VehicleId IS NULL OR v.BoxId = VehicleId)
    ORDER BY v.BoxId;
END //

-- Gateways of an organisation: Operation Check returns how many others have GatewayId (0: none);
-- Save adds one, Update changes GatewayMasterId, Delete removes it; then the organisation's gateways.
CREATE OR REPLACE PROCEDURE rvlf_Sp_SaveandupdateGatewayID(GatewayMasterId BIGINT, GatewayId VARCHAR(50),
    GatewayPassword VARCHAR(100), OrganizationId BIGINT, UserId BIGINT, Operation VARCHAR(10))
BEGIN
    IF Operation = 'Check' THEN
        SELECT COUNT(*) AS Result FROM Gateways g
        WHERE g.OrganizationId = OrganizationId AND g.GatewayId = GatewayId
          AND (NULLIF(GatewayMasterId, 0) IS NULL OR g.GatewayMasterId <> GatewayMasterId);
    ELSE
        IF Operation = 'Save' THEN
            INSERT INTO Gateways (OrganizationId, GatewayId, GatewayPassword, CreatedBy)
            VALUES (OrganizationId, GatewayId, GatewayPassword, UserId);
        ELSEIF Operation = 'Update' THEN
            UPDATE Gateways g SET g.GatewayId = GatewayId, g.GatewayPassword = GatewayPassword
            WHERE g.GatewayMasterId = GatewayMasterId AND g.OrganizationId = OrganizationId;
        ELSEIF Operation = 'Delete' THEN
            DELETE FROM Gateways WHERE Gateways.GatewayMasterId = GatewayMasterId AND Gateways.OrganizationId = OrganizationId;
        END IF;
        SELECT g.GatewayMasterId, g.GatewayId, g.GatewayPassword FROM Gateways g
        WHERE g.OrganizationId = OrganizationId ORDER BY g.GatewayId;
    END IF;
END //

DELIMITER ;
