/*
 * String names of plane types, most prefixed with "$" and two with "+".
 */
using System;

namespace PelvaVel
{
    public abstract class SeePlaneType
    {
        public const String Rail = "$Rail";
        public const String Mounting = "$Mounting";
        public const String AuxFemale = "$AuxFemale";
        public const String AuxMale = "$AuxMale";
        public const String AuxNeutral = "$AuxNeutral";
        public const String BusMountP = "+BusMountP";
        public const String BusMountL = "+BusMountL";

        /// <summary>
        /// Appends "#1": "$Rail" becomes "$Rail#1", and null gives "#1".
        /// </summary>
        public static String InitialValue(String value)
        {
            return value + "#1";
        }
    }
}
