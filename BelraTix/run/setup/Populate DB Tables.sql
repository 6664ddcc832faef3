-- DSM local database: the tables and reference rows that DSM and the DSMInterface library read
-- and write. Run against the DSM database (the Initial Catalog of DSMConnection).

-- Customers and the service territories they are linked to.
CREATE TABLE Customer (
    CustomerID nvarchar(50) NOT NULL,
    Name nvarchar(255) NULL,
    Address1 nvarchar(255) NULL,
    Address2 nvarchar(255) NULL,
    City nvarchar(100) NULL,
    StateProvince nvarchar(100) NULL,
    PostalCode nvarchar(50) NULL,
    Country nvarchar(100) NULL,
    DataHasChanged bit NOT NULL DEFAULT 0,
    DataIsNew bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_Customer PRIMARY KEY (CustomerID)
);

CREATE TABLE Territory (
    TerritoryID int IDENTITY(1,1) NOT NULL,
    ServiceProviderID nvarchar(50) NOT NULL,
    ServiceTerritory nvarchar(100) NOT NULL,
    CONSTRAINT PK_Territory PRIMARY KEY (TerritoryID)
);

CREATE TABLE Territory_Customer_XRef (
    CustomerID nvarchar(50) NOT NULL,
    TerritoryID int NOT NULL,
    CONSTRAINT PK_Territory_Customer_XRef PRIMARY KEY (CustomerID, TerritoryID)
);

-- Models and their weighing configurations.
CREATE TABLE ModelType (
    ModelTypeID int NOT NULL,
    ModelType nvarchar(50) NOT NULL,
    CONSTRAINT PK_ModelType PRIMARY KEY (ModelTypeID)
);

CREATE TABLE Manufacturer (
    ManufacturerID int IDENTITY(1,1) NOT NULL,
    Manufacturer nvarchar(100) NOT NULL,
    DataHasChanged bit NOT NULL DEFAULT 0,
    DataIsNew bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_Manufacturer PRIMARY KEY (ManufacturerID)
);

CREATE TABLE Model (
    ModelName nvarchar(100) NOT NULL,
    ProductHierarchy nvarchar(100) NULL,
    MaterialDescription nvarchar(255) NULL,
    ManufacturerID int NULL,
    ModelTypeID int NULL,
    Family nvarchar(100) NULL,
    SAPDefined bit NOT NULL DEFAULT 0,
    DataHasChanged bit NOT NULL DEFAULT 0,
    DataIsNew bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_Model PRIMARY KEY (ModelName)
);

CREATE TABLE RangeType (
    RangeTypeID int IDENTITY(1,1) NOT NULL,
    RangeType nvarchar(50) NOT NULL,
    CONSTRAINT PK_RangeType PRIMARY KEY (RangeTypeID)
);

CREATE TABLE Configuration_Weighing (
    ConfigurationID int IDENTITY(1,1) NOT NULL,
    ModelName nvarchar(100) NOT NULL,
    Configuration nvarchar(100) NOT NULL,
    Capacity1 decimal(18,8) NOT NULL,
    Capacity2 decimal(18,8) NULL,
    Capacity3 decimal(18,8) NULL,
    Capacity4 decimal(18,8) NULL,
    d1 decimal(18,8) NOT NULL,
    d2 decimal(18,8) NULL,
    d3 decimal(18,8) NULL,
    d4 decimal(18,8) NULL,
    e1 decimal(18,8) NULL,
    e2 decimal(18,8) NULL,
    e3 decimal(18,8) NULL,
    e4 decimal(18,8) NULL,
    RangeTypeID int NULL,
    Class nvarchar(20) NULL,
    UnitOfMeasure nvarchar(20) NULL,
    CustomConfiguration bit NOT NULL DEFAULT 0,
    DataHasChanged bit NOT NULL DEFAULT 0,
    DataIsNew bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_Configuration_Weighing PRIMARY KEY (ConfigurationID)
);

-- Test settings of a weighing configuration (GO/OD data), one row each per configuration, and
-- the temperature steps in their order.
CREATE TABLE Sensitivity (
    ConfigurationID int NOT NULL,
    ReferenceWeight decimal(18,8) NOT NULL,
    Tolerance decimal(18,8) NOT NULL,
    WeightClass nvarchar(20) NULL,
    CONSTRAINT PK_Sensitivity PRIMARY KEY (ConfigurationID)
);

CREATE TABLE Eccentricity (
    ConfigurationID int NOT NULL,
    ReferenceWeight decimal(18,8) NOT NULL,
    Tolerance decimal(18,8) NOT NULL,
    PlatterShape nvarchar(50) NULL,
    CONSTRAINT PK_Eccentricity PRIMARY KEY (ConfigurationID)
);

CREATE TABLE Repeatability (
    ConfigurationID int NOT NULL,
    ReferenceWeight decimal(18,8) NOT NULL,
    Tolerance decimal(18,8) NOT NULL,
    Points int NOT NULL,
    CONSTRAINT PK_Repeatability PRIMARY KEY (ConfigurationID)
);

CREATE TABLE Linearity (
    ConfigurationID int NOT NULL,
    ReferenceWeight decimal(18,8) NOT NULL,
    Tolerance decimal(18,8) NOT NULL,
    MaxCap decimal(18,8) NOT NULL,
    Increment decimal(18,8) NOT NULL,
    Absolute bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_Linearity PRIMARY KEY (ConfigurationID)
);

CREATE TABLE TemperatureTolerance (
    ConfigurationID int NOT NULL,
    ToleranceAbove int NOT NULL,
    ToleranceBelow int NOT NULL,
    UnitOfMeasure nvarchar(20) NULL,
    CONSTRAINT PK_TemperatureTolerance PRIMARY KEY (ConfigurationID)
);

CREATE TABLE Temperature (
    ConfigurationID int NOT NULL,
    [Order] int NOT NULL,
    TimeInterval int NOT NULL,
    TargetTemp int NOT NULL,
    CONSTRAINT PK_Temperature PRIMARY KEY (ConfigurationID, [Order])
);

-- Devices, their own weighing values and the service events the tools record on them.
CREATE TABLE Device (
    CustomerID nvarchar(50) NOT NULL,
    SerialNumber nvarchar(100) NOT NULL,
    ConfigurationID_Weighing int NULL,
    Description nvarchar(255) NULL,
    AssetNumber nvarchar(100) NULL,
    ModelTypeID int NULL,
    ModelName nvarchar(100) NULL,
    ManufacturerID int NULL,
    DataHasChanged bit NOT NULL DEFAULT 0,
    DataIsNew bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_Device PRIMARY KEY (CustomerID, SerialNumber)
);

CREATE TABLE DeviceConfiguration_Weighing (
    CustomerID nvarchar(50) NOT NULL,
    SerialNumber nvarchar(100) NOT NULL,
    e1 decimal(18,8) NULL,
    e2 decimal(18,8) NULL,
    e3 decimal(18,8) NULL,
    e4 decimal(18,8) NULL,
    Class nvarchar(20) NULL,
    CellID nvarchar(100) NULL,
    CONSTRAINT PK_DeviceConfiguration_Weighing PRIMARY KEY (CustomerID, SerialNumber)
);

CREATE TABLE ServiceEvent (
    ServiceEventID int IDENTITY(1,1) NOT NULL,
    CustomerID nvarchar(50) NOT NULL,
    SerialNumber nvarchar(100) NOT NULL,
    EventName nvarchar(255) NULL,
    [File] nvarchar(1000) NULL,
    TimeStamp datetime NOT NULL,
    Result bit NULL,
    CONSTRAINT PK_ServiceEvent PRIMARY KEY (ServiceEventID)
);

CREATE TABLE ServiceTask (
    ServiceTaskID int IDENTITY(1,1) NOT NULL,
    ServiceEventID int NOT NULL,
    TaskName nvarchar(255) NULL,
    TimeStamp datetime NOT NULL,
    TimeSpan datetime NULL,
    Result bit NULL,
    CONSTRAINT PK_ServiceTask PRIMARY KEY (ServiceTaskID)
);

-- Logs: the activity log (its IsError rows are the Error Log tab) and the change history of
-- downloaded records (View Data Changes).
CREATE TABLE ActivityLog (
    ActivityLogID int IDENTITY(1,1) NOT NULL,
    ServiceTool nvarchar(100) NULL,
    Message nvarchar(4000) NULL,
    AreaOccurred nvarchar(255) NULL,
    TimeStamp datetime NOT NULL,
    IsError bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_ActivityLog PRIMARY KEY (ActivityLogID)
);

CREATE TABLE DataChangeHistory (
    DataChangeHistoryID int IDENTITY(1,1) NOT NULL,
    DataType nvarchar(50) NOT NULL,
    Message nvarchar(4000) NULL,
    TimeStamp datetime NOT NULL,
    KeyFieldValue nvarchar(255) NULL,
    CONSTRAINT PK_DataChangeHistory PRIMARY KEY (DataChangeHistoryID)
);

-- Download sequence numbers: per data type (no territory, provider or tool), per data type and
-- territory, and per file provider and tool (DataType 'File').
CREATE TABLE DataUpdateTracking (
    DataUpdateTrackingID int IDENTITY(1,1) NOT NULL,
    DataType nvarchar(50) NOT NULL,
    SequenceNumber int NOT NULL,
    ServiceProviderID nvarchar(50) NULL,
    ServiceTool nvarchar(100) NULL,
    TerritoryID int NULL,
    CONSTRAINT PK_DataUpdateTracking PRIMARY KEY (DataUpdateTrackingID)
);

-- Downloaded files, news and patches.
CREATE TABLE File_Download_Data (
    File_Download_DataID int IDENTITY(1,1) NOT NULL,
    SequenceNumber int NOT NULL,
    ServiceTool nvarchar(100) NOT NULL,
    [FileName] nvarchar(255) NOT NULL,
    FilePath nvarchar(1000) NULL,
    StoragePath nvarchar(1000) NULL,
    Version nvarchar(50) NULL,
    Description1 nvarchar(1000) NULL,
    Description2 nvarchar(1000) NULL,
    Date datetime NULL,
    IsPatchFile bit NOT NULL DEFAULT 0,
    ExecutionScript nvarchar(1000) NULL,
    Deployed bit NOT NULL DEFAULT 0,
    AutoApply bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_File_Download_Data PRIMARY KEY (File_Download_DataID)
);

CREATE TABLE NewsFiles (
    [FileName] nvarchar(255) NOT NULL,
    ServiceTool nvarchar(100) NOT NULL,
    FilePath nvarchar(1000) NULL,
    ExpirationDate datetime NOT NULL,
    Headline nvarchar(1000) NULL,
    HasBeenRead bit NOT NULL DEFAULT 0,
    CONSTRAINT PK_NewsFiles PRIMARY KEY ([FileName], ServiceTool)
);

-- Written by the service tools: whether a tool may be patched now, and why not.
CREATE TABLE PatchReadiness (
    ServiceTool nvarchar(100) NOT NULL,
    Ready bit NOT NULL DEFAULT 1,
    Message nvarchar(1000) NULL,
    CONSTRAINT PK_PatchReadiness PRIMARY KEY (ServiceTool)
);

-- Reference rows. The device dialog's type buttons carry these names.
INSERT INTO ModelType (ModelTypeID, ModelType) VALUES (1, 'Weighing');
INSERT INTO ModelType (ModelTypeID, ModelType) VALUES (2, 'Titrator');
INSERT INTO ModelType (ModelTypeID, ModelType) VALUES (3, 'Thermal');
INSERT INTO ModelType (ModelTypeID, ModelType) VALUES (4, 'MetalDetector');

-- Weighing range types (OIML R 76). A downloaded configuration with another range type adds
-- its row.
INSERT INTO RangeType (RangeType) VALUES ('Single Range');
INSERT INTO RangeType (RangeType) VALUES ('Multiple Range');
INSERT INTO RangeType (RangeType) VALUES ('Multi-Interval');
