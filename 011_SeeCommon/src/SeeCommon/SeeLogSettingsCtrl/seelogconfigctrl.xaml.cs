namespace SeeCommon.SeeLogSettingsCtrl
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Imaging;
    using System.IO;
    using System.ComponentModel.DataAnnotations;
    using SeeCommon.SeeMessageBox;
    using SeeCommon.EnterTextWindow;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Docking;

    /// <summary>
    /// Logique d'interaction pour SeeLogConfigCtrl.xaml
    /// </summary>
    public partial class SeeLogConfigCtrl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeeLogConfigCtrl"/> class.
        /// </summary>
        public SeeLogConfigCtrl()
        {
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// Class to provide a DataTemplate depending on the property content.
    /// </summary>
    public class RowDataDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets the Template used to display a string property
        /// </summary>
        public DataTemplate StringTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Template used to display an unsigned integer property
        /// </summary>
        public DataTemplate UIntTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Template used to display an enum property
        /// </summary>
        public DataTemplate EnumTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Template used to display a folder property
        /// </summary>
        public DataTemplate FolderTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Template used to display a "Max File Size" property
        /// </summary>
        public DataTemplate MaxFileSizeTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Template used to display a "Max Days Duration" property
        /// </summary>
        public DataTemplate MaxDaysDurationTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Template used to display a "Log Rotation" property
        /// </summary>
        public DataTemplate LogRotationTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate"/> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        /// Returns a <see cref="T:System.Windows.DataTemplate"/>or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, System.Windows.DependencyObject container)
        {
            // A null item skips the typed lookup and falls through to StringTemplate at the end,
            // not to the base selection.
            if (item != null)
            {
                GridCellData cellData = item as GridCellData;
                FrameworkElement elem = container as FrameworkElement;
                // Row is the object bound to the grid row; it stays null when the item is not a
                // cell or the cell has no row data.
                object source = (cellData != null && cellData.RowData != null) ? cellData.RowData.Row : null;

                // Only the "Value" column gets a typed editor; any other column, a
                // non-FrameworkElement container or a row type not listed below goes to the base
                // selection.
                if (cellData != null && elem != null && cellData.Column.FieldName == "Value")
                {
                    if (source is StringProperty)
                    {
                        return this.StringTemplate;
                    }
                    else if (source is UIntProperty)
                    {
                        return this.UIntTemplate;
                    }
                    else if (source is EnumProperty)
                    {
                        return this.EnumTemplate;
                    }
                    else if (source is FolderProperty)
                    {
                        return this.FolderTemplate;
                    }
                    else if (source is MaxFileSizeProperty)
                    {
                        return this.MaxFileSizeTemplate;
                    }
                    else if (source is MaxDaysDurationProperty)
                    {
                        return this.MaxDaysDurationTemplate;
                    }
                    else if (source is LogRotationProperty)
                    {
                        return this.LogRotationTemplate;
                    }
                }

                // The base DataTemplateSelector returns null, so WPF presents the cell content
                // with its default presentation.
                return base.SelectTemplate(item, container);
            }

            // With no item at all the string editor is used.
            return this.StringTemplate;

        }
    }
}
