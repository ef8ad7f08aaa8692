/*
 * The view model that the grid's toolbar and tree bind to; change notification comes from
 * BindableBase. Each settable switch raises its own name when set. Items, IsModified,
 * ShowHiddenPropertiesNotification, UserHiddenPropertiesCounter and LanguageComboVisible are read
 * from the document or the culture list and have no setters. They update in the view only when the
 * owner calls ForceModificationsCheck, NotifyShowHiddenPropertiesNotification or RefreshCultures,
 * except Items, which Document's setter raises. Every member that reads the document gives null,
 * false or 0 while there is none.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using SeePropertyCard.Api;

namespace SeePropertyCard
{
    /// <summary>
    /// What the grid's toolbar and tree bind to: the document, the toolbar switches, the cultures
    /// of the language combo and whether there is anything to save.
    /// </summary>
    public class SeePropertyGridDataContext : BindableBase
    {
        private readonly SeePropertyGrid _Owner;
        private ApiDocument _Document;
        /// <summary>
        /// All toolbar parts start visible, and user customization starts off.
        /// </summary>
        private bool _IsMainToolbarVisible = true;
        private bool _IsExpandAllButtonVisible = true;
        private bool _IsCollapseAllButtonVisible = true;
        private bool _IsSaveButtonVisible = true;
        private bool _IsCancelButtonVisible = true;
        private bool _AllowUserCustomization;
        private readonly ObservableCollection<CultureID> _Cultures = new ObservableCollection<CultureID>();

        public SeePropertyGridDataContext(SeePropertyGrid owner)
        {
            _Owner = owner;
        }

        public ApiDocument Document
        {
            get { return _Document; }
            // Items is raised too because it is read from the document. Cultures and the other
            // derived flags are not refreshed here, so the owner has to call their refresh methods
            // after changing the document.
            set { _Document = value; RaisePropertyChanged("Document"); RaisePropertyChanged("Items"); }
        }

        public PropertyCollection Items { get { return _Document != null ? _Document.Items : null; } }

        public bool IsMainToolbarVisible
        {
            get { return _IsMainToolbarVisible; }
            set { _IsMainToolbarVisible = value; RaisePropertyChanged("IsMainToolbarVisible"); }
        }

        public bool IsExpandAllButtonVisible
        {
            get { return _IsExpandAllButtonVisible; }
            set { _IsExpandAllButtonVisible = value; RaisePropertyChanged("IsExpandAllButtonVisible"); }
        }

        public bool IsCollapseAllButtonVisible
        {
            get { return _IsCollapseAllButtonVisible; }
            set { _IsCollapseAllButtonVisible = value; RaisePropertyChanged("IsCollapseAllButtonVisible"); }
        }

        public bool IsSaveButtonVisible
        {
            get { return _IsSaveButtonVisible; }
            set { _IsSaveButtonVisible = value; RaisePropertyChanged("IsSaveButtonVisible"); }
        }

        public bool IsCancelButtonVisible
        {
            get { return _IsCancelButtonVisible; }
            set { _IsCancelButtonVisible = value; RaisePropertyChanged("IsCancelButtonVisible"); }
        }

        public bool AllowUserCustomization
        {
            get { return _AllowUserCustomization; }
            set { _AllowUserCustomization = value; RaisePropertyChanged("AllowUserCustomization"); }
        }

        /// <summary>
        /// The cultures the values can be edited in; the combo shows only with more than one.
        /// </summary>
        public ObservableCollection<CultureID> Cultures { get { return _Cultures; } }

        /// <summary>
        /// With two cultures this is true; with one or none it is false. It is raised only by
        /// RefreshCultures.
        /// </summary>
        public bool LanguageComboVisible { get { return _Cultures.Count > 1; } }

        /// <summary>
        /// True when the document has a value that can be saved or cancelled.
        /// </summary>
        public bool IsModified { get { return _Document != null && _Document.IsModified; } }

        public bool ShowHiddenPropertiesNotification
        {
            get { return _Document != null && _Document.ActualShowHiddenPropertiesNotification; }
        }

        public int UserHiddenPropertiesCounter
        {
            get { return _Document != null ? _Document.UserHiddenPropertiesCounter : 0; }
        }

        public void ForceModificationsCheck()
        {
            // IsModified is read from the document with no notification of its own, so the owner
            // calls this after values change.
            RaisePropertyChanged("IsModified");
        }

        public void NotifyShowHiddenPropertiesNotification()
        {
            RaisePropertyChanged("ShowHiddenPropertiesNotification");
            // Both are raised, since each of them reads the document's state of hidden properties.
            RaisePropertyChanged("UserHiddenPropertiesCounter");
        }

        public void RefreshCultures()
        {
            // The list is cleared first, so repeated calls do not add cultures twice, and it is
            // refilled sorted by SerializableName. With no document it stays empty and the combo
            // is hidden.
            _Cultures.Clear();
            if (_Document != null)
            {
                foreach (CultureID culture in _Document.SupportedCultures.OrderBy(c => c.SerializableName))
                    _Cultures.Add(culture);
            }
            // This is raised after the list is rebuilt, so bindings read the new count.
            RaisePropertyChanged("LanguageComboVisible");
        }

        public void RefreshIsExpandedForCategories()
        {
            if (_Document == null)
                return;
            // Each category that SelectAllCategories returns is asked to refresh its IsExpanded.
            // With no document, nothing happens.
            foreach (Category category in _Document.SelectAllCategories())
                category.RefreshIsExpanded();
        }
    }
}
