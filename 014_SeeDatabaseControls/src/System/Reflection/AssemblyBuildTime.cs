/*
 * Assembly-level attribute that holds a build-time string given at construction and exposes it
 * read-only.
 */
namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class AssemblyBuildTime : Attribute
    {
        string _bulidTime;
        public AssemblyBuildTime(string BuildTime)
        {
            // The string is stored as given, with no parsing or null check.
            _bulidTime = BuildTime;
        }

        public string BuildTime { get { return _bulidTime; } }
    }
}
