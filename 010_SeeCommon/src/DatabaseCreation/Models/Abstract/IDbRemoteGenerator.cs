/*
 * Adds a connection lifecycle to IDbManager (Connect with a connection string, Close, and
 * IDisposable), plus a database existence check and asynchronous creation of an empty database.
 */
using System;
using System.Threading.Tasks;

namespace SeeCommon.DatabaseCreation.Models.Abstract 
{
    public interface IDbRemoteGenerator : IDbManager, IDisposable
    {
        void Connect(string connectionString);
        bool IsDatabaseAlreadyExist(string databaseName);
        Task CreateEmptyDatabaseAsync(string databaseName);
        void Close();
    }
}
