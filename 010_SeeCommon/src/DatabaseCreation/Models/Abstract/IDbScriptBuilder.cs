/*
 * Extends IDbManager with database steps whose result GenerateDbScript returns as text; Clear is
 * declared beside them.
 */
namespace SeeCommon.DatabaseCreation.Models.Abstract 
{
    public interface IDbScriptBuilder : IDbManager
    {
        void CreateEmptyDb(string databaseName);

        void CreateEmptyDbStructure(string databaseName);

        void UseDatabase(string databaseName);

        string GenerateDbScript();

        void Clear();
    }
}
