using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using SeeCommon.TabControl.Header;
using SeeCommon.TabControl.Search;

namespace SeeCommon.TabControl.Tab
{
    /// <summary>
    /// A tab of the tree-like tab control: its place in the tree, its header and its state.
    /// </summary>
    public interface ISeeTab : INotifyPropertyChanged
    {
        ISeeTab Parent { get; }
        ISeeTabsCollection Children { get; }
        SeeTabs RootCollection { get; }
        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        Visibility Visibility { get; set; }
        SeeTabHeaderBase Header { get; set; }
        string SearchTags { get; set; }
        Func<ISearchCriterion, bool> SearchResolver { get; set; }
    }

    /// <summary>
    /// A tab that only groups child tabs.
    /// </summary>
    public interface ISeeGroupTab : ISeeTab
    {
    }

    /// <summary>
    /// Lets the root collection change a tab's selection flag without activating it.
    /// </summary>
    public interface ISeeTabExtension
    {
        void SetSelection(bool value);
    }

    /// <summary>
    /// The child tabs of a tab, with search and creation of new child tabs.
    /// </summary>
    public interface ISeeTabsCollection : IList<ISeeTab>
    {
        ISeeTab Owner { get; }
        ISeeTab MatchSingleTab(Func<ISeeTab, bool> predicate);
        T MatchSingleTab<T>() where T : SeeViewModelBase;
        IEnumerable<ISeeTab> MatchAllTabs(Func<ISeeTab, bool> predicate);
        ISeeGroupTab AddGroupTab(SeeTabHeaderBase header);
        ISeeGroupTab AddGroupTab(string header);
        ISeeContentTab<T> AddContentTab<T>(SeeTabHeaderBase header) where T : FrameworkElement, new();
        ISeeContentTab<T> AddContentTab<T>(string header) where T : FrameworkElement, new();
        ISeeContentTab<T> AddContentTab<T>(SeeTabHeaderBase header, object viewModel) where T : FrameworkElement, new();
        ISeeContentTab<T> AddContentTab<T>(string header, object viewModel) where T : FrameworkElement, new();
    }
}
