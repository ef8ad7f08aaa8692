using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;

namespace SeeDatabaseControls.Tests
{
    /// <summary>
    /// Makes a type database from the OleDb stand-in's SQL (stubs/OleDb/typedb.sql) and the test
    /// data, in a fresh temporary folder.
    /// </summary>
    public sealed class TestDb : IDisposable
    {
        public string Folder { get; }
        public string Path { get; }

        public static string Here => System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public TestDb(string schema = "typedb", bool seed = true)
        {
            Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "seedb-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Path = System.IO.Path.Combine(Folder, schema + ".mdb");
            Run(Path, File.ReadAllText(System.IO.Path.Combine(Here, "Sql", schema + ".sql")));
            if (seed && schema == "typedb") Run(Path, File.ReadAllText(System.IO.Path.Combine(Here, "Data", "seed.sql")));
        }

        public static void Run(string dbPath, string sql)
        {
            using (var c = new SqliteConnection("Data Source=" + dbPath))
            {
                c.Open();
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        public object Scalar(string sql)
        {
            using (var c = new SqliteConnection("Data Source=" + Path))
            {
                c.Open();
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = sql;
                    return cmd.ExecuteScalar();
                }
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }

    /// <summary>
    /// The data layer reports errors with message boxes; in a test run a box is closed at once and
    /// its text kept, so a test can see what the user would have been told.
    /// </summary>
    public sealed class MessageBoxWatch : IDisposable
    {
        readonly Timer timer = new Timer { Interval = 100 };
        public System.Collections.Generic.List<string> Messages { get; } = new System.Collections.Generic.List<string>();

        public MessageBoxWatch()
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name.Contains("MessageBox"))
                    {
                        Messages.Add(Describe(f));
                        f.Close();
                        break;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>The caption and the message (Mono's box keeps it in a private field).</summary>
        static string Describe(Form f)
        {
            string s = f.Text;
            foreach (FieldInfo field in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                if (field.FieldType == typeof(string)) s += " " + field.GetValue(f);
            return s;
        }

        public void Dispose() { timer.Stop(); timer.Dispose(); }
    }
}
