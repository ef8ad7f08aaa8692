using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SeeCommon.AboutDialogEx.Data
{
    /// <summary>
    /// Plain data holder of the about dialog: language, background, elements in the order added and
    /// the paths of the legal documents.
    /// </summary>
    public class AboutDialogData : IAboutDialogData
    {
        public AboutDialogData()
        {
            this.Elements = new ObservableCollection<IAboutDialogElement>();
        }

        public CultureInfo Language { get; set; }

        public AboutBackgroundImage BackgroundImage { get; set; }

        public ObservableCollection<IAboutDialogElement> Elements { get; set; }

        public string EnclosedLicensesDirectoryPath { get; set; }

        public string EndUserLicenseAgreementFilePath { get; set; }

        public string LegalRightsFilePath { get; set; }

        public string PrivacyInformationFilePath { get; set; }

        public bool IsProtectionInformationAvailable { get; set; }

        public void AddElement(IAboutDialogElement aboutDialogElement) => this.Elements.Add(aboutDialogElement);
    }

    /// <summary>
    /// The background image as an ImageBrush, made the same ways as the about dialog's one (file,
    /// brush, GDI bitmap or bitmap handle). Width and Height are its pixel size.
    /// </summary>
    public class AboutBackgroundImage : IAboutBackgroundImage
    {
        public AboutBackgroundImage(string imagePath) : this(new AboutDialog.Data.AboutBackgroundImage(imagePath).Image) { }

        public AboutBackgroundImage(System.Drawing.Bitmap bitmap) : this(new AboutDialog.Data.AboutBackgroundImage(bitmap).Image) { }

        public AboutBackgroundImage(long image) : this(new AboutDialog.Data.AboutBackgroundImage(image).Image) { }

        public AboutBackgroundImage(ImageBrush image)
        {
            this.Image = image;
        }

        public ImageBrush Image { get; set; }

        public double Width => this.Image != null ? ((BitmapSource)this.Image.ImageSource).PixelWidth : 0;

        public double Height => this.Image != null ? ((BitmapSource)this.Image.ImageSource).PixelHeight : 0;
    }

    public class AboutDialogElement : IAboutDialogElement
    {
        public string DisplayText { get; set; }

        public IAboutFont Font { get; set; }

        public Point Position { get; set; }
    }

    /// <summary>
    /// An about dialog element shown as a hyperlink.
    /// </summary>
    public interface IHyperlinkAboutDialogElement : IAboutDialogElement
    {
    }

    public class HyperlinkAboutDialogElement : AboutDialogElement, IHyperlinkAboutDialogElement
    {
    }
}
