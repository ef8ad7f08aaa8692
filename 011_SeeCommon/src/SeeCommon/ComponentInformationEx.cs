/*
 * Reports, through COM, the file path, simple name and four version numbers of the assembly that
 * holds this class, each read afresh from the assembly file on every property get.
 */
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;

namespace SeeCommon
{
	/// <summary>
	/// Предоставляет информацию о плагине
	/// </summary>
	[ComVisible(true)]
	[Guid("55992E9F-56B2-4d2b-8FBA-EA364FD5E6FF")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ComponentInformationEx : IComponentInformationEx
	{
		public string Location
		{
			get { return Assembly.GetExecutingAssembly().Location; }
		}

		public string Name
		{
			get { return Assembly.GetExecutingAssembly().GetName().Name; }
		}

		public int VersionMajor
		{
			get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMajorPart; }
		}

		public int VersionMinor
		{
			get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileMinorPart; }
		}

		/// <summary>
		/// Patch and internal come from the build and private parts of the product version, while
		/// major and minor come from the file version.
		/// </summary>
		public int VersionPatch
		{
			get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductBuildPart; }
		}

		public int VersionInternal
		{
			get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductPrivatePart; }
		}
	}
}
