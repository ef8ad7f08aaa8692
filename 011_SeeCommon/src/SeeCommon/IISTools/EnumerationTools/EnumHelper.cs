/*
 * Builds value/description lists for binding enums to selectors, with descriptions from
 * LocalizedDescription.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SeeCommon.IISTools.EnumerationTools;
using System.ServiceModel;

namespace SeeCommon.IISTools.EnumerationTools
{
	public static class EnumHelper
	{
		/// <summary>
		/// Offers only the Windows and UserName members of MessageCredentialType, not every member
		/// of the enum.
		/// </summary>
		public static IEnumerable<ValueDescription> AuthenticationMethods()
		{
			return new List<ValueDescription> { 
				new ValueDescription() { Value = MessageCredentialType.Windows, Description = MessageCredentialType.Windows.LocalizedDescription() },
				new ValueDescription() { Value = MessageCredentialType.UserName, Description = MessageCredentialType.UserName.LocalizedDescription() }
			}.AsEnumerable();
		}

		public static IEnumerable<ValueDescription> GetAllValuesAndDescriptions<TEnum>()
		{
			// The generic parameter has no enum constraint, so non-enum types are rejected at run
			// time. The check runs at call time because the method is not an iterator.
			if (!typeof(TEnum).IsEnum)
				throw new ArgumentException("TEnum must be an Enumeration type");

			// Select is deferred, so each enumeration creates new items and re-reads the
			// resources.
			return Enum.GetValues(typeof(TEnum)).Cast<Enum>().Select(e => new ValueDescription() { Value = e, Description = e.LocalizedDescription() });
		}
	}
}
