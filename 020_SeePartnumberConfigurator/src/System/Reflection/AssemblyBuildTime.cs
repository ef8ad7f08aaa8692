/*
 * Assembly-level attribute that stores a build time string exactly as given and returns it through
 * BuildTime.
 */
using System;
using System.Reflection;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    class AssemblyBuildTime : Attribute
    {
        private string _bulidTime;//构用时间
        public AssemblyBuildTime(string BuildTime)
        {
            _bulidTime = BuildTime;
        }
        public string BuildTime
        {
            get
            {
                return _bulidTime;
            }
        }
    }
}
