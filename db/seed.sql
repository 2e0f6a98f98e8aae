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
-- Rows for ConfigurationFacade.7.cs and configurationFacade.8.cs: the employee transport of branch
-- (organisation) 22000 with its fleet 22000: shifts, a zone, routes, localities, an office, a manager
-- and two employees, vehicles (one of vendor 22001), scheduled and unscheduled requests, leave, an
-- exception day; and its transport desk user, logged in under web session 'session-22'.
INSERT INTO Organizations (OrganizationId, OrganizationName) VALUES (22000, 'Transport Branch');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (22000, 22000, 'Staff Buses');
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId)
VALUES (22001, 22000, 'transport22', 'Desk@22', 'Transport', 'Desk', 1, 22000);
INSERT INTO UserLogins (LoginId, SessionId, UserId, OrganizationId, LoginType, DateTimeLogin)
VALUES (22001, 'session-22', 22001, 22000, 'Web', '2026-12-13 08:00:00');
INSERT INTO Shifts (ShiftId, OrganizationId, ShiftName, ShiftInTime, ShiftOutTime)
VALUES (22001, 22000, 'Morning', '09:00:00', '18:00:00'), (22002, 22000, 'Night', '21:00:00', '06:00:00');
INSERT INTO Zones (ZoneId, OrganizationId, ZoneName) VALUES (22001, 22000, 'North');
INSERT INTO Routes (RouteId, OrganizationId, RouteName, DisplayName, Description, VendorId)
VALUES (22001, 22000, 'R1 North', 'North loop', 'Green Park and around', 22001),
       (22002, 22000, 'R2 South', 'South loop', NULL, NULL);
INSERT INTO Localities (LocalityId, OrganizationId, LocalityName, DisplayName, Latitude, Longitude, ZoneId, RouteId)
VALUES (22001, 22000, 'Green Park', 'Green Park', 28.5590, 77.2060, 22001, 22001),
       (22002, 22000, 'Hauz Khas', 'Hauz Khas', 28.5494, 77.2001, NULL, NULL),
       (22003, 22000, 'Saket', 'Saket', 28.5245, 77.2066, NULL, NULL);
INSERT INTO OfficeLocations (OfficeLocationId, OrganizationId, OfficeName, Address, Latitude, Longitude)
VALUES (22001, 22000, 'Head Office', 'Nehru Place', 28.5491, 77.2533);
INSERT INTO Employees (EmployeeId, OrganizationId, EmployeeCode, FirstName, LastName, DisplayName, MobileNumber,
    Address, Latitude, Longitude, LocalityId, ZoneId, OfficeLocationId, DateOfJoin, ShiftId, EmailId, ReportTo, UserName, Password)
VALUES (22001, 22000, 'E22001', 'Maya', 'Rao', 'Maya', '9800022001', 'Saket', 28.5250, 77.2070, 22003, NULL, 22001,
        '2024-01-01', 22001, 'maya@example.com', NULL, 'maya22', 'Maya@22'),
       (22002, 22000, 'E22002', 'Ravi', 'Kumar', 'Ravi', '9800022002', 'Green Park', 28.5585, 77.2055, 22001, 22001, 22001,
        '2024-02-01', 22001, 'ravi@example.com', 22001, 'ravi22', 'Ravi@22'),
       (22003, 22000, 'E22003', 'Anita', 'Das', 'Anita', '9800022003', 'Hauz Khas market', NULL, NULL, NULL, NULL, 22001,
        '2024-03-01', 22001, 'anita@example.com', 22001, 'anita22', 'Anita@22');
INSERT INTO VehicleMakes (MakeId, MakeName) VALUES (22001, 'Tata');
INSERT INTO VehicleModels (ModelId, MakeId, ModelName) VALUES (22001, 22001, 'Winger');
INSERT INTO VehicleTypes (VehicleTypeId, VehicleTypeName) VALUES (22001, 'Bus'), (22002, 'Van');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, DisplayName, CapacityValue, VehicleTypeId, LicensePlate, MakeId,
    ModelId, EngineNo, ChassisNo)
VALUES (22001, 22000, 'Bus 22', 'Bus 22', 30, 22001, 'DL01AB2201', 22001, 22001, 'ENG22001', 'CH22001'),
       (22002, 22000, 'Van 22', 'Van 22', 10, 22002, 'DL01AB2202', NULL, NULL, 'ENG22002', 'CH22002');
INSERT INTO VendorVehicles (VendorVehicleId, VendorId, BoxId, OrganizationId, DateTimeAssigned, IsActive)
VALUES (22001, 22001, 22001, 22000, '2026-12-01 00:00:00', 1);
INSERT INTO VehicleRequisitions (RequisitionId, EmployeeId, IsScheduled, RequisitionDate, RequisitionToDate,
    RequisitionService, ManagerAction, OfficeLocationId)
VALUES (22001, 22002, 1, '2026-12-01', '2026-12-31', 'Both', 'A', 22001),
       (22002, 22003, 1, '2026-12-01', '2026-12-31', 'Pickup', 'P', 22001);
INSERT INTO VehicleRequisitions (RequisitionId, EmployeeId, IsScheduled, RequisitionDate, RequisitionService,
    FromPlace, ToPlace, Purpose, FromTime, ToTime, NoPeopleTravelled, OfficeLocationId)
VALUES (22003, 22002, 0, '2026-12-20', 'Pickup', 'Head Office', 'Airport', 'Client visit', '14:00:00', '16:00:00', 2, 22001);
INSERT INTO EmployeeLeaves (LeaveId, EmployeeId, LeaveFromDate, LeaveToDate, Status)
VALUES (22001, 22003, '2026-12-24', '2026-12-26', 'Approved');
INSERT INTO ExceptionDays (EmployeeId, ExceptionDate, ShiftInTime, ShiftOutTime)
VALUES (22002, '2026-12-15', '10:00:00', '19:00:00');
