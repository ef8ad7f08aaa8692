using System;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// A pair of a localized value (string) and the non-localized version
    /// This pair is used for storing the result of the localization in the value of a PropertyCollectionProperty
    /// This way we can run the definition of the property through the localizer at all times, but only have to localize the schema import
    /// run this on each load and still be able to select the right initial value in a combobox.
    /// </summary>
    public struct LocalizedValuePair
    {
        /// <summary>
        /// A null culture ID means no culture was given.
        /// </summary>
        private CultureID? _CultureID;
        /// <summary>
        /// ValueID is the non-localized value used to find the initial selection; a null ValueID
        /// means none was given.
        /// </summary>
        private string _ValueID;
        private string _Value;

        public LocalizedValuePair(String value) : this(null, value, null)
        {
        }
        public LocalizedValuePair(String value, String valueID) : this(null, value, valueID)
        {
        }
        public LocalizedValuePair(CultureID? cultureID, String value) : this(cultureID, value, null)
        {
        }
        /// <summary>
        /// All shorter constructors end here, with null for the parts they leave out.
        /// </summary>
        public LocalizedValuePair(CultureID? cultureID, String value, String valueID)
        {
            _CultureID = cultureID;
            _ValueID = valueID;
            _Value = value;
        }
        public CultureID? CultureID { get { return _CultureID; } }
        public String ValueID { get { return _ValueID; } }
        public String Value { get { return _Value; } }
    }
}
