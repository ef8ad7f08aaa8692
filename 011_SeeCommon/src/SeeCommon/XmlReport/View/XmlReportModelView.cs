using System;
using System.Collections.ObjectModel;

namespace SeeCommon.XmlReport.View
{
    /// <summary>
    /// A node of the report's tree view: its kind and its children.
    /// </summary>
    public class XmlReportViewItem
    {
        public XmlReportViewItem(XmlReportViewType viewType)
        {
            ViewType = viewType;
            Children = new ObservableCollection<XmlReportViewItem>();
        }

        public XmlReportViewType ViewType { get; private set; }

        public ObservableCollection<XmlReportViewItem> Children { get; private set; }
    }

    /// <summary>
    /// A message node of the report's tree view; its type chooses the row icon.
    /// </summary>
    public class XmlReportViewMessage : XmlReportViewItem
    {
        public XmlReportViewMessage(XmlReportMessageType type, string text) : base(XmlReportViewType.Message)
        {
            Type = type;
            Text = text;
        }

        public XmlReportMessageType Type { get; private set; }

        public string Text { get; private set; }
    }

    /// <summary>
    /// The report as the dialog's tree shows it: the report and its top-level nodes. Disposing
    /// lets go of both.
    /// </summary>
    public class XmlReportModelView : IDisposable
    {
        public XmlReportModelView(XmlReport report)
        {
            Report = report;
            Items = new ObservableCollection<XmlReportViewItem>();
        }

        public XmlReport Report { get; private set; }

        public ObservableCollection<XmlReportViewItem> Items { get; private set; }

        public void Dispose()
        {
            Items.Clear();
            Report = null;
        }
    }
}
