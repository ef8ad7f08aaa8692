/*
 * Supplies the options step of the fluent chain that AboutDialogBuilder.AddElement(string) and
 * AddHyperlinkElement(string) return after the element is already stored in the dialog data. The
 * constructor gives the element a new AboutFont and keeps a reference to it, so each font setter
 * changes the stored element directly. SetPosition ends the chain by handing back the originating
 * builder.
 */
using System.Windows;
using System.Windows.Media;
using SeeCommon.AboutDialogEx.Data;

namespace SeeCommon.AboutDialogEx.Builder
{
    /// <summary>
    /// Internal class used as an internal state holder. 
    /// This class contains a body of logic regarding setting IAboutDialogElement object options
    /// </summary>
    internal class DialogBuilderElementOptions : IDialogBuilderElementOptions
    {
        #region Fields

        /// <summary>
        /// holder for configuration data
        /// </summary>
        private IAboutDialogElement aboutDialogElement;
        /// <summary>
        /// Returned by SetPosition so the caller can go on adding elements on the same builder.
        /// </summary>
        private IAboutDialogBuilder dialogBuilder;
        private IAboutFont aboutFont;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Discards any font the element already had; the element's Font and the aboutFont field
        /// are the same object, so later setters write through to the element.
        /// </summary>
        public DialogBuilderElementOptions(IAboutDialogBuilder dialogBuilder, IAboutDialogElement aboutDialogElement)
        {
            this.dialogBuilder = dialogBuilder;
            this.aboutDialogElement = aboutDialogElement;
            this.aboutDialogElement.Font = aboutFont = new AboutFont();
        }

        #region IDialogBuilderElementOptions Members

        public IDialogBuilderElementOptions SetFontColor(SolidColorBrush brush)
        {
            aboutFont.FontColor = brush;

            return this;
        }

        public IDialogBuilderElementOptions SetFontSize(int fontSize)
        {
            aboutFont.FontSize = fontSize;

            return this;
        }

        public IDialogBuilderElementOptions SetFontStyle(FontStyle fontStyle)
        {
            aboutFont.FontStyle = fontStyle;

            return this;
        }

        public IDialogBuilderElementOptions SetFontWeight(FontWeight fontWeight)
        {
            aboutFont.FontWeight = fontWeight;

            return this;
        }

        /// <summary>
        /// Builds a FontFamily from the given name.
        /// </summary>
        public IDialogBuilderElementOptions SetFontFamily(string familyName)
        {
            aboutFont.FontFamily = new FontFamily(familyName);

            return this;
        }

        public IDialogBuilderElementOptions SetFontFamily(FontFamily fontFamily)
        {
            aboutFont.FontFamily = fontFamily;

            return this;
        }

        /// <summary>
        /// The integer coordinates become a WPF Point of doubles, so SetPosition(10, 20) stores
        /// (10.0, 20.0). This returns the builder rather than this options object, so it must be
        /// the last option call.
        /// </summary>
        public IAboutDialogBuilder SetPosition(int x, int y)
        {
            this.aboutDialogElement.Position = new Point(x, y);

            return this.dialogBuilder;
        }
        #endregion IDialogBuilderElementOptions Members

        #endregion Methods
    }
}
