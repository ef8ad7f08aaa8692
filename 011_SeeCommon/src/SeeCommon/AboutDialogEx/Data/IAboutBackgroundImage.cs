/*
 * A background image held as a settable WPF brush, with read-only width and height.
 */
using System.Windows;
using System.Windows.Media;

namespace SeeCommon.AboutDialogEx.Data
{
    public interface IAboutBackgroundImage
    {
        double Height { get; }
        ImageBrush Image { get; set; }
        double Width { get; }
    }
}
