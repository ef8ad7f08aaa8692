/*
 * Wraps a value of type T with a description fetched once from SeeResourceManager, and implements
 * IConvertible so the wrapper can be handed to Convert: numeric and ToType conversions are passed
 * on to the wrapped value, while string conversion and ToString give the description.
 */
using System;
using System.Resources;

namespace PelvaVel {
    public class SeeEnumItem<T> : IConvertible  {

        private T value;        
        private ResourceManager resourceManager;
        private string description = "";

        public SeeEnumItem(T _value, ResourceManager _resourceManager) {

            this.value = _value;
            this.resourceManager = _resourceManager;
            // When T is not an enum type, the as cast yields null, and null is what gets passed.
            this.description = SeeResourceManager.GetDescription(this.value as Enum, this.resourceManager);

        }
        
        public T Value {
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
        
        #region IConvertible Members

        public TypeCode GetTypeCode() {
            return TypeCode.Object;
        }

        /// <summary>
        /// Only checks for null; when T is a value type such as an enum, the boxed value is never
        /// null, so this returns true.
        /// </summary>
        bool IConvertible.ToBoolean(IFormatProvider provider) {

            if (this.value != null) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Every provider argument here and below is ignored; for an enum value, Convert uses the
        /// enum's own IConvertible and gives its underlying number, so an enum member with value 3
        /// converts to byte 3, and a number that doesn't fit throws OverflowException.
        /// </summary>
        byte IConvertible.ToByte(IFormatProvider provider) {
            return Convert.ToByte(this.value);
        }

        char IConvertible.ToChar(IFormatProvider provider) {
            return Convert.ToChar(this.value);
        }

        /// <summary>
        /// An enum value cannot become a DateTime, so for an enum T this throws
        /// InvalidCastException.
        /// </summary>
        DateTime IConvertible.ToDateTime(IFormatProvider provider) {
            return Convert.ToDateTime(this.value);
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider) {
            return Convert.ToDecimal(this.value);
        }

        double IConvertible.ToDouble(IFormatProvider provider) {
            return Convert.ToDouble(this.value);
        }

        short IConvertible.ToInt16(IFormatProvider provider) {
            return Convert.ToInt16(this.value);
        }

        int IConvertible.ToInt32(IFormatProvider provider) {
            return Convert.ToInt32(this.value);
        }

        long IConvertible.ToInt64(IFormatProvider provider) {
            return Convert.ToInt64(this.value);
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider) {
            return Convert.ToSByte(this.value);
        }

        float IConvertible.ToSingle(IFormatProvider provider) {
            return Convert.ToSingle(this.value);
        }

        string IConvertible.ToString(IFormatProvider provider) {
            return this.description;
        }

        object IConvertible.ToType(Type conversionType, IFormatProvider provider) {
            return Convert.ChangeType(this.value, conversionType);
        }

        ushort IConvertible.ToUInt16(IFormatProvider provider) {
            return Convert.ToUInt16(this.value);
        }

        uint IConvertible.ToUInt32(IFormatProvider provider) {
            return Convert.ToUInt32(this.value);
        }

        ulong IConvertible.ToUInt64(IFormatProvider provider) {
            return Convert.ToUInt64(this.value);
        }

        #endregion
    }

}
