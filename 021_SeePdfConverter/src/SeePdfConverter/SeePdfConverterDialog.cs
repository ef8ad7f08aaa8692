/*
 * Lets a user pick PDF pages, a picture format, a resolution and an output file, then writes one
 * picture per page by running the external pdfinfo and pdftoppm programs. OnLoad copies the public
 * properties into the controls. OnOK copies the controls back into the same fields and calls
 * OnBatch. OnBatch can also be called directly after setting the properties, without showing the
 * form. OnBatch checks the input and the format, counts pages with GetNumberOfPages, builds each
 * picture name and passes each page to ConvertPage; both methods start their process through
 * RunTool. After a successful batch with an output file set, OutputFile is rewritten to the first
 * picture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace SeePdfConverter
{
    /// <summary>
    /// Converts pages of a PDF file to picture files. The pages are rasterised by poppler's
    /// pdftoppm (page count from pdfinfo), found on the PATH; bmp is written from pdftoppm's png
    /// through System.Drawing.
    /// </summary>
    public class SeePdfConverterDialog : XtraForm
    {
        private string inputFile = "";
        private string outputFile = "";
        private string workingDirectory = "";
        /// <summary>
        /// Held without a dot; OnBatch lowercases and trims it and also accepts "jpg", although the
        /// format list of the form offers only png, jpeg and bmp.
        /// </summary>
        private string extension = "png";
        /// <summary>
        /// Passed unchanged to pdftoppm as -r; only OnLoad clamps it, and only for display in the
        /// 18–1200 control, so a direct OnBatch call uses the raw value.
        /// </summary>
        private int resolution = 150;

        private IContainer components;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel;
        private Label inputFileLabel;
        private TextBox inputFileCtrl;
        private Label pagesLabel;
        private TextBox pagesCtrl;
        private Label formatLabel;
        private ComboBox formatCtrl;
        private Label resolutionLabel;
        private NumericUpDown resolutionCtrl;
        private Label outputFileLabel;
        private TextBox outputFileCtrl;
        private Button browseCtrl;
        private Button okCtrl;
        private Button cancelCtrl;

        public string InputFile
        {
            get { return inputFile; }
            set { inputFile = value; }
        }

        /// <summary>
        /// The picture file chosen in the dialog; with several pages each page gets its number
        /// appended to the file name, and after the conversion this names the first page's file.
        /// </summary>
        public string OutputFile
        {
            get { return outputFile; }
            set { outputFile = value; }
        }

        /// <summary>
        /// Folder the batch writes into; empty means the input file's folder.
        /// </summary>
        public string WorkingDirectory
        {
            get { return workingDirectory; }
            set { workingDirectory = value; }
        }

        /// <summary>
        /// Picture format and file extension: png, jpeg, bmp (emf cannot be written here).
        /// </summary>
        public string Extension
        {
            get { return extension; }
            set { extension = value; }
        }

        /// <summary>
        /// Resolution in dots per inch.
        /// </summary>
        public int Resolution
        {
            get { return resolution; }
            set { resolution = value; }
        }

        /// <summary>
        /// The UI culture is set on the calling thread, so it stays changed for everything else on
        /// that thread; an unknown culture name makes the CultureInfo constructor throw before any
        /// control exists.
        /// </summary>
        public SeePdfConverterDialog(string cultureId = "")
        {
            if (!string.IsNullOrEmpty(cultureId))
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultureId);
            }

            InitializeComponent();
        }

        /// <summary>
        /// A null or empty name leaves the current skin unchanged.
        /// </summary>
        public void SetSkinName(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            defaultLookAndFeel.LookAndFeel.SkinName = value;
        }

        /// <summary>
        /// Number of pages of the input file as pdfinfo reports it; 0 when it cannot be read.
        /// </summary>
        public int GetNumberOfPages()
        {
            string output;
            // RunTool returns -1 when pdfinfo cannot be started, so a missing tool, like any
            // nonzero exit code, yields 0 pages.
            if (RunTool("pdfinfo", Quote(inputFile), out output) != 0)
            {
                return 0;
            }
            // Multiline lets ^ match at each line start, so a line such as "Pages:          12"
            // gives 12; the first such line wins.
            Match match = Regex.Match(output, "^Pages:\\s*(\\d+)", RegexOptions.Multiline);
            return match.Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>
        /// Writes the listed pages (one-based; an empty list means every page) as pictures. With
        /// an OutputFile set, a single page is written to exactly that file and several pages to
        /// that name with "_page" appended; otherwise the files are named after the input file
        /// with "_page" appended, in WorkingDirectory; an OutputFile set then names the first
        /// picture written. Returns false when the input is not a readable PDF, a page is out of
        /// range, the format cannot be written or a page fails.
        /// </summary>
        public bool OnBatch(List<int> listOfPages, bool showProgress)
        {
            // Checks run from cheapest to costliest, and none writes anything: the file exists,
            // then the format, then the page count (one pdfinfo run), then the page list.
            if (string.IsNullOrEmpty(inputFile) || !File.Exists(inputFile))
            {
                return false;
            }

            // ".JPG " becomes "jpg"; a null extension becomes "" and is rejected by the next test.
            string format = (extension ?? "").Trim().TrimStart('.').ToLowerInvariant();
            if (format != "png" && format != "jpeg" && format != "jpg" && format != "bmp")
            {
                return false;
            }

            // A count of 0 also covers pdfinfo missing or failing, so every such case ends the
            // batch here with false.
            int numberOfPages = GetNumberOfPages();
            if (numberOfPages <= 0)
            {
                return false;
            }

            // Distinct keeps the first occurrence of each page, so "3,1,3" converts pages 3 then
            // 1, and the first picture is page 3.
            List<int> pages = (listOfPages == null || listOfPages.Count == 0)
                ? Enumerable.Range(1, numberOfPages).ToList()
                : listOfPages.Distinct().ToList();
            // One page outside 1..numberOfPages fails the whole batch before any file is written,
            // e.g. page 7 of a 5-page file.
            if (pages.Any(p => p < 1 || p > numberOfPages))
            {
                return false;
            }

            string directory;
            string baseName;
            // The output file's extension is dropped; the format decides the extension, so "a.txt"
            // with png gives "a.png" or "a_2.png".
            if (!string.IsNullOrEmpty(outputFile))
            {
                directory = Path.GetDirectoryName(Path.GetFullPath(outputFile));
                baseName = Path.GetFileNameWithoutExtension(outputFile);
            }
            else
            {
                // WorkingDirectory is consulted only when no output file is set.
                directory = string.IsNullOrEmpty(workingDirectory) ? Path.GetDirectoryName(Path.GetFullPath(inputFile)) : workingDirectory;
                baseName = Path.GetFileNameWithoutExtension(inputFile);
            }
            // Does nothing when the folder already exists.
            Directory.CreateDirectory(directory);

            SeeProgressDialog progress = null;
            if (showProgress)
            {
                progress = new SeeProgressDialog();
                progress.NumberOfSteps = pages.Count;
                // The owner is passed only while this form is visible, so a batch run without
                // showing the dialog gets an unowned progress window.
                progress.Show(this.Visible ? this : null);
            }

            string firstPicture = null;
            try
            {
                foreach (int page in pages)
                {
                    // With baseName "report" and pages {2,5}, the pictures are report_2.png and
                    // report_5.png; one page with an output file gives report.png; one page
                    // without an output file still gets "_2".
                    string name = (pages.Count == 1 && !string.IsNullOrEmpty(outputFile))
                        ? baseName
                        : baseName + "_" + page.ToString(CultureInfo.InvariantCulture);
                    string picture = Path.Combine(directory, name + "." + format);
                    // The batch stops at the first failing page; pictures already written stay on
                    // disk, and the finally block still closes the progress window.
                    if (!ConvertPage(page, picture, format))
                    {
                        return false;
                    }
                    // Keeps the page that comes first in list order, not the lowest page number.
                    firstPicture = firstPicture ?? picture;
                    if (progress != null)
                    {
                        progress.PerformStep();
                    }
                }
            }
            finally
            {
                if (progress != null)
                {
                    progress.Close();
                    progress.Dispose();
                }
            }
            // After this, OutputFile names a picture, so a second OnBatch call would build its
            // names from that picture's name.
            if (!string.IsNullOrEmpty(outputFile))
            {
                outputFile = firstPicture;
            }
            return true;
        }

        private bool ConvertPage(int page, string pictureFile, string format)
        {
            // The picture path without its extension; pdftoppm with -singlefile appends ".png" or
            // ".jpg" to this prefix itself.
            string prefix = Path.Combine(Path.GetDirectoryName(pictureFile), Path.GetFileNameWithoutExtension(pictureFile));
            // bmp is rendered as png and re-encoded below; "jpeg" and "jpg" both use -jpeg.
            string toolFormat = (format == "png" || format == "bmp") ? "-png" : "-jpeg";
            // This is where pdftoppm puts the file. For "png" and "jpg" it equals pictureFile. For
            // "jpeg" the tool writes ".jpg" and the file is moved to ".jpeg".
            string written = prefix + (toolFormat == "-png" ? ".png" : ".jpg");

            // Page 3 at 150 dpi as png gives -f 3 -l 3 -r 150 -png "in.pdf" -singlefile
            // "dir\report_3"; equal first and last page renders exactly one page.
            string args = string.Format(CultureInfo.InvariantCulture, "-f {0} -l {0} -r {1} {2} -singlefile {3} {4}",
                page, resolution, toolFormat, Quote(inputFile), Quote(prefix));
            string output;
            // Both the exit code and the file's presence are checked, so a zero exit code without
            // the expected file still fails the page.
            if (RunTool("pdftoppm", args, out output) != 0 || !File.Exists(written))
            {
                return false;
            }

            if (format == "bmp")
            {
                // Image.FromFile keeps the file open until the image is disposed, so the png is
                // deleted only after the using block.
                using (Image image = Image.FromFile(written))
                {
                    image.Save(pictureFile, ImageFormat.Bmp);
                }
                File.Delete(written);
            }
            else if (written != pictureFile)
            {
                // File.Move throws when the destination exists, so an older picture of the same
                // name is removed first.
                if (File.Exists(pictureFile))
                {
                    File.Delete(pictureFile);
                }
                File.Move(written, pictureFile);
            }
            return true;
        }

        private static string Quote(string value)
        {
            // Wraps the value in double quotes so a path with spaces stays one argument, putting a
            // backslash before every backslash and double quote inside it.
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Starts the tool by name, so it is looked up the way Process.Start finds programs.
        /// UseShellExecute must be false for the redirection to work. Standard error is drained but
        /// not returned. A tool that cannot be started raises Win32Exception, which becomes -1.
        /// </summary>
        private static int RunTool(string tool, string arguments, out string output)
        {
            output = "";
            ProcessStartInfo info = new ProcessStartInfo(tool, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            info.CreateNoWindow = true;
            try
            {
                using (Process process = Process.Start(info))
                {
                    // Error is read asynchronously while output is read to the end, so a child
                    // that fills either pipe cannot block waiting for the other to be read.
                    var error = process.StandardError.ReadToEndAsync();
                    output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    error.Wait();
                    return process.ExitCode;
                }
            }
            catch (Win32Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Reads a page list like "1,3-5"; empty means every page. Returns null when the text
        /// cannot be read.
        /// </summary>
        private static List<int> ParsePages(string text)
        {
            List<int> pages = new List<int>();
            // Commas, semicolons and spaces all separate parts; "1,3-5" gives 1,3,4,5, while null
            // or empty text gives an empty list, which OnBatch takes as every page.
            foreach (string part in (text ?? "").Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Match match = Regex.Match(part, "^(\\d+)(?:-(\\d+))?$");
                if (!match.Success)
                {
                    return null;
                }
                int from = int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
                int to = match.Groups[2].Success ? int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture) : from;
                // A reversed range such as "5-3" adds nothing; "0" passes here and is rejected
                // later by the page-range check in OnBatch.
                for (int p = from; p <= to; ++p)
                {
                    pages.Add(p);
                }
            }
            return pages;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            inputFileCtrl.Text = inputFile;
            // Only png, jpeg and bmp are in the list, so an extension such as "jpg" shows png
            // instead.
            formatCtrl.SelectedItem = formatCtrl.Items.Contains(extension) ? extension : "png";
            // A resolution of 2000 shows as 1200 and 10 shows as 18; the field itself keeps its
            // value until OnOK reads the control back.
            resolutionCtrl.Value = Math.Max(resolutionCtrl.Minimum, Math.Min(resolutionCtrl.Maximum, resolution));
            // The suggested picture is the input's name with the selected format in the working
            // folder or the input's folder, e.g. C:\docs\a.pdf gives C:\docs\a.png.
            if (string.IsNullOrEmpty(outputFile) && !string.IsNullOrEmpty(inputFile))
            {
                string directory = string.IsNullOrEmpty(workingDirectory) ? Path.GetDirectoryName(Path.GetFullPath(inputFile)) : workingDirectory;
                outputFileCtrl.Text = Path.Combine(directory, Path.GetFileNameWithoutExtension(inputFile) + "." + formatCtrl.SelectedItem);
            }
            else
            {
                outputFileCtrl.Text = outputFile;
            }
        }

        private void OnFormatChanged(object sender, EventArgs e)
        {
            if (outputFileCtrl.Text != "")
            {
                // Keeps the picture name in step with the format, e.g. a.png becomes a.jpeg; an
                // empty box stays empty.
                outputFileCtrl.Text = Path.ChangeExtension(outputFileCtrl.Text, formatCtrl.SelectedItem.ToString());
            }
        }

        private void OnBrowse(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.FileName = outputFileCtrl.Text;
                // Gives a single filter such as "png|*.png", so the save dialog offers only the
                // selected format.
                dialog.Filter = formatCtrl.SelectedItem + "|*." + formatCtrl.SelectedItem;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    outputFileCtrl.Text = dialog.FileName;
                }
            }
        }

        private void OnOK(object sender, EventArgs e)
        {
            List<int> pages = ParsePages(pagesCtrl.Text);
            // A null page list means unreadable text; an empty page box is accepted and converts
            // every page.
            if (pages == null || outputFileCtrl.Text.Trim() == "")
            {
                MessageBox.Show(this, "Please enter the pages (for example 1,3-5) and an output file.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // OnBatch reads only the fields, so they must be filled from the controls before it
            // runs.
            inputFile = inputFileCtrl.Text;
            extension = formatCtrl.SelectedItem.ToString();
            resolution = (int)resolutionCtrl.Value;
            outputFile = outputFileCtrl.Text.Trim();

            // On failure the dialog stays open with the user's entries, so the user can change
            // them and try again.
            if (!OnBatch(pages, true))
            {
                MessageBox.Show(this, "The PDF file could not be converted.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The caller can now read OutputFile, which names the first picture written.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form in code. The input path is read-only, the formats are png, jpeg and bmp,
        /// and resolution is limited to 18–1200 dpi. Cancel is also the Escape button. Load and the
        /// format change are wired to OnLoad and OnFormatChanged.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            defaultLookAndFeel = new DevExpress.LookAndFeel.DefaultLookAndFeel(components);
            inputFileLabel = new Label();
            inputFileCtrl = new TextBox();
            pagesLabel = new Label();
            pagesCtrl = new TextBox();
            formatLabel = new Label();
            formatCtrl = new ComboBox();
            resolutionLabel = new Label();
            resolutionCtrl = new NumericUpDown();
            outputFileLabel = new Label();
            outputFileCtrl = new TextBox();
            browseCtrl = new Button();
            okCtrl = new Button();
            cancelCtrl = new Button();
            SuspendLayout();

            inputFileLabel.Text = "PDF file:";
            inputFileLabel.SetBounds(12, 15, 110, 20);
            inputFileCtrl.Name = "inputFileCtrl";
            inputFileCtrl.ReadOnly = true;
            inputFileCtrl.SetBounds(128, 12, 330, 22);

            pagesLabel.Text = "Pages:";
            pagesLabel.SetBounds(12, 45, 110, 20);
            pagesCtrl.Name = "pagesCtrl";
            pagesCtrl.SetBounds(128, 42, 150, 22);

            formatLabel.Text = "Format:";
            formatLabel.SetBounds(12, 75, 110, 20);
            formatCtrl.Name = "formatCtrl";
            formatCtrl.DropDownStyle = ComboBoxStyle.DropDownList;
            formatCtrl.Items.AddRange(new object[] { "png", "jpeg", "bmp" });
            formatCtrl.SetBounds(128, 72, 150, 22);
            formatCtrl.SelectedIndexChanged += OnFormatChanged;

            resolutionLabel.Text = "Resolution (dpi):";
            resolutionLabel.SetBounds(12, 105, 110, 20);
            resolutionCtrl.Name = "resolutionCtrl";
            resolutionCtrl.Minimum = 18;
            resolutionCtrl.Maximum = 1200;
            resolutionCtrl.Value = 150;
            resolutionCtrl.SetBounds(128, 102, 150, 22);

            outputFileLabel.Text = "Picture file:";
            outputFileLabel.SetBounds(12, 135, 110, 20);
            outputFileCtrl.Name = "outputFileCtrl";
            outputFileCtrl.SetBounds(128, 132, 300, 22);
            browseCtrl.Name = "browseCtrl";
            browseCtrl.Text = "...";
            browseCtrl.SetBounds(432, 131, 26, 24);
            browseCtrl.Click += OnBrowse;

            okCtrl.Name = "okCtrl";
            okCtrl.Text = "Convert";
            okCtrl.SetBounds(292, 172, 80, 26);
            okCtrl.Click += OnOK;
            cancelCtrl.Name = "cancelCtrl";
            cancelCtrl.Text = "Cancel";
            cancelCtrl.SetBounds(378, 172, 80, 26);
            cancelCtrl.Click += OnCancel;

            ClientSize = new Size(470, 210);
            Controls.AddRange(new Control[] { inputFileLabel, inputFileCtrl, pagesLabel, pagesCtrl, formatLabel, formatCtrl,
                resolutionLabel, resolutionCtrl, outputFileLabel, outputFileCtrl, browseCtrl, okCtrl, cancelCtrl });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            CancelButton = cancelCtrl;
            Name = "SeePdfConverterDialog";
            Text = "PDF to picture";
            Load += OnLoad;
            ResumeLayout(false);
        }
    }
}
