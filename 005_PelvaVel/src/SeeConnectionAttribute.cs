/*
 * Prefix "$C" and separator ":" used in connection attribute names.
 */
using System;

namespace PelvaVel
{
    public abstract class SeeConnectionAttribute
    {
        public const String NamePrefix = "$C";
        public const String NameSeparator = ":";
    }
}
