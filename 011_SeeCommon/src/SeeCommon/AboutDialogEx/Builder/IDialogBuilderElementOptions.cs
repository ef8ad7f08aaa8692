/*
 * Per-element options returned by the extended builder's AddElement(string). Font setters chain on
 * these options, and SetPosition returns the builder, ending that element.
 */
using System.Windows;
using System.Windows.Media;

namespace SeeCommon.AboutDialogEx.Builder
{
    public interface IDialogBuilderElementOptions
    {
        IDialogBuilderElementOptions SetFontSize(int fontSize);
        IDialogBuilderElementOptions SetFontStyle(FontStyle fontStyle);
        IDialogBuilderElementOptions SetFontColor(SolidColorBrush brush);
        IDialogBuilderElementOptions SetFontWeight(FontWeight fontWeight);
        IDialogBuilderElementOptions SetFontFamily(string familyName);
        /// <summary>
        /// The family can be given by name or as a WPF FontFamily object.
        /// </summary>
        IDialogBuilderElementOptions SetFontFamily(FontFamily fontFamily);

        IAboutDialogBuilder SetPosition(int x, int y);
    }
}
