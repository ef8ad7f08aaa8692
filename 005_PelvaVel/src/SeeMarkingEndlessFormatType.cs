/*
 * Bracketed field tokens, such as [From] and [To], for endless marking format strings.
 */
using System;

namespace PelvaVel
{
    public abstract class SeeMarkingEndlessFormatType
    {
        public const String Number = "[Number]";
        public const String From = "[From]";
        public const String To = "[To]";
        public const String Comment = "[Comment]";
        public const String Signal = "[Signal]";
    }
}
