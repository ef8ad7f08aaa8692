/*
 * Fills an HTML report template with a thermal-dissipation project's input and output values by
 * replacing brace-delimited tokens in one StringBuilder. Populate runs a fixed sequence of section
 * helpers over that builder, each swapping its own tokens for text with a unit suffix appended, or
 * "N/A" where a result is missing, zero or not required. The panel and temperature sections run
 * only when those input objects are non-null, and leave their tokens in the output otherwise. User
 * attributes are substituted last, and each name in PropertyID.ProjectAttributes that the project
 * lacks is replaced with an empty string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ElvoTor.CommonTools.Extensions;
using ElvoTor.PanelThermalDissipation.Controls.Properties;
using ElvoTor.PanelThermalDissipation.XmlModel;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    /// <summary>
    /// Token strings must match the template text exactly, because StringBuilder.Replace compares
    /// case-sensitively.
    /// </summary>
    internal class HtmlConstants
    {
        //General
        internal const string NA = "N/A";
        /// <summary>
        /// Suffixes start with a space so concatenation reads naturally, e.g. 120 plus this
        /// constant gives "120 m³/h".
        /// </summary>
        internal const string CUBIC_METER_PER_HOUR = " m³/h";
        internal const string SQUARE_METER = " m²";
        internal const string WATT = " W";
        internal const string CELSIUS = " °C";
        internal const string METER = " m";

        //Panel parameters
        internal const string PART_NUMBER = "{PartNumber}";
        internal const string WIDTH = "{Width}";
        internal const string HEIGHT = "{Height}";
        internal const string DEPTH = "{Depth}";
        internal const string MATERIAL = "{Material}";
        internal const string TYPE_OF_INSTALLATION = "{TypeOfInstallation}";
        internal const string PLACING_IMAGE = "{TypeOfInstallationImage}";
        internal const string IMAGE_DESCRIPTION = "{TypeOfInstallationDescription}";
        internal const string MINIMUM_TEMPERATURE_INSIDE = "{MinimumTemperatureInside}";
        internal const string MAXIMUM_TEMPERATURE_INSIDE = "{MaximumTemperatureInside}";
        internal const string MINIMUM_TEMPERATURE_OUTSIDE = "{MinimumTemperatureOutside}";
        internal const string MAXIMUM_TEMPERATURE_OUTSIDE = "{MaximumTemperatureOutside}";

        //Air conditioner
        internal const string COOLING_SOLUTION = "{CoolingSolution}";
        internal const string AIRCONDITIONER_POWER = "{AirConditionerPower}";
        internal const string FAN_AIRFLOW = "{FanAirflow}";

        //Heater resistor
        internal const string HEATER_RESISTOR = "{HeaterResistor}";
        internal const string HEATER_RESISTOR_POWER = "{HeaterResistorPower}";

        //Heat dissipation
        internal const string PANEL_SURFACE = "{PanelSurface}";
        internal const string TOTAL_POWER_DISSIPATION = "{TotalPowerDissipation}";
        internal const string TEMPERATURE_MIN_INSIDE = "{TemperatureMinInside}";
        internal const string TEMPERATURE_MAX_INSIDE = "{TemperatureMaxInside}";
    }

    public static class HtmlPopulator
    {
        /// <summary>
        /// The sections run before the user attributes, so a user attribute named like a built-in
        /// token (e.g. "PartNumber") has no effect once that section has already replaced the
        /// token. With the default empty installationTypeMaterial, the material token is removed.
        /// </summary>
        public static string Populate(ELVOTOR_PANEL_THERMAL_DISSIPATION project, string html, string installationTypeMaterial = "")
        {
            // Working on one builder lets each Replace edit the text in place and replace every
            // occurrence of a token, not just the first.
            var populatedHtml = new StringBuilder(html);
            PanelParameters(project, populatedHtml, installationTypeMaterial);
            AirConditioner(project, populatedHtml);
            HeaterResistor(project, populatedHtml);
            PanelSurface(project, populatedHtml);
            TotalPowerDissipation(project, populatedHtml);
            TemperatureMinMax(project, populatedHtml);
            BuildUserAttributes(project.InputData.UserAttribute, populatedHtml);

            return populatedHtml.ToString();
        }

        private static void PanelParameters(ELVOTOR_PANEL_THERMAL_DISSIPATION project,
            StringBuilder populatedHtml, string installationTypeMaterial)
        {
            // When the panel is null, its size, material, installation type, image and description
            // tokens all stay in the output unreplaced.
            ctPanel panel = project.InputData.Panel;
            if (panel != null)
            {
                string partNumber = WebUtility.HtmlEncode(panel.PartNumber);
                // The unit is appended before encoding, so the whole string, e.g. "0.8 m", is
                // HTML-encoded together.
                string width = WebUtility.HtmlEncode(panel.Width + HtmlConstants.METER);
                string height = WebUtility.HtmlEncode(panel.Height + HtmlConstants.METER);
                string depth = WebUtility.HtmlEncode(panel.Depth + HtmlConstants.METER);
                // Unlike the other panel values, material is inserted without HTML encoding.
                string material = installationTypeMaterial;
                // PlacingType serves as the displayed text and also as the resource key for the
                // picture and description.
                string installationType = panel.PlacingType;

                populatedHtml.Replace(HtmlConstants.PART_NUMBER, partNumber);
                populatedHtml.Replace(HtmlConstants.WIDTH, width);
                populatedHtml.Replace(HtmlConstants.HEIGHT, height);
                populatedHtml.Replace(HtmlConstants.DEPTH, depth);
                populatedHtml.Replace(HtmlConstants.MATERIAL, material);
                populatedHtml.Replace(HtmlConstants.TYPE_OF_INSTALLATION, WebUtility.HtmlEncode(installationType));

                SetInstallationTypePictureAndDescription(installationType, populatedHtml);
            }

            // Temperatures are filled independently of the panel, so either section can run
            // without the other.
            ctTemperature temperature = project.InputData.Temperature;
            if (temperature != null)
            {
                string minTempInside = WebUtility.HtmlEncode(temperature.MinInside + HtmlConstants.CELSIUS);
                string maxTempInside = WebUtility.HtmlEncode(temperature.MaxInside + HtmlConstants.CELSIUS);
                string minTempOutside = WebUtility.HtmlEncode(temperature.MinOutside + HtmlConstants.CELSIUS);
                string maxTempOutside = WebUtility.HtmlEncode(temperature.MaxOutside + HtmlConstants.CELSIUS);

                populatedHtml.Replace(HtmlConstants.MINIMUM_TEMPERATURE_INSIDE, minTempInside);
                populatedHtml.Replace(HtmlConstants.MAXIMUM_TEMPERATURE_INSIDE, maxTempInside);
                populatedHtml.Replace(HtmlConstants.MINIMUM_TEMPERATURE_OUTSIDE, minTempOutside);
                populatedHtml.Replace(HtmlConstants.MAXIMUM_TEMPERATURE_OUTSIDE, maxTempOutside);
            }
        }

        private static void SetInstallationTypePictureAndDescription(string installationType, StringBuilder populatedHtml)
        {
            // The installation picture is stored as a Bitmap resource under the exact
            // installationType name, then re-encoded as JPEG and Base64 so the template can carry
            // it inline. Only the Base64 text is inserted, so any surrounding image markup must
            // already be in the template.
            string pictureBase64;
            using (var ms = new MemoryStream())
            {
                (Resources.ResourceManager.GetObject(installationType) as Bitmap)
                    .Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                var bytes = ms.ToArray();
                pictureBase64 = Convert.ToBase64String(bytes);
            }

            populatedHtml.Replace(HtmlConstants.PLACING_IMAGE, pictureBase64);
            // The description uses the same installation type, so the picture and its caption
            // always come from one key.
            SetInstallationTypeDescription(installationType, populatedHtml);
        }

        private static void SetInstallationTypeDescription(string installationType, StringBuilder populatedHtml)
        {
            // The key is built from the upper-cased type, e.g. "wall" becomes "PictureWALLText".
            string descriptionResourceId = $"Picture{installationType.ToUpperInvariant()}Text";
            // ResourceManager.GetString returns null for an unknown key, and StringBuilder.Replace
            // with a null value removes the token.
            string description = Resources.ResourceManager.GetString(descriptionResourceId);

            populatedHtml.Replace(HtmlConstants.IMAGE_DESCRIPTION, description);
        }

        private static void AirConditioner(ELVOTOR_PANEL_THERMAL_DISSIPATION project, StringBuilder populatedHtml)
        {
            string message = string.Empty;

            // The flag is tri-state: null means the answer is unknown, and the message becomes
            // "N/A".
            bool? coolingSolutionRequired = project.OutputData.CoolingSolutionRequired.YesNoToBoolNullable();

            // Power is shown only when cooling is required and positive. For example, required
            // with power 0 gives "N/A", so the message reads "...: N/A / ...".
            string airConditionerPower = (coolingSolutionRequired == true && project.OutputData.AirConditionerPower > 0 ?
                    project.OutputData.AirConditionerPower + HtmlConstants.WATT : HtmlConstants.NA);
            string fanAirflow = (coolingSolutionRequired == true && project.OutputData.FanAirflow > 0 ?
                    project.OutputData.FanAirflow + HtmlConstants.CUBIC_METER_PER_HOUR : HtmlConstants.NA);

            // This selects one of three messages: N/A when unknown, a min power and airflow
            // summary when required, and a fixed no-cooling text otherwise.
            if (!coolingSolutionRequired.HasValue)
                message = HtmlConstants.NA;
            else if (coolingSolutionRequired.Value)
                message = string.Format("{0}: {1} / {2}: {3}", ResourcesXml.NecessaryMinPower, airConditionerPower,
                    ResourcesXml.NecessaryMinAirflow, fanAirflow);
            else
                message = ResourcesXml.NoCoolingSolutionMessage;

            // The combined message and the separate power and airflow tokens are all filled, so a
            // template may use either form.
            populatedHtml.Replace(HtmlConstants.COOLING_SOLUTION, message);
            populatedHtml.Replace(HtmlConstants.AIRCONDITIONER_POWER, airConditionerPower);
            populatedHtml.Replace(HtmlConstants.FAN_AIRFLOW, fanAirflow);
        }

        private static void HeaterResistor(ELVOTOR_PANEL_THERMAL_DISSIPATION project, StringBuilder populatedHtml)
        {
            string message = string.Empty;

            bool? heaterRequired = project.OutputData.HeaterResistorRequired.YesNoToBoolNullable();
            
            // This follows the same rule as the air conditioner: the wattage appears only when a
            // heater is required and the power is above zero.
            string heaterPower = (heaterRequired == true && project.OutputData.HeaterResistorPower > 0 ?
                    project.OutputData.HeaterResistorPower + HtmlConstants.WATT : HtmlConstants.NA);

            if (!heaterRequired.HasValue)
                message = HtmlConstants.NA;
            else if (heaterRequired.Value)
                message = string.Format("{0}: {1}", ResourcesXml.NecessaryMinPower, heaterPower);
            else
                message = ResourcesXml.NoHeaterResistorMessage;

            populatedHtml.Replace(HtmlConstants.HEATER_RESISTOR, message);
            populatedHtml.Replace(HtmlConstants.HEATER_RESISTOR_POWER, heaterPower);
        }

        private static void PanelSurface(ELVOTOR_PANEL_THERMAL_DISSIPATION project, StringBuilder populatedHtml)
        {
            // Only a missing surface becomes "N/A". A value of 3.2 gives "3.2 m²", and 0 is
            // printed as "0 m²".
            string panelSurface = (project.OutputData.PanelSurface.HasValue ?
                project.OutputData.PanelSurface + HtmlConstants.SQUARE_METER : HtmlConstants.NA);

            populatedHtml.Replace(HtmlConstants.PANEL_SURFACE, panelSurface);
        }

        private static void TotalPowerDissipation(ELVOTOR_PANEL_THERMAL_DISSIPATION project, StringBuilder populatedHtml)
        {
            // Only exactly zero maps to "N/A". Any other value, negative included, is printed with
            // " W".
            string totalPowerDissipation = (project.OutputData.TotalPowerDissipation != 0 ?
                project.OutputData.TotalPowerDissipation + HtmlConstants.WATT : HtmlConstants.NA);

            populatedHtml.Replace(HtmlConstants.TOTAL_POWER_DISSIPATION, totalPowerDissipation);
        }

        private static void TemperatureMinMax(ELVOTOR_PANEL_THERMAL_DISSIPATION project, StringBuilder populatedHtml)
        {
            // Each bound is checked separately, so one can show a temperature while the other
            // shows "N/A".
            string temperatureMinInside = (project.OutputData.TemperatureMinInside.HasValue ?
                project.OutputData.TemperatureMinInside + HtmlConstants.CELSIUS : HtmlConstants.NA);
            string temperatureMaxInside = (project.OutputData.TemperatureMaxInside.HasValue ?
                project.OutputData.TemperatureMaxInside + HtmlConstants.CELSIUS : HtmlConstants.NA);

            populatedHtml.Replace(HtmlConstants.TEMPERATURE_MIN_INSIDE, temperatureMinInside);
            populatedHtml.Replace(HtmlConstants.TEMPERATURE_MAX_INSIDE, temperatureMaxInside);
        }

        private static void BuildUserAttributes(IEnumerable<ctUserAttribute> userAttributes, StringBuilder populatedHtml)
        {
            // Missing names are computed against the supplied list, so the loop covers both real
            // and filler attributes.
            var missingAttributes = GetMissingProjectAttribuites(userAttributes);
            foreach (var attr in userAttributes.Concat(missingAttributes))
            {
                // The token is the attribute name in braces, e.g. "Customer" becomes "{Customer}".
                string placeholder = "{" + attr.AttributeName + "}";
                // Values are HTML-encoded. The empty filler values simply remove their tokens.
                populatedHtml.Replace(placeholder, WebUtility.HtmlEncode(attr.AttributeValue));
            }
        }

        private static IEnumerable<ctUserAttribute> GetMissingProjectAttribuites(IEnumerable<ctUserAttribute> userAttributes)
        {
            // Project attribute names are matched by ordinal, case-sensitive equality. For each
            // project attribute with no match, a placeholder with an empty value is produced
            // lazily during enumeration.
            return PropertyID.ProjectAttributes.Where(pa => !userAttributes.Any(ua => ua.AttributeName == pa))
                .Select(pa => new ctUserAttribute {AttributeName = pa, AttributeValue = string.Empty});
        }
    }
}
