/*
 * Drives the log settings view model through one load, edit and write cycle and hands the result
 * to the logger. A temporary folder serves as the XML target's directory. It is created before the
 * configuration is loaded and deleted in finally, so the target's Folder attribute points at a
 * real directory while CheckSettings runs.
 */
using System;
using System.IO;
using System.Xml.Linq;
using SeeCommon.SeeLogSettingsCtrl;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// Log settings job: the settings control's view model takes a log configuration (SetData),
    /// is edited, checked (CheckSettings) and gives the configuration back (GetData), which SeeLog
    /// accepts.
    /// </summary>
    public class LogSettingsTests
    {
        [Fact]
        public void ViewModel_LoadsEditsAndWritesAConfigurationSeeLogAccepts()
        {
            string dir = Path.Combine(Path.GetTempPath(), "logsettings_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var vm = new SeeLogConfigViewModel();
                // A configuration with no version attribute and no APPLICATION element is refused:
                // SetData returns false rather than throwing.
                Assert.False(vm.SetData("<ZENSADEX-ELRABEX_SEE_LOG_CONFIG><TARGETS/></ZENSADEX-ELRABEX_SEE_LOG_CONFIG>"));

                Assert.True(vm.SetData(
                    "<ZENSADEX-ELRABEX_SEE_LOG_CONFIG XSDversion=\"1.00\">" +
                    "<APPLICATION Name=\"LogTest\" Version=\"1.0\" Site=\"A\" />" +
                    "<TARGETS><XMLTARGET Folder=\"" + dir + "\" MinLevel=\"Warn\" XmlSize=\"2\" /></TARGETS>" +
                    "</ZENSADEX-ELRABEX_SEE_LOG_CONFIG>"));
                // The XMLTARGET element becomes an XmlTarget: MinLevel Warn reads as eWarning, and
                // XmlSize selects size-based rotation.
                var target = Assert.IsType<XmlTarget>(vm.CurrentTarget);
                Assert.Equal(dir, target.Directory);
                Assert.Equal(ElogLevel.eWarning, target.Level);
                Assert.Equal(ElogRotation.BySize, vm.SelectedLogFileRotation);
                Assert.True(vm.CheckSettings());

                vm.ApplicationVersion = "2.0";
                target.Level = ElogLevel.eInformation;
                // GetData writes the edits back: the new version and the Info level appear, while
                // Site, which was not edited, is carried through unchanged.
                string xml = vm.GetData();

                XElement app = XElement.Parse(xml).Element("APPLICATION");
                Assert.Equal("2.0", (string)app.Attribute("Version"));
                Assert.Equal("A", (string)app.Attribute("Site"));
                Assert.Equal("Info", (string)XElement.Parse(xml).Element("TARGETS").Element("XMLTARGET").Attribute("MinLevel"));

                // The logger itself accepts the written XML, and Info being enabled shows that the
                // lowered level took effect.
                var logger = SeeLog.SeeLogger.SeeLoggerInitLocalXML(xml);
                Assert.True(logger.IsInitialized);
                Assert.True(logger.IsInfoEnabled);

                // A name that is a single space counts as missing, so CheckSettings returns false.
                vm.ApplicationName = " ";
                Assert.False(vm.CheckSettings());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
