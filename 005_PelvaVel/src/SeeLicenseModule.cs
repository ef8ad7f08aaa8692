/*
 * Records one license module: its identifier, license level and whether it is licensed, all set
 * through the single constructor and changeable afterwards through the properties.
 */
using System;


namespace PelvaVel
{
    public class SeeLicenseModule
    {
        #region Private Fields

        /// <summary>
        /// The Panel3DPlus default never survives construction, because the only constructor
        /// assigns the identifier from its argument.
        /// </summary>
        private SeeLicenseModuleType identifier = SeeLicenseModuleType.Panel3DPlus;
        private SeeLicenseLevel level;
        private Boolean licensed;

        #endregion

        //==============================================================================

        #region Constructor

        public SeeLicenseModule(SeeLicenseModuleType _identifier, SeeLicenseLevel _level, Boolean _licensed)
        {
            identifier = _identifier;
            level = _level;
            licensed = _licensed;
        }

        #endregion

        //==============================================================================

        #region Public Fields

        public SeeLicenseModuleType Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public SeeLicenseLevel Level
        {
            get { return level; }
            set { level = value; }
        }

        public Boolean Licensed
        {
            get { return licensed; }
            set { licensed = value; }
        }

        #endregion

        //==============================================================================
    }
}
