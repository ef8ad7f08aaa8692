/*
 * Turns an enum value into display text from the project resources, using the key
 * "TypeName_Value", e.g. "MessageCredentialType_Windows". The value's own name is the fallback.
 */
using System;

using SeeCommon.Properties;

namespace SeeCommon.IISTools.EnumerationTools
{
	public static class EnumExtensions
	{
		public static string LocalizedDescription(this Enum value)
		{
			string resourceKey = string.Format("{0}_{1}", value.GetType().Name, value);
			string locResult = Resources.ResourceManager.GetString(resourceKey);
			// GetString returns null when no resource has this key, so the value's name is shown
			// instead.
			if (locResult == null)
				return value.ToString();
			return locResult;
		}
	}
}
