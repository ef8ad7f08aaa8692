/*
 * Tab that owns a view of type T, created with its parameterless constructor the first time
 * InitializeContent is called. A view model passed to the constructor becomes the view's
 * DataContext; if the DataContext is then a SeeViewModelBase, the tab sets itself as its TabItem
 * and initializes it. The IContent accessors return null until the view exists.
 */
using SeeCommon.TabControl;
using SeeCommon.TabControl.Header;

namespace SeeCommon.TabControl.Tab
{
    public class SeeContentTab<T> : SeeTabBase, ISeeContentTab<T> where T : System.Windows.FrameworkElement, new()
    {
        private T _Content;
        private object viewModel;

        internal SeeContentTab(ISeeTab parent, SeeTabs rootCollection, SeeTabHeaderBase header,object viewModel=null)
            : base(parent, rootCollection, header)
        {
            this.viewModel = viewModel;
        }


        public T Content
        {
            get { return _Content; }
            private set
            {
                _Content = value;
                RaisePropertyChanged(() => Content);
            }
        }

        void IContent.InitializeContent()
        {
            // Returning early keeps the same view and view model on repeated calls instead of
            // building new ones.
            if (Content != null)
            {
                return;
            }

            // Create new instance of content
            Content = new T();

            // Without a supplied view model the view keeps whatever DataContext its own
            // constructor set.
            if (viewModel != null)
            {
                Content.DataContext = viewModel;
            }

            // Associate more view model for navigation received
            if (Content.DataContext is SeeViewModelBase)
            {
                (Content.DataContext as SeeViewModelBase).TabItem = this;
                (Content.DataContext as SeeViewModelBase).Initialize();
            }
        }

        SeeViewModelBase IContent.GetViewModelBase()
        {
            var viewModel = Content != null ? Content.DataContext : null;

            if (viewModel == null)
            {
                return null;
            }

            return viewModel as SeeViewModelBase;
        }


        object IContent.GetViewModel()
        {
            if (Content == null)
            {
                return null;
            }

            return Content.DataContext;
        }

        object IContent.GetView()
        {
            return Content;
        }
    }
}
