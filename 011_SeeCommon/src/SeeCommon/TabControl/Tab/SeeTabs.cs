using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SeeCommon.SeeMessageBox;

namespace SeeCommon.TabControl.Tab
{
    /// <summary>
    /// Beinhaltet Tabs beliebiger Kindtypen
    /// </summary>
    public class SeeTabs : BindableBase, IEnumerable<ISeeTab>
    {
        /// <summary>
        /// Prüft ob GUI-Validierungen noch Fehler enthalten.
        /// </summary>
        private bool _HasValidationErrors;

        /// <summary>
        /// Zeigt, ob der ganze TabControl-Inhalt noch nicht gespeichert wurde.
        /// </summary>
        private bool _Unsaved;
        
        /// <summary>
        /// Liste ungespeicherter Tabs.
        /// </summary>
        private List<ISaveable> UnsavedTabs = new List<ISaveable>();

        /// <summary>
        /// Besitzt die Tabs
        /// </summary>
        private ObservableCollection<ISeeTab> Tabs { get; set; }

        public SeeTabs()
        {
            Tabs = new ObservableCollection<ISeeTab>();
        }

        #region Search

        /// <summary>
        /// Überprüft ob es einen Tab gibt, bei der die Methode <paramref name="predicate" /> true liefert. 
        /// Es wird der erste Treffer zurückgegeben. Wurde kein Tab gefunden, wird NULL zurückgegeben
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public ISeeTab MatchSingleTab(Func<ISeeTab, bool> predicate)
        {
            // Each root tab is searched through its own Children collection, which tests that tab
            // itself before its descendants, so the walk is depth-first and a parent wins over its
            // children.
            foreach (ISeeTab t in this)
            {
                ISeeTab result = t.Children.MatchSingleTab(predicate);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Versucht einen Tab dessen ViewModel vom Typ <typeparamref name="T" /> ist zu finden. 
        /// Es wird der erste Treffer zurückgegeben. Wurde kein Tab gefunden, wird <code>default(T)</code> zurückgegeben
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T MatchSingleTab<T>() where T : SeeViewModelBase
        {
            foreach (ISeeTab child in this)
            {
                // The order is the same as for the predicate search, and nested content tabs get
                // their content initialized as a side effect of the search.
                T result = child.Children.MatchSingleTab<T>();
                if (result != null)
                {
                    return result;
                }
            }
            return default(T);
        }


        /// <summary>
        /// Überprüft ob und welche Tabs die Methode <paramref name="predicate" /> true liefert. 
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public IEnumerable<ISeeTab> MatchAllTabs(Func<ISeeTab, bool> predicate)
        {
            foreach (ISeeTab t in this)
            {
                // The iterator is lazy, so nothing is searched until the result is enumerated, and
                // the tree is walked again on every enumeration.
                IEnumerable<ISeeTab> result = t.Children.MatchAllTabs(predicate);
                foreach (ISeeTab childResult in result)
                {
                    yield return childResult;
                }
            }
        }

        #endregion

        #region CreateTabs

        /// <summary>
        /// Erstelltb einen GroupTab mit dem übergebenenen <paramref name="header" />
        /// </summary>
        /// <returns></returns>
        public ISeeGroupTab AddGroupTab(Header.SeeTabHeaderBase header)
        {
            // A parent of null marks a top-level tab, and passing this makes the new tab belong to
            // this root.
            ISeeGroupTab t = SeeFactory.GetGroupTab(null, this, header);
            Tabs.Add(t);
            return t;
        }

        /// <summary>
        /// Erstellt einen <see cref="ISeeGroupTab" /> mit der <see cref="Header.CategoryTab" /> als Header.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <returns></returns>
        public ISeeGroupTab AddGroupTab(string header)
        {
            return AddGroupTab(new Header.CategoryTab(header));
        }

        /// <summary>
        /// Erstellt einen ContentTab vom Typ <typeparamref name="T"/>
        /// Der Header wird mit einem <see cref="Header.StandardTab"/> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(Header.SeeTabHeaderBase header) where T : FrameworkElement, new()
        {
            // A null view model is passed on to the factory as it stands.
            ISeeContentTab<T> t = SeeFactory.GetContentTab<T>(null, this, header, null);
            Tabs.Add(t);
            return t;
        }


        /// <summary>
        /// Erstellt einen ContentTab vom Typ <typeparamref name="T"/>
        /// Der Header wird mit einem <see cref="Header.StandardTab"/> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(string header) where T : FrameworkElement, new()
        {
            return AddContentTab<T>(new Header.StandardTab(header));
        }

        /// <summary>
        /// Erstellt einen ContentTab vom Typ <typeparamref name="T"/>
        /// Der Header wird mit einem <see cref="Header.StandardTab"/> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(Header.SeeTabHeaderBase header, object viewModel) where T : FrameworkElement, new()
        {
            ISeeContentTab<T> t = SeeFactory.GetContentTab<T>(null, this, header, viewModel);
            Tabs.Add(t);
            return t;
        }


        /// <summary>
        /// Erstellt einen ContentTab vom Typ <typeparamref name="T"/>
        /// Der Header wird mit einem <see cref="Header.StandardTab"/> erstellt.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="header"></param>
        /// <returns></returns>
        public ISeeContentTab<T> AddContentTab<T>(string header, object viewModel) where T : FrameworkElement, new()
        {
            return AddContentTab<T>(new Header.StandardTab(header), viewModel);
        }

        #endregion

        #region IEnumerable implementation

        IEnumerator<ISeeTab> IEnumerable<ISeeTab>.GetEnumerator()
        {
            return Tabs.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Tabs.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Retrieve a tab at index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public ISeeTab this[int index]
        {
            get { return Tabs[index]; }
        }

        /// <summary>
        /// Tries the activate.
        /// </summary>
        /// <param name="tab">The tab.</param>
        /// <returns></returns>
        public bool TryActivate(ISeeTab tab)
        {
            // Prevent selecting triggers and set previous inactive.
            if (this.ActiveTab != null)
            {
                // Both selections are cleared first so a selection trigger cannot re-enter
                // activation while the checks below are running.
                this.ActiveTab.SetSelection(false);
            }
            tab.SetSelection(false);
            
            // Go to the deepest child node of a group tab, because we can select only content tabs.
            while (tab is ISeeGroupTab && tab.Children.Count > 0)
            {
                tab = tab.Children[0];
            }

            // The view model of the tab being left, if there is one, decides whether leaving is
            // allowed.
            SeeViewModelBase activeViewModelBase = this.ActiveTab?.GetViewModelBase();
            
            // With no active tab or no view model there is nothing to protect, so the switch
            // happens without a prompt.
            if (this.ActiveTab == null)
            {
                this.ActiveTab = tab;
            }
            else if (activeViewModelBase == null)
            {
                this.ActiveTab = tab;
            }
            else
            {
                bool canDeactivateViewModel = true;

                //Steuert man mit ZIEL-Tab-Selektion auf das aktive ViewModel (fragt ob man eine Zuweisung wirklich löschen will)
                if (!((ITabNavigationService)activeViewModelBase).CanDeactivate())
                {
                    canDeactivateViewModel = false;
                }
                //Steuert man mit ZIEL-Tab-Selektion vom aktiven ViewModel weg, wenn noch Validierungsfehler da sind.
                //WICHTIG: Wenn CanDeactivate einmal false zurückgibt muss die gesamte Methode verlassen werden!
                else if (ValidationStorage.Count > 0)
                {
                    // SingleOrDefault throws if more than one window reports IsActive. With none
                    // active, the main window owns the dialog.
                    Window focusedWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                    if (focusedWindow == null)
                    {
                        focusedWindow = Application.Current.MainWindow;
                    }

                    var result = SeeMessageBoxHelper.Show(focusedWindow, Properties.Resources.TabControl_ValidationErrors_message,
                        TabControl.ValidationErrorsDiscard_Title, MessageBoxButton.YesNoCancel, EIconType.eIconExclamation);

                    // Yes drops the errors together with all unsaved changes of the active tab,
                    // and any other answer keeps the user on the current tab.
                    if(result == (int)MessageBoxResult.Yes)
                    {
                        //Alle Validierungsfehler verwerfen
                        DiscardChanges();
                    }
                    else
                    {
                        canDeactivateViewModel = false;
                    }
                }


                //Wenn der tabcontrol-Inhalt noch nicht gespeichert wurde => Speicherungsfrage stellen
                if(canDeactivateViewModel && this.Unsaved)
                {
                    var answer = this.ShowSavePrompt();
                    
                    if (answer == (int)MessageBoxResult.Yes)
                    {
                        // Save keeps every change when any registered item refuses to save; the
                        // user then stays on the current tab.
                        this.Save();
                        canDeactivateViewModel = !this.Unsaved;
                    }
                    else if(answer == (int)MessageBoxResult.No)
                    {
                        this.DiscardChanges();
                    }
                    else if (answer == (int)MessageBoxResult.Cancel)
                    {
                        canDeactivateViewModel = false;
                    }

                }

                if (canDeactivateViewModel)
                {
                    this.ActiveTab = tab;
                }
                else
                {
                    //Die letzte Selektion zurücknehmen
                    this.ActiveTab.SetSelection(true);
                    
                    return false;
                }
            }
            
            // This runs only once ActiveTab has been assigned, which raises TabChanged and sets
            // ActiveContent before the new tab is selected.
            tab.SetSelection(true);

            // Expand all nodes above selected node.
            ISeeTab t;
            // Parents are expanded up to the root so the new selection is visible in the tree.
            for (t = tab.Parent; t != null; t = t.Parent)
            {
                t.IsExpanded = true;
            }

            // The tab is initialized before it is activated, so its content exists by the time
            // activation runs.
            tab.TryInitialize();
            tab.TryActivate();
            return true;
        }
        
        /// <summary>
        /// The return value is the dialog result cast to int, compared against MessageBoxResult
        /// values.
        /// </summary>
        public int ShowSavePrompt()
        {
            Window focusedWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
            if (focusedWindow == null)
            {
                focusedWindow = Application.Current.MainWindow;
            }

            return SeeMessageBoxHelper.Show(focusedWindow, Properties.Resources.ApplicationBase_SaveQuestion, TabControl.TabChangeSave_Title, MessageBoxButton.YesNoCancel, EIconType.eIconQuestion);
        }

        #region "Save/DiscardChanges"

        /// <summary>
        /// Wenn FALSE, dann können registrierte <see cref="ISaveable"/> nicht registriert werden
        /// Ist nützlich, wenn <see cref="DiscardChanges"/> ausgeführt werden soll
        /// </summary>
        private bool _IsSaveNotifyingEnabled = true;
        public bool IsSaveNotifyingEnabled
        {
            get { return _IsSaveNotifyingEnabled; }
            set
            {
                _IsSaveNotifyingEnabled = value;
                RaisePropertyChanged(() => IsSaveNotifyingEnabled);
            }
        }

        /// <summary>
        /// Registriert einen <see cref="ISaveable"/>, dessen Inhalt nicht gespeichert wurde
        /// </summary>
        /// <param name="saveable"></param>
        public void RegisterUnsavedTab(ISaveable saveable)
        {
            // While notifying is disabled, for example during a discard, changes reported by the
            // view models are ignored so they cannot be registered again.
            if (!IsSaveNotifyingEnabled)
            {
                return;
            }
            
            // A duplicate registration is ignored, so each item is saved only once.
            if (!UnsavedTabs.Contains(saveable))
            {
                UnsavedTabs.Add(saveable);
                this.Unsaved = true;
            }
        }

        /// <summary>
        /// Verwerft alle ungespeicherten Änderungen im Tab <see cref="ActiveTab"/>
        /// </summary>
        public void DiscardChanges()
        {
            // Notifying is turned off before Discard because resetting the view model raises
            // change notifications.
            IsSaveNotifyingEnabled = false;

            SeeViewModelBase viewModelBase = this.ActiveTab == null ? null : (this.ActiveTab as IContent)?.GetViewModelBase();
            if (viewModelBase == null)
            {
                // Without a view model only validation is cleared, and the unsaved state is reset
                // with notifying turned back on.
                ValidationStorage.Clear();
                this.HasValidationErrors = false;
                IsSaveNotifyingEnabled = true;
                UnsavedTabs.Clear();
                this.Unsaved = false;

                return;
            }

            viewModelBase.Discard();

            if (ValidationStorage.Count > 0)
            {
                this.ValidationStorage.Clear();
            }
            this.HasValidationErrors = false;

            // Notifying is turned back on before the list is cleared, and Unsaved switches to
            // false only after that.
            IsSaveNotifyingEnabled = true;
            UnsavedTabs.Clear();
            this.Unsaved = false;
        }

        /// <summary>
        /// Expands all the tab views in this TabControl instance.
        /// </summary>
        public void ExpandAllNodes()
        {
            foreach (var tabItem in MatchAllTabs(t => true))
            {
                tabItem.IsExpanded = true;
            }            
        }
        
        /// <summary>
        /// Saves elements in UnsavedTabs that how register changes for save
        /// </summary>
        public void Save()
        {
            // Every item is checked before any is saved, so a single refusal means nothing gets
            // saved and all changes stay unsaved.
            foreach (ISaveable saveable in UnsavedTabs)
            {
                if (!saveable.CanSave())
                {
                    return;
                }
            }
            foreach (ISaveable saveable in UnsavedTabs)
            {
                saveable.Save();    
            }            
            // Clearing after the loop avoids changing the list while it is being enumerated.
            UnsavedTabs.Clear();
            this.Unsaved = false;
        }
        #endregion

        #region MarkupValidation

        /// <summary>
        /// Speichert die Validierungsfehler je ViewModel und Property.
        /// Das Object wird auf Equality geprüft und macht so Resultate mit dem selben Inhalt aber einen anderen Aufruf Adressen im Speicher eindeutig.
        /// </summary>
        private Dictionary<Tuple<SeeViewModelBase, string>, string> ValidationStorage = new Dictionary<Tuple<SeeViewModelBase, string>, string>();

        /// <summary>
        /// Registriert bzw. entfernt den <paramref name="error" />, der vom <paramref name="viewModelBase" /> kam.
        /// Übergibt die Objekte denen diese Werte gehören, da die Tabs diese Anwendungsweit kennen müssen
        /// </summary>
        /// <param name="viewModelBase">Identifikation der validierten Daten anhand des Views</param>
        /// <param name="property">Die Property auf der die Validierung statt gefunden hast</param>
        /// <param name="error">Die Fehlermeldung</param>
        public void RegisterValidation(SeeViewModelBase viewModelBase, string property, string error)
        {
            // The key pairs the view model reference with the property name, so an error is
            // tracked for each property of each view model.
            var key = System.Tuple.Create(viewModelBase, property);

            //Die Validierungsmeldung dieser Property entfernen
            if(string.IsNullOrEmpty(error))
            {
                if(ValidationStorage.ContainsKey(key))
                {
                    ValidationStorage.Remove(key);
                }

                if(ValidationStorage.Count == 0)
                {
                    this.HasValidationErrors = false;
                }
                return;
            }

            //Hinzufügen, wenn noch nicht vorhanden
            ValidationStorage[key] = error;
            if(ValidationStorage.Count > 0)
            {
                this.HasValidationErrors = true;
            }
        }

        /// <summary>
        /// Gibt globale Auskunft über Validierungsfehler. 
        /// </summary>
        public bool HasValidationErrors
        {
            get { return _HasValidationErrors; }
            set
            {
                // The event and the notification are raised only when the value actually changes.
                if (value != _HasValidationErrors)
                {
                    _HasValidationErrors = value;
                    this.OnHasValidationErrorsChanged(value);
                    RaisePropertyChanged(() => this.HasValidationErrors);
                }
            }
        }

        /// <summary>
        /// Bekannt machen das sich der HasValidationErrors-Status geändert hat.
        /// </summary>
        public event HasValidationErrorsChangedEventHandler HasValidationErrorsChanged;
        public delegate void HasValidationErrorsChangedEventHandler(SeeTabs sender, bool hasErrors);

        #endregion

        /// <summary>
        /// Zeigt, ob der ganze Tabcontrol-Inhalt noch nicht gespeichert wurde
        /// </summary>
        public bool Unsaved
        {
            get { return _Unsaved; }
            set
            {
                // The event is raised only on a real change, after PropertyChanged.
                if (value != _Unsaved)
                {
                    _Unsaved = value;
                    RaisePropertyChanged(() => Unsaved);
                    OnUnsavedChanged(value);
                }
            }
        }

        #region eventraising

        /// <summary>
        /// The tab changed event handler.
        /// </summary>
        public event TabChangedEventHandler TabChanged;
        public delegate void TabChangedEventHandler(SeeTabs sender, ISeeTab newTab);

        /// <summary>
        /// The content changed event handler.
        /// </summary>
        public event ContentChangedEventHandler ContentChanged;
        public delegate void ContentChangedEventHandler(SeeTabs sender, object newContent);

        /// <summary>
        /// Unsaved changes event handler
        /// </summary>
        public event UnsavedChangedEventHandler UnsavedChanged;
        public delegate void UnsavedChangedEventHandler(SeeTabs sender, bool unsaved);

        /// <summary>
        /// Raises the event <see cref="TabChanged"/>
        /// </summary>
        protected void OnTabChanged()
        {
            if (TabChanged != null)
            {
                TabChanged(this, ActiveTab);
            }
        }

        /// <summary>
        /// Raises the event <see cref="ContentChanged"/>
        /// </summary>
        protected void OnContentChanged()
        {
            if (ContentChanged != null)
            {
                ContentChanged(this, ActiveContent);
            }
        }

        /// <summary>
        /// Raises the event when unsave property value changed <see cref="UnsavedChanged"/>
        /// </summary>
        /// <param name="unsaved"></param>
        protected void OnUnsavedChanged(bool unsaved)
        {
            if (UnsavedChanged != null)
            {
                UnsavedChanged(this, unsaved);
            }
        }

        /// <summary>
        /// Raises the event <see cref="HasValidationErrorsChanged"/>
        /// </summary>
        /// <param name="hasValidationErrors"></param>
        protected void OnHasValidationErrorsChanged(bool hasValidationErrors)
        {
            if (HasValidationErrorsChanged != null)
            {
                HasValidationErrorsChanged(this, hasValidationErrors);
            }
        }

        #endregion


        #region active properties

        /// <summary>
        /// Holds the currently activated tab.
        /// </summary>
        private ISeeTab _ActiveTab;
        public ISeeTab ActiveTab
        {
            get { return _ActiveTab; }
            set
            {
                // There is no equality check, so setting the same tab raises TabChanged and resets
                // the content again.
                _ActiveTab = value;
                RaisePropertyChanged(() => ActiveTab);
                OnTabChanged();

                // Update content
                this.ActiveContent = this.ActiveTab is IContent ? (this.ActiveTab as IContent).GetView() : null;
            }
        }



        /// <summary>
        /// Holds the type of the content that was, or will be shown.
        /// </summary>
        private object _ActiveContent;
        public object ActiveContent
        {
            get { return _ActiveContent; }
            set
            {
                this._ActiveContent = value;
                RaisePropertyChanged(() => ActiveContent);
                OnContentChanged();

                // OnActivated runs only when the content is a view model. A view such as a
                // FrameworkElement does not trigger it.
                if (value != null && value is SeeViewModelBase)
                {
                    ((value as SeeViewModelBase) as ITabNavigationService).OnActivated();
                }
            }
        }
        #endregion
    }
}
