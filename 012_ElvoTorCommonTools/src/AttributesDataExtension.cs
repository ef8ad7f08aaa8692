using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using ElvoTor.CommonTools.Extensions;
using System.Linq;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Provides some methods to simplify operations with attributes.
    /// </summary>
    public static class AttributesDataExtension
    {
        /// <summary>
        /// Compares this object to other.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="other"></param>
        /// <returns><c>false</c> if objects don't have the same count of atttributes(and its values).</returns>
        public static Boolean SameAs(this AttributesData caller, AttributesData other)
        {
            var results = new List<Boolean>();

            var count = caller.AttributesDictionary.Count;

            // Different counts fail early, so after the loop every key of caller has been matched
            // one to one with other.
            if (count != other.AttributesDictionary.Count)
            {
                return false;
            }

            foreach (String attributeName in caller.AttributesDictionary.Keys)
            {
                if (other.AttributesDictionary.ContainsKey(attributeName))
                {
                    Object myValue = caller[attributeName];
                    Object theirValue = other[attributeName];

                    // Enums compare by their AsString text, so two enum types with the same text
                    // are treated as equal.
                    if (myValue is Enum && theirValue is Enum)
                    {
                        bool sameInterpretation = ((Enum)myValue).AsString() == ((Enum)theirValue).AsString();
                        results.Add(sameInterpretation);
                    }
                    else if (myValue is String && theirValue is String)
                    {
                        // Strings compare through the String.SameAs extension, not through ordinal
                        // equality.
                        results.Add(((String)myValue).SameAs((String)theirValue));
                    }
                    else if ((myValue == null && theirValue != null) || theirValue == null && myValue != null)
                    {
                        return false;
                    }
                    else if ((myValue == null && theirValue == null) || myValue.Equals(theirValue))
                    {
                        results.Add(true);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A key present only in caller makes the objects differ even though the counts
                    // were equal.
                    return false;
                }
            }

            // Every mismatch returns false, so at this point every entry in results is true.
            return results.All(boolean => boolean);
        }

        /// <summary>
        /// Converts <c>AttributesData</c>'s value as <see cref="Decimal"/>.
        /// If it don't exists then returns Zero(0).
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Decimal AsDecimal(this AttributesData caller, String attributeName)
        {
            var attrValue = caller[attributeName];

            if (attrValue == null)
            {
                return Decimal.Zero;
            }

            // Doubles are routed through AsDouble and an explicit cast, because TryAs would only
            // take a boxed Decimal or a string.
            if (attrValue is Double)
            {
                return (Decimal)(caller.AsDouble(attributeName));
            }

            Decimal result;

            // Other boxed numeric types such as Int32 are neither Decimal nor string, so they fall
            // through and give zero.
            if ((TryAs(attrValue, Decimal.TryParse, out result)))
            {
                return result;
            }

            return Decimal.Zero;
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Double"/>.
        /// If it don't exists then returns Zero(0).
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Double AsDouble(this AttributesData caller, String attributeName)
        {
            var attrValue = caller[attributeName];

            if (attrValue == null)
            {
                return 0d;
            }

            Double result;

            // Strings parse with the current culture; a boxed Int32 or Decimal is not Double and
            // so gives 0.
            if ((TryAs(attrValue, Double.TryParse, out result)))
            {
                return result;
            }

            return 0d;
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Int32"/>.
        /// If it don't exists then returns Zero(0).
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Int32 AsInt(this AttributesData caller, String attributeName)
        {
            var attrValue = caller[attributeName];

            if (attrValue == null)
            {
                return 0;
            }

            int result;

            // A boxed Int64 or Double is not Int32, and neither is a string like "1.5", so each
            // gives 0.
            if ((TryAs(attrValue, Int32.TryParse, out result)))
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Boolean"/>.
        /// If it don't exists then throws <see cref="ArgumentNullException"/>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Boolean AsBool(this AttributesData caller, String attributeName)
        {
            var attrValue = caller[attributeName];

            // Unlike the numeric readers, a missing boolean throws instead of falling back to a
            // default.
            if (attrValue == null)
            {
                throw new ArgumentNullException(String.Format("Attribute with name ({0}) is null and can't be parsed to bool type.)", attributeName));
            }

            Boolean result;

            // Only a boxed Boolean or the text "true"/"false" (any case, whitespace allowed) is
            // accepted.
            if ((TryAs(attrValue, Boolean.TryParse, out result)))
            {
                return result;
            }
            throw new ArgumentException(String.Format("Attribute with name '{0}' has invalid value '{1}' and can't be parsed. A valid value is bool, or any valid string representation of bool value.", attributeName, attrValue));
        }


        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="String"/>.
        /// If it don't exists then returns <see cref="String.Empty"/>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static String AsString(this AttributesData caller, String attributeName)
        {
            var attrValue = caller[attributeName];

            if (attrValue == null)
            {
                return String.Empty;
            }

            if (attrValue is String)
            {
                // Strings are returned as they are, empty ones included; an empty result therefore
                // does not prove the attribute is missing.
                return (String)attrValue;
            }
            if (attrValue is Enum)
            {
                // Enums go through the AsString extension instead of ToString, so their text
                // matches what SameAs compares.
                return (attrValue as Enum).AsString();
            }
            return attrValue.ToString();
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="String"/>.
        /// If it don't exists then returns <c>null</c>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static String AsNullableString(this AttributesData caller, String attributeName)
        {
            var attrValue = caller[attributeName];

            if (attrValue == null)
            {
                return null;
            }

            if (attrValue is String)
            {
                return (String)attrValue;
            }
            if (attrValue is Enum)
            {
                return (attrValue as Enum).AsString();
            }
            return attrValue.ToString();
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="DateTime"/>.
        /// If it don't exists then throws exception <see cref="ArgumentNullException" />.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static DateTime AsDateTime(this AttributesData caller, String attributeName)
        {
            var attrValue = caller[attributeName];

            if (attrValue == null)
            {
                throw new ArgumentNullException(String.Format("Attribute with name ({0}) is null and can't be represented as DateTime type.)", attributeName));
            }

            DateTime result;

            // Strings are parsed with the current culture, so the accepted formats depend on the
            // machine settings.
            if ((TryAs(attrValue, DateTime.TryParse, out result)))
            {
                return result;
            }
            throw new ArgumentException(String.Format("Attribute with name '{0}' has invalid value '{1}' and can't be parsed. A valid value is DateTime, or any valid string representation of DateTime value.", attributeName, attrValue));
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Nullable&lt;Decimal>"/>.
        /// If it don't exists then returns <c>null</c>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Decimal? AsNullableDecimal(this AttributesData caller, String attributeName)
        {
            // This check is needed because AsDecimal turns null into 0, which would hide that the
            // attribute is missing.
            if (caller[attributeName] == null)
            {
                return null;
            }
            return caller.AsDecimal(attributeName);
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Nullable&lt;Double>"/>.
        /// If it don't exists then returns <c>null</c>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Double? AsNullableDouble(this AttributesData caller, String attributeName)
        {
            if (caller[attributeName] == null)
            {
                return null;
            }
            return caller.AsDouble(attributeName);
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Nullable&lt;Boolean>"/>.
        /// If it don't exists then returns <c>null</c>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Boolean? AsNullableBool(this AttributesData caller, String attributeName)
        {
            // The null check comes first because AsBool throws on null.
            if (caller[attributeName] == null)
            {
                return null;
            }
            return caller.AsBool(attributeName);
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Nullable&lt;Int32>"/>.
        /// If it don't exists then returns <c>null</c>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static Int32? AsNullableInt(this AttributesData caller, String attributeName)
        {
            if (caller[attributeName] == null)
            {
                return null;
            }
            return caller.AsInt(attributeName);
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Nullable&lt;DateTime>"/>.
        /// If it don't exists then returns <c>null</c>.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static DateTime? AsNullableDateTime(this AttributesData caller, String attributeName)
        {
            if (caller[attributeName] == null)
            {
                return null;
            }
            return caller.AsDateTime(attributeName);
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="EnumerationType"/>.
        /// If it don't exists then throws exception <see cref="ArgumentNullException" />.
        /// </summary>
        /// <typeparam name="EnumerationType">The type of the enumeration type.</typeparam>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static EnumerationType AsEnum<EnumerationType>(this AttributesData caller, String attributeName) where EnumerationType : struct
        {
            if (caller[attributeName] == null)
            {
                throw new ArgumentNullException(String.Format("Attribute with name ({0}) is null and can't be parsed to enum type.)", attributeName));
            }

            Type enumType = typeof(EnumerationType);

            // The struct constraint still admits non-enum value types, so this is checked at run
            // time.
            if (!enumType.IsEnum)
            {
                throw new ArgumentException(string.Format("EnumType({0}) must be of enum type.", enumType.Name));
            }

            var attrValue = caller[attributeName];

            // A value already boxed as the target enum is returned without any string matching.
            if (attrValue is EnumerationType)
            {
                return (EnumerationType)attrValue;
            }

            if (attrValue is String)
            {
                String strValue = (String)attrValue;

                var enumFields = enumType.GetFields();

                if (enumFields != null && enumFields.Length > 0)
                {
                    foreach (var fld in enumFields)
                    {
                        // The enum's instance field value__ has the underlying type and is not a
                        // member, so it is skipped; for enums based on other integer types this
                        // test won't exclude it.
                        if (fld.FieldType != typeof(Int32))
                        {
                            // A member that has an XmlEnum name only matches that name, not its
                            // own identifier.
                            var enumAttr = fld.GetCustomAttributes(typeof(XmlEnumAttribute), false) as XmlEnumAttribute[];
                            if (enumAttr != null && enumAttr.Length > 0)
                            {
                                String fieldValue = enumAttr[0].Name;

                                // Matching ignores case, so "ABC" and "abc" find the same member.
                                if (strValue.Equals(fieldValue, StringComparison.OrdinalIgnoreCase))
                                {
                                    // GetValue ignores its argument for static fields; the enum
                                    // members are static literals.
                                    return (EnumerationType)(fld.GetValue(enumType));
                                }
                            }
                            else
                            {
                                if (strValue.Equals(fld.Name, StringComparison.OrdinalIgnoreCase))
                                {
                                    return (EnumerationType)(Enum.Parse(enumType, fld.Name));
                                }
                            }
                        }
                    }
                }
            }

            // Boxed integers and strings that match nothing land here too, and the message reports
            // the value's type.
            throw new ArgumentException(String.Format("Attribute with name '{0}' has invalid type '{1}'. Allowed types:enum type, string.", attributeName, attrValue.GetType().Name));
        }

        /// <summary>
        /// Converts <c>AttributesData</c> value as <see cref="Nullable&lt;EnumerationType>"/>.
        /// If it don't exists then return null.
        /// </summary>
        /// <typeparam name="EnumerationType">The type of the enumeration type.</typeparam>
        /// <param name="caller"></param>
        /// <param name="attributeName">the attribute name</param>
        /// <returns></returns>
        public static EnumerationType? AsNullableEnum<EnumerationType>(this AttributesData caller, String attributeName) where EnumerationType : struct
        {
            if (caller[attributeName] == null)
            {
                return null;
            }
            return caller.AsEnum<EnumerationType>(attributeName);
        }

        /// <summary>
        /// Tests for the existence of the required attribute.the result and 
        /// the current attribute value as a pair, and return the result.
        /// </summary>
        /// <param name="caller"></param>
        /// <param name="attributeName">attribute name.</param>
        /// <returns></returns>
        public static Tuple<Boolean, string> AsExistsValuePair(this AttributesData caller, string attributeName)
        {
            if(attributeName ==null)
            throw new ArgumentNullException("attributeName","Can't be null.");

            Boolean exists = false;
            // Read before the key check, so a missing attribute pairs false with the empty string.
            String value = caller.AsString(attributeName);
            // Key search ignores case here, but the AsString lookup above uses the dictionary's
            // own comparer, so a key differing only in case gives true with an empty value.
            if (caller.AttributesDictionary.Keys.Any(k => k.Equals(attributeName, StringComparison.InvariantCultureIgnoreCase)))
            {
                exists = true;
            }
            return new Tuple<bool, string>(exists, value);
        }


        /// <summary>
        /// Assigns the specified object to caller.
        /// </summary>
        /// <param name="caller">object to be assigned..</param>
        /// <param name="source">from object.</param>
        public static void Assign(this AttributesData caller,AttributesData source)
        {
            if (source == null)
                throw new ArgumentNullException("source","Can't be null.");

            // Values are merged over the existing ones: matching keys are overwritten and keys
            // found only in caller stay.
            foreach (var item in source.AttributesDictionary)
            {
                caller[item.Key] = item.Value;
            }
        }

        private static Boolean TryAs<T>(Object value, Parser<String, T> parser, out T parsedValue)
        {
            // An already typed value is taken as it is, and the parser only runs for strings.
            if (value is T)
            {
                parsedValue = (T)value;
                return true;
            }
            if (value is String)
            {
                String strValue = (String)value;

                // The parser fills parsedValue even when it fails, which satisfies the out
                // assignment on that path.
                if (parser(strValue, out parsedValue))
                {
                    return true;
                }
                return false;
            }
            else
            {
                parsedValue = default(T);
                return false;
            }
        }

        private delegate Boolean Parser<K, T>(K value, out T parsedValue);
    }
}
