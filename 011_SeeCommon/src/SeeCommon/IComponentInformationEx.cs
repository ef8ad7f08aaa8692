/*
 * COM-visible description of a component: its location, name and four version numbers. Each getter
 * has a fixed DispId from 1 to 6, so late-bound callers can address them by number.
 */
namespace SeeCommon
{
    using System.Runtime.InteropServices;

    [ComVisibleAttribute(true)]
    public interface IComponentInformationEx
    {

        [DispId(1)]
        string Location { get; }

        [DispId(2)]
        string Name { get; }

        [DispId(3)]
        int VersionMajor { get; }

        [DispId(4)]
        int VersionMinor { get; }

        [DispId(5)]
        int VersionPatch { get; }

		[DispId(6)]
		int VersionInternal { get; }
	}
}
