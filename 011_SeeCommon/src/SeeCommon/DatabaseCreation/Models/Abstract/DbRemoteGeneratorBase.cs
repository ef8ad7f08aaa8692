/*
 * Base for types that run login, user and ownership statements directly against SQL Server through
 * one SqlConnection. Connect must be called first: it stores the string and creates the connection
 * without opening it, and ExecuteQuery opens it on first use. Derived types supply database
 * creation, the existence check and extra cleanup, which Close runs before clearing the
 * connection's pool and closing it. Names and passwords go into the T-SQL text after their quotes
 * and brackets are escaped.
 */
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace SeeCommon.DatabaseCreation.Models.Abstract
{
   public abstract class DbRemoteGeneratorBase : IDbRemoteGenerator
   {
      /// <summary>
      /// Null until Connect runs; every query and Close use it, so calling them earlier throws.
      /// </summary>
      protected SqlConnection sqlConnection;

      protected string connectionString = string.Empty;

      protected DbRemoteGeneratorBase()
      {
      }

      public abstract Task CreateEmptyDatabaseAsync(string databaseName);

      public abstract bool IsDatabaseAlreadyExist(string databaseName);

      protected abstract void OnCleanUp();

      public void Connect(string connectionString)
      {
         this.connectionString = connectionString;

         sqlConnection = new SqlConnection(connectionString);
      }

      public void CreateLogin(string login)
      {
         // For example, login O'Neil becomes 'O''Neil' in the check and [O'Neil] as the name. The
         // IF guards only the CREATE LOGIN, so a second call with the same login does nothing.
         string query = $@"IF NOT EXISTS (SELECT name FROM sys.server_principals WHERE name = '{EscapeLiteral(login)}')
                              CREATE LOGIN [{EscapeIdentifier(login)}] FROM WINDOWS WITH DEFAULT_DATABASE=[master], DEFAULT_LANGUAGE=[us_english]";

         ExecuteQuery(query);
      }

      public void CreateLoginSqlAuth(string login, string password)
      {
         string query = $@"IF NOT EXISTS (SELECT name FROM sys.server_principals WHERE name = '{EscapeLiteral(login)}')
                              CREATE LOGIN [{EscapeIdentifier(login)}] WITH PASSWORD='{EscapeLiteral(password)}', DEFAULT_DATABASE=[master], CHECK_EXPIRATION=OFF, CHECK_POLICY=OFF";

         ExecuteQuery(query);
      }

      public void CreateUser(string userName)
      {
         // The IF covers only the CREATE USER statement. The role memberships and EXECUTE grant
         // run on every call, against whatever database the connection currently uses.
         string query = $@"IF NOT EXISTS (SELECT name FROM sys.database_principals WHERE name = '{EscapeLiteral(userName)}')
                              CREATE USER [{EscapeIdentifier(userName)}] FOR LOGIN [{EscapeIdentifier(userName)}]

                           ALTER ROLE [db_datareader] ADD MEMBER [{EscapeIdentifier(userName)}]
                           ALTER ROLE [db_datawriter] ADD MEMBER [{EscapeIdentifier(userName)}]
                           GRANT EXECUTE TO [{EscapeIdentifier(userName)}]";

         ExecuteQuery(query);
      }

      public void CreateUserSqlAuth(string userName, string password)
      {
         // If the database user exists, only the server login's password changes. Otherwise a user
         // is created for a login of the same name, which must already exist. The roles and the
         // grant follow either way.
         string query = $@"IF EXISTS (SELECT name FROM sys.database_principals WHERE name = '{EscapeLiteral(userName)}')
                              ALTER LOGIN [{EscapeIdentifier(userName)}] WITH PASSWORD='{ EscapeLiteral(password) }'
                           ELSE
                              CREATE USER [{EscapeIdentifier(userName)}] FOR LOGIN [{EscapeIdentifier(userName)}]

                           ALTER ROLE [db_datareader] ADD MEMBER [{EscapeIdentifier(userName)}]
                           ALTER ROLE [db_datawriter] ADD MEMBER [{EscapeIdentifier(userName)}]
                           GRANT EXECUTE TO [{EscapeIdentifier(userName)}]";

         ExecuteQuery(query);
      }

      public void SetOwner(string ownerName, string databaseName)
      {
         string query = $"ALTER AUTHORIZATION ON DATABASE::[{EscapeIdentifier(databaseName)}] TO [{EscapeIdentifier(ownerName)}]";
         ExecuteQuery(query);
      }

      public void Dispose()
      {
         Close();
      }

      public void Close()
      {
         // Derived cleanup runs first, while the connection object is still intact.
         OnCleanUp();
         SqlConnection.ClearPool(sqlConnection);
         sqlConnection.Close();
      }

      /// <summary>
      /// Opens the connection lazily and leaves it open, so consecutive statements share one
      /// session until Close.
      /// </summary>
      protected void ExecuteQuery(string sqlQuery)
      {
         if (sqlConnection.State != System.Data.ConnectionState.Open)
         {
            sqlConnection.Open();
         }

         SqlCommand sqlCommand = new SqlCommand(sqlQuery, sqlConnection);
         sqlCommand.ExecuteNonQuery();
         sqlCommand.Parameters.Clear();
      }

      /// <summary>
      /// Doubles single quotes for use inside '...' literals; null stays null and is written as
      /// empty text.
      /// </summary>
      private static string EscapeLiteral(string value)
      {
         return value?.Replace("'", "''");
      }

      /// <summary>
      /// Doubles closing brackets so the value stays one [...] identifier, e.g. a]b becomes [a]]b].
      /// </summary>
      private static string EscapeIdentifier(string value)
      {
         return value?.Replace("]", "]]");
      }
   }
}
