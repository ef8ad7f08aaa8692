/*
 * Chooses the tree-list node icon for XML report rows: a message row gets an info, warning or
 * error 16x16 bitmap by its type, while other content, null content or an unmatched type gives
 * null.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SeeCommon.XmlReport
{
	internal class ImageSelector : TreeListNodeImageSelector
	{
		public override ImageSource Select(TreeListRowData rowData)
		{
			if (rowData != null)
			{
				ImageSource image = null;
				string imageName = null;

				object target = rowData.Node.Content;

				if (target == null)
					return null;

				if (target is View.XmlReportViewMessage)
				{
					switch ((target as View.XmlReportViewMessage).Type)
					{
						case XmlReportMessageType.Information:
							imageName = "info-16x16.png";
							break;

						case XmlReportMessageType.Warning:
							imageName = "warning_16x16.png";
							break;

						case XmlReportMessageType.Error:
							imageName = "error_16x16.png";
							break;
					}
				}

				// Each call builds a new BitmapImage from a relative component resource path.
				if (!string.IsNullOrEmpty(imageName))
					image = new BitmapImage(new System.Uri("/SeeCommon.v6.20;component/Resources/" + imageName, System.UriKind.Relative));

				return image;
			}
			return null;
		}
	}
}
