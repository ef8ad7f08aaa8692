using System;

namespace PelvaVel
{
    /// <summary>
    /// Core math utility provides extra math funtions.
    /// </summary>
    public class SeeCoreMathUtility
    {
        /// <summary>
        /// Determines whether the values are the same round.
        /// </summary>
        /// <param name="d1">The d1.</param>
        /// <param name="d2">The d2.</param>
        /// <param name="rounding">The rounding.</param>
        /// <returns>true if values are round to same values; otherwise, false.</returns>
        public static bool EqualsRound(double d1, double d2, double rounding = 0.000001)
        {
            // The comparison is strict, so a difference exactly equal to rounding counts as
            // unequal. With the default, 1.0 and 1.0000005 are equal.
            return Math.Abs(d2 - d1) < rounding;
        }

        /// <summary>
        /// Determines whether the specified d1 [equals round].
        /// </summary>
        /// <param name="d1">The d1.</param>
        /// <param name="d2">The d2.</param>
        /// <param name="rounding">The rounding.</param>
        /// <returns>true if values are round to same values; otherwise, false.</returns>
        public static bool EqualsRound(float d1, float d2, float rounding = 0.000001f)
        {
            // Same rule as the double overload, applied to float values.
            return Math.Abs(d2 - d1) < rounding;
        }

        /// <summary>
        /// Compares the round. 0 if they are the same;
        /// 1 if d1 is larger then d2; otherwise, -1.
        /// </summary>
        /// <param name="d1">The d1.</param>
        /// <param name="d2">The d2.</param>
        /// <param name="rounding">The rounding.</param>
        /// <returns>Integer.</returns>
        public static int CompareRound(double d1, double d2, double rounding = 0.000001)
        {
            // Values within the tolerance return 0 before ordering, so 1.0 against 1.0000005 gives
            // 0, not -1.
            if (EqualsRound(d1, d2, rounding) == true)
            {
                return 0;
            }

            if (d1 > d2)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Rounds a double value to an ints.
        /// </summary>
        /// <param name="dblValue">The big value.</param>
        /// <returns>The rounded value.</returns>
        public static int Round(double dblValue)
        {
            // Adds 0.5 and casts, which truncates toward zero: 2.5 gives 3, 2.4 gives 2 and -2.7
            // gives -2.
            return (int)(dblValue + 0.5);
        }
    }
}
