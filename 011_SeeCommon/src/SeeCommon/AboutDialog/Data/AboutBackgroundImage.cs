/*
 * Wraps an About-dialog background in a WPF ImageBrush. The constructors accept a file path, a
 * GDI+ Bitmap, an existing brush or a raw bitmap handle. The Width and Height properties report
 * the pixel size of the image.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SeeCommon.AboutDialog.Data {
    public class AboutBackgroundImage : IAboutBackgroundImage {
        public AboutBackgroundImage(string imagePath) {
            this.Image = new ImageBrush();
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            // With OnLoad, the image is read fully during EndInit, so the file can be changed or
            // deleted afterwards.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            // new Uri needs an absolute path or URI. A relative path throws a UriFormatException.
            bitmapImage.UriSource = new Uri(imagePath);
            bitmapImage.EndInit();
            this.Image.ImageSource = bitmapImage;
        }

        public AboutBackgroundImage(System.Drawing.Bitmap bitmap) {
            this.Image = new ImageBrush();
            var image = new BitmapImage();
            var stream = new System.IO.MemoryStream();
            // The GDI+ bitmap is copied into memory as BMP so that WPF can decode it.
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
            image.BeginInit();
            // Save leaves the stream position at the end, so it is moved back to the start before
            // WPF reads it.
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            image.StreamSource = stream;
            image.EndInit();
            this.Image.ImageSource = image;
        }

        public AboutBackgroundImage(System.Windows.Media.ImageBrush image) {
            this.Image = image;
        }

        public AboutBackgroundImage(long image) {
            this.Image = new ImageBrush();
            var bitmapImage = new BitmapImage();
            // The long is treated as a GDI bitmap handle. FromHbitmap makes a GDI+ copy of it,
            // which is then converted through a BMP stream the same way as in the Bitmap
            // constructor.
            var bitmap = System.Drawing.Image.FromHbitmap(new IntPtr(image));
            var stream = new System.IO.MemoryStream();
            bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
            bitmapImage.BeginInit();
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            bitmapImage.StreamSource = stream;
            bitmapImage.EndInit();
            this.Image.ImageSource = bitmapImage;
        }

        public ImageBrush Image { get; set; }

        /// <summary>
        /// These are pixels, not device-independent units. The value is 0 when there is no brush or
        /// when its source is not a BitmapSource.
        /// </summary>
        public double Width => (this.Image?.ImageSource as BitmapSource)?.PixelWidth ?? 0;

        public double Height => (this.Image?.ImageSource as BitmapSource)?.PixelHeight ?? 0;
    }
}
