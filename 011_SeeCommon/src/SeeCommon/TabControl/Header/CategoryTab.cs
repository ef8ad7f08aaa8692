using System.Windows.Controls;

namespace SeeCommon.TabControl.Header
{
    /// <summary>
    /// Describes the layout of a category tab, used as header of a <see cref="ISeeGroupTab"/>
    /// </summary>
    public class CategoryTab : SeeTabHeaderBase
    {
        /// <summary>
        /// Holds the layout for the category item.
        /// </summary>
        private Control _HeaderLayout;
        public override Control HeaderLayout
        {
            get { return _HeaderLayout; }
            protected set
            {
                _HeaderLayout = value;
                RaisePropertyChanged(() => HeaderLayout);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CategoryTab" /> class.
        /// </summary>
        /// <param name="header">The header string to display.</param>
        public CategoryTab(string header)
        {
            this.Header = header;
            // The view binds to this header, so it is created after Header has been set.
            this.HeaderLayout = new CategoryTabView
            {
                DataContext = this
            };
        }
    }
}
