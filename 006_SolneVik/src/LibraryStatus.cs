using PelvaVel;

namespace SolneVik
{
    /// <summary>
    /// <para>Manage the library status.</para>
    /// </summary>
    public enum LibraryStatus
    {
        /// <summary>
        /// <para>New library.</para>
        /// </summary>
        New,
        /// <summary>
        /// <para>Updated library.</para>
        /// </summary>
        Updated,
        /// <summary>
        /// <para>Library to update.</para>
        /// </summary>
        ToUpdate,
    }
}
