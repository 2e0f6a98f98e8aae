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

-- Tables first needed by GeozoneFacade.cs, LandMarkFacade.cs, ReportsFacade.cs and DashboardFacade.cs
-- (IF NOT EXISTS: Positions is HistoryFacade.cs's table, and others copy these; whichever block comes first).
-- A vehicle's plate, type and how many geozones it may hold.
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS LicensePlate VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS VehicleTypeId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS MaxGeozones INT NOT NULL DEFAULT 10;
-- Whether an alarm has been seen (RVLT_SP_UpdateAlarmsByID).
ALTER TABLE Alarms ADD COLUMN IF NOT EXISTS IsViewed INT NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS TimeZones (
    TimeZoneId INT PRIMARY KEY,
    TimeZoneName VARCHAR(100) NOT NULL,
    UtcOffsetMinutes INT NOT NULL
);

CREATE TABLE IF NOT EXISTS GeozoneCategories (
    CategoryId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CategoryName VARCHAR(100) NOT NULL,
    CategoryDescription VARCHAR(500) NULL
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

-- The corners of a geozone, in order.
CREATE TABLE IF NOT EXISTS GeozoneCoordinates (
    GeozoneNo BIGINT NOT NULL,
    Number INT NOT NULL,
    Latitude DECIMAL(10,6) NOT NULL,
    Longitude DECIMAL(10,6) NOT NULL,
    PRIMARY KEY (GeozoneNo, Number)
);

-- The geozones assigned to a vehicle, restricted or not, and when they apply.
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

-- When a vehicle is due at a geozone on each trip; a mail goes out once it is late.
CREATE TABLE IF NOT EXISTS GeozoneDelayNotifications (
    BoxId BIGINT NOT NULL,
    GeozoneNo BIGINT NOT NULL,
    TripNo INT NOT NULL,
    TripTime TIME NOT NULL,
    GraceTime INT NOT NULL DEFAULT 0,
    RecurrenceDays VARCHAR(50) NULL,
    IsUnauthorizedGeozone INT NOT NULL DEFAULT 0,
    CreatedBy BIGINT NULL,
    DateTimeMailSent DATETIME NULL,
    PRIMARY KEY (BoxId, GeozoneNo, TripNo)
);

-- Who is told about a geozone, landmark or scheduled report (OwnerType names which).
CREATE TABLE IF NOT EXISTS Notifications (
    NotificationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OwnerType VARCHAR(20) NOT NULL,
    OwnerId BIGINT NOT NULL,
    UserId BIGINT NULL,
    Email VARCHAR(200) NULL,
    MobileNo VARCHAR(50) NULL
);

-- RFID cards (iButtons) of the drivers, and the vehicles each is assigned to.
CREATE TABLE IF NOT EXISTS RFIDDrivers (
    IButtonId BIGINT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    DriverName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS VehicleRFIDDrivers (
    BoxId BIGINT NOT NULL,
    IButtonId BIGINT NOT NULL,
    PRIMARY KEY (BoxId, IButtonId)
);

-- The kinds of message a device sends, and the messages received (a command's reply among them).
CREATE TABLE IF NOT EXISTS BoxMessageTypes (
    BoxMsgInTypeId INT PRIMARY KEY,
    BoxProtocolTypeId INT NOT NULL,
    BoxMsgInTypeName VARCHAR(100) NOT NULL,
    IsViolation BOOLEAN NOT NULL DEFAULT 0,
    CanSetSeverity BOOLEAN NOT NULL DEFAULT 0
);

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

CREATE TABLE IF NOT EXISTS LandmarkCategories (
    CategoryId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CategoryName VARCHAR(100) NOT NULL,
    Description VARCHAR(500) NULL,
    ImagePath VARCHAR(200) NULL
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

CREATE TABLE IF NOT EXISTS ReportCategoryTypes (
    CategoryTypesId BIGINT PRIMARY KEY,
    CategoryTypeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS ReportTypes (
    ReportTypesId BIGINT PRIMARY KEY,
    CategoryTypesId BIGINT NOT NULL,
    ReportTypeName VARCHAR(100) NOT NULL,
    IsTalmelinAdminOnly BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS ScheduledReports (
    ReportScheduleId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ReportTypesId BIGINT NOT NULL,
    FleetId BIGINT NULL,
    VehicleId BIGINT NULL,
    EffectiveFrom DATETIME NOT NULL,
    EffectiveTo DATETIME NULL,
    ReportFrom VARCHAR(50) NULL,
    ReportTo VARCHAR(50) NULL,
    GenerateReportOn VARCHAR(50) NULL,
    ReportStartDate DATETIME NULL,
    ReportEndDate DATETIME NULL,
    IsSummaryVisible BOOLEAN NOT NULL DEFAULT 1,
    IsDetailsVisible BOOLEAN NOT NULL DEFAULT 1,
    ShowHideOptions VARCHAR(500) NULL,
    ReportParameters VARCHAR(1000) NULL,
    SortBy VARCHAR(100) NULL,
    SortDirection INT NOT NULL DEFAULT 0,
    FileExtension INT NOT NULL DEFAULT 0,
    Frequency INT NOT NULL DEFAULT 0,
    WeekDayFrom INT NULL,
    WeekDayTo INT NULL,
    WeekDayOn INT NULL,
    DayOfMonth INT NULL,
    IsScheduled BOOLEAN NOT NULL DEFAULT 1,
    CanGenerate BOOLEAN NOT NULL DEFAULT 1,
    NextGenerationDateTime DATETIME NULL,
    LastGeneratedDateTime DATETIME NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL,
    ModifiedBy BIGINT NULL,
    DateTimeModified DATETIME NULL
);

-- Each run of a scheduled report.
CREATE TABLE IF NOT EXISTS ScheduledReportLog (
    LogId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ReportScheduleId BIGINT NOT NULL,
    ReportRef VARCHAR(36) NOT NULL,
    DateTimeGenerated DATETIME NOT NULL,
    Status VARCHAR(50) NOT NULL,
    FileName VARCHAR(200) NULL
);

-- Driving events (over speed, harsh braking, ...) and the distance each vehicle drove per day.
CREATE TABLE IF NOT EXISTS DrivingEvents (
    EventId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    EventType VARCHAR(50) NOT NULL,
    Speed INT NULL,
    DateTimeEvent DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS VehicleDailyDistance (
    BoxId BIGINT NOT NULL,
    DistanceDate DATE NOT NULL,
    DistanceKm DECIMAL(12,2) NOT NULL,
    PRIMARY KEY (BoxId, DistanceDate)
);

-- Where each chart sits on a user's dashboard (UserId NULL: the organisation's default).
CREATE TABLE IF NOT EXISTS DashboardChartPositions (
    OrganizationId BIGINT NOT NULL,
    UserId BIGINT NULL,
    ChartName VARCHAR(50) NOT NULL,
    Position INT NOT NULL
);

-- Every position a device sent (a vehicle is where its latest one is).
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
