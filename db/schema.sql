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

-- Tables first needed by ConfigurationFacade.2.cs and ConfigurationFacade.3.cs
-- (Fleets columns, FleetUsers, Titles, VehicleDocuments, VehicleTypes, Notifications, ItemTypes, Items,
-- EquipmentAssignments and rvlfStudentMaster as the other facades define them)
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS Description VARCHAR(200) NULL;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS TimeZone INT NULL;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS IsNotify BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS IsWarning BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS IsCritical BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS PowerplantRating VARCHAR(50) NULL;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS RatingOfHVREquip VARCHAR(50) NULL;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS ControllerType SMALLINT NULL;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS ProcessedBy BIGINT NULL;
ALTER TABLE Fleets ADD COLUMN IF NOT EXISTS DateTimeProcessed DATETIME NULL;
-- A vehicle outside every fleet has FleetId 0; its organisation is then OrganizationId.
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CustomerId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS OrganizationId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS DisplayName VARCHAR(100) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InternalNo VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Vin VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS LicensePlate VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS VehicleTypeId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS MakeId INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ModelId INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ModelYear INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Color VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Email VARCHAR(500) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS TimeZoneId INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsNotify BOOLEAN NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsWarning BOOLEAN NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsCritical BOOLEAN NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Location VARCHAR(100) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Category VARCHAR(100) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InsuranceExpired DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS PermitExpired DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS FcExpired DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS PurchasedDate DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InstalledDate DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS OpeningEngineHrs INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS FuelTankCapacity INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS FuelTankCapacityUnit INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS VehicleOwnership INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CapacityValue BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CapacityUnit INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS LifeSpan INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InsuranceExpiryDate DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS LeaseExpiryDate DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsUnderWarranty INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS WarrantyExpiryDate DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsDocumentsUploaded BOOLEAN NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ProcessedBy BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS DateTimeProcessed DATETIME NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS IsActive BOOLEAN NOT NULL DEFAULT 1;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS IsLocked BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS IsSMSBasedActive BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS LandingModuleId INT NULL;

-- Alert recipients of a fleet (OwnerType 'Fleet') or vehicle ('Vehicle'): e-mails and mobile numbers.
CREATE TABLE IF NOT EXISTS Notifications (
    NotificationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OwnerType VARCHAR(20) NOT NULL,
    OwnerId BIGINT NOT NULL,
    UserId BIGINT NULL,
    Email VARCHAR(200) NULL,
    MobileNo VARCHAR(50) NULL
);

-- Users linked to a fleet.
CREATE TABLE IF NOT EXISTS FleetUsers (
    FleetId BIGINT NOT NULL,
    UserId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (FleetId, UserId)
);

CREATE TABLE CostTypes (
    CostTypeId INT PRIMARY KEY,
    CostTypeName VARCHAR(100) NOT NULL
);

-- Running costs (ROI) an organisation defines.
CREATE TABLE Costs (
    CostId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CostName VARCHAR(100) NOT NULL,
    CostDesc VARCHAR(500) NULL,
    CostTypeId INT NOT NULL,
    IsDeleted BOOLEAN NOT NULL DEFAULT 0,
    CreatedBy BIGINT NULL
);

-- The amount of each cost for a vehicle.
CREATE TABLE VehicleCosts (
    BoxId BIGINT NOT NULL,
    CostId BIGINT NOT NULL,
    FleetId BIGINT NULL,
    Amount DECIMAL(14,2) NULL,
    ProcessedBy BIGINT NULL,
    PRIMARY KEY (BoxId, CostId)
);

CREATE TABLE IF NOT EXISTS VehicleTypes (
    VehicleTypeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    VehicleTypeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS VehicleDocuments (
    DocumentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    DocumentName VARCHAR(200) NOT NULL,
    FilePath VARCHAR(300) NOT NULL,
    UploadedBy BIGINT NULL,
    DateTimeUploaded DATETIME NOT NULL
);

-- The named inputs (sensors) and outputs of a box.
CREATE TABLE Sensors (
    BoxId BIGINT NOT NULL,
    SensorId INT NOT NULL,
    SensorName VARCHAR(100) NOT NULL,
    PRIMARY KEY (BoxId, SensorId)
);

CREATE TABLE Outputs (
    BoxId BIGINT NOT NULL,
    OutputId INT NOT NULL,
    OutputName VARCHAR(100) NOT NULL,
    PRIMARY KEY (BoxId, OutputId)
);

CREATE TABLE IF NOT EXISTS Titles (
    TitleId INT PRIMARY KEY,
    TitleName VARCHAR(20) NOT NULL
);

-- Kinds of equipment (item types) and the items each holds.
CREATE TABLE IF NOT EXISTS ItemTypes (
    ItemTypeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ItemTypeName VARCHAR(100) NOT NULL,
    Image MEDIUMTEXT NULL
);

CREATE TABLE IF NOT EXISTS Items (
    ItemId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ItemTypeId BIGINT NOT NULL,
    ItemName VARCHAR(100) NOT NULL
);

-- Equipment fitted to a box, and which of its items the box holds.
CREATE TABLE IF NOT EXISTS EquipmentAssignments (
    BoxId BIGINT NOT NULL,
    ItemTypeId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (BoxId, ItemTypeId)
);

CREATE TABLE EquipmentItems (
    BoxId BIGINT NOT NULL,
    ItemId BIGINT NOT NULL,
    Remarks VARCHAR(500) NULL,
    UpdatedBy BIGINT NULL,
    PRIMARY KEY (BoxId, ItemId)
);

-- Students; BoxId is the vehicle a student rides (NULL: none).
CREATE TABLE IF NOT EXISTS rvlfStudentMaster (
    StudentMasterID BIGINT PRIMARY KEY,
    StudentID VARCHAR(50) NOT NULL,
    StudentFirstName VARCHAR(100) NOT NULL,
    StudentMiddleName VARCHAR(100) NULL,
    StudentLastName VARCHAR(100) NULL,
    FleetName VARCHAR(100) NULL,
    SchoolID BIGINT NULL,
    StationID BIGINT NULL,
    Grade VARCHAR(20) NULL,
    Gender VARCHAR(10) NULL,
    GuardianFirstName VARCHAR(100) NULL,
    Relationship VARCHAR(50) NULL,
    ContactNo VARCHAR(50) NULL,
    AlternateContactNo VARCHAR(50) NULL,
    EmailAddress VARCHAR(100) NULL,
    LandmarkName VARCHAR(100) NULL,
    PickupTime VARCHAR(20) NULL,
    DropOffTime VARCHAR(20) NULL,
    AddressLine1 VARCHAR(200) NULL,
    AddressLine2 VARCHAR(200) NULL,
    Street VARCHAR(100) NULL,
    City VARCHAR(100) NULL,
    Region VARCHAR(100) NULL,
    Country VARCHAR(100) NULL,
    RFID VARCHAR(50) NULL,
    OrganizationID BIGINT NOT NULL,
    Active BOOLEAN NOT NULL DEFAULT 1,
    ParentUserId BIGINT NULL,
    AllowmobAccess BOOLEAN NOT NULL DEFAULT 0
);
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS BoxId BIGINT NULL;

-- A student's boarding (In) and alighting (Out) of a vehicle.
CREATE TABLE StudentEvents (
    EventId BIGINT AUTO_INCREMENT PRIMARY KEY,
    StudentMasterID BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    EventType VARCHAR(10) NOT NULL,
    DateTimeEvent DATETIME NOT NULL
);
