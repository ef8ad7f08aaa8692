/*
 * Plain data for one positioned line of About-dialog text. The hyperlink subclass adds no members
 * and is recognized only by its type.
 */
using System.Windows;

namespace SeeCommon.AboutDialog.Data {
    public class AboutDialogElement : Data.IAboutDialogElement {

        public string DisplayText { get; set; }

        public IAboutFont Font { get; set; }

        public Point Position { get; set; }
    }

    /// <summary>
    /// The composer creates this type for the link label, so consumers can tell a link apart from
    /// plain text by checking the type.
    /// </summary>
    public class HyperlinkAboutDialogElement : Data.AboutDialogElement, IHyperlinkAboutDialogElement {
    }
}
