/*
 * Holds the two checkbox choices of the delete-service dialog and the OK command built on them. It
 * is meant to be created through Create, so the DevExpress POCO proxy adds change notification to
 * the virtual properties and calls the On…Changed methods. Those methods keep folder deletion tied
 * to web-app deletion, and each one refreshes whether OK can run.
 */
using System.Linq.Expressions;
using System.Windows;

using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

using SeeCommon.Mvvm.Services;

namespace SeeCommon.IISTools.DeleteServiceDlg
{
	public class DeleteServiceViewModel
	{
		public static DeleteServiceViewModel Create(bool deleteFolder = true, bool deleteWebApp = true, bool deleteWebAppEnabled = true)
		{
			// ViewModelSource builds the generated proxy subclass. A plain `new` instance gets no
			// notifications, no commands and no window service.
			return ViewModelSource.Create(() => new DeleteServiceViewModel(deleteFolder, deleteWebApp, deleteWebAppEnabled));
		}

		/// <summary>
		/// The POCO proxy overrides this getter to return the service registered for the view. On a
		/// plain instance it stays null, and OnOK then does nothing.
		/// </summary>
		public virtual ISeeCurrentWindowService CurrentWindowService { get { return null; } }

		public DeleteServiceViewModel(bool deleteFolder = true, bool deleteWebApp = true, bool deleteWebAppEnabled = true)
		{
			this.DeleteFolder = deleteFolder;
			this.DeleteWebApp = deleteWebApp;
			this.DeleteWebAppEnabled = deleteWebAppEnabled;
		}

		public virtual bool DeleteFolder { get; set; }

		public void OnDeleteFolderChanged()
		{
			// Turning folder deletion on also turns web-app deletion on, but only while that
			// choice is enabled. With DeleteWebAppEnabled false, DeleteFolder=true leaves
			// DeleteWebApp unchanged.
			if (this.DeleteFolder && this.DeleteWebAppEnabled)
				this.DeleteWebApp = true;

			// Refreshes the enabled state of the OK command, whose CanExecute is CanOnOK by naming
			// convention.
			this.RaiseCanExecuteChanged(t => t.OnOK());
		}

		public virtual bool DeleteWebApp { get; set; }

		public void OnDeleteWebAppChanged()
		{
			// This is the reverse of the rule above: unticking the web app also unticks the
			// folder. Both flags then end up false, and CanOnOK disables OK.
			if (!this.DeleteWebApp)
				this.DeleteFolder = false;

			this.RaiseCanExecuteChanged(t => t.OnOK());
		}

		public virtual bool DeleteWebAppEnabled { get; set; }

		public void OnOK()
		{
			if (this.CurrentWindowService != null)
				CurrentWindowService.Close(true);
		}

		public bool CanOnOK()
		{
			// OK needs at least one deletion chosen; false/false disables it.
			return DeleteFolder || DeleteWebApp;
		}
	}
}
