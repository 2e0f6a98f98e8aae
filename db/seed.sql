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
-- Rows for ConfigurationFacade.11.cs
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
-- Rows for ConfigurationFacade.13.cs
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
