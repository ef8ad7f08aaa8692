/*
 * Text shown in the about dialog at a WPF Point, with its own font settings.
 */
using System.Windows;

namespace SeeCommon.AboutDialog.Data
{
    public interface IAboutDialogElement
    {
        Point Position { get; set; }
        string DisplayText { get; set; }
        IAboutFont Font { get; set; }
    }
}
