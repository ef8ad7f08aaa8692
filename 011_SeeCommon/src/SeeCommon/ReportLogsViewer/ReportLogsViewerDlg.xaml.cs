using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Xml;
using System.IO;
using DevExpress.Mvvm.UI;
using System.Xml.Schema;
using System.Windows.Interop;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using SeeCommon.XmlReport;
using DevExpress.Xpf.Bars;
using System.ComponentModel;
using System.Windows.Forms;
using SeeCommon.SeeMessageBox;
using SeeCommon.ProgressBar;
using System.Collections;
using System.Xml.Serialization;

namespace SeeCommon.ReportLogsViewer
{
	public partial class ReportLogsViewerDlg : Window
	{
		public ReportLogsViewerDlg()
		{
			//Le seul remplissage de la DataTable ItemsSource prend plus de temps que d'habitude alors que sur un POC,
			//il n'y a pas de problème donc c'est probablement la construction de la fenêtre (notamment avec le XAML)
			//qui met du temps à s'afficher
			//C'est problématique puisqu'il n'y a pas d'indicateurs et donc l'utilisateur
			//pourrait appuyer sur le bouton Refresh une fois le premier clic pris en compte alors qu'il s'agit
			//en fait du premier clic pour l'ouverture de l'application...
			//C'est la raison pour laquelle on doit changer le curseur en Wait dès la construction de la classe Dialog
			System.Windows.Input.Cursor formerCursor = this.Cursor;
			// The wait cursor covers InitializeComponent, which is the slow part of opening this
			// window.
			this.Cursor = System.Windows.Input.Cursors.Wait;
			{
				InitializeComponent();
			}
			this.Cursor = formerCursor;
		}

		#region Members variables
		BackgroundWorker _exportBackgroundWorker;
		ProgressBarDlg _progressDlg;
		#endregion

		#region Properties

		/// <summary>
		/// Delegate utilisé pour récupèrer les informations XML à afficher dans le GridControl
		/// </summary>
		public Func<string> GetXmlReportLogsInfoDelegate { get; set; }

		/// <summary>
		/// Delegate utilisé pour récupèrer le XML des logs à afficher dans la fenètre de visualisation des logs (XmlReportDialog)
		/// </summary>
		public Func<int, string> GetXmlReportLogDelegate { get; set; }

		/// <summary>
		/// Delegate utilisé pour supprimer les logs correspondants aux identifiants donnés
		/// </summary>
		public Func<int[], bool> DeleteReportsDelegate { get; set; }
		
		/// <summary>
		/// Delegate utilisé pour fermer les logs correspondants aux identifiants donnés
		/// </summary>
		public Func<int[], bool> CloseReportsDelegate { get; set; }

		/// <summary>
		/// Mise à jour du GridControl avec le XML fourni
		/// </summary>
		public string XmlReportLogsInfo
		{
			// Throws if the XML is malformed or fails the schema; callers must catch, as
			// RefreshDialog does. The grid keeps its old content in that case.
			set
			{
				//Si le XML est vide, il ne faut pas rafraîchir le Grid (probablement un problème de données non disponibles)
				if (string.IsNullOrEmpty(value) == true)
				{
					return;
				}

				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.LoadXml(value);

				//Validation du schéma du XML donné
				using (StringReader srXmlSchema = new StringReader(Properties.Resources.ELVOTOR_Report_Logs_Info_1_00))
				{
					XmlSchema xmlSchema = XmlSchema.Read(srXmlSchema, null);
					doc.Schemas.Add(xmlSchema);
					doc.Validate((o, e) =>
					{
						throw e.Exception;
					});
					// The schema is removed so a later set does not add it a second time to the
					// same set.
					doc.Schemas.Remove(xmlSchema);
				}

				//Conversion du XML en DataSet
				DataSet ds = new DataSet();
				using (StringReader srXmlSchema = new StringReader(Properties.Resources.ELVOTOR_Report_Logs_Info_1_00))
				{
					ds.ReadXmlSchema(srXmlSchema);
				}
				using (StringReader sr = new StringReader(doc.OuterXml))
				{
					ds.ReadXml(sr);
				}

				///Rafraîchissement du GridControl avec la DataTable correspondant à la liste des logs
				if (ds.Tables.Count >= 2)
				{
					// The list of logs is the second table created from the schema; with fewer
					// tables the grid is left unchanged.
					gridControlMain.ItemsSource = ds.Tables[1];
				}
			}
		}

		/// <summary>
		/// Visibilité du menu de suppression de logs
		/// </summary>
		public bool DeleteReportMenuIsVisible
		{
			set
			{
				menuItemDelete.IsVisible = value;
			}
		}

		/// <summary>
		/// Visibilité du menu de fermeture de logs
		/// </summary>
		public bool CloseReportMenuIsVisible
		{
			set
			{
				menuItemClose.IsVisible = value;
			}
		}
        #endregion

        #region Window States
        /// <summary>
        /// Sauvegarde de l'état des paramètres UI grâce à l'aide de DevExpress (tamponnage du DXWindow)
        /// </summary>
        private void DXWindow_Closing(object sender, CancelEventArgs e)
		{
			// In the maximized state only the flag is saved, so the last normal size and position
			// are kept for the next opening; a minimized window saves nothing for its state.
			if (WindowState == WindowState.Maximized)
			{
				SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Maximized = true;
			}
			else if (WindowState == WindowState.Normal)
			{
				SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Size = this.GetSize();
				SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Position = new Point(Left, Top);
				SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Maximized = false;
			}

			//Sauvegarde de la disposition des colonnes du GridControl
			try
			{
				using (MemoryStream stream = new MemoryStream())
				{
					// The layout is saved as text so it fits in a string setting; it is read back
					// as UTF-8 when loading.
					gridControlMain.SaveLayoutToStream(stream);
					stream.Position = 0;
					using (StreamReader reader = new StreamReader(stream))
					{
						SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_GridLayout = reader.ReadToEnd();
					}
				}
			}
			catch
			{
				//Rien à faire
			}

			// Settings are saved even if saving the grid layout failed.
			SeeCommon.Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Restauration de l'état des paramètres UI via DevExpress si cela a été fait dans le passé
		/// </summary>
		private void DXWindow_Loaded(object sender, RoutedEventArgs e)
		{
			//Restauration du précédent état de cette fenêtre
			if (SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Maximized == true)
			{
				WindowState = WindowState.Maximized;
			}
			else if (SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Size != new Size(0, 0))
			{
				this.SetSize(SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Size);
				this.Left = SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Position.X;
				this.Top = SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_Position.Y;
			}

			if (string.IsNullOrEmpty(SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_GridLayout) == false)
			{
				try
				{
					using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(SeeCommon.Properties.Settings.Default.ReportLogsViewerDlg_GridLayout)))
					{
						stream.Position = 0;
						gridControlMain.RestoreLayoutFromStream(stream);
						this.gridControlMain.ExpandAllGroups();
					}
				}
				catch
				{
					//Rien à faire
				}
			}
		}
		#endregion

		#region Event handlers
		private void menuItemOpen_ItemClick(object sender, ItemClickEventArgs e)
		{
			OpenReportLog();
		}

		private void DXWindow_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			switch (e.Key)
			{
				//Fermeture de la fenêtre
				case Key.Escape:
					this.Close();
					break;

				//Rafraîchissement du dialog
				case Key.F5:
					RefreshDialog();
					break;

				//Ouverture du report si un Report est sélectionné
				case Key.Return:
					OpenReportLog();
					break;

				//Suppression des reports sélectionnés
				case Key.Delete:
					DeleteReportLogs();
					break;
			}
		}

		/// <summary>
		/// Rafraîchissement de la liste des reports via le Delegate GetXmlReportLogsInfoDelegate
		/// </summary>
		private void RefreshDialog()
		{
			// Without a delegate, F5 does nothing and shows no error.
			if (GetXmlReportLogsInfoDelegate == null)
			{
				return;
			}

			System.Windows.Input.Cursor formerCursor = this.Cursor;
			this.Cursor = System.Windows.Input.Cursors.Wait;

			//Récupération du XML de la liste des reports et mise à jour du GridControl
			string xmlReportLogsInfo = GetXmlReportLogsInfoDelegate();
			bool bSucceed = true;
			// An empty answer counts as a failure here, whereas the XmlReportLogsInfo setter alone
			// would silently ignore it.
			if (string.IsNullOrEmpty(xmlReportLogsInfo))
			{
				bSucceed = false;
			}
			else
			{
				try
				{
					XmlReportLogsInfo = xmlReportLogsInfo;
				}
				catch
				{
					bSucceed = false;
				}
			}
			this.Cursor = formerCursor;

			if (!bSucceed)
			{
				SeeMessageBoxHelper.Show(this, Properties.Resources.ReportLogsViewerDlg_ErrRefreshReportExplorer, this.Title, MessageBoxButton.OK, EIconType.eIconHand);
			}
		}

		/// <summary>
		/// Ouverture du report lors d'un clic double sur une ligne du DataGrid
		/// </summary>
		private void tableViewMain_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
		{
			OpenReportLog();
		}
		
		/// <summary>
		/// Ouverture du report pour le DataRow sélectionné dans le GridControl
		/// </summary>
		private void OpenReportLog()
		{
			//Validation de la disponibilité du Delegate
			if (GetXmlReportLogDelegate == null)
			{
				return;
			}

			//Validation d'une ligne sélectionnée
			DataRowView dataRow = this.tableViewMain.DataControl.SelectedItem as DataRowView;
			if (dataRow == null)
			{
				return;
			}

			//Récupération du XML
			string xmlReportLog = GetXmlReportLogDelegate(dataRow.Row.Field<int>("ID"));
			if (string.IsNullOrEmpty(xmlReportLog))
			{
				return;
			}

			//Chargement de l'UI d'affichage du XML de logs
			XmlReportDialog dlg = new XmlReportDialog();
			dlg.Owner = this;
			dlg.Icon = this.Icon;
			
			//On change le titre de la fenêtre pour indiquer le type du log qui est affiché
			dlg.Title = dataRow.Row.Field<string>("Type");

			try
			{
				// The report is disposed only after the modal dialog closes, since the dialog
				// shows it until then.
				using (XmlReport.XmlReport xmlReport = XmlReport.XmlReport.CreateViewFromString(xmlReportLog))
				{
					dlg.LoadReport(xmlReport);
					dlg.ShowDialog();
				}
			}
			catch (Exception exc)
			{
				SeeMessageBoxHelper.Show(this, string.Format(Properties.Resources.XmlReportDialog_ErrorLoadingLog, exc.Message), this.Title, MessageBoxButton.OK, EIconType.eIconHand);
			}
		}

		/// <summary>
		/// Suppression des reports sélectionnés dans le GridControl
		/// </summary>
		private void DeleteReportLogs()
		{
			if (DeleteReportsDelegate == null)
			{
				return;
			}

			//Récupère les identifiants des Reports à effacer
            int[] toDeleteReports = (from t in tableViewMain.DataControl.SelectedItems.Cast<DataRowView>() select t.Row.Field<int>("ID")).ToArray();

			//Efface les reports correspondants dans la BDD, et Rafraîchit le dialog si l'opération s'est bien déroulée
			System.Windows.Input.Cursor formerCursor = this.Cursor;
			this.Cursor = System.Windows.Input.Cursors.Wait;
			bool bSucceed = DeleteReportsDelegate(toDeleteReports);
			this.Cursor = formerCursor;

			if (bSucceed)
			{
				// On success the whole list is reloaded from the source rather than removing rows
				// locally.
				RefreshDialog();
			}
			else
			{
				SeeMessageBoxHelper.Show(this, Properties.Resources.ReportLogsViewerDlg_ErrDeleteReport, this.Title, MessageBoxButton.OK, EIconType.eIconHand);
			}
		}
		private void menuItemDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			DeleteReportLogs();
		}

		/// <summary>
		/// Affiche les options du menu si un row est sélectionné
		/// </summary>
		private void tableViewMain_ShowGridMenu(object sender, DevExpress.Xpf.Grid.GridMenuEventArgs e)
		{
			// Open acts on a single row, so it is hidden when zero or several rows are selected.
			if (this.tableViewMain.DataControl.SelectedItems.Count == 1)
			{
				this.menuItemOpen.IsVisible = true;
			}
			else
			{
				this.menuItemOpen.IsVisible = false;
			}
		}
		private void menuItemClose_ItemClick(object sender, ItemClickEventArgs e)
		{
			if (CloseReportsDelegate == null)
			{
				return;
			}

			//Récupère les identifiants des Reports à fermer
			int[] toCloseReports = (from t in tableViewMain.DataControl.SelectedItems.Cast<DataRowView>()
									where t.Row.Field<string>("Status") == "ToCheck"
									select t.Row.Field<int>("ID")).ToArray();

			//Si aucun des logs à fermer n'était en "ToCheck", rien
			if (toCloseReports.Length == 0)
			{
				return;
			}

			//Ferme les reports correspondants dans la BDD, et on change les logs dans le tableview
			//si l'opération s'est bien déroulée
			System.Windows.Input.Cursor formerCursor = this.Cursor;
			this.Cursor = System.Windows.Input.Cursors.Wait;
			bool bSucceed = CloseReportsDelegate(toCloseReports);
			if (bSucceed)
			{
				// Every selected row is marked "Checked", including those that were not in
				// "ToCheck" and were not sent.
				foreach (var dataRowView in tableViewMain.DataControl.SelectedItems)
				{
					//On utilise l'objet dataRowView directement, car on ne peut pas modifier le DataTable via l'objet du Grid
					((DataRowView)dataRowView).Row["Status"] = "Checked";
				}
			}
			this.Cursor = formerCursor;

			if (!bSucceed)
			{
				SeeMessageBoxHelper.Show(this, Properties.Resources.ReportLogsViewerDlg_ErrCloseReport, this.Title, MessageBoxButton.OK, EIconType.eIconHand);
			}
		}


		private void menuItemExport_ItemClick(object sender, ItemClickEventArgs e)
		{
			DialogResult dlgResult;
			string savePath = string.Empty;

			//Aucun élément sélectionné, rien à exporter
			if (this.gridControlMain.SelectedItems.Count == 0)
			{
				return;
			}

			//Chargement du dialog pour sélectionner le chemin d'accès pour sauvegarder le fichier
			if (this.gridControlMain.SelectedItems.Count == 1)
			{
				using (SaveFileDialog dlg = new SaveFileDialog())
				{
					dlg.Title = Properties.Resources.ReportLogsViewerDlg_ChooseFilenameToSaveReportInXML;

					// The suggested name comes from CurrentItem, the focused row, which is the one
					// selected row when exactly one is selected.
					dlg.FileName = FileNameGenerationForExport(this.gridControlMain.CurrentItem as DataRowView);
					if (string.IsNullOrEmpty(dlg.FileName))
					{
						return;
					}
					dlg.Filter = Properties.Resources.ReportLogsViewerDlg_FileTypeFilter;

					dlg.OverwritePrompt = true;
					dlgResult = dlg.ShowDialog();
					savePath = dlg.FileName;
				}
			}
			else
			{
				//Si plusieurs items sont sélectionnés, il faut choisir un dossier et pas un nom de fichier (on ouvre donc un FolderBrowserDialog
				using (FolderBrowserDialog dlg = new FolderBrowserDialog())
				{
					dlg.Description = Properties.Resources.ReportLogsViewerDlg_ChooseDirectoryToSaveReportsInXML;

					dlgResult = dlg.ShowDialog();
					savePath = dlg.SelectedPath;
				}
			}

			//Ouverture du dialog de Save As, si le dialog n'a pas été présenté ou si l'utilisateur a choisi l'action Cancel/Non suppression alors c'est qu'il ne veut pas sauvegarder donc on sort
			if (dlgResult != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}


			//Sauvegarde des reports
			_progressDlg = new ProgressBarDlg();
			_progressDlg.Owner = this;
			_progressDlg.Title = Properties.Resources.ReportLogsViewerDlg_WaitSavingReports;
			// The worker is created once and reused; its handlers must not be attached again on
			// later exports.
			if (_exportBackgroundWorker == null)
			{
				_exportBackgroundWorker = new BackgroundWorker();
				_exportBackgroundWorker.DoWork += new DoWorkEventHandler(_exportBackgroundWorker_DoWork);
				_exportBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(_exportBackgroundWorker_ProgressChanged);
				_exportBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_exportBackgroundWorker_RunWorkerCompleted);
				_exportBackgroundWorker.WorkerReportsProgress = true;
			}

			//Démarrage du thread BackgroundWorker pour la sauvegarde
			object[] arguments = new object[2] { gridControlMain.SelectedItems, savePath };
			_exportBackgroundWorker.RunWorkerAsync(arguments);
			// ShowDialog blocks until RunWorkerCompleted closes the progress dialog.
			_progressDlg.ShowDialog();
		}

		private void _exportBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			object[] arguments = e.Argument as object[];
			if (arguments.Count() != 2)
			{
				return;
			}

			IList items = arguments[0] as IList;
			string folderPath = arguments[1] as string;

			if (items == null || items.Count == 0 || string.IsNullOrEmpty(folderPath))
			{
				return;
			}

			//Sauvegarde de tous les éléments à sauvegarder
			for (int i = 0; i < items.Count; i++)
			{
				if ((items[i] as DataRowView) == null)
				{
					// Any failing item stops the export of the remaining items; RunWorkerCompleted
					// then shows an error message.
					return;
				}
				DataRowView row = items[i] as DataRowView;

				//Si on a qu'un seul élément à sauvegarder, il faut utiliser le savePath directement
				string savePath = string.Empty;
				// With one item, folderPath holds the full file path chosen in the SaveFileDialog,
				// not a folder.
				if (items.Count == 1)
				{
					savePath = folderPath;
				}
				else
				{
					//Récupération du nom du fichier à enregistrer + Concaténation pour savoir où enregistrer le fichier
					string newSuggestedFileName = FileNameGenerationForExport(row);
					if (string.IsNullOrEmpty(newSuggestedFileName))
					{
						return;
					}

					savePath = folderPath + "\\" + newSuggestedFileName;
				}

				if (!ExportReportLog(row, savePath))
				{
					return;
				}

				// Percentage rounded up, e.g. item 1 of 3 gives ceiling(33.3) = 34 and the last
				// item always gives 100.
				int prog = (int)(Math.Ceiling((double)(i + 1) / (double)items.Count * 100));
				_exportBackgroundWorker.ReportProgress(prog);
			}
			e.Result = true;
		}

		private void _exportBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			_progressDlg.Value = e.ProgressPercentage;
		}
		
		private void _exportBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			_progressDlg.CloseDialog();
			if (e.Error != null || !(e.Result is bool && (bool)e.Result))
			{
				string message = (e.Error != null) ? e.Error.Message : "Some reports could not be exported.";
				SeeMessageBoxHelper.Show(this, message, this.Title, MessageBoxButton.OK, EIconType.eIconHand);
				return;
			}
			SeeMessageBoxHelper.Show(this, Properties.Resources.ReportLogsViewerDlg_OkExportingReport, this.Title, MessageBoxButton.OK, EIconType.eIconInformation);
		}

		/// <summary>
		/// Sauvegarde du report dans le fichier XML correspondant à une ligne du GridControl vers un fichier
		/// </summary>
		/// <param name="row">Une DataRow du GridControl correspondant au Report</param>
		/// <param name="savePath">Le chemin de sauvegarde du fichier cible</param>
		/// <returns>Booléen indiquant si la sauvegarde s'est bien déroulée</returns>
		private bool ExportReportLog(DataRowView row, string savePath)
		{
			if (row == null || string.IsNullOrEmpty(savePath))
			{
				return false;
			}

			//Récupérations des identifiants de log à récupérer
			int? ID = row.Row.Field<int?>("ID");
			if (ID == null)
			{
				return false;
			}

			//Récupération du XML de ces logs (il faut faire attention au thread qui exécute et le mécanisme Synchronous/Asynchronous des Actions/Func
			//http://msdn.microsoft.com/en-us/library/system.windows.threading.dispatcherpriority.aspx
			string xmlReportLog = string.Empty;
			// The delegate is run on the UI thread, synchronously with Send priority, because this
			// method runs on the worker thread and needs the result before continuing.
			this.Dispatcher.Invoke((Action)(() =>
			{
				xmlReportLog = GetXmlReportLogDelegate(ID.Value);
			}),
			System.Windows.Threading.DispatcherPriority.Send);


			if (string.IsNullOrEmpty(xmlReportLog))
			{
				return false;
			}


			//Export vers le fichier final
			try
			{
				using (XmlReport.XmlReport xmlReport = XmlReport.XmlReport.CreateViewFromString(xmlReportLog))
				{
					XmlReportSaveHelper.Save(xmlReport, savePath);
				}
			}
			catch
			{
				return false;
			}
			finally
			{
				//La GC automatique ne suffit pas, en effet sur de gros fichiers la mémoire
				//met beaucoup de temps à être libérée si on n'appelle pas la GC manuellement (ici à chaque tour de boucle)
				System.GC.Collect();
			}

			return true;
		}

		/// <summary>
		/// Suggestion du nom de fichier utilisé pour la sauvegarde des logs
		/// </summary>
		/// <param name="row">DataRow sur laquelle on va suggérer le nom de fichier</param>
		/// <returns>Nom de fichier suggéré pour la ligne en paramètre</returns>
		private string FileNameGenerationForExport(DataRowView row)
		{
			if (row == null)
			{
				return string.Empty;
			}
			//Suggestion du nom du fichier, en claire: ID-NOM_DU_RAPPORT-DATE_DE_CREATION.XML
			int id = row.Row.Field<int>("ID");
			string newSuggestedFileName = row.Row.Field<string>("Type");
			newSuggestedFileName = newSuggestedFileName.Replace(" ", "_");
			string fileDate = row.Row["CreationDate"].ToString().Replace(" ", "_");
			newSuggestedFileName = id + "-" + newSuggestedFileName + "-" + fileDate + ".xml";

			//Suppression des caractères illégaux pour le fichier
			Regex regex = new Regex(String.Format("[{0}]", Regex.Escape(new string(System.IO.Path.GetInvalidFileNameChars()))));
			// Characters such as "/" or ":" in the date text become "-".
			newSuggestedFileName = regex.Replace(newSuggestedFileName, "-");

			return newSuggestedFileName;
		}
		#endregion
	}
}
