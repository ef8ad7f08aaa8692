/*
 * Builds the about window in code from its DataContext. Each time the context changes, Build puts
 * a new Canvas in as content, paints the background image on it and sizes the canvas to the image.
 * It then places one TextBlock per element at that element's position.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace SeeCommon.AboutDialog
{
    /// <summary>
    /// The about dialog window: the background image and the texts of the about dialog data, each
    /// at its position.
    /// </summary>
    public class AboutDialog : Window
    {
        public AboutDialog()
        {
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = false;
            // Runs on every DataContext change. A context that is not an IAboutDialogViewModel
            // arrives as null and leaves an empty canvas.
            DataContextChanged += (s, e) => Build(e.NewValue as IAboutDialogViewModel);
        }

        private void Build(IAboutDialogViewModel viewModel)
        {
            Canvas canvas = new Canvas();
            // Content is replaced before the null check, so texts from the previous model
            // disappear even when the new one has no data.
            Content = canvas;
            if (viewModel == null || viewModel.AboutDialogData == null)
                return;
            Data.IAboutDialogData data = viewModel.AboutDialogData;
            if (data.BackgroundImage != null)
            {
                canvas.Background = data.BackgroundImage.Image;
                canvas.Width = data.BackgroundImage.Width;
                canvas.Height = data.BackgroundImage.Height;
            }
            foreach (Data.IAboutDialogElement element in data.Elements)
            {
                TextBlock text = new TextBlock { Text = element.DisplayText };
                // Position is in canvas coordinates and sets the text's top-left corner.
                Canvas.SetLeft(text, element.Position.X);
                Canvas.SetTop(text, element.Position.Y);
                canvas.Children.Add(text);
            }
        }
    }
}
