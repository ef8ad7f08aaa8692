using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Timers;

namespace SeeCommon.FormatDefinition
{
    public partial class BlockProperty : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal BlockProperty()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add a Property UI
        /// </summary>
        /// <param name="element">The Property UI to be added</param>
        public void AddPropertyGUI(FrameworkElement element)
        {
            // Ensures at least 3 units of margin on left and right and keeps top and bottom from
            // going below 0.
            element.Margin = new Thickness(Math.Max(element.Margin.Left,3), Math.Max(element.Margin.Top,0), Math.Max(element.Margin.Right,3), Math.Max(element.Margin.Bottom,0));
            DockPanel.SetDock(element, Dock.Top);
            PropertyPanel.Children.Add(element);
        }

        /// <summary>
        /// Event Handler
        /// Close the window when cancel or ok buttons are clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event Arg</param>
        private void OnCloseDialog(object sender, RoutedEventArgs e)
        {
            // Cancel, and closing through IsCancel, both give false; only the OK button gives
            // true.
            DialogResult = sender == OKButton;
            
            BaseBlock block = (BaseBlock)this.Tag;
            // Properties are updated on both paths with the UI removed; apply is true only for OK,
            // and only then is the example refreshed here.
            block.UpdateProperty(sender == OKButton, true);
            this.Close();
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The size after loading becomes the minimum, so the dialog can grow but never shrink
            // below its first size.
            MinHeight = Height;
            MinWidth = Width;          
        }
    }
}
