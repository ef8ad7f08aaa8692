using System;

namespace SetComponentMarkerModel
{
    internal partial class Module1
    {
        /// <summary>
        /// Nonzero when the two values lie closer together than the tolerance, 0 otherwise.
        /// </summary>
        internal static int IsEqual(double a_dValue1, double a_dValue2, double a_dTolerance)
        {
            return Math.Abs(a_dValue1 - a_dValue2) < a_dTolerance ? 1 : 0;
        }
    }
}
