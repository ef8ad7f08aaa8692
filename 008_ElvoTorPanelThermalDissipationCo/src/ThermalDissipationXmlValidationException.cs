/*
 * An exception that carries separate lists of error and warning messages found while validating
 * thermal dissipation XML. Internal code fills the lists through AddError and AddWarning, and
 * callers read them back through Errors and Warnings.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    [Serializable]
    public class ThermalDissipationXmlValidationException : Exception
    {
        #region Constructors
        public ThermalDissipationXmlValidationException()
        {
        }

        public ThermalDissipationXmlValidationException(string message)
           : base(message)
        {
        }

        public ThermalDissipationXmlValidationException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// The base call restores only Exception's own state. The message lists are not stored in
        /// SerializationInfo, so after deserialization they start empty from their field
        /// initializers.
        /// </summary>
        protected ThermalDissipationXmlValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region Methods
        internal void AddError(string msg)
        {
            errors.Add(msg);
        }

        internal void AddWarning(string msg)
        {
            warnings.Add(msg);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the live list rather than a copy, so messages added later also appear in a
        /// sequence obtained earlier.
        /// </summary>
        public IEnumerable<string> Errors => errors;

        public IEnumerable<string> Warnings => warnings;
        #endregion

        #region Fields
        List<string> errors = new List<string>();
        List<string> warnings = new List<string>();
        #endregion
    }
}
