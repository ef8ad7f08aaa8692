/*
 * Holds a fixed search string, passed to ISearchable.IsMatchingSearchCriterion for matching.
 */
namespace SeeCommon.TabControl.Search
{
    public class SearchCriterion : ISearchCriterion
    {
        public string SearchString { get; private set; }

        public SearchCriterion(string searchString)
        {
            this.SearchString = searchString;
        }
    }
}
