/*
 * Each test reads Data/project.xml afresh and, where it needs one, an HTML template from
 * Env/en-US. Validate reaches the controls' own XmlValidator through reflection and rethrows what
 * it throws, so the tests see ThermalDissipationXmlValidationException with its lists of errors
 * and warnings. The result page tests parse the file into the typed model, mostly run the
 * calculation first so that output values exist, and check the text HtmlPopulator puts in place of
 * the template tokens. The dialog tests show a real Windows Forms dialog and make their checks
 * from its Shown event while ShowDialog runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Linq;
using ElvoTor.PanelThermalDissipation.Calculation;
using ElvoTor.PanelThermalDissipation.Controls;
using ElvoTor.PanelThermalDissipation.XmlModel;
using Xunit;

namespace ElvoTor.PanelThermalDissipation.Controls.Tests
{
    /// <summary>
    /// The thermal dissipation control's jobs that run under Mono (its property grid is WPF in an
    /// ElementHost and can't): the XSD check of LoadThermalDissipationData, the result page of
    /// HtmlPopulator and the placing picture dialog.
    /// </summary>
    public class ControlsTests
    {
        /// <summary>
        /// Data and Env are looked for beside the test assembly.
        /// </summary>
        static readonly string s_bin = Path.GetDirectoryName(typeof(ControlsTests).Assembly.Location);
        /// <summary>
        /// The assembly holding HtmlPopulator also holds the controls' XmlValidator, looked up by
        /// name below.
        /// </summary>
        static readonly Assembly s_controls = typeof(HtmlPopulator).Assembly;

        /// <summary>
        /// Loaded anew on each call, so edits never carry from one test to another.
        /// </summary>
        static XDocument Project() => XDocument.Load(Path.Combine(s_bin, "Data", "project.xml"));

        /// <summary>XmlValidator.ValidateXml, the check LoadThermalDissipationData runs first.</summary>
        static void Validate(XDocument xml)
        {
            try
            {
                // The full type name picks the controls' own validator, not the CommonTools one;
                // ValidateXml is taken as public and static and given the document.
                s_controls.GetType("ElvoTor.PanelThermalDissipation.Controls.XmlValidator")
                    .GetMethod("ValidateXml", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { xml });
            }
            catch (TargetInvocationException e)
            {
                // The validator's exception is rethrown unwrapped so Assert.Throws can match its
                // type.
                throw e.InnerException;
            }
        }

        static string Template(string name) => File.ReadAllText(Path.Combine(s_bin, "Env", "en-US", name));

        [Fact]
        public void LoadThermalDissipationData_ValidatesAgainstTheProjectSchema()
        {
            XDocument xml = Project();
            Validate(xml);

            // What the save path hands back (calculated, Modified flags) is valid too.
            ELVOTOR_PANEL_THERMAL_DISSIPATION project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(xml.ToString());
            // The first part number is marked as modified and the calculation adds outputs; the
            // re-serialized project has to pass the same schema.
            project.InputData.Equipments.PartNumber[0].Modified = "Yes";
            ThermalDissipationCalculation.Calculate(project);
            Validate(XDocument.Parse(project.ToString()));
        }

        [Fact]
        public void LoadThermalDissipationData_BadFile_ReportsEveryError()
        {
            XDocument xml = Project();
            XElement input = xml.Root.Element("InputData");
            // Four edits: placing "I", a concurrency factor of 120, the Temperature element
            // removed and the XSDversion attribute removed.
            input.Element("Panel").SetAttributeValue("PlacingType", "I");
            input.Element("Equipments").SetAttributeValue("ConcurrencyFactor", "120");
            input.Element("Temperature").Remove();
            xml.Root.Attribute("XSDversion").Remove();

            ThermalDissipationXmlValidationException ex = Assert.Throws<ThermalDissipationXmlValidationException>(() => Validate(xml));
            // Exactly three errors are expected from these edits; if the count differs, the
            // message prints them all, joined with " | ".
            Assert.True(ex.Errors.Count() == 3, string.Join(" | ", ex.Errors));
            Assert.Empty(ex.Warnings);
        }

        [Fact]
        public void HtmlPopulator_Populate_FillsTheResultPage()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture makes numbers print with a point, as in "0.8 m" and "45.84 W";
            // finally restores the thread's culture even when an assertion fails.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                ELVOTOR_PANEL_THERMAL_DISSIPATION project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(Project().ToString());
                ThermalDissipationCalculation.Calculate(project);

                // The third argument is the material text shown on the page; the later test leaves
                // it out.
                string html = HtmlPopulator.Populate(project, Template("HTML results - Under 55.html"), "Steel");

                // No token of a letter followed by letters or digits in braces may remain; "{0}"
                // starts with a digit, so it does not count and survives, as checked below.
                Assert.DoesNotMatch(new Regex(@"\{[A-Za-z][A-Za-z0-9]*\}"), html);
                Assert.Contains("<td>CAB-1</td>", html);
                Assert.Contains("<td>0.8 m</td>", html);
                Assert.Contains("<td>Steel</td>", html);
                Assert.Contains("<td>35 &#176;C</td>", html);    // encoded
                Assert.Contains("<td>36 °C</td>", html);
                Assert.Contains("<td>360 W</td>", html);
                Assert.Contains("<td>Customer</td><td>R&amp;D</td>", html);
                Assert.Contains("<td></td><td></td>", html);     // attributes 2 and 3 not given
                Assert.Contains("{0}W: 45.84 W / {0}m3/h: 111.6 m³/h", html);
                Assert.Contains("Thermal dissipation: no heater resistor required", html);
                Assert.Contains("<td>N/A</td>", html);          // heater power, not required
                Assert.Contains("src=\"PictureA\"", html);       // the placing description
                // The picture is embedded as base64 data, and its first two bytes, FF D8, are the
                // JPEG start-of-image marker.
                string picture = Regex.Match(html, "base64,([^\"]*)\"").Groups[1].Value;
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, Convert.FromBase64String(picture).Take(2));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HtmlPopulator_Populate_MissingSections()
        {
            ELVOTOR_PANEL_THERMAL_DISSIPATION project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(Project().ToString());
            project.InputData.Panel = null;
            project.InputData.Temperature = null;
            // Outputs exist, but the total is zero.
            project.OutputData = new ctOutputData { TotalPowerDissipation = 0 };

            // The Over 55 template, with no material given.
            string html = HtmlPopulator.Populate(project, Template("HTML results - Over 55.html"));

            // Without panel and temperatures their tokens stay; no outputs give N/A.
            Assert.Contains("{PartNumber}", html);
            Assert.Contains("{TypeOfInstallationImage}", html);
            Assert.Contains("{MinimumTemperatureInside}", html);
            Assert.Contains("<td>Total power dissipation</td><td>N/A</td>", html);
            Assert.Contains("<p>N/A</p>", html);
            Assert.Contains("<td>Panel surface</td><td>N/A</td>", html);
        }

        [Fact]
        public void HtmlPopulator_Populate_UnknownPlacingHasNoPicture()
        {
            // The calculation runs with the file's placing; only afterwards is the placing changed
            // to "I", which has no picture.
            ELVOTOR_PANEL_THERMAL_DISSIPATION project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(Project().ToString());
            ThermalDissipationCalculation.Calculate(project);
            project.InputData.Panel.PlacingType = "I";

            // A placing with no picture makes Populate end in NullReferenceException, which this
            // test pins.
            Assert.Throws<NullReferenceException>(() => HtmlPopulator.Populate(project, Template("HTML results - Under 55.html")));
        }

        [Fact]
        public void EnclosurePlacingPictureForm_OpensAndTakesADoubleClickedPicture()
        {
            using (EnclosurePlacingPictureForm form = new EnclosurePlacingPictureForm("C"))
            {
                // Shown fires after ShowDialog has shown the form, so these checks run inside the
                // modal loop; the handler must end the dialog, or ShowDialog would not return.
                form.Shown += (s, e) =>
                {
                    Label letter = (Label)form.Controls["labelPlacingLetter"];
                    Label description = (Label)form.Controls["labelPlacingDescription"];
                    Assert.Equal("(C):", letter.Text);
                    Assert.StartsWith("<center><img width=\"180\" src=\"PictureC\">", description.Text);
                    Assert.NotNull(form.pictureEditM.Image);
                    // OnDoubleClick is protected, so it is invoked by reflection on pictureEditK;
                    // that click picks K and closes the dialog with OK.
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form.pictureEditK, new object[] { EventArgs.Empty });
                };
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal("K", form.GetValue);
            }
        }

        [Fact]
        public void EnclosurePlacingPictureForm_NoPlacing()
        {
            using (EnclosurePlacingPictureForm form = new EnclosurePlacingPictureForm(null))
            {
                // Closing a modal form without a DialogResult set gives Cancel in Windows Forms.
                form.Shown += (s, e) => form.Close();
                Assert.Equal(DialogResult.Cancel, form.ShowDialog());
                // With no placing the letter label shows empty brackets, and no value is taken.
                Assert.Equal("():", form.Controls["labelPlacingLetter"].Text);
                Assert.Null(form.GetValue);
            }
        }
    }
}
