/*
 * Reports whether an item matches a given search criterion.
 */
namespace SeeCommon.TabControl.Search
{
    public interface ISearchable
    {
        bool IsMatchingSearchCriterion(ISearchCriterion searchCriterion);
    }
}
