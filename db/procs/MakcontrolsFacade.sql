-- Procedures called by MakcontrolsFacade.cs.
DELIMITER //

-- Adds a device (no EquipmentID) or updates one, and replaces its notification list with the rows
-- of the XML the facade writes (<DocumentElement><Notification><UserName/><Email/><Mobile/>...).
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveDeviceMgmt(EquipmentID BIGINT, Sno VARCHAR(50), bigboxid BIGINT,
    EquipmentName VARCHAR(100), CustomerID BIGINT, bigFleetId BIGINT, ProductId BIGINT, SubProductId BIGINT,
    LocationId BIGINT, OrgId BIGINT, UserID BIGINT, tblNotificationsList LONGTEXT)
BEGIN
    DECLARE id BIGINT DEFAULT NULLIF(EquipmentID, 0);
    DECLARE n INT;
    DECLARE i INT DEFAULT 1;
    IF id IS NULL THEN
        INSERT INTO Equipment (OrganizationId, CustomerId, FleetId, BoxId, Sno, EquipmentName, ProductId,
               SubProductId, LocationId, CreatedBy, DateTimeCreated)
        VALUES (OrgId, NULLIF(CustomerID, 0), NULLIF(bigFleetId, 0), NULLIF(bigboxid, 0), Sno, EquipmentName,
               NULLIF(ProductId, 0), NULLIF(SubProductId, 0), NULLIF(LocationId, 0), UserID, NOW());
        SET id = LAST_INSERT_ID();
    ELSE
        UPDATE Equipment e SET e.CustomerId = NULLIF(CustomerID, 0), e.FleetId = NULLIF(bigFleetId, 0),
               e.BoxId = NULLIF(bigboxid, 0), e.Sno = Sno, e.EquipmentName = EquipmentName,
               e.ProductId = NULLIF(ProductId, 0), e.SubProductId = NULLIF(SubProductId, 0),
               e.LocationId = NULLIF(LocationId, 0)
        WHERE e.EquipmentId = id AND e.OrganizationId = OrgId;
    END IF;
    DELETE FROM EquipmentNotifications WHERE EquipmentNotifications.EquipmentId = id;
    SET n = IFNULL(ExtractValue(tblNotificationsList, 'count(/DocumentElement/Notification)'), 0);
    WHILE i <= n DO
        INSERT INTO EquipmentNotifications (EquipmentId, UserName, Email, Mobile)
        VALUES (id, ExtractValue(tblNotificationsList, CONCAT('/DocumentElement/Notification[', i, ']/UserName')),
                ExtractValue(tblNotificationsList, CONCAT('/DocumentElement/Notification[', i, ']/Email')),
                NULLIF(ExtractValue(tblNotificationsList, CONCAT('/DocumentElement/Notification[', i, ']/Mobile')), ''));
        SET i = i + 1;
    END WHILE;
END //

-- Stores a device's rated power and tariff, and replaces its shifts with the rows of the XML
-- (<DocumentElement><Shift><ShiftName/><ShiftInTime/><ShiftOutTime/>...) when one is sent.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveEnergyConsumption(EquipmentID BIGINT, RatedPower DECIMAL(12,2),
    TariffPerUnit DECIMAL(12,2), tblShift LONGTEXT)
BEGIN
    DECLARE n INT;
    DECLARE i INT DEFAULT 1;
    UPDATE Equipment e SET e.RatedPower = RatedPower, e.TariffPerUnit = TariffPerUnit WHERE e.EquipmentId = EquipmentID;
    IF IFNULL(tblShift, '') <> '' THEN
        DELETE FROM EquipmentShifts WHERE EquipmentShifts.EquipmentId = EquipmentID;
        SET n = ExtractValue(tblShift, 'count(/DocumentElement/Shift)');
        WHILE i <= n DO
            INSERT INTO EquipmentShifts (EquipmentId, ShiftName, ShiftInTime, ShiftOutTime)
            VALUES (EquipmentID, ExtractValue(tblShift, CONCAT('/DocumentElement/Shift[', i, ']/ShiftName')),
                    ExtractValue(tblShift, CONCAT('/DocumentElement/Shift[', i, ']/ShiftInTime')),
                    ExtractValue(tblShift, CONCAT('/DocumentElement/Shift[', i, ']/ShiftOutTime')));
            SET i = i + 1;
        END WHILE;
    END IF;
END //

-- Result: how many devices of the organisation already have this serial number, box or name
-- (0 when none, or when nothing is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_CheckDeviceInfo(Sno VARCHAR(50), bigboxid BIGINT, vcEquipDescription VARCHAR(100),
    bigOrganizationID BIGINT)
BEGIN
    SELECT COUNT(*) AS Result FROM Equipment e
    WHERE e.OrganizationId = bigOrganizationID
      AND (e.Sno = Sno OR e.BoxId = NULLIF(bigboxid, 0) OR e.EquipmentName = vcEquipDescription);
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
-- Save stores the limits of ParameterId; then the device's configured limits.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveAlarmConfig(Operation VARCHAR(10), EquipmentID BIGINT, ParameterId BIGINT,
    MinLimit DECIMAL(12,2), MaxLimit DECIMAL(12,2), AlarmLevelId INT, UserID BIGINT)
BEGIN
    IF Operation = 'Save' THEN
        DELETE FROM AlarmConfigs WHERE AlarmConfigs.EquipmentId = EquipmentID AND AlarmConfigs.ParameterId = ParameterId;
        INSERT INTO AlarmConfigs (EquipmentId, ParameterId, MinLimit, MaxLimit, AlarmLevelId, UpdatedBy)
        VALUES (EquipmentID, ParameterId, MinLimit, MaxLimit, AlarmLevelId, UserID);
    END IF;
    SELECT a.AlarmConfigId, a.EquipmentId, a.ParameterId, p.ParameterName, a.MinLimit, a.MaxLimit,
           a.AlarmLevelId, l.AlarmLevelName
    FROM AlarmConfigs a
    JOIN Parameters p ON p.ParameterId = a.ParameterId
    LEFT JOIN AlarmLevels l ON l.AlarmLevelId = a.AlarmLevelId
    WHERE a.EquipmentId = EquipmentID
    ORDER BY p.ParameterName;
END //

-- The devices of an organisation by serial number, device, customer, fleet (any left NULL: all),
-- and configured state (NewEdit New: no energy settings yet, Edit: with them, else both); then who
-- is notified about each.
CREATE OR REPLACE PROCEDURE EquipmentList(sno VARCHAR(50), EquipmentID BIGINT, OrgId BIGINT, CustomerID BIGINT,
    bigFleetId BIGINT, NewEdit VARCHAR(10))
BEGIN
    CREATE OR REPLACE TEMPORARY TABLE tmpEquipment AS
    SELECT e.EquipmentId AS EquipmentID, e.EquipmentName, e.Sno, e.BoxId, v.VehicleDescription,
           e.CustomerId, c.CustomerName, e.FleetId, f.FleetName, e.ProductId, p.ProductName,
           e.SubProductId, s.SubProductName, e.LocationId, l.LocationName, e.RatedPower, e.TariffPerUnit
    FROM Equipment e
    LEFT JOIN Vehicles v ON v.BoxId = e.BoxId
    LEFT JOIN Customers c ON c.CustomerId = e.CustomerId
    LEFT JOIN Fleets f ON f.FleetId = e.FleetId
    LEFT JOIN Products p ON p.ProductId = e.ProductId
    LEFT JOIN SubProducts s ON s.SubProductId = e.SubProductId
    LEFT JOIN EquipmentLocations l ON l.LocationId = e.LocationId
    WHERE e.OrganizationId = OrgId
      AND (sno IS NULL OR e.Sno = sno)
      AND (NULLIF(EquipmentID, 0) IS NULL OR e.EquipmentId = EquipmentID)
      AND (NULLIF(CustomerID, 0) IS NULL OR e.CustomerId = CustomerID)
      AND (NULLIF(bigFleetId, 0) IS NULL OR e.FleetId = bigFleetId)
      AND (IFNULL(NewEdit, '') NOT IN ('New', 'Edit') OR (NewEdit = 'New') = (e.RatedPower IS NULL))
    ORDER BY e.EquipmentName;
    SELECT * FROM tmpEquipment;
    SELECT n.EquipmentId AS EquipmentID, n.UserName, n.Email, n.Mobile
    FROM EquipmentNotifications n JOIN tmpEquipment t ON t.EquipmentID = n.EquipmentId
    ORDER BY n.EquipmentId, n.UserName;
    DROP TEMPORARY TABLE tmpEquipment;
END //

-- The organisation's devices (see EquipmentList) by serial number, device and fleet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBriteroDevices(sno VARCHAR(50), EquipmentID BIGINT, UserID BIGINT,
    OrgId BIGINT, bigFleetId BIGINT)
BEGIN
    CALL EquipmentList(sno, EquipmentID, OrgId, NULL, bigFleetId, NULL);
END //

-- The same for equipment management, also by customer.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBriteroDevices_MngEquip(sno VARCHAR(50), EquipmentID BIGINT, UserID BIGINT,
    OrgId BIGINT, CustomerID BIGINT, bigFleetId BIGINT)
BEGIN
    CALL EquipmentList(sno, EquipmentID, OrgId, CustomerID, bigFleetId, NULL);
END //

-- The same for system configuration: NewEdit New the devices not configured yet, Edit the others.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetBriteroDevicesForSystemConfig(sno VARCHAR(50), EquipmentID BIGINT,
    UserID BIGINT, OrgId BIGINT, CustomerID BIGINT, bigFleetId BIGINT, NewEdit VARCHAR(10))
BEGIN
    CALL EquipmentList(sno, EquipmentID, OrgId, CustomerID, bigFleetId, NewEdit);
END //

-- The parameters the organisation's devices report, then the latest value of each parameter of
-- each of its vehicles.
CREATE OR REPLACE PROCEDURE rvlf_sp_Getparam(bigOrganizationID BIGINT)
BEGIN
    SELECT p.ParameterId, p.ParameterName, p.Unit FROM Parameters p
    WHERE p.OrganizationId IS NULL OR p.OrganizationId = bigOrganizationID
    ORDER BY p.ParameterName;
    SELECT pv.BoxId, v.VehicleDescription, pv.ParameterId, p.ParameterName, pv.ParamValue, p.Unit, pv.DateTimeReceived
    FROM ParameterValues pv
    JOIN Parameters p ON p.ParameterId = pv.ParameterId
    JOIN Vehicles v ON v.BoxId = pv.BoxId
    JOIN Fleets f ON f.FleetId = v.FleetId
    WHERE f.OrganizationId = bigOrganizationID
      AND pv.DateTimeReceived = (SELECT MAX(x.DateTimeReceived) FROM ParameterValues x
                                 WHERE x.BoxId = pv.BoxId AND x.ParameterId = pv.ParameterId)
    ORDER BY pv.BoxId, p.ParameterName;
END //

-- The sub-products (of one product when given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetSubProduct(ProductId BIGINT)
BEGIN
    SELECT s.SubProductId, s.SubProductName, s.ProductId FROM SubProducts s
    WHERE ProductId IS NULL OR s.ProductId = ProductId
    ORDER BY s.SubProductName;
END //

-- The locations equipment may stand at (for one product when given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetEquipmentLocation(ProductId BIGINT)
BEGIN
    SELECT l.LocationId, l.LocationName, l.ProductId FROM EquipmentLocations l
    WHERE ProductId IS NULL OR l.ProductId = ProductId
    ORDER BY l.LocationName;
END //

-- The organisation's devices that no box (vehicle) reports for yet.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetUnassignedEquipIds(bigUserId BIGINT, bigOrganizationId BIGINT)
BEGIN
    SELECT e.EquipmentId AS EquipmentID, e.EquipmentName, e.Sno FROM Equipment e
    WHERE e.OrganizationId = bigOrganizationId AND e.BoxId IS NULL
    ORDER BY e.EquipmentName;
END //

-- The serial numbers of the organisation's devices (of a product and fleet when given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetProductSNo(OrgID BIGINT, ProductId BIGINT, BigFleetID BIGINT)
BEGIN
    SELECT e.EquipmentId AS EquipmentID, e.Sno, e.EquipmentName, e.BoxId FROM Equipment e
    WHERE e.OrganizationId = OrgID
      AND (ProductId IS NULL OR e.ProductId = ProductId)
      AND (BigFleetID IS NULL OR e.FleetId = BigFleetID)
    ORDER BY e.Sno;
END //

-- Adds a spare order (no OrderId) or updates one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUpdateOrderSpares(OrderId BIGINT, OrgId BIGINT, UserID BIGINT,
    EquipmentID BIGINT, PartName VARCHAR(100), Quantity INT, Remarks VARCHAR(500))
BEGIN
    IF NULLIF(OrderId, 0) IS NULL THEN
        INSERT INTO SpareOrders (OrganizationId, EquipmentId, PartName, Quantity, Remarks, OrderedBy, DateTimeOrdered)
        VALUES (OrgId, EquipmentID, PartName, Quantity, Remarks, UserID, NOW());
    ELSE
        UPDATE SpareOrders o SET o.EquipmentId = EquipmentID, o.PartName = PartName, o.Quantity = Quantity,
               o.Remarks = Remarks
        WHERE o.OrderId = OrderId AND o.OrganizationId = OrgId;
    END IF;
END //

-- The organisation's spare orders (one when OrderId is given), newest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetOrderedSpares(OrderId BIGINT, UserID BIGINT, OrgId BIGINT)
BEGIN
    SELECT o.OrderId, o.EquipmentId AS EquipmentID, e.EquipmentName, e.Sno, o.PartName, o.Quantity, o.Remarks,
           u.UserName AS OrderedBy, o.DateTimeOrdered
    FROM SpareOrders o
    JOIN Equipment e ON e.EquipmentId = o.EquipmentId
    LEFT JOIN Users u ON u.UserId = o.OrderedBy
    WHERE o.OrganizationId = OrgId AND (OrderId IS NULL OR o.OrderId = OrderId)
    ORDER BY o.OrderId DESC;
END //

-- Removes a spare order of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteSpareOrders(OrderId BIGINT, UserId BIGINT, Orgid BIGINT)
BEGIN
    DELETE FROM SpareOrders WHERE SpareOrders.OrderId = OrderId AND OrganizationId = Orgid;
END //

-- Adds a service report (no FSRID) or updates one.
CREATE OR REPLACE PROCEDURE rvlf_sp_SaveUpdateServiceLog(FSRID BIGINT, OrgId BIGINT, UserID BIGINT,
    EquipmentID BIGINT, ServiceDate DATETIME, Engineer VARCHAR(100), Remarks VARCHAR(500))
BEGIN
    IF NULLIF(FSRID, 0) IS NULL THEN
        INSERT INTO ServiceLogs (OrganizationId, EquipmentId, ServiceDate, Engineer, Remarks, CreatedBy)
        VALUES (OrgId, EquipmentID, ServiceDate, Engineer, Remarks, UserID);
    ELSE
        UPDATE ServiceLogs s SET s.EquipmentId = EquipmentID, s.ServiceDate = ServiceDate, s.Engineer = Engineer,
               s.Remarks = Remarks
        WHERE s.FSRID = FSRID AND s.OrganizationId = OrgId;
    END IF;
END //

-- The organisation's service reports (one when FSRID is given), latest service first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetServiceLog(FSRID BIGINT, UserID BIGINT, OrgId BIGINT)
BEGIN
    SELECT s.FSRID, s.EquipmentId AS EquipmentID, e.EquipmentName, e.Sno, s.ServiceDate, s.Engineer, s.Remarks
    FROM ServiceLogs s JOIN Equipment e ON e.EquipmentId = s.EquipmentId
    WHERE s.OrganizationId = OrgId AND (FSRID IS NULL OR s.FSRID = FSRID)
    ORDER BY s.ServiceDate DESC, s.FSRID DESC;
END //

-- Removes a service report of the organisation.
CREATE OR REPLACE PROCEDURE rvlf_sp_DeleteServiceLog(FSRID BIGINT, UserID BIGINT, OrgId BIGINT)
BEGIN
    DELETE FROM ServiceLogs WHERE ServiceLogs.FSRID = FSRID AND OrganizationId = OrgId;
END //

-- The parameter values of an incoming message or of a vehicle, of the parameters in the comma list
-- selectedVal when given, latest first.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetParamValueList(MessageInID BIGINT, selectedVal VARCHAR(4000), intVehID BIGINT)
BEGIN
    SELECT pv.MessageInId, pv.BoxId, pv.ParameterId, p.ParameterName, pv.ParamValue, p.Unit, pv.DateTimeReceived
    FROM ParameterValues pv JOIN Parameters p ON p.ParameterId = pv.ParameterId
    WHERE (MessageInID IS NULL OR pv.MessageInId = MessageInID)
      AND (intVehID IS NULL OR pv.BoxId = intVehID)
      AND (selectedVal IS NULL OR FIND_IN_SET(pv.ParameterId, selectedVal))
    ORDER BY pv.DateTimeReceived DESC, p.ParameterName;
END //

-- The work cycles of a vehicle's device in the period, then their count, minutes and energy.
CREATE OR REPLACE PROCEDURE rvlf_sp_GetAdvHistoryCycle(VehicleId BIGINT, FromDate DATETIME, ToDate DATETIME)
BEGIN
    SELECT c.CycleId, c.BoxId, c.StartTime, c.EndTime, TIMESTAMPDIFF(MINUTE, c.StartTime, c.EndTime) AS DurationMinutes,
           c.EnergyKWh
    FROM EquipmentCycles c
    WHERE c.BoxId = VehicleId AND (FromDate IS NULL OR c.StartTime >= FromDate) AND (ToDate IS NULL OR c.StartTime <= ToDate)
    ORDER BY c.StartTime;
    SELECT COUNT(*) AS CycleCount, IFNULL(SUM(TIMESTAMPDIFF(MINUTE, c.StartTime, c.EndTime)), 0) AS TotalMinutes,
           IFNULL(SUM(c.EnergyKWh), 0) AS TotalEnergyKWh
    FROM EquipmentCycles c
    WHERE c.BoxId = VehicleId AND (FromDate IS NULL OR c.StartTime >= FromDate) AND (ToDate IS NULL OR c.StartTime <= ToDate);
END //

-- The snapshot parameters with the vehicle's latest value of each.
CREATE OR REPLACE PROCEDURE RVLF_SP_GetSnapshotCMDList(VehicleId BIGINT)
BEGIN
    SELECT p.ParameterId, p.ParameterName, p.Unit,
           (SELECT pv.ParamValue FROM ParameterValues pv WHERE pv.BoxId = VehicleId AND pv.ParameterId = p.ParameterId
            ORDER BY pv.DateTimeReceived DESC LIMIT 1) AS ParamValue,
           (SELECT MAX(pv.DateTimeReceived) FROM ParameterValues pv
            WHERE pv.BoxId = VehicleId AND pv.ParameterId = p.ParameterId) AS DateTimeReceived
    FROM Parameters p WHERE p.IsSnapshot = 1
    ORDER BY p.ParameterName;
END //

-- The shifts of a device (all devices' when none is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_getShiftDetails(EquipmentID BIGINT)
BEGIN
    SELECT s.EquipmentId AS EquipmentID, s.ShiftName, s.ShiftInTime, s.ShiftOutTime FROM EquipmentShifts s
    WHERE EquipmentID IS NULL OR s.EquipmentId = EquipmentID
    ORDER BY s.EquipmentId, s.ShiftInTime;
END //

-- The compactor body of a vehicle (of all vehicles when none is given).
CREATE OR REPLACE PROCEDURE rvlf_sp_GetCompactorDetails(VehicleId BIGINT)
BEGIN
    SELECT c.BoxId, v.VehicleDescription, c.CompactorType, c.CapacityM3, c.CyclesPerLoad
    FROM Compactors c JOIN Vehicles v ON v.BoxId = c.BoxId
    WHERE VehicleId IS NULL OR c.BoxId = VehicleId
    ORDER BY c.BoxId;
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
