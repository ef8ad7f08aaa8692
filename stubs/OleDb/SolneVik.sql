-- Stand-in for the Access symbol database, as SolneVik's SeeSymbolDb reads and writes it at
-- library version 210 (run after symboldb.sql, which also serves the older layout): a symbol's
-- folders are kept only in GroupFolder, whose rows carry their link kind and the relation they
-- point back to; folder rows carry a read-only flag. ParentCounter is made the same integer type
-- as Counter (both Long in Access), since DeleteFolder relates the two columns in a DataSet.
ALTER TABLE [Group] DROP COLUMN FolderCounter;
ALTER TABLE Folder DROP COLUMN ParentCounter;
ALTER TABLE Folder ADD COLUMN ParentCounter INTEGER DEFAULT 0;
ALTER TABLE Folder ADD COLUMN ReadOnly BIT NOT NULL DEFAULT 0;
ALTER TABLE GroupFolder ADD COLUMN LinkType INT DEFAULT 0;
ALTER TABLE GroupFolder ADD COLUMN LinkCounter INT DEFAULT 0;
