/*
 * Generic counterpart of the non-generic `By`. It gives the same Name, regex, Id, GroupId, all and
 * custom filters as `Predicate<T>` for any `PropertyBase` subtype, so they fit methods that expect
 * a predicate of that subtype.
 */
using System;
namespace SeePropertyCard.Api
{
	public static class By<T> where T : PropertyBase
	{
		public static Predicate<T> Name(string name)
		{
			return item => item.Name == name;
		}
		public static Predicate<T> RegexName(string pattern)
		{
			return item => System.Text.RegularExpressions.Regex.IsMatch(item.Name, pattern);
		}
		public static Predicate<T> All()
		{
			return item => true;
		}
		public static Predicate<T> Id(string id)
		{
			return item => item.Id == id;
		}
		public static Predicate<T> GroupId(string groupId)
		{
			return item => item.GroupId == groupId;
		}
		public static Predicate<T> IdAndGroupId(string id, string groupId)
		{
			// Because `&&` short-circuits, GroupId is read only for items whose Id already
			// matched.
			return item => (item.Id == id) && (item.GroupId == groupId);
		}
		public static Predicate<T> Custom(Predicate<T> predicate)
		{
			return predicate;
		}
	}
}
