-- Stand-in for the Access symbol database (symbol library): the tables and columns that the given
-- SQL of SeeDatabaseControls (SeeSymbolDbQueries) and SolneVik (SeeSymbolDb) reads and writes, as SQLite.
CREATE TABLE Info (
    Version INT,
    Revision VARCHAR(50),
    LibraryName VARCHAR(255),
    LibraryVersion VARCHAR(50),
    CurrentCulture VARCHAR(50),
    SymbolLibrary BIT NOT NULL DEFAULT 0,
    ReadOnly BIT NOT NULL DEFAULT 0);
CREATE TABLE Folder (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    Folder VARCHAR(255) COLLATE NOCASE,
    ParentCounter INT DEFAULT 0,
    LinkCounter INT DEFAULT 0,
    LinkType INT DEFAULT 0);
CREATE TABLE [Group] (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    FolderCounter INT,
    GroupName VARCHAR(255) COLLATE NOCASE,
    GroupDescription VARCHAR(255),
    DatabaseName VARCHAR(255),
    DiskFile VARCHAR(255),
    NewDebugger BLOB);
CREATE TABLE GroupFolder (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    GroupCounter INT,
    FolderCounter INT);
CREATE TABLE _XDrawingTypes (
    Counter INTEGER PRIMARY KEY AUTOINCREMENT,
    DrawingType INT,
    Description VARCHAR(255));
INSERT INTO Info (Version, Revision) VALUES (210, '1');
