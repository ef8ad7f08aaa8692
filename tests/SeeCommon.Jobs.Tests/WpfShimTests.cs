/*
 * Runs jobs from the shared library whose classes name WPF types: the About dialog composer and
 * builder, format block definitions and name generation, the format editor, tab saving, and
 * protection settings. Each [Fact] only calls a private static job method, so the types those jobs
 * use are resolved only when the method is first compiled at its call, after the constructor has
 * run. The nested DataProvider, Saveable and RefusingProtectionEvents classes play the host's side
 * of each job. Temporary files are deleted in finally blocks, so a failing assertion still removes
 * them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using HostStandIn;
using SeeCommon.ProtectionSettingsCtrl;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// Jobs whose classes name WPF types in fields or signatures: the WPF type shim lets them load
    /// (no WPF code runs). Each test hands the work to a separate method, compiled after Install.
    /// </summary>
    public class WpfShimTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Install runs before every test's job
        /// method is compiled.
        /// </summary>
        public WpfShimTests() { WpfTypeShim.Install(); }

        /// <summary>
        /// Minimal About dialog file: one label with a full Font element. AboutRefused derives its
        /// schema-breaking variant from this text.
        /// </summary>
        private const string AboutXml =
            "<ELVOTOR_DIALOG_ABOUT XSDversion=\"2.00\">" +
            "<VersionLabel X=\"10\" Y=\"20\"><Font Size=\"12\" Style=\"Normal\" Color=\"Black\" Weight=\"Normal\" Family=\"Arial\" /></VersionLabel>" +
            "</ELVOTOR_DIALOG_ABOUT>";

        [Fact]
        public void About_ComposerFromValidatedXml_GivesTheDialogData()
        {
            // GetTempFileName creates an empty file, which WriteAllText then overwrites with the
            // dialog XML.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, AboutXml);
            try { AboutJob(file); } finally { File.Delete(file); }
        }

        private static void AboutJob(string file)
        {
            // The cast requires the factory to return the concrete composer; any other type fails
            // the test with an InvalidCastException.
            var composer = (SeeCommon.AboutDialogEx.Builder.AboutDialogComposer)new SeeCommon.AboutDialogEx.Builder.Factory.AboutDialogComposerFactory().CreateAboutDialogComposer(file);
            var data = composer.SetLanguage(new CultureInfo("fr-FR"))
                .AddLegalRightsFilePath("legal.rtf")
                .AddEndUserLicenseAgreementFilePath("eula.rtf")
                .AddEnclosedLicensesDirectoryPath("licenses")
                .AddProtectionInformation()
                .GenerateData();
            // 1036 is the LCID of fr-FR, so the culture passed to SetLanguage reaches the
            // generated data unchanged.
            Assert.Equal(1036, data.Language.LCID);
            Assert.Equal("legal.rtf", data.LegalRightsFilePath);
            Assert.Equal("eula.rtf", data.EndUserLicenseAgreementFilePath);
            Assert.Equal("licenses", data.EnclosedLicensesDirectoryPath);
            Assert.True(data.IsProtectionInformationAvailable);
            Assert.Empty(data.Elements);

            // The code-only builder, which reads no file, is expected to carry the same two
            // settings into its data.
            var fromCode = new SeeCommon.AboutDialog.Builder.Factory.AboutDialogBuilderFactory().CreateAboutDialogBuilder()
                .AddEndUserLicenseAgreementFilePath("eula.rtf").AddProtectionInformation().GenerateData();
            Assert.Equal("eula.rtf", fromCode.EndUserLicenseAgreementFilePath);
            Assert.True(fromCode.IsProtectionInformationAvailable);
        }

        [Fact]
        public void About_XmlOutsideTheSchema_IsRefused()
        {
            // Assert.Throws matches the exact exception type, so a derived or wrapping exception
            // from the constructor fails this test.
            Assert.Throws<XmlSchemaValidationException>(() => AboutRefused());
        }

        private static void AboutRefused()
        {
            // Size="big" is not a number, so schema validation in the constructor is expected to
            // throw before any data exists.
            new SeeCommon.AboutDialogEx.Builder.AboutDialogComposer(XDocument.Parse(AboutXml.Replace("Size=\"12\"", "Size=\"big\"")));
        }

        // ---- Format definition ----

        private const string Format =
            "<ELVOTOR_FORMAT_BLOCKS XSDversion=\"4.00\">" +
            "<TextBlock Name=\"Prefix\" Code=\"P\"><FreeTextProperty Name=\"Text\" Value=\"W-\" /></TextBlock>" +
            "<CableOrderBlock Name=\"Cable Order\" Code=\"1\" MaxUse=\"INF\"><DigitProperty Value=\"3\" />" +
            "<ZeroFillingProperty Value=\"True\" /><TranslateCounterProperty Value=\"True\" /></CableOrderBlock>" +
            "</ELVOTOR_FORMAT_BLOCKS>";

        /// <summary>The host's data: the prefix text as given, the cable counter from a table.</summary>
        private class DataProvider : SeeCommon.FormatDefinition.IFormatDataProvider
        {
            /// <summary>
            /// Public and mutable, so one generator can be asked again after the counter changes
            /// (Counter 1, then 27).
            /// </summary>
            public int Counter;
            public object GetValue(string blockName, Dictionary<string, object> parameters)
            {
                // Reads the "Free Text" entry directly; a missing key throws KeyNotFoundException.
                // Blocks with other names give null.
                if (blockName == "Prefix") return parameters["Free Text"];
                if (blockName == "Cable Order") return Counter;
                return null;
            }
        }

        [Fact]
        public void Format_RoundTripsAndGeneratesNames()
        {
            FormatJob();
        }

        private static void FormatJob()
        {
            // The second argument is the definition-mode flag; FormatRefused shows that it decides
            // whether duplicate block names are refused.
            var blocks = SeeCommon.FormatDefinition.TXMLBlockReader.ReadBlocksFromFile(Format, true);
            Assert.Equal(new[] { "Prefix", "Cable Order" }, blocks.ConvertAll(b => b.Name));
            // MaxUse="INF" is expected to be read as -1.
            Assert.Equal(-1, blocks[1].MaxUse);
            // The round trip compares writer output with writer output, so the spacing and
            // attribute order of the Format literal do not matter.
            string written = SeeCommon.FormatDefinition.TXMLBlockWriter.WriteFileFromBlocks(blocks).OuterXml;
            var again = SeeCommon.FormatDefinition.TXMLBlockReader.ReadBlocksFromFile(written, true);
            Assert.Equal(written, SeeCommon.FormatDefinition.TXMLBlockWriter.WriteFileFromBlocks(again).OuterXml);

            var provider = new DataProvider { Counter = 1 };
            // The generator is given the rewritten XML, so generation also checks that the written
            // format is complete.
            var generator = new SeeCommon.FormatDefinition.NameGenerator(provider, written);
            string name;
            Assert.True(generator.GenerateName(out name));
            // Prefix text "W-" plus the counter as letters: 1 gives "A". At 27 the letters run
            // past Z to "AA", like spreadsheet column names.
            Assert.Equal("W-A", name);
            provider.Counter = 27;
            Assert.True(generator.GenerateName(out name));
            Assert.Equal("W-AA", name);
        }

        [Fact]
        public void Format_InvalidDefinitions_GiveNoBlocks()
        {
            FormatRefused();
        }

        private static void FormatRefused()
        {
            // outside the schema; a duplicate block name in definition mode
            Assert.Empty(SeeCommon.FormatDefinition.TXMLBlockReader.ReadBlocksFromFile(Format.Replace("TextBlock", "WordBlock"), true));
            // Renames the second block to "Prefix", so two blocks share one name.
            string twice = Format.Replace("Name=\"Cable Order\"", "Name=\"Prefix\"");
            Assert.Empty(SeeCommon.FormatDefinition.TXMLBlockReader.ReadBlocksFromFile(twice, true));
            // Without the definition-mode flag the duplicate is accepted and both blocks are read.
            Assert.Equal(2, SeeCommon.FormatDefinition.TXMLBlockReader.ReadBlocksFromFile(twice, false).Count);
        }

        [Fact]
        public void Format_FiltrationFlagReadsAsWritten()
        {
            FiltrationJob();
        }

        private static void FiltrationJob()
        {
            // Swaps the prefix's only property for a filtration flag, so the TextBlock has exactly
            // one property and Single() cannot throw.
            string xml = Format.Replace("<FreeTextProperty Name=\"Text\" Value=\"W-\" />", "<FiltrationProperty Value=\"True\" />");
            var blocks = SeeCommon.FormatDefinition.TXMLBlockReader.ReadBlocksFromFile(xml, true);
            Assert.True(((SeeCommon.FormatDefinition.BoolProperty)blocks[0].Properties.Single()).Value);
        }

        [Fact]
        public void FormatEditor_ReadsTheDefinitionsAndGivesTheFormatBack()
        {
            FormatEditorJob();
        }

        private static void FormatEditorJob()
        {
            // The editor's window is WPF; the host's start reads the definitions and the format and
            // gives the format back.
            var editor = new SeeCommon.FormatDefinition.FormatDefinitionEditor(Format, Format);
            // The editor is given the same text as definitions and as format; BlockCount is
            // expected to match the two blocks.
            Assert.Equal(2, editor.BlockCount);
            string name;
            Assert.True(new SeeCommon.FormatDefinition.NameGenerator(new DataProvider { Counter = 27 }, editor.Format).GenerateName(out name));
            Assert.Equal("W-AA", name);

            // A format may use a block twice: it is not read as definitions.
            string twice = Format.Replace("Name=\"Cable Order\"", "Name=\"Prefix\"");
            // The duplicate-name format passes through the editor with both elements kept, unlike
            // ReadBlocksFromFile in definition mode.
            Assert.Equal(2, XDocument.Parse(new SeeCommon.FormatDefinition.FormatDefinitionEditor(Format, twice).Format).Root.Elements().Count());
        }

        // ---- Tab control ----

        /// <summary>A tab's content that can or cannot save at the moment.</summary>
        private class Saveable : SeeCommon.TabControl.Tab.ISaveable
        {
            /// <summary>
            /// Savable drives CanSave; Saved records whether Save was ever called.
            /// </summary>
            public bool Savable, Saved;
            /// <summary>
            /// Save always succeeds, so only CanSave decides the outcome.
            /// </summary>
            public bool Save() { Saved = true; return true; }
            public bool CanSave() { return Savable; }
            public void Discard() { }
            public bool IsSaveNotifying { get; set; }
            public void SaveNotify() { }
            public bool RequireSaveToProceed() { return true; }
        }

        [Fact]
        public void Tabs_SaveWhileOneItemCannotSave_KeepsTheChanges()
        {
            TabsSaveJob();
        }

        private static void TabsSaveJob()
        {
            var tabs = new SeeCommon.TabControl.Tab.SeeTabs();
            var ready = new Saveable { Savable = true };
            var notReady = new Saveable { Savable = false };
            tabs.RegisterUnsavedTab(ready);
            tabs.RegisterUnsavedTab(notReady);

            // One registered item cannot save, so nothing is saved: the ready item is not saved
            // either, and the tabs stay unsaved.
            tabs.Save();
            Assert.True(tabs.Unsaved);
            Assert.False(ready.Saved);

            // Once the item can save, the kept changes are saved.
            notReady.Savable = true;
            // With both items able to save, the second Save clears Unsaved and saves both items.
            tabs.Save();
            Assert.False(tabs.Unsaved);
            Assert.True(ready.Saved && notReady.Saved);
        }

        // ---- 010 protection settings ----

        /// <summary>The host's licence handler: a licence-server stand-in that refuses every request.</summary>
        private class RefusingProtectionEvents : IEvents
        {
            /// <summary>
            /// Every request counts here before it throws, so the test can see that the view model
            /// contacted the licence handler.
            /// </summary>
            public int Requests;
            public void GetSoftwareLicenseInfo(bool A_bLocal, out string xml) { Requests++; xml = null; throw new System.InvalidOperationException(RefusingLicenceServer.RefusedText); }
            public void GetSoftwareLicensesList(bool A_bLocal, string p, out string xml) { Requests++; xml = null; throw new System.InvalidOperationException(RefusingLicenceServer.RefusedText); }
            public void TakeSoftwareLicenses(bool A_bLocal, string p) { Requests++; throw new System.InvalidOperationException(RefusingLicenceServer.RefusedText); }
            public void ReleaseSoftwareLicenses(bool A_bLocal, string p) { Requests++; throw new System.InvalidOperationException(RefusingLicenceServer.RefusedText); }
            public void TestConnection() { Requests++; throw new System.InvalidOperationException(RefusingLicenceServer.RefusedText); }
            public void TestPerformance() { Requests++; throw new System.InvalidOperationException(RefusingLicenceServer.RefusedText); }
        }

        [Fact]
        public void Protection_SettingsRoundTripAndCheck()
        {
            ProtectionJob();
        }

        private static void ProtectionJob()
        {
            var events = new RefusingProtectionEvents();
            // The constructor itself asks for licence information; with every request refused, it
            // must still finish.
            var vm = new ProtectionSettingsViewModel("App", events, true, true, false, true, true, false, false);
            Assert.True(events.Requests > 0);
            Assert.Equal("0", vm.xmlSet.softNet.PCLicID); // the refused licence info
            // IsType fails on null as well, so this also checks that a FLEX server is among the
            // available targets.
            var flex = Assert.IsType<FLEXServer>(vm.AvailableTargets.Find(t => t is FLEXServer));
            vm.SelectedItem = flex;
            // CheckSettings refuses a FLEX selection until a server name is set.
            Assert.False(vm.CheckSettings()); // no server named
            flex.ServerName = "licsrv";
            flex.GroupName = "G1";
            Assert.True(vm.CheckSettings());
            // GetData serialises the selected target as attributes, such as FLEX_NETWORK_USE and
            // FLEX_NETWORK_SERVER.
            string xml = vm.GetData();
            Assert.Contains("FLEX_NETWORK_USE=\"YES\"", xml);

            // A fresh view model with the same arguments reads the XML back; the selection and
            // both names must come through.
            var back = new ProtectionSettingsViewModel("App", events, true, true, false, true, true, false, false);
            back.SetData(xml);
            var selected = Assert.IsType<FLEXServer>(back.SelectedItem);
            Assert.Equal("licsrv", selected.ServerName);
            Assert.Equal("G1", selected.GroupName);
            Assert.True(back.CheckSettings());
            Assert.Contains("FLEX_NETWORK_SERVER=\"licsrv\"", back.GetData());
        }
    }
}
