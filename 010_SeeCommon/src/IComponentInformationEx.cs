/*
 * Exposes to COM a set of read-only properties that describe a component: its location, its name,
 * and a four-part version split into major, minor, patch and internal numbers. The fixed DispId
 * values 1 to 6 are the dispatch identifiers that late-bound COM callers use. Renumbering them, or
 * moving them between properties, changes which property an existing caller reaches.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace SeeCommon
{
    /// <summary>
    /// Provides prosperties describing a See Mobile component.
    /// </summary>
    [ComVisible(true)]
    public interface IComponentInformationEx
    {
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [DispId(1)]
        string Location { get; }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [DispId(2)]
        string Name { get; }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [DispId(3)]
        int VersionMajor { get; }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [DispId(4)]
        int VersionMinor { get; }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [DispId(5)]
        int VersionPatch { get; }

        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate")]
        [DispId(6)]
        int VersionInternal { get; }
    }
}
