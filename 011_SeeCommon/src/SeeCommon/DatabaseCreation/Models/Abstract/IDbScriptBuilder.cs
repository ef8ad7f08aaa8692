/*
 * Collects database creation and account steps as script text. GenerateDbScript returns the text,
 * and Clear resets it.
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
