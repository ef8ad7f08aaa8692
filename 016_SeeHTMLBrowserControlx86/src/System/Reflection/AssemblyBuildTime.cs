/*
 * Assembly-level attribute that stores a build-time string exactly as given and exposes it
 * read-only through BuildTime; the text is not parsed.
 */
using System;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class AssemblyBuildTime : Attribute
    {
        private string _bulidTime;

        public AssemblyBuildTime(string BuildTime)
        {
            _bulidTime = BuildTime;
        }

        public string BuildTime
        {
            get { return _bulidTime; }
        }
    }
}
