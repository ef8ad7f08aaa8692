/*
 * Extends See2DSymbol with a numeric id and a string external id; every other member comes from
 * the base class.
 */
using System;


namespace PelvaVel
{
    /// <summary>
    /// A symbol holding the 2D entities of one component, with the component's id and its
    /// external id.
    /// </summary>
    public class See2DComponent : See2DSymbol
    {
        #region Private Fields

        /// <summary>
        /// Stays 0 after the parameterless constructor.
        /// </summary>
        private long id;
        /// <summary>
        /// Starts as "", but the two-argument constructor and the setter can replace it with null.
        /// </summary>
        private String externalId = "";

        #endregion

        //==============================================================================

        #region Constructors

        public See2DComponent()
        {
        }

        /// <summary>
        /// Passes nothing to the base, so See2DSymbol's parameterless constructor runs before the
        /// two fields are set.
        /// </summary>
        public See2DComponent(long _id, String _externalId)
        {
            this.id = _id;
            this.externalId = _externalId;
        }

        #endregion

        //==============================================================================

        #region Public Fields

        public long Id
        {
            get { return id; }
            set { id = value; }
        }

        public String ExternalId
        {
            get { return externalId; }
            set { externalId = value; }
        }

        #endregion

        //==============================================================================
    }
}
