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

-- Tables first needed by CommandsFacade.cs and MakcontrolsFacade.cs
-- A device (box) is a Vehicles row: how it is reached (ip:port), the system it runs, its APN setting,
-- and for Makcontrols devices their serial number, customer, product, location and compactor body.
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CommAddressValue VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS SystemInstalled VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CommModeId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CustomerId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Sno VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ProductId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS SubProductId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS LocationId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CompactorType VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CompactorCapacityM3 DECIMAL(8,2) NULL;

-- The allowed ranges of a device's temperature (T1..T5) and pressure (P1..P6) inputs.
CREATE TABLE IF NOT EXISTS ParamRanges (
    BoxId BIGINT PRIMARY KEY,
    T1_Min VARCHAR(10), T1_Max VARCHAR(10), T2_Min VARCHAR(10), T2_Max VARCHAR(10),
    T3_Min VARCHAR(10), T3_Max VARCHAR(10), T4_Min VARCHAR(10), T4_Max VARCHAR(10),
    T5_Min VARCHAR(10), T5_Max VARCHAR(10),
    P1_Min VARCHAR(10), P1_Max VARCHAR(10), P2_Min VARCHAR(10), P2_Max VARCHAR(10),
    P3_Min VARCHAR(10), P3_Max VARCHAR(10), P4_Min VARCHAR(10), P4_Max VARCHAR(10),
    P5_Min VARCHAR(10), P5_Max VARCHAR(10), P6_Min VARCHAR(10), P6_Max VARCHAR(10)
);

-- The commands a device understands (CommandCode is the code the pages send), with their default
-- scheduling properties; and every command sent to a device.
CREATE TABLE IF NOT EXISTS CommandTypes (
    BoxCmdOutTypeCode INT PRIMARY KEY,
    BoxcmdTypeDesc VARCHAR(100) NOT NULL,
    IsOTA BOOLEAN NOT NULL DEFAULT 0,
    IsAdminOnly BOOLEAN NOT NULL DEFAULT 0
);
ALTER TABLE CommandTypes ADD COLUMN IF NOT EXISTS CommandCode VARCHAR(20) NULL;
ALTER TABLE CommandTypes ADD COLUMN IF NOT EXISTS PacketInfo VARCHAR(200) NULL;
ALTER TABLE CommandTypes ADD COLUMN IF NOT EXISTS ExecutionType INT NULL;
ALTER TABLE CommandTypes ADD COLUMN IF NOT EXISTS NoofRetries INT NULL;
ALTER TABLE CommandTypes ADD COLUMN IF NOT EXISTS IsGarmin BOOLEAN NOT NULL DEFAULT 0;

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
ALTER TABLE SentCommands ADD COLUMN IF NOT EXISTS CommandCode VARCHAR(20) NULL;
ALTER TABLE SentCommands ADD COLUMN IF NOT EXISTS Priority INT NULL;
ALTER TABLE SentCommands ADD COLUMN IF NOT EXISTS CommInfo1 VARCHAR(50) NULL;
ALTER TABLE SentCommands ADD COLUMN IF NOT EXISTS CommInfo2 VARCHAR(50) NULL;
ALTER TABLE SentCommands ADD COLUMN IF NOT EXISTS SequenceNum BIGINT NULL;
ALTER TABLE SentCommands ADD COLUMN IF NOT EXISTS IsScheduled BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE SentCommands ADD COLUMN IF NOT EXISTS SchedulingId BIGINT NULL;

-- Commands scheduled for a vehicle (or a fleet), with the VI curve settings where given.
CREATE TABLE IF NOT EXISTS CommandSchedules (
    SchedulingId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CommandCode VARCHAR(20) NOT NULL,
    PacketInfo VARCHAR(200) NULL,
    EffectiveFrom DATETIME NULL,
    EffectiveTo DATETIME NULL,
    ExecutionType INT NULL,
    NoofRetries INT NULL,
    ExecutionOn VARCHAR(100) NULL,
    BoxId BIGINT NULL,
    FleetId BIGINT NULL,
    VICurveValue INT NULL,
    Percent INT NULL,
    Count INT NULL,
    ControllerID INT NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- The VI curves a command may carry.
CREATE TABLE IF NOT EXISTS VICurves (
    VICurveId INT PRIMARY KEY,
    VICurveName VARCHAR(50) NOT NULL
);

-- The last MDT message id handed out per vehicle.
CREATE TABLE IF NOT EXISTS MDTMessageIds (
    BoxId BIGINT PRIMARY KEY,
    LastMsgId BIGINT NOT NULL
);

-- Precanned messages (and Garmin ones) of an organisation, and the vehicles they are assigned to.
CREATE TABLE IF NOT EXISTS PreCannedMessages (
    CannedId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    MsgType INT NOT NULL DEFAULT 1,
    Message VARCHAR(500) NOT NULL,
    IsGarmin BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS VehiclePreCannedMessages (
    BoxId BIGINT NOT NULL,
    CannedId BIGINT NOT NULL,
    PRIMARY KEY (BoxId, CannedId)
);

-- Users who log in on a vehicle's MDT (mobile data terminal).
CREATE TABLE IF NOT EXISTS MDTUsers (
    MDTUserRowId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    BoxId BIGINT NULL,
    MDTUserId VARCHAR(50) NOT NULL,
    MDTUserName VARCHAR(100) NOT NULL,
    MDTUserPassword VARCHAR(100) NOT NULL
);

-- The forms shown on a vehicle's MDT.
CREATE TABLE IF NOT EXISTS MDTFormMessages (
    FormMessageId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    BoxId BIGINT NULL,
    Title VARCHAR(100) NOT NULL,
    MsgCode INT NOT NULL,
    MsgName VARCHAR(200) NOT NULL,
    TypeId INT NOT NULL,
    CreatedBy BIGINT NULL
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

-- Mobile providers' APN settings (CommModeId is what Vehicles.CommModeId points at).
CREATE TABLE IF NOT EXISTS APNSettings (
    CommModeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ProviderName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NULL,
    Description VARCHAR(200) NULL,
    APNName VARCHAR(100) NULL,
    APNHex VARCHAR(200) NULL,
    APNUser VARCHAR(100) NULL,
    APNUserHex VARCHAR(200) NULL,
    APNPassword VARCHAR(100) NULL,
    APNPasswordHex VARCHAR(200) NULL,
    SystemInstalled VARCHAR(50) NULL,
    TotalChunks VARCHAR(10) NULL
);

-- Customers of an organisation (Vehicles.CustomerId) and their sites.
CREATE TABLE IF NOT EXISTS Customers (
    CustomerId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CustomerName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Sites (
    SiteId BIGINT AUTO_INCREMENT PRIMARY KEY,
    CustomerId BIGINT NOT NULL,
    SiteName VARCHAR(100) NOT NULL
);

-- Products a device may be, their sub-products, and the locations a device of a product may stand at.
CREATE TABLE IF NOT EXISTS Products (
    ProductId BIGINT PRIMARY KEY,
    ProductName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS SubProducts (
    SubProductId BIGINT PRIMARY KEY,
    ProductId BIGINT NOT NULL,
    SubProductName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS EquipmentLocations (
    LocationId BIGINT PRIMARY KEY,
    ProductId BIGINT NOT NULL,
    LocationName VARCHAR(100) NOT NULL
);

-- Equipment (item types), with its energy figures, and the devices each is assigned to.
CREATE TABLE IF NOT EXISTS ItemTypes (
    ItemTypeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ItemTypeName VARCHAR(100) NOT NULL,
    Image MEDIUMTEXT NULL
);
ALTER TABLE ItemTypes ADD COLUMN IF NOT EXISTS RatedPower DECIMAL(12,2) NULL;
ALTER TABLE ItemTypes ADD COLUMN IF NOT EXISTS TariffPerUnit DECIMAL(12,2) NULL;

CREATE TABLE IF NOT EXISTS EquipmentAssignments (
    BoxId BIGINT NOT NULL,
    ItemTypeId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (BoxId, ItemTypeId)
);

-- Who is told about a thing (OwnerType 'Device': OwnerId is the device's BoxId).
CREATE TABLE IF NOT EXISTS Notifications (
    NotificationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OwnerType VARCHAR(20) NOT NULL,
    OwnerId BIGINT NOT NULL,
    UserId BIGINT NULL,
    IsRegistered BOOLEAN NOT NULL DEFAULT 1,
    Email VARCHAR(200) NULL,
    MobileNo VARCHAR(50) NULL
);

-- Shifts; those of one piece of equipment (ItemTypeId) price its energy consumption.
CREATE TABLE IF NOT EXISTS Shifts (
    ShiftId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ShiftName VARCHAR(100) NOT NULL,
    ShiftInTime TIME NOT NULL,
    ShiftOutTime TIME NOT NULL
);
ALTER TABLE Shifts ADD COLUMN IF NOT EXISTS ItemTypeId BIGINT NULL;

-- The controllers of a box, the parameters each reports, and their values (MessageInId: the
-- incoming message that carried the value); IsSnapshot marks those a snapshot shows.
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
ALTER TABLE TrendParams ADD COLUMN IF NOT EXISTS IsSnapshot BOOLEAN NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS TrendValues (
    TrendValueId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ParamId BIGINT NOT NULL,
    DateTimeGps DATETIME NOT NULL,
    ParamValue DECIMAL(12,3) NOT NULL
);
ALTER TABLE TrendValues ADD COLUMN IF NOT EXISTS MessageInId BIGINT NULL;

-- The alarm limits configured for a device's parameters.
CREATE TABLE IF NOT EXISTS AlarmConfigs (
    ParamId BIGINT PRIMARY KEY,
    MinLimit DECIMAL(12,3) NULL,
    MaxLimit DECIMAL(12,3) NULL,
    AlarmLevelId INT NULL,
    UpdatedBy BIGINT NULL
);

-- Work cycles a device ran (start, end, energy used).
CREATE TABLE IF NOT EXISTS WorkCycles (
    CycleId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    StartTime DATETIME NOT NULL,
    EndTime DATETIME NOT NULL,
    EnergyKWh DECIMAL(12,2) NULL
);

-- Spare requests (orders) and what each asks for: the device, the equipment and the items.
CREATE TABLE IF NOT EXISTS SparesRequests (
    RequestID BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    RequestBy BIGINT NULL,
    RequestDate DATETIME NULL,
    Status VARCHAR(20) NOT NULL DEFAULT 'Requested'
);

CREATE TABLE IF NOT EXISTS SparesRequestItems (
    RequestID BIGINT NOT NULL,
    DeviceID BIGINT NOT NULL,
    EquipmentID BIGINT NOT NULL,
    ItemsID VARCHAR(1000) NOT NULL,
    TotalQty VARCHAR(1000) NULL
);

-- Services done on a vehicle or device; a field service report (service log) is one, with the
-- engineer who did it.
CREATE TABLE IF NOT EXISTS VehicleServices (
    ServiceDetailsId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    VehiclePlanId BIGINT NULL,
    PlanId BIGINT NULL,
    ServiceCategoryId BIGINT NULL,
    ServiceType TINYINT NOT NULL DEFAULT 1,
    Status TINYINT NOT NULL DEFAULT 1,
    ScheduledFromDate DATETIME NULL,
    DueOnDate DATETIME NULL,
    StartReading BIGINT NULL,
    DueOnReading BIGINT NULL,
    ExecutionOnDate DATETIME NULL,
    CurrentReading BIGINT NULL,
    TotalPlannedCost DECIMAL(18,2) NULL,
    TotalActualCost DECIMAL(18,2) NULL,
    Comments VARCHAR(500) NULL,
    RescheduledDate DATETIME NULL,
    Image1 VARCHAR(500) NULL,
    Image2 VARCHAR(500) NULL,
    ServicedBy INT NULL,
    ModifiedBy BIGINT NULL,
    ModifiedDateTime DATETIME NULL
);
ALTER TABLE VehicleServices ADD COLUMN IF NOT EXISTS Engineer VARCHAR(100) NULL;

-- Gateways of an organisation (id and password).
CREATE TABLE IF NOT EXISTS Gateways (
    GatewayMasterId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    GatewayId VARCHAR(50) NOT NULL,
    GatewayPassword VARCHAR(100) NULL,
    CreatedBy BIGINT NULL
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

-- Tables first needed by ConfigurationFacade.Fleets.cs and ConfigurationFacade.Assignments.cs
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
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS OrganizationId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS DisplayName VARCHAR(100) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InternalNo VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Vin VARCHAR(50) NULL;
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

-- Users linked to a fleet.
CREATE TABLE IF NOT EXISTS FleetUsers (
    FleetId BIGINT NOT NULL,
    UserId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (FleetId, UserId)
);

CREATE TABLE IF NOT EXISTS CostTypes (
    CostTypeId INT PRIMARY KEY,
    CostTypeName VARCHAR(100) NOT NULL
);

-- Running costs (ROI) an organisation defines.
CREATE TABLE IF NOT EXISTS Costs (
    CostId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CostName VARCHAR(100) NOT NULL,
    CostDesc VARCHAR(500) NULL,
    CostTypeId INT NOT NULL,
    IsDeleted BOOLEAN NOT NULL DEFAULT 0,
    CreatedBy BIGINT NULL
);

-- The amount of each cost for a vehicle.
CREATE TABLE IF NOT EXISTS VehicleCosts (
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
CREATE TABLE IF NOT EXISTS Sensors (
    BoxId BIGINT NOT NULL,
    SensorId INT NOT NULL,
    SensorName VARCHAR(100) NOT NULL,
    PRIMARY KEY (BoxId, SensorId)
);

CREATE TABLE IF NOT EXISTS Outputs (
    BoxId BIGINT NOT NULL,
    OutputId INT NOT NULL,
    OutputName VARCHAR(100) NOT NULL,
    PRIMARY KEY (BoxId, OutputId)
);

CREATE TABLE IF NOT EXISTS Titles (
    TitleId INT PRIMARY KEY,
    TitleName VARCHAR(20) NOT NULL
);

CREATE TABLE IF NOT EXISTS Items (
    ItemId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ItemTypeId BIGINT NOT NULL,
    ItemName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS EquipmentItems (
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
CREATE TABLE IF NOT EXISTS StudentEvents (
    EventId BIGINT AUTO_INCREMENT PRIMARY KEY,
    StudentMasterID BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    EventType VARCHAR(10) NOT NULL,
    DateTimeEvent DATETIME NOT NULL
);

-- Tables first needed by ConfigurationFacade.EmployeesAndRoutes.cs and ConfigurationFacade.ShiftsAndRequisitions.cs (employee transport:
-- employees, their shifts, localities, zones, routes, offices, requisitions, leave and trip sheets).
-- A branch (bigBranchId) is an organisation.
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

CREATE TABLE IF NOT EXISTS Zones (
    ZoneId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ZoneName VARCHAR(100) NOT NULL
);

-- Localities (pick-up areas) of a branch, grouped into zones and assigned to routes.
CREATE TABLE IF NOT EXISTS Localities (
    LocalityId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    LocalityName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NULL,
    Latitude DOUBLE NULL,
    Longitude DOUBLE NULL,
    ZoneId BIGINT NULL,
    RouteId BIGINT NULL
);

CREATE TABLE IF NOT EXISTS OfficeLocations (
    OfficeLocationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    OfficeName VARCHAR(100) NOT NULL,
    Address VARCHAR(500) NULL,
    Latitude DOUBLE NULL,
    Longitude DOUBLE NULL
);

-- Leave an employee takes, and days on which the employee works other hours than the shift's.
CREATE TABLE IF NOT EXISTS EmployeeLeaves (
    LeaveId BIGINT AUTO_INCREMENT PRIMARY KEY,
    EmployeeId BIGINT NOT NULL,
    LeaveFromDate DATE NOT NULL,
    LeaveToDate DATE NOT NULL,
    Status VARCHAR(50) NULL
);

CREATE TABLE IF NOT EXISTS ExceptionDays (
    EmployeeId BIGINT NOT NULL,
    ExceptionDate DATE NOT NULL,
    ShiftInTime TIME NOT NULL,
    ShiftOutTime TIME NOT NULL,
    PRIMARY KEY (EmployeeId, ExceptionDate)
);

-- Requests for a vehicle: scheduled ones cover a period (pick-up, drop or both every day),
-- unscheduled ones a single trip. Actions: P pending, A approved, R rejected.
CREATE TABLE IF NOT EXISTS VehicleRequisitions (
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
CREATE TABLE IF NOT EXISTS EmployeeTracking (
    EmployeeId BIGINT NOT NULL,
    TrackingDate DATE NOT NULL,
    TrackingDetails VARCHAR(500) NOT NULL,
    PRIMARY KEY (EmployeeId, TrackingDate)
);

CREATE TABLE IF NOT EXISTS TripSheets (
    TripSheetId BIGINT AUTO_INCREMENT PRIMARY KEY,
    TripDateTime DATETIME NOT NULL,
    GeneratedBy BIGINT NOT NULL,
    NoOfEmployees INT NOT NULL,
    TripType VARCHAR(50) NOT NULL,
    TripGeneratedDate DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS VehicleMakes (
    MakeId INT AUTO_INCREMENT PRIMARY KEY,
    MakeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS VehicleModels (
    ModelId INT AUTO_INCREMENT PRIMARY KEY,
    MakeId INT NOT NULL,
    ModelName VARCHAR(100) NOT NULL
);

ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS EngineNo VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS ChassisNo VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS InsuranceType VARCHAR(50) NULL;
-- Read by rvlf_sp_CheckVehicleInfo and rvlf_sp_GetVehiclesInfo, which ConfigurationFacade.Assignments and ConfigurationFacade.FleetAndRouteAssignments call too.
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS AppVehicleName VARCHAR(100) NULL;
-- Months after which a branch's passwords expire.
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS PasswordExpiryMonths TINYINT NULL;

-- Tables first needed by ConfigurationFacade.FaresAndTyres.cs and ConfigurationFacade.TyreMappingAndFuel.cs

-- Vendors of an organisation, as ConfigurationFacade.SchoolsAndVendors.cs defines them: vehicle (transport)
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

-- The fare of each trip of a vendor's vehicle (ManageFares).
CREATE TABLE IF NOT EXISTS TripFares (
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
CREATE TABLE IF NOT EXISTS GarminRoutes (
    RouteId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    RouteName VARCHAR(100) NOT NULL,
    Stops VARCHAR(4000) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- The Salik (road toll gate) fare charged per crossing of a Salik geozone; the latest row holds.
CREATE TABLE IF NOT EXISTS SalikFares (
    SalikFareId BIGINT AUTO_INCREMENT PRIMARY KEY,
    SalikFare DECIMAL(12,2) NOT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- Tyres bought from a vendor (the organisation's tyre stock), as ConfigurationFacade.SchoolsAndVendors.cs defines it.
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
CREATE TABLE IF NOT EXISTS AxleLocations (
    TyreLocationId INT PRIMARY KEY,
    AxleId INT NOT NULL,
    LocationName VARCHAR(100) NOT NULL
);

-- Tyre makes (brands) and their models.
CREATE TABLE IF NOT EXISTS TyreMakes (
    MakeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    MakeName VARCHAR(100) NOT NULL,
    Benefits VARCHAR(500) NULL
);

CREATE TABLE IF NOT EXISTS TyreModels (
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
CREATE TABLE IF NOT EXISTS TyreMappings (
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
CREATE TABLE IF NOT EXISTS TyreMappingNotifications (
    TyreMapId BIGINT NOT NULL,
    Email VARCHAR(200) NOT NULL
);

-- Refrigeration units (fuel containers), each optionally fitted on a vehicle.
CREATE TABLE IF NOT EXISTS Refrigerations (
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
CREATE TABLE IF NOT EXISTS FuelEntries (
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

-- Tables first needed by FleetMaintenanceFacade.cs, InventoryMgmtFacade.cs and KPIFacade.cs
ALTER TABLE Users ADD COLUMN IF NOT EXISTS Email VARCHAR(100) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS MobileNo VARCHAR(20) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS TitleId INT NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS DistanceUnit VARCHAR(20) NOT NULL DEFAULT 'Km';
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS FuelUnit VARCHAR(20) NOT NULL DEFAULT 'Litre';

-- Maintenance: services, their categories, and which services a category holds.
CREATE TABLE IF NOT EXISTS MaintenanceServices (
    ServiceId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ServiceName VARCHAR(100) NOT NULL,
    Description VARCHAR(500) NULL,
    CreatedBy BIGINT NULL,
    CreatedDateTime DATETIME NULL,
    ModifiedBy BIGINT NULL,
    ModifiedDateTime DATETIME NULL
);

CREATE TABLE IF NOT EXISTS MaintenanceServiceCategories (
    ServiceCategoryId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ServiceCategoryName VARCHAR(100) NOT NULL,
    Description VARCHAR(500) NULL
);

CREATE TABLE IF NOT EXISTS MaintenanceCategoryServices (
    ServiceCategoryId BIGINT NOT NULL,
    ServiceId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    AssignedDate DATETIME NULL,
    PRIMARY KEY (ServiceCategoryId, ServiceId)
);

-- Plans: a plan's categories with their intervals, the services planned in them and their cost.
CREATE TABLE IF NOT EXISTS MaintenancePlans (
    PlanId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    PlanName VARCHAR(100) NOT NULL,
    Description VARCHAR(500) NULL,
    IsRecurring BOOLEAN NOT NULL DEFAULT 0,
    OverdueReminder INT NULL,
    TotalPlannedCost DECIMAL(18,2) NULL,
    VAT DECIMAL(18,2) NULL,
    CreatedBy BIGINT NULL,
    CreatedDateTime DATETIME NULL,
    ModifiedBy BIGINT NULL,
    ModifiedDateTime DATETIME NULL
);

CREATE TABLE IF NOT EXISTS MaintenancePlanCategories (
    PlanId BIGINT NOT NULL,
    ServiceCategoryId BIGINT NOT NULL,
    IntervalDays INT NULL,
    IntervalKm INT NULL,
    PRIMARY KEY (PlanId, ServiceCategoryId)
);

CREATE TABLE IF NOT EXISTS MaintenancePlanServices (
    PlanId BIGINT NOT NULL,
    ServiceCategoryId BIGINT NOT NULL,
    ServiceId BIGINT NOT NULL,
    PlannedCost DECIMAL(18,2) NULL,
    PRIMARY KEY (PlanId, ServiceCategoryId, ServiceId)
);

-- Plans assigned to vehicles, and each service due or done on a vehicle (planned or ad hoc)
-- with its line items.
CREATE TABLE IF NOT EXISTS VehicleMaintenancePlans (
    VehiclePlanId BIGINT AUTO_INCREMENT PRIMARY KEY,
    PlanId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    IsActive BOOLEAN NOT NULL DEFAULT 1,
    AssignedBy BIGINT NULL,
    AssignedDate DATETIME NULL
);

CREATE TABLE IF NOT EXISTS VehicleServiceItems (
    ServiceDetailsId BIGINT NOT NULL,
    ServiceId BIGINT NOT NULL,
    PlannedCost DECIMAL(18,2) NULL,
    ActualCost DECIMAL(18,2) NULL,
    IsServiced BOOLEAN NOT NULL DEFAULT 0,
    ServicedOn DATETIME NULL,
    PRIMARY KEY (ServiceDetailsId, ServiceId)
);

-- Engine hours and kilometres entered by hand for a vehicle over a period.
CREATE TABLE IF NOT EXISTS ManualEntries (
    ManualEntryId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    FromDate DATETIME NOT NULL,
    ToDate DATETIME NOT NULL,
    EngineHours BIGINT NOT NULL,
    KilometersRun BIGINT NOT NULL,
    Comments VARCHAR(500) NULL,
    CreatedBy BIGINT NULL,
    CreatedDateTime DATETIME NULL
);

-- People without a login who may be notified.
CREATE TABLE IF NOT EXISTS UnregisteredUsers (
    UnregisteredUserId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    UserName VARCHAR(50) NOT NULL,
    FirstName VARCHAR(50) NULL,
    LastName VARCHAR(50) NULL,
    DisplayName VARCHAR(100) NULL,
    Email VARCHAR(100) NULL,
    MobileNo VARCHAR(20) NULL,
    CreatedBy BIGINT NULL,
    CreatedDateTime DATETIME NULL,
    ModifiedBy BIGINT NULL,
    ModifiedDateTime DATETIME NULL
);

-- The entries of the notification lists with the name of the person each names: a user, or an
-- unregistered person when IsRegistered is 0 (the two kinds' ids overlap).
CREATE OR REPLACE VIEW NotifiedPeople AS
SELECT n.OwnerType, n.OwnerId, n.UserId, n.IsRegistered, IFNULL(u.UserName, r.UserName) AS UserName, n.Email
FROM Notifications n
LEFT JOIN Users u ON n.IsRegistered AND u.UserId = n.UserId
LEFT JOIN UnregisteredUsers r ON NOT n.IsRegistered AND r.UnregisteredUserId = n.UserId;

ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS Email VARCHAR(100) NULL;

CREATE TABLE IF NOT EXISTS WorkOrderTypes (
    WOTypeId INT PRIMARY KEY,
    WOTypeName VARCHAR(50) NOT NULL
);

-- Work orders raised on a vehicle's plan: generated, then approved or rejected, then closed or
-- reopened.
CREATE TABLE IF NOT EXISTS WorkOrders (
    WOGenId BIGINT AUTO_INCREMENT PRIMARY KEY,
    WONo VARCHAR(50) NOT NULL,
    OrganizationId BIGINT NOT NULL,
    VehiclePlanId BIGINT NULL,
    WOTypeId INT NULL,
    VendorId BIGINT NULL,
    StartDate DATETIME NULL,
    EDC DATETIME NULL,
    WarrantyorContract VARCHAR(50) NULL,
    WarrantyEnddate DATETIME NULL,
    AssignedTo BIGINT NULL,
    Remarks VARCHAR(500) NULL,
    QuotationFile VARCHAR(200) NULL,
    Status VARCHAR(20) NOT NULL DEFAULT 'Generated',
    CreatedBy BIGINT NULL,
    CreatedDatetime DATETIME NULL,
    ApprovedBy BIGINT NULL,
    ApprovedDate DATETIME NULL,
    ApprovalRemarks VARCHAR(500) NULL,
    ClosedBy BIGINT NULL,
    ClosedDate DATETIME NULL,
    ClosingRemarks VARCHAR(500) NULL,
    IsDeleted BOOLEAN NOT NULL DEFAULT 0
);

-- Inventory: units, categories, equipment (item types) and their items (spare parts) in stock.
CREATE TABLE IF NOT EXISTS UOM (
    UOMId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    UOMName VARCHAR(50) NOT NULL
);

CREATE TABLE IF NOT EXISTS ItemCategories (
    ItemCategoryId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ItemCategoryName VARCHAR(100) NOT NULL
);

ALTER TABLE Items ADD COLUMN IF NOT EXISTS OrganizationId BIGINT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS ItemCategoryId BIGINT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS UOMId BIGINT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS ItemCode VARCHAR(50) NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS SlNo VARCHAR(50) NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS Image MEDIUMTEXT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS Quantity DECIMAL(18,2) NOT NULL DEFAULT 0;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS ReorderLevel DECIMAL(18,2) NULL;

-- Invoices from vendors (one item each), order requests to vendors, and spares requests for a
-- device's equipment (ItemsID and TotalQty as the page sends them: "ids" and "ids$qtys").
CREATE TABLE IF NOT EXISTS Invoices (
    InvoiceId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    VendorId BIGINT NULL,
    InvoiceNo VARCHAR(50) NOT NULL,
    InvoiceDate DATETIME NULL,
    ItemId BIGINT NOT NULL,
    Quantity DECIMAL(18,2) NOT NULL,
    UnitPrice DECIMAL(18,2) NULL,
    CreatedBy BIGINT NULL
);

CREATE TABLE IF NOT EXISTS OrderRequests (
    OrderRequestId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    VendorId BIGINT NULL,
    ItemId BIGINT NOT NULL,
    Quantity DECIMAL(18,2) NOT NULL,
    Status VARCHAR(20) NOT NULL DEFAULT 'Requested',
    RequestedBy BIGINT NULL,
    RequestDate DATETIME NULL
);

-- Settings of an organisation saved by key.
CREATE TABLE IF NOT EXISTS SystemConfig (
    OrganizationId BIGINT NOT NULL,
    ConfigKey VARCHAR(100) NOT NULL,
    ConfigValue VARCHAR(500) NULL,
    PRIMARY KEY (OrganizationId, ConfigKey)
);

-- KPIs: the catalogue, its filters, each user's chosen KPIs with their settings, and their places.
CREATE TABLE IF NOT EXISTS KPIs (
    KpiId INT PRIMARY KEY,
    KpiName VARCHAR(100) NOT NULL,
    Description VARCHAR(500) NULL
);

CREATE TABLE IF NOT EXISTS KPIFilters (
    FilterId INT PRIMARY KEY,
    FilterName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS KPIAssignments (
    AssignmentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    KpiId INT NOT NULL,
    UserId BIGINT NOT NULL,
    OrganizationId BIGINT NOT NULL,
    CustTitle VARCHAR(100) NULL,
    CustDesc VARCHAR(500) NULL,
    TitleColor VARCHAR(20) NULL,
    FleetId BIGINT NULL,
    BoxIds VARCHAR(1000) NULL,
    DispTypeId INT NULL,
    CostKPIsValue VARCHAR(100) NULL,
    TemperatureType SMALLINT NULL,
    RefFrequency INT NULL,
    Duration INT NULL,
    MinRange INT NULL,
    MaxRange INT NULL,
    IsUserGroup BOOLEAN NOT NULL DEFAULT 0,
    UserIds VARCHAR(1000) NULL,
    FilterIds VARCHAR(1000) NULL,
    IsReversed BOOLEAN NOT NULL DEFAULT 0,
    EspType INT NULL,
    CurEnergyType INT NULL,
    Position INT NULL
);

-- Tables first needed by ConfigurationFacade.FleetAndRouteAssignments.cs and ConfigurationFacade.SchoolsAndVendors.cs
ALTER TABLE Users ADD COLUMN IF NOT EXISTS IButtonId VARCHAR(50) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS ContactPerson VARCHAR(100) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS ContactEmail VARCHAR(100) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS ContactPhone VARCHAR(50) NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS Address VARCHAR(200) NULL;

-- Mail and message templates.
CREATE TABLE IF NOT EXISTS Templates (
    TemplateId BIGINT AUTO_INCREMENT PRIMARY KEY,
    TemplateName VARCHAR(100) NOT NULL,
    Template TEXT NOT NULL
);

-- Vehicles and users assigned to a fleet (besides a vehicle's own fleet, Vehicles.FleetId).
CREATE TABLE IF NOT EXISTS FleetVehicles (
    FleetId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (FleetId, BoxId)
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
    Phone VARCHAR(50) NULL,
    Address VARCHAR(200) NULL
);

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

ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS FxCostPerMonth DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS FxKMPerMonth DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS FuelCostPerLit DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS LiterPerKm DECIMAL(12,4) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ExCostPerKm DECIMAL(12,2) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ExCostPerHr DECIMAL(12,2) NULL;

-- Tables first needed by HistoryFacade.cs, MobileFacade.cs and RoutingFacade.cs
-- (IF NOT EXISTS: tables other blocks define too (Geozones, Landmarks, BoxMessageTypes and BoxMessagesIn
-- as GeozoneFacade.cs's block, UserLogins as FleetMaintenanceFacade.cs's, Shifts, Zones, Employees and
-- Routes as ConfigurationFacade.EmployeesAndRoutes.cs's), whichever block comes first).
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsAsset BOOLEAN NOT NULL DEFAULT 0;

ALTER TABLE BoxMessageTypes ADD COLUMN IF NOT EXISTS IsAdminOnly BOOLEAN NOT NULL DEFAULT 0;

-- What users wrote from the mobile app, and the reply.
CREATE TABLE IF NOT EXISTS UserFeedbacks (
    UserFeedbackId BIGINT AUTO_INCREMENT PRIMARY KEY,
    UserId BIGINT NOT NULL,
    FeedbackText VARCHAR(2000) NOT NULL,
    DateTimeCreated DATETIME NOT NULL,
    ReplyText VARCHAR(2000) NULL,
    DateTimeReplied DATETIME NULL
);

-- An organisation's (a branch's) divisions and departments, its shifts and zones, and its employees.
CREATE TABLE IF NOT EXISTS Divisions (
    DivisionId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    DivisionName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Departments (
    DepartmentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    DivisionId BIGINT NOT NULL,
    DepartmentName VARCHAR(100) NOT NULL
);

ALTER TABLE Routes ADD COLUMN IF NOT EXISTS BoxId BIGINT NULL;

CREATE TABLE IF NOT EXISTS RouteStops (
    RouteId BIGINT NOT NULL,
    StopNo INT NOT NULL,
    LandmarkId BIGINT NOT NULL,
    PRIMARY KEY (RouteId, StopNo)
);

-- Tables first needed by RFIDAssignment: the key each RFID card sends to the device.
ALTER TABLE RFIDDrivers ADD COLUMN IF NOT EXISTS IButtonKey VARCHAR(50) NULL;

-- Tables first needed by ConfigurationFacade.VendorsAndUserGroups.cs and ConfigurationFacade.NewsFuelAndImports.cs
-- A scheduled request also keeps the date it was made, the distance, comments, the pick-up point and
-- the shift-in and shift-out time of each weekday.
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS DateRequested DATETIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS DistanceKM INT NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS Comments VARCHAR(500) NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS ClosedComments VARCHAR(500) NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS Latitude DECIMAL(10,6) NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS Longitude DECIMAL(10,6) NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS MondayShiftIn TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS MondayShiftOut TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS TuesdayShiftIn TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS TuesdayShiftOut TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS WednesdayShiftIn TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS WednesdayShiftOut TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS ThursdayShiftIn TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS ThursdayShiftOut TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS FridayShiftIn TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS FridayShiftOut TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS SaturdayShiftIn TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS SaturdayShiftOut TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS SundayShiftIn TIME NULL;
ALTER TABLE VehicleRequisitions ADD COLUMN IF NOT EXISTS SundayShiftOut TIME NULL;

ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS DisplayName VARCHAR(100) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS Sex BOOLEAN NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS PhoneNo VARCHAR(50) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS FaxNo VARCHAR(50) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS Website VARCHAR(200) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS Country VARCHAR(100) NULL;
ALTER TABLE Vendors ADD COLUMN IF NOT EXISTS ExpiresOn DATETIME NULL;

-- The drivers a vendor provides, with their licence.
CREATE TABLE IF NOT EXISTS Drivers (
    DriverId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    VendorId BIGINT NULL,
    DriverName VARCHAR(100) NOT NULL,
    DisplayName VARCHAR(100) NULL,
    Address VARCHAR(500) NULL,
    Sex BOOLEAN NULL,
    PhoneNo VARCHAR(50) NULL,
    MobileNo VARCHAR(50) NULL,
    DateOfBirth DATE NULL,
    LicenseNo VARCHAR(50) NULL,
    LicenseExpiresOn DATE NULL
);

ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS Description VARCHAR(500) NULL;
ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS IsDefault BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS LockUserTries INT NULL;
ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL;
ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS DateTimeCreated DATETIME NULL;
ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS ModifiedBy BIGINT NULL;
ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS DateTimeModified DATETIME NULL;

-- News are the popup news: an organisation's own carry its id (none: for everyone).
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS OrganizationId BIGINT NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS NewsType VARCHAR(50) NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS NavigateURL VARCHAR(500) NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS PublishDate DATETIME NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS ExpiryDate DATETIME NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS AuthorName VARCHAR(100) NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS ImageName VARCHAR(200) NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS ReleasePDF VARCHAR(200) NULL;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS IsPushNotification BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE PopupNews ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL;

-- Tips an organisation shows its users.
CREATE TABLE IF NOT EXISTS Tips (
    TipsId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    TipsName VARCHAR(200) NOT NULL,
    TipsDesc VARCHAR(2000) NULL,
    TipsType VARCHAR(50) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- Fuel filled into a vehicle by hand or from an imported sheet: where, and a note.
ALTER TABLE FuelEntries ADD COLUMN IF NOT EXISTS FuelStation VARCHAR(100) NULL;
ALTER TABLE FuelEntries ADD COLUMN IF NOT EXISTS Comments VARCHAR(500) NULL;

-- An organisation's contact people (company profile).
CREATE TABLE IF NOT EXISTS Contacts (
    ContactId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ContactName VARCHAR(100) NOT NULL,
    Designation VARCHAR(100) NULL,
    Email VARCHAR(200) NULL,
    MobileNo VARCHAR(50) NULL,
    PhoneNo VARCHAR(50) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL
);

-- When each app model of an organisation starts (FromTime) and how late it may start (GraceTime, minutes).
CREATE TABLE IF NOT EXISTS ModelSchedules (
    ModelScheduleId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ModelId BIGINT NOT NULL,
    FromTime TIME NOT NULL,
    GraceTime INT NOT NULL DEFAULT 0,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL
);

-- Firmware a device hardware type can be sent (over the air from FwOAPPath), and its child firmware.
CREATE TABLE IF NOT EXISTS Firmwares (
    FirmwareId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxHwTypeId BIGINT NOT NULL,
    FwTypeId BIGINT NOT NULL,
    FwName VARCHAR(100) NOT NULL,
    FwLocalPath VARCHAR(500) NULL,
    FwOAPPath VARCHAR(500) NULL,
    MaxGeozones INT NULL,
    OAPPort INT NULL,
    FirmwareCategoryId INT NULL,
    ChildId BIGINT NULL,
    ChildPriority TINYINT NULL
);

ALTER TABLE VehicleModels ADD COLUMN IF NOT EXISTS VehicleTypeId BIGINT NULL;

-- iButton settings are the RFID drivers' keys: the key code, its name and its type.
ALTER TABLE RFIDDrivers ADD COLUMN IF NOT EXISTS IButtonName VARCHAR(100) NULL;
ALTER TABLE RFIDDrivers ADD COLUMN IF NOT EXISTS KeyType VARCHAR(50) NOT NULL DEFAULT '1';

-- Tables first needed by LicensingFacade.cs, TalmelinAdminProcessFacade.cs, ConfigurationFacade.cs,
-- ConfigurationFacade.DriverSettings.cs and ConfigurationFacade.Encryption.cs. Drivers are the RFIDDrivers rows (the
-- iButton id is the driver id); messages received from a device are BoxMessagesIn rows.
-- The operations a module offers (OperationTypeId as UserGroupPrivileges holds it).
CREATE TABLE IF NOT EXISTS OperationTypes (
    OperationTypeId INT PRIMARY KEY,
    OperationTypeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS ModuleOperations (
    ModuleId INT NOT NULL,
    OperationTypeId INT NOT NULL,
    PRIMARY KEY (ModuleId, OperationTypeId)
);

-- Packages of module operations sold to organisations, and which organisation holds which.
CREATE TABLE IF NOT EXISTS Packages (
    PackageId BIGINT AUTO_INCREMENT PRIMARY KEY,
    PackageName VARCHAR(100) NOT NULL,
    PackageDesc VARCHAR(500) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL
);

CREATE TABLE IF NOT EXISTS PackageOperations (
    PackageId BIGINT NOT NULL,
    ModuleId INT NOT NULL,
    OperationTypeId INT NOT NULL,
    PRIMARY KEY (PackageId, ModuleId, OperationTypeId)
);

CREATE TABLE IF NOT EXISTS OrganizationPackages (
    OrganizationId BIGINT NOT NULL,
    PackageId BIGINT NOT NULL,
    PRIMARY KEY (OrganizationId, PackageId)
);

-- The solution (product line) an organisation runs.
CREATE TABLE IF NOT EXISTS Solutions (
    SolutionId INT PRIMARY KEY,
    SolutionName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Countries (
    CountryId BIGINT PRIMARY KEY,
    CountryName VARCHAR(100) NOT NULL
);

-- Logo options an organisation may show, and the ones it chose; the partners it was sold by.
CREATE TABLE IF NOT EXISTS LogoOptions (
    LogoOptionId INT PRIMARY KEY,
    LogoOptionName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS OrganizationLogoOptions (
    OrganizationId BIGINT NOT NULL,
    LogoOptionId INT NOT NULL,
    PRIMARY KEY (OrganizationId, LogoOptionId)
);

CREATE TABLE IF NOT EXISTS OrganizationPartners (
    OrganizationId BIGINT NOT NULL,
    PartnerId BIGINT NOT NULL,
    PRIMARY KEY (OrganizationId, PartnerId)
);

ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS OrganizationDisplayName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS OrganizationCode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS VATNumber VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CityName VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS StateName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS CountryId BIGINT NULL, ADD COLUMN IF NOT EXISTS PhoneNo VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS MobileNo VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS WebsiteURL VARCHAR(200) NULL, ADD COLUMN IF NOT EXISTS OrganizationEmail VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS Description VARCHAR(500) NULL, ADD COLUMN IF NOT EXISTS LogoName VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS MapGroupId INT NULL, ADD COLUMN IF NOT EXISTS Designation VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ContactPerson2 VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS ContactEmail2 VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ContactPerson3 VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS ContactEmail3 VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ContactPerson4 VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS ContactEmail4 VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ContactPerson5 VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS ContactEmail5 VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS ContactPerson6 VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS ContactEmail6 VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS TotalNoOfEmails INT NULL, ADD COLUMN IF NOT EXISTS TotalNoOfSMS INT NULL,
    ADD COLUMN IF NOT EXISTS TotalNoOfFleets INT NULL, ADD COLUMN IF NOT EXISTS TotalNoOfVehicles INT NULL,
    ADD COLUMN IF NOT EXISTS TotalNoOfUsers INT NULL, ADD COLUMN IF NOT EXISTS TotalNoOfPWDChar INT NULL,
    ADD COLUMN IF NOT EXISTS LockIP BOOLEAN NULL, ADD COLUMN IF NOT EXISTS IPLockDuration INT NULL,
    ADD COLUMN IF NOT EXISTS LockUsers BOOLEAN NULL, ADD COLUMN IF NOT EXISTS EnforcesPassword BOOLEAN NULL,
    ADD COLUMN IF NOT EXISTS ChangeOnFirstLogin BOOLEAN NULL, ADD COLUMN IF NOT EXISTS IPTries INT NULL,
    ADD COLUMN IF NOT EXISTS LockUserTries INT NULL, ADD COLUMN IF NOT EXISTS Distance INT NULL,
    ADD COLUMN IF NOT EXISTS MapProvider INT NULL, ADD COLUMN IF NOT EXISTS CurrencyId INT NULL,
    ADD COLUMN IF NOT EXISTS OrgLang VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS SmsQryCount INT NULL,
    ADD COLUMN IF NOT EXISTS LangSettings TEXT NULL, ADD COLUMN IF NOT EXISTS NoOfLandmarks INT NULL,
    ADD COLUMN IF NOT EXISTS NoOfGeozones INT NULL, ADD COLUMN IF NOT EXISTS NoOfUserGroups INT NULL,
    ADD COLUMN IF NOT EXISTS AppEnable BOOLEAN NULL, ADD COLUMN IF NOT EXISTS AppExpiryMonth INT NULL,
    ADD COLUMN IF NOT EXISTS AppReminder INT NULL, ADD COLUMN IF NOT EXISTS AppInstallDate DATETIME NULL,
    ADD COLUMN IF NOT EXISTS SolutionId INT NULL, ADD COLUMN IF NOT EXISTS ProcessedBy BIGINT NULL,
    ADD COLUMN IF NOT EXISTS DateTimeProcessed DATETIME NULL;

ALTER TABLE UserGroups ADD COLUMN IF NOT EXISTS UserGroupDescription VARCHAR(500) NULL,
    ADD COLUMN IF NOT EXISTS IsDefault BOOLEAN NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL,
    ADD COLUMN IF NOT EXISTS DateTimeCreated DATETIME NULL, ADD COLUMN IF NOT EXISTS ModifiedBy BIGINT NULL,
    ADD COLUMN IF NOT EXISTS DateTimeModified DATETIME NULL;

-- A packet received from a device, as the listener reports it.
ALTER TABLE BoxMessagesIn ADD COLUMN IF NOT EXISTS OriginDateTime DATETIME NULL,
    ADD COLUMN IF NOT EXISTS CommMode VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS BoxProtocolTypeName VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS CommInfo1 VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS CommInfo2 INT NULL,
    ADD COLUMN IF NOT EXISTS Speed INT NULL, ADD COLUMN IF NOT EXISTS Heading INT NULL,
    ADD COLUMN IF NOT EXISTS SensorMask VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS CustomProp VARCHAR(500) NULL,
    ADD COLUMN IF NOT EXISTS SequenceNum BIGINT NULL, ADD COLUMN IF NOT EXISTS IsArmed BOOLEAN NULL,
    ADD COLUMN IF NOT EXISTS Priority INT NULL, ADD COLUMN IF NOT EXISTS IsAlarm BOOLEAN NULL,
    ADD COLUMN IF NOT EXISTS SentDateTime DATETIME NULL, ADD COLUMN IF NOT EXISTS IgnitionStatus BOOLEAN NULL,
    ADD COLUMN IF NOT EXISTS OdometerReading BIGINT NULL;

-- The report intervals (IsRptInterval) and durations an organisation offers for live data.
CREATE TABLE IF NOT EXISTS ReportingIntervals (
    Sno INT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    Value BIGINT NOT NULL,
    IsRptInterval BOOLEAN NOT NULL,
    ModifiedBy BIGINT NULL,
    DateTimeModified DATETIME NULL
);

-- A user's saved filter of a module's grid.
CREATE TABLE IF NOT EXISTS GridFilterSettings (
    UserId BIGINT NOT NULL,
    ModuleId INT NOT NULL,
    FilterExpression TEXT NULL,
    PRIMARY KEY (UserId, ModuleId)
);

ALTER TABLE Employees ADD COLUMN IF NOT EXISTS Age INT NULL;

ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS RptInterval INT NULL, ADD COLUMN IF NOT EXISTS FanType VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS IsAddParams BOOLEAN NOT NULL DEFAULT 0;

-- A driver's details (RFIDDrivers is the drivers' table), and the groups drivers belong to.
ALTER TABLE RFIDDrivers ADD COLUMN IF NOT EXISTS DisplayName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS DisplayNameAr VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS Gender BOOLEAN NULL,
    ADD COLUMN IF NOT EXISTS DateOfBirth DATETIME NULL, ADD COLUMN IF NOT EXISTS MailingAddress VARCHAR(500) NULL,
    ADD COLUMN IF NOT EXISTS MobileNo VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS LicenseNo VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LicenseType VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS LicenseIssuedOn DATETIME NULL,
    ADD COLUMN IF NOT EXISTS LicenseExpiresOn DATETIME NULL, ADD COLUMN IF NOT EXISTS DateOfJoin DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Experience SMALLINT NULL, ADD COLUMN IF NOT EXISTS KeyType VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS KeyName VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS DriverGroupId BIGINT NULL,
    ADD COLUMN IF NOT EXISTS IsActive BOOLEAN NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS Photo VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS InsuranceExpiryDate DATETIME NULL, ADD COLUMN IF NOT EXISTS InsuranceRenewDate DATETIME NULL;

CREATE TABLE IF NOT EXISTS DriverGroups (
    DriverGroupId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    GroupName VARCHAR(100) NOT NULL,
    GroupDesc VARCHAR(500) NULL,
    CreatedBy BIGINT NULL
);

-- Rules by which drivers earn incentives.
CREATE TABLE IF NOT EXISTS IncentiveSettings (
    IncentiveId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    IncentiveName VARCHAR(100) NULL,
    VehicleType VARCHAR(100) NULL,
    NoOfDrivers TINYINT NULL,
    RatePerKM DECIMAL(10,2) NULL,
    OtherAmt DECIMAL(10,2) NULL,
    FromRange INT NULL,
    ToRange INT NULL,
    IsActive BOOLEAN NOT NULL DEFAULT 1,
    FromTime TIME NULL,
    ToTime TIME NULL,
    Ignition BOOLEAN NOT NULL DEFAULT 0,
    ViolationPoints INT NULL,
    Percentage TINYINT NULL,
    IsAllowance BOOLEAN NULL
);

-- The allowance (batta) issued to a driver for a trip of a vehicle.
CREATE TABLE IF NOT EXISTS DriverBatta (
    IButtonId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    TripStartDate DATETIME NOT NULL,
    TripEndDate DATETIME NULL,
    IsPartialAmt BOOLEAN NULL,
    PartialAmt DECIMAL(10,2) NULL,
    TotalAmt DECIMAL(10,2) NULL,
    DateTimeIssued DATETIME NULL,
    PRIMARY KEY (IButtonId, BoxId, TripStartDate)
);

-- A driver given a vehicle for a period (times of day as the user gave them).
CREATE TABLE IF NOT EXISTS DriverAssignments (
    AssignmentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    IButtonId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    FromDate DATETIME NULL,
    ToDate DATETIME NULL,
    FromTime TIME NULL,
    ToTime TIME NULL,
    FromLandmarkId BIGINT NULL,
    ToLandmarkId BIGINT NULL,
    IsSecondDriver BOOLEAN NOT NULL DEFAULT 0,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL
);

-- A vehicle's schedule of the app: from a landmark at a time of day, with a grace time.
CREATE TABLE IF NOT EXISTS VehicleSchedules (
    ScheduleId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NULL,
    BoxId BIGINT NOT NULL,
    FleetId BIGINT NULL,
    FromDate DATETIME NULL,
    ToDate DATETIME NULL,
    FromTime TIME NULL,
    GraceTime TIME NULL,
    LandmarkId BIGINT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL
);

-- Tables first needed by ConfigurationFacade.DevicesAndDrivers.cs and ConfigurationFacade.DriverImportAndRoutes.cs. Drivers are the
-- RFIDDrivers rows (the iButton id is the driver id), as ConfigurationFacade.DriverSettings.cs has them.
-- The alarm level (severity) a box's sensor raises when it turns on.
ALTER TABLE Sensors ADD COLUMN IF NOT EXISTS AlarmLevelOnId INT NULL;
-- A device (Vehicles row): its firmware, protocol and severity template.
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS FwId BIGINT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS BoxProtocolTypeId INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS SeverityTemplateId INT NULL;
-- A route's stops carry the leg times and distances; a route may be a round trip.
ALTER TABLE Routes ADD COLUMN IF NOT EXISTS IsCircularTrip BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS Duration VARCHAR(20) NULL;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS DurationSec VARCHAR(20) NULL;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS TravelDuration VARCHAR(20) NULL;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS TravelDistance VARCHAR(20) NULL;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS Distance VARCHAR(20) NULL;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS TrafficDuration VARCHAR(20) NULL;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS HaultTime VARCHAR(20) NULL;
ALTER TABLE RouteStops ADD COLUMN IF NOT EXISTS BufferTime VARCHAR(20) NULL;

-- User records of the authentication service (RVLT_ procedures): not tied to an organisation.
CREATE TABLE IF NOT EXISTS UserAuthentications (
    UserId BIGINT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(50) NOT NULL,
    Password VARCHAR(100) NOT NULL,
    FirstName VARCHAR(50) NULL,
    LastName VARCHAR(50) NULL,
    Email VARCHAR(100) NULL,
    PhoneNo VARCHAR(30) NULL,
    MobileNo VARCHAR(30) NULL,
    DisplayName VARCHAR(100) NULL,
    DateTimeCreated DATETIME NULL DEFAULT CURRENT_TIMESTAMP
);

-- What a device can be set to: protocols, communication modes, firmware (by category).
CREATE TABLE IF NOT EXISTS BoxProtocolTypes (
    BoxProtocolTypeId INT PRIMARY KEY,
    BoxProtocolTypeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS CommModes (
    CommModeId INT PRIMARY KEY,
    CommModeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS FirmwareCategories (
    FwCategoryID INT PRIMARY KEY,
    FwCategotyName VARCHAR(100) NOT NULL
);

-- The upgrade command's parameter text for the firmware.
ALTER TABLE Firmwares ADD COLUMN IF NOT EXISTS Paraminfo VARCHAR(500) NULL;

-- The sensors and outputs a device can have (a box's own are in Sensors and Outputs).
CREATE TABLE IF NOT EXISTS SensorTypes (
    SensorId INT PRIMARY KEY,
    SensorName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS OutputTypes (
    OutputId INT PRIMARY KEY,
    OutputName VARCHAR(100) NOT NULL
);

-- A named set of sensors and outputs given to new devices (comma lists of SensorTypes/OutputTypes ids).
CREATE TABLE IF NOT EXISTS SeverityTemplates (
    SeverityTemplateId INT AUTO_INCREMENT PRIMARY KEY,
    SeverityTemplateName VARCHAR(100) NOT NULL,
    SensorIds VARCHAR(1000) NULL,
    OutputIds VARCHAR(1000) NULL
);

-- A driver's details (RFIDDrivers is the drivers' table), and the groups drivers belong to.
ALTER TABLE RFIDDrivers ADD COLUMN IF NOT EXISTS DisplayName VARCHAR(100) NULL,
    ADD COLUMN IF NOT EXISTS DisplayNameAr VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS Gender BOOLEAN NULL,
    ADD COLUMN IF NOT EXISTS DateOfBirth DATETIME NULL, ADD COLUMN IF NOT EXISTS MailingAddress VARCHAR(500) NULL,
    ADD COLUMN IF NOT EXISTS MobileNo VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS LicenseNo VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS LicenseType VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS LicenseIssuedOn DATETIME NULL,
    ADD COLUMN IF NOT EXISTS LicenseExpiresOn DATETIME NULL, ADD COLUMN IF NOT EXISTS DateOfJoin DATETIME NULL,
    ADD COLUMN IF NOT EXISTS Experience SMALLINT NULL, ADD COLUMN IF NOT EXISTS KeyType VARCHAR(50) NULL,
    ADD COLUMN IF NOT EXISTS KeyName VARCHAR(100) NULL, ADD COLUMN IF NOT EXISTS DriverGroupId BIGINT NULL,
    ADD COLUMN IF NOT EXISTS IsActive BOOLEAN NOT NULL DEFAULT 1, ADD COLUMN IF NOT EXISTS Photo VARCHAR(200) NULL,
    ADD COLUMN IF NOT EXISTS InsuranceExpiryDate DATETIME NULL, ADD COLUMN IF NOT EXISTS InsuranceRenewDate DATETIME NULL;

-- The driver master as the driver import (SqlBulkCopy) names it: the drivers' table itself.
CREATE OR REPLACE VIEW rvlfDriverMaster AS
SELECT IButtonId, OrganizationId, DriverName, DisplayName, MobileNo, LicenseNo, LicenseType,
       LicenseExpiresOn, MailingAddress, DateOfJoin
FROM RFIDDrivers;

-- The trip of the batta row: its distance, the allowance due and the incentive earned; the trip sheet.
ALTER TABLE DriverBatta ADD COLUMN IF NOT EXISTS TripId BIGINT NULL;
ALTER TABLE DriverBatta ADD COLUMN IF NOT EXISTS Distance DECIMAL(10,2) NULL;
ALTER TABLE DriverBatta ADD COLUMN IF NOT EXISTS BattaAmount DECIMAL(10,2) NULL;
ALTER TABLE DriverBatta ADD COLUMN IF NOT EXISTS IncentiveId BIGINT NULL;
ALTER TABLE DriverBatta ADD COLUMN IF NOT EXISTS IncentiveAmount DECIMAL(10,2) NULL;

-- Kinds of accident an organisation records (accident definitions), with what each means.
CREATE TABLE IF NOT EXISTS AccidentTypes (
    AccidentTypeId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    AccidentTypeName VARCHAR(100) NOT NULL
);
ALTER TABLE AccidentTypes ADD COLUMN IF NOT EXISTS Description VARCHAR(500) NULL;

-- The rating (points) an organisation gives each kind of message in (BoxMessageTypes).
CREATE TABLE IF NOT EXISTS DriverRatings (
    RatingId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    BoxMsgInTypeId INT NOT NULL,
    Rating SMALLINT NOT NULL,
    UNIQUE KEY (OrganizationId, BoxMsgInTypeId)
);

-- Tables first needed by SendCommands.aspx: the ranges a device is set to (every sensor the page
-- edits), how a vehicle's device is built (type 1 to 4, fan count, additional parameters, report
-- interval), the outputs' on/off texts, and the firmware versions for each vehicle type.
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P7_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P7_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P8_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P8_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P9_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P9_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P10_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P10_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P11_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS P11_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS DPs_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS DPs_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS DPp_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS DPp_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS DPp1_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS DPp1_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS V1_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS V1_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS V2_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS V2_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C1_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C1_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C2_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C2_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C3_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C3_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C4_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C4_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C5_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C5_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C6_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C6_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C7_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C7_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C8_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C8_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C9_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C9_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C10_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C10_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C11_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C11_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C12_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C12_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C13_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C13_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C14_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C14_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C15_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C15_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C16_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C16_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C17_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C17_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C18_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C18_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C19_Min VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS C19_Max VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC1 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC2 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC3 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC4 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC5 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC6 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC7 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC8 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC9 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC10 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC11 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC12 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC13 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC14 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC15 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC16 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC17 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC18 VARCHAR(10) NULL;
ALTER TABLE ParamRanges ADD COLUMN IF NOT EXISTS RC19 VARCHAR(10) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS Fantype INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS IsAddParams BOOLEAN NOT NULL DEFAULT 0;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS RptInterval INT NULL;
ALTER TABLE Outputs ADD COLUMN IF NOT EXISTS OutputOn VARCHAR(50) NULL;
ALTER TABLE Outputs ADD COLUMN IF NOT EXISTS OutputOff VARCHAR(50) NULL;
CREATE TABLE IF NOT EXISTS FirmwareVersions (
    FwId BIGINT AUTO_INCREMENT PRIMARY KEY,
    VehicleTypeId BIGINT NOT NULL,
    FwName VARCHAR(100) NOT NULL,
    Paraminfo VARCHAR(200) NOT NULL
);
CREATE TABLE IF NOT EXISTS WriteParams (
    ParamId INT PRIMARY KEY,
    VehicleTypeId BIGINT NOT NULL,
    ParamName VARCHAR(100) NOT NULL
);

-- Tables first needed by ConfigurationFacade.SeverityAndStudents.cs and ConfigurationFacade.AccidentsLeasesAndEsp.cs
-- The period for which an organisation bought a package, and who assigned it.
ALTER TABLE OrganizationPackages ADD COLUMN IF NOT EXISTS PurchasedOn DATETIME NULL;
ALTER TABLE OrganizationPackages ADD COLUMN IF NOT EXISTS ExpiresOn DATETIME NULL;
ALTER TABLE OrganizationPackages ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL;
ALTER TABLE OrganizationPackages ADD COLUMN IF NOT EXISTS DateTimeCreated DATETIME NULL;

-- The alarm level a box raises for each kind of message it sends.
CREATE TABLE IF NOT EXISTS BoxMsgSeverities (
    BoxId BIGINT NOT NULL,
    BoxMsgInTypeId INT NOT NULL,
    AlarmLevelId INT NOT NULL,
    FleetId BIGINT NULL,
    PRIMARY KEY (BoxId, BoxMsgInTypeId)
);

-- A sensor's alarm levels and action texts when it turns on and off; an output's action texts.
ALTER TABLE Sensors ADD COLUMN IF NOT EXISTS AlarmLevelOffId INT NULL;
ALTER TABLE Sensors ADD COLUMN IF NOT EXISTS ActionOn VARCHAR(100) NULL;
ALTER TABLE Sensors ADD COLUMN IF NOT EXISTS ActionOff VARCHAR(100) NULL;

-- What the student and school forms save beyond the columns the other facades use.
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS GeozoneId BIGINT NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS SMSSettings VARCHAR(50) NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS FutureUse1 VARCHAR(200) NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS FutureUse2 VARCHAR(200) NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS FutureUse3 VARCHAR(200) NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS CreatedDateTime DATETIME NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS ModifiedBy BIGINT NULL;
ALTER TABLE rvlfStudentMaster ADD COLUMN IF NOT EXISTS ModifiedDate DATETIME NULL;
ALTER TABLE rvlfSchoolMaster ADD COLUMN IF NOT EXISTS GeozoneId BIGINT NULL;
ALTER TABLE rvlfSchoolMaster ADD COLUMN IF NOT EXISTS WaitingTime VARCHAR(20) NULL;
ALTER TABLE rvlfSchoolMaster ADD COLUMN IF NOT EXISTS MobileNo VARCHAR(50) NULL;
ALTER TABLE rvlfSchoolMaster ADD COLUMN IF NOT EXISTS ReportingPerson VARCHAR(100) NULL;
ALTER TABLE rvlfSchoolMaster ADD COLUMN IF NOT EXISTS CreatedBy BIGINT NULL;
ALTER TABLE rvlfSchoolMaster ADD COLUMN IF NOT EXISTS ModifiedBy BIGINT NULL;

-- Accident management: the organisation's reason groups, reasons and corrective actions (accident
-- types are AccidentTypes), and the accidents recorded.
CREATE TABLE IF NOT EXISTS AccidentGroups (
    AccidentGroupId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    GroupName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS AccidentReasons (
    AccidentReasonId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    AccidentGroupId BIGINT NULL,
    ReasonName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS CorrectiveActions (
    CorrectiveActionId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    ActionName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS Accidents (
    AccidentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    FleetId BIGINT NULL,
    BoxId BIGINT NULL,
    DriverId BIGINT NULL,
    AccidentTypeId BIGINT NULL,
    AccidentDate DATETIME NULL,
    Location VARCHAR(200) NULL,
    Trip INT NULL,
    RouteName VARCHAR(100) NULL,
    SupervisorName VARCHAR(100) NULL,
    AccidentReasonId BIGINT NULL,
    IsAnyOneInjured BOOLEAN NOT NULL DEFAULT 0,
    AnyOneInjuredComments VARCHAR(500) NULL,
    NoOfPassengers INT NULL,
    NoOfPassengersInjured INT NULL,
    DamageDetails VARCHAR(500) NULL,
    DamageCost VARCHAR(50) NULL,
    CompensationPaid VARCHAR(50) NULL,
    IsInsuranceCoverage BOOLEAN NOT NULL DEFAULT 0,
    IsInsuranceClaimed BOOLEAN NOT NULL DEFAULT 0,
    InsuranceComments VARCHAR(500) NULL,
    ClaimedCost VARCHAR(50) NULL,
    ClaimedOn DATETIME NULL,
    CorrectiveActionId BIGINT NULL,
    ActionTaken VARCHAR(500) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL
);

-- Tickets (tokens) that let a temporary user follow some vehicles for a while, and their vehicles.
CREATE TABLE IF NOT EXISTS TempUserTickets (
    UniTokenId CHAR(36) PRIMARY KEY,
    Email VARCHAR(200) NULL,
    MobileNo VARCHAR(50) NULL,
    ExpiresFrom DATETIME NULL,
    ExpiresTo DATETIME NULL,
    Remarks VARCHAR(500) NULL,
    IsActive BOOLEAN NOT NULL DEFAULT 1,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL,
    OperationBy BIGINT NULL,
    DateTimeOperation DATETIME NULL,
    OperationRemarks VARCHAR(500) NULL
);

CREATE TABLE IF NOT EXISTS TempUserTicketVehicles (
    UniTokenId CHAR(36) NOT NULL,
    BoxId BIGINT NOT NULL,
    PRIMARY KEY (UniTokenId, BoxId)
);

-- The sequence number of the last over-the-air (OTA) packet of each box.
CREATE TABLE IF NOT EXISTS OTASequences (
    BoxId BIGINT PRIMARY KEY,
    SeqNo BIGINT NOT NULL,
    DateTimeUpdated DATETIME NULL
);

-- Enhanced security protocols (ESPs): an equipment (box) at a site, whose controllers
-- (Controllers.EspId) it watches; DSCIMId is the controller's DC SIM slot.
CREATE TABLE IF NOT EXISTS ESPs (
    EspId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    SiteId BIGINT NULL,
    BoxId BIGINT NULL,
    EspName VARCHAR(100) NOT NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NULL
);
ALTER TABLE Controllers ADD COLUMN IF NOT EXISTS EspId BIGINT NULL;
ALTER TABLE Controllers ADD COLUMN IF NOT EXISTS DSCIMId INT NULL;

-- The alert range (minimum, maximum) set for a controller parameter of a vehicle.
CREATE TABLE IF NOT EXISTS ParamValues (
    ParamValueId BIGINT AUTO_INCREMENT PRIMARY KEY,
    ParamId BIGINT NOT NULL,
    BoxId BIGINT NULL,
    ControllerId BIGINT NULL,
    MinLimit VARCHAR(20) NULL,
    MaxLimit VARCHAR(20) NULL,
    OrganizationId BIGINT NOT NULL,
    FleetId BIGINT NULL,
    IsDeleted BOOLEAN NOT NULL DEFAULT 0,
    UpdatedBy BIGINT NULL,
    DateTimeUpdated DATETIME NULL
);
