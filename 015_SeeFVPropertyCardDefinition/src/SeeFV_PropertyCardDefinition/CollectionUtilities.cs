using System.Collections.Generic;
using System.Linq;

namespace SeeFV_PropertyCardDefinition
{
    /// <summary>
    /// Static helpers for unions and differences over a collection of hash sets; null sets inside
    /// the collection are skipped.
    /// </summary>
    public static class CollectionUtilities
    {
        /// <summary>
        /// Method gets the collection that presents all the possible differences in the elements of the ICollection.
        /// </summary>
        /// <param name="collectionOfHashSets">Collection of hash sets.</param>
        /// <param name="specificCollection">Elements to exclude from each set.</param>
        /// <param name="setDifference">Output parameter. Collection of difference.</param>
        public static bool GetDifference<V>(ICollection<HashSet<V>> collectionOfHashSets, ICollection<V> specificCollection, ISet<V> setDifference)
        {
            // Returns false without touching the output when the input collection or the output
            // set is null.
            if ((collectionOfHashSets == null) ||
                (setDifference == null))
            {
                return false;
            }

            // A null or empty exclusion list means nothing to subtract, so the result is just the
            // union of all sets.
            if ((specificCollection != null) && (specificCollection.Count > 0))
            {
                foreach (var set in collectionOfHashSets)
                {
                    if (set != null)
                    {
                        // Results are added to whatever setDifference already holds; for example
                        // {1,2,3} and {3,4} minus {3} adds {1,2,4}.
                        setDifference.UnionWith(set.Except(specificCollection).ToList());
                    }
                }

                return true;
            }

            return GetAllDistinctValues<V>(collectionOfHashSets, setDifference);
        }

        /// <summary>
        /// The method collects all the possible distinct values of the collection.
        /// </summary>
        public static bool GetAllDistinctValues<V>(ICollection<HashSet<V>> collectionOfHashSets, ISet<V> allDistinctValues)
        {
            if ((collectionOfHashSets == null) ||
                (allDistinctValues == null))
            {
                return false;
            }

            // Merges into the caller's set without clearing it first, so earlier contents are
            // kept.
            foreach (var set in collectionOfHashSets)
            {
                if (set != null)
                {
                    allDistinctValues.UnionWith(set);
                }
            }

            return true;
        }

        /// <summary>
        /// Method removes the items from one collection based on elements in other specific collection .
        /// </summary>
        /// <param name="collectionOfHashSets">The reference parameter.</param>
        /// <param name="specificCollection"> Deleted items in accordance with the elements of this set.</param>
        public static bool ExceptDifference<V>(ICollection<HashSet<V>> collectionOfHashSets, ICollection<V> specificCollection)
        {
            // Unlike GetDifference, the sets in the collection are changed in place rather than
            // copied.
            if (collectionOfHashSets == null)
            {
                return false;
            }

            // A null or empty exclusion list leaves every set unchanged and still returns true.
            if ((specificCollection != null) && (specificCollection.Count > 0))
            {
                foreach (var set in collectionOfHashSets)
                {
                    if (set != null)
                    {
                        set.ExceptWith(specificCollection);
                    }
                }
            }

            return true;
        }
    }
}
