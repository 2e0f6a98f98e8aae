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
-- How a device is reached (ip:port), which system it runs, and its APN/provider setting.
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CommAddressValue VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS SystemInstalled VARCHAR(50) NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CommModeId BIGINT NULL;

-- The allowed ranges of a device's temperature (T1..T5) and pressure (P1..P6) inputs.
CREATE TABLE ParamRanges (
    BoxId BIGINT PRIMARY KEY,
    T1_Min VARCHAR(10), T1_Max VARCHAR(10), T2_Min VARCHAR(10), T2_Max VARCHAR(10),
    T3_Min VARCHAR(10), T3_Max VARCHAR(10), T4_Min VARCHAR(10), T4_Max VARCHAR(10),
    T5_Min VARCHAR(10), T5_Max VARCHAR(10),
    P1_Min VARCHAR(10), P1_Max VARCHAR(10), P2_Min VARCHAR(10), P2_Max VARCHAR(10),
    P3_Min VARCHAR(10), P3_Max VARCHAR(10), P4_Min VARCHAR(10), P4_Max VARCHAR(10),
    P5_Min VARCHAR(10), P5_Max VARCHAR(10), P6_Min VARCHAR(10), P6_Max VARCHAR(10)
);

-- The commands a device understands, with their default scheduling properties.
CREATE TABLE Commands (
    CommandCode VARCHAR(20) PRIMARY KEY,
    CommandName VARCHAR(100) NOT NULL,
    PacketInfo VARCHAR(200) NULL,
    ExecutionType INT NOT NULL DEFAULT 1,
    NoofRetries INT NOT NULL DEFAULT 3,
    IsGarmin BOOLEAN NOT NULL DEFAULT 0
);

-- Commands scheduled for a vehicle (or a fleet), with the VI curve settings where given.
CREATE TABLE CommandSchedules (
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
CREATE TABLE VICurves (
    VICurveId INT PRIMARY KEY,
    VICurveName VARCHAR(50) NOT NULL
);

-- Every command sent to a device.
CREATE TABLE CommandsSent (
    CommandSentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    CommandCode VARCHAR(20) NOT NULL,
    DateTimeSent DATETIME NOT NULL,
    UserId BIGINT NULL,
    Priority INT NOT NULL DEFAULT 0,
    CommInfo1 VARCHAR(50) NULL,
    CommInfo2 VARCHAR(50) NULL,
    CustomProp VARCHAR(500) NULL,
    SequenceNum BIGINT NULL,
    IsScheduled BOOLEAN NOT NULL DEFAULT 0,
    SchedulingId BIGINT NULL
);

-- The last MDT message id handed out per vehicle.
CREATE TABLE MDTMessageIds (
    BoxId BIGINT PRIMARY KEY,
    LastMsgId BIGINT NOT NULL
);

-- Precanned messages (and Garmin ones) of an organisation, and the vehicles they are assigned to.
CREATE TABLE PreCannedMessages (
    CannedId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    MsgType INT NOT NULL DEFAULT 1,
    Message VARCHAR(500) NOT NULL,
    IsGarmin BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE VehiclePreCannedMessages (
    BoxId BIGINT NOT NULL,
    CannedId BIGINT NOT NULL,
    PRIMARY KEY (BoxId, CannedId)
);

-- Users who log in on a vehicle's MDT (mobile data terminal).
CREATE TABLE MDTUsers (
    MDTUserRowId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    BoxId BIGINT NULL,
    MDTUserId VARCHAR(50) NOT NULL,
    MDTUserName VARCHAR(100) NOT NULL,
    MDTUserPassword VARCHAR(100) NOT NULL
);

-- The forms shown on a vehicle's MDT.
CREATE TABLE MDTFormMessages (
    FormMessageId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    BoxId BIGINT NULL,
    Title VARCHAR(100) NOT NULL,
    MsgCode INT NOT NULL,
    MsgName VARCHAR(200) NOT NULL,
    TypeId INT NOT NULL,
    CreatedBy BIGINT NULL
);

-- RFID (iButton) drivers; BoxId is the vehicle the driver is assigned to, NULL when unassigned.
CREATE TABLE RFIDDrivers (
    IButtonId BIGINT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    DriverName VARCHAR(100) NOT NULL,
    BoxId BIGINT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL
);

-- Mobile providers' APN settings (CommModeId is what Vehicles.CommModeId points at).
CREATE TABLE APNSettings (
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

-- Customers of an organisation and their sites.
CREATE TABLE Customers (
    CustomerId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CustomerName VARCHAR(100) NOT NULL
);

CREATE TABLE Sites (
    SiteId BIGINT AUTO_INCREMENT PRIMARY KEY,
    CustomerId BIGINT NOT NULL,
    SiteName VARCHAR(100) NOT NULL
);

-- Products, their sub-products, and the locations equipment of a product may stand at.
CREATE TABLE Products (
    ProductId BIGINT PRIMARY KEY,
    ProductName VARCHAR(100) NOT NULL
);

CREATE TABLE SubProducts (
    SubProductId BIGINT PRIMARY KEY,
    ProductId BIGINT NOT NULL,
    SubProductName VARCHAR(100) NOT NULL
);

CREATE TABLE EquipmentLocations (
    LocationId BIGINT PRIMARY KEY,
    ProductId BIGINT NOT NULL,
    LocationName VARCHAR(100) NOT NULL
);

-- Makcontrols devices (equipment): serial number, the box that reports for it, its customer,
-- product and location, and its energy figures.
CREATE TABLE Equipment (
    EquipmentId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    CustomerId BIGINT NULL,
    FleetId BIGINT NULL,
    BoxId BIGINT NULL,
    Sno VARCHAR(50) NOT NULL,
    EquipmentName VARCHAR(100) NOT NULL,
    ProductId BIGINT NULL,
    SubProductId BIGINT NULL,
    LocationId BIGINT NULL,
    RatedPower DECIMAL(12,2) NULL,
    TariffPerUnit DECIMAL(12,2) NULL,
    CreatedBy BIGINT NULL,
    DateTimeCreated DATETIME NOT NULL
);

-- Who is notified about a device (from the notification list saved with it).
CREATE TABLE EquipmentNotifications (
    EquipmentId BIGINT NOT NULL,
    UserName VARCHAR(100) NOT NULL,
    Email VARCHAR(100) NOT NULL,
    Mobile VARCHAR(30) NULL
);

-- The shifts of a device, used for its energy consumption.
CREATE TABLE EquipmentShifts (
    ShiftRowId BIGINT AUTO_INCREMENT PRIMARY KEY,
    EquipmentId BIGINT NOT NULL,
    ShiftName VARCHAR(50) NOT NULL,
    ShiftInTime VARCHAR(5) NOT NULL,
    ShiftOutTime VARCHAR(5) NOT NULL
);

-- The alarm limits configured for a device's parameters.
CREATE TABLE AlarmConfigs (
    AlarmConfigId BIGINT AUTO_INCREMENT PRIMARY KEY,
    EquipmentId BIGINT NOT NULL,
    ParameterId BIGINT NOT NULL,
    MinLimit DECIMAL(12,2) NULL,
    MaxLimit DECIMAL(12,2) NULL,
    AlarmLevelId INT NULL,
    UpdatedBy BIGINT NULL
);

-- The parameters a device reports, and the values received in each incoming message.
CREATE TABLE Parameters (
    ParameterId BIGINT PRIMARY KEY,
    OrganizationId BIGINT NULL,
    ParameterName VARCHAR(100) NOT NULL,
    Unit VARCHAR(20) NULL,
    IsSnapshot BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE ParameterValues (
    MessageInId BIGINT NOT NULL,
    BoxId BIGINT NOT NULL,
    ParameterId BIGINT NOT NULL,
    ParamValue VARCHAR(50) NULL,
    DateTimeReceived DATETIME NOT NULL,
    PRIMARY KEY (MessageInId, ParameterId)
);

-- Work cycles a device ran (start, end, energy used).
CREATE TABLE EquipmentCycles (
    CycleId BIGINT AUTO_INCREMENT PRIMARY KEY,
    BoxId BIGINT NOT NULL,
    StartTime DATETIME NOT NULL,
    EndTime DATETIME NOT NULL,
    EnergyKWh DECIMAL(12,2) NULL
);

-- Compactor bodies fitted on vehicles.
CREATE TABLE Compactors (
    BoxId BIGINT PRIMARY KEY,
    CompactorType VARCHAR(50) NOT NULL,
    CapacityM3 DECIMAL(8,2) NULL,
    CyclesPerLoad INT NULL
);

-- Spare parts ordered for a device, and the field service reports (service log) of devices.
CREATE TABLE SpareOrders (
    OrderId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    EquipmentId BIGINT NOT NULL,
    PartName VARCHAR(100) NOT NULL,
    Quantity INT NOT NULL,
    Remarks VARCHAR(500) NULL,
    OrderedBy BIGINT NULL,
    DateTimeOrdered DATETIME NOT NULL
);

CREATE TABLE ServiceLogs (
    FSRID BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    EquipmentId BIGINT NOT NULL,
    ServiceDate DATETIME NOT NULL,
    Engineer VARCHAR(100) NULL,
    Remarks VARCHAR(500) NULL,
    CreatedBy BIGINT NULL
);

-- Gateways of an organisation (id and password).
CREATE TABLE Gateways (
    GatewayMasterId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    GatewayId VARCHAR(50) NOT NULL,
    GatewayPassword VARCHAR(100) NULL,
    CreatedBy BIGINT NULL
);
