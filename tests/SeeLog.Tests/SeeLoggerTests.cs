/*
 * Drives the process-wide SeeLogger against a temporary folder and a loopback UDP listener. The
 * steps are a refused and an accepted initialisation, XML file output with size rotation, syslog
 * datagrams, attaching by configuration id, a separate local logger and rule removal. Config
 * builds a configuration with an XML target at Info and a syslog target at Error aimed at the
 * listener's port. NewFolder gives each XML target its own empty directory. Later asserts rely on
 * the files and rules that earlier steps left behind.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml.Linq;
using SeeLog;
using Xunit;

namespace SeeLog.Tests
{
    // SeeLogger is process-wide static state: every step of the job runs in one test, in order.
    public class SeeLoggerTests
    {
        /// <summary>
        /// extraTargets is spliced inside TARGETS after the two fixed targets. XmlSize="1" sets the
        /// threshold the rotation step depends on.
        /// </summary>
        static string Config(string folder, int port, string extraTargets = "")
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" +
                   "<ZENSADEX-ELRABEX_SEE_LOG_CONFIG XSDversion=\"1.00\">" +
                   "<APPLICATION Name=\"LogTest\" Version=\"1.0\" />" +
                   "<TARGETS>" +
                   "<XMLTARGET Folder=\"" + folder + "\" ConcurrentWrites=\"true\" MinLevel=\"Info\" XmlSize=\"1\" />" +
                   "<SYSLOGTARGET HostName=\"127.0.0.1\" Port=\"" + port + "\" MinLevel=\"Error\" />" +
                   extraTargets +
                   "</TARGETS></ZENSADEX-ELRABEX_SEE_LOG_CONFIG>";
        }

        static string NewFolder()
        {
            // A GUID in N format keeps each folder unique, so no run sees files left by another.
            string dir = Path.Combine(Path.GetTempPath(), "seelogtest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void InitXml_WritesXmlFileWithRotation_SendsSyslog_AttachesById_LocalLoggerAndRemoveRule()
        {
            string dir = NewFolder();
            // Port 0 lets the system choose a free port, which is read back and written into the
            // configuration.
            using (var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                // Five seconds bounds Receive below, so a missing datagram fails the test instead
                // of hanging it.
                listener.Client.ReceiveTimeout = 5000;
                int port = ((IPEndPoint)listener.Client.LocalEndPoint).Port;

                // An invalid configuration is refused: the logger stays uninitialised.
                SeeLogger.SeeLoggerInitXML("<ZENSADEX-ELRABEX_SEE_LOG_CONFIG><TARGETS/></ZENSADEX-ELRABEX_SEE_LOG_CONFIG>");
                Assert.False(SeeLogger.IsInitialized);

                string pwd = null;
                // The same pwd variable is handed to SeeLoggerInitID later, when attaching by id.
                string id = SeeLogger.SeeLoggerInitXML(Config(dir, port), ref pwd);
                Assert.False(string.IsNullOrEmpty(id));
                Assert.True(SeeLogger.IsInitialized && SeeLogger.IsLogOwner);
                Assert.True(SeeLogger.IsInfoEnabled);
                // Info is the lowest minimum of any target, so Info is enabled and Debug is not.
                Assert.False(SeeLogger.IsDebugEnabled);

                // A wrong password on a second init is refused.
                string wrong = "x";
                Assert.Equal(string.Empty, SeeLogger.SeeLoggerInitXML(Config(dir, port), ref wrong));

                // Error passes both minimums, so this one call must reach both the file and the
                // listener.
                SeeLogger.Log(SeeLogger.ELogLevel.eError, "first <error>", "Main()", "prog.cs");
                byte[] udp = listener.Receive(ref _any);
                string line = Encoding.ASCII.GetString(udp);
                // The datagram carries a bracketed priority, then the APPLICATION name and
                // version, then the message with its angle brackets as written.
                Assert.StartsWith("<131>LogTest v1.0 first <error>", line);

                // Single asserts that exactly one file exists before rotation starts.
                string file = Directory.GetFiles(dir).Single();
                XDocument doc = XDocument.Load(file);
                XElement info = doc.Root.Elements("INFO").Single();
                Assert.Equal("ERROR", (string)info.Attribute("LEVEL"));
                Assert.Equal("first <error>", (string)info.Attribute("DESCRIPTION"));
                Assert.Equal("Main()", (string)info.Attribute("LOCATION"));
                // The file argument becomes the element's text, not an attribute. The markup in
                // the description is escaped on write and reads back intact.
                Assert.Equal("prog.cs", info.Value);

                // Size rotation (XmlSize="1" = 1 MB): the file past 1 MB is closed, a new one "_1" begins.
                string big = new string('a', 300 * 1024);
                for (int i = 0; i < 5; i++)
                    SeeLogger.Log(SeeLogger.ELogLevel.eInfo, big);
                string[] files = Directory.GetFiles(dir);
                Assert.Equal(2, files.Length);
                Assert.Contains(files, f => f.EndsWith("}_1.xml"));
                // Loading each file shows that every file is well-formed, including the one closed
                // by rotation.
                foreach (string f in files)
                    XDocument.Load(f);

                // SeeLoggerInitID attaches to the same configuration: same target file.
                string againId = SeeLogger.SeeLoggerInitID(id, ref pwd);
                Assert.Equal(id, againId);
                Assert.False(SeeLogger.IsLogOwner);
                SeeLogger.Log(SeeLogger.ELogLevel.eWarn, "after attach");
                // Still two files: the attached logger writes into the current file and does not
                // start a new one.
                Assert.Equal(2, Directory.GetFiles(dir).Length);
                Assert.Contains(Directory.GetFiles(dir), f => File.ReadAllText(f).Contains("after attach"));

                // A local logger has its own rules and file.
                string localDir = NewFolder();
                // Only the XML minimum is lowered to Debug. This shows the local logger's levels
                // are separate from the global ones.
                SeeLocalLogger local = SeeLogger.SeeLoggerInitLocalXML(Config(localDir, port).Replace("MinLevel=\"Info\"", "MinLevel=\"Debug\""));
                Assert.True(local.IsDebugEnabled);
                Assert.False(SeeLogger.IsDebugEnabled);
                local.Log(SeeLogger.ELogLevel.eDebug, "local only", "u", "s", "m", "loc", null);
                Assert.Contains("local only", File.ReadAllText(Directory.GetFiles(localDir).Single()));
                Assert.DoesNotContain(Directory.GetFiles(dir), f => File.ReadAllText(f).Contains("local only"));

                // RemoveLoggingRule stops the local logger only.
                SeeLogger.RemoveLoggingRule(local.ConfExchangeID);
                Assert.False(local.IsErrorEnabled);
                Assert.True(SeeLogger.IsErrorEnabled);
                // "SeeLogger" names the global logger's rule, so after this even Error is
                // disabled.
                SeeLogger.RemoveLoggingRule("SeeLogger");
                Assert.False(SeeLogger.IsErrorEnabled);

                Directory.Delete(localDir, true);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void LocalInit_XmlTargetFolderWithUnsetVariable_StillStarts()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ZENSADEX-ELRABEX_SEE_LOG_CONFIG XSDversion=\"1.00\">" +
                "<APPLICATION Name=\"A\" Version=\"2\" /><TARGETS><XMLTARGET Folder=\"&lt;*SEELOG_TEST_UNSET_FOLDER*&gt;\\Logs\" ConcurrentWrites=\"false\" MinLevel=\"Trace\" /></TARGETS>" +
                "</ZENSADEX-ELRABEX_SEE_LOG_CONFIG>";
            // The folder holds an unset variable placeholder. The logger must still start with its
            // rules, which IsFatalEnabled shows.
            SeeLocalLogger local = SeeLogger.SeeLoggerInitLocalXML(xml);
            Assert.True(local.IsFatalEnabled);
            // The rule is removed so it does not outlive this test in the shared static logger.
            SeeLogger.RemoveLoggingRule(local.ConfExchangeID);
        }

        /// <summary>
        /// Receive needs an endpoint by ref to store the sender; this any-address value only serves
        /// as that slot.
        /// </summary>
        static IPEndPoint _any = new IPEndPoint(IPAddress.Any, 0);

        // The schema accepts what SeeCommon's settings control writes (XSDversion, extra attributes
        // kept) and refuses what SeeLog cannot read; a refused configuration gives a local logger
        // with no rules.
        [Theory]
        [InlineData("<APPLICATION Name=\"A\" Version=\"2\" Company=\"C\" /><TARGETS><XMLTARGET Folder=\"x\" ConcurrentWrites=\"false\" ConcurrentWriteAttempts=\"3\" ConcurrentWriteAttemptDelay=\"5\" MinLevel=\"Trace\" XmlDaysDuration=\"2\" Extra=\"1\" /></TARGETS>", true)]
        [InlineData("<APPLICATION Name=\"A\" Version=\"2\" /><TARGETS><SYSLOGTARGET HostName=\"127.0.0.1\" MinLevel=\"Error\" /></TARGETS>", false)]
        [InlineData("<APPLICATION Name=\"A\" Version=\"2\" /><TARGETS><XMLTARGET Folder=\"x\" MinLevel=\"warn\" /></TARGETS>", false)]
        [InlineData("<APPLICATION Name=\"A\" Version=\"2\" /><TARGETS><FILETARGET /></TARGETS>", false)]
        [InlineData("<TARGETS><XMLTARGET Folder=\"x\" /></TARGETS>", false)]
        public void LocalInit_AcceptsSeeCommonForm_RefusesInvalid(string body, bool valid)
        {
            // The refused rows lack a syslog Port, use a lowercase level, use an unknown
            // FILETARGET element, or omit APPLICATION.
            string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<ZENSADEX-ELRABEX_SEE_LOG_CONFIG XSDversion=\"1.00\">" + body + "</ZENSADEX-ELRABEX_SEE_LOG_CONFIG>";
            SeeLocalLogger local = SeeLogger.SeeLoggerInitLocalXML(xml);
            // Fatal is the highest level, so any accepted target enables it. A refused
            // configuration leaves no rules, and it reads false.
            Assert.Equal(valid, local.IsFatalEnabled);
            SeeLogger.RemoveLoggingRule(local.ConfExchangeID);
        }
    }
}
