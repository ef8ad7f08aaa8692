namespace SeeCommon.DatabaseCreation.ViewModels.Concrete
{
    using System.Security.Principal;
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using Abstract;
    using Models.Abstract;

    /// <summary>
    /// Represents a View Model of class DatabasePropertiesViewModel.
    /// </summary>
    public class DatabasePropertiesViewModel : ViewModelBaseEx, IDatabasePropertiesViewModel
    {
        /// <summary>
        /// Creates a new instance of the ViewModel.
        /// </summary>
        /// <returns>The new instance of the view model.</returns>
        public static IDatabasePropertiesViewModel Create()
        {
            return ViewModelSource.Create(() => new DatabasePropertiesViewModel());
        }

        /// <summary>
        /// Gets or sets an authentication type for the user.
        /// </summary>
        public virtual AuthenticationType AuthenticationTypeUser { get; set; } = AuthenticationType.CurrentUser;

        /// <summary>
        /// Gets or sets an authentication type for the owner.
        /// </summary>
        public virtual AuthenticationType AuthenticationTypeOwner { get; set; }

        /// <summary>
        /// Indicates whether a user is to be created and if there is an owner of a new database.
        /// </summary>
        public virtual bool IsDefineUserChecked { get; set; }

        /// <summary>
        /// Gets or sets a user's password.
        /// </summary>
        public virtual string UserPassword { get; set; }

        /// <summary>
        /// Gets or sets the name of the Sql authenticated user.
        /// </summary>
        public virtual string SqlAuthUserName { get; set; }

        /// <summary>
        /// Gets or sets the name of the user selected by Windows authentication.
        /// </summary>
        public virtual string WinAuthUserName { get; set; }

        /// <summary>
        /// Gets or sets an owner's password.
        /// </summary>
        public virtual string OwnerPassword { get; set; }

        /// <summary>
        /// Gets or sets the name of the Sql authenticated owner.
        /// </summary>
        public virtual string SqlAuthOwnerName { get; set; }

        /// <summary>
        /// Gets or sets the name of the owner selected by Windows authentication.
        /// </summary>
        public virtual string WinAuthOwnerName { get; set; }

        /// <summary>
        /// Returns true if user input has passed all validation, false if not.
        /// </summary>
        public bool CanCreateUserAndOwner
        {
            get
            {
                // With no user to define there is nothing more to validate, so the input counts as
                // valid.
                if(!IsDefineUserChecked)
                {
                    return true;
                }

                // The rule across every combination is that the owner and the user must both be
                // named and must be different accounts, with the current Windows account counting
                // as a name.
                switch(AuthenticationTypeUser)
                {
                    case AuthenticationType.CurrentUser:
                        {
                            switch(AuthenticationTypeOwner)
                            {
                                // sa owning the database never clashes with the current Windows
                                // user, so no name is needed.
                                case AuthenticationType.SqlAdministrator:
                                    return true;

                                case AuthenticationType.CurrentUser:
                                    // The current Windows user cannot be both owner and user of
                                    // the same database.
                                    return false;

                                case AuthenticationType.WinAuthentication:
                                    if(!string.IsNullOrEmpty(WinAuthOwnerName) && WinAuthOwnerName != WindowsIdentity.GetCurrent().Name)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case AuthenticationType.SqlAuthentication:
                                    // A SQL login name is compared with the Windows account name,
                                    // so "DOMAIN\me" as a SQL owner is refused while the current
                                    // user is "DOMAIN\me".
                                    if(!string.IsNullOrEmpty(SqlAuthOwnerName) && SqlAuthOwnerName != WindowsIdentity.GetCurrent().Name)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                            }
                        }

                        break;

                    case AuthenticationType.WinAuthentication:
                        {
                            switch(AuthenticationTypeOwner)
                            {
                                case AuthenticationType.SqlAdministrator:
                                    // With sa as owner only the user name has to be filled in.
                                    if(!string.IsNullOrEmpty(WinAuthUserName))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case AuthenticationType.CurrentUser:
                                    if(!string.IsNullOrEmpty(WinAuthUserName) && WindowsIdentity.GetCurrent().Name != WinAuthUserName)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case AuthenticationType.WinAuthentication:
                                    // The comparison is ordinal and case sensitive, so
                                    // "DOMAIN\Bob" and "domain\bob" count as different accounts.
                                    if(!string.IsNullOrEmpty(WinAuthOwnerName) && !string.IsNullOrEmpty(WinAuthUserName) && WinAuthOwnerName != WinAuthUserName)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case AuthenticationType.SqlAuthentication:
                                    if(!string.IsNullOrEmpty(SqlAuthOwnerName) && !string.IsNullOrEmpty(WinAuthUserName) && SqlAuthOwnerName != WinAuthUserName)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                            }
                        }

                        break;

                    case AuthenticationType.SqlAuthentication:
                        {
                            switch(AuthenticationTypeOwner)
                            {
                                case AuthenticationType.SqlAdministrator:
                                    if(!string.IsNullOrEmpty(SqlAuthUserName))
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case AuthenticationType.CurrentUser:
                                    if(!string.IsNullOrEmpty(SqlAuthUserName) && WindowsIdentity.GetCurrent().Name != SqlAuthUserName)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case AuthenticationType.WinAuthentication:
                                    if(!string.IsNullOrEmpty(WinAuthOwnerName) && !string.IsNullOrEmpty(SqlAuthUserName) && WinAuthOwnerName != SqlAuthUserName)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }

                                case AuthenticationType.SqlAuthentication:
                                    if(!string.IsNullOrEmpty(SqlAuthOwnerName) && !string.IsNullOrEmpty(SqlAuthUserName) && SqlAuthOwnerName != SqlAuthUserName)
                                    {
                                        return true;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                            }
                        }

                        // A SqlAdministrator user type falls through to false, so sa can never be
                        // chosen as the user.
                        break;
                }

                // Any owner type not handled in the inner switches also ends here and is rejected.
                return false;
            }
        }

        /// <summary>
        /// Allows to create a database owner and a user who shares the same role on a database.
        /// </summary>
        public void CreateUserAndOwner(IDbManager dbManager, string dbName)
        {
            // The owner is set up before the user; both go through IDbManager so the same calls
            // either run on a server or add statements to a script.
            switch(AuthenticationTypeOwner)
            {
                // sa already has a login on the server, so only ownership is assigned.
                case AuthenticationType.SqlAdministrator: // When sa is owner and a user is chosen, there is no need to create a login.
                    dbManager.SetOwner("sa", dbName);
                    break;

                case AuthenticationType.CurrentUser: // Creating db owner, a user with Windows credentials.
                    // The login must exist before it can be made the owner.
                    dbManager.CreateLogin(WindowsIdentity.GetCurrent().Name);
                    dbManager.SetOwner(WindowsIdentity.GetCurrent().Name, dbName);
                    break;

                case AuthenticationType.WinAuthentication: // Creating db owner, a user defined by a username and a password.
                    dbManager.CreateLogin(WinAuthOwnerName);
                    dbManager.SetOwner(WinAuthOwnerName, dbName);
                    break;

                case AuthenticationType.SqlAuthentication: // Creating db owner, a user defined as Sql authenticated user.
                    dbManager.CreateLoginSqlAuth(SqlAuthOwnerName, OwnerPassword);
                    dbManager.SetOwner(SqlAuthOwnerName, dbName);
                    break;
            }

            // The user is created after the owner; validation has already ensured the user and
            // owner are different accounts.
            switch(AuthenticationTypeUser)
            {
                case AuthenticationType.SqlAdministrator: // When sa is owner and a user is chosen, there is no need to create a login.
                    break;

                case AuthenticationType.CurrentUser: // Creating a user with Windows credentials.
                    // When the owner is also the current user the login would be created twice,
                    // but validation refuses that combination.
                    dbManager.CreateLogin(WindowsIdentity.GetCurrent().Name);
                    dbManager.CreateUser(WindowsIdentity.GetCurrent().Name);
                    break;

                case AuthenticationType.WinAuthentication: // Creating a user defined by a username and a password.
                    dbManager.CreateLogin(WinAuthUserName);
                    dbManager.CreateUser(WinAuthUserName);
                    break;

                case AuthenticationType.SqlAuthentication: // Creating Sql authanticated user.
                    dbManager.CreateLoginSqlAuth(SqlAuthUserName, UserPassword);
                    // The SQL login is created before the database user that maps to it.
                    dbManager.CreateUserSqlAuth(SqlAuthUserName, UserPassword);
                    break;
            }
        }
    }
}
