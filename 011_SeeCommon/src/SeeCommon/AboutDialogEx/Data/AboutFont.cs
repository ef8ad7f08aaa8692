/*
 * Font settings for an About-dialog element in the AboutDialogEx namespace, filled with defaults
 * when it is created.
 */
using System.Windows;
using System.Windows.Media;

namespace SeeCommon.AboutDialogEx.Data {
    public class AboutFont : IAboutFont {
        public float FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        public FontWeight FontWeight { get; set; }

        public System.Windows.Media.SolidColorBrush FontColor { get; set; }

        public System.Windows.Media.FontFamily FontFamily { get; set; }

        /// <summary>
        /// The defaults are size 12, normal weight and style, and a black brush. The font family is
        /// created from the name string given here.
        /// </summary>
        public AboutFont() {
            this.FontSize = 12;
            this.FontWeight = FontWeights.Normal;
            this.FontStyle = FontStyles.Normal;
            this.FontColor = Brushes.Black;
            this.FontFamily = new FontFamily("Sagoe UI");
        }
    }
}
