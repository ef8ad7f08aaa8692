// Stand-in for DevExpress.XtraReports.UI: a report holds its bands, page settings, data adapter
// and data source, saves and loads its layout as XML, and shows its data in plain WinForms
// preview and designer windows. There is no renderer: the export methods build the report's
// document (raising BeforePrint as the real one does) and write its data as tab-separated text
// to the file named, not in the real file format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>
    /// WriteReport saves the layout as XML: the report's attributes, an optional adapter element, a
    /// Bands element holding each band's control tree, then the report's own controls. ReadReport
    /// reverses this, rebuilding each control from its saved type name through CreateControl, and a
    /// subreport nests a whole report element inside its control. Preview, print and every export
    /// first call CreateDocument, which refills Document from GetDataTable.
    /// </summary>
    public enum ReportUnit
    {
        HundredthsOfAnInch, TenthsOfAMillimeter, Pixels
    }

    public class XRControlCollection : System.Collections.ObjectModel.Collection<XRControl>
    {
        public void AddRange(XRControl[] controls)
        {
            foreach (XRControl control in controls)
            {
                Add(control);
            }
        }
    }

    public class XRControl : Component
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public float Dpi { get; set; } = 100F;
        public float HeightF { get; set; }
        public float WidthF { get; set; }
        public PaddingInfo Padding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public XRControlCollection Controls { get; } = new XRControlCollection();

        public event PrintEventHandler BeforePrint;

        protected internal virtual void OnBeforePrint(PrintEventArgs e)
        {
            BeforePrint?.Invoke(this, e);
        }

        internal virtual IEnumerable<XRControl> Children
        {
            get { return Controls; }
        }

        internal virtual XElement WriteLayout()
        {
            XElement element = new XElement("Control",
                new XAttribute("Type", GetType().FullName),
                new XAttribute("Name", Name ?? ""),
                new XAttribute("Text", Text ?? ""),
                new XAttribute("Dpi", Dpi.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("HeightF", HeightF.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("WidthF", WidthF.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("TextAlignment", TextAlignment.ToString()));
            foreach (XRControl child in Controls)
            {
                element.Add(child.WriteLayout());
            }
            return element;
        }

        internal virtual void ReadLayout(XElement element)
        {
            Name = (string)element.Attribute("Name") ?? "";
            Text = (string)element.Attribute("Text") ?? "";
            Dpi = float.Parse((string)element.Attribute("Dpi") ?? "100", CultureInfo.InvariantCulture);
            HeightF = float.Parse((string)element.Attribute("HeightF") ?? "0", CultureInfo.InvariantCulture);
            WidthF = float.Parse((string)element.Attribute("WidthF") ?? "0", CultureInfo.InvariantCulture);
            TextAlignment = (TextAlignment)Enum.Parse(typeof(TextAlignment), (string)element.Attribute("TextAlignment") ?? "TopLeft");
            Controls.Clear();
            foreach (XElement child in element.Elements("Control"))
            {
                Controls.Add(CreateControl(child));
            }
        }

        internal static XRControl CreateControl(XElement element)
        {
            Type type = typeof(XRControl).Assembly.GetType((string)element.Attribute("Type")) ?? typeof(XRControl);
            XRControl control = (XRControl)Activator.CreateInstance(type);
            control.ReadLayout(element);
            return control;
        }
    }

    public class Band : XRControl
    {
    }

    public class DetailBand : Band { }
    public class PageHeaderBand : Band { }
    public class PageFooterBand : Band { }
    public class TopMarginBand : Band { }
    public class BottomMarginBand : Band { }
    public class ReportHeaderBand : Band { }
    public class ReportFooterBand : Band { }

    public class BandCollection : System.Collections.ObjectModel.Collection<Band>
    {
        public void AddRange(Band[] bands)
        {
            foreach (Band band in bands)
            {
                Add(band);
            }
        }
    }

    public class XRLabel : XRControl { }

    /// <summary>
    /// A report placed inside another; its layout is saved with the outer report.
    /// </summary>
    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }

        internal override XElement WriteLayout()
        {
            XElement element = base.WriteLayout();
            if (ReportSource != null)
            {
                element.Add(new XElement("ReportSource", ReportSource.WriteReport()));
            }
            return element;
        }

        internal override void ReadLayout(XElement element)
        {
            base.ReadLayout(element);
            XElement source = element.Element("ReportSource");
            if (source != null)
            {
                ReportSource = new XtraReport();
                ReportSource.ReadReport(source.Elements().First());
            }
        }
    }

    public class XtraReport : Band, ISupportInitialize
    {
        public BandCollection Bands { get; } = new BandCollection();
        public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);
        public int PageHeight { get; set; } = 1100;
        public int PageWidth { get; set; } = 850;
        public PaperKind PaperKind { get; set; } = PaperKind.Letter;
        public ReportUnit ReportUnit { get; set; } = ReportUnit.HundredthsOfAnInch;
        public float SnapGridSize { get; set; } = 12.5F;
        public string Version { get; set; } = "";
        public string DisplayName { get; set; } = "";
        public string DataMember { get; set; } = "";
        public object DataAdapter { get; set; }
        public object DataSource { get; set; }
        public ExportOptions ExportOptions { get; } = new ExportOptions();

        /// <summary>
        /// Rows of the last document built: the data table's header line, then one line per row.
        /// </summary>
        public List<string> Document { get; } = new List<string>();

        public void BeginInit() { }
        public void EndInit() { }

        internal override IEnumerable<XRControl> Children
        {
            get { return Bands.Cast<XRControl>().Concat(Controls); }
        }

        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            List<T> found = new List<T>();
            Stack<XRControl> stack = new Stack<XRControl>(Children.Reverse());
            while (stack.Count > 0)
            {
                XRControl control = stack.Pop();
                if (control is T)
                {
                    found.Add((T)control);
                }
                foreach (XRControl child in control.Controls.Reverse())
                {
                    stack.Push(child);
                }
            }
            return found;
        }

        /// <summary>
        /// The table the report prints: DataMember's table of a DataSet, else its first table;
        /// a DataTable or DataView as it is.
        /// </summary>
        public DataTable GetDataTable()
        {
            if (DataSource is DataTable)
            {
                return (DataTable)DataSource;
            }
            if (DataSource is DataView)
            {
                return ((DataView)DataSource).ToTable();
            }
            DataSet dataSet = DataSource as DataSet;
            if (dataSet == null || dataSet.Tables.Count == 0)
            {
                return null;
            }
            if (!string.IsNullOrEmpty(DataMember) && dataSet.Tables.Contains(DataMember))
            {
                return dataSet.Tables[DataMember];
            }
            return dataSet.Tables[0];
        }

        /// <summary>
        /// Builds the document: raises BeforePrint and lists the data rows.
        /// </summary>
        public void CreateDocument()
        {
            // Only the report's own BeforePrint is raised, once per call, and bands and controls
            // get none. The real report raises it for each control as it prints, so handlers on
            // bands or controls never run in this stub.
            OnBeforePrint(new PrintEventArgs());
            Document.Clear();
            DataTable table = GetDataTable();
            if (table == null)
            {
                return;
            }
            Document.Add(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    Document.Add(string.Join("\t", row.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
                }
            }
        }

        private void WriteDocument(string path)
        {
            CreateDocument();
            File.WriteAllLines(path, Document, Encoding.UTF8);
        }

        public void ExportToXlsx(string path) { WriteDocument(path); }
        public void ExportToXls(string path) { WriteDocument(path); }
        public void ExportToPdf(string path) { WriteDocument(path); }
        /// <summary>
        /// The options argument is ignored in this stub, while the real export uses its format,
        /// resolution and export mode.
        /// </summary>
        public void ExportToImage(string path, ImageExportOptions options) { WriteDocument(path); }

        public void ShowRibbonPreviewDialog()
        {
            CreateDocument();
            using (ReportViewForm form = new ReportViewForm(this, "Preview"))
            {
                form.ShowDialog();
            }
        }

        public void ShowPreviewDialog()
        {
            // This opens the same form as the ribbon preview in this stub, while the real call
            // opens the bar-based preview window.
            ShowRibbonPreviewDialog();
        }

        public void ShowRibbonDesignerDialog()
        {
            using (UserDesigner.XRDesignRibbonForm form = new UserDesigner.XRDesignRibbonForm())
            {
                form.OpenReport(this);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Builds the document and asks for a printer; nothing is printed (no renderer).
        /// </summary>
        public DialogResult PrintDialog()
        {
            CreateDocument();
            using (System.Windows.Forms.PrintDialog dialog = new System.Windows.Forms.PrintDialog())
            {
                dialog.UseEXDialog = true;
                return dialog.ShowDialog();
            }
        }

        public void SaveLayout(string path)
        {
            new XDocument(WriteReport()).Save(path);
        }

        public void LoadLayout(string path)
        {
            ReadReport(XDocument.Load(path).Root);
        }

        internal XElement WriteReport()
        {
            XElement element = new XElement("XtraReportsLayout",
                new XAttribute("Type", GetType().FullName),
                new XAttribute("Name", Name ?? ""),
                new XAttribute("DisplayName", DisplayName ?? ""),
                new XAttribute("Version", Version ?? ""),
                new XAttribute("Dpi", Dpi.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("PageWidth", PageWidth),
                new XAttribute("PageHeight", PageHeight),
                new XAttribute("PaperKind", PaperKind.ToString()),
                new XAttribute("ReportUnit", ReportUnit.ToString()),
                new XAttribute("SnapGridSize", SnapGridSize.ToString(CultureInfo.InvariantCulture)),
                new XAttribute("Margins", string.Join(",", Margins.Left, Margins.Right, Margins.Top, Margins.Bottom)),
                new XAttribute("DataMember", DataMember ?? ""));

            // Only the adapter's type and select text are written, and DataSource is not written
            // at all, so after LoadLayout the report has no data until a source is set again. The
            // real layout serializes its data components.
            IDbDataAdapter adapter = DataAdapter as IDbDataAdapter;
            if (adapter != null)
            {
                element.Add(new XElement("DataAdapter",
                    new XAttribute("Type", adapter.GetType().AssemblyQualifiedName),
                    new XAttribute("SelectCommand", adapter.SelectCommand != null ? adapter.SelectCommand.CommandText ?? "" : "")));
            }

            XElement bands = new XElement("Bands");
            foreach (Band band in Bands)
            {
                bands.Add(band.WriteLayout());
            }
            element.Add(bands);
            foreach (XRControl control in Controls)
            {
                element.Add(control.WriteLayout());
            }
            return element;
        }

        internal void ReadReport(XElement element)
        {
            Name = (string)element.Attribute("Name") ?? "";
            DisplayName = (string)element.Attribute("DisplayName") ?? "";
            Version = (string)element.Attribute("Version") ?? "";
            Dpi = float.Parse((string)element.Attribute("Dpi") ?? "100", CultureInfo.InvariantCulture);
            PageWidth = (int)element.Attribute("PageWidth");
            PageHeight = (int)element.Attribute("PageHeight");
            PaperKind = (PaperKind)Enum.Parse(typeof(PaperKind), (string)element.Attribute("PaperKind"));
            ReportUnit = (ReportUnit)Enum.Parse(typeof(ReportUnit), (string)element.Attribute("ReportUnit"));
            SnapGridSize = float.Parse((string)element.Attribute("SnapGridSize"), CultureInfo.InvariantCulture);
            int[] margins = ((string)element.Attribute("Margins")).Split(',').Select(int.Parse).ToArray();
            Margins = new Margins(margins[0], margins[1], margins[2], margins[3]);
            DataMember = (string)element.Attribute("DataMember") ?? "";

            DataAdapter = null;
            DataSource = null;
            XElement adapter = element.Element("DataAdapter");
            if (adapter != null)
            {
                DataAdapter = CreateDataAdapter((string)adapter.Attribute("Type"), (string)adapter.Attribute("SelectCommand"));
            }

            Bands.Clear();
            foreach (XElement band in element.Element("Bands").Elements("Control"))
            {
                Bands.Add((Band)CreateControl(band));
            }
            Controls.Clear();
            foreach (XElement control in element.Elements("Control"))
            {
                Controls.Add(CreateControl(control));
            }
        }

        /// <summary>
        /// Makes the saved adapter type again, with a select command holding the saved query.
        /// </summary>
        private static object CreateDataAdapter(string typeName, string selectCommand)
        {
            Type type = Type.GetType(typeName, false);
            if (type == null)
            {
                string fullName = typeName.Split(',')[0].Trim();
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
            }
            if (type == null)
            {
                return null;
            }

            IDbDataAdapter adapter = Activator.CreateInstance(type) as IDbDataAdapter;
            if (adapter == null)
            {
                return null;
            }

            PropertyInfo property = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.Name == "SelectCommand")
                .OrderBy(p => p.DeclaringType == type ? 0 : 1).First();
            IDbCommand command = (IDbCommand)Activator.CreateInstance(property.PropertyType);
            command.CommandText = selectCommand;
            property.SetValue(adapter, command, null);
            return adapter;
        }
    }

    /// <summary>
    /// Plain window showing the report's name and data rows.
    /// </summary>
    public class ReportViewForm : Form
    {
        public ReportViewForm(XtraReport report, string title)
        {
            Report = report;
            Text = title + " - " + (string.IsNullOrEmpty(report.DisplayName) ? report.Name : report.DisplayName);
            Size = new Size(700, 480);
            StartPosition = FormStartPosition.CenterScreen;
            Grid = new DataGridView { Name = "grid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };
            Controls.Add(Grid);
            DataTable table = report.GetDataTable();
            if (table != null)
            {
                Grid.DataSource = table;
            }
        }

        public XtraReport Report { get; private set; }

        public DataGridView Grid { get; private set; }
    }
}
