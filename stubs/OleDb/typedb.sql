-- Stand-in for the Access type database (equipment catalogue): the tables and columns that the
-- given SQL of SeeDatabaseControls (SeeTypeDbQueries) reads and writes, as SQLite.
-- Access types: COUNTER -> INTEGER PRIMARY KEY AUTOINCREMENT, LONG -> INT, TEXT -> VARCHAR, MEMO -> TEXT,
-- YES/NO -> BIT (default 0). Text compares ignore case as in the engine.
CREATE TABLE Info (Version VARCHAR(50));
CREATE TABLE Supplier (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    Name VARCHAR(255) COLLATE NOCASE,
    Unload BIT NOT NULL DEFAULT 0);
CREATE TABLE GoodsGroup (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    [Group] VARCHAR(255) COLLATE NOCASE,
    Description VARCHAR(255) COLLATE NOCASE,
    Unload BIT NOT NULL DEFAULT 0);
CREATE TABLE Types (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    Type VARCHAR(255) COLLATE NOCASE,
    Description VARCHAR(255) COLLATE NOCASE,
    Supplier INT,
    GoodsGroup INT);
CREATE INDEX TypesType ON Types (Type);
CREATE TABLE TypeProperties (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    TypeCounter INT,
    TypePropertyID INT,
    TypeProperty TEXT COLLATE NOCASE);
CREATE INDEX TypePropertiesTypeCounter ON TypeProperties (TypeCounter);
CREATE TABLE TypePropertyDescription (
    PropertyCounter INT PRIMARY KEY,
    Description VARCHAR(255) COLLATE NOCASE,
    Show BIT NOT NULL DEFAULT 0,
    InitField BIT NOT NULL DEFAULT 0,
    ShowInGrid BIT NOT NULL DEFAULT 0);
CREATE TABLE ConnectorPins (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    TypeCounter INT,
    PinId VARCHAR(255),
    PinName VARCHAR(255));
CREATE TABLE CableCores (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    TypeCounter INT,
    CoreCounter VARCHAR(255),
    Color VARCHAR(255),
    CrossSection VARCHAR(255));
-- Equipments: the catalogue interfaces' table (SeeEquipmentDbQueries), one column per device property.
CREATE TABLE Equipments (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Partnumber VARCHAR(255) COLLATE NOCASE,
    Description VARCHAR(255),
    Manufacturer VARCHAR(255),
    Series VARCHAR(255),
    Family VARCHAR(255),
    OrderNumber VARCHAR(255),
    RatedCurrent VARCHAR(255),
    RatedVoltage VARCHAR(255),
    Width VARCHAR(255),
    Height VARCHAR(255),
    Depth VARCHAR(255),
    Hyperlink VARCHAR(255));

INSERT INTO Info (Version) VALUES ('2.0');
-- The property descriptions the editor offers (id, name, shown, initial field, shown in grid).
INSERT INTO TypePropertyDescription VALUES (160040, 'Type', -1, -1, -1);
INSERT INTO TypePropertyDescription VALUES (12000005, 'Description', -1, -1, -1);
INSERT INTO TypePropertyDescription VALUES (12000006, 'Goods group', -1, -1, -1);
INSERT INTO TypePropertyDescription VALUES (12000007, 'Manufacturer', -1, -1, -1);
INSERT INTO TypePropertyDescription VALUES (12000008, 'Goods group description', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000011, 'Date created', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000012, 'Date modified', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000015, 'Hyperlink', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000040, 'Width', -1, 0, -1);
INSERT INTO TypePropertyDescription VALUES (12000050, 'Height', -1, 0, -1);
INSERT INTO TypePropertyDescription VALUES (12000055, 'Depth', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000210, 'Number of cores', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000211, 'Core numbers', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000212, 'Core colours', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12000213, 'Core cross sections', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12001000, 'Number of pins', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12001001, 'Pin numbers', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12001002, 'Pin names', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12001026, 'Date', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12021300, 'Graphical plan symbol', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12021310, 'Device list symbol', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12100000, 'Subtypes', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (12499999, 'Channels', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (13011700, 'Power dissipation', -1, 0, 0);
INSERT INTO TypePropertyDescription VALUES (13011706, 'Power dissipation material', -1, 0, 0);

-- Q0: the saved crosstab query of the type properties (one row per type, one column per property
-- id of the descriptions above that is not a Types column).
CREATE VIEW Q0 AS SELECT TypeCounter,
    MAX(CASE WHEN TypePropertyID = 12000011 THEN TypeProperty END) AS [12000011],
    MAX(CASE WHEN TypePropertyID = 12000012 THEN TypeProperty END) AS [12000012],
    MAX(CASE WHEN TypePropertyID = 12000015 THEN TypeProperty END) AS [12000015],
    MAX(CASE WHEN TypePropertyID = 12000040 THEN TypeProperty END) AS [12000040],
    MAX(CASE WHEN TypePropertyID = 12000050 THEN TypeProperty END) AS [12000050],
    MAX(CASE WHEN TypePropertyID = 12000055 THEN TypeProperty END) AS [12000055],
    MAX(CASE WHEN TypePropertyID = 12000210 THEN TypeProperty END) AS [12000210],
    MAX(CASE WHEN TypePropertyID = 12000211 THEN TypeProperty END) AS [12000211],
    MAX(CASE WHEN TypePropertyID = 12000212 THEN TypeProperty END) AS [12000212],
    MAX(CASE WHEN TypePropertyID = 12000213 THEN TypeProperty END) AS [12000213],
    MAX(CASE WHEN TypePropertyID = 12001000 THEN TypeProperty END) AS [12001000],
    MAX(CASE WHEN TypePropertyID = 12001001 THEN TypeProperty END) AS [12001001],
    MAX(CASE WHEN TypePropertyID = 12001002 THEN TypeProperty END) AS [12001002],
    MAX(CASE WHEN TypePropertyID = 12001026 THEN TypeProperty END) AS [12001026],
    MAX(CASE WHEN TypePropertyID = 12021300 THEN TypeProperty END) AS [12021300],
    MAX(CASE WHEN TypePropertyID = 12021310 THEN TypeProperty END) AS [12021310],
    MAX(CASE WHEN TypePropertyID = 12100000 THEN TypeProperty END) AS [12100000],
    MAX(CASE WHEN TypePropertyID = 12499999 THEN TypeProperty END) AS [12499999],
    MAX(CASE WHEN TypePropertyID = 13011700 THEN TypeProperty END) AS [13011700],
    MAX(CASE WHEN TypePropertyID = 13011706 THEN TypeProperty END) AS [13011706]
  FROM TypeProperties GROUP BY TypeCounter;
