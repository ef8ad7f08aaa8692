/*
 * Collects the string identifiers for panel size, placement, temperature, material, busbar and
 * project-attribute properties. Some values are shorter than their constant names; for example,
 * TemperatureMaxInside has the value "MaxInside".
 */
namespace ElvoTor.PanelThermalDissipation.Controls
{
    public static class PropertyID
    {
        public const string Depth = "Depth";
        public const string Height = "Height";
        public const string Width = "Width";
        public const string PartNumber = "PartNumber";
        public const string PlacingTypе = "PlacingTypе";
        public const string TemperatureMaxInside = "MaxInside";
        public const string TemperatureMinInside = "MinInside";
        public const string TemperatureMaxOutside = "MaxOutside";
        public const string TemperatureMinOutside = "MinOutside";
        public const string MaterialProperty = "MaterialProperty";
        public const string Busbar = "Busbar";
        public const string ConcurrencyFactor = "ConcurrencyFactor";

        public const string ProjectAttribute1Name = "ProjectAttribute1Name";
        public const string ProjectAttribute1Value = "ProjectAttribute1Value";
        public const string ProjectAttribute2Name = "ProjectAttribute2Name";
        public const string ProjectAttribute2Value = "ProjectAttribute2Value";
        public const string ProjectAttribute3Name = "ProjectAttribute3Name";
        public const string ProjectAttribute3Value = "ProjectAttribute3Value";

        /// <summary>
        /// Lists the three attribute pairs as name then value. Index 2k holds the name and 2k+1 the
        /// value of attribute k+1, so index 3 is ProjectAttribute2Value. Only the reference is
        /// readonly, and any element can still be replaced.
        /// </summary>
        public static readonly string[] ProjectAttributes = new string[]
        {
            ProjectAttribute1Name,
            ProjectAttribute1Value,
            ProjectAttribute2Name,
            ProjectAttribute2Value,
            ProjectAttribute3Name,
            ProjectAttribute3Value,
        };
    }
}
