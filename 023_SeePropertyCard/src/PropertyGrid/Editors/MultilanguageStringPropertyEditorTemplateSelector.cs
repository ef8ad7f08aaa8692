/*
 * Picks the cell editor template for a grid row. Rows holding a multilanguage editor item get
 * "editor_PredefinedValue" or "editor_Value", depending on whether predefined values exist. Other
 * rows fall back to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace SeePropertyCard.PropertyGrid.Editors {
	public class MultilanguageStringPropertyEditorTemplateSelector : DataTemplateSelector {
		public override DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container) {
			var cellData = (GridCellData)item;
			if (cellData == null || cellData.RowData == null) {
				return null;
			}
			var viewModel = cellData.RowData.Row as MultilanguageStringPropertyEditorViewModel.EditorItem;
			if (viewModel != null) {
				string templateName = viewModel.HasPredefinedValues ? "editor_PredefinedValue" : "editor_Value";
				// FindResource searches upward from the container and throws if the key is not
				// found.
				return (DataTemplate)((FrameworkElement)container).FindResource(templateName);
			}
			return base.SelectTemplate(item, container);
		}
	}
}
