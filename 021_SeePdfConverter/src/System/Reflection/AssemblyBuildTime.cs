/*
 * Assembly attribute that keeps one build-time string passed to its constructor and returns it
 * read-only; at most one per assembly.
 */
using System;


namespace System.Reflection
{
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
            get { return _bulidTime; }
        }
    }
}
