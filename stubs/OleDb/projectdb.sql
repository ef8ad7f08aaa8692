-- Stand-in for the Access project database: the tables and columns that the given SQL of
-- SeeDatabaseControls (SeeProjectDbUtilities) reads, as SQLite.
CREATE TABLE Content (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    DrawingType INT,
    FolderID INT,
    PageIndex VARCHAR(255),
    Page VARCHAR(255),
    DrawingObject BLOB);
CREATE TABLE Export_3001 (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    [$PageCounter] INT,
    [180010] VARCHAR(255),
    [120040] VARCHAR(255),
    [120020] VARCHAR(255),
    [120010] VARCHAR(255),
    [120100] VARCHAR(255));
