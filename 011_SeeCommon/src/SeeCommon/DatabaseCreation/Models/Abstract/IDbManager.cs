/*
 * Database account operations: create users and logins, each with or without a SQL password, and
 * set a database's owner.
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
