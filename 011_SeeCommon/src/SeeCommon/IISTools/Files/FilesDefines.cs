/*
 * Names of the template folder and the entries that mark a valid instance folder.
 */
namespace SeeCommon.IISTools.Files
{
	public class FilesDefines
	{
		public const string DefaultFolderName = "_default";
		public const string BinFolderName = "bin";
		public const string WebConfig = "Web.config";
		public const string AssemblyXml = "assembly.xml";
	}
}
