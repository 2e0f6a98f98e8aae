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

-- Tables first needed by FleetMaintenanceFacade.cs, InventoryMgmtFacade.cs and KPIFacade.cs
ALTER TABLE Users ADD COLUMN IF NOT EXISTS Email VARCHAR(100) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS MobileNo VARCHAR(20) NULL;
ALTER TABLE Users ADD COLUMN IF NOT EXISTS TitleId INT NULL;
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS DistanceUnit VARCHAR(20) NOT NULL DEFAULT 'Km';
ALTER TABLE Organizations ADD COLUMN IF NOT EXISTS FuelUnit VARCHAR(20) NOT NULL DEFAULT 'Litre';
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS VehicleTypeId INT NULL;
ALTER TABLE Vehicles ADD COLUMN IF NOT EXISTS CustomerId BIGINT NULL;

CREATE TABLE IF NOT EXISTS Titles (
    TitleId INT PRIMARY KEY,
    TitleName VARCHAR(20) NOT NULL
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

-- Who is told about a thing (OwnerType 'MaintenanceService', 'MaintenancePlan', 'Item': OwnerId is its id).
CREATE TABLE IF NOT EXISTS Notifications (
    NotificationId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OwnerType VARCHAR(20) NOT NULL,
    OwnerId BIGINT NOT NULL,
    UserId BIGINT NULL,
    Email VARCHAR(200) NULL,
    MobileNo VARCHAR(50) NULL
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

CREATE TABLE IF NOT EXISTS Vendors (
    VendorId BIGINT AUTO_INCREMENT PRIMARY KEY,
    OrganizationId BIGINT NOT NULL,
    VendorName VARCHAR(100) NOT NULL
);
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
ALTER TABLE Items ADD COLUMN IF NOT EXISTS OrganizationId BIGINT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS ItemCategoryId BIGINT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS UOMId BIGINT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS ItemCode VARCHAR(50) NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS SlNo VARCHAR(50) NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS Image MEDIUMTEXT NULL;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS Quantity DECIMAL(18,2) NOT NULL DEFAULT 0;
ALTER TABLE Items ADD COLUMN IF NOT EXISTS ReorderLevel DECIMAL(18,2) NULL;

-- Equipment (item types) fitted to a box.
CREATE TABLE IF NOT EXISTS EquipmentAssignments (
    BoxId BIGINT NOT NULL,
    ItemTypeId BIGINT NOT NULL,
    AssignedBy BIGINT NULL,
    DateTimeAssigned DATETIME NULL,
    PRIMARY KEY (BoxId, ItemTypeId)
);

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
