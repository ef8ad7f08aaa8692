/*
 * Maps a database name to script names for the empty database, structure, and user-and-owner
 * steps.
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
