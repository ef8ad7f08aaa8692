using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;
using System.ComponentModel;
using SeeCommon.TabControl.Tab;
using SeeCommon.TabControl.Search;
using System.Collections;
using DevExpress.Mvvm;
using Model.Validation.Behavior;

namespace SeeCommon.TabControl
{
    /// <summary>
    /// This class implements a simple tab control that is made for use in the application shell and integrates seemlessly.
    /// </summary>
    /// <remarks>
    /// It basically wraps a tab control around the usual, so that the user can switch between different content pages.
    /// </remarks>
    [ContentProperty("Items")]
    [TemplatePart(Name = "PART_FilterTextEdit", Type = typeof(DevExpress.Xpf.Editors.TextEdit))]
    [TemplatePart(Name = "PART_TreeView", Type = typeof(System.Windows.Controls.TreeView))]
    [TemplatePart(Name = "PART_LayoutBehavior", Type = typeof(LayoutGroupFixedWidthBehavior))]
    public class TabControl : Control, INotifyPropertyChanged
    {

        #region Messages
        /// <summary>
        /// These strings are read from resources once, when the type is first used, and callers may
        /// replace them.
        /// </summary>
        public static string ValidationErrorsDiscard_Title = Properties.Resources.ApplicationBase_ValidationErrors;
        public static string TabChangeSave_Title = Properties.Resources.ApplicationBase_Save;
        public static string ApplicationCloseSave_Title = Properties.Resources.ApplicationBase_Save;
        public static string ApplicationCloseValidationErrors_Title = Properties.Resources.ApplicationBase_ValidationErrors;
        #endregion


        #region public ICommand SaveCommand {get; private set;}
        /// <summary>
        /// Gets the save command
        /// </summary>
        /// <value>The save command.</value>
        public ICommand SaveCommand { get; private set; }
        #endregion


        #region static TabControl()
        static TabControl()
        {
            TabsProperty = DependencyProperty.Register(
                    "Tabs",
                    typeof(SeeTabs),
                    typeof(TabControl),
                    new PropertyMetadata(new SeeTabs(), OnTabsChanged));

            ActiveTabProperty = DependencyProperty.Register(
                    "ActiveTab",
                    typeof(ISeeTab),
                    typeof(TabControl),
                    new UIPropertyMetadata(null, OnActiveTabChanged, OnActiveTabChanging));

            TabHeaderTemplateProperty = DependencyProperty.Register(
                    "TabHeaderTemplate",
                    typeof(HierarchicalDataTemplate),
                    typeof(TabControl),
                    new PropertyMetadata(null));

            TabContentContainerProperty = DependencyProperty.Register(
                    "TabContentContainer",
                    typeof(DataTemplate),
                    typeof(TabControl),
                    new PropertyMetadata(null));

            FilterProperty = DependencyProperty.Register(
                "Filter",
                typeof(string),
                typeof(TabControl),
                new PropertyMetadata(OnFilterChanged));

            TreeViewTemplateProperty = DependencyProperty.Register(
                "TreeViewTemplate",
                typeof(Style),
                typeof(TabControl),
                new PropertyMetadata(null));

            // This is registered read-only, so only code holding the key can change it. Bindings
            // may read it, but cannot write it.
            HasUnsavedChangesPropertyKey = DependencyProperty.RegisterReadOnly(
                    "HasUnsavedChanges",
                    typeof(bool),
                    typeof(TabControl),
                    new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, OnHasUnsavedChangesChanged));
            // This public identifier allows reading and binding, but not SetValue.
            HasUnsavedChangesProperty = HasUnsavedChangesPropertyKey.DependencyProperty;

            HasValidationErrorsPropertyKey = DependencyProperty.RegisterReadOnly(
                    "HasValidationErrors",
                    typeof(bool),
                    typeof(TabControl),
                    new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None, OnHasValidationErrorsChanged));
            HasValidationErrorsProperty = HasValidationErrorsPropertyKey.DependencyProperty;

            // A minimum of 0 puts no lower bound on the tree column.
            MinTreeNavigationWidthProperty = DependencyProperty.Register(
                    "MinTreeNavigationWidth",
                    typeof(double),
                    typeof(TabControl),
                    new PropertyMetadata(0d));

            // The search box is shown unless this is turned off.
            IsSearchBoxVisibleProperty = DependencyProperty.Register(
                    "IsSearchBoxVisible",
                    typeof(bool),
                    typeof(TabControl),
                    new PropertyMetadata(true));


            // This makes WPF look up the default style keyed by this type, which supplies the
            // template parts named on the class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TabControl), new FrameworkPropertyMetadata(typeof(TabControl)));
        }
        #endregion


        #region public TabControl()
        /// <summary>
        /// Creates a new instance of TabControl.
        /// </summary>
        public TabControl()
        {
            // This assignment raises OnTabsChanged, which subscribes to the SeeTabs events. The
            // metadata default never raises it, and that default is one instance shared by every
            // control, so each control needs its own SeeTabs here.
            Tabs = new SeeTabs();

            CommandBinding searchCommandBinding = new CommandBinding(ApplicationCommands.Find, Search, CanSearch);
            this.CommandBindings.Add(searchCommandBinding);

            // This binding belongs to this instance, so a Save routed through this control reaches
            // these handlers for its own tabs.
            this.CommandBindings.Add(
    new CommandBinding(ApplicationCommands.Save, Save, CanSave));

            // The same Save and CanSave logic is also offered as a plain command for MVVM
            // bindings.
            SaveCommand = new DelegateCommand(Save, CanSave);


        }
        #endregion

        #region Event handling
        void Tabs_TabChanged(SeeTabs sender, ISeeTab newTab)
        {
            // Setting ActiveTab re-enters OnActiveTabChanged, which calls TryActivate with the tab
            // SeeTabs has just reported.
            ActiveTab = newTab;
        }

        void Tabs_ContentChanged(SeeTabs sender, object newContent)
        {
            ActiveContent = newContent;
        }

        void Tabs_UnsavedChanged(SeeTabs sender, bool unsaved)
        {
            // The SeeTabs state is mirrored into the read-only property, so CanSave and bindings
            // see it.
            HasUnsavedChanges = unsaved;
        }

        void Tabs_HasValidationErrorsChanged(SeeTabs sender, bool hasErrors)
        {
            HasValidationErrors = hasErrors;
        }

        #endregion

        #region public ICommand SelectedTreeItemChanged
        public ICommand SelectedTreeItemChanged { get; private set; }
        #endregion



        #region ActiveContent
        private object _ActiveContent;

        #region PropertyChanged routines
        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <value>The property value.</value>
        public object ActiveContent
        {
            get
            {
                return _ActiveContent;
            }
            set
            {
                // PropertyChanged is raised on every set, even when the same content is assigned
                // again.
                _ActiveContent = value;
                RaisePropertyChanged(() => ActiveContent);
            }
        }
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        public void RaisePropertyChanged<TProperty>(System.Linq.Expressions.Expression<System.Func<TProperty>> property)
        {
            // The expression must be a plain property access such as () => ActiveContent. Any
            // other shape leaves lambda or propertyInfo null.
            var lambda = property.Body as System.Linq.Expressions.MemberExpression;
            var propertyInfo = lambda.Member as System.Reflection.PropertyInfo;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyInfo.Name));
            }
        }
        #endregion
        #endregion
        #endregion



        #region #Dependency Properties Implementation

        #region Tabs
        /// <summary>
        /// Tabs Dependency Property
        /// </summary>
        public static readonly DependencyProperty TabsProperty;

        /// <summary>
        /// Gets or sets the Tabs property.  This dependency property
        /// indicates the AvailableTabs.
        /// </summary>
        public SeeTabs Tabs
        {
            get { return (SeeTabs)GetValue(TabsProperty); }
            set { SetValue(TabsProperty, value); }
        }

        /// <summary>
        /// Handles changes to the Tabs property.
        /// </summary>
        /// <param name="source">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnTabsChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            SeeTabs t = e.NewValue as SeeTabs;
            SeeTabs o = e.OldValue as SeeTabs;
            var p = source as TabControl;

            if (o != null)
            {
                o.TabChanged -= p.Tabs_TabChanged;
                o.ContentChanged -= p.Tabs_ContentChanged;
                o.UnsavedChanged -= p.Tabs_UnsavedChanged;
                o.HasValidationErrorsChanged -= p.Tabs_HasValidationErrorsChanged;
            }

            // Tabs must not be set to null, because the new value is subscribed without a check.
            // The old instance is unsubscribed first, so a replaced SeeTabs no longer drives this
            // control's state.
            t.ContentChanged += p.Tabs_ContentChanged;
            t.TabChanged += p.Tabs_TabChanged;
            t.UnsavedChanged += p.Tabs_UnsavedChanged;
            t.HasValidationErrorsChanged += p.Tabs_HasValidationErrorsChanged;

        }

        #endregion

        #region ActiveTab
        /// <summary>
        /// ActiveTab Dependency Property
        /// </summary>
        public static readonly DependencyProperty ActiveTabProperty;

        /// <summary>
        /// Gets or sets the ActiveTab property.  This dependency property
        /// indicates the currently selected Tab.
        /// </summary>
        public ISeeTab ActiveTab
        {
            get { return (ISeeTab)GetValue(ActiveTabProperty); }
            set { SetValue(ActiveTabProperty, value); }
        }

        /// <summary>
        /// The value passes through unchanged, so every assignment reaches OnActiveTabChanged.
        /// </summary>
        private static object OnActiveTabChanging(DependencyObject source, object e)
        {
            return (e);
        }
        /// <summary>
        /// Handles changes to the ActiveTab property.
        /// </summary>
        /// <param name="source">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnActiveTabChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            // When SeeTabs refuses the new tab, ActiveTab is set back to the tab SeeTabs still
            // holds, so bindings and the tree do not show a tab that is not active. That reset
            // runs this handler again with the current tab.
            if (!(source as TabControl).Tabs.TryActivate(e.NewValue as ISeeTab))
            {
                (source as TabControl).ActiveTab = (source as TabControl).Tabs.ActiveTab;
            }

        }

        #endregion

        #region TabHeaderTemplate
        /// <summary>
        /// TabHeaderTemplate Dependency Property
        /// </summary>
        public static readonly DependencyProperty TabHeaderTemplateProperty;

        /// <summary>
        /// Gets or sets the TabHeaderTemplate property.  This dependency property
        /// indicates the template the tabitems use for displaying their headers.
        /// </summary>
        public HierarchicalDataTemplate TabHeaderTemplate
        {
            get { return (HierarchicalDataTemplate)GetValue(TabHeaderTemplateProperty); }
            set { SetValue(TabHeaderTemplateProperty, value); }
        }

        #endregion

        #region TabContentContainer
        /// <summary>
        /// TabContentContainer Dependency Property
        /// </summary>
        public static readonly DependencyProperty TabContentContainerProperty;

        /// <summary>
        /// Gets or sets the TabContentContainer property.  This dependency property
        /// indicates the tabitems container in TabItem.Content.
        /// </summary>
        public DataTemplate TabContentContainer
        {
            get { return (DataTemplate)GetValue(TabContentContainerProperty); }
            set { SetValue(TabContentContainerProperty, value); }
        }

        #endregion

        #region Filter
        /// <summary>
        /// Filter Dependency Property
        /// </summary>
        public static readonly DependencyProperty FilterProperty;

        /// <summary>
        /// Gets or sets the Filter property.  This dependency property
        /// indicates the filter specified by the user.
        /// </summary>
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        /// <summary>
        /// Handles changes to the Filter property.
        /// </summary>
        /// <param name="source">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnFilterChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            TabControl c = source as TabControl;

            //First make all tabs and branches invisible
            IEnumerable<ISeeTab> allTabs = new List<ISeeTab>(c.Tabs.MatchAllTabs(t => true));
            // allTabs and matches are copied into lists because each is walked after the query. A
            // tab without a SearchResolver never matches a non-empty filter.
            IEnumerable<ISeeTab> matches = null;

            // An empty or whitespace filter counts every tab as a match, so clearing the box shows
            // the whole tree again.
            if (string.IsNullOrWhiteSpace(c.Filter))
            {
                matches = allTabs;
            }
            else
            {
                ISearchCriterion s = new SearchCriterion(c.Filter);
                matches = new List<ISeeTab>(c.Tabs.MatchAllTabs(t => t.SearchResolver != null ? t.SearchResolver(s) : false));
            }


            //Then make visible those tabs and branches that match the search string
            bool activated = false;

            foreach (ISeeTab tab in allTabs)
            {
                tab.Visibility = Visibility.Collapsed;
            }

            // Every match is made visible after all tabs were collapsed. With no matches the whole
            // tree stays collapsed and no tab is activated.
            foreach (ISeeTab tab in matches)
            {
                tab.Visibility = Visibility.Visible;
                // Only the first match, in MatchAllTabs order, is activated, so typing opens the
                // top hit. Later matches are only shown.
                if (!activated)
                {
                    if (c.Tabs != null)
                    {
                        c.Tabs.TryActivate(tab);
                    }
                    activated = true;
                }
                // Ancestors of a match are shown so the tree still has a visible path down to it.
                for (ISeeTab parent = tab.Parent; parent != null; parent = parent.Parent)
                {
                    parent.Visibility = Visibility.Visible;
                }
                // Only direct children of a match are shown. Grandchildren stay collapsed unless
                // they match themselves.
                foreach(ISeeTab child in tab.Children)
                {
                    child.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        #region TreeViewTemplate
        /// <summary>
        /// TreeViewTemplate Dependency Property
        /// </summary>
        public static readonly DependencyProperty TreeViewTemplateProperty;

        /// <summary>
        /// Gets or sets the TreeViewTemplate property.  This dependency property
        /// indicates the tree view template.
        /// </summary>
        public Style TreeViewTemplate
        {
            get { return (Style)GetValue(TreeViewTemplateProperty); }
            set { SetValue(TreeViewTemplateProperty, value); }
        }

        #endregion

        #region HasUnsavedChanges
        /// <summary>
        /// HasUnsavedChanges Dependency Property
        /// </summary>
        private static readonly DependencyPropertyKey HasUnsavedChangesPropertyKey;
        public static readonly DependencyProperty HasUnsavedChangesProperty;

        /// <summary>
        /// Gets or sets the HasUnsavedChanges property.  This dependency property
        /// indicates whether there are unsaved changed in the tabs automatically.
        /// </summary>
        public bool HasUnsavedChanges
        {
            get { return (bool)GetValue(HasUnsavedChangesProperty); }
            // The setter uses the key because a read-only dependency property cannot be set
            // through the public DependencyProperty.
            protected set { SetValue(HasUnsavedChangesPropertyKey, value); }
        }

        /// <summary>
        /// Handles changes to the HasUnsavedChanges property.
        /// </summary>
        /// <param name="source">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnHasUnsavedChangesChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            (source as TabControl).OnUnsavedStateChanged((bool)e.NewValue);
        }

        #endregion

        #region HasValidationErrors
        /// <summary>
        /// HasValidationErrors Dependency Property
        /// </summary>
        private static readonly DependencyPropertyKey HasValidationErrorsPropertyKey;
        public static readonly DependencyProperty HasValidationErrorsProperty;

        /// <summary>
        /// Gets or sets the HasValidationErrors property.  This dependency property
        /// indicates whether there were validation errors in the tabs automatically.
        /// </summary>
        public bool HasValidationErrors
        {
            get { return (bool)GetValue(HasValidationErrorsProperty); }
            protected set { SetValue(HasValidationErrorsPropertyKey, value); }
        }

        /// <summary>
        /// Handles changes to the HasValidationErrors property.
        /// </summary>
        /// <param name="source">The DependencyObject on which
        /// the property has changed value.</param>
        /// <param name="e">Event data that is issued by any event that
        /// tracks changes to the effective value of this property.</param>
        private static void OnHasValidationErrorsChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
        }

        public delegate void UnsavedStateChangedEventHandler(object sender, UnsavedStateChangedEventArgs e);
        public event UnsavedStateChangedEventHandler UnsavedStateChanged;
        /// <summary>
        /// The callback only runs when the value really changes, so listeners get one event per
        /// transition, not one per report from SeeTabs.
        /// </summary>
        protected virtual void OnUnsavedStateChanged(bool unsaved)
        {
            if (UnsavedStateChanged != null)
            {
                UnsavedStateChanged(this, new UnsavedStateChangedEventArgs(unsaved));
            }

        }


        #endregion

        #region MinTreeNavigationWidth
        /// <summary>
        /// MinTreeNavigationWidth Dependency Property
        /// </summary>
        public static readonly DependencyProperty MinTreeNavigationWidthProperty;

        /// <summary>
        /// Gets or sets the MinTreeNavigationWidth property.  This dependency property
        /// indicates the miminum with of the tree navigation column.
        /// </summary>
        public double MinTreeNavigationWidth
        {
            get { return (double)GetValue(MinTreeNavigationWidthProperty); }
            set { SetValue(MinTreeNavigationWidthProperty, value); }
        }

        #endregion

        #region IsSearchBoxVisible
        /// <summary>
        /// IsSearchBoxVisible Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsSearchBoxVisibleProperty;

        /// <summary>
        /// Gets or sets the IsSearchBoxVisible property.  This dependency property
        /// indicates whether the search box is visible or not.
        /// </summary>
        public bool IsSearchBoxVisible
        {
            get { return (bool)GetValue(IsSearchBoxVisibleProperty); }
            set { SetValue(IsSearchBoxVisibleProperty, value); }
        }

        #endregion
        #endregion

        #region Commands
        private void Search(object sender, ExecutedRoutedEventArgs e)
        {
            (Template.FindName("PART_FilterTextEdit", this) as Control).Focus();
        }

        private void CanSearch(object sender, CanExecuteRoutedEventArgs e)
        {
            // Find is always allowed, even when the search box is hidden.
            e.CanExecute = true;
        }


        private void Save()
        {
            Tabs.Save();
        }

        private void Save(object sender, ExecutedRoutedEventArgs e)
        {
            Save();

        }


        private bool CanSave()
        {
            // Saving needs pending changes and no validation errors. A clean page, or one with
            // errors, cannot be saved by either the routed command or SaveCommand.
            return (!HasValidationErrors) && HasUnsavedChanges;

        }

        private void CanSave(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CanSave();

        }
        #endregion

        #region OnApplyTemplate()
        /// <summary>
        /// Called when the control template has been applied, so that templated parts
        /// can be accessed.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
        #endregion

        #region LayoutPersistence

        public void RestoreLayout()
        {
            // The width saved by SaveLayout is read back from user settings.
            RestoreLayout(Properties.Settings.Default.SeeTab_TreeViewWidth);
        }

        public void RestoreLayout(double splitterPosition)
        {
            // A width of 0 or less is ignored, so a stored setting that was never written leaves
            // the template's own splitter position in place.
            if (splitterPosition > 0)
            {
                (Template.FindName("PART_LayoutBehavior", this) as LayoutGroupFixedWidthBehavior).SplitterPosition = splitterPosition;
            }
        }

        public void GetLayout(out double splitterPosition)
        {
            // This requires the template to be applied, since the behavior is looked up among the
            // template parts.
            splitterPosition = (Template.FindName("PART_LayoutBehavior", this) as LayoutGroupFixedWidthBehavior).SplitterPosition;
        }

        public void SaveLayout()
        {
            // The splitter position is written to user settings and stored at once, so the next
            // session can restore it.
            Properties.Settings.Default.SeeTab_TreeViewWidth = (Template.FindName("PART_LayoutBehavior", this) as LayoutGroupFixedWidthBehavior).SplitterPosition;
            Properties.Settings.Default.Save();
        }
        #endregion

    }

    /// <summary>
    /// This class implements the needed arguments for tabcontrol unsaved state changed events
    /// </summary>
    public sealed class UnsavedStateChangedEventArgs : EventArgs
    {
        public bool IsUnsaved { get; private set; }
        /// <summary>
        /// Only this assembly can create these arguments. The value is fixed at construction.
        /// </summary>
        internal UnsavedStateChangedEventArgs(bool unsaved)
        {
            IsUnsaved = unsaved;
        }
    }
}
