/*
 * Declares login, user and owner operations that IDbScriptBuilder and IDbRemoteGenerator both
 * inherit; login and user creation each come in a plain form and a SQL-auth form that takes a
 * password.
 */
namespace SeeCommon.DatabaseCreation.Models.Abstract 
{
    public interface IDbManager
    {
        void CreateUser(string userName);
        void CreateUserSqlAuth(string userName, string password);
        void SetOwner(string ownerName, string databaseName);
        void CreateLogin(string ownerName);
        void CreateLoginSqlAuth(string ownerName, string password);
    }
}
