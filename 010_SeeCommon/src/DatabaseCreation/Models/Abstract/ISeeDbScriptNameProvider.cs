/*
 * Derives three script names from a database name: the empty-database script, the structure
 * script, and the user-and-owner script.
 */
namespace SeeCommon.DatabaseCreation.Models.Abstract 
{
    public interface ISeeDbScriptNameProvider 
    {
        string GetEmptyDbScriptName(string databaseName);
        string GetDbStructureScriptName(string databaseName);
        string GetUserAndOwnerDbScriptName(string databaseName);
    }
}
