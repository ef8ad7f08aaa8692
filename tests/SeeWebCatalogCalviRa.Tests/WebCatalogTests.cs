/*
 * Drives the static WebCatalog entry points against a catalogue XML file whose path the test
 * writes into the current user's registry. It also uses three configuration files, copied into a
 * per-test config folder that is passed to SetConfigFolder. The outputs are a SpreadsheetML
 * workbook, which Rows reads back into dictionaries keyed by heading ID, and a symbols XML file.
 * The tests cover the sample catalogue end to end, and the return codes for login, an empty
 * catalogue, faulty configuration files and unwritable output. A theory builds one-equipment
 * catalogues to check single cell rules. The registry value and the config folder are shared by
 * the whole process, so the constructor sets both again before each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Win32;
using SeeWebCatalogCalviRa;
using Xunit;

namespace SeeWebCatalogCalviRa.Tests
{
    /// <summary>
    /// The jobs of the web catalogue bridge, through WebCatalog and the web catalogue component's
    /// stand-in answering from a catalogue file named in its registry settings.
    /// </summary>
    public class WebCatalogTests : IDisposable
    {
        /// <summary>
        /// The SpreadsheetML namespace; Row, Cell and Data must be looked up with it, or
        /// Descendants finds nothing.
        /// </summary>
        static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
        /// <summary>
        /// The test assembly's folder, which holds the sample catalogue and the default
        /// configuration files.
        /// </summary>
        static readonly string s_bin = Path.GetDirectoryName(typeof(WebCatalogTests).Assembly.Location);
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "webcatalogtest_" + Guid.NewGuid().ToString("N"));
        readonly string m_config;

        public WebCatalogTests()
        {
            m_config = Path.Combine(m_dir, "config");
            Directory.CreateDirectory(m_config);
            // Fresh copies are made for every test, so ConfigFiles_Faults can delete or overwrite
            // one without affecting later tests.
            foreach (string name in new[] { "MapFields.xml", "ClassDescriptions.xml", "MapContacts.xml" })
                File.Copy(Path.Combine(s_bin, name), Path.Combine(m_config, name));
            NameCatalogue(Path.Combine(s_bin, "SampleCatalogue.xml"));
            WebCatalog.SetConfigFolder(m_config);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Writes the one HKCU value the bridge reads the catalogue path from; each call replaces
        /// the previous path.
        /// </summary>
        static void NameCatalogue(string path)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\SeeWebCatalog"))
                key.SetValue("DatabaseServerURI", path);
        }

        string Out(string name) => Path.Combine(m_dir, name);

        /// <summary>The data rows (after the two heading rows) of a SpreadsheetML file, keyed by the heading IDs.</summary>
        static List<Dictionary<string, string>> Rows(string path)
        {
            // Each row becomes the Data text of its cells in document order; every cell is
            // expected to carry a Data element.
            List<string[]> rows = XDocument.Load(path).Descendants(ss + "Row")
                .Select(r => r.Elements(ss + "Cell").Select(c => c.Element(ss + "Data").Value).ToArray()).ToList();
            // Row 0 holds the IDs used as keys and row 1 the descriptions, so both are skipped.
            // Zip pairs each data cell with its ID and stops at the shorter array, and duplicate
            // IDs in row 0 would make ToDictionary throw.
            return rows.Skip(2).Select(r => rows[0].Zip(r, (id, v) => new { id, v }).ToDictionary(p => p.id, p => p.v)).ToList();
        }

        /// <summary>A catalogue of one equipment with the given fields (name=value, or name:Type=value).</summary>
        string OneEquipment(string className, params string[] fields)
        {
            XElement eqp = new XElement("Equipment", new XAttribute("Class", className));
            foreach (string f in fields)
            {
                // Example: "NBCOND:Int32=4" splits at the first '=' into name NBCOND, Type Int32
                // and text 4. Any later '=' stays in the value, and a field without '=' makes
                // Substring throw.
                int eq = f.IndexOf('=');
                string[] nt = f.Substring(0, eq).Split(':');
                XElement field = new XElement("Field", new XAttribute("Name", nt[0]), f.Substring(eq + 1));
                if (nt.Length > 1) field.Add(new XAttribute("Type", nt[1]));
                eqp.Add(field);
            }
            string path = Out("catalogue.xml");
            // The catalogue carries the demo credentials, so calls made with demo/demo log in to
            // it.
            new XElement("WebCatalogue", new XAttribute("User", "demo"), new XAttribute("Password", "demo"), eqp).Save(path);
            return path;
        }

        [Fact]
        public void GetEquipmentsAndSymbols_WritesSpreadsheetAndSymbols()
        {
            int result = WebCatalog.GetEquipmentsAndSymbols("demo", "demo", 1033, Out("eq.xml"), Out("sym.xml"));

            Assert.Equal(ReturnCode.Success, result);
            List<Dictionary<string, string>> rows = Rows(Out("eq.xml"));
            // Rows keep the catalogue's equipment order, and column 1000 holds each equipment's
            // code.
            Assert.Equal(new[] { "LC1D09", "CY 4x0,75", "PLC-IO3" }, rows.Select(r => r["1000"]));
            Dictionary<string, string> contactor = rows[0];
            Assert.Equal("Contactor 9 A", contactor["1004"]);        // LIBELLE_EN before LIBELLE
            Assert.Equal("Contactor", contactor["1018"]);            // class description
            Assert.Equal("5", contactor["1101"]);                    // NBPOLE + NBPOLEAUX
            Assert.Equal("1,2,3,4,5,6,13,14,21,24,22,", contactor["1120"]); // change-over pins reordered
            // Three POT3 contacts make one POW3 channel, NA is NO, W is the change-over INV.
            Assert.Equal("IEC;0,1,2,3,4,5;12010;POWER_3;0;0;0;0;;;;;;;;;;;;;;", contactor["1200"]);
            // Channels take consecutive columns from 1200 onward, and pins are numbered from 0
            // across them: 0–5, then 6–7, then 8–10.
            Assert.Equal("IEC;6,7;12001;CONTACT_NO;0;0;0;0;;;;;;;;;;;;;;", contactor["1201"]);
            Assert.Equal("IEC;8,9,10;12003;CONTACT_CO;1;0;0;0;;;;;;;;;;;;;;", contactor["1202"]);
            Dictionary<string, string> cable = rows[1];
            // Column 1125 lists the four conductors, while 1126 and 1127 add a fifth entry for the
            // shield, whose section is "-".
            Assert.Equal("1;2;3;4", cable["1125"]);
            Assert.Equal("BK;BN;GY;BU;SH", cable["1126"]);
            Assert.Equal("0.75;0.75;0.75;0.75;-", cable["1127"]);
            // The cable gets no norm or pins in its channel cell, only CABLE_3D in a later field.
            Assert.Equal(";;;;;;;;;;;;;$5011;;;CABLE_3D;;;;;", cable["1200"]);
            Dictionary<string, string> plc = rows[2];
            Assert.Equal("IEC;0,1;12000;PLC_IN;;0;0;0;[#175101]=DI;;;;;;;;;;;;;", plc["1200"]);
            Assert.Equal("IEC;4,5;12000;PLC_OUT;;0;0;0;[#175101]=AO;;;;;;;;;;;;;", plc["1202"]);

            // The combined job writes two symbols, the contact symbol and one named after the
            // equipment code; GetSymbols alone writes only the first.
            XElement[] symbols = XDocument.Load(Out("sym.xml")).Root.Elements("Symbol").ToArray();
            Assert.Equal(new[] { "CONTACT_NO", "LC1D09" }, symbols.Select(s => (string)s.Attribute("Name")));
            Assert.Equal("1", (string)symbols[0].Element("Properties").Attribute("Poles"));
            // The Data text is compared as the literal encoded string, not decoded.
            Assert.Equal("U1lNQk9M", symbols[0].Element("Data").Value);
        }

        [Fact]
        public void GetEquipments_WritesSpreadsheetOnly()
        {
            Assert.Equal(ReturnCode.Success, WebCatalog.GetEquipments("demo", "demo", 1033, Out("eq.xml")));
            Assert.Equal(3, Rows(Out("eq.xml")).Count);
            // Listing the folder shows that only the spreadsheet was written, with no symbols file
            // or other file beside it.
            Assert.Equal(new[] { "eq.xml" }, Directory.GetFiles(m_dir).Select(Path.GetFileName));
        }

        [Fact]
        public void GetSymbols_WritesElectricalSymbols()
        {
            Assert.Equal(ReturnCode.Success, WebCatalog.GetSymbols("demo", "demo", 1033, Out("sym.xml")));
            Assert.Equal(new[] { "CONTACT_NO" }, XDocument.Load(Out("sym.xml")).Root.Elements("Symbol").Select(s => (string)s.Attribute("Name")));
        }

        [Fact]
        public void Login_RefusedOutsideTheCatalogueAccount()
        {
            // The wrong password and then the anonymous fallback are both refused.
            Assert.Equal(ReturnCode.ErrorDownloadFailed, WebCatalog.GetSymbols("demo", "wrong", 1033, Out("sym.xml")));
            // Once the registry names a file that does not exist, even the right credentials end
            // in the download error.
            NameCatalogue(Out("none.xml"));
            Assert.Equal(ReturnCode.ErrorDownloadFailed, WebCatalog.GetEquipments("demo", "demo", 1033, Out("eq.xml")));
            // An empty password is reported as an invalid parameter, not as a failed download.
            Assert.Equal(ReturnCode.InvalidParam, WebCatalog.GetEquipments("demo", "", 1033, Out("eq.xml")));
            // None of the failed calls left an output file behind.
            Assert.False(File.Exists(Out("sym.xml")) || File.Exists(Out("eq.xml")));
        }

        [Fact]
        public void EmptyCatalogue_IsCancel()
        {
            // The right credentials but no Equipment element: both the combined call and the
            // symbols-only call return Cancel rather than an error.
            new XElement("WebCatalogue", new XAttribute("User", "demo"), new XAttribute("Password", "demo")).Save(Out("empty.xml"));
            NameCatalogue(Out("empty.xml"));
            Assert.Equal(ReturnCode.Cancel, WebCatalog.GetEquipmentsAndSymbols("demo", "demo", 1033, Out("eq.xml"), Out("sym.xml")));
            Assert.Equal(ReturnCode.Cancel, WebCatalog.GetSymbols("demo", "demo", 1033, Out("sym.xml")));
        }

        /// <summary>
        /// Each case names a config file, gives null to delete it or XML to replace it, and gives
        /// the expected code. The XML either fails validation, or passes it and fails when read,
        /// through a non-numeric Order, a repeated class name or a non-numeric symbol_ID.
        /// </summary>
        [Theory]
        [InlineData("MapFields.xml", null, ReturnCode.ErrorMapFieldFileNotFound)]
        [InlineData("ClassDescriptions.xml", null, ReturnCode.ErrorClassDescrFileNotFound)]
        [InlineData("MapContacts.xml", null, ReturnCode.ErrorMapContactFileNotFound)]
        [InlineData("MapFields.xml", "<MapFields><field ID='1' Description='a' Order='1'><Unknown/></field></MapFields>", ReturnCode.ErrorValidationMapField)]
        [InlineData("ClassDescriptions.xml", "<ClassDescriptions><row><class_name>A</class_name></row></ClassDescriptions>", ReturnCode.ErrorValidationClassDescr)]
        [InlineData("MapContacts.xml", "<MapContacts><row><contact_type>NO</contact_type><symbol_name>S</symbol_name><symbol_mirror>0</symbol_mirror><symbol_ID>1</symbol_ID></row></MapContacts>", ReturnCode.ErrorValidationMapContact)]
        [InlineData("MapFields.xml", "<MapFields><field ID='1' Description='a' Order='first'/></MapFields>", ReturnCode.ErrorReadMapField)]
        [InlineData("ClassDescriptions.xml", "<ClassDescriptions><row><class_name>A</class_name><class_description>a</class_description></row><row><class_name>A</class_name><class_description>b</class_description></row></ClassDescriptions>", ReturnCode.ErrorReadClassDescr)]
        [InlineData("MapContacts.xml", "<MapContacts Norm='IEC'><row><contact_type>NO</contact_type><symbol_name>S</symbol_name><symbol_mirror>0</symbol_mirror><symbol_ID>x</symbol_ID></row></MapContacts>", ReturnCode.ErrorReadMapContact)]
        public void ConfigFiles_Faults(string file, string content, int expected)
        {
            string path = Path.Combine(m_config, file);
            if (content == null)
                File.Delete(path);
            else
                File.WriteAllText(path, content);

            // GetEquipments needs all three files, so each fault stops it before any spreadsheet
            // exists.
            Assert.Equal(expected, WebCatalog.GetEquipments("demo", "demo", 1033, Out("eq.xml")));
            Assert.False(File.Exists(Out("eq.xml")));
        }

        [Fact]
        public void SpreadsheetXML_Create_Faults()
        {
            // Not writable.
            Assert.Equal(ReturnCode.ErrorCreationEquipmentXml, WebCatalog.GetEquipments("demo", "demo", 1033, Path.Combine(m_dir, "missing", "eq.xml")));
            // A Channel column whose ID is not a number fails while the headings are written.
            File.WriteAllText(Path.Combine(m_config, "MapFields.xml"), "<MapFields><field ID='1000' Order='1' Description='Code'><WebField>CODE</WebField></field><field ID='ch' Order='2' Description='Channel'><Channel/></field></MapFields>");
            // This fault and the unwritable path above both end under the same creation error
            // code.
            Assert.Equal(ReturnCode.ErrorCreationEquipmentXml, WebCatalog.GetEquipments("demo", "demo", 1033, Out("eq.xml")));
        }

        /// <summary>
        /// Each case gives the equipment class, '|'-separated fields in OneEquipment's
        /// name[:Type]=value form, the heading ID of the column to check, and the expected text.
        /// </summary>
        [Theory]
        // Notations: the count must match NBCOND, items must not be empty; shields come from the composition.
        [InlineData("CABLE", "NBCOND:Int32=4|REPERAGE=BK-BN-GY", "1126", "")]
        [InlineData("CABLE", "NBCOND:Int32=4|REPERAGE=BK--GY-BU", "1126", "")]
        [InlineData("CABLE", "NBCOND:Int32=4|REPERAGE=1-2-3-4|COMPOSITION=2x(2x0,5)C", "1126", "1;2;SH;3;4;SH")]
        [InlineData("CABLE", "NBCOND:Int32=4|REPERAGE=1-2-3-4|COMPOSITION=4x0,5+?", "1126", "1;2;3;4")]
        [InlineData("CABLE", "NBCOND:Int32=4|REPERAGE=1-2-3-4|COMPOSITION=(2x0,5+SH", "1126", "1;2;3;4")]
        [InlineData("CABLE", "NBCOND:Int32=4|REPERAGE=1-2-3-4|COMPOSITION=2x0,5+SH", "1126", "1;2;3;4")]
        [InlineData("CABLE", "NBCOND=4|REPERAGE=1-2-3-4", "1126", "")]
        // Sections: a list that does not split into NBCOND parts falls back to the single section.
        [InlineData("CABLE", "NBCOND:Int32=3|SECTIONS=1,5-1,5|SECTION=2,5|COMPOSITION=3G2,5", "1127", "2.5;2.5;2.5")]
        [InlineData("CABLE", "NBCOND:Int32=2|SECTIONS=1,5-0,5|SECTION=2,5|COMPOSITION=2x1,5+C", "1127", "1.5;0.5;-")]
        // Channels: an unknown contact type ends the contacts; SEE_EL_PROCESS 1 drops them but keeps the 3D view;
        // specific lists of unequal length are dropped, the contacts still count.
        [InlineData("RELAIS", "C1TYPE=XX|C1BORNE=1-2|C2TYPE=S|C2BORNE=3-4", "1200", "")]
        [InlineData("RELAIS", "C1TYPE=ZR|C1BORNE=1-2", "1200", "IEC;0,1;12002;CONTACT_NC;0;0;0;0;;;;;;;;;;;;;;")]
        // An incomplete last group (one of three POW3 contacts) is dropped, the complete channels stay.
        [InlineData("RELAIS", "C1TYPE=ZR|C1BORNE=1-2|C2TYPE=POT3|C2BORNE=3-4", "1200", "IEC;0,1;12002;CONTACT_NC;0;0;0;0;;;;;;;;;;;;;;")]
        [InlineData("RELAIS", "SEE_EL_PROCESS:Int32=1|C1TYPE=NO|C1BORNE=1-2|3D_VIEW=R3D", "1200", ";;;;;;;;;;;;;$5011;;;R3D;;;;;")]
        [InlineData("RELAIS", "SEE_EL_SYMBOL=A;B|SEE_EL_PIN_LIST=1;2|SEE_EL_ID=7|C1TYPE=NA|C1BORNE=1-2", "1200", "IEC;0,1;12001;CONTACT_NO;0;0;0;0;;;;;;;;;;;;;;")]
        public void EquipmentCells_Rules(string className, string fields, string column, string expected)
        {
            // Each case replaces the registry value with its own one-equipment catalogue.
            NameCatalogue(OneEquipment(className, fields.Split('|')));

            Assert.Equal(ReturnCode.Success, WebCatalog.GetEquipments("demo", "demo", 1033, Out("eq.xml")));
            // Row 0 is the single equipment. An expected empty string means the cell is present
            // but empty, since a missing key would throw.
            Assert.Equal(expected, Rows(Out("eq.xml"))[0][column]);
        }
    }
}
