/*
 * Builds throwaway fixtures on disk for the tests: a unique temporary folder, XML files written
 * into it, and SQLite databases made by running the schema scripts found beside the test assembly
 * and then filling them with rows. Each builder returns the full path of the file it made, so a
 * test can hand it straight on. The using blocks close every connection before the path is
 * returned.
 */
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace SeeXControl.Tests
{
    /// <summary>
    /// The host stand-in's small data for the tests: symbol databases made from stubs/OleDb/symboldb.sql
    /// with symbol drawings in [Group].NewDebugger, project databases made from projectdb.sql with pages
    /// in Content.DrawingObject, templates as XML files.
    /// </summary>
    internal static class TestData
    {
        public static string NewFolder()
        {
            // The "N" format gives 32 hex digits with no dashes, so separate calls get separate
            // folders. Nothing here deletes the folder afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "seex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Write(string folder, string name, string xml)
        {
            string file = Path.Combine(folder, name);
            // WriteAllText replaces any existing file of the same name.
            File.WriteAllText(file, xml);
            return file;
        }

        public static string DataFile(string name)
        {
            // The path is resolved from the assembly's location rather than the working directory,
            // so the .sql scripts must sit in a Data folder next to the built test assembly.
            return Path.Combine(Path.GetDirectoryName(typeof(TestData).Assembly.Location), "Data", name);
        }

        /// <summary>
        /// A symbol database holding symbols given as (folder, name, drawing XML) triples.
        /// </summary>
        public static string SymbolDb(string folder, string name, params string[] symbols)
        {
            string file = Path.Combine(folder, name);
            using (var connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // The whole schema script runs as one command text before any rows are
                    // inserted.
                    command.CommandText = File.ReadAllText(DataFile("symboldb.sql"));
                    command.ExecuteNonQuery();
                    // The i + 2 < Length test drops an incomplete trailing triple: seven strings
                    // give two symbols, and the seventh string is ignored.
                    for (int i = 0; i + 2 < symbols.Length; i += 3)
                    {
                        // The same command object is reused, so the previous pass's parameters are
                        // cleared. Without this, the names would be added twice.
                        command.Parameters.Clear();
                        // The folder is inserted only when it is missing, so two symbols in the
                        // same folder share one Folder row.
                        command.CommandText = "INSERT INTO Folder (Folder) SELECT @folder WHERE NOT EXISTS (SELECT 1 FROM Folder WHERE Folder = @folder)";
                        command.Parameters.AddWithValue("@folder", symbols[i]);
                        command.ExecuteNonQuery();
                        // FolderCounter is taken from the matching Folder row's Counter. The
                        // @folder parameter bound for the previous statement is still in place.
                        command.CommandText = "INSERT INTO [Group] (FolderCounter, GroupName, GroupDescription, NewDebugger) SELECT Counter, @name, '', @drawing FROM Folder WHERE Folder = @folder";
                        command.Parameters.AddWithValue("@name", symbols[i + 1]);
                        // The drawing is stored as its UTF-8 bytes, not as text.
                        command.Parameters.AddWithValue("@drawing", System.Text.Encoding.UTF8.GetBytes(symbols[i + 2]));
                        command.ExecuteNonQuery();
                    }
                }
            }
            return file;
        }

        /// <summary>
        /// A project database holding the given pages (XML); page i gets Counter i + 1, drawing
        /// type 1, folder 1, page number i + 1 and page index "a".
        /// </summary>
        public static string Project(string folder, string name, params string[] pages)
        {
            string file = Path.Combine(folder, name);
            using (var connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(DataFile("projectdb.sql"));
                    command.ExecuteNonQuery();
                    // The command text is set once outside the loop, and only the parameters
                    // change for each page. Counter is not inserted here, so its value is left to
                    // the table.
                    command.CommandText = "INSERT INTO Content (DrawingType, FolderID, PageIndex, Page, DrawingObject) VALUES (1, 1, 'a', @page, @drawing)";
                    for (int i = 0; i < pages.Length; ++i)
                    {
                        command.Parameters.Clear();
                        // Page numbers start at 1, so the third string in pages gets Page 3.
                        command.Parameters.AddWithValue("@page", i + 1);
                        command.Parameters.AddWithValue("@drawing", System.Text.Encoding.UTF8.GetBytes(pages[i]));
                        command.ExecuteNonQuery();
                    }
                }
            }
            return file;
        }
    }
}
