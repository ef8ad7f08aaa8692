/*
 * Common state of every tab in the tree: parent, root collection, children, header, expansion,
 * selection, visibility and search data, each raising property change notification. The
 * constructor links the header back to the tab and to the root collection, creates the children
 * collection through SeeFactory and installs the header-based search resolver. Setting IsSelected
 * to true asks the root collection to activate the tab, while SetSelection changes the flag
 * without that request.
 */
using System;
using DevExpress.Mvvm;
using System.Windows;
using SeeCommon.TabControl.Header;
using SeeCommon.TabControl.Search;
using SeeCommon.Properties;

namespace SeeCommon.TabControl.Tab
{
    public abstract class SeeTabBase : BindableBase,ISeeTab,ISeeTabExtension
    {
        #region Constructor

        internal SeeTabBase(ISeeTab parent, SeeTabs rootCollection, SeeTabHeaderBase header)
        {
            this.Parent = parent;
            this.RootCollection = rootCollection;
            // The header must not be null, since its RootCollection and Tab are set here so it can
            // reach both.
            this.Children = SeeFactory.GetTabsCollection(this);
            this.Header = header;
            this.Header.RootCollection = rootCollection;
            this.Header.Tab = this;
            // The default resolver matches on the header; callers can replace the delegate with
            // their own test.
            this.SearchResolver = DefaultSearchResolve;
        }

        #endregion Constructor

        #region ISeeTab Implementation

        private ISeeTab _Parent;
        public ISeeTab Parent
        {
            get { return _Parent; }
            private set
            {
                _Parent = value;
                RaisePropertyChanged(() => Parent);
            }
        }

        private ISeeTabsCollection _Children;
        public ISeeTabsCollection Children
        {
            get { return _Children; }
            protected set
            {
                _Children = value;
                RaisePropertyChanged(() => Children);
            }
        }

        private SeeTabs _RootCollection;
        public SeeTabs RootCollection
        {
            get { return _RootCollection; }
            private set
            {
                _RootCollection = value;
                RaisePropertyChanged(() => RootCollection);
            }
        }

        private bool _IsExpanded;
        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                _IsExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;

                // Only a true value requests activation through TryActivate, and the flag is
                // stored before that call whatever its outcome.
                if (value == true)
                {
                    RootCollection.TryActivate(this);
                }

                RaisePropertyChanged(() => IsSelected);
            }
        }

        private Visibility _Visibility;
        public Visibility Visibility
        {
            get { return _Visibility; }
            set
            {
                _Visibility = value;
                RaisePropertyChanged(() => Visibility);
            }
        }

        private SeeTabHeaderBase _Header;
        public SeeTabHeaderBase Header
        {
            get { return _Header; }
            set
            {
                _Header = value;
                RaisePropertyChanged(() => Header);
            }
        }

        #endregion ISeeTab Implementation

        #region Search

        private string _SearchTags;
        public string SearchTags
        {
            get { return _SearchTags; }
            set
            {
                _SearchTags = value;
                RaisePropertyChanged(() => SearchTags);
            }
        }

        public Func<ISearchCriterion, bool> SearchResolver { get; set; }

        /// <summary>
        /// Returns true only when a header exists and reports a match for the criterion; otherwise
        /// false.
        /// </summary>
        public virtual bool DefaultSearchResolve(ISearchCriterion searchCriterions)
        {
            //First verify if the tab header has the search criterion
            if(this.Header != null )
            if (((ISearchable)this.Header).IsMatchingSearchCriterion(searchCriterions))
                {
                    return true;
                }

            return false;
        }

        #endregion Search

        #region ISeeTabExtension Members

        /// <summary>
        /// Updates the selection seen by bindings without calling TryActivate, unlike the
        /// IsSelected setter, so calling it does not start another activation.
        /// </summary>
        void ISeeTabExtension.SetSelection(bool value)
        {
            _IsSelected = value;
            RaisePropertyChanged(() => IsSelected);
        }

        #endregion ISeeTabExtension Members
    }
}
