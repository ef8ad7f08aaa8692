using System.Collections.Generic;
using System.Linq;

namespace ElvoTor.CommonTools.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// The value as a sequence: empty when it is null, otherwise holding just the value.
        /// </summary>
        public static IEnumerable<T> IfHasValue<T>(this T value) where T : class
        {
            return value == null ? Enumerable.Empty<T>() : new[] { value };
        }
    }
}
