/*
 * Helpers over property layout wrappers. Sibling, parent and ordering checks pass through to each
 * wrapper's AsProperty. IsFirst and IsLast yield one flag per item. MoveUp and MoveDown shift
 * items one place within an ObservableCollection. ApplyOrderFrom sorts items by their position in
 * a list, so multi-item moves run in an order that keeps the group together.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Extensions;
namespace SeePropertyCard.PropertyGrid.Models.Extensions {
	public static class PropertyLayoutWrapperExtensions {
		public static bool AreSiblings(this IEnumerable<PropertyLayoutWrapper> @this) {
			return @this.Select(x => x.AsProperty).AreSiblings();
		}
		public static bool AreSiblings(this IEnumerable<PropertyLayoutWrapper> @this, IEnumerable<PropertyLayoutWrapper> siblings) {
			return @this.Concat(siblings).AreSiblings();
		}
		public static bool AreSiblings(this IEnumerable<PropertyLayoutWrapper> @this, PropertyLayoutWrapper sibling) {
			return @this.AreSiblings(Enumerable.Repeat(sibling, 1));
		}

		public static bool AreChildrenOf(this IEnumerable<PropertyLayoutWrapper> @this, PropertyLayoutWrapper parent) {
			return @this.Select(x => x.AsProperty).AreChildrenOf(parent.AsProperty);
		}

		public static IEnumerable<PropertyBase> SelectProperties(this IEnumerable<PropertyLayoutWrapper> @this) {
			return @this.Select(x => x.AsProperty);
		}

		public static IEnumerable<bool> UserCustomizationOrder(this IEnumerable<PropertyLayoutWrapper> @this) {
			return @this.Select(x => x.AsProperty.UserCustomizationOrder);
		}

		/// <summary>
		/// Evaluated lazily, it yields one result per item and returns false for every item when
		/// the collection is empty.
		/// </summary>
		public static IEnumerable<bool> IsFirst(this IEnumerable<PropertyLayoutWrapper> @this, ObservableCollection<PropertyLayoutWrapper> collection) {
			foreach (var item in @this) {
				if (collection.Count > 0) {
					yield return (collection[0] == item);
				} else {
					yield return (false);
				}
			}
		}

		public static IEnumerable<bool> IsLast(this IEnumerable<PropertyLayoutWrapper> @this, ObservableCollection<PropertyLayoutWrapper> collection) {
			foreach (var item in @this) {
				if (collection.Count > 0) {
					yield return (collection[collection.Count - 1] == item);
				} else {
					yield return (false);
				}
			}
		}

		/// <summary>
		/// The target index passes through GetValidIndex, and nothing moves when it equals the
		/// current index. Items not found in the collection are ignored.
		/// </summary>
		public static void MoveUp(this ObservableCollection<PropertyLayoutWrapper> @this, PropertyLayoutWrapper item) {
			int index = @this.IndexOf(item);
			if (index != -1) {
				int newIndex = @this.GetValidIndex(index - 1);
				if (newIndex != index) {
					@this.Move(index, newIndex);
				}
			}
		}
		/// <summary>
		/// Items must be in ascending collection order, since each moves one place up. For example,
		/// with [A,B,C] and items [B,C], the result is [B,C,A] and the pair stays adjacent.
		/// </summary>
		public static void MoveUp(this ObservableCollection<PropertyLayoutWrapper> @this, IEnumerable<PropertyLayoutWrapper> items) {
			foreach (var item in items) {
				@this.MoveUp(item);
			}
		}

		public static void MoveDown(this ObservableCollection<PropertyLayoutWrapper> @this, PropertyLayoutWrapper item) {
			int index = @this.IndexOf(item);
			if (index != -1) {
				int newIndex = @this.GetValidIndex(index + 1);
				if (newIndex != index) {
					@this.Move(index, newIndex);
				}
			}
		}
		public static void MoveDown(this ObservableCollection<PropertyLayoutWrapper> @this, IEnumerable<PropertyLayoutWrapper> items) {
			// Walks the items in reverse, so the lower item moves first. For example, with [A,B,C]
			// and items [A,B], moving B gives [A,C,B] and then moving A gives [C,A,B].
			foreach (var item in items.Reverse()) {
				@this.MoveDown(item);
			}
		}

		/// <summary>
		/// Pairs each item with its IndexOf, sorts by index, then drops items whose index
		/// IsValidIndex rejects; IndexOf returns -1 for missing items. OrderBy is stable, so equal
		/// indexes keep their input order.
		/// </summary>
		public static IEnumerable<PropertyLayoutWrapper> ApplyOrderFrom(this IEnumerable<PropertyLayoutWrapper> @this, IList<PropertyLayoutWrapper> collection) {
			return @this
				.Select(wrapper => new { Index = collection.IndexOf(wrapper), Wrapper = wrapper })
				.OrderBy(wrapper => wrapper.Index)
				.Where(wrapper => collection.IsValidIndex(wrapper.Index))
				.Select(wrapper => wrapper.Wrapper);
		}
	}
}
