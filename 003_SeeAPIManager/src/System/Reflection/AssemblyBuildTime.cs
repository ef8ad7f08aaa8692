/*
 * Assembly-level attribute holding a build-time string given at construction and read back through
 * BuildTime; it is visible only inside this assembly.
 */
using System;
using System.Reflection;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class AssemblyBuildTime : Attribute
    {
        private String _bulidTime;

        public AssemblyBuildTime(String BuildTime)
        {
            _bulidTime = BuildTime;
        }

        public String BuildTime
        {
            get { return _bulidTime; }
        }
    }
}
