/*
 * Works against a server reached through Connect's connection string. It checks for databases and
 * creates them asynchronously, adds the IDbManager account steps, and is disposable.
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
