/*
 * Carries the search string that ISearchable implementations are matched against.
 */
namespace SeeCommon.TabControl.Search
{
    public interface ISearchCriterion
    {
        string SearchString { get; }
    }
}
