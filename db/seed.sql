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
