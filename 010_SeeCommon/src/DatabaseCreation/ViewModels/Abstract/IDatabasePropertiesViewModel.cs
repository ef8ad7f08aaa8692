/*
 * Declares the view-model state for choosing how a database owner and an optional user
 * authenticate. Owner and user each have an AuthenticationType, separate Windows and SQL-auth
 * names, and a password. CreateUserAndOwner then applies this state to a database through an
 * IDbManager.
 */
using SeeCommon.DatabaseCreation.Models.Abstract;

namespace SeeCommon.DatabaseCreation.ViewModels.Abstract 
{
    /// <summary>
    /// Selects how an account is authenticated. This enum is distinct from the IIS
    /// AuthenticationType in SeeCommon.IISTools.IIS, which has the same name but different members.
    /// </summary>
    public enum AuthenticationType
    {
        SqlAdministrator,
        CurrentUser,
        WinAuthentication,
        SqlAuthentication
    }

    public interface IDatabasePropertiesViewModel
    { 
        AuthenticationType AuthenticationTypeOwner { get; set; }
        AuthenticationType AuthenticationTypeUser { get; set; }

        bool CanCreateUserAndOwner { get; }
        bool IsDefineUserChecked { get; set; }

        string SqlAuthOwnerName { get; set; }
        string WinAuthOwnerName { get; set; }
        string OwnerPassword { get; set; }

        string SqlAuthUserName { get; set; }
        string WinAuthUserName { get; set; }
        string UserPassword { get; set; }
        void CreateUserAndOwner(IDbManager dbManager, string dbName);
    }
}
