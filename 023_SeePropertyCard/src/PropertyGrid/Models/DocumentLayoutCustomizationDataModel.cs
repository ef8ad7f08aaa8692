/*
 * Backs the document layout customization dialog. It wraps the document in a DocumentLayout and
 * tracks the selected property wrappers. Its commands reorder the selection inside its containing
 * collection and toggle visibility. Move commands are enabled only when the selection is
 * non-empty, shares one parent and allows user ordering throughout. Visibility commands are
 * enabled when any selected item can switch to the other state. OK applies the layout order,
 * stores the notification setting on the document and asks the grid to recount hidden properties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.Native;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Extensions;
using SeePropertyCard.PropertyGrid;
using SeePropertyCard.PropertyGrid.Models.Extensions;
using SeePropertyCard.PropertyGrid.Views;
namespace SeePropertyCard.PropertyGrid.Models {
	/// <summary>
	/// Summary description for DocumentLayoutCustomizationDataModel.
	/// </summary>
	public class DocumentLayoutCustomizationDataModel : BindableBase {


		#region Private Members ================================================

		private ApiDocument _Document;
		private DocumentLayout _Layout;

		private DocumentLayoutCustomizationView _View;
		private SeePropertyGrid _PropertyGrid;

		/// <summary>
		/// Copied from the document's customization settings in the constructor and written back to
		/// them on OK.
		/// </summary>
		private bool? _ShowUserHiddenPropertiesNotification;

		#endregion
		#region Public Properties ==============================================

		public DelegateCommand Command_MoveUp { get; private set; }
		public DelegateCommand Command_MoveDown { get; private set; }
		public DelegateCommand Command_MakeVisible { get; private set; }
		public DelegateCommand Command_MakeNotVisible { get; private set; }
		public DelegateCommand<Window> Command_OK { get; private set; }

		public ApiDocument Document {
			get { return _Document; }
		}

		public DocumentLayout Layout {
			get { return _Layout; }
		}

		public bool? ShowUserHiddenPropertiesNotification {
			get { return _ShowUserHiddenPropertiesNotification; }
			set {
				_ShowUserHiddenPropertiesNotification = value;
				RaisePropertyChanged(() => ShowUserHiddenPropertiesNotification);
			}
		}

		/// <summary>
		/// Checks against the containing collection of the first non-null selected wrapper and
		/// fails if any selected item is already at index 0. For example, with [A,B,C], selecting
		/// {A,C} disables the command even though C alone could move up.
		/// </summary>
		public bool CanMoveUp {
			get {
				if (SelectedProperties != null &&
					SelectedProperties.Count > 0 &&
					SelectedProperties.AreSiblings() &&
					SelectedProperties.UserCustomizationOrder().AllTrue()) {

					PropertyLayoutWrapper wrapper = SelectedProperties
						.Where(property => property != null)
						.FirstOrDefault();
					if (wrapper != null) {
						return !SelectedProperties.IsFirst(wrapper.GetContainingCollection())
							.AnyTrue();
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Mirrors CanMoveUp against the last position. For example, with [A,B,C], any selection
		/// that includes C disables the command.
		/// </summary>
		public bool CanMoveDown {
			get {
				if (SelectedProperties != null &&
					SelectedProperties.Count > 0 &&
					SelectedProperties.AreSiblings() &&
					SelectedProperties.UserCustomizationOrder().AllTrue()) {

					PropertyLayoutWrapper wrapper = SelectedProperties
						.Where(property => property != null)
						.FirstOrDefault();
					return !SelectedProperties.IsLast(wrapper.GetContainingCollection())
						.AnyTrue();
				}
				return false;
			}
		}

		/// <summary>
		/// True if at least one selected wrapper is hidden and allows a visibility change. A mixed
		/// selection can therefore enable both visibility commands at once.
		/// </summary>
		public bool CanMakeVisible {
			get {
				return SelectedProperties
					.Select(x => !x.IsVisible && x.CanChangeVisibility)
					.AnyTrue();
			}
		}

		public bool CanMakeNotVisible {
			get {
				return SelectedProperties
					.Select(x => x.IsVisible && x.CanChangeVisibility)
					.AnyTrue();
			}
		}

		public ObservableCollection<PropertyLayoutWrapper> SelectedProperties {
			get { return _SelectedProperties; }
			set {
				_SelectedProperties = value;
				RaisePropertyChanged();
			}
		}
		/// <summary>
		/// Starts empty rather than null, so the visibility getters, which enumerate without a null
		/// check, work before any selection is bound.
		/// </summary>
		private ObservableCollection<PropertyLayoutWrapper> _SelectedProperties =
			new ObservableCollection<PropertyLayoutWrapper>();

		#endregion

		#region Constructor ====================================================

		/// <summary>
		/// ctor
		/// </summary>
		public DocumentLayoutCustomizationDataModel(DocumentLayoutCustomizationView view, SeePropertyGrid propertyGrid, ApiDocument document) {
			_PropertyGrid = propertyGrid;
			_View = view;

			_Document = document;
			// The layout is built once per dialog from the document, and the OK handler applies
			// the order on this same instance.
			_Layout = new DocumentLayout(document);
			_ShowUserHiddenPropertiesNotification = Document.CustomizationSettings.ShowHiddenPropertiesNotification;

			RaisePropertyChanged(() => Document);
			RaisePropertyChanged(() => Layout);

			// Each can-execute predicate reads the matching Can* property, so enablement follows
			// the current selection whenever a command is re-queried.
			Command_MoveUp = new DelegateCommand(CommandHandler_MoveUp, () => CanMoveUp);
			Command_MoveDown = new DelegateCommand(CommandHandler_MoveDown, () => CanMoveDown);
			Command_MakeVisible = new DelegateCommand(CommandHandler_MakeVisible, () => CanMakeVisible);
			Command_MakeNotVisible = new DelegateCommand(CommandHandler_MakeNotVisible, () => CanMakeNotVisible);
			Command_OK = new DelegateCommand<Window>(CommandHandler_OK);
		}

		#endregion

		#region Private/Internal Methods =======================================

		private void CommandHandler_MoveUp() {
			if (SelectedProperties != null) {
				PropertyLayoutWrapper wrapper = SelectedProperties.FirstOrDefault();
				if (wrapper != null) {
					ObservableCollection<PropertyLayoutWrapper> collection = wrapper.GetContainingCollection();
					// Keeps only items that allow user ordering and sorts them by their current
					// index, so the topmost moves first. For example, selecting {C,B} in [A,B,C]
					// gives [B,C], and the result is [B,C,A].
					var arr = SelectedProperties
						.Where(x => x.UserCustomizationOrder)
						.ApplyOrderFrom(collection)
						.ToArray();
					collection.MoveUp(arr);
					// The selection is rebuilt from the moved items in collection order. Items
					// that do not allow user ordering drop out of the selection.
					SelectedProperties.Clear();
					SelectedProperties.AddRange(arr);
				}
			}
		}

		private void CommandHandler_MoveDown() {
			if (SelectedProperties != null) {
				PropertyLayoutWrapper wrapper = SelectedProperties.FirstOrDefault();
				if (wrapper != null) {
					var collection = wrapper.GetContainingCollection();
					// Uses the same ordering as MoveUp. MoveDown itself walks the array in
					// reverse, so the bottom item moves first.
					var arr = SelectedProperties
						.Where(x => x.UserCustomizationOrder)
						.ApplyOrderFrom(collection)
						.ToArray();
					collection.MoveDown(arr);
					SelectedProperties.Clear();
					SelectedProperties.AddRange(arr);
				}
			}
		}

		private void CommandHandler_MakeVisible() {
			// Sets every selected wrapper, including those whose CanChangeVisibility is false,
			// while the command is enabled as soon as any one of them qualifies.
			foreach (PropertyLayoutWrapper wrapper in SelectedProperties) {
				wrapper.IsVisible = true;
			}
		}

		private void CommandHandler_MakeNotVisible() {
			foreach (PropertyLayoutWrapper wrapper in SelectedProperties) {
				wrapper.IsVisible = false;
			}
		}

		private void CommandHandler_OK(Window window) {
			// Applies the order first, then stores the notification setting and recalculates the
			// grid's hidden-properties counter. Setting DialogResult on a dialog window closes it.
			_Layout.ApplyOrder();
			Document.CustomizationSettings.ShowHiddenPropertiesNotification = ShowUserHiddenPropertiesNotification;

			_PropertyGrid.NotifyHiddenPropertiesCounter(Document);
			window.DialogResult = true;
		}


		#endregion
	}
}
