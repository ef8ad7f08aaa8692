// Stand-in for DevExpress.Xpf.RichEdit's RichEditControl and DevExpress.XtraRichEdit.Printing's
// XpfRichEditPrinter: the document holds plain text (RTF is inserted as its text), and the printer
// lays the text out on fixed pages of the section's paper size.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DevExpress.Office
{
    public enum DocumentUnit { Document, Inch, Millimeter, Centimeter, Point }
}

namespace DevExpress.XtraRichEdit
{
    public enum RichEditViewType { Simple, Draft, PrintLayout }
    public enum RichEditRulerVisibility { Auto, Visible, Hidden }

    public interface IRichEditControl
    {
        API.Native.Document Document { get; }
    }

    public class RulerOptions
    {
        public RichEditRulerVisibility Visibility { get; set; }
    }

    public class RichEditControlOptions
    {
        public RulerOptions HorizontalRuler { get; } = new RulerOptions();
        public RulerOptions VerticalRuler { get; } = new RulerOptions();
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public class DocumentPosition
    {
        internal DocumentPosition(int offset) { ToInt = offset; }
        public int ToInt { get; private set; }
    }

    public class DocumentRange
    {
        readonly Document document;
        internal DocumentRange(Document document) { this.document = document; }
        public DocumentPosition Start { get { return new DocumentPosition(0); } }
        public DocumentPosition End { get { return new DocumentPosition(document.Text.Length); } }
    }

    public class SectionPage
    {
        public PaperKind PaperKind { get; set; }
    }

    public class SectionMargins
    {
        public float Left { get; set; }
        public float Right { get; set; }
        public float Top { get; set; }
        public float Bottom { get; set; }
    }

    public class Section
    {
        public SectionPage Page { get; } = new SectionPage { PaperKind = PaperKind.Letter };
        public SectionMargins Margins { get; } = new SectionMargins { Left = 300, Right = 300, Top = 300, Bottom = 300 };
    }

    public class Document
    {
        readonly StringBuilder text = new StringBuilder();
        readonly List<Section> sections = new List<Section> { new Section() };

        public string Text { get { return text.ToString(); } }
        public IList<Section> Sections { get { return sections; } }
        public DocumentRange Range { get { return new DocumentRange(this); } }

        public void InsertText(DocumentPosition position, string value)
        {
            text.Insert(Math.Min(position.ToInt, text.Length), value ?? string.Empty);
        }

        /// <summary>Inserts the plain text of RTF: control words and groups are dropped.</summary>
        public void InsertRtfText(DocumentPosition position, string rtf)
        {
            string plain = rtf ?? string.Empty;
            plain = Regex.Replace(plain, @"\\par[d]?", "\n");
            plain = Regex.Replace(plain, @"\{\\\*[^{}]*\}", string.Empty);
            plain = Regex.Replace(plain, @"\\[a-zA-Z]+-?\d* ?", string.Empty);
            plain = plain.Replace("{", string.Empty).Replace("}", string.Empty);
            InsertText(position, plain.Trim('\r', '\n'));
        }
    }
}

namespace DevExpress.Xpf.RichEdit
{
    using DevExpress.XtraRichEdit;

    public class RichEditControl : Control, IRichEditControl
    {
        public XtraRichEdit.API.Native.Document Document { get; } = new XtraRichEdit.API.Native.Document();
        public RichEditViewType ActiveViewType { get; set; }
        public RichEditControlOptions Options { get; } = new RichEditControlOptions();
        public DevExpress.Office.DocumentUnit Unit { get; set; }
    }
}

namespace DevExpress.XtraRichEdit.Printing
{
    public class XpfRichEditPrinter
    {
        readonly IRichEditControl control;

        public XpfRichEditPrinter(IRichEditControl control)
        {
            this.control = control;
        }

        /// <summary>Lays the document's text out on fixed pages (1/300 inch document units for margins).</summary>
        protected FixedDocument CreateFixedDocument()
        {
            API.Native.Section section = control.Document.Sections[0];
            bool a4 = section.Page.PaperKind == PaperKind.A4;
            // Any paper kind other than A4 is laid out as Letter: 816 by 1056 WPF units, which is
            // 8.5 by 11 inches at 96 units per inch.
            double width = a4 ? 793.7 : 816, height = a4 ? 1122.5 : 1056;
            double left = section.Margins.Left * 96 / 300, right = section.Margins.Right * 96 / 300;
            double top = section.Margins.Top * 96 / 300, bottom = section.Margins.Bottom * 96 / 300;
            FixedDocument document = new FixedDocument();
            string[] lines = control.Document.Text.Replace("\r\n", "\n").Split('\n');
            // With the default margins, each margin is 300 * 96 / 300 = 96 units. Letter then fits
            // (1056 - 96 - 96) / 16 = 54 lines per page, and A4 fits 58. Lines wrapped by the
            // TextBlock are not counted.
            int linesPerPage = Math.Max(1, (int)((height - top - bottom) / 16));
            for (int first = 0; first < lines.Length; first += linesPerPage)
            {
                FixedPage page = new FixedPage { Width = width, Height = height };
                TextBlock block = new TextBlock
                {
                    Text = string.Join("\n", lines, first, Math.Min(linesPerPage, lines.Length - first)),
                    Width = width - left - right,
                    TextWrapping = TextWrapping.Wrap
                };
                FixedPage.SetLeft(block, left);
                FixedPage.SetTop(block, top);
                page.Children.Add(block);
                PageContent content = new PageContent();
                ((System.Windows.Markup.IAddChild)content).AddChild(page);
                document.Pages.Add(content);
            }
            return document;
        }
    }
}

namespace DevExpress.Xpf.Utils.Themes
{
    public enum FloatingContainerThemeKey { FloatContentBackground, Background, ToolTipBackground, FloatingWindowBackground }

    public static class FloatingContainerThemeKeys
    {
        public const FloatingContainerThemeKey FloatContentBackground = FloatingContainerThemeKey.FloatContentBackground;
        public const FloatingContainerThemeKey Background = FloatingContainerThemeKey.Background;
        public const FloatingContainerThemeKey ToolTipBackground = FloatingContainerThemeKey.ToolTipBackground;
        public const FloatingContainerThemeKey FloatingWindowBackground = FloatingContainerThemeKey.FloatingWindowBackground;
    }

    /// <summary>A resource key for a floating-container brush of a theme.</summary>
    public class FloatingContainerThemeKeyExtension : ResourceKey
    {
        public FloatingContainerThemeKey ResourceKey { get; set; }
        public string ThemeName { get; set; }
        public override System.Reflection.Assembly Assembly { get { return typeof(FloatingContainerThemeKeyExtension).Assembly; } }
        public override object ProvideValue(IServiceProvider serviceProvider) { return this; }
        public override bool Equals(object obj)
        {
            FloatingContainerThemeKeyExtension other = obj as FloatingContainerThemeKeyExtension;
            return other != null && other.ResourceKey == ResourceKey && other.ThemeName == ThemeName;
        }
        public override int GetHashCode() { return ResourceKey.GetHashCode() ^ (ThemeName ?? string.Empty).GetHashCode(); }
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>Size of a window as one value.</summary>
    public static class WindowSizeExtensions
    {
        public static Size GetSize(this Window window) { return new Size(window.Width, window.Height); }
        public static void SetSize(this Window window, Size size) { window.Width = size.Width; window.Height = size.Height; }
    }

    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName
        {
            get { return ThemeManager.ApplicationThemeName; }
            set { ThemeManager.ApplicationThemeName = value; }
        }
    }
}
