-- The smallest data that lets a person log in and try the pages.
INSERT INTO Organizations (OrganizationId, OrganizationName) VALUES (1, 'Demo Transport');
INSERT INTO UserGroups (UserGroupId, OrganizationId, UserGroupName) VALUES (1, 1, 'Administrators');
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId)
VALUES (1, 1, 'admin', 'Admin@123', 'Fleet', 'Administrator', 1, 1);
INSERT INTO Modules (ModuleId, ModuleName, PageUrl) VALUES
    (4, 'Alerts', '~/Forms/AlertsPage.aspx'), (5, 'Trip Sheet', '~/Forms/TripSheetMenu.aspx'),
    (7, 'Route Panel', '~/Forms/RoutePanel.aspx'), (12, 'RFID Assignment', '~/Forms/RFIDAssignment.aspx'),
    (22, 'Send Commands', '~/Forms/SendCommands.aspx'), (26, 'Command History', '~/Forms/SendCommands.aspx'),
    (27, 'RFID Drivers', '~/Forms/RFIDAssignment.aspx'), (28, 'Alert Settings', '~/Forms/AlertsPage.aspx'),
    (29, 'Service History', '~/Forms/VehicleMaintenanceHistory.aspx'), (51, 'Spares Request', '~/Forms/SparesRequest.aspx'),
    (58, 'Inventory', '~/Forms/SparesRequest.aspx');
-- The administrators may do every operation that the pages check, in every module.
INSERT INTO UserGroupPrivileges (UserGroupId, ModuleId, OperationTypeId)
SELECT 1, m.ModuleId, o.OperationTypeId FROM Modules m CROSS JOIN (
    SELECT 15 AS OperationTypeId UNION SELECT 17 UNION SELECT 18 UNION SELECT 20 UNION SELECT 21
    UNION SELECT 129 UNION SELECT 130 UNION SELECT 175 UNION SELECT 177 UNION SELECT 178 UNION SELECT 193
    UNION SELECT 354 UNION SELECT 365 UNION SELECT 366 UNION SELECT 369 UNION SELECT 370) o;
INSERT INTO PopupNews (Title, Description, DateTimeCreated)
VALUES ('Welcome', 'Fleet tracking is ready for use.', '2026-12-01 00:00:00');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (1, 1, 'Main Fleet');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName) VALUES (1001, 1, 'Truck 01', 'Demo Customer');
INSERT INTO AlarmLevels (AlarmLevelId, AlarmLevelName)
VALUES (1, 'Information'), (2, 'Warning'), (3, 'Electrical Trip'), (4, 'Shutdown');
INSERT INTO Alarms (BoxId, AlarmLevelId, AlarmDesc, DateTimeCreated)
VALUES (1001, 2, 'Over speed', '2026-12-01 08:30:00'), (1001, 4, 'Engine shutdown', '2026-12-02 10:00:00');
INSERT INTO AuditTA_Tables (TableId, TableName) VALUES (1, 'Users'), (2, 'Vehicles');
INSERT INTO AuditTA_Columns (ColumnId, TableId, ColumnName)
VALUES (1, 1, 'UserName'), (2, 1, 'Password'), (3, 2, 'VehicleDescription'), (4, 2, 'FleetId');
-- Rows for FleetMaintenanceFacade.cs, InventoryMgmtFacade.cs and KPIFacade.cs
UPDATE Users SET Email = 'admin@localhost' WHERE UserId = 1;
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId, Email)
VALUES (16001, 1, 'workshop16', 'Workshop@16', 'Wendy', 'Workshop', 1, 16000, 'workshop16@localhost');
INSERT INTO UserLogins (LoginId, SessionId, UserId, OrganizationId, LoginType, DateTimeLogin)
VALUES (16001, 'session-16', 16001, 1, 'Web', '2026-12-01 08:00:00');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (16000, 1, 'Workshop Fleet');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName) VALUES
    (16001, 16000, 'Van 16', 'Demo Customer'), (16002, 16000, 'Truck 16', 'Demo Customer');
INSERT INTO MaintenanceServices (ServiceId, OrganizationId, ServiceName, Description) VALUES
    (16001, 1, 'Oil change', 'Engine oil and filter'), (16002, 1, 'Brake check', 'Pads and discs');
INSERT INTO MaintenanceServiceCategories (ServiceCategoryId, OrganizationId, ServiceCategoryName, Description)
VALUES (16001, 1, 'Engine', 'Engine care');
INSERT INTO MaintenanceCategoryServices (ServiceCategoryId, ServiceId) VALUES (16001, 16001);
INSERT INTO MaintenancePlans (PlanId, OrganizationId, PlanName, Description, IsRecurring, TotalPlannedCost, CreatedDateTime)
VALUES (16001, 1, 'Monthly service', 'Every 30 days or 5000 km', 1, 50, '2026-11-01 00:00:00');
INSERT INTO MaintenancePlanCategories (PlanId, ServiceCategoryId, IntervalDays, IntervalKm) VALUES (16001, 16001, 30, 5000);
INSERT INTO MaintenancePlanServices (PlanId, ServiceCategoryId, ServiceId, PlannedCost) VALUES (16001, 16001, 16001, 50);
INSERT INTO VehicleMaintenancePlans (VehiclePlanId, PlanId, BoxId, IsActive, AssignedBy, AssignedDate)
VALUES (16001, 16001, 16001, 1, 1, '2026-10-16 00:00:00');
INSERT INTO VehicleServices (ServiceDetailsId, BoxId, VehiclePlanId, PlanId, ServiceCategoryId, ServiceType, Status,
    ScheduledFromDate, DueOnDate, StartReading, DueOnReading, ExecutionOnDate, CurrentReading, TotalPlannedCost,
    TotalActualCost, Comments)
VALUES (16001, 16001, 16001, 16001, 16001, 1, 2, '2026-10-16', '2026-11-15', 0, 5000, '2026-11-15 10:00:00', 900, 50, 55, 'Done on time'),
       (16002, 16001, 16001, 16001, 16001, 1, 1, UTC_DATE() - INTERVAL 28 DAY, UTC_DATE() + INTERVAL 2 DAY, 900, 5900, NULL, NULL, 50, NULL, NULL);
INSERT INTO VehicleServiceItems (ServiceDetailsId, ServiceId, PlannedCost, ActualCost, IsServiced, ServicedOn)
VALUES (16001, 16001, 50, 55, 1, '2026-11-15 10:00:00'), (16002, 16001, 50, NULL, 0, NULL);
INSERT INTO ManualEntries (ManualEntryId, BoxId, FromDate, ToDate, EngineHours, KilometersRun, Comments, CreatedBy, CreatedDateTime)
VALUES (16001, 16001, '2026-11-01', '2026-11-30', 40, 1200, 'November log', 1, '2026-12-01 00:00:00');
INSERT INTO UnregisteredUsers (UnregisteredUserId, OrganizationId, UserName, DisplayName, Email)
VALUES (16001, 1, 'fleet.owner', 'Fleet Owner', 'owner16@localhost');
INSERT INTO Vendors (VendorId, OrganizationId, VendorName) VALUES (16001, 1, 'Quick Parts');
INSERT INTO WorkOrderTypes (WOTypeId, WOTypeName) VALUES (1, 'Preventive'), (2, 'Breakdown');
INSERT INTO WorkOrders (WOGenId, WONo, OrganizationId, VehiclePlanId, WOTypeId, VendorId, StartDate, AssignedTo,
    Remarks, CreatedBy, CreatedDatetime)
VALUES (16001, 'WO16001', 1, 16001, 1, 16001, '2026-12-10', 16001, 'Monthly service due', 1, '2026-12-09 09:00:00');
INSERT INTO UOM (UOMId, OrganizationId, UOMName) VALUES (16001, 1, 'Nos');
INSERT INTO ItemCategories (ItemCategoryId, OrganizationId, ItemCategoryName) VALUES (16001, 1, 'Filters');
INSERT INTO ItemTypes (ItemTypeId, OrganizationId, ItemTypeName) VALUES (16001, 1, 'Compressor');
INSERT INTO Items (ItemId, ItemTypeId, ItemName, OrganizationId, ItemCategoryId, UOMId, ItemCode, SlNo, Quantity, ReorderLevel)
VALUES (16001, 16001, 'Oil filter', 1, 16001, 16001, 'OF-1', 'S-100', 10, 5),
       (16002, 16001, 'Air filter', 1, 16001, 16001, 'AF-1', 'S-200', 2, 5);
INSERT INTO EquipmentAssignments (BoxId, ItemTypeId, AssignedBy) VALUES (16001, 16001, 1);
INSERT INTO SparesRequests (RequestID, OrganizationId, RequestBy, RequestDate) VALUES (16001, 1, 16001, '2026-12-05 12:00:00');
INSERT INTO SparesRequestItems (RequestID, DeviceID, EquipmentID, ItemsID, TotalQty)
VALUES (16001, 16001, 16001, '16001,16002', '16001,16002$2,1');
INSERT INTO KPIs (KpiId, KpiName, Description) VALUES (1, 'Vehicles', 'Vehicles tracked'),
    (2, 'Open alarms', 'Alarms not yet closed'), (3, 'Overdue services', 'Scheduled services past due'),
    (4, 'Open work orders', 'Work orders not yet closed');
INSERT INTO KPIFilters (FilterId, FilterName) VALUES (1, 'Fleet'), (2, 'Vehicle'), (3, 'Period');
INSERT INTO KPIAssignments (AssignmentId, KpiId, UserId, OrganizationId, CustTitle, FleetId, FilterIds, Position)
VALUES (16001, 1, 1, 1, 'Workshop vehicles', 16000, '1', 1), (16002, 3, 1, 1, NULL, 16000, '1,2', 2);
