/*
 * Checks that the log loader lists only the readable logs of a folder and still reports the
 * unreadable one. The test builds a folder with one non-XML file and one valid log, then installs
 * a queue-backed synchronization context only while StartLoad runs. The loader's posted progress
 * and completion callbacks then run on the test thread, which pumps them until Loading turns
 * false. The shim's MessageBox keeps the reported text as domain data, so the test can see whether
 * an error was shown.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using SeeCommon.Data;
using Xunit;

namespace SeeCommon.Tests
{
    /// <summary>
    /// The technical information dialog's log list: the loader reads every XML log of its folder on a
    /// worker, and its progress and completion run on the thread that started it (here a queue the
    /// test works off, as the dialog's dispatcher does).
    /// </summary>
    public class LogPreviewTests
    {
        public LogPreviewTests()
        {
            // The shim's AssemblyResolve handler must be in place before any method that names WPF
            // types is compiled.
            WpfEnumShim.Install();
        }

        [Fact]
        public void Load_FolderWithAFileThatIsNoLog_ListsTheLogsAndShowsTheError()
        {
            // The GUID in "N" form, 32 hex digits, keeps each run's folder apart from other runs.
            string dir = Path.Combine(Path.GetTempPath(), "logs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // Not XML at all, so this file must fail while b.xml still loads.
                File.WriteAllText(Path.Combine(dir, "a.xml"), "not a log");
                File.WriteAllText(Path.Combine(dir, "b.xml"), "<LOG APPLICATION_NAME=\"See\" APPLICATION_VERSION=\"6.20\" " +
                    "CREATION_DATE=\"2024-05-02\" CREATION_TIME=\"10:15\"><ITEM LEVEL=\"INFO\" /></LOG>");
                Load(dir);
            }
            finally
            {
                // The recursive delete also runs when an assertion inside Load throws.
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Kept out of line, so the WPF types Load names are resolved only when Load itself is
        /// compiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Load(string dir)
        {
            // Cleared first, so the assertion at the end only sees a message box shown during this
            // load.
            AppDomain.CurrentDomain.SetData("MessageBox", null);
            var loader = new LogPreviewLoader(dir);
            var dispatcher = new QueueContext();
            // The context is current only while StartLoad runs, so the loader captures it there.
            // The previous context is then put back.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(dispatcher);
            try { loader.StartLoad(); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
            // Each callback is run here as the dialog's dispatcher would run it. The 10-second
            // timeout fails the test instead of hanging it when nothing more is posted.
            while (loader.Loading)
            {
                Action posted;
                Assert.True(dispatcher.Posted.TryTake(out posted, 10000));
                posted();
            }

            // Single also fails if a.xml produced an entry. The name is built from the LOG
            // attributes: application, "v" plus version, then date and time.
            Assert.Equal("See v6.20 created: 2024-05-02 10:15", Assert.Single(loader.Data).DisplayName);
            // Non-null means the shim's Show ran and stored its message text.
            Assert.NotNull(AppDomain.CurrentDomain.GetData("MessageBox"));
        }

        private class QueueContext : SynchronizationContext
        {
            /// <summary>
            /// Post is called from the loader's worker while the test thread takes from this
            /// collection, which blocks until an item arrives.
            /// </summary>
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Add(() => d(state));
            }
        }
    }
}
