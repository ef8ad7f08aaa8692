/*
 * Declares an assembly-level attribute that keeps the build-time string passed to its constructor
 * and returns it unchanged through a read-only property.
 */
using System;
using System.Reflection;

# region AssemblyBuildTime

namespace System.Reflection
{
    /// <summary>
    /// Attribute for set build time
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    class AssemblyBuildTime : System.Attribute
    {
        /// <summary>
        /// Assigned only in the constructor, so the value never changes after the attribute is
        /// created.
        /// </summary>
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
#endregion
