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
-- Rows for ConfigurationFacade.14.cs and ConfigurationFacade.15.cs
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
