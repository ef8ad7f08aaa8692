/*
 * Assembly-level attribute that stores a build-time string exactly as given and exposes it
 * read-only.
 */
using System;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class AssemblyBuildTime : Attribute
    {
        string _bulidTime;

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
