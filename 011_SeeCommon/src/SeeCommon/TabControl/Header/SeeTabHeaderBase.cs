/*
 * Abstract base for tab header items. It holds the display text, the tab it belongs to and the
 * root SeeTabs collection, and raises a change notification on each set so bound views refresh.
 * Subclasses supply the visual part through HeaderLayout. Tab and RootCollection have internal
 * setters, so only code in this assembly links a header to its tab and tree. Search matching tests
 * whether the header text contains the search string.
 */
using DevExpress.Mvvm;
using SeeCommon.TabControl.Search;
using SeeCommon.TabControl.Tab;
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;

namespace SeeCommon.TabControl.Header
{
    /// <summary>
    /// The base class for header items.
    /// </summary>
    public abstract class SeeTabHeaderBase : BindableBase, ISearchable
    {
        private SeeTabs _RootCollection;
        public SeeTabs RootCollection
        {
            get { return _RootCollection; }
            internal set
            {
                _RootCollection = value;
                RaisePropertyChanged(() => RootCollection);
            }
        }

        private ISeeTab _Tab;
        public ISeeTab Tab
        {
            get { return _Tab; }
            internal set
            {
                _Tab = value;
                RaisePropertyChanged(() => Tab);
            }
        }


        /// <summary>
        /// Derived headers build their control and assign it here, usually in their constructor.
        /// </summary>
        public abstract Control HeaderLayout
        {
            get;
            protected set;
        }

        private string _Header;
        /// <summary>
        /// Gets/sets the display string.
        /// </summary>
        public virtual string Header
        {
            get { return _Header; }
            set { _Header = value; RaisePropertyChanged(() => Header); }
        }
        
        #region ISearchable implementation


        /// <summary>
        /// Überprüft ob das <see cref="Header" /> die <see cref="ISearchCriterion.SearchString" /> enthält.
        /// </summary>
        /// <param name="searchCriterion"></param>
        /// <returns></returns>
        public virtual bool IsMatchingSearchCriterion(ISearchCriterion searchCriterion)
        {
            // The test is a case-insensitive substring search, so Header must not be null. For
            // example, searching "TAB" in "Category tab" finds index 9, so it matches.
            if (this.Header.IndexOf(searchCriterion.SearchString, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
