/*
 * Code-behind for a dialog window whose content is defined in XAML; the constructor only loads
 * that markup.
 */
using DevExpress.Xpf.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SeePropertyCard.PropertyGrid.Editors
{
    /// <summary>
    /// Interaction logic for MultilineStringPropertyEditorView.xaml
    /// </summary>
    public partial class MultilineStringPropertyEditorView : DXWindow
    {
        public MultilineStringPropertyEditorView()
        {
            InitializeComponent();
        }
    }
}
