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
    (58, 'Inventory', '~/Forms/SparesRequest.aspx'), (101, 'Mail Server Test', '~/Forms/SendMails.aspx'),
    (102, 'Browser Notification', '~/Forms/BrowserNotification.aspx'), (103, 'Command Framing', '~/Forms/CommandtoHex.aspx');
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
-- Rows for CommandsFacade.cs and MakcontrolsFacade.cs
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (17001, 1, 'Compactor Fleet');
INSERT INTO Customers (CustomerId, OrganizationId, CustomerName) VALUES (17001, 1, 'City Waste');
INSERT INTO Sites (SiteId, CustomerId, SiteName) VALUES (17001, 17001, 'North Depot');
INSERT INTO Products (ProductId, ProductName) VALUES (17001, 'Compactor');
INSERT INTO SubProducts (SubProductId, ProductId, SubProductName) VALUES (17001, 17001, 'Rear loader'), (17002, 17001, 'Side loader');
INSERT INTO EquipmentLocations (LocationId, ProductId, LocationName) VALUES (17001, 17001, 'Yard A');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, CommAddressValue, SystemInstalled, CustomerId,
       Sno, ProductId, SubProductId, LocationId, CompactorType, CompactorCapacityM3)
VALUES (17001, 17001, 'Compactor 17', 'City Waste', '10.0.0.17:5017', 'DCL17', 17001, 'SN-17001', 17001, 17001, 17001, 'Rear loader', 16.00),
       (17002, 17001, 'Compactor 18', 'City Waste', '10.0.0.18:5018', 'DCL17', NULL, NULL, NULL, NULL, NULL, NULL, NULL);
INSERT INTO ParamRanges (BoxId, T1_Min, T1_Max, P1_Min, P1_Max) VALUES (17001, '12.5', '85.0', '35', '120');
INSERT INTO CommandTypes (BoxCmdOutTypeCode, BoxcmdTypeDesc, CommandCode, PacketInfo, ExecutionType, NoofRetries, IsGarmin)
VALUES (17001, 'Reset device', 'n', NULL, 1, 3, 0), (17002, 'Firmware update', 'OTA', NULL, 1, 1, 0),
       (17003, 'Write RFID list', 'W38', '37', 2, 3, 0), (17004, 'Set VI curve', 'VIC', NULL, 2, 3, 0),
       (17005, 'Garmin text message', 'GTXT', NULL, 1, 3, 1);
INSERT INTO VICurves (VICurveId, VICurveName) VALUES (1, 'Linear'), (2, 'Quadratic'), (3, 'Energy saving');
INSERT INTO CommandSchedules (SchedulingId, OrganizationId, CommandCode, EffectiveFrom, EffectiveTo, ExecutionType,
       NoofRetries, ExecutionOn, BoxId, CreatedBy, DateTimeCreated)
VALUES (17001, 1, 'n', '2026-12-01 06:00:00', '2026-12-01 07:00:00', 2, 3, 'Daily', 17001, 1, '2026-11-30 12:00:00');
INSERT INTO SentCommands (MessageId, BoxId, BoxCmdOutTypeCode, CommandCode, UserId, DateTimeSent, IsScheduled, SchedulingId)
VALUES (17001, 17001, 17001, 'n', 1, '2026-12-01 06:00:05', 1, 17001);
INSERT INTO PreCannedMessages (CannedId, OrganizationId, MsgType, Message, IsGarmin)
VALUES (17001, 1, 1, 'Return to depot', 0), (17002, 1, 1, 'Call the office', 0), (17003, 1, 1, 'Stop at next fuel station', 1);
INSERT INTO VehiclePreCannedMessages (BoxId, CannedId) VALUES (17001, 17001);
INSERT INTO MDTUsers (MDTUserRowId, OrganizationId, BoxId, MDTUserId, MDTUserName, MDTUserPassword)
VALUES (17001, 1, 17001, 'DRV17', 'Driver Seventeen', 'pw17');
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName) VALUES (17001, 1, 'Anna'), (17002, 1, 'Ben'), (17003, 1, 'Carl');
INSERT INTO APNSettings (CommModeId, ProviderName, DisplayName, APNName, SystemInstalled, TotalChunks)
VALUES (17001, 'Demo Mobile', 'Demo Mobile APN', 'internet.demo', 'DCL17', '2');
INSERT INTO ItemTypes (ItemTypeId, OrganizationId, ItemTypeName) VALUES (17001, 1, 'Hydraulic pump'), (17002, 1, 'Conveyor');
INSERT INTO EquipmentAssignments (BoxId, ItemTypeId, AssignedBy, DateTimeAssigned) VALUES (17001, 17001, 1, '2026-12-01 00:00:00');
INSERT INTO Controllers (ControllerId, BoxId, ControllerName) VALUES (17001, 17001, 'Main controller');
INSERT INTO TrendParams (ParamId, ControllerId, ParamName, Units, IsSnapshot)
VALUES (17001, 17001, 'Oil temperature', 'C', 1), (17002, 17001, 'Hydraulic pressure', 'bar', 0);
INSERT INTO TrendValues (ParamId, DateTimeGps, ParamValue, MessageInId)
VALUES (17001, '2026-12-01 08:00:00', 61.5, 17001), (17002, '2026-12-01 08:00:00', 110, 17001),
       (17001, '2026-12-01 09:00:00', 64.0, 17002);
INSERT INTO WorkCycles (BoxId, StartTime, EndTime, EnergyKWh)
VALUES (17001, '2026-12-01 08:00:00', '2026-12-01 08:20:00', 1.50), (17001, '2026-12-01 09:00:00', '2026-12-01 09:10:00', 0.75);
INSERT INTO SparesRequests (RequestID, OrganizationId, RequestBy, RequestDate) VALUES (17001, 1, 1, '2026-12-02 10:00:00');
INSERT INTO SparesRequestItems (RequestID, DeviceID, EquipmentID, ItemsID, TotalQty) VALUES (17001, 17001, 17001, '17001,17002', '2,1');
INSERT INTO VehicleServices (ServiceDetailsId, BoxId, ExecutionOnDate, Engineer, Comments, ModifiedBy)
VALUES (17001, 17001, '2026-12-03 00:00:00', 'Eva', 'Replaced filter', 1);
INSERT INTO Gateways (GatewayMasterId, OrganizationId, GatewayId, GatewayPassword, CreatedBy) VALUES (17001, 1, 'GW-17', 'gw', 1);
-- Rows for GeozoneFacade.cs, LandMarkFacade.cs, ReportsFacade.cs and DashboardFacade.cs
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (18001, 1, 'Delivery Fleet');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, LicensePlate, VehicleTypeId, MaxGeozones)
VALUES (18001, 18001, 'Van 18', 'Demo Customer', 'DXB 1801', 1, 2),
       (18002, 18001, 'Van 19', 'Other Customer', 'DXB 1802', 2, 10);
INSERT INTO Positions (MessageInId, BoxId, DateTimeGps, Latitude, Longitude, StreetAddress)
VALUES ('00018001-0000-0000-0000-000000000001', 18001, '2026-12-09 07:00:00', 25.100000, 55.100000, 'Al Khail Road'),
       ('00018001-0000-0000-0000-000000000002', 18001, '2026-12-10 07:00:00', 25.204800, 55.270800, 'Sheikh Zayed Road'),
       ('00018002-0000-0000-0000-000000000001', 18002, '2026-12-10 07:00:00', 25.300000, 55.400000, 'Airport Road');
INSERT INTO TimeZones (TimeZoneId, TimeZoneName, UtcOffsetMinutes)
VALUES (1, 'UTC', 0), (4, 'Gulf Standard Time', 240), (5, 'India Standard Time', 330);
INSERT INTO GeozoneCategories (CategoryId, OrganizationId, CategoryName, CategoryDescription)
VALUES (18001, 1, 'Depots', 'Where the vans are loaded');
INSERT INTO Geozones (GeozoneNo, OrganizationId, GeozoneName, GeozoneType, SeverityId, Description, Email, CategoryId, TimeZoneId, DateTimeCreated)
VALUES (18001, 1, 'Main Depot', 1, 2, 'Loading yard', 'depot@example.com', 18001, 4, '2026-12-01 00:00:00');
INSERT INTO GeozoneCoordinates (GeozoneNo, Number, Latitude, Longitude)
VALUES (18001, 1, 25.200000, 55.260000), (18001, 2, 25.210000, 55.260000), (18001, 3, 25.210000, 55.280000);
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName) VALUES (18001, 1, 'Ahmed Karim'), (18002, 1, 'Ravi Nair');
INSERT INTO VehicleRFIDDrivers (BoxId, IButtonId) VALUES (18001, 18001);
INSERT INTO BoxMessageTypes (BoxMsgInTypeId, BoxProtocolTypeId, BoxMsgInTypeName, IsViolation, CanSetSeverity)
VALUES (1, 1, 'Position', 0, 0), (2, 1, 'Over Speed', 1, 1), (3, 1, 'Command Acknowledgement', 0, 0), (4, 2, 'Harsh Braking', 1, 1);
INSERT INTO BoxMessagesIn (BoxId, BoxMsgInTypeId, Latitude, Longitude, ValidGps, MessageText, DateTimeReceived)
VALUES (18002, 3, 25.300000, 55.400000, 1, 'W38 OK', '2026-12-10 07:00:00');
INSERT INTO LandmarkCategories (CategoryId, OrganizationId, CategoryName, Description, ImagePath)
VALUES (18001, 1, 'Fuel Stations', 'Where the vans refuel', 'fuel.png');
INSERT INTO Landmarks (LandmarkId, OrganizationId, LandmarkName, Latitude, Longitude, Radius, StreetAddress, CategoryId, DateTimeCreated)
VALUES (18001, 1, 'Zayed Fuel Station', 25.205000, 55.271000, 500, 'Sheikh Zayed Road', 18001, '2026-12-01 00:00:00');
INSERT INTO Alarms (BoxId, AlarmLevelId, AlarmDesc, DateTimeCreated)
VALUES (18001, 3, 'Geozone exit', '2026-11-20 09:00:00'), (18002, 2, 'Over speed', '2026-11-21 11:00:00');
INSERT INTO ReportCategoryTypes (CategoryTypesId, CategoryTypeName) VALUES (1, 'Alarms'), (2, 'Trips');
INSERT INTO ReportTypes (ReportTypesId, CategoryTypesId, ReportTypeName, IsTalmelinAdminOnly)
VALUES (1, 1, 'Alarm Summary', 0), (2, 2, 'Trip Details', 0), (3, 1, 'System Audit', 1);
INSERT INTO DrivingEvents (BoxId, EventType, Speed, DateTimeEvent)
VALUES (18001, 'Over Speed', 132, '2026-12-05 08:10:00'), (18001, 'Over Speed', 128, '2026-12-06 08:15:00'),
       (18001, 'Harsh Braking', NULL, '2026-12-06 09:00:00'), (18002, 'Harsh Acceleration', NULL, '2026-12-07 10:00:00');
INSERT INTO VehicleDailyDistance (BoxId, DistanceDate, DistanceKm)
VALUES (18001, '2026-12-05', 120.50), (18001, '2026-12-06', 98.00), (18002, '2026-12-06', 45.25);
INSERT INTO DashboardChartPositions (OrganizationId, UserId, ChartName, Position)
VALUES (1, NULL, 'Alarms', 1), (1, NULL, 'SpeedAlerts', 2), (1, NULL, 'DrivingBehaviour', 3), (1, NULL, 'Distance', 4), (1, NULL, 'RAG', 5);
-- Rows for ConfigurationFacade.Fleets.cs and ConfigurationFacade.Assignments.cs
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
-- Rows for ConfigurationFacade.EmployeesAndRoutes.cs and ConfigurationFacade.ShiftsAndRequisitions.cs: the employee transport of branch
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
-- Rows for ConfigurationFacade.FaresAndTyres.cs and ConfigurationFacade.TyreMappingAndFuel.cs
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName)
VALUES (25001, 1, 'Van 25', 'Demo Customer'), (25002, 1, 'Reefer 25', 'Demo Customer');
INSERT INTO VehicleTypes (VehicleTypeId, VehicleTypeName) VALUES (25001, 'Light Truck'), (25002, 'Trailer');
INSERT INTO Vendors (VendorId, OrganizationId, VendorName) VALUES (25001, 1, 'Gulf Rentals'), (25002, 1, 'Tyre House');
UPDATE Vendors SET VendorType = 'Vehicle', FuelCostPerLit = 2.50, LiterPerKm = 0.12 WHERE VendorId = 25001;
UPDATE Vendors SET VendorType = 'Tyre', City = 'Dubai', ContactNo = '04-5550101' WHERE VendorId = 25002;
INSERT INTO VendorVehicles (VendorId, BoxId, OrganizationId, ContractFrom, ContractTo, AssignedBy, DateTimeAssigned)
VALUES (25001, 25001, 1, '2026-01-01', '2026-12-31', 1, '2026-01-01 00:00:00');
INSERT INTO TripFares (TripId, VendorId, BoxId, TripDate, PackageLocation, UsersDepartment, TotalDistance, TollCharge, FuelRate, IsMaintenance)
VALUES (25001, 25001, 25001, '2026-12-01 09:00:00', 'Jebel Ali', 'Logistics', 120.50, 8.00, 2.50, 0),
       (25002, 25001, 25001, '2026-12-02 09:00:00', 'Al Quoz', 'Sales', 80.00, 4.00, 2.50, 1);
INSERT INTO GarminRoutes (RouteId, OrganizationId, BoxId, RouteName, Stops, CreatedBy, DateTimeCreated)
VALUES (25001, 1, 25001, 'Morning drops', '25.2048,55.2708;25.0657,55.1713', 1, '2026-12-01 06:00:00');
INSERT INTO SalikFares (SalikFare, DateTimeCreated) VALUES (4.00, '2026-01-01 00:00:00');
INSERT INTO Landmarks (LandmarkId, OrganizationId, LandmarkName, Latitude, Longitude, Radius)
VALUES (25001, 1, 'Depot 25', 25.204800, 55.270800, 500);
INSERT INTO Positions (MessageInId, BoxId, DateTimeGps, Latitude, Longitude, ValidGps) VALUES
    ('25000000-0000-0000-0000-000000000001', 25001, '2026-12-01 10:00:00', 25.205000, 55.271000, 1),
    ('25000000-0000-0000-0000-000000000002', 25002, '2026-12-01 10:00:00', 25.300000, 55.400000, 1),
    ('25000000-0000-0000-0000-000000000003', 25002, '2026-12-01 10:05:00', 0, 0, 0);
INSERT INTO AxleLocations (TyreLocationId, AxleId, LocationName) VALUES
    (1, 1, 'Front Left'), (2, 1, 'Front Right'), (3, 2, 'Rear Left Outer'), (4, 2, 'Rear Left Inner'),
    (5, 2, 'Rear Right Inner'), (6, 2, 'Rear Right Outer');
INSERT INTO TyreMakes (MakeId, OrganizationId, MakeName, Benefits) VALUES (25001, 1, 'Michelin', 'Long life');
INSERT INTO TyreModels (ModelId, MakeId, ModelName, VehicleTypeId, Size, Width, LifeTime)
VALUES (25001, 25001, 'X Multi', 25001, '22.5', '315', '100000');
INSERT INTO TyreStock (TyreStockId, OrganizationId, VendorId, TyreMake, TyreSize, Quantity) VALUES (25001, 1, 25002, 'Michelin', '22.5', 4);
UPDATE TyreStock SET BillNo = 'B-25', Modal = 'X Multi', PurchaseDate = '2026-11-01', Cost = 900.00, LifeTime = 100000,
    Width = '315', TotalAmount = 3600.00 WHERE TyreStockId = 25001;
INSERT INTO TyreMappings (TyreMapId, OrganizationId, TyreId, BoxId, AxleId, TyreLocationId, MappedDate, LifeTime, Odometer,
    TyreName, TID, BrandId, ModelId, VendorId, Status, CreatedBy, DateTimeCreated)
VALUES (25001, 1, 25001, 25001, 1, 1, '2026-11-05', 100000, 15000, 'FL Michelin', 'T-25001', 25001, 25001, 25002, 'Mapped', 1, '2026-11-05 00:00:00');
INSERT INTO Refrigerations (RefrigerationId, OrganizationId, RefrigerationName, RefrigerationMake, ModalNo, EngineNo, AvgFuel, Active, BoxId, CreatedBy, DateTimeCreated)
VALUES (25001, 1, 'Cold Box 25', 'Thermo King', 'T-600', 'E-25', 1.50, 1, 25002, 1, '2026-11-01 00:00:00');
INSERT INTO FuelEntries (Sno, Mode, RefId, Odometer, FuelQty, Value, FuelDate, CreatedBy, DateTimeCreated)
VALUES (25001, 2, 25001, 1200, 40, 100, '2026-12-01 08:00:00', 1, '2026-12-01 08:00:00'),
       (25002, 1, 25001, 30500, 60, 150, '2026-12-03 07:00:00', 1, '2026-12-03 07:00:00');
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
-- Rows for ConfigurationFacade.FleetAndRouteAssignments.cs
INSERT INTO Titles (TitleId, TitleName) VALUES (24001, 'Mr'), (24002, 'Ms'), (24003, 'Dr');
UPDATE Users SET TitleId = 24001 WHERE UserId = 1;
UPDATE Organizations SET ContactPerson = 'Fleet Desk', ContactEmail = 'fleet@demo.example', ContactPhone = '+1 555 0100',
    Address = '1 Depot Road' WHERE OrganizationId = 1;
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId)
VALUES (24001, 1, 'dispatcher24', 'Dispatch@24', 'Dana', 'Dispatcher', 1, 24001);
INSERT INTO UserLogins (LoginId, SessionId, UserId, OrganizationId, LoginType, DateTimeLogin) VALUES
    (24001, 'seed-session', 1, 1, 'Web', '2026-12-01 08:00:00'), (24002, 'session-24', 24001, 1, 'Web', '2026-12-01 08:00:00');
INSERT INTO Templates (TemplateId, TemplateName, Template) VALUES (24001, 'Welcome mail', 'Dear <#user#>, welcome.');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (24001, 1, 'School Buses');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName) VALUES
    (24001, 24001, 'Bus 24', 'Demo Customer'), (24002, 24001, 'Bus 25', 'Demo Customer');
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName) VALUES (24001, 1, 'Driver One');
INSERT INTO Routes (RouteId, OrganizationId, RouteName) VALUES (24001, 1, 'Morning Route'), (24002, 1, 'Evening Route');
INSERT INTO Partners (PartnerId, PartnerName, IsReseller, ContactPerson, Email) VALUES
    (24001, 'Track Resellers', 1, 'R. Seller', 'sales@resellers.example'), (24002, 'Fix Garage', 0, 'G. Rage', 'desk@garage.example');
INSERT INTO VehicleDocuments (BoxId, DocumentName, FilePath, UploadedBy, DateTimeUploaded)
VALUES (24001, 'Registration', 'Documents/24001/registration.pdf', 1, '2026-12-01 09:00:00');
-- Rows for ConfigurationFacade.SchoolsAndVendors.cs
INSERT INTO rvlfSchoolMaster (SchoolID, SchoolName, City, OrganizationID) VALUES (24001, 'Green Valley School', 'Springfield', 1);
INSERT INTO rvlfStudentMaster (StudentMasterID, StudentID, StudentFirstName, StudentLastName, SchoolID, RFID, OrganizationID,
    ParentUserId, AllowmobAccess) VALUES (24001, 'ST-001', 'Amy', 'Pond', 24001, 'RF-24001', 1, 1, 1);
INSERT INTO Stations (StationID, StationName, FleetID, SchoolID, OrganizationID) VALUES (24001, 'Oak Street Stop', 24001, 24001, 1);
INSERT INTO Landmarks (LandmarkId, OrganizationId, LandmarkName, Latitude, Longitude) VALUES (24001, 1, 'Main Depot', 25.204849, 55.270782);
INSERT INTO GarminStopStatuses (StatusId, StatusName, IsStopStatus) VALUES
    (1, 'Sent', 1), (2, 'Read', 1), (3, 'Completed', 1), (4, 'Deleted', 1), (11, 'Sent', 0), (12, 'Reached', 0);
INSERT INTO Geozones (GeozoneNo, OrganizationId, GeozoneName, DateTimeCreated) VALUES (24001, 1, 'Depot Zone', '2026-12-01 00:00:00');
INSERT INTO GeozoneVehicles (GeozoneNo, BoxId) VALUES (24001, 1001);
INSERT INTO Vendors (VendorId, OrganizationId, VendorName, FuelCostPerLit, LiterPerKm) VALUES (24001, 1, 'City Hire', 2.10, 0.2500);
INSERT INTO VendorVehicles (VendorId, BoxId, OrganizationId) VALUES (24001, 24001, 1);
INSERT INTO TyreStock (OrganizationId, VendorId, TyreMake, TyreSize, Quantity) VALUES (1, 24001, 'Roadmaster', '295/80R22.5', 12);
-- Rows for HistoryFacade.cs, MobileFacade.cs and RoutingFacade.cs (an organisation of their own)
INSERT INTO Organizations (OrganizationId, OrganizationName) VALUES (15001, 'Waste Services');
INSERT INTO UserGroups (UserGroupId, OrganizationId, UserGroupName) VALUES (15001, 15001, 'Drivers');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (15001, 15001, 'Waste Fleet');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, CustomerId, VehicleTypeId, IsAsset, CompactorType)
VALUES (15001, 15001, 'Compactor 15', 'City Council', 15001, 15002, 0, 'Rear Loader'),
       (15002, 15001, 'Generator 15', 'City Council', 15001, 15003, 1, NULL);
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId)
VALUES (15001, 15001, 'driver15', 'Driver@15', 'Dana', 'Driver', 15001, 15001);
INSERT INTO UserLogins (SessionId, UserId, OrganizationId, LoginType, DateTimeLogin)
VALUES ('android-15', 15001, 15001, 'Mobile', '2026-12-05 07:30:00');
INSERT INTO Geozones (GeozoneNo, OrganizationId, GeozoneName, Radius, DateTimeCreated)
VALUES (15001, 15001, 'Depot 15', 250, '2026-12-01 00:00:00');
INSERT INTO BoxMessageTypes (BoxMsgInTypeId, BoxProtocolTypeId, BoxMsgInTypeName, IsAdminOnly)
VALUES (15001, 1, 'MDT Message', 0), (15002, 1, 'Diagnostics', 1);
INSERT INTO Positions (MessageInId, BoxId, MessageInTypeId, DateTimeGps, Latitude, Longitude, Speed, Direction, Ignition,
    Odometer, Temperature, MessageText, SensorDetails, StreetAddress, NearestLandmark)
VALUES ('15000000-0000-0000-0000-000000000001', 15001, 1, '2026-12-05 08:00:00', 25.204800, 55.270800, 0, 0, 0, 1000.0, 21.5, NULL, NULL, 'Depot Road 1', 'Depot 15'),
       ('15000000-0000-0000-0000-000000000002', 15001, 1, '2026-12-05 08:10:00', 25.210000, 55.275000, 30, 45, 1, 1002.5, 22.0, NULL, NULL, 'Canal Street 4', NULL),
       ('15000000-0000-0000-0000-000000000003', 15001, 1, '2026-12-05 08:20:00', 25.220000, 55.280000, 50, 45, 1, 1008.0, 22.5, NULL, NULL, NULL, NULL),
       ('15000000-0000-0000-0000-000000000004', 15001, 1, '2026-12-05 08:30:00', 25.230000, 55.290000, 0, 90, 0, 1012.0, 23.0, NULL, NULL, 'Market Square', NULL),
       ('15000000-0000-0000-0000-000000000005', 15001, 15001, '2026-12-05 09:05:00', 25.230000, 55.290000, 0, 90, 0, 1012.0, 23.0, 'Arrived at bin 7', NULL, NULL, NULL),
       ('15000000-0000-0000-0000-000000000006', 15001, 1, '2026-12-05 09:10:00', 25.240000, 55.300000, 40, 0, 1, 1015.0, 23.5, NULL, 'Door,Closed,Bin lift,Down', NULL, NULL),
       ('15000000-0000-0000-0000-000000000007', 15002, 1, '2026-12-05 07:00:00', 25.204800, 55.270800, 0, 0, 1, 0.0, 30.0, NULL, NULL, 'Depot Road 1', 'Depot 15');
INSERT INTO Controllers (ControllerId, BoxId, ControllerName) VALUES (15001, 15001, 'Hydraulic Controller');
INSERT INTO TrendParams (ParamId, ControllerId, ParamName, Units)
VALUES (15001, 15001, 'Oil Pressure', 'bar'), (15002, 15001, 'Oil Temperature', 'C');
INSERT INTO TrendValues (ParamId, DateTimeGps, ParamValue)
VALUES (15001, '2026-12-05 08:10:00', 180), (15001, '2026-12-05 08:12:00', 185), (15001, '2026-12-05 08:20:00', 190),
       (15002, '2026-12-05 08:10:00', 60), (15002, '2026-12-05 08:20:00', 65);
INSERT INTO CommandTypes (BoxCmdOutTypeCode, BoxcmdTypeDesc, IsOTA, IsAdminOnly)
VALUES (15001, 'Update Position', 0, 0), (15002, 'Immobilise', 0, 1), (15003, 'Firmware Update', 1, 0);
INSERT INTO SentCommands (MessageId, BoxId, BoxCmdOutTypeCode, CommandText, UserId, DateTimeSent, DateTimeAck, AckText)
VALUES (15001, 15001, 15001, 'GETPOS', 15001, '2026-12-05 08:40:00', '2026-12-05 08:41:00', 'Position sent'),
       (15002, 15001, 15003, 'FW 2.1', 15001, '2026-12-05 09:30:00', NULL, NULL),
       (15003, 15002, 15001, 'GETPOS', 15001, '2026-12-05 07:05:00', '2026-12-05 07:06:00', 'Position sent');
-- The devices' replies as received: 15001's already shown, 15002's not yet.
INSERT INTO BoxMessagesIn (MessageInId, BoxId, BoxMsgInTypeId, Latitude, Longitude, ValidGps, MessageText, DateTimeReceived, IsRead)
VALUES (15001, 15001, 3, 25.230000, 55.290000, 1, 'Position sent', '2026-12-05 08:41:00', 1),
       (15002, 15002, 3, 25.204800, 55.270800, 1, 'Position sent', '2026-12-05 07:06:00', 0);
INSERT INTO Alarms (BoxId, AlarmLevelId, AlarmDesc, StreetAddress, DateTimeCreated)
VALUES (15001, 2, 'Harsh braking', 'Canal Street 4', '2026-12-05 08:25:00');
INSERT INTO UserFeedbacks (UserFeedbackId, UserId, FeedbackText, DateTimeCreated)
VALUES (15001, 15001, 'The map is slow in the morning', '2026-12-04 10:00:00');
INSERT INTO Divisions (DivisionId, OrganizationId, DivisionName) VALUES (15001, 15001, 'Operations');
INSERT INTO Departments (DepartmentId, DivisionId, DepartmentName) VALUES (15001, 15001, 'Collection');
INSERT INTO Shifts (ShiftId, OrganizationId, ShiftName, ShiftInTime, ShiftOutTime) VALUES (15001, 15001, 'Early', '06:00:00', '14:00:00');
INSERT INTO Zones (ZoneId, OrganizationId, ZoneName) VALUES (15001, 15001, 'North'), (15002, 15001, 'East');
INSERT INTO Employees (EmployeeId, OrganizationId, FirstName, LastName, DisplayName, DivisionId, DepartmentId, ShiftId, ZoneId, Latitude, Longitude)
VALUES (15001, 15001, 'Asha', 'Patel', 'Asha Patel', 15001, 15001, 15001, 15001, 25.25, 55.30),
       (15002, 15001, 'Ben', 'Okafor', 'Ben Okafor', 15001, 15001, 15001, 15002, 25.21, 55.35);
INSERT INTO Landmarks (LandmarkId, OrganizationId, LandmarkName, Latitude, Longitude)
VALUES (15001, 15001, 'Head Office', 25.204800, 55.270800), (15002, 15001, 'Pickup Point A', 25.250000, 55.300000);
INSERT INTO Routes (RouteId, OrganizationId, RouteName, BoxId) VALUES (15001, 15001, 'Morning Pickup North', 15001);
INSERT INTO RouteStops (RouteId, StopNo, LandmarkId) VALUES (15001, 1, 15002), (15001, 2, 15001);

-- Rows for RFIDAssignment: the device of Truck 01 (reached at ip:port through the SLS service),
-- two cards assigned to it and four that are not.
UPDATE Vehicles SET CommAddressValue = '127.0.0.1:5001', SystemInstalled = 'DCL01' WHERE BoxId = 1001;
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName, IButtonKey)
VALUES (114001, 1, 'Omar Haddad', '0A1B2C3D'), (114002, 1, 'Lena Park', '0A1B2C3E'), (114003, 1, 'Sami Aziz', '0A1B2C3F'),
       (114004, 1, 'Nour Saleh', '0A1B2C40'), (114005, 1, 'Ivan Petrov', '0A1B2C41'), (114006, 1, 'Maya Chen', '0A1B2C42');
INSERT INTO VehicleRFIDDrivers (BoxId, IButtonId) VALUES (1001, 114001), (1001, 114003);

-- Rows for AlertsPage: alarms of Truck 01 in October, of each severity and state.
INSERT INTO Alarms (AlarmId, BoxId, AlarmLevelId, AlarmDesc, DateTimeCreated, AcceptedBy, DateTimeAccepted)
VALUES (113001, 1001, 1, 'Door opened', '2026-10-10 08:00:00', NULL, NULL),
       (113002, 1001, 3, 'Battery low', '2026-10-10 12:00:00', NULL, NULL),
       (113003, 1001, 2, 'Harsh braking', '2026-10-11 10:00:00', 1, '2026-10-11 10:05:00');
-- One day each for AlertsPage's row, mass-close and closed-by cases: two pending alarms, one pending
-- alarm, and two alarms closed by different users; a second user of the Main Fleet.
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId)
VALUES (113001, 1, 'watch13', 'Watch@13', 'Wes', 'Watch', 1, 1);
INSERT INTO Alarms (AlarmId, BoxId, AlarmLevelId, AlarmDesc, DateTimeCreated, ClosedBy, DateTimeClosed)
VALUES (113004, 1001, 1, 'Fuel drop', '2026-10-20 09:00:00', NULL, NULL),
       (113005, 1001, 1, 'Overspeed', '2026-10-20 10:00:00', NULL, NULL),
       (113006, 1001, 2, 'Tamper alert', '2026-10-21 09:00:00', NULL, NULL),
       (113007, 1001, 1, 'Tow alert', '2026-10-22 09:00:00', 1, '2026-10-22 09:30:00'),
       (113008, 1001, 1, 'Geofence exit', '2026-10-22 10:00:00', 20002, '2026-10-22 10:30:00');
-- Rows for ConfigurationFacade.VendorsAndUserGroups.cs and ConfigurationFacade.NewsFuelAndImports.cs: branch (organisation) 23000 with its
-- desk user, two user groups, a fleet of two vehicles, an employee, a vendor, students, news and a tip,
-- a fuel entry, an app model, a car make and model, two iButton keys (one on a vehicle) and an unread message.
INSERT INTO Organizations (OrganizationId, OrganizationName) VALUES (23000, 'Campus Transport');
INSERT INTO UserGroups (UserGroupId, OrganizationId, UserGroupName) VALUES (23001, 23000, 'Dispatchers'), (23002, 23000, 'Viewers');
INSERT INTO UserGroupPrivileges (UserGroupId, ModuleId, OperationTypeId) VALUES (23001, 4, 15), (23001, 7, 15), (23001, 7, 17);
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId)
VALUES (23001, 23000, 'desk23', 'Desk@23', 'Campus', 'Desk', 23001, 23000),
       (23002, 23000, 'viewer23', 'View@23', 'Vera', 'Viewer', 23002, 23000),
       (23003, 23000, 'guard23', 'Guard@23', 'Gary', 'Guard', 23002, 23000);
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (23000, 23000, 'Campus Buses');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription) VALUES (23001, 23000, 'Bus 23'), (23002, 23000, 'Van 23');
INSERT INTO Employees (EmployeeId, OrganizationId, FirstName, LastName) VALUES (23001, 23000, 'Lena', 'Ortiz');
INSERT INTO Vendors (VendorId, OrganizationId, VendorName, DisplayName, MobileNo) VALUES (23001, 23000, 'Metro Cabs', 'Metro', '9800023001');
INSERT INTO rvlfStudentMaster (StudentMasterID, StudentID, StudentFirstName, StudentLastName, OrganizationID, BoxId)
VALUES (23001, 'S23001', 'Ada', 'Lane', 23000, 23001), (23002, 'S23002', 'Ben', 'Moss', 23000, NULL),
       (23003, 'S23003', 'Cleo', 'Park', 23000, NULL);
INSERT INTO PopupNews (NewsId, OrganizationId, Title, Description, NewsType, PublishDate, DateTimeCreated)
VALUES (23001, 23000, 'Road closure', 'Main gate closed on Friday.', 'Alert', '2026-11-30 00:00:00', '2026-11-30 00:00:00');
INSERT INTO Tips (TipsId, OrganizationId, TipsName, TipsDesc, TipsType, DateTimeCreated)
VALUES (23001, 23000, 'Check tyres', 'Check tyre pressure every Monday.', 'Safety', '2026-12-01 00:00:00');
INSERT INTO FuelEntries (Sno, Mode, RefId, FuelQty, Price, Value, FuelStation, FuelDate, CreatedBy, DateTimeCreated)
VALUES (23001, 1, 23001, 40.00, 1.50, 60.00, 'Campus Pump', '2026-12-02 09:00:00', 23001, '2026-12-02 09:05:00');
INSERT INTO AppModels (ModelId, OrganizationId, ModelName) VALUES (23001, 23000, 'Morning run');
INSERT INTO VehicleMakes (MakeId, MakeName) VALUES (23001, 'Leyland');
INSERT INTO VehicleModels (ModelId, MakeId, ModelName) VALUES (23001, 23001, 'Falcon');
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName, IButtonKey, IButtonName, KeyType)
VALUES (23001, 23000, 'Omar Ali', '01A2B3C4D5E6', 'Key Omar', 1), (23002, 23000, 'Pia Holm', '01F6E5D4C3B2', 'Key Pia', 1);
INSERT INTO VehicleRFIDDrivers (BoxId, IButtonId) VALUES (23001, 23001);
INSERT INTO BoxMessagesIn (MessageInId, BoxId, MessageText, DateTimeReceived, IsRead)
VALUES (23001, 23001, 'Door open', '2026-12-05 07:00:00', 0);
-- Rows for ShiftMaster and TripSheetMenu: the Shift Master menu entry; a shift of organisation 1
-- and two of its employees with approved scheduled trips in December 2026 (one both ways, one
-- pick-up only).
INSERT INTO Modules (ModuleId, ModuleName, PageUrl) VALUES (110001, 'Shift Master', '~/Forms/ShiftMaster.aspx');
INSERT INTO UserGroupPrivileges (UserGroupId, ModuleId, OperationTypeId)
SELECT 1, 110001, p.OperationTypeId FROM UserGroupPrivileges p WHERE p.UserGroupId = 1 AND p.ModuleId = 7;
INSERT INTO Shifts (ShiftId, OrganizationId, ShiftName, ShiftInTime, ShiftOutTime)
VALUES (110001, 1, 'General', '09:00:00', '18:00:00');
INSERT INTO Employees (EmployeeId, OrganizationId, EmployeeCode, FirstName, LastName, MobileNumber, Address, ShiftId)
VALUES (110001, 1, 'E110001', 'Lena', 'Fischer', '9800110001', 'Park Road 1', 110001),
       (110002, 1, 'E110002', 'Omar', 'Haddad', '9800110002', 'Hill Street 2', 110001);
INSERT INTO VehicleRequisitions (RequisitionId, EmployeeId, IsScheduled, RequisitionDate, RequisitionToDate,
    RequisitionService, ManagerAction)
VALUES (110001, 110001, 1, '2026-12-01', '2026-12-31', 'Both', 'A'),
       (110002, 110002, 1, '2026-12-01', '2026-12-31', 'Pickup', 'A');
-- Rows for VehicleMaintenanceHistory and ManageFares: a fleet of two vehicles, each with a closed
-- service of the last weeks and its two documents (files in web/UploadedFiles/ServiceDocuments/);
-- a vendor hiring out both vehicles, with three fares of yesterday; ManageFares' menu entry.
INSERT INTO Modules (ModuleId, ModuleName, PageUrl) VALUES (112001, 'Manage Fares', '~/Forms/ManageFares.aspx');
INSERT INTO UserGroupPrivileges (UserGroupId, ModuleId, OperationTypeId)
SELECT 1, 112001, OperationTypeId FROM UserGroupPrivileges WHERE UserGroupId = 1 AND ModuleId = 29;
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (112001, 1, 'Service Fleet');
INSERT INTO FleetUsers (FleetId, UserId, AssignedBy, DateTimeAssigned) VALUES (112001, 1, 1, '2026-12-01 08:00:00');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName) VALUES
    (112001, 112001, 'Van 112', 'Demo Customer'), (112002, 112001, 'Truck 112', 'Demo Customer');
INSERT INTO VehicleServices (ServiceDetailsId, BoxId, PlanId, ServiceCategoryId, ServiceType, Status, DueOnDate,
    ExecutionOnDate, CurrentReading, TotalPlannedCost, TotalActualCost, Comments, Image1, Image2)
VALUES (112001, 112001, 16001, 16001, 1, 2, UTC_DATE() - INTERVAL 10 DAY, UTC_DATE() - INTERVAL 10 DAY + INTERVAL 9 HOUR,
        4800, 50, 60, 'Oil and filter changed', 'van112-invoice.txt', 'van112-insurance.txt'),
       (112002, 112002, NULL, NULL, 2, 2, UTC_DATE() - INTERVAL 5 DAY, UTC_DATE() - INTERVAL 5 DAY + INTERVAL 14 HOUR,
        NULL, NULL, 120, 'Brakes repaired after a call', 'truck112-invoice.txt', 'truck112-insurance.txt');
INSERT INTO VehicleServiceItems (ServiceDetailsId, ServiceId, PlannedCost, ActualCost, IsServiced, ServicedOn)
VALUES (112001, 16001, 50, 60, 1, UTC_DATE() - INTERVAL 10 DAY + INTERVAL 9 HOUR), (112002, 16002, NULL, 120, 1, NULL);
INSERT INTO Vendors (VendorId, OrganizationId, VendorName, FuelCostPerLit, LiterPerKm) VALUES (112001, 1, 'Airport Cabs', 2.40, 0.1000);
INSERT INTO VendorVehicles (VendorId, BoxId, OrganizationId) VALUES (112001, 112001, 1), (112001, 112002, 1);
INSERT INTO TripFares (TripId, VendorId, BoxId, TripDate, PackageLocation, UsersDepartment, TotalDistance, TollCharge,
    MaintFare, FuelRate, IsMaintenance)
VALUES (112001, 112001, 112001, UTC_DATE() - INTERVAL 1 DAY + INTERVAL 8 HOUR, 'Terminal 1', 'Sales', 42.00, 6.00, 0, 2.40, 0),
       (112002, 112001, 112002, UTC_DATE() - INTERVAL 1 DAY + INTERVAL 9 HOUR, 'Cargo Village', 'Logistics', 65.00, 8.00, 15.00, 2.40, 1),
       (112003, 112001, 112001, UTC_DATE() - INTERVAL 1 DAY + INTERVAL 17 HOUR, 'Terminal 3', 'Finance', 38.00, 4.00, 0, 2.40, 0);
-- Rows for LicensingFacade.cs, TalmelinAdminProcessFacade.cs, ConfigurationFacade.cs,
-- ConfigurationFacade.DriverSettings.cs and ConfigurationFacade.Encryption.cs: organisation 19001 with a package of
-- modules, a fleet of two vehicles, a driver, its group and assignment.
INSERT INTO Countries (CountryId, CountryName) VALUES (19001, 'India'), (19002, 'United Arab Emirates');
INSERT INTO Solutions (SolutionId, SolutionName) VALUES (19001, 'Cold Chain');
INSERT INTO LogoOptions (LogoOptionId, LogoOptionName) VALUES (19001, 'Header'), (19002, 'Reports');
INSERT INTO Organizations (OrganizationId, OrganizationName, OrganizationDisplayName, OrganizationCode, VATNumber,
       CountryId, TotalNoOfVehicles, SolutionId)
VALUES (19001, 'Licensed Logistics', 'LL Logistics', 'LL19', 'VAT-19001', 19001, 2, 19001);
INSERT INTO UserGroups (UserGroupId, OrganizationId, UserGroupName) VALUES (19001, 19001, 'Dispatchers');
INSERT INTO Users (UserId, OrganizationId, UserName, Password, UserGroupId, IsTalmelinAdmin)
VALUES (19001, 19001, 'dispatch19', 'Disp@19', 19001, 0), (19002, 19001, 'talmelin19', 'Talm@19', 19001, 1),
       (19003, 19001, 'leaver19', 'Leave@19', 19001, 0);
INSERT INTO Partners (PartnerId, PartnerName, IsReseller, ContactPerson, Address)
VALUES (19001, 'Cool Services', 0, 'Kiran', '4 Cold Store Lane');
INSERT INTO OrganizationPartners (OrganizationId, PartnerId) VALUES (19001, 19001);
INSERT INTO OrganizationLogoOptions (OrganizationId, LogoOptionId) VALUES (19001, 19002);
INSERT INTO OperationTypes (OperationTypeId, OperationTypeName) VALUES (19001, 'View'), (19002, 'Add'), (19003, 'Delete');
INSERT INTO ModuleOperations (ModuleId, OperationTypeId) VALUES (4, 19001), (4, 19002), (4, 19003), (7, 19001);
INSERT INTO Packages (PackageId, PackageName, PackageDesc) VALUES (19001, 'Basic Tracking', 'Alerts and route panel');
INSERT INTO PackageOperations (PackageId, ModuleId, OperationTypeId) VALUES (19001, 4, 19001), (19001, 7, 19001);
INSERT INTO OrganizationPackages (OrganizationId, PackageId, PurchasedOn, ExpiresOn) VALUES (19001, 19001, '2026-01-01', '2027-06-30');
-- The group also holds a privilege in RFID Assignment, which no package of its organisation holds.
INSERT INTO UserGroupPrivileges (UserGroupId, ModuleId, OperationTypeId) VALUES (19001, 4, 19001), (19001, 12, 19001);
INSERT INTO VehicleTypes (VehicleTypeId, VehicleTypeName) VALUES (19001, 'Reefer Truck');
INSERT INTO VehicleMakes (MakeId, MakeName) VALUES (19001, 'Ashok');
INSERT INTO VehicleModels (ModelId, MakeId, ModelName) VALUES (19001, 19001, 'Reefer 16T');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (19001, 19001, 'Reefers');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, VehicleTypeId, RptInterval, FanType, IsAddParams)
VALUES (19001, 19001, 'Reefer 01', 19001, 60, 'Dual', 1), (19002, 19001, 'Reefer 02', 19001, 120, NULL, 0);
INSERT INTO Sensors (BoxId, SensorId, SensorName) VALUES (19001, 1, 'Door'), (19001, 2, 'Temperature');
INSERT INTO SentCommands (MessageId, BoxId, BoxCmdOutTypeCode, CommandCode, UserId, DateTimeSent)
VALUES (19001, 19001, 17001, 'n', 19001, '2026-12-10 09:00:00');
INSERT INTO ReportingIntervals (Sno, OrganizationId, Value, IsRptInterval) VALUES (19001, 19001, 60, 1), (19002, 19001, 300, 0);
INSERT INTO Landmarks (LandmarkId, OrganizationId, LandmarkName, Latitude, Longitude) VALUES (19001, 19001, 'Cold Store', 12.970000, 77.590000);
INSERT INTO Shifts (ShiftId, OrganizationId, ShiftName, ShiftInTime, ShiftOutTime) VALUES (19001, 19001, 'Day', '08:00:00', '16:00:00');
INSERT INTO DriverGroups (DriverGroupId, OrganizationId, GroupName) VALUES (19001, 19001, 'Night drivers');
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName, DriverGroupId) VALUES (19001, 19001, 'Ravi', 19001);
INSERT INTO IncentiveSettings (IncentiveId, OrganizationId, IncentiveName, RatePerKM, IsActive)
VALUES (19001, 19001, 'Night run', 1.50, 1), (19002, 19001, 'Old rule', 0.50, 0);
INSERT INTO DriverAssignments (AssignmentId, IButtonId, BoxId, FromDate, ToDate, FromTime, ToTime)
VALUES (19001, 19001, 19002, '2026-12-01 00:00:00', '2026-12-05 00:00:00', '08:00:00', '16:00:00');
-- Rows for ConfigurationFacade.DevicesAndDrivers.cs and ConfigurationFacade.DriverImportAndRoutes.cs
INSERT INTO Organizations (OrganizationId, OrganizationName) VALUES (21000, 'Harbour Haulage'), (21900, 'Closing Couriers');
INSERT INTO UserGroups (UserGroupId, OrganizationId, UserGroupName) VALUES (21000, 21000, 'Dispatchers'), (21900, 21900, 'Couriers');
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId, MobileNo)
VALUES (21000, 21000, 'dispatch21', 'Dispatch@21', 'Dana', 'Fields', 21000, 21000, '0509990021'),
       (21001, 21000, 'nomobile21', 'Nomobile@21', 'Nils', 'Berg', 21000, 21000, NULL),
       (21900, 21900, 'closing21', 'Closing@21', 'Cleo', 'Marsh', 21900, 21900, NULL);
INSERT INTO UserLogins (SessionId, UserId, OrganizationId, LoginType, DateTimeLogin)
VALUES ('session-i21', 21000, 21000, 'Web', '2026-12-05 07:00:00');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (21000, 21000, 'Harbour Trucks'), (21900, 21900, 'Vans');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, OrganizationId, CommAddressValue, Email)
VALUES (21001, 21000, 'Harbour Truck 1', 'Harbour Haulage', 21000, '0501110021', 'truck1@harbour.example'),
       (21002, 21000, 'Harbour Truck 2', 'Harbour Haulage', 21000, NULL, NULL),
       (21003, 21000, 'Harbour Spare', 'Harbour Haulage', 21000, NULL, NULL),
       (21900, 21900, 'Courier Van', 'Closing Couriers', 21900, NULL, NULL);
INSERT INTO Sensors (BoxId, SensorId, SensorName, AlarmLevelOnId) VALUES (21001, 1, 'Door', NULL), (21001, 2, 'Ignition', 2);
INSERT INTO Outputs (BoxId, OutputId, OutputName) VALUES (21001, 1, 'Buzzer');
-- Device settings: protocols, modes, firmware, sensor and output kinds, a severity template, a model.
INSERT INTO BoxProtocolTypes (BoxProtocolTypeId, BoxProtocolTypeName) VALUES (21001, 'TK Protocol');
INSERT INTO CommModes (CommModeId, CommModeName) VALUES (21001, 'GPRS'), (21002, 'SMS');
INSERT INTO FirmwareCategories (FwCategoryID, FwCategotyName) VALUES (21001, 'Tracker firmware');
INSERT INTO Firmwares (FirmwareId, BoxHwTypeId, FwTypeId, FwName, FirmwareCategoryId, Paraminfo)
VALUES (21001, 1, 1, 'TK 2.1', 21001, 'FW=TK-2.1;PORT=9000'), (21002, 1, 1, 'TK 2.2', 21001, 'FW=TK-2.2;PORT=9000');
INSERT INTO SensorTypes (SensorId, SensorName) VALUES (21001, 'Door'), (21002, 'Ignition'), (21003, 'Panic button');
INSERT INTO OutputTypes (OutputId, OutputName) VALUES (21001, 'Buzzer'), (21002, 'Immobiliser');
INSERT INTO SeverityTemplates (SeverityTemplateId, SeverityTemplateName, SensorIds, OutputIds)
VALUES (21001, 'Standard truck', '21001,21002', '21001');
INSERT INTO VehicleMakes (MakeId, MakeName) VALUES (21001, 'Volvo');
INSERT INTO VehicleModels (ModelId, MakeId, ModelName) VALUES (21001, 21001, 'FH16');
-- Users of the authentication service.
INSERT INTO UserAuthentications (UserId, UserName, Password, FirstName, LastName, Email, PhoneNo, MobileNo, DisplayName)
VALUES (21001, 'auth21', 'Secret@21', 'Sara', 'Lee', 'sara@harbour.example', '0421000', '0501000021', 'Sara L');
-- Drivers, their groups, incentives, trips with batta, accident kinds, assignments and ratings.
INSERT INTO DriverGroups (DriverGroupId, OrganizationId, GroupName, GroupDesc) VALUES (21001, 21000, 'Day shift', 'Drivers by day'),
       (21002, 21000, 'Night shift', 'Drivers by night');
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName, DisplayName, MobileNo, LicenseNo, DriverGroupId)
VALUES (21001, 21000, 'Omar Said', 'Omar', '0502100001', 'L-21001', 21001),
       (21002, 21000, 'Lina Haddad', 'Lina', '0502100002', 'L-21002', NULL),
       (21003, 21000, 'Yusuf Old', 'Yusuf', NULL, 'L-21003', NULL),
       (21004, 21000, 'Hamid Import', 'Hamid', NULL, 'L-21004', NULL);
INSERT INTO IncentiveSettings (IncentiveId, OrganizationId, IncentiveName, VehicleType, RatePerKM)
VALUES (21001, 21000, 'Long haul', 'Truck', 1.50);
INSERT INTO DriverBatta (IButtonId, BoxId, TripStartDate, TripEndDate, TripId, Distance, BattaAmount, IncentiveId,
                         IncentiveAmount, IsPartialAmt, TotalAmt, DateTimeIssued)
VALUES (21001, 21001, '2026-12-01 06:00:00', '2026-12-01 14:00:00', 21001, 320, 200, 21001, 480, 0, 200, '2026-12-01 15:00:00'),
       (21002, 21002, '2026-12-02 06:00:00', '2026-12-02 12:00:00', 21002, 150, 150, NULL, NULL, NULL, NULL, NULL);
INSERT INTO AccidentTypes (AccidentTypeId, OrganizationId, AccidentTypeName, Description)
VALUES (21001, 21000, 'Rear-end collision', 'Hit from behind'), (21002, 21000, 'Rollover', 'Vehicle overturned');
INSERT INTO DriverAssignments (AssignmentId, IButtonId, BoxId, FromDate, ToDate, AssignedBy, DateTimeAssigned)
VALUES (21001, 21001, 21001, '2026-12-01', '2026-12-31', 21000, '2026-12-01 05:00:00');
INSERT INTO VehicleSchedules (ScheduleId, OrganizationId, BoxId, FleetId, FromDate, ToDate, FromTime, AssignedBy)
VALUES (21001, 21000, 21002, 21000, '2026-12-01', '2026-12-31', '06:00:00', 21000);
-- The organisation's rating of harsh braking (message type 4 of the seed).
INSERT INTO DriverRatings (RatingId, OrganizationId, BoxMsgInTypeId, Rating) VALUES (21001, 21000, 4, 5);
-- Messages in and out of the organisation's vehicles.
INSERT INTO BoxMessagesIn (MessageInId, BoxId, BoxMsgInTypeId, Latitude, Longitude, ValidGps, MessageText, DateTimeReceived, IsRead)
VALUES (21001, 21001, 4, 25.100000, 55.200000, 1, 'Harsh braking', '2026-12-03 09:00:00', 0),
       (21002, 21002, 4, 25.110000, 55.210000, 1, 'Harsh braking', '2026-12-03 10:00:00', 0);
INSERT INTO SentCommands (MessageId, BoxId, BoxCmdOutTypeCode, CommandText, UserId, DateTimeSent, DateTimeAck, AckText)
VALUES (21001, 21001, 15001, 'GETPOS', 21000, '2026-12-03 09:05:00', '2026-12-03 09:06:00', 'Position sent');
-- A route with two stops, scheduled for a driver and a vehicle.
INSERT INTO Landmarks (LandmarkId, OrganizationId, LandmarkName, Latitude, Longitude)
VALUES (21001, 21000, 'Harbour Gate', 25.100000, 55.200000), (21002, 21000, 'Airport Cargo', 25.250000, 55.360000);
INSERT INTO Routes (RouteId, OrganizationId, RouteName, Description) VALUES (21001, 21000, 'Harbour to Airport', 'Cargo run');
INSERT INTO RouteStops (RouteId, StopNo, LandmarkId, Duration, Distance) VALUES (21001, 1, 21001, '0', '0'), (21001, 2, 21002, '35', '22.5');
INSERT INTO RouteSchedules (ScheduleId, RouteId, FromDateTime, ToDateTime, OrganizationId, AssignedBy)
VALUES (21001, 21001, '2026-12-05 06:00:00', '2026-12-05 18:00:00', 21000, 21000);
INSERT INTO RouteScheduleDrivers (ScheduleId, IButtonId) VALUES (21001, 21001), (21001, 21002);
INSERT INTO RouteScheduleVehicles (ScheduleId, BoxId) VALUES (21001, 21001);
INSERT INTO Employees (EmployeeId, OrganizationId, FirstName, LastName, DisplayName) VALUES (21001, 21000, 'Nadia', 'Rahman', 'Nadia R');
-- Rows for SendCommands.aspx: a reefer fleet of two vehicles whose devices (types 3 and 4, the
-- device types the page knows) have sensors, outputs, firmware, APN settings, ranges and a last
-- position, and the commands the page frames (report interval, temperature, pressure and current
-- ranges, EEPROM/APN, RFID drivers).
INSERT IGNORE INTO VehicleTypes (VehicleTypeId, VehicleTypeName) VALUES (3, 'Reefer trailer'), (4, 'Reefer truck');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (109001, 1, 'Reefer Fleet');
INSERT INTO APNSettings (CommModeId, ProviderName, DisplayName, APNName, SystemInstalled, TotalChunks)
VALUES (109001, 'Reefer Mobile', 'Reefer Mobile APN', 'iot.reefer', 'RF4', '2');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, LicensePlate, VehicleTypeId, Fantype, IsAddParams,
       RptInterval, CommModeId, SystemInstalled)
VALUES (109001, 109001, 'Reefer 01', 'Cold Chain Co', 'DXB 9001', 4, 2, 1, 60, 109001, 'RF4'),
       (109002, 109001, 'Reefer 02', 'Cold Chain Co', 'DXB 9002', 3, 0, 0, 300, 109001, 'RF4');
INSERT INTO Positions (MessageInId, BoxId, DateTimeGps, Latitude, Longitude, Speed, Ignition, Odometer, SensorDetails, StreetAddress)
VALUES ('00109001-0000-0000-0000-000000000001', 109001, '2026-12-11 06:30:00', 25.010000, 55.110000, 42, 1, 18250.5,
        'Temp 1,4.5 C,Temp 2,5.1 C,Fuel,62 %,Door,Closed,', 'Jebel Ali Free Zone Gate 5'),
       ('00109002-0000-0000-0000-000000000001', 109002, '2026-12-11 06:00:00', 25.020000, 55.120000, 0, 0, 9100,
        'Temp 1,-18.2 C,Door,Closed,', 'Cold Store 3, Al Quoz');
INSERT INTO ParamRanges (BoxId, T1_Min, T1_Max, T2_Min, T2_Max, P3_Min, P3_Max, V1_Min, V1_Max, C1_Min, C1_Max, RC1)
VALUES (109001, '2.0', '8.0', '-5.0', '12.5', '35', '120', '12', '28', '1.5', '12.5', '2.5');
INSERT INTO Outputs (BoxId, OutputId, OutputName, OutputOn, OutputOff)
VALUES (109001, 1, 'Buzzer', 'Sound', 'Silent'), (109001, 2, 'Door lock', 'Locked', 'Unlocked');
INSERT INTO FirmwareVersions (FwId, VehicleTypeId, FwName, Paraminfo)
VALUES (109001, 4, 'RF4 v4.2', 'RF4-4.2.bin'), (109002, 3, 'RF3 v3.9', 'RF3-3.9.bin');
INSERT INTO CommandTypes (BoxCmdOutTypeCode, BoxcmdTypeDesc, CommandCode)
VALUES (109001, 'Set report interval', 'F'), (109002, 'Set temperature ranges', 'T'), (109003, 'Set pressure ranges', 'P'),
       (109004, 'Set current ranges', 'E'), (109005, 'Write EEPROM / change APN', 'w'), (109006, 'Add RFID drivers', 'W37');
-- Rows for ConfigurationFacade.SeverityAndStudents.cs and ConfigurationFacade.AccidentsLeasesAndEsp.cs
INSERT INTO Packages (PackageId, PackageName) VALUES (26001, 'Gold Tracking'), (26002, 'Silver Tracking');
INSERT INTO VehicleTypes (VehicleTypeId, VehicleTypeName) VALUES (26001, 'Reefer Truck');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (26001, 1, 'Reefer Fleet');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, VehicleTypeId)
VALUES (26001, 26001, 'Reefer 01', 'Cold Chain Co', 26001), (26002, 26001, 'Reefer 02', 'Cold Chain Co', 26001);
INSERT INTO Sensors (BoxId, SensorId, SensorName) VALUES (26001, 1, 'Door'), (26001, 2, 'Compressor');
INSERT INTO Outputs (BoxId, OutputId, OutputName) VALUES (26001, 1, 'Siren');
INSERT INTO BoxMsgSeverities (BoxId, BoxMsgInTypeId, AlarmLevelId, FleetId) VALUES (26001, 4, 2, 26001);
INSERT INTO DriverGroups (DriverGroupId, OrganizationId, GroupName) VALUES (26001, 1, 'Night Drivers');
INSERT INTO RFIDDrivers (IButtonId, OrganizationId, DriverName, DriverGroupId) VALUES (26001, 1, 'Omar Haddad', 26001), (26002, 1, 'Lena Fischer', NULL);
INSERT INTO VehicleRFIDDrivers (BoxId, IButtonId) VALUES (26001, 26001);
INSERT INTO PreCannedMessages (CannedId, OrganizationId, MsgType, Message, IsGarmin) VALUES (26001, 1, 1, 'Arrived at the port', 0);
INSERT INTO rvlfSchoolMaster (SchoolID, SchoolName, City, OrganizationID) VALUES (26001, 'Hillside School', 'Harbour Town', 1);
INSERT INTO rvlfStudentMaster (StudentMasterID, StudentID, StudentFirstName, StudentLastName, SchoolID, RFID, OrganizationID,
    ParentUserId, AllowmobAccess)
VALUES (26001, 'HS-26001', 'Maya', 'Stone', 26001, 'RF-26001', 1, 26001, 0);
INSERT INTO Refrigerations (RefrigerationId, OrganizationId, RefrigerationName, Active) VALUES (26001, 1, 'Container 26A', 1);
INSERT INTO AccidentTypes (AccidentTypeId, OrganizationId, AccidentTypeName) VALUES (26001, 1, 'Collision');
INSERT INTO AccidentGroups (AccidentGroupId, OrganizationId, GroupName) VALUES (26001, 1, 'Driver errors');
INSERT INTO AccidentReasons (AccidentReasonId, OrganizationId, AccidentGroupId, ReasonName) VALUES (26001, 1, 26001, 'Over speeding');
INSERT INTO CorrectiveActions (CorrectiveActionId, OrganizationId, ActionName) VALUES (26001, 1, 'Driver training');
INSERT INTO Positions (MessageInId, BoxId, DateTimeGps, Latitude, Longitude, Speed, StreetAddress)
VALUES ('26000000-0000-0000-0000-000000000001', 26001, '2026-12-10 09:00:00', 25.100000, 55.200000, 42, 'Port Road 1');
INSERT INTO Vendors (VendorId, OrganizationId, VendorName) VALUES (26001, 1, 'Reefer Leasing');
INSERT INTO VendorVehicles (VendorVehicleId, VendorId, BoxId, OrganizationId, ContractFrom, ContractTo)
VALUES (26001, 26001, 26001, 1, '2026-01-01 00:00:00', '2026-12-31 00:00:00');
INSERT INTO OTASequences (BoxId, SeqNo, DateTimeUpdated) VALUES (26001, 5, '2026-12-10 09:00:00');
INSERT INTO WriteParams (ParamId, VehicleTypeId, ParamName) VALUES (26001, 26001, 'Set point'), (26002, 26001, 'Defrost interval');
-- The ESPs, controllers and parameter ranges are in an organisation of their own, apart from organisation 1's lists.
INSERT INTO Organizations (OrganizationId, OrganizationName) VALUES (26000, 'Reefer Services');
INSERT INTO Fleets (FleetId, OrganizationId, FleetName) VALUES (26000, 26000, 'Cold Fleet');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName)
VALUES (26003, 26000, 'Reefer 03', 'Cold Chain Co'), (26004, 26000, 'Reefer 04', 'Cold Chain Co');
INSERT INTO Customers (CustomerId, OrganizationId, CustomerName) VALUES (26001, 26000, 'Cold Chain Co');
INSERT INTO Sites (SiteId, CustomerId, SiteName) VALUES (26001, 26001, 'Port Depot');
INSERT INTO ESPs (EspId, OrganizationId, SiteId, BoxId, EspName) VALUES (26001, 26000, 26001, 26003, 'Port ESP');
INSERT INTO Controllers (ControllerId, BoxId, ControllerName, EspId, DSCIMId) VALUES (26001, 26003, 'Reefer controller', 26001, 1);
INSERT INTO TrendParams (ParamId, ControllerId, ParamName, Units) VALUES (26001, 26001, 'Supply air', 'C');
INSERT INTO ParamValues (ParamValueId, ParamId, BoxId, ControllerId, MinLimit, MaxLimit, OrganizationId, FleetId)
VALUES (26001, 26001, 26003, 26001, '-20', '5', 26000, 26000);

-- Rows for SparesRequest: a stores user of the organisation, who picks the customer (the page lets
-- users whose last name carries the company's mark choose it); a customer with two devices, the
-- equipment fitted to the first, the spare items of that equipment, and one request already sent.
INSERT INTO Users (UserId, OrganizationId, UserName, Password, FirstName, LastName, UserGroupId, DefaultFleetId, Email)
VALUES (111001, 1, 'stores11', 'Stores@123', 'Sam', 'Lorvebex Stores', 1, 1, 'stores11@localhost');
INSERT INTO Customers (CustomerId, OrganizationId, CustomerName) VALUES (111001, 1, 'Harbour Logistics');
INSERT INTO Vehicles (BoxId, FleetId, VehicleDescription, CustomerName, CustomerId, Sno)
VALUES (111001, 1, 'Reach Stacker 11', 'Harbour Logistics', 111001, 'SN-111001'),
       (111002, 1, 'Reach Stacker 12', 'Harbour Logistics', 111001, 'SN-111002');
INSERT INTO ItemCategories (ItemCategoryId, OrganizationId, ItemCategoryName) VALUES (111001, 1, 'Hydraulics');
INSERT INTO UOM (UOMId, OrganizationId, UOMName) VALUES (111001, 1, 'Nos');
INSERT INTO ItemTypes (ItemTypeId, OrganizationId, ItemTypeName) VALUES (111001, 1, 'Lift Cylinder'), (111002, 1, 'Spreader');
INSERT INTO Items (ItemId, ItemTypeId, ItemName, OrganizationId, ItemCategoryId, UOMId, ItemCode, SlNo, Quantity)
VALUES (111001, 111001, 'Seal Kit', 1, 111001, 111001, 'SK-11', 'S1101', 12),
       (111002, 111001, 'Piston Rod', 1, 111001, 111001, 'PR-11', 'S1102', 3),
       (111003, 111001, 'Hose 2m', 1, 111001, 111001, 'HS-11', 'S1103', 20),
       (111004, 111002, 'Twistlock', 1, 111001, 111001, 'TL-11', 'S1104', 8);
INSERT INTO EquipmentAssignments (BoxId, ItemTypeId, AssignedBy, DateTimeAssigned)
VALUES (111001, 111001, 1, '2026-12-01 00:00:00'), (111001, 111002, 1, '2026-12-01 00:00:00');
INSERT INTO SparesRequests (RequestID, OrganizationId, RequestBy, RequestDate) VALUES (111001, 1, 111001, '2026-12-06 09:00:00');
INSERT INTO SparesRequestItems (RequestID, DeviceID, EquipmentID, ItemsID, TotalQty)
VALUES (111001, 111001, 111001, '111001,111003', '111001,111003$2,6');
-- Organisation 1's package: the modules its users' groups hold privileges in, which their menus show.
INSERT INTO Packages (PackageId, PackageName, PackageDesc) VALUES (29001, 'Full Tracking', 'Every page of the site');
INSERT INTO PackageOperations (PackageId, ModuleId, OperationTypeId)
SELECT DISTINCT 29001, p.ModuleId, p.OperationTypeId FROM UserGroupPrivileges p
WHERE p.UserGroupId IN (SELECT u.UserGroupId FROM Users u WHERE u.OrganizationId = 1);
INSERT INTO OrganizationPackages (OrganizationId, PackageId) VALUES (1, 29001);
