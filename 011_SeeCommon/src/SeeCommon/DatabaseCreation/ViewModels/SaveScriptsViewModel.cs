namespace SeeCommon.DatabaseCreation.ViewModels 
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Forms;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using Models.Abstract;
    using ViewModels.Abstract;
    using ViewModels.Concrete;
    using SeeCommon.Infrastructure.Abstract;
    using SeeCommon.Infrastructure.Concrete;
    using SeeCommon.SeeMessageBox;
    using SeeCommon.SeeMessageBox.Mvvm;
    using Cursors = System.Windows.Forms.Cursors;
    using Directory = System.IO.Directory;
    using Properties;

    /// <summary>
    /// Represents a view model of Save Scripts view.
    /// </summary>
    public class SaveScriptsViewModel : ViewModelBaseEx
    {
        /// <summary>
        /// dbScriptBuilder accumulates statements between calls, so each script is started from a
        /// Clear.
        /// </summary>
        private IDbScriptBuilder dbScriptBuilder;

        // Gets a name of a script.
        private ISeeDbScriptNameProvider scriptNameProvider;

        // Displays a notification on screen.
        private readonly INotificationManagerDecorator notificationManager;
        
        private readonly ILogger logger;

        // Allows to create StreamWriter.
        private readonly IStreamWriterDecorator streamWriterDecorator;

        private string applicationName = string.Empty;

        /// <summary>
        /// Creates a new instance of the ViewModel.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="dbScriptBuilder">An object which generates SQL scripts.</param>
        /// <param name="scriptNameProvider">The service which allows to get a name of a script.</param>
        /// <returns>The new instance of the view model.</returns>
        public static SaveScriptsViewModel Create(string applicationName, IDbScriptBuilder dbScriptBuilder, ISeeDbScriptNameProvider scriptNameProvider)
        {
            // The POCO proxy is required for the virtual properties and for GetService to find the
            // message box and folder dialog services.
            return ViewModelSource.Create(() => new SaveScriptsViewModel(applicationName, dbScriptBuilder, scriptNameProvider, DatabasePropertiesViewModel.Create()));
        }

        /// <summary>
        /// The constructor of the view model.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="dbScriptBuilder">An object which generates SQL scripts.</param>
        /// <param name="scriptNameProvider">The service which allows to get a name of a script.</param>
        /// <param name="dbPropVM">The view model related to a view where a user defines database properties.</param>
        /// <exception cref="ArgumentNullException">Thrown if any of the parameters is null.</exception>
        public SaveScriptsViewModel(string applicationName, IDbScriptBuilder dbScriptBuilder, ISeeDbScriptNameProvider scriptNameProvider, IDatabasePropertiesViewModel dbPropVM)
            : this(applicationName, dbScriptBuilder, scriptNameProvider, dbPropVM, new NotificationManagerDecorator(), new StreamWriterDecorator(), new SeeLogWrapper())
        {
        }

        /// <summary>
        /// The constructor of the view model.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="dbScriptBuilder">An object which generates SQL scripts.</param>
        /// <param name="scriptNameProvider">The service which allows to get a name of a script.</param>
        /// <param name="dbPropVM">The view model related to a view where a user defines database properties.</param>
        /// <param name="notificationManager">An object which displays notification on screen.</param>
        /// <param name="streamWriterDecorator">An object which allows to write to a file.</param>
        /// <param name="logger">An object which logs exceptions.</param>
        /// <exception cref="ArgumentNullException">Thrown if any of the parameters is null.</exception>
        internal SaveScriptsViewModel(string applicationName, IDbScriptBuilder dbScriptBuilder, ISeeDbScriptNameProvider scriptNameProvider, IDatabasePropertiesViewModel dbPropVM, INotificationManagerDecorator notificationManager, IStreamWriterDecorator streamWriterDecorator, ILogger logger)
        {
            // notificationManager, streamWriterDecorator and logger are not checked; a null one
            // fails when first used.
            if(dbScriptBuilder == null)
            {
                throw new ArgumentNullException("dbScriptBuilder");
            }

            if(dbPropVM == null)
            {
                throw new ArgumentNullException("dbPropVM");
            }

            if(scriptNameProvider == null)
            {
                throw new ArgumentNullException("scriptNameProvider");
            }

            this.dbScriptBuilder = dbScriptBuilder;
            this.scriptNameProvider = scriptNameProvider;
            this.notificationManager = notificationManager;
            this.streamWriterDecorator = streamWriterDecorator;
            this.logger = logger;
            DbPropertiesViewModel = dbPropVM;
        }

        /// <summary>
        /// Gets the SeeMessageBox service.
        /// </summary>
        public virtual ISeeMessageBoxService MessageBoxService => GetService<ISeeMessageBoxService>();

        /// <summary>
        /// Gets the FolderBrowserDialog service.
        /// </summary>
        public virtual IFolderBrowserDialogService FolderBrowserDialogService => GetService<IFolderBrowserDialogService>();

        /// <summary>
        /// Gets the view model relates to the Database Properties view.
        /// </summary>
        public virtual IDatabasePropertiesViewModel DbPropertiesViewModel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether script 'Create_empty_database' is checked.
        /// </summary>
        public virtual bool IsCreateDbChecked { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether script 'Create_database_structure' is checked.
        /// </summary>
        public virtual bool IsCreateDbStructureChecked { get; set; } = true;

        /// <summary>
        /// Gets or sets a name of the database.
        /// </summary>
        public virtual string DatabaseName { get; set; } = string.Empty;

        /// <summary>
        /// Allows to define a path to a folder where scripts are to be saved.
        /// Saves the scripts selected by a user to the folder defined before.
        /// </summary>
        public void SaveScripts()
        {
            // Nothing is written and no cursor change is made when the folder dialog is cancelled.
            if(!FolderBrowserDialogService.ShowDialog())
            {
                return;
            }

            // The wait cursor is not restored in this method; it relies on Windows Forms resetting
            // Cursor.Current.
            Cursor.Current = Cursors.WaitCursor;

            var emptyDbScript = string.Empty;
            var dbStructureScript = string.Empty;
            var userScript = string.Empty;

            // The singular message is used unless the user script is also written, in which case
            // it is replaced with the plural one further down.
            var notificationMessage = string.Format(Resources.DatabaseCreation_ScriptSavedTo + "\n{0}", FolderBrowserDialogService.ResultPath);
            // Clearing first removes anything left in the builder by an earlier save.
            dbScriptBuilder.Clear();

            if(IsCreateDbChecked)
            {
                // Paths are joined with a backslash, so a ResultPath like "C:\Scripts" and a name
                // "X.sql" give "C:\Scripts\X.sql".
                var emptyDbScriptPath = FolderBrowserDialogService.ResultPath + @"\" + scriptNameProvider.GetEmptyDbScriptName(DatabaseName);

                // A failure to build one script stops the whole save, so later scripts are skipped
                // and no success notification is shown; files already written stay on disk.
                if(!CreateScript(SaveOptions.CreateDbScript))
                {
                    return;
                }

                emptyDbScript += dbScriptBuilder.GenerateDbScript();
                // A write failure is only reported by WriteToFile; the save continues and the
                // success notification is still shown.
                WriteToFile(emptyDbScriptPath, emptyDbScript);
            }

            if(IsCreateDbStructureChecked)
            {
                // Without this Clear the structure script would also contain the empty database
                // statements built above.
                dbScriptBuilder.Clear();
                var dbStructureScriptPath = FolderBrowserDialogService.ResultPath + @"\" + scriptNameProvider.GetDbStructureScriptName(DatabaseName);

                if(!CreateScript(SaveOptions.CreateDbStructureScript))
                {
                    return;
                }

                dbStructureScript += dbScriptBuilder.GenerateDbScript();
                WriteToFile(dbStructureScriptPath, dbStructureScript);
            }

            if(DbPropertiesViewModel.IsDefineUserChecked)
            {
                dbScriptBuilder.Clear();
                notificationMessage = string.Format(Resources.DatabaseCreation_ScriptsSavedTo + "\n{0}", FolderBrowserDialogService.ResultPath);

                // The user script starts by switching to the new database so the owner and user
                // statements apply to it and not to the current database.
                dbScriptBuilder.UseDatabase(DatabaseName);
                DbPropertiesViewModel.CreateUserAndOwner(dbScriptBuilder, DatabaseName);

                var userSriptPath = FolderBrowserDialogService.ResultPath + @"\" + scriptNameProvider.GetUserAndOwnerDbScriptName(DatabaseName);

                userScript = dbScriptBuilder.GenerateDbScript();
                WriteToFile(userSriptPath, userScript);
            }

            notificationManager.ShowNotification(notificationMessage, DefaultIcon.Success);
        }

        /// <summary>
        /// Returns true if user input has passed all validation, false if not.
        /// </summary>
        public bool CanSaveScripts()
        {
            // At least one script must be selected, a database name given, and the owner and user
            // input valid; with the user section unchecked the last part is always true.
            return (IsCreateDbChecked || IsCreateDbStructureChecked || DbPropertiesViewModel.IsDefineUserChecked) && !string.IsNullOrEmpty(DatabaseName) && DbPropertiesViewModel.CanCreateUserAndOwner;
        }

        // Writes scripts created by a user (IDbScriptBuilder) to files.
        private void WriteToFile(string scriptPath, string content)
        {
            try
            {
                streamWriterDecorator.Write(scriptPath, content);
            }
            catch(Exception exception)
            {
                // Only the file name is shown to the user; the full path and exception go to the
                // log.
                MessageBoxService.Show(string.Format(Resources.DatabaseCreation_ErrWritingToFile, Path.GetFileName(scriptPath)), applicationName, MessageBoxButton.OK, EIconType.eIconExclamation);
                logger.Log(exception);
            }
        }

        /// <summary>
        /// Creates "Create_empty_database" or "Create_database_structure" scripts based on option.
        /// </summary>
        /// <param name="option">Indicates which script must be created.</param>
        private bool CreateScript(SaveOptions option)
        {
            try
            {
                // Any other option value builds nothing and still returns true.
                switch(option)
                {
                    case SaveOptions.CreateDbScript:
                        dbScriptBuilder.CreateEmptyDb(DatabaseName);
                        break;

                    case SaveOptions.CreateDbStructureScript:
                        dbScriptBuilder.CreateEmptyDbStructure(DatabaseName);
                        break;
                }
            }
            catch(Exception exception)
            {
                MessageBoxService.Show(Resources.DatabaseCreation_ErrSavingDbScripts, applicationName, MessageBoxButton.OK, EIconType.eIconExclamation);
                logger.Log(exception);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Defines a type of a script.
        /// </summary>
        private enum SaveOptions
        {
            CreateDbScript = 0,
            CreateDbStructureScript
        }
    }
}
