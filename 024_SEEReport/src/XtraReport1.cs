/*
 * Report type whose constructor builds the designer-defined A4 layout with page header, detail,
 * footer and margin bands.
 */
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace SEEReport
{
    public partial class XtraReport1 : DevExpress.XtraReports.UI.XtraReport
    {
        public XtraReport1()
        {
            InitializeComponent();
        }
    }
}
