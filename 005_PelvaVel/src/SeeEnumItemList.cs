/*
 * Lists SeeEnumItem objects and finds one by value (first match, else null) or by exact,
 * case-sensitive description.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PelvaVel {
    public class SeeEnumItemList<T> : List<SeeEnumItem<T>> {

        public SeeEnumItemList() {
        }
        
        public SeeEnumItem<T> GetItem(T _itemValue) {

            SeeEnumItem<T> item = null;

            for (int i = 0; i < this.Count; i++) {

                if (this[i].Value.Equals(_itemValue)) {

                    item = this[i];
                    break;
                }
            
            }

            return item;
        }

        public SeeEnumItem<T> GetItem(string _description) {
            // SingleOrDefault throws InvalidOperationException if two items share the description,
            // instead of returning the first.
            return this.SingleOrDefault(item => item.Description.Equals(_description));
        }

    }

}
