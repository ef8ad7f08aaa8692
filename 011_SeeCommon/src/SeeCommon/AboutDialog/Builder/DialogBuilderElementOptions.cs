/*
 * Sets the font and position of a single About-dialog element through chained calls, then returns
 * control to the builder it came from.
 */
namespace SeeCommon.AboutDialog.Builder {
    using System.Windows.Media;

    /// <summary>
    /// The font object is shared with the element, so every setter changes the element directly.
    /// SetPosition has to come last because it returns the builder instead of these options.
    /// </summary>
    internal class DialogBuilderElementOptions : IDialogBuilderElementOptions {
        private Data.IAboutDialogElement aboutDialogElement;
        private IAboutDialogBuilder dialogBuilder;
        private Data.IAboutFont aboutFont;

        public DialogBuilderElementOptions(IAboutDialogBuilder dialogBuilder, Data.IAboutDialogElement aboutDialogElement) {
            this.dialogBuilder = dialogBuilder;
            this.aboutDialogElement = aboutDialogElement;
            // The element's existing font is replaced here with a new AboutFont that has default
            // values. Any font set on the element earlier is lost.
            aboutDialogElement.Font = aboutFont = new Data.AboutFont();
        }

        public IDialogBuilderElementOptions SetFontColor(SolidColorBrush brush) {
            aboutFont.FontColor = brush;
            return this;
        }

        public IDialogBuilderElementOptions SetFontSize(int fontSize) {
            aboutFont.FontSize = fontSize;
            return this;
        }

        public IDialogBuilderElementOptions SetFontStyle(System.Windows.FontStyle fontStyle) {
            aboutFont.FontStyle = fontStyle;
            return this;
        }

        public IDialogBuilderElementOptions SetFontWeight(System.Windows.FontWeight fontWeight) {
            aboutFont.FontWeight = fontWeight;
            return this;
        }

        public IDialogBuilderElementOptions SetFontFamily(string familyName) {
            aboutFont.FontFamily = new FontFamily(familyName);
            return this;
        }

        public IDialogBuilderElementOptions SetFontFamily(FontFamily fontFamily) {
            aboutFont.FontFamily = fontFamily;
            return this;
        }

        public IAboutDialogBuilder SetPosition(int x, int y) {
            // The integer coordinates are widened to the doubles that Point stores, so (10, 20)
            // becomes (10.0, 20.0).
            aboutDialogElement.Position = new System.Windows.Point(x, y);
            return this.dialogBuilder;
        }
    }
}
