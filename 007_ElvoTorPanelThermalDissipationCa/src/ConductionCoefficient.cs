/*
 * Maps a panel material name to a fixed conduction coefficient. The name is lower-cased before
 * matching, so "Steel" and "STEEL" give the same value.
 */
namespace ElvoTor.PanelThermalDissipation.Calculation
{
    internal static class ConductionCoefficient
    {
        private const double Steel          = 5.5;
        private const double StainlessSteel = 3.7;
        private const double Plastic        = 3.3;
        private const double Aluminium      = 12.0;

        internal static double GetFromMaterial(string material)
        {
            switch (material.ToLower())
            {
                case "steel" : return Steel;
                case "plastic" : return Plastic;
                case "stainless steel" : return StainlessSteel;
                case "aluminium" : return Aluminium;
                // An unrecognised material gives 0, and Calculate treats that as the signal to
                // skip the inside temperatures.
                default : return 0.0;
            }
        }
    }
}
