namespace SeeWOSelection.Mvvm
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Describes the dialog service that can be used to select work order.
    /// </summary>
    public interface IWorkOrderDialogService
    {
        /// <summary>
        /// Gets the name of the Work Order.
        /// </summary>
        string WorkOrderName { get; }

        /// <summary>
        /// Gets type of the Work Order.
        /// </summary>
        EdbWorkOrderType WorkOrderType { get; }

        /// <summary>
        /// Gets or sets Messsage box dialog title.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        string MessageBoxDialogTitle { get; set; }

        /// <summary>
        /// Displays the Work Order selection dialog window and let user select a Work Order.
        /// </summary>
        /// <param name="workOrderTypes">Types of the selectable work orders.</param>
        /// <returns>The result of the Work Order selection.</returns>
        string ShowDialog(
            [Required] params WOType[] workOrderTypes);
    }
}
