using System;

namespace SeePropertyCard.Integration
{
    /// <summary>
    /// Base class for all Attributes that should automatically connect a PropertyCard property to a business object property.
    /// </summary>
    public abstract class PropertyDiscoveryAttributeBase : Attribute
    {
        /// <summary>
        /// Both ids are set once in the constructor and cannot change after the attribute is
        /// applied.
        /// </summary>
        private readonly string _Id;
        private readonly string _GroupId;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDiscoveryAttributeBase"/> class.
        /// </summary>
        public PropertyDiscoveryAttributeBase(string id, string groupId)
        {
            // Ids are stored as given without checks; null or empty values come back unchanged
            // from Id and GroupId.
            _Id = id;
            _GroupId = groupId;
        }

        /// <summary>
        /// Gets the Id of the group that the property is connected to.
        /// </summary>
        /// <value>
        /// The Id of the group.
        /// </value>
        public string GroupId
        {
            get { return _GroupId; }
        }

        /// <summary>
        /// Gets the Id of the property that should be automatically connected.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id
        {
            get { return _Id; }
        }
    }
}
