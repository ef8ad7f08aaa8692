using System.Linq.Expressions;
using System.Windows.Controls;

namespace SeeCommon.TabControl.Header
{
    /// <summary>
    /// Describes the layout of a common tab that is not a <see cref="ISeeGroupTab"/>
    /// </summary>
    public class StandardTab : SeeTabHeaderBase
    {
        /// <summary>
        /// Holds the layout for the standard item.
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
        /// Initializes a new instance of the <see cref="StandardTab" /> class.
        /// </summary>
        /// <param name="header">The header string to display.</param>
        public StandardTab(string header)
        {
            this.Header = header;
            // The view's DataContext is this header, so changes to Header show up through its
            // binding.
            this.HeaderLayout = new StandardTabView
            {
                DataContext = this
            };
        }
    }
}
