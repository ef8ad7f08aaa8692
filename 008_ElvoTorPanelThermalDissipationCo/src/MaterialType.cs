/*
 * Gives the panel material names two ways: as plain string constants and as an enum whose
 * Description attributes hold display text. The two differ for steel: the constant is "Steel" but
 * the enum description is "Painted Steel".
 */
using System.ComponentModel;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    public static class MaterialConstants
    {
        public const string Steel = @"Steel";
        public const string StainlessSteel = @"Stainless Steel";
        public const string Plastic = @"Plastic";
        public const string Aluminium = @"Aluminium";
    }

    public enum MaterialType
    {
        [Description(@"Painted Steel")]
        Steel,

        [Description(@"Plastic")]
        Plastic,

        [Description(@"Stainless Steel")]
        StainlessSteel,

        [Description(@"Aluminium")]
        Aluminium
    }

    /// <summary>
    /// Two cases split at 55 degrees, with 55 itself in the first, plus a separate Default member.
    /// </summary>
    public enum HtmlSchemaByDegrees
    {
        UnderOrEqual55Degrees,

        Over55Degrees,

        Default
    }
}
