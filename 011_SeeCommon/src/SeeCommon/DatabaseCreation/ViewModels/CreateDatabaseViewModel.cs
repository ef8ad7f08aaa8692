namespace SeeCommon.DatabaseCreation.ViewModels 
{
    using System;
    using System.Data.SqlClient;
    using System.Windows;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using Models.Abstract;
    using ViewModels.Abstract;
    using ViewModels.Concrete;
    using See.Common.ConnectionUI;
    using SeeCommon.Infrastructure.Abstract;
    using SeeCommon.Infrastructure.Concrete;
    using SeeCommon.SeeMessageBox;
    using SeeCommon.SeeMessageBox.Mvvm;
    using Properties;
    using SeeCommon.TabControl;

    /// <summary>
    /// Represents a view model of Create Database view.
    /// </summary>
    public class CreateDatabaseViewModel : ViewModelBaseEx, ICloseAware
    {
        // Creation of DB on server. 
        private readonly IDbRemoteGenerator dbRemoteGenerator;

        // Displays notification in SeeTabControl.
        private readonly INotificationManagerDecorator notificationManager;

        private readonly ILogger logger;

        private string applicationName = string.Empty;

        /// <summary>
        /// Creates a new instance of the view model.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="dbRemoteGenerator">An object which completes generation of DB on a server.</param>
        /// <exception cref="ArgumentNullException">The dbRemoteGenerator instance is null.</exception>
        /// <returns>The new instance of the view model.</returns>
        public static CreateDatabaseViewModel Create(string applicationName, IDbRemoteGenerator dbRemoteGenerator)
        {
            // ViewModelSource.Create builds the DevExpress POCO proxy, so the virtual properties
            // raise change notifications and GetService works; a plain new of this class would
            // give neither.
            return ViewModelSource.Create(() => new CreateDatabaseViewModel(applicationName, dbRemoteGenerator, DatabasePropertiesViewModel.Create()));
        }

        /// <summary>
        /// The constructor of the view model.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="dbRemoteGenerator">An object which completes generation of DB on a server.</param>
        /// <param name="dbPropVM">The view model related to the view which defines database properties.</param>
        /// <exception cref="ArgumentNullException">One of the parameters is null.</exception>
        /// <returns>The new instance of the view model.</returns>
        public CreateDatabaseViewModel(string applicationName, IDbRemoteGenerator dbRemoteGenerator, IDatabasePropertiesViewModel dbPropVM)
            : this(applicationName, dbRemoteGenerator, dbPropVM, new NotificationManagerDecorator(), new SeeLogWrapper())
        {
        }

        /// <summary>
        /// The constructor of the view model.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="dbRemoteGenerator">An object which completes generation of DB on a server.</param>
        /// <param name="dbPropVM">The view model related to the view which defines database properties.</param>
        /// <param name="notificationManager">An object which displays notification on screen.</param>
        /// <param name="logger">An object which logs exceptions.</param>
        /// <exception cref="ArgumentNullException">One of the parameters is null.</exception>
        /// <returns></returns>
        internal CreateDatabaseViewModel(string applicationName, IDbRemoteGenerator dbRemoteGenerator, IDatabasePropertiesViewModel dbPropVM, INotificationManagerDecorator notificationManager, ILogger logger)
        {
            // notificationManager and logger are not checked here, so a null passed to this
            // internal constructor fails only when a notification or log is first used.
            if(dbRemoteGenerator == null)
            {
                throw new ArgumentNullException("dbRemoteGenerator");
            }

            if(dbPropVM == null)
            {
                throw new ArgumentNullException("dbPropVM");
            }

            DbPropertiesViewModel = dbPropVM;
            this.dbRemoteGenerator = dbRemoteGenerator;
            this.notificationManager = notificationManager;
            this.applicationName = applicationName;
            this.logger = logger;
        }

        /// <summary>
        /// Gets the SeeMessageBox service.
        /// </summary>
        public virtual ISeeMessageBoxService MessageBoxService => GetService<ISeeMessageBoxService>();

        /// <summary>
        /// Gets or sets a name of the server on which a database is to be created.
        /// </summary>
        public virtual string ServerName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets a name of the new database.
        /// </summary>
        public virtual string DatabaseName { get; set; } = string.Empty;

        /// <summary>
        /// Gets the view model for Database Properties view.
        /// </summary>
        public virtual IDatabasePropertiesViewModel DbPropertiesViewModel { get; set; }

        /// <summary>
        /// the connection string which consists of a name of the server, credentials for the server, and database name.
        /// </summary>
        public virtual string ConnectionString { get; set; }

        /// <summary>
        /// Indicates whether the database is being created at the moment.
        /// </summary>
        public virtual bool IsDbCreating { get; set; }

        /// <summary>
        /// Gets a text displayed while creating the DB.
        /// </summary>
        public virtual string LoadingText { get; set; } = string.Empty;

        /// <summary>
        /// Completes creating of a Database structure on a server.
        /// </summary>
        public async void Create()
        {
            var isDbExist = false;

            var connectionStringGenerator = new SqlConnectionStringBuilder(ConnectionString);
            
            // The generator's connection is closed when Create finishes on every path; the
            // generator itself is not disposed, so a second call to Create connects again.
            try
            {
                try
                {
                    // The connection string goes through SqlConnectionStringBuilder, so a
                    // malformed ConnectionString throws at the builder above, outside the try,
                    // rather than inside it.
                    dbRemoteGenerator.Connect(connectionStringGenerator.ToString());
                    // A failure to connect and a failure to check for the database both end up in
                    // the same empty database error message and leave IsDbCreating untouched.
                    isDbExist = dbRemoteGenerator.IsDatabaseAlreadyExist(DatabaseName);
                }
                catch(Exception exception)
                {
                    MessageBoxService.Show(string.Format(Resources.DatabaseCreation_ErrCreatingEmptyDb, DatabaseName), applicationName, MessageBoxButton.OK, EIconType.eIconExclamation);
                    logger.Log(exception);
                    return;
                }

                // An existing database is reported before IsDbCreating is set, so the tab can
                // still be closed while this message is on screen.
                if(isDbExist)
                {
                    MessageBoxService.Show(string.Format(Resources.DatabaseCreation_ErrDbAlreadyExists, DatabaseName), applicationName, MessageBoxButton.OK, EIconType.eIconExclamation);
                    return;
                }

                // LoadingText is set before IsDbCreating so the busy indicator shows the right
                // text as soon as it becomes visible.
                LoadingText = string.Format(Resources.DatabaseCreation_LoadingText, DatabaseName);

                // The process of creation of an empty Database may take a long time (~1min), hence, the operation is done by an async task.
                IsDbCreating = true;

                try
                {
                     // Await resumes on the UI thread, so the message box and property changes
                     // that follow are raised from the dispatcher.
                     await dbRemoteGenerator.CreateEmptyDatabaseAsync(DatabaseName);
                }
                catch(Exception exception)
                {
                    // IsDbCreating is reset on every exit after it was set, because CanClose
                    // refuses to close the tab while it is true.
                    IsDbCreating = false;
                    MessageBoxService.Show(string.Format(Resources.DatabaseCreation_ErrCreatingEmptyDb, DatabaseName), applicationName, MessageBoxButton.OK, EIconType.eIconExclamation);
                    logger.Log(exception);
                    return;
                }

                // CanCreateUserAndOwner is true when no user is being defined, so this branch also
                // runs in that case and CreateUserAndOwner then uses the default authentication
                // types.
                if(DbPropertiesViewModel.CanCreateUserAndOwner)
                {
                    try
                    {
                        DbPropertiesViewModel.CreateUserAndOwner(dbRemoteGenerator, DatabaseName);
                    }
                    catch(Exception exception)
                    {
                        // The empty database already exists at this point; this failure leaves it
                        // on the server without the requested owner and user.
                        IsDbCreating = false;
                        MessageBoxService.Show(Resources.DatabaseCreation_ErrCreatingUserAndOwner, applicationName, MessageBoxButton.OK, EIconType.eIconExclamation);
                        logger.Log(exception);
                        return;
                    }
                }

                IsDbCreating = false;
                notificationManager.ShowNotification(string.Format(Resources.DatabaseCreation_DbCreatedSuccessfully, DatabaseName), DefaultIcon.Success);
            }
            finally
            {
                dbRemoteGenerator.Close();
            }
        }

        /// <summary>
        /// Returns true if user input has passed all validation, false if not.
        /// </summary>
        public bool CanCreate()
        {
            // DbPropertiesViewModel is never null here, because both constructors reject a null
            // one.
            return !string.IsNullOrEmpty(ConnectionString) && !string.IsNullOrEmpty(DatabaseName) && DbPropertiesViewModel.CanCreateUserAndOwner;
        }

        /// <summary>
        /// Shows dialog where a user can define connection settings for a new database.
        /// </summary>
        public void ShowConnectionSettingsDialog()
        {
            // Only the SQL Server data source and provider are offered, so the connection string
            // read back can always be parsed by SqlConnectionStringBuilder.
            var dataSource = new DataSource("MicrosoftSqlServer", "Microsoft SQL Server");
            dataSource.Providers.Add(DataProvider.SqlDataProvider);

            var connectionDlg = new DataConnectionDialog();
            connectionDlg.DataSources.Add(dataSource);

            // If a user connects for the first time, no data source - no connection settings.
            if(string.IsNullOrEmpty(ConnectionString))
            {
                var connectionStringGenerator = new SqlConnectionStringBuilder();

                // Windows authentication by default.
                connectionStringGenerator.IntegratedSecurity = true;
                // The builder output here is only the integrated security setting, for example
                // "Integrated Security=True", with no server yet.
                connectionDlg.ConnectionString = connectionStringGenerator.ConnectionString;
            }
            else
            {
                connectionDlg.ConnectionString = ConnectionString;
            }

            if(DataConnectionDialog.Show(connectionDlg) == System.Windows.Forms.DialogResult.OK)
            {
                ConnectionString = connectionDlg.ConnectionString;
                var dbConnectionString = new SqlConnectionStringBuilder(ConnectionString);
                // ServerName is only refreshed when the dialog returns OK; cancelling keeps the
                // previous connection and server.
                ServerName = dbConnectionString.DataSource;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a tab can be closed.
        /// </summary>
        public bool CanClose()
        {
            // Returns false while the database is being created, which keeps the tab open until
            // the await in Create completes.
            return IsDbCreating ? false : true;
        }
    }
}
