/*
 * Assembly-level attribute that stores a build time string from its constructor, unparsed, and
 * returns it read-only through BuildTime.
 */
using System;
using System.Reflection;

namespace System.Reflection
{
    /// <summary>
    /// AllowMultiple false permits only one build time per assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    class AssemblyBuildTime : Attribute
    {
        private string _bulidTime;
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
