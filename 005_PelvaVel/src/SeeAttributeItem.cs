/*
 * Pairs a raw string value with a display description that is looked up once, in the constructor,
 * through SeeResourceManager using the type's name and a bracket-stripped text; the properties and
 * ToString then only return stored strings.
 */
using System;
using System.Resources;

namespace PelvaVel {
    public class SeeAttributeItem {

        private ResourceManager resourceManager;
        private string value = "";
        private string typeName = "";
        private string description = "";

        /// <summary>
        /// Stores _value as Value but looks the description up from _name; the other constructor
        /// uses _value for both.
        /// </summary>
        public SeeAttributeItem(Type _type, string _name, string _value, ResourceManager _resourceManager) {

            this.typeName = _type.Name;
            this.value = _value;
            this.resourceManager = _resourceManager;
            this.description = this.GetDescription(_name);
            
        }

        public SeeAttributeItem(Type _type, string _value, ResourceManager _resourceManager) {

            this.typeName = _type.Name;
            this.value = _value;
            this.resourceManager = _resourceManager;
            this.description = this.GetDescription(_value);

        }

        public string Value {
            get {
                return this.value;
            }
        }

        public string Description {
            get {
                return this.description;
            }
        }

        public override string ToString() {
            return this.description;
        }
        
        private string GetDescription(string _text) {

            string text = _text;

            // Each trim removes every repeat of its character, in this order: "$[Size]" becomes
            // "[Size]", then "Size]", then "Size".
            text = text.TrimStart(new char[] { '$' });
            text = text.TrimStart(new char[] { '[' });
            text = text.TrimEnd(new char[] { ']' });

            return SeeResourceManager.GetDescription(this.typeName, text, this.resourceManager);
            
        }

    } 

}
