/*
 * Builds the viewer in code and binds by property name to the DataContext: Documents and
 * SelectedDocument feed the combo box, and SelectedDocument.Content feeds the read-only text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace SeeCommon.DocumentViewerDlg
{
    /// <summary>
    /// The document viewer window: the list of documents and the selected one's text.
    /// </summary>
    public class DocumentViewerDialog : Window
    {
        public DocumentViewerDialog()
        {
            Width = 700;
            Height = 500;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;

            DockPanel panel = new DockPanel { Margin = new Thickness(8) };
            ComboBox documents = new ComboBox { DisplayMemberPath = "Name", Margin = new Thickness(0, 0, 0, 8) };
            documents.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Documents"));
            // TwoWay, so picking a document updates the view model, and selecting one in the view
            // model after a read shows it in the combo box.
            documents.SetBinding(Selector.SelectedItemProperty, new Binding("SelectedDocument") { Mode = BindingMode.TwoWay });
            DockPanel.SetDock(documents, Dock.Top);
            TextBox text = new TextBox
            {
                IsReadOnly = true,
                TextWrapping = TextWrapping.Wrap,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            // OneWay because the text is read-only; while no document is selected the path does
            // not resolve and the box stays empty.
            text.SetBinding(TextBox.TextProperty, new Binding("SelectedDocument.Content") { Mode = BindingMode.OneWay });
            panel.Children.Add(documents);
            // Added last, so the DockPanel lets the text fill the space below the combo box.
            panel.Children.Add(text);
            Content = panel;
        }
    }
}
