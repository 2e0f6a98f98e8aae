-- Tables of the fleet-tracking database (MariaDB, standing in for SQL Server).

CREATE TABLE Organizations (
    OrganizationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationName VARCHAR(100) NOT NULL,
    ResourceFileName VARCHAR(100) NOT NULL DEFAULT 'Resources.LanguageEn'
);

CREATE TABLE UserGroups (
    UserGroupId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    UserGroupName VARCHAR(100) NOT NULL
);

CREATE TABLE Users (
    UserId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    UserName VARCHAR(50) NOT NULL UNIQUE,
    Password VARCHAR(100) NOT NULL,
    FirstName VARCHAR(50),
    LastName VARCHAR(50),
    UserGroupId BIGINT NOT NULL,
    DefaultFleetId BIGINT NULL,
    UserLang VARCHAR(20) NOT NULL DEFAULT 'LanguageEn',
    IsTalmelinAdmin BOOLEAN NOT NULL DEFAULT 0,
    LastLoginIP VARCHAR(50) NULL,
    DateTimeLastLogin DATETIME NULL
);

-- The modules of the menu, and the operations each user group may do in them.
CREATE TABLE Modules (
    ModuleId INT PRIMARY KEY,
    ModuleName VARCHAR(100) NOT NULL,
    PageUrl VARCHAR(200) NOT NULL
);

CREATE TABLE UserGroupPrivileges (
    UserGroupId BIGINT NOT NULL,
    ModuleId INT NOT NULL,
    OperationTypeId INT NOT NULL,
    PRIMARY KEY (UserGroupId, ModuleId, OperationTypeId)
);

CREATE TABLE PopupNews (
    NewsId BIGINT AUTO_INCREMENT PRIMARY KEY,
    Title VARCHAR(200) NOT NULL,
    Description VARCHAR(2000) NOT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- Users who asked to be reminded of the news later, and when they asked.
CREATE TABLE PopupNewsReminders (
    UserId BIGINT PRIMARY KEY,
    DateTimeRemindLater DATETIME NOT NULL
);

CREATE TABLE Fleets (
    FleetId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    FleetName VARCHAR(100) NOT NULL
);

CREATE TABLE Vehicles (
    BoxId BIGINT PRIMARY KEY,
    FleetId BIGINT NOT NULL,
    VehicleDescription VARCHAR(100) NOT NULL,
    CustomerName VARCHAR(100)
);

CREATE TABLE AlarmLevels (
    AlarmLevelId INT PRIMARY KEY,
    AlarmLevelName VARCHAR(50) NOT NULL
);

CREATE TABLE Alarms (
    AlarmId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    AlarmLevelId INT NOT NULL,
    AlarmDesc VARCHAR(200) NOT NULL,
    StreetAddress VARCHAR(200) DEFAULT 'N/A',
    DateTimeCreated DATETIME NOT NULL,
    AcceptedBy BIGINT NULL,
    DateTimeAccepted DATETIME NULL,
    ClosedBy BIGINT NULL,
    DateTimeClosed DATETIME NULL,
    Remarks VARCHAR(500) NULL
);

CREATE TABLE AuditTA_Tables (
    TableId BIGINT AUTO_INCREMENT PRIMARY KEY,
    TableName VARCHAR(100) NOT NULL
);

CREATE TABLE AuditTA_Columns (
    ColumnId BIGINT AUTO_INCREMENT PRIMARY KEY,
    TableId BIGINT NOT NULL,
    ColumnName VARCHAR(100) NOT NULL
);

-- The tables and columns chosen for auditing, and on which operations.
CREATE TABLE AuditTA_AuditTables (
    TableId BIGINT PRIMARY KEY,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

CREATE TABLE AuditTA_AuditColumns (
    ColumnId BIGINT PRIMARY KEY,
    IsInsert BOOLEAN NOT NULL,
    IsUpdate BOOLEAN NOT NULL,
    IsDelete BOOLEAN NOT NULL
);

CREATE TABLE AuditTA_AuditRecords (
    AuditId BIGINT AUTO_INCREMENT PRIMARY KEY,
    TableName VARCHAR(100) NOT NULL,
    ColumnName VARCHAR(100) NOT NULL,
    Operation VARCHAR(10) NOT NULL,
    OldValue VARCHAR(500) NULL,
    NewValue VARCHAR(500) NULL,
    ChangedBy BIGINT NULL,
    DateTimeChanged DATETIME NOT NULL
);

-- Tables first needed by ConfigurationFacade.14.cs and ConfigurationFacade.15.cs
-- Landmarks as LandMarkFacade.cs defines them, and positions as HistoryFacade.cs defines them
-- (IF NOT EXISTS: the same tables, whichever block comes first).
CREATE TABLE IF NOT EXISTS Landmarks (
    LandmarkId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    LandmarkName VARCHAR(100) NOT NULL,
    LandmarkType INT NOT NULL DEFAULT 0,
    Latitude DECIMAL(10,6) NOT NULL,
    Longitude DECIMAL(10,6) NOT NULL,
    Description VARCHAR(500) NULL,
    Radius INT NOT NULL DEFAULT 0,
    Email VARCHAR(1000) NULL,
    SMS VARCHAR(1000) NULL,
    TimeZoneId INT NULL,
    StreetAddress VARCHAR(200) NULL,
    Notify INT NOT NULL DEFAULT 0,
    Warning INT NOT NULL DEFAULT 0,
    Critical INT NOT NULL DEFAULT 0,
    CategoryId BIGINT NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL,
    ModifiedBy BIGINT NULL,
    DateTimeModified DATETIME NULL
);
ALTER TABLE Landmarks ADD COLUMN IF NOT EXISTS Radius INT NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS Positions (
    PositionId BIGINT AUTO_INCREMENT PRIMARY KEY,
    MessageInId CHAR(36) NOT NULL UNIQUE,
    BoxId BIGINT NOT NULL,
    MessageInTypeId INT NOT NULL DEFAULT 1,
    DateTimeGps DATETIME NOT NULL,
    Latitude DECIMAL(10,6) NOT NULL,
    Longitude DECIMAL(10,6) NOT NULL,
    Speed DECIMAL(8,2) NOT NULL DEFAULT 0,
    Direction INT NOT NULL DEFAULT 0,
    Ignition BOOLEAN NOT NULL DEFAULT 0,
    ValidGps BOOLEAN NOT NULL DEFAULT 1,
    Odometer DECIMAL(12,2) NOT NULL DEFAULT 0,
    Temperature DECIMAL(6,2) NULL,
    MessageText VARCHAR(500) NULL,
    SensorDetails VARCHAR(500) NULL,
    StreetAddress VARCHAR(300) NULL,
    NearestLandmark VARCHAR(200) NULL,
    Weather VARCHAR(100) NULL,
    KEY (BoxId, DateTimeGps)
);

CREATE TABLE IF NOT EXISTS VehicleTypes (
    VehicleTypeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    VehicleTypeName VARCHAR(100) NOT NULL
);

-- Vendors of an organisation, as ConfigurationFacade.13.cs defines them: vehicle (transport)
-- vendors and tyre vendors, told apart by VendorType.
CREATE TABLE IF NOT EXISTS Vendors (
    VendorId INT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    VendorName VARCHAR(100) NOT NULL,
    WorkOrder VARCHAR(100) NULL,
    ContractFrom DATETIME NULL,
    ContractTo DATETIME NULL,
    FxCostPerMonth DECIMAL(12,2) NULL,
    FxKMPerMonth DECIMAL(12,2) NULL,
    DutyHourType VARCHAR(20) NULL,
    FuelCostPerLit DECIMAL(12,2) NULL,
    LiterPerKm DECIMAL(12,4) NULL,
    ExCostPerKm DECIMAL(12,2) NULL,
    ExCostPerHr DECIMAL(12,2) NULL,
    CreatedBy BIGINT NULL
);
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS VendorType VARCHAR(50) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS VendorDesc VARCHAR(500) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS Address VARCHAR(500) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS City VARCHAR(100) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS State VARCHAR(100) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS Zipcode VARCHAR(20) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ContactNo VARCHAR(50) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS MobileNo VARCHAR(50) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS EmailId VARCHAR(200) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS EmailId1 VARCHAR(200) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS EmailId2 VARCHAR(200) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS DateTimeCreated DATETIME NULL;

-- The vehicles hired from a vendor, under one contract each; unassigning deactivates the row.
CREATE TABLE IF NOT EXISTS VendorVehicles (
    VendorVehicleId BIGINT AUTO_INCREMENT PRIMARY KEY,
    VendorId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    OrganizationId BIGINT NOT NULL,
    ContractFrom DATETIME NULL,
    ContractTo DATETIME NULL,
    ExpNotificationType INT NULL,
    ExpNotification1 INT NULL,
    ExpNotification2 INT NULL,
    MonthlyRunningDist INT NULL,
    IsDistanceNotify BOOLEAN NOT NULL DEFAULT 0,
    MonthlyEngineHrs INT NULL,
    IsEngineHrsNotify BOOLEAN NOT NULL DEFAULT 0,
    IsRenew BOOLEAN NOT NULL DEFAULT 0,
    Remarks VARCHAR(500) NULL,
    Email VARCHAR(500) NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL,
    IsActive BOOLEAN NOT NULL DEFAULT 1,
    DeactivatedBy BIGINT NULL,
    DateTimeDeactivated DATETIME NULL
);

-- The fare of each trip of a vendor's vehicle (ManageFares).
CREATE TABLE TripFares (
    TripId BIGINT AUTO_INCREMENT PRIMARY KEY,
    VendorId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    TripDate DATETIME NOT NULL,
    PackageLocation VARCHAR(200) NULL,
    UsersDepartment VARCHAR(200) NULL,
    TotalDistance DECIMAL(12,2) NOT NULL DEFAULT 0,
    AddDistance DECIMAL(12,2) NOT NULL DEFAULT 0,
    UwDistance DECIMAL(12,2) NOT NULL DEFAULT 0,
    TollCharge DECIMAL(12,2) NOT NULL DEFAULT 0,
    MaintFare DECIMAL(12,2) NOT NULL DEFAULT 0,
    FuelRate DECIMAL(12,2) NOT NULL DEFAULT 0,
    FuelHike DECIMAL(12,2) NOT NULL DEFAULT 0,
    IsMaintenance INT NOT NULL DEFAULT 0,
    ModifiedBy BIGINT NULL,
    DateTimeModified DATETIME NULL
);

-- Routes sent to a vehicle's Garmin unit: its stops as "latitude,longitude" pairs separated by ';'.
CREATE TABLE GarminRoutes (
    RouteId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    RouteName VARCHAR(100) NOT NULL,
    Stops VARCHAR(4000) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- The Salik (road toll gate) fare charged per crossing of a Salik geozone; the latest row holds.
CREATE TABLE SalikFares (
    SalikFareId BIGINT AUTO_INCREMENT PRIMARY KEY,
    SalikFare DECIMAL(12,2) NOT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- Tyres bought from a vendor (the organisation's tyre stock), as ConfigurationFacade.13.cs defines it.
CREATE TABLE IF NOT EXISTS TyreStock (
    TyreStockId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    VendorId INT NULL,
    TyreMake VARCHAR(100) NOT NULL,
    TyreSize VARCHAR(50) NULL,
    Quantity INT NOT NULL DEFAULT 0
);
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS BillNo VARCHAR(50) NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS Warranty VARCHAR(50) NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS Modal VARCHAR(100) NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS PurchaseDate DATETIME NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS Cost DECIMAL(12,2) NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS LifeTime INT NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS Width VARCHAR(50) NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS TotalAmount DECIMAL(12,2) NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL;
ALTER TABLE TyreStock ADD COLUMN IF NOT EXISTS DateTimeCreated DATETIME NULL;

-- Tyre positions on a vehicle: an axle and a place on it.
CREATE TABLE AxleLocations (
    TyreLocationId INT PRIMARY KEY,
    AxleId INT NOT NULL,
    LocationName VARCHAR(100) NOT NULL
);

-- Tyre makes (brands) and their models.
CREATE TABLE TyreMakes (
    MakeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    MakeName VARCHAR(100) NOT NULL,
    Benefits VARCHAR(500) NULL
);

CREATE TABLE TyreModels (
    ModelId BIGINT AUTO_INCREMENT PRIMARY KEY,
    MakeId BIGINT NOT NULL,
    ModelName VARCHAR(100) NOT NULL,
    VehicleTypeId INT NULL,
    Size VARCHAR(50) NULL,
    Width VARCHAR(50) NULL,
    LifeTime VARCHAR(50) NULL
);

-- A tyre fitted on a vehicle. Status: Pending (saved, not yet confirmed), Retread (a retread
-- saved, not yet confirmed), Mapped, Removed.
CREATE TABLE TyreMappings (
    TyreMapId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    TyreId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    AxleId INT NULL,
    TyreLocationId INT NULL,
    MappedDate DATETIME NULL,
    LifeTime INT NULL,
    Odometer DECIMAL(12,2) NULL,
    Notification1 INT NULL,
    Notification2 INT NULL,
    Notification3 INT NULL,
    TyreName VARCHAR(100) NULL,
    TID VARCHAR(50) NULL,
    BrandId BIGINT NULL,
    ModelId BIGINT NULL,
    VendorId BIGINT NULL,
    Comments VARCHAR(500) NULL,
    IsRethread BOOLEAN NOT NULL DEFAULT 0,
    RetreadVendorId BIGINT NULL,
    RetreadCost DECIMAL(12,2) NULL,
    Status VARCHAR(20) NOT NULL DEFAULT 'Pending',
    RemovedDate DATETIME NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL
);

-- The e-mail addresses notified about a tyre mapping.
CREATE TABLE TyreMappingNotifications (
    TyreMapId BIGINT NOT NULL,
    Email VARCHAR(200) NOT NULL
);

-- Refrigeration units (fuel containers), each optionally fitted on a vehicle.
CREATE TABLE Refrigerations (
    RefrigerationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    RefrigerationName VARCHAR(100) NOT NULL,
    RefrigerationMake VARCHAR(100) NULL,
    ModalNo VARCHAR(50) NULL,
    EngineNo VARCHAR(50) NULL,
    CompressorNo VARCHAR(50) NULL,
    AvgFuel DECIMAL(12,2) NULL,
    PurchaseDate DATETIME NULL,
    PurchaseValue DECIMAL(12,2) NULL,
    Year INT NULL,
    AssessedDate DATETIME NULL,
    AssessedValue DECIMAL(12,2) NULL,
    ModeOfPurchase VARCHAR(50) NULL,
    TechDetails VARCHAR(500) NULL,
    Active BOOLEAN NOT NULL DEFAULT 1,
    BoxId BIGINT NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL,
    ModifiedBy BIGINT NULL,
    DateTimeModified DATETIME NULL
);

-- Fuel filled into a vehicle (Mode 1, RefId a BoxId) or a refrigeration unit (Mode 2).
CREATE TABLE FuelEntries (
    Sno BIGINT AUTO_INCREMENT PRIMARY KEY,
    Mode INT NOT NULL,
    RefId BIGINT NOT NULL,
    Odometer DECIMAL(12,2) NOT NULL DEFAULT 0,
    FuelQty DECIMAL(12,2) NOT NULL DEFAULT 0,
    Value DECIMAL(12,2) NOT NULL DEFAULT 0,
    Price DECIMAL(12,2) NULL,
    Mileage DECIMAL(12,2) NULL,
    AvgConsumption DECIMAL(12,2) NULL,
    CurrConsumption DECIMAL(12,2) NULL,
    Variance DECIMAL(12,2) NULL,
    ExsLessQty DECIMAL(12,2) NULL,
    FuelDate DATETIME NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL,
    ModifiedBy BIGINT NULL,
    DateTimeModified DATETIME NULL
);
