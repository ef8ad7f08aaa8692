/*
 * Keeps a list of keyed items together with a dictionary from each item's Id to an item, so
 * lookups by key need no scan. Each member that changes the list first calls the matching SeeList
 * member, which sets the modified flag, and then brings the dictionary in line. Adds, inserts and
 * indexer writes then call the OnValueAdded or OnValueExchanged hooks. Several items may share an
 * Id: the dictionary holds one of them, and after a removal RemoveKey points the key at the last
 * remaining one. When an item's Id changes, UpdateItemKey has to be called, or Find keeps
 * answering under the old key.
 */
using System;
using System.Collections.Generic;

namespace PelvaVel
{
    public class SeeDictionaryList<TKey, TValue> : SeeList<TValue> where TValue : ISeeKeyData<TKey>
    {
        /// <summary>
        /// Maps each Id to one item of the list; with duplicate Ids the item added or inserted last
        /// wins, because the indexer overwrites.
        /// </summary>
        private Dictionary<TKey, TValue> internalDictionary;

        public SeeDictionaryList()
        {
            internalDictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// The comparer also decides which Ids RemoveKey treats as equal when it searches the list.
        /// </summary>
        public SeeDictionaryList(IEqualityComparer<TKey> comparer)
        {
            internalDictionary = new Dictionary<TKey, TValue>(comparer);
        }

        public new TValue this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                // The old item is read before the write so its key can be dropped; the new item is
                // then mapped under its own Id.
                TValue oldItem = base[index];
                base[index] = value;
                if (oldItem != null)
                    internalDictionary.Remove(oldItem.Id);
                if (value != null)
                    internalDictionary[value.Id] = value;
                OnValueExchanged(value);
            }
        }

        public new void Add(TValue item)
        {
            base.Add(item);
            internalDictionary[item.Id] = item;
            OnValueAdded(item);
        }

        /// <summary>
        /// With addIfExist false, an item whose Id is already keyed is skipped and no hook runs;
        /// the check is by Id, not by item equality as in SeeList.
        /// </summary>
        public new void Add(TValue item, bool addIfExist)
        {
            if (addIfExist == false)
            {
                if (internalDictionary.ContainsKey(item.Id))
                    return;
            }
            Add(item);
        }

        public new void AddRange(IEnumerable<TValue> collection)
        {
            base.AddRange(collection);
            // Items are keyed in collection order, so a later duplicate Id replaces an earlier
            // one.
            foreach (TValue item in collection)
            {
                internalDictionary[item.Id] = item;
                OnValueAdded(item);
            }
        }

        public void AddRange(IEnumerable<TValue> collection, bool addIfExist)
        {
            foreach (TValue item in collection)
                Add(item, addIfExist);
        } 

        public new void Clear()
        {
            base.Clear();
            internalDictionary.Clear();
        }

        public new void Insert(int index, TValue item)
        {
            base.Insert(index, item);
            internalDictionary[item.Id] = item;
            OnValueAdded(item);
        }

        public new void InsertRange(int index, IEnumerable<TValue> collection)
        {
            base.InsertRange(index, collection);
            foreach (TValue item in collection)
            {
                internalDictionary[item.Id] = item;
                OnValueAdded(item);
            }
        }

        public new bool Remove(TValue item)
        {
            bool ret = base.Remove(item);
            if (ret)
                RemoveKey(item.Id);
            return ret;
        }

        public new int RemoveAll(System.Predicate<TValue> match) 
        {
            int ret =  base.RemoveAll(match);

            // Which items went is not known here, so the dictionary is rebuilt from the list; for
            // a repeated Id the item nearest the end wins, e.g. Ids A, B, A' leave A mapped to A'.
            if (ret > 0)
            {
                internalDictionary.Clear();
                for (int i = 0; i < this.Count; ++i)
                    internalDictionary[this[i].Id] = this[i];
            }

            return ret;
        }

        public new void RemoveAt(int index)
        {
            TValue item = default(TValue);
            // An out-of-range index leaves item at its default, and base.RemoveAt throws before
            // the key is touched.
            if( (index >= 0) && (index < Count))
                item = this[index];
    
            base.RemoveAt(index);
            RemoveKey(item.Id);
        }

        public new void RemoveRange(int index, int count)
        {
            // The items are read before the base call while they are still in place. An
            // out-of-range span throws there, before anything is removed.
            List<TValue> items = GetRange(index, count);

            base.RemoveRange(index, count);
            foreach (TValue item in items)
                RemoveKey(item.Id);
        }

        /// <summary>
        /// Drops the key of a removed item, or maps it to the last remaining item with that Id.
        /// </summary>
        private void RemoveKey(TKey id)
        {
            // The search runs from the end so the key lands on the last item still carrying this
            // Id, matching the last-wins rule of Add; if none is left the key stays removed.
            internalDictionary.Remove(id);
            for (int i = Count - 1; i >= 0; --i)
            {
                if (this[i] != null && internalDictionary.Comparer.Equals(this[i].Id, id))
                {
                    internalDictionary[id] = this[i];
                    break;
                }
            }
        }

        /// <summary>
        /// Returns default, null for reference types, when the key is not present.
        /// </summary>
        public TValue Find(TKey _key)
        {
            TValue value = default(TValue);
            internalDictionary.TryGetValue(_key, out value);
            return value;
        }

        /// <summary>
        /// Reports a change if the list itself changed or if any item reports one, so item edits
        /// count without touching the list.
        /// </summary>
        public new bool IsModified()
        {
            if (base.IsModified())
                return true;

            for( int i = 0; i < Count; ++i)
            {
                if (this[i].IsModified())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Clears the list's flag directly and then every item's flag, so IsModified returns false
        /// until the next change.
        /// </summary>
        public new void ResetModifiedFlag()
        {
            modified = false;

            for (int i = 0; i < Count; ++i)
                this[i].ResetModifiedFlag();
        }

        /// <summary>
        /// For use after an item's Id has changed: finds it under _oldKey, moves it to its current
        /// Id and marks the list modified; nothing happens if _oldKey is not keyed.
        /// </summary>
        public void UpdateItemKey(TKey _oldKey)
        {
            TValue item = Find(_oldKey);
            if( item != null)
            {
                internalDictionary.Remove(_oldKey);
                internalDictionary[item.Id] = item;
                modified = true;
            }
        }

        public void UpdateItemKey(TValue _itemValue)
        {
            if (_itemValue != null)
            {
                // Finds the entry holding this item under whatever key it had; the loop stops at
                // the first match because changing the dictionary while enumerating it would throw
                // on the next step.
                foreach (KeyValuePair<TKey, TValue> kvp in internalDictionary)
                {
                    if (_itemValue.Equals(kvp.Value))
                    {
                        internalDictionary.Remove(kvp.Key);
                        break;
                    }
                }
 
                // The item is keyed under its current Id even when no old entry was found,
                // replacing any other item mapped there.
                internalDictionary[_itemValue.Id] = _itemValue;
                modified = true;
            }
        }

        /// <summary>
        /// Called after each item is added or inserted; the base does nothing.
        /// </summary>
        protected virtual void OnValueAdded(TValue _value)
        {

        }

        /// <summary>
        /// Called after an indexer write with the new value, which may be null.
        /// </summary>
        protected virtual void OnValueExchanged(TValue _value)
        {

        }
    }
}
