using System;
using System.Runtime.CompilerServices;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Field helpers that create a value only when the field is still null.
    /// </summary>
    public static class LazyInitializer
    {
        /// <summary>
        /// This behaves as the one from .Net 4 (System.Threading.LazyInitializer)
        /// 
        /// Ensures that the target field has been initialized. Many programs require that objects be initialized 
        /// on first use. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public static T GetOrCreate<T>(ref T target)
            where T : new()
        {
            // There is no locking, so two threads can both see null and each create an instance;
            // the last write wins.
            if (target == null)
            {
                // A value type is never null, so for structs this branch never runs and the field
                // is returned as it is.
                target = new T();
            }
            return target;
        }

        /// <summary>
        /// This behaves as the one from .Net 4 (System.Threading.LazyInitializer)
        /// 
        /// Ensures that the target field has been initialized. Many programs require that objects be initialized 
        /// on first use. 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public static T GetOrCreate<T>(ref T target, Func<T> creator)
            where T : class
        {
            // The creator runs only on the first call that sees null. If it returns null, the next
            // call runs it again.
            if (target == null)
            {
                target = creator();
            }
            return target;
        }
    }
}
