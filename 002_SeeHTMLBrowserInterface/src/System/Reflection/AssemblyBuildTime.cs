/*
 * Assembly-only attribute that keeps a build-time string given at construction and exposes it
 * read-only, stored exactly as passed without parsing.
 */
using System;

using System;
using System.Reflection;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    class AssemblyBuildTime : Attribute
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
