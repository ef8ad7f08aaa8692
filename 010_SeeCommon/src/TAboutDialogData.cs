using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SeeCommon.Properties;

namespace SeeCommon.Data
{
    public class TAboutDialogData
    {
        private string buildDisplayValue;
        private string build;

        public TAboutDialogData()
        {
            VersionTextPosition = new Point(10, 35);
            BuildTextPosition = new Point(10, 20);
            LinkTextPosition = new Point(10, 5);
            CopyrightText = Resources.Copyright_Text;
        }

        public TAboutFont VersionTextFont { get; set; }

        public TAboutFont BuildTextFont { get; set; }

        public TAboutFont LinkTextFont { get; set; }

        public Point VersionTextPosition { get; set; }

        public Point BuildTextPosition { get; set; }

        public Point LinkTextPosition { get; set; }

        public string CopyrightText { get; set; }

        public string Version { get; set; }

        public string Build
        {
            get { return build; }
            set
            {
                build = value;
                // Setting Build recomputes the display text. For example, a label "Build" and a
                // value "1234" give "Build 1234". A value assigned directly to BuildDisplayValue
                // is overwritten by the next Build assignment.
                buildDisplayValue = Resources.About_Build + " " + build;
            }
        }

        public string Link { get; set; }

        public string BuildDisplayValue
        {
            get { return buildDisplayValue; }
            set { buildDisplayValue = value; }
        }

        public Visibility TechInfoBtnVisibility
        {
            // Leaving TechInfoDialogData null collapses the button, so no tech info dialog can be
            // opened from it.
            get { return TechInfoDialogData == null ? Visibility.Collapsed : Visibility.Visible; }
        }

        public TAboutBackgroundImage BackgroundData { get; set; }

        public TTechnicalInformationDlgData TechInfoDialogData { get; set; }
    }

    public class TAboutBackgroundImage
    {
        public TAboutBackgroundImage(string A_strImgPath)
        {
            Image = new ImageBrush();
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad reads the whole image during EndInit, so the file is not held open
            // afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            // The string must be an absolute path or URI; a relative path makes the Uri
            // constructor throw UriFormatException.
            bitmap.UriSource = new Uri(A_strImgPath);
            bitmap.EndInit();
            Image.ImageSource = bitmap;
        }

        public TAboutBackgroundImage(ImageBrush A_Image)
        {
            Image = A_Image;
        }

        public TAboutBackgroundImage(long A_Image)
        {
            // The long value is treated as an HBITMAP handle and converted into a GDI+ bitmap.
            System.Drawing.Bitmap gdiBitmap = System.Drawing.Image.FromHbitmap(new IntPtr(A_Image));
            Image = new ImageBrush();

            MemoryStream stream = new MemoryStream();
            // The GDI+ bitmap is re-encoded as BMP into memory so that WPF can decode it.
            gdiBitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);

            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // Save leaves the position at the end, so the stream is rewound before the decoder
            // reads it.
            stream.Seek(0, SeekOrigin.Begin);
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            Image.ImageSource = bitmap;
        }

        public ImageBrush Image { get; set; }

        public double Width
        {
            // A brush with no bitmap source gives 0.
            get { return (Image?.ImageSource as BitmapSource)?.PixelWidth ?? 0; }
        }

        public double Height
        {
            get { return (Image?.ImageSource as BitmapSource)?.PixelHeight ?? 0; }
        }
    }

    public class TAboutFont
    {
        public float FontSize { get; set; }

        public FontStyle FontStyle { get; set; }

        public FontWeight FontWeight { get; set; }

        public SolidColorBrush FontColor { get; set; }

        /// <summary>
        /// Defaults give 12-point, normal-weight, upright black text.
        /// </summary>
        public TAboutFont()
        {
            FontSize = 12f;
            FontWeight = FontWeights.Normal;
            FontStyle = FontStyles.Normal;
            FontColor = Brushes.Black;
        }
    }
}
