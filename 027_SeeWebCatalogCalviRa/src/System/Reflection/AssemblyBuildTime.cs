/*
 * Assembly-level attribute that stores the build-time string given to its constructor and returns
 * it unchanged through BuildTime.
 */
using System;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    class AssemblyBuildTime : Attribute
    {
        string _bulidTime;
        public AssemblyBuildTime(string BuildTime) => _bulidTime = BuildTime;

        public string BuildTime => _bulidTime;
    }
}
