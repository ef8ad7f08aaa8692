/*
 * Font settings for an about-dialog element in WPF types. FontSize is a float, while the builder's
 * SetFontSize takes an int.
 */
using System.Windows;
using System.Windows.Media;

namespace SeeCommon.AboutDialog.Data
{
    public interface IAboutFont
    {
        SolidColorBrush FontColor { get; set; }
        float FontSize { get; set; }
        FontStyle FontStyle { get; set; }
        FontWeight FontWeight { get; set; }
        FontFamily FontFamily { get; set; }
    }
}
