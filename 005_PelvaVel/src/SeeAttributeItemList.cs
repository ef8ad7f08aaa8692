/*
 * Holds SeeAttributeItem objects and finds one by its Value or by its Description with a linear,
 * ordinal, case-insensitive scan.
 */
using System;
using System.Collections.Generic;

namespace PelvaVel {
    public class SeeAttributeItemList: List<SeeAttributeItem> {

        public SeeAttributeItemList() {
        }

        /// <summary>
        /// Returns the first item whose Value matches, so "ABC" finds an item stored as "abc";
        /// later duplicates are never reached and no match gives null.
        /// </summary>
        public SeeAttributeItem GetItem(string _itemValue) {

            SeeAttributeItem attributeItem = null;

            for (int i = 0; i < this.Count; i++) {

                if (this[i].Value.Equals(_itemValue, StringComparison.OrdinalIgnoreCase)) {

                    attributeItem = this[i];
                    break;
                }

            }

            return attributeItem;
        }

        public SeeAttributeItem GetItemFromDescription(string _itemDescription) {

            SeeAttributeItem attributeItem = null;

            for (int i = 0; i < this.Count; i++) {

                if (this[i].Description.Equals(_itemDescription, StringComparison.OrdinalIgnoreCase)) {

                    attributeItem = this[i];
                    break;
                }

            }

            return attributeItem;
        }

    }

}
