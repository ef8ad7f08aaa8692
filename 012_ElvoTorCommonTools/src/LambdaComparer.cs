/*
 * Adapts a comparison delegate to IComparer<T> so it can be passed to sorting APIs such as
 * List<T>.Sort. The delegate returns negative, zero or positive like CompareTo, and a null
 * delegate is rejected when the comparer is constructed.
 */
using System;
using System.Collections.Generic;

namespace ElvoTor.CommonTools
{
    public class LambdaComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> customComparer;

        public LambdaComparer(Func<T, T, int> customComparer)
        {
            if (customComparer == null)
            {
                throw new ArgumentNullException("Null compare function");
            }

            this.customComparer = customComparer;
        }

        public int Compare(T x, T y)
        {
            return customComparer(x, y);
        }
    }
}
