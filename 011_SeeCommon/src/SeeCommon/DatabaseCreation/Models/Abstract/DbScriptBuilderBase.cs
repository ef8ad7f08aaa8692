/*
 * Base for types that write the same login, user and ownership statements as T-SQL text into one
 * StringBuilder instead of running them. Each method appends its lines and then a blank line.
 * GenerateDbScript returns everything built so far, until Clear empties it. Derived types add the
 * database creation statements.
 */
using System;
using System.Text;

namespace SeeCommon.DatabaseCreation.Models.Abstract
{
   public abstract class DbScriptBuilderBase : IDbScriptBuilder
   {
      /// <summary>
      /// Shared by all methods in call order; GenerateDbScript reads it without resetting it.
      /// </summary>
      private StringBuilder scriptBuilder;

      public DbScriptBuilderBase()
      {
         scriptBuilder = new StringBuilder();
      }

      public abstract void CreateEmptyDb(string databaseName);

      public abstract void CreateEmptyDbStructure(string databaseName);

      public string GenerateDbScript()
      {
         return scriptBuilder.ToString();
      }

      public void CreateLogin(string login)
      {
         // Each Append writes one line, so this call yields an IF line, an indented CREATE LOGIN
         // line and an empty line.
         Append($"IF NOT EXISTS (SELECT name FROM sys.server_principals WHERE name = '{EscapeLiteral(login)}')");
         Append($"   CREATE LOGIN [{EscapeIdentifier(login)}] FROM WINDOWS WITH DEFAULT_DATABASE=[master], DEFAULT_LANGUAGE=[us_english]");
         AppendLine();
      }

      public void CreateLoginSqlAuth(string login, string password)
      {
         Append($"IF NOT EXISTS (SELECT name FROM sys.server_principals WHERE name = '{EscapeLiteral(login)}')");
         Append($"   CREATE LOGIN [{EscapeIdentifier(login)}] WITH PASSWORD='{EscapeLiteral(password)}', DEFAULT_DATABASE=[master], CHECK_EXPIRATION=OFF, CHECK_POLICY=OFF");
         AppendLine();
      }

      public void CreateUser(string userName)
      {
         Append($"IF NOT EXISTS (SELECT name FROM sys.database_principals WHERE name = '{EscapeLiteral(userName)}')");
         Append($"   CREATE USER [{EscapeIdentifier(userName)}] FOR LOGIN [{EscapeIdentifier(userName)}]");
         AppendLine();

         Append($"ALTER ROLE [db_datareader] ADD MEMBER [{EscapeIdentifier(userName)}]");
         Append($"ALTER ROLE [db_datawriter] ADD MEMBER [{EscapeIdentifier(userName)}]");
         AppendLine();

         Append($"GRANT EXECUTE TO [{EscapeIdentifier(userName)}]");
         AppendLine();
      }

      public void CreateUserSqlAuth(string userName, string password)
      {
         // In the script the IF and ELSE each govern one following statement, choosing between
         // changing the login password and creating the user. The role and grant lines always
         // apply.
         Append($"IF EXISTS (SELECT name FROM sys.database_principals WHERE name = '{EscapeLiteral(userName)}')");
         Append($"   ALTER LOGIN [{EscapeIdentifier(userName)}] WITH PASSWORD='{EscapeLiteral(password)}'");
         Append($"ELSE");
         Append($"   CREATE USER [{EscapeIdentifier(userName)}] FOR LOGIN [{EscapeIdentifier(userName)}]");
         AppendLine();

         Append($"ALTER ROLE [db_datareader] ADD MEMBER [{EscapeIdentifier(userName)}]");
         Append($"ALTER ROLE [db_datawriter] ADD MEMBER [{EscapeIdentifier(userName)}]");
         AppendLine();

         Append($"GRANT EXECUTE TO [{EscapeIdentifier(userName)}]");
         AppendLine();
      }

      public void SetOwner(string ownerName, string databaseName)
      {
         Append($"ALTER AUTHORIZATION ON DATABASE::[{EscapeIdentifier(databaseName)}] TO [{EscapeIdentifier(ownerName)}]");
         AppendLine();
      }

      /// <summary>
      /// Emit this before user statements, since CREATE USER and role changes act on the current
      /// database.
      /// </summary>
      public void UseDatabase(string databaseName)
      {
         Append($"USE [{EscapeIdentifier(databaseName)}]");
         AppendLine();
      }

      public void Clear()
      {
         scriptBuilder.Clear();
      }

      /// <summary>
      /// Ends each fragment with Environment.NewLine; AppendLine below adds a further empty line to
      /// separate statement groups.
      /// </summary>
      protected void Append(string query)
      {
         scriptBuilder.Append(query);
         scriptBuilder.Append(Environment.NewLine);
      }

      protected void AppendLine()
      {
         scriptBuilder.AppendLine();
      }

      /// <summary>
      /// Quotes are doubled for literals and closing brackets for identifiers, as in the remote
      /// generator; null passes through and is written as empty text.
      /// </summary>
      private static string EscapeLiteral(string value)
      {
         return value?.Replace("'", "''");
      }

      private static string EscapeIdentifier(string value)
      {
         return value?.Replace("]", "]]");
      }
   }
}
