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

-- Tables first needed by ConfigurationFacade.11.cs and ConfigurationFacade.13.cs
ALTER TABLE Users ADD COLUMN IF NOT EXISTS IButtonId VARCHAR(50) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS TitleId INT NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS ContactPerson VARCHAR(100) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS ContactEmail VARCHAR(100) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS ContactPhone VARCHAR(50) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS Address VARCHAR(200) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS DistanceUnit VARCHAR(20) NOT NULL DEFAULT 'Km';
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS FuelUnit VARCHAR(20) NOT NULL DEFAULT 'Litre';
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

-- Mail addresses and numbers told of a fleet's, vehicle's, geozone's ... alerts (OwnerType 'Fleet' for a fleet).
CREATE TABLE IF NOT EXISTS Notifications (
    NotificationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OwnerType VARCHAR(20) NOT NULL,
    OwnerId BIGINT NOT NULL,
    UserId BIGINT NULL,
    Email VARCHAR(200) NULL,
    MobileNo VARCHAR(50) NULL
);

CREATE TABLE IF NOT EXISTS Titles (
    TitleId INT PRIMARY KEY,
    TitleName VARCHAR(20) NOT NULL
);

-- Mail and message templates.
CREATE TABLE IF NOT EXISTS Templates (
    TemplateId BIGINT AUTO_INCREMENT PRIMARY KEY,
    TemplateName VARCHAR(100) NOT NULL,
    Template TEXT NOT NULL
);

-- One row per login session: the web session id, its user and organisation, and when it ended.
CREATE TABLE IF NOT EXISTS UserLogins (
    LoginId BIGINT AUTO_INCREMENT PRIMARY KEY,
    SessionId VARCHAR(100) NOT NULL,
    UserId BIGINT NULL,
    OrganizationId BIGINT NULL,
    LoginType VARCHAR(50) NULL,
    DateTimeLogin DATETIME NOT NULL,
    DateTimeLogOff DATETIME NULL
);

-- Vehicles and users assigned to a fleet (besides a vehicle's own fleet, Vehicles.FleetId).
CREATE TABLE IF NOT EXISTS FleetVehicles (
    FleetId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (FleetId, BoxId)
);

CREATE TABLE IF NOT EXISTS FleetUsers (
    FleetId BIGINT NOT NULL,
    UserId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (FleetId, UserId)
);

CREATE TABLE IF NOT EXISTS RFIDDrivers (
    IButtonId BIGINT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    DriverName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Routes (
    RouteId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    RouteName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NULL,
    Description VARCHAR(500) NULL,
    VendorId BIGINT NULL
);

-- A route given to vehicles and drivers for a period, and how often it repeats.
CREATE TABLE IF NOT EXISTS RouteSchedules (
    ScheduleId BIGINT AUTO_INCREMENT PRIMARY KEY,
    RouteId BIGINT NOT NULL,
    FromDateTime DATETIME NOT NULL,
    ToDateTime DATETIME NOT NULL,
    ScheduleType VARCHAR(20) NULL,
    Frequency VARCHAR(20) NULL,
    WeekDays VARCHAR(50) NULL,
    DayOfMonth VARCHAR(50) NULL,
    OrganizationId BIGINT NULL,
    FleetId BIGINT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL
);

CREATE TABLE IF NOT EXISTS RouteScheduleVehicles (
    ScheduleId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    PRIMARY KEY (ScheduleId, BoxId)
);

CREATE TABLE IF NOT EXISTS RouteScheduleDrivers (
    ScheduleId BIGINT NOT NULL,
    IButtonId BIGINT NOT NULL,
    PRIMARY KEY (ScheduleId, IButtonId)
);

-- Employees loaded in bulk (SqlBulkCopy maps the columns by position: keep their order).
CREATE TABLE IF NOT EXISTS rvlfEmployee (
    EmployeeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    EmployeeCode VARCHAR(50) NULL,
    FirstName VARCHAR(100) NULL,
    LastName VARCHAR(100) NULL,
    Gender VARCHAR(10) NULL,
    DateOfBirth VARCHAR(30) NULL,
    Designation VARCHAR(100) NULL,
    Department VARCHAR(100) NULL,
    Email VARCHAR(100) NULL,
    Mobile VARCHAR(50) NULL,
    Phone VARCHAR(50) NULL,
    Address1 VARCHAR(200) NULL,
    Address2 VARCHAR(200) NULL,
    City VARCHAR(100) NULL,
    State VARCHAR(100) NULL,
    Country VARCHAR(100) NULL,
    PinCode VARCHAR(20) NULL,
    BloodGroup VARCHAR(10) NULL,
    DateOfJoining VARCHAR(30) NULL,
    ReportingPerson VARCHAR(100) NULL,
    ShiftName VARCHAR(50) NULL,
    RFID VARCHAR(50) NULL,
    FleetName VARCHAR(100) NULL,
    StationName VARCHAR(100) NULL,
    PickupPoint VARCHAR(100) NULL,
    DropPoint VARCHAR(100) NULL,
    Remarks VARCHAR(200) NULL,
    DateTimeCreated DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
    IsActive BOOLEAN NOT NULL DEFAULT 1,
    OrganizationId BIGINT NULL,
    CreatedBy BIGINT NULL
);

-- Partners (resellers when IsReseller, otherwise service partners).
CREATE TABLE IF NOT EXISTS Partners (
    PartnerId BIGINT AUTO_INCREMENT PRIMARY KEY,
    PartnerName VARCHAR(100) NOT NULL,
    IsReseller BOOLEAN NOT NULL DEFAULT 0,
    ContactPerson VARCHAR(100) NULL,
    Email VARCHAR(100) NULL,
    Phone VARCHAR(50) NULL
);

CREATE TABLE IF NOT EXISTS VehicleDocuments (
    DocumentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    DocumentName VARCHAR(200) NOT NULL,
    FilePath VARCHAR(300) NOT NULL,
    UploadedBy BIGINT NULL,
    DateTimeUploaded DATETIME NOT NULL
);

-- (ConfigurationFacade.13.cs)
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS AppVehicleName VARCHAR(100) NULL;

-- Schools and students (names fixed by the imports' SqlBulkCopy, columns matched by name).
CREATE TABLE IF NOT EXISTS rvlfSchoolMaster (
    SchoolID BIGINT PRIMARY KEY,
    SchoolName VARCHAR(100) NOT NULL,
    StationID BIGINT NULL,
    FleetName VARCHAR(100) NULL,
    StartTime VARCHAR(20) NULL,
    EndTime VARCHAR(20) NULL,
    AddressLine1 VARCHAR(200) NULL,
    AddressLine2 VARCHAR(200) NULL,
    Street VARCHAR(100) NULL,
    City VARCHAR(100) NULL,
    Region VARCHAR(100) NULL,
    Country VARCHAR(100) NULL,
    OrganizationID BIGINT NOT NULL
);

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

-- Pick-up and drop stations of a fleet's school runs.
CREATE TABLE IF NOT EXISTS Stations (
    StationID BIGINT AUTO_INCREMENT PRIMARY KEY,
    StationName VARCHAR(100) NOT NULL,
    FleetID BIGINT NULL,
    SchoolID BIGINT NULL,
    OrganizationID BIGINT NOT NULL
);

-- Notifications sent to parents through the parent app, and the students they concern.
CREATE TABLE IF NOT EXISTS ParentNotifications (
    NotificationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    NotificationName VARCHAR(100) NOT NULL,
    Description VARCHAR(1000) NULL,
    ExpiryDate DATETIME NULL,
    NotificationType SMALLINT NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS ParentNotificationStudents (
    NotificationId BIGINT NOT NULL,
    StudentMasterID BIGINT NOT NULL,
    PRIMARY KEY (NotificationId, StudentMasterID)
);

-- Vehicle models offered in the mobile app.
CREATE TABLE IF NOT EXISTS AppModels (
    ModelId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ModelName VARCHAR(100) NOT NULL,
    Description VARCHAR(200) NULL,
    CreatedBy BIGINT NULL
);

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

-- Stop points and way points sent to a vehicle's Garmin unit, and their statuses.
CREATE TABLE IF NOT EXISTS GarminStopStatuses (
    StatusId INT PRIMARY KEY,
    StatusName VARCHAR(50) NOT NULL,
    IsStopStatus BOOLEAN NOT NULL
);

CREATE TABLE IF NOT EXISTS GarminStops (
    StopId BIGINT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    LandmarkId BIGINT NULL,
    Message VARCHAR(200) NULL,
    IsStopPoint BOOLEAN NOT NULL DEFAULT 1,
    StatusId INT NULL,
    OrganizationId BIGINT NULL,
    SentBy BIGINT NULL,
    DateTimeSent DATETIME NULL
);

CREATE TABLE IF NOT EXISTS Geozones (
    GeozoneNo BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    GeozoneName VARCHAR(100) NOT NULL,
    GeozoneType INT NOT NULL DEFAULT 0,
    Direction INT NOT NULL DEFAULT 0,
    SeverityId INT NULL,
    Description VARCHAR(500) NULL,
    Email VARCHAR(1000) NULL,
    SMS VARCHAR(1000) NULL,
    DayLight INT NOT NULL DEFAULT 0,
    Notify INT NOT NULL DEFAULT 0,
    Warning INT NOT NULL DEFAULT 0,
    Critical INT NOT NULL DEFAULT 0,
    AutoAdjust INT NOT NULL DEFAULT 0,
    TimeZoneId INT NULL,
    CategoryId BIGINT NULL,
    LandmarkId BIGINT NULL,
    Radius DECIMAL(12,2) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS GeozoneVehicles (
    BoxId BIGINT NOT NULL,
    GeozoneNo BIGINT NOT NULL,
    IsRestricted BOOLEAN NOT NULL DEFAULT 0,
    FromDate DATE NULL,
    ToDate DATE NULL,
    FromTime TIME NULL,
    ToTime TIME NULL,
    FromTime1 TIME NULL,
    ToTime1 TIME NULL,
    RecurrenceDays VARCHAR(50) NULL,
    PRIMARY KEY (BoxId, GeozoneNo)
);

-- Hired-vehicle vendors, their contract rates and vehicles, and the tyre stock.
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
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS WorkOrder VARCHAR(100) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ContractFrom DATETIME NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ContractTo DATETIME NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS FxCostPerMonth DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS FxKMPerMonth DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS DutyHourType VARCHAR(20) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS FuelCostPerLit DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS LiterPerKm DECIMAL(12,4) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ExCostPerKm DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ExCostPerHr DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL;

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

CREATE TABLE IF NOT EXISTS TyreStock (
    TyreStockId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    VendorId INT NULL,
    TyreMake VARCHAR(100) NOT NULL,
    TyreSize VARCHAR(50) NULL,
    Quantity INT NOT NULL DEFAULT 0
);
