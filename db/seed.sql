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
-- Rows for ConfigurationFacade.2.cs and ConfigurationFacade.3.cs
INSERT INTO UserGroups (UserGroupId, OrganizationId, UserGroupName) VALUES (20001, 1, 'Drivers');
INSERT INTO UserGroupPrivileges (UserGroupId, ModuleId, OperationTypeId) VALUES (20001, 4, 15), (20001, 7, 15);
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, LandingModuleId)
VALUES (20001, 1, 'driver20', 'Driver@20', 'Dana', 'Driver', 20001, 7),
       (20002, 1, 'clerk20', 'Clerk@20', 'Carl', 'Clerk', 1, NULL),
       (20003, 1, 'guard20', 'Guard@20', 'Gina', 'Guard', 1, NULL);
INSERT INTO Fleets (FleetId, OrganizationId, FleetName, Description, IsNotify, IsWarning) VALUES
    (20001, 1, 'North Fleet', 'Buses of the north depot', 1, 1), (20002, 1, 'South Fleet', 'Vans of the south depot', 0, 0);
INSERT INTO VehicleTypes (VehicleTypeId, VehicleTypeName) VALUES (20001, 'Bus'), (20002, 'Van');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, CustomerId, OrganizationId, Vin, LicensePlate, VehicleTypeId)
VALUES (20001, 20001, 'Bus 20001', 'School Board', 20001, 1, 'VIN20001', 'DXB-20001', 20001),
       (20002, 0, 'Van 20002', NULL, NULL, 1, 'VIN20002', 'DXB-20002', 20002),
       (20004, 0, 'Van 20004', NULL, NULL, 1, 'VIN20004', 'DXB-20004', 20002);
INSERT INTO Notifications (OwnerType, OwnerId, Email, MobileNo) VALUES ('Fleet', 20001, 'north@fleet.test', '0500020001');
INSERT INTO FleetUsers (FleetId, UserId, AssignedBy, DateTimeAssigned) VALUES (20001, 20001, 1, '2026-12-01 08:00:00');
INSERT INTO CostTypes (CostTypeId, CostTypeName) VALUES (20001, 'Fixed'), (20002, 'Variable');
INSERT INTO Costs (CostId, OrganizationId, CostName, CostDesc, CostTypeId, CreatedBy)
VALUES (20001, 1, 'Insurance', 'Yearly insurance', 20001, 1), (20002, 1, 'Fuel', 'Diesel', 20002, 1);
INSERT INTO VehicleCosts (BoxId, CostId, FleetId, Amount, ProcessedBy) VALUES (20001, 20001, 20001, 1200.00, 1);
INSERT INTO Sensors (BoxId, SensorId, SensorName) VALUES (20001, 1, 'Door'), (20001, 2, 'Ignition');
INSERT INTO Outputs (BoxId, OutputId, OutputName) VALUES (20001, 1, 'Buzzer'), (20001, 2, 'Immobiliser');
INSERT INTO Titles (TitleId, TitleName) VALUES (20001, 'Mr'), (20002, 'Ms');
INSERT INTO ItemTypes (ItemTypeId, OrganizationId, ItemTypeName) VALUES (20001, 1, 'First Aid Kit'), (20002, 1, 'Fire Extinguisher');
INSERT INTO Items (ItemId, ItemTypeId, ItemName) VALUES (20001, 20001, 'Bandage'), (20002, 20001, 'Scissors'), (20003, 20002, 'Extinguisher 2kg');
INSERT INTO EquipmentAssignments (BoxId, ItemTypeId, AssignedBy, DateTimeAssigned) VALUES (20001, 20001, 1, '2026-12-01 08:00:00');
INSERT INTO EquipmentItems (BoxId, ItemId, Remarks, UpdatedBy) VALUES (20001, 20001, 'Checked', 1);
INSERT INTO rvlfStudentMaster (StudentMasterID, StudentID, StudentFirstName, StudentLastName, OrganizationID, BoxId)
VALUES (20001, 'S-20001', 'Amal', 'Aziz', 1, 20001), (20002, 'S-20002', 'Bilal', 'Bakr', 1, 20001),
       (20003, 'S-20003', 'Carla', 'Cruz', 1, NULL);
INSERT INTO StudentEvents (StudentMasterID, BoxId, EventType, DateTimeEvent) VALUES
    (20001, 20001, 'In', '2026-12-01 07:10:00'), (20001, 20001, 'Out', '2026-12-01 07:50:00'),
    (20002, 20001, 'In', '2026-12-01 07:15:00'), (20002, 20001, 'Out', '2026-12-01 07:55:00');
