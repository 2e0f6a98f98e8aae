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
