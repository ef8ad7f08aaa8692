/*
 * Tab with no content of its own that groups child tabs under a header.
 */
using SeeCommon.TabControl.Header;



namespace SeeCommon.TabControl.Tab
{
    public class SeeGroupTab : SeeTabBase, ISeeGroupTab
    {
        internal SeeGroupTab(ISeeTab parent, SeeTabs rootCollection, SeeTabHeaderBase header)
            : base(parent, rootCollection, header)
        {

        }
    }
}
