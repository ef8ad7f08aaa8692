/*
 * Builds `Predicate<PropertyBase>` filters. They compare a property's Name, Id or GroupId with a
 * given string using `==`, test Name against a regular expression, accept every item, or pass the
 * caller's own predicate back unchanged.
 */
using System;
namespace SeePropertyCard.Api
{
	public static class By
	{
		public static Predicate<PropertyBase> Name(string name)
		{
			return item => item.Name == name;
		}
		public static Predicate<PropertyBase> RegexName(string pattern)
		{
			// The pattern is not checked when the predicate is built. The static `Regex.IsMatch`
			// parses it on each call, so an invalid pattern or a null Name throws only when the
			// predicate runs.
			return item => System.Text.RegularExpressions.Regex.IsMatch(item.Name, pattern);
		}
		public static Predicate<PropertyBase> All()
		{
			return item => true;
		}
		public static Predicate<PropertyBase> Id(string id)
		{
			return item => item.Id == id;
		}
		public static Predicate<PropertyBase> GroupId(string groupId)
		{
			return item => item.GroupId == groupId;
		}
		public static Predicate<PropertyBase> IdAndGroupId(string id, string groupId)
		{
			return item => (item.Id == id) && (item.GroupId == groupId);
		}
		public static Predicate<PropertyBase> Custom(Predicate<PropertyBase> predicate)
		{
			return predicate;
		}
	}
}
