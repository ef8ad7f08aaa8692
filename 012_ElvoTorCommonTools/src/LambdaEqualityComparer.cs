/*
 * Adapts an equality delegate and an optional hash delegate to IEqualityComparer<T> for LINQ
 * Distinct, dictionaries and hash sets. A null equality delegate is rejected when the comparer is
 * constructed.
 */
using System;
using System.Collections.Generic;

namespace ElvoTor.CommonTools
{
    public class LambdaEqualityComparer<T> : IEqualityComparer<T>
    {
        readonly Func<T, T, bool> lambdaComparer;
        readonly Func<T, int> lambdaHash;

        public LambdaEqualityComparer(Func<T,T,bool> lambdaComparer, Func<T, int> lambdaHash = null)
        {
            if (lambdaComparer == null)
            {
                throw new ArgumentNullException("Null compare function");
            }

            this.lambdaComparer = lambdaComparer;
            this.lambdaHash = lambdaHash;
        }

        public bool Equals(T x, T y)
        {
            return lambdaComparer(x, y);
        }

        /// <summary>
        /// Without a hash delegate every value hashes to 0, so hashed collections decide every
        /// match through Equals alone. A supplied hash must give equal values equal hashes.
        /// </summary>
        public int GetHashCode(T obj)
        {
            if (lambdaHash != null)
            {
                return lambdaHash(obj);
            }
            return 0;
        }
    }
}
