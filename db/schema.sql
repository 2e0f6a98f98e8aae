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

-- Tables first needed by HistoryFacade.cs, MobileFacade.cs and RoutingFacade.cs
-- (IF NOT EXISTS: tables other blocks define too (Geozones, Landmarks, BoxMessageTypes and BoxMessagesIn
-- as GeozoneFacade.cs's block, UserLogins as FleetMaintenanceFacade.cs's, Shifts, Zones, Employees and
-- Routes as ConfigurationFacade.7.cs's), whichever block comes first).
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CustomerId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS VehicleTypeId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS LicensePlate VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsAsset BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CompactorType VARCHAR(50) NULL;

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

-- The kinds of message a device sends (some shown to administrators only), and the messages received.
CREATE TABLE IF NOT EXISTS BoxMessageTypes (
    BoxMsgInTypeId INT PRIMARY KEY,
    BoxProtocolTypeId INT NOT NULL,
    BoxMsgInTypeName VARCHAR(100) NOT NULL,
    IsViolation BOOLEAN NOT NULL DEFAULT 0,
    CanSetSeverity BOOLEAN NOT NULL DEFAULT 0
);
ALTER TABLE BoxMessageTypes ADD COLUMN IF NOT EXISTS IsAdminOnly BOOLEAN NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS BoxMessagesIn (
    MessageInId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    BoxMsgInTypeId INT NULL,
    Latitude DECIMAL(10,6) NULL,
    Longitude DECIMAL(10,6) NULL,
    ValidGps BOOLEAN NOT NULL DEFAULT 1,
    MessageText VARCHAR(500) NULL,
    DateTimeReceived DATETIME NOT NULL,
    IsRead BOOLEAN NOT NULL DEFAULT 0
);

-- Every position a device sent (MessageInTypeId a BoxMessageTypes id): where it was, how fast, the
-- driver terminal's text if any, and the address and weather found for it later.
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

-- The controllers fitted to a vehicle, the parameters each one reports, and the values reported.
CREATE TABLE IF NOT EXISTS Controllers (
    ControllerId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    ControllerName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS TrendParams (
    ParamId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ControllerId BIGINT NOT NULL,
    ParamName VARCHAR(100) NOT NULL,
    Units VARCHAR(20) NULL
);

CREATE TABLE IF NOT EXISTS TrendValues (
    TrendValueId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ParamId BIGINT NOT NULL,
    DateTimeGps DATETIME NOT NULL,
    ParamValue DECIMAL(12,3) NOT NULL
);

-- The commands that can be sent to a device (some over the air, some for administrators only), and
-- each command sent with the device's acknowledgement.
CREATE TABLE IF NOT EXISTS CommandTypes (
    BoxCmdOutTypeCode INT PRIMARY KEY,
    BoxcmdTypeDesc VARCHAR(100) NOT NULL,
    IsOTA BOOLEAN NOT NULL DEFAULT 0,
    IsAdminOnly BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS SentCommands (
    MessageId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    BoxCmdOutTypeCode INT NOT NULL,
    CommandText VARCHAR(500) NULL,
    UserId BIGINT NULL,
    DateTimeSent DATETIME NOT NULL,
    DateTimeAck DATETIME NULL,
    AckText VARCHAR(500) NULL
);

-- One row per login session (a mobile login: LoginType 'Mobile', SessionId the device's id).
CREATE TABLE IF NOT EXISTS UserLogins (
    LoginId BIGINT AUTO_INCREMENT PRIMARY KEY,
    SessionId VARCHAR(100) NOT NULL,
    UserId BIGINT NULL,
    OrganizationId BIGINT NULL,
    LoginType VARCHAR(50) NULL,
    DateTimeLogin DATETIME NOT NULL,
    DateTimeLogOff DATETIME NULL
);

-- What users wrote from the mobile app, and the reply.
CREATE TABLE UserFeedbacks (
    UserFeedbackId BIGINT AUTO_INCREMENT PRIMARY KEY,
    UserId BIGINT NOT NULL,
    FeedbackText VARCHAR(2000) NOT NULL,
    DateTimeCreated DATETIME NOT NULL,
    ReplyText VARCHAR(2000) NULL,
    DateTimeReplied DATETIME NULL
);

-- An organisation's (a branch's) divisions and departments, its shifts and zones, and its employees.
CREATE TABLE Divisions (
    DivisionId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    DivisionName VARCHAR(100) NOT NULL
);

CREATE TABLE Departments (
    DepartmentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    DivisionId BIGINT NOT NULL,
    DepartmentName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Shifts (
    ShiftId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ShiftName VARCHAR(100) NOT NULL,
    ShiftInTime TIME NOT NULL,
    ShiftOutTime TIME NOT NULL
);

CREATE TABLE IF NOT EXISTS Zones (
    ZoneId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ZoneName VARCHAR(100) NOT NULL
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

-- Routes, the vehicle each is assigned to, and their stops (landmarks) in order.
CREATE TABLE IF NOT EXISTS Routes (
    RouteId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    RouteName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NULL,
    Description VARCHAR(500) NULL,
    VendorId BIGINT NULL
);
ALTER TABLE Routes ADD COLUMN IF NOT EXISTS BoxId BIGINT NULL;

CREATE TABLE RouteStops (
    RouteId BIGINT NOT NULL,
    StopNo INT NOT NULL,
    LandmarkId BIGINT NOT NULL,
    PRIMARY KEY (RouteId, StopNo)
);
