/*
 * Base view model for tab content, linking it to its tab and to the root tab collection. A
 * SeeContentTab sets TabItem and then calls Initialize, which runs OnInitialized once; the
 * collection reaches OnActivated and CanDeactivate through the explicit ITabNavigationService
 * members. The IDataErrorInfo indexer records each queried property, validates it and reports the
 * result to the root collection, and Error revalidates every recorded one. Save notification and
 * RequireSaveToProceed use the same root collection and skip it while TabItem is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Mvvm;
using SeeCommon.TabControl.Tab;
using SeeCommon.TabControl;
using System.Windows;

namespace SeeCommon.TabControl
{
    public abstract class SeeViewModelBase : ViewModelBase, ITabNavigationService, IDataErrorInfo, ISaveable
    {
        #region Private

        /// <summary>
        /// Properties queried through the indexer, kept without duplicates; Error revalidates each
        /// of them.
        /// </summary>
        List<string> ValidationProperties = new List<string>();
        private ISeeTab _TabItem = null;
        private string _Error;
        /// <summary>
        /// True by default, so unsaved changes are tracked and prompted for until a caller turns it
        /// off.
        /// </summary>
        private bool _IsSaveNotifying = true;

        #endregion Private

        #region Constructor 

        public SeeViewModelBase()
        {
        }

        #endregion

        #region Navigation Methods

        protected virtual void OnActivated()
        {
            
        }

        /// <summary>
        /// Returning false lets a derived view model refuse to leave its tab; the base always
        /// allows it.
        /// </summary>
        protected virtual bool CanDeactivate()
        {
            return true;
        }

        protected virtual void OnInitialized()
        {
        }

        #endregion Navigation Methods

        #region ITabNavigationService

        /// <summary>
        /// These forward to the protected virtual hooks, so derived classes override them while
        /// outside code reaches them only through the interface.
        /// </summary>
        void ITabNavigationService.OnActivated()
        {
            this.OnActivated();
        }

        bool ITabNavigationService.CanDeactivate()
        {
            return CanDeactivate();
        }

        void ITabNavigationService.OnInitialized()
        {
            OnInitialized();
        }

        #endregion ITabNavigationService

        #region Properties

        public bool IsInitialized { get; private set; }

        internal void Initialize()
        {
            // Repeated calls return here, so OnInitialized runs at most once per instance.
            if (IsInitialized)
            {
                return;
            }

            IsInitialized = true;
            OnInitialized();
        }

        public ISeeTab TabItem
        {
            get { return _TabItem; }
            internal set
            {
                _TabItem = value;
                RaisePropertyChanged(() => TabItem);
            }
        }

        public object View { get; set; }

        #endregion Properties

        #region Validation

        protected virtual string ValidateProperty(string propertyName)
        {
            return string.Empty;
        }

        /// <summary>
        /// Rebuilt on each read: every recorded property is revalidated and each non-empty message
        /// is followed by a newline, so failures "A" and "B" give "A\nB\n"; with no failures the
        /// result is empty.
        /// </summary>
        public virtual string Error
        {
            get
            {
                string state = string.Empty;
                foreach (string property in ValidationProperties)
                {
                    var error = ValidateProperty(property);

                    if (!string.IsNullOrEmpty(error))
                    {
                        state += error + "\n";
                    }
                }

                _Error = state;

                return _Error;
            }
            protected set
            {
                if (_Error != value)
                {
                    _Error = value;
                    RaisePropertyChanged(() => Error);
                }
            }
        }

        /// <summary>
        /// WPF binding calls this for each bound property; the result, empty or not, is also sent
        /// to the root collection so it can track which properties currently fail.
        /// </summary>
        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                if (!ValidationProperties.Contains(columnName))
                {
                    ValidationProperties.Add(columnName);
                }

                var error = ValidateProperty(columnName);

                if (TabItem != null && TabItem.RootCollection != null)
                {
                    TabItem.RootCollection.RegisterValidation(this, columnName, error);
                }

                return error;
            }
        }

        #endregion Validation

        #region ISaveable

        /// <summary>
        /// Call after a change: marks this view model unsaved in the root collection unless
        /// notifying is off or there is no tab yet.
        /// </summary>
        public virtual void SaveNotify()
        {
            if (IsSaveNotifying)
            {
                if (TabItem != null && TabItem.RootCollection != null)
                {
                    TabItem.RootCollection.RegisterUnsavedTab(this);
                }
            }
        }

        public virtual bool Save()
        {
            return true;
        }

        public virtual bool CanSave()
        {
            return true;
        }

        public virtual void Discard()
        {
        }

        #endregion ISaveable

        #region Save

        public bool IsSaveNotifying
        {
            get
            {
                return _IsSaveNotifying;
            }
            set
            {
                _IsSaveNotifying = value;
                RaisePropertyChanged(() => IsSaveNotifying);
            }
        }

        /// <summary>
        /// Returns false when there is no tab, when the user answers anything but Yes to the
        /// prompt, or when the changes could not be saved. Returns true when notifying is off or
        /// nothing is unsaved.
        /// </summary>
        public bool RequireSaveToProceed()
        {
            if (TabItem == null || TabItem.RootCollection == null)
            {
                return false;
            }

            bool result = false;
            // Prompts only when notifying is on and the collection reports unsaved changes; after
            // Yes, success is read back from Unsaved once Save has run.
            if (IsSaveNotifying && TabItem.RootCollection.Unsaved)
            {
                MessageBoxResult answer = (MessageBoxResult)TabItem.RootCollection.ShowSavePrompt();

                if (answer == MessageBoxResult.Yes)
                {
                    TabItem.RootCollection.Save();
                    result = !TabItem.RootCollection.Unsaved;
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        public bool IsActive
        {
            get { return this.TabItem.RootCollection.ActiveTab == TabItem; }
        }
        
        #endregion Save

    }
}
