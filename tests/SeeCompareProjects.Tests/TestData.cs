using System;
using System.IO;
using System.Reflection;
using Mono.Data.Sqlite;

namespace SeeCompareProjects.Tests
{
    /// <summary>
    /// A fresh temporary folder with databases made from the OleDb stand-in's SQL (stubs/OleDb).
    /// </summary>
    public sealed class TestData : IDisposable
    {
        public string Folder { get; }

        public TestData()
        {
            // a space in the folder name: the program takes '%' for it in its arguments
            Folder = Path.Combine(Path.GetTempPath(), "see compare " + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
        }

        /// <summary>A database of the given kind (projectdb, typedb, symboldb) with the extra SQL run on it.</summary>
        public string Database(string name, string schema, string sql)
        {
            string path = Path.Combine(Folder, name);
            string here = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Run(path, File.ReadAllText(Path.Combine(here, "Sql", schema + ".sql")));
            Run(path, sql);
            return path;
        }

        public static void Run(string path, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                }
            }
        }

        public static object Scalar(string path, string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + path))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    return command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Two projects: page 1#1#A#1 the same in both, 1#1#A#2 with another drawing, 1#1#A#3 only in
        /// the first, 1#2#B#1 only in the second.
        /// </summary>
        public void Projects(out string first, out string second)
        {
            first = Database("first.sep", "projectdb",
                "INSERT INTO Content (DrawingType, FolderID, PageIndex, Page, DrawingObject) VALUES (1, 1, 'A', '1', X'0102'), (1, 1, 'A', '2', X'0304'), (1, 1, 'A', '3', X'0506');" +
                "INSERT INTO Export_3001 ([$PageCounter], [180010], [120040], [120020], [120010], [120100]) VALUES (1, '1', 'Plant', 'A', '1', 'Cover'), (2, '1', 'Plant', 'A', '2', 'Main circuit'), (3, '1', 'Plant', 'A', '3', 'Old page');");
            second = Database("second.sep", "projectdb",
                "INSERT INTO Content (DrawingType, FolderID, PageIndex, Page, DrawingObject) VALUES (1, 1, 'A', '1', X'0102'), (1, 1, 'A', '2', X'03FF'), (1, 2, 'B', '1', X'0708');" +
                "INSERT INTO Export_3001 ([$PageCounter], [180010], [120040], [120020], [120010], [120100]) VALUES (1, '1', 'Plant', 'A', '1', 'Cover'), (2, '1', 'Plant', 'A', '2', 'Main circuit'), (3, '1', 'Plant', 'B', '1', 'New page');");
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
