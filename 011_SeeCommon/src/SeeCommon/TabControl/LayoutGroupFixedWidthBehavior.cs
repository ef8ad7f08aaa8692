using System.Windows;
using System.Windows.Interactivity;
using DevExpress.Xpf.LayoutControl;

namespace SeeCommon.TabControl
{
    /// <summary>
    /// Pins a layout group's width and exposes it as a splitter position that can be bound.
    /// </summary>
    public class LayoutGroupFixedWidthBehavior : Behavior<LayoutGroup>
    {
        /// <summary>
        /// Get/set properties
        /// </summary>
        public double SplitterPosition
        {
            // Reads 0 while detached; a value set while detached is ignored.
            get { return AssociatedObject == null ? 0 : AssociatedObject.Width; }
            set { if (AssociatedObject != null) AssociatedObject.Width = value; }
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// 
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            base.OnAttached();
            // ActualWidth is read on Loaded rather than here, once the group has been laid out.
            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        /// <summary>
        /// Fixes the group width to its actual width when no position is set
        /// </summary>
        void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            if (SplitterPosition == 0 || double.IsNaN(SplitterPosition))
            {
                AssociatedObject.Width = AssociatedObject.ActualWidth;
            } 
        }
    }
}
