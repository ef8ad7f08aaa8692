/*
 * Header whose layout is any control type that can be built with a parameterless constructor. The
 * constructor builds one instance of T per header and sets its DataContext to the header, so the
 * control's bindings read Header and the other header properties.
 */
using System.Windows.Controls;

namespace SeeCommon.TabControl.Header
{
    public class CustomTab<T> : SeeTabHeaderBase where T : Control, new()
    {
        /// <summary>
        /// Holds the layout for the custom item.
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

        public CustomTab(string header)
        {
            this.Header = header;
            this.HeaderLayout = new T
            {
                DataContext = this
            };
        }
    }
}
