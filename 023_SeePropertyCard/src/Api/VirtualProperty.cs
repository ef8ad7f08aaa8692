using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api
{
    /// <summary>
    /// Represents value container
    /// Container for a value of type int. It is never visible.
    /// </summary>
    public class VirtualProperty : Property<int>
    {
        /// <summary>
        /// Instantiates a new Property of type VirtualProperty
        /// </summary>
        internal VirtualProperty(ApiDocument document)
            : base(document)
        {
        }

      #region Properties 

        public override bool IsVisible
        {
            set { base.IsVisible = false; }
            get { return false; }
        }

       public override bool UserCustomizationShow
        {
            set { base.UserCustomizationShow = false; }
            get { return false; }
        }

        public override bool UserCustomizationOrder
        {
            set { base.UserCustomizationOrder = false; }
            get { return false; }
        }

        #endregion Properties

        /// <summary>
        /// Returns the type of this property as enumeration.
        /// </summary>
        public override PropertyType PropertyType
        {
            get
            {
                return PropertyType.VirtualProperty;
            }
        }

        /// <summary>
        /// Serializes this property and all leaf properties
        /// </summary>
        internal override void OnSerializeDefinition(ref XmlElement element)
        {
            base.OnSerializeDefinition(ref element);
        }

        /// <summary>
        /// Deserializes this property and all leaf properties
        /// </summary>
        internal override void OnDeserializeDefinition(ref XmlElement element)
        {
            base.OnDeserializeDefinition(ref element);
        }

        #region private methods

        protected override int ConvertValueFromString(string value)
        {
            int val = 0;
            // Unparsable text yields 0 instead of throwing, since TryParse sets val to 0 on
            // failure.
            int.TryParse(value, out val);
            return val;
        }

        protected override string ConvertValueToString(int value)
        {
            // Current-culture formatting; the loader's int.TryParse also uses the current culture.
            return value.ToString();
        }

        #endregion private methods

        #region Unused
        /// <summary>
        /// Content is neither written nor read, so only the definition is persisted.
        /// </summary>
        internal override void OnSerializeContent(ref XmlElement element)
        {
        }

        internal override void OnDeserializeContent(ref XmlElement element)
        {
        }
        #endregion
    }
}
