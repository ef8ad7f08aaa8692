/*
 * Tests the PDF to picture converter on a small blank PDF written for each test into its own
 * temporary folder. The batch call Export2Pictures writes the chosen pages as picture files at a
 * given resolution and returns false on bad input. The dialog call Export2Picture is driven
 * through its modal form and returns the path of the file it wrote.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SeePdfConverter;
using Xunit;

namespace HostDialogs.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a new folder and Dispose deletes
    /// it with everything in it.
    /// </summary>
    public class PdfConverterTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "pdfconv-" + Guid.NewGuid().ToString("N"));
        private readonly string pdf;

        public PdfConverterTests()
        {
            Directory.CreateDirectory(folder);
            pdf = Path.Combine(folder, "doc.pdf");
            // Every test starts with a two-page document named doc.pdf.
            WritePdf(pdf, 2);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A minimal valid PDF of blank pages, 200 x 100 points each.
        /// </summary>
        private static void WritePdf(string path, int pages)
        {
            List<string> objects = new List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            // The catalog is object 1 and the page tree object 2, so the pages are objects 3 up to
            // pages + 2.
            objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(3, pages).Select(i => i + " 0 R")) + "] /Count " + pages + " >>");
            for (int i = 0; i < pages; ++i)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100] /Resources << >> >>");
            }

            StringBuilder text = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; ++i)
            {
                // The offset of each object is taken before it is written. The text is ASCII, so
                // the character count equals the byte offset that the xref table needs.
                offsets.Add(text.Length);
                text.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            // startxref has to point at the xref keyword, so its position is kept here.
            int xref = text.Length;
            // The table starts at object 0, the required free entry, so it has objects.Count + 1
            // entries.
            text.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                // Each xref entry is a 10-digit offset, generation 00000 and "n" for an object in
                // use.
                text.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            text.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(path, text.ToString(), Encoding.ASCII);
        }

        private static Size PictureSize(string file)
        {
            // The image is disposed before returning so the file is not left locked and the folder
            // can be deleted.
            using (Image image = Image.FromFile(file))
            {
                return image.Size;
            }
        }

        [Fact]
        public void ChosenPagesAreWrittenAsPicturesAtTheResolution()
        {
            SeePdfTools tools = new SeePdfTools();
            string output = Path.Combine(folder, "out");

            // At 72 dpi one point is one pixel, so a 200 x 100 pt page becomes 200 x 100 pixels.
            // Files are named after the input, then the page number and the format.
            Assert.True(tools.Export2Pictures(pdf, output, SeePdfTools.PictureFormat.png, 72, new List<int> { 1, 2 }));
            Assert.Equal(new Size(200, 100), PictureSize(Path.Combine(output, "doc_1.png")));
            Assert.Equal(new Size(200, 100), PictureSize(Path.Combine(output, "doc_2.png")));

            Assert.True(tools.Export2Pictures(pdf, output, SeePdfTools.PictureFormat.jpeg, 36, new List<int> { 2 }));
            // 36 dpi is half of 72, so the page is 100 x 50 pixels.
            Assert.Equal(new Size(100, 50), PictureSize(Path.Combine(output, "doc_2.jpeg")));
            // Only the pages asked for are written.
            Assert.False(File.Exists(Path.Combine(output, "doc_1.jpeg")));

            Assert.True(tools.Export2Pictures(pdf, output, SeePdfTools.PictureFormat.bmp, 144, new List<int> { 1 }));
            using (Image image = Image.FromFile(Path.Combine(output, "doc_1.bmp")))
            {
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Bmp, image.RawFormat);
                // 144 dpi gives 400 x 200, twice the points.
                Assert.Equal(new Size(400, 200), image.Size);
            }
        }

        [Fact]
        public void BatchRefusesMissingPagesUnwritableFormatAndNonPdf()
        {
            SeePdfTools tools = new SeePdfTools();
            string output = Path.Combine(folder, "out");
            // The document has no page 3.
            Assert.False(tools.Export2Pictures(pdf, output, SeePdfTools.PictureFormat.png, 72, new List<int> { 3 }));
            Assert.False(tools.Export2Pictures(pdf, output, SeePdfTools.PictureFormat.emf, 72, new List<int> { 1 }));

            string notPdf = Path.Combine(folder, "note.pdf");
            File.WriteAllText(notPdf, "not a pdf");
            Assert.False(tools.Export2Pictures(notPdf, output, SeePdfTools.PictureFormat.png, 72, new List<int> { 1 }));
            // None of the three failing calls wrote a file: the folder is either missing or empty.
            Assert.False(Directory.Exists(output) && Directory.EnumerateFiles(output).Any());
        }

        [Fact]
        public void PictureIsExportedThroughTheDialog()
        {
            SeePdfTools tools = new SeePdfTools();
            string target = Path.Combine(folder, "page2.png");
            string result = null;

            // An empty output path opens the dialog. The handler acts only on the converter form
            // and ignores any other modal form.
            UiDriver.CloseModals(() => result = tools.Export2Picture(pdf, ""), form =>
            {
                if (form is SeePdfConverterDialog)
                {
                    Assert.Equal(pdf, UiDriver.Find<TextBox>(form, "inputFileCtrl").Text);
                    UiDriver.Find<TextBox>(form, "pagesCtrl").Text = "2";
                    // 36 dpi gives a 100 x 50 picture, as checked below.
                    UiDriver.Find<NumericUpDown>(form, "resolutionCtrl").Value = 36;
                    UiDriver.Find<TextBox>(form, "outputFileCtrl").Text = target;
                    UiDriver.Find<Button>(form, "okCtrl").PerformClick();
                }
            });

            // The path typed into the dialog is the one returned.
            Assert.Equal(target, result);
            Assert.Equal(new Size(100, 50), PictureSize(target));
        }

        /// <summary>Several pages get numbered files; the host is told of the first page's.</summary>
        [Fact]
        public void SeveralPagesThroughTheDialogReturnTheFirstPagesFile()
        {
            string result = null;
            UiDriver.CloseModals(() => result = new SeePdfTools().Export2Picture(pdf, ""), form =>
            {
                if (form is SeePdfConverterDialog)
                {
                    UiDriver.Find<TextBox>(form, "pagesCtrl").Text = "1-2";
                    UiDriver.Find<Button>(form, "okCtrl").PerformClick();
                }
            });

            // With no output file given, numbered files go next to the input, and the path of page
            // 1's file is returned.
            Assert.Equal(Path.Combine(folder, "doc_1.png"), result);
            Assert.True(File.Exists(result));
        }
    }
}
