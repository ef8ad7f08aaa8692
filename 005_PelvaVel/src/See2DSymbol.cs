/*
 * A symbol is itself a 2D entity that holds a list of entities, so symbols can be nested inside
 * other symbols.
 */
using System.Collections.Generic;


namespace PelvaVel
{
    public class See2DSymbol : See2DEntity
    {
        #region Private Fields

        /// <summary>
        /// Starts as an empty list so a new symbol's EntityList is not null; the setter stores
        /// whatever reference it gets, including null.
        /// </summary>
        private List<See2DEntity> entityList = new List<See2DEntity>();

        #endregion

        //==============================================================================

        #region Constructors

        public See2DSymbol()
        {
        }

        #endregion

        //==============================================================================

        #region Public Methods

        /// <summary>
        /// Entity List of the Symbol
        /// </summary>
        public List<See2DEntity> EntityList
        {
            get { return entityList; }
            set { entityList = value; }
        }

        #endregion

        //==============================================================================
    }
}
