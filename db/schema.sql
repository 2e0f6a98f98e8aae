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

-- Tables first needed by ConfigurationFacade.7.cs and configurationFacade.8.cs (employee transport:
-- employees, their shifts, localities, zones, routes, offices, requisitions, leave and trip sheets).
-- A branch (bigBranchId) is an organisation. Shifts, Employees and Routes are also HistoryFacade's,
-- UserLogins FleetMaintenanceFacade's, VehicleTypes ConfigurationFacade.2's and VendorVehicles
-- ConfigurationFacade.14's (same definitions, so whichever block comes first creates them).
CREATE TABLE IF NOT EXISTS Shifts (
    ShiftId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ShiftName VARCHAR(100) NOT NULL,
    ShiftInTime TIME NOT NULL,
    ShiftOutTime TIME NOT NULL
);

CREATE TABLE IF NOT EXISTS Employees (
    EmployeeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    EmployeeCode VARCHAR(50) NULL,
    TitleId BIGINT NULL,
    FirstName VARCHAR(50) NOT NULL,
    LastName VARCHAR(50) NULL,
    DisplayName VARCHAR(100) NULL,
    DateOfBirth DATETIME NULL,
    Sex BOOLEAN NULL,
    MobileNumber VARCHAR(30) NULL,
    PhoneNumber VARCHAR(30) NULL,
    Address VARCHAR(500) NULL,
    LandmarkId BIGINT NULL,
    Latitude DOUBLE NULL,
    Longitude DOUBLE NULL,
    LocalityId BIGINT NULL,
    ZoneId BIGINT NULL,
    OfficeLocationId BIGINT NULL,
    DateOfJoin DATETIME NULL,
    Available BOOLEAN NOT NULL DEFAULT 1,
    DivisionId BIGINT NULL,
    DepartmentId BIGINT NULL,
    ShiftId BIGINT NULL,
    EmailId VARCHAR(100) NULL,
    ReportTo BIGINT NULL,
    ContactName VARCHAR(100) NULL,
    ContactName1 VARCHAR(100) NULL,
    ContactPhoneNo VARCHAR(30) NULL,
    ContactPhoneNo1 VARCHAR(30) NULL,
    ContactRelation VARCHAR(50) NULL,
    ContactRelation1 VARCHAR(50) NULL,
    ContactMobileNo VARCHAR(30) NULL,
    ContactMobileNo1 VARCHAR(30) NULL,
    UserName VARCHAR(50) NULL,
    Password VARCHAR(100) NULL,
    UserGroupId BIGINT NULL,
    CubicleNumber VARCHAR(30) NULL,
    ExtentionNumber VARCHAR(30) NULL,
    Building VARCHAR(100) NULL,
    CreatedOn DATETIME NULL,
    CreatedBy BIGINT NULL
);

-- Shifts of a piece of equipment (MakcontrolsFacade) name its item type.
ALTER TABLE Shifts ADD COLUMN IF NOT EXISTS ItemTypeId BIGINT NULL;

CREATE TABLE IF NOT EXISTS Routes (
    RouteId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    RouteName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NULL,
    Description VARCHAR(500) NULL,
    VendorId BIGINT NULL
);

CREATE TABLE IF NOT EXISTS UserLogins (
    LoginId BIGINT AUTO_INCREMENT PRIMARY KEY,
    SessionId VARCHAR(100) NOT NULL,
    UserId BIGINT NULL,
    OrganizationId BIGINT NULL,
    LoginType VARCHAR(50) NULL,
    DateTimeLogin DATETIME NOT NULL,
    DateTimeLogOff DATETIME NULL
);

CREATE TABLE IF NOT EXISTS VehicleTypes (
    VehicleTypeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    VehicleTypeName VARCHAR(100) NOT NULL
);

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

CREATE TABLE Zones (
    ZoneId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ZoneName VARCHAR(100) NOT NULL
);

-- Localities (pick-up areas) of a branch, grouped into zones and assigned to routes.
CREATE TABLE Localities (
    LocalityId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    LocalityName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NULL,
    Latitude DOUBLE NULL,
    Longitude DOUBLE NULL,
    ZoneId BIGINT NULL,
    RouteId BIGINT NULL
);

CREATE TABLE OfficeLocations (
    OfficeLocationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    OfficeName VARCHAR(100) NOT NULL,
    Address VARCHAR(500) NULL,
    Latitude DOUBLE NULL,
    Longitude DOUBLE NULL
);

-- Leave an employee takes, and days on which the employee works other hours than the shift's.
CREATE TABLE EmployeeLeaves (
    LeaveId BIGINT AUTO_INCREMENT PRIMARY KEY,
    EmployeeId BIGINT NOT NULL,
    LeaveFromDate DATE NOT NULL,
    LeaveToDate DATE NOT NULL,
    Status VARCHAR(50) NULL
);

CREATE TABLE ExceptionDays (
    EmployeeId BIGINT NOT NULL,
    ExceptionDate DATE NOT NULL,
    ShiftInTime TIME NOT NULL,
    ShiftOutTime TIME NOT NULL,
    PRIMARY KEY (EmployeeId, ExceptionDate)
);

-- Requests for a vehicle: scheduled ones cover a period (pick-up, drop or both every day),
-- unscheduled ones a single trip. Actions: P pending, A approved, R rejected.
CREATE TABLE VehicleRequisitions (
    RequisitionId BIGINT AUTO_INCREMENT PRIMARY KEY,
    EmployeeId BIGINT NOT NULL,
    IsScheduled BOOLEAN NOT NULL,
    RequisitionDate DATE NOT NULL,
    RequisitionToDate DATE NULL,
    RequisitionService VARCHAR(50) NULL,
    FromPlace VARCHAR(200) NULL,
    ToPlace VARCHAR(200) NULL,
    Purpose VARCHAR(500) NULL,
    FromTime TIME NULL,
    ToTime TIME NULL,
    ManagerAction CHAR(1) NOT NULL DEFAULT 'P',
    TransportAction CHAR(1) NOT NULL DEFAULT 'P',
    Closed BOOLEAN NOT NULL DEFAULT 0,
    NoPeopleTravelled TINYINT UNSIGNED NULL,
    OfficeLocationId BIGINT NULL
);

-- What happened on an employee's trip of a day (picked, no show, ...), as the transport desk notes it.
CREATE TABLE EmployeeTracking (
    EmployeeId BIGINT NOT NULL,
    TrackingDate DATE NOT NULL,
    TrackingDetails VARCHAR(500) NOT NULL,
    PRIMARY KEY (EmployeeId, TrackingDate)
);

CREATE TABLE TripSheets (
    TripSheetId BIGINT AUTO_INCREMENT PRIMARY KEY,
    TripDateTime DATETIME NOT NULL,
    GeneratedBy BIGINT NOT NULL,
    NoOfEmployees INT NOT NULL,
    TripType VARCHAR(50) NOT NULL,
    TripGeneratedDate DATETIME NOT NULL
);

CREATE TABLE VehicleMakes (
    MakeId INT AUTO_INCREMENT PRIMARY KEY,
    MakeName VARCHAR(100) NOT NULL
);

CREATE TABLE VehicleModels (
    ModelId INT AUTO_INCREMENT PRIMARY KEY,
    MakeId INT NOT NULL,
    ModelName VARCHAR(100) NOT NULL
);

ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS DisplayName VARCHAR(100) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CapacityValue BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS VehicleTypeId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ModelYear INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Color VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS LicensePlate VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS MakeId INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ModelId INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS EngineNo VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ChassisNo VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InsuranceType VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InsuranceExpired DATETIME NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS PermitExpired DATETIME NULL;
-- Read by rvlf_sp_CheckVehicleInfo and rvlf_sp_GetVehiclesInfo, which ConfigurationFacade.3 and .11 call too.
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS OrganizationId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Vin VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS AppVehicleName VARCHAR(100) NULL;
-- Months after which a branch's passwords expire.
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS PasswordExpiryMonths TINYINT NULL;
