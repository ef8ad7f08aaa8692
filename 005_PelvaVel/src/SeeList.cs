/*
 * Wraps List<T> so that changes made through it set a protected modified flag, which IsModified
 * reports and ResetModifiedFlag clears. The members hide the List<T> ones rather than override
 * them, so only calls made through a SeeList-typed reference set the flag.
 */
using System.Collections.Generic;

namespace PelvaVel
{
    public class SeeList<T> : List<T>
    {
        protected bool modified = false;

        public SeeList()
        {
            
        }

        public new T this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = value;
                modified = true;
            }
        }

        public new void Add(T item)
        {
            base.Add(item);
            modified = true;
        }

        /// <summary>
        /// With addIfExist false, an item already present by T's default equality is not added
        /// again, and the flag is left as it is.
        /// </summary>
        public void Add(T item, bool addIfExist)
        {
            if (!addIfExist)
            {
                int index = this.IndexOf(item);
                if (index != -1)
                    return;
            }
            base.Add(item);
            modified = true;
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            base.AddRange(collection);
            modified = true;
        }

        public new void Clear()
        {
            int oldCount = this.Count;
            base.Clear();
            // The flag is set only when the list held items, so clearing an empty list is not a
            // change.
            if (this.Count != oldCount)
                modified = true;
        }

        public new void Insert(int index, T item)
        {
            base.Insert(index, item);
            modified = true;
        }

        public new void InsertRange(int index, IEnumerable<T> collection)
        {
            base.InsertRange(index, collection);
            modified = true;
        }

        /// <summary>
        /// Remove and RemoveAll set the flag only when something was removed; RemoveAt and
        /// RemoveRange set it whenever the base call returns, even for a count of zero.
        /// </summary>
        public new bool Remove(T item)
        {
            bool ret =  base.Remove(item);
            if (ret)
                modified = true;
            return ret;
        }

        public new int RemoveAll(System.Predicate<T> match) 
        {
            int ret = base.RemoveAll(match);
            if (ret > 0)
                modified = true;

            return ret;
        }

        public new void RemoveAt(int index)
        {
            base.RemoveAt(index);
            modified = true;
        }

        public new void RemoveRange(int index, int count)
        {
            base.RemoveRange(index, count);
            modified = true;
        }

        public bool IsModified()
        {
            return modified;
        }

        public void ResetModifiedFlag()
        {
            modified = false;
        }
    }
}
