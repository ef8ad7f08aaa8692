namespace PelvaVel
{
    /// <summary>
    /// Definitions shared by the geometry code.
    /// </summary>
    public class SeeGlobalDefinitions
    {
        /// <summary>
        /// Default tolerance for comparing coordinates, the same as SeeCoreMathUtility.EqualsRound's
        /// default rounding.
        /// </summary>
        public const double ERROR_VALUE = 0.000001;
    }
}
