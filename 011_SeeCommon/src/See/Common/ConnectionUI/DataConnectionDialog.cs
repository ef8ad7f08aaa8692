/*
 * Show builds a plain modal WinForms form around a single text box filled from the dialog's
 * ConnectionString, and copies the edited text back only when the user closes it with OK.
 * DataProvider and DataSource hold a name and a display name, and a source keeps its providers in
 * a list. The dialog object itself keeps only its data between calls, because the form is created
 * and disposed inside each Show.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace See.Common.ConnectionUI
{
    /// <summary>
    /// A data provider a data source can be reached through.
    /// </summary>
    public class DataProvider
    {
        /// <summary>
        /// One shared provider instance that any DataSource can add to its Providers.
        /// </summary>
        public static readonly DataProvider SqlDataProvider = new DataProvider("System.Data.SqlClient", ".NET Framework Data Provider for SQL Server");

        public DataProvider(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }
    }

    /// <summary>
    /// A kind of data source (for example Microsoft SQL Server) and its providers.
    /// </summary>
    public class DataSource
    {
        public DataSource(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
            // Providers starts empty and the setter is private, so callers fill it through the
            // collection itself.
            Providers = new List<DataProvider>();
        }

        public string Name { get; private set; }

        public string DisplayName { get; private set; }

        public ICollection<DataProvider> Providers { get; private set; }
    }

    /// <summary>
    /// The connection dialog: the user edits the connection string of the offered data source.
    /// Show gives OK when the user accepts; ConnectionString then holds the edited string.
    /// </summary>
    public class DataConnectionDialog : IDisposable
    {
        public DataConnectionDialog()
        {
            DataSources = new List<DataSource>();
            // Starts empty so a dialog that was never shown or was cancelled still gives a string,
            // not null.
            ConnectionString = string.Empty;
        }

        public ICollection<DataSource> DataSources { get; private set; }

        public string ConnectionString { get; set; }

        public static DialogResult Show(DataConnectionDialog dialog)
        {
            // Passing a null owner makes the other overload call the parameterless ShowDialog.
            return Show(dialog, null);
        }

        public static DialogResult Show(DataConnectionDialog dialog, IWin32Window owner)
        {
            using (Form form = new Form())
            {
                form.Text = "Connection Properties";
                form.Width = 500;
                form.Height = 150;
                form.StartPosition = FormStartPosition.CenterParent;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                TextBox text = new TextBox { Text = dialog.ConnectionString, Dock = DockStyle.Top };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                form.Controls.Add(text);
                form.Controls.Add(buttons);
                // Enter triggers OK and Escape triggers Cancel, so each key closes the form with
                // that button's DialogResult.
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                DialogResult result = owner == null ? form.ShowDialog() : form.ShowDialog(owner);
                // Any other result, such as Cancel or closing the window, leaves ConnectionString
                // unchanged. The text is read here, while the form still exists inside the using
                // block.
                if (result == DialogResult.OK)
                    dialog.ConnectionString = text.Text;
                return result;
            }
        }

        /// <summary>
        /// Nothing is released here, because the form only lives inside Show.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
