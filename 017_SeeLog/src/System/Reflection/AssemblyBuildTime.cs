/*
 * Assembly-level attribute that stores a build time string given to its constructor and returns it
 * unchanged.
 */
using System;

namespace System.Reflection
{
	[AttributeUsage(AttributeTargets.Assembly)]
	class AssemblyBuildTime : System.Attribute
	{
		private string _bulidTime;

		public AssemblyBuildTime(string BuildTime)
		{
			_bulidTime = BuildTime;
		}

		public string BuildTime { get { return _bulidTime; } }
	}
}
