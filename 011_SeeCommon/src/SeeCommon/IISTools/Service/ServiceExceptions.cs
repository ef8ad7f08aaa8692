/*
 * Defines the exception base for the IIS and service tools, which pairs the user-facing business
 * message (the Exception message) with a separate technical message. It also defines a
 * configuration exception that adds an IsCritical flag. Derived constructors without a technical
 * message pass the business text twice, so both messages match.
 */
using System;
using System.Runtime.Serialization;

namespace SeeCommon.IISTools.Service
{
    [Serializable]
    public class ServiceExceptionBase : Exception
    {
        // adding pragma in order to hide warning message only for this line
        #pragma warning disable 1591
        protected readonly string _technicalMessage = string.Empty;
        #pragma warning restore 1591

        public ServiceExceptionBase() 
        { }

        /// <summary>
        /// Called with one argument, the technical message is the empty string, not a copy of the
        /// business message.
        /// </summary>
        public ServiceExceptionBase(string businessMessage, string technicalMessage = "") : base(businessMessage)
        {
            _technicalMessage = technicalMessage;
        }

        public ServiceExceptionBase(string businessMessage, string technicalMessage, Exception innerException) : base(businessMessage, innerException)
        {
            _technicalMessage = technicalMessage;
        }

        protected ServiceExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context)
        { }

        public string TechnicalMessage
        {
            get { return _technicalMessage; }
        }
    }

    public class ServiceConfigurationException: ServiceExceptionBase
    {
        /// <summary>
        /// False unless a constructor that takes isCritical sets it; ServiceRepository raises
        /// critical instances for a damaged installation and a non-critical one when the default
        /// folder is missing.
        /// </summary>
        private readonly bool _isCritical;
        public ServiceConfigurationException()
        { }

        public ServiceConfigurationException(string businessMessage) : base(businessMessage, businessMessage)
        {
        }

        /// <summary>
        /// Uses the two-argument base constructor, so no inner exception is attached.
        /// </summary>
        public ServiceConfigurationException(string businessMessage, string technicalMessage, bool isCritical) 
            : base(businessMessage, technicalMessage)
        {
            _isCritical = isCritical;
        }

        public ServiceConfigurationException(string businessMessage, bool isCritical, Exception innerException)
            : base(businessMessage, businessMessage, innerException)
        {
            _isCritical = isCritical;
        }
        public ServiceConfigurationException(string businessMessage, string technicalMessage, bool isCritical, Exception innerException)
            : base(businessMessage, technicalMessage, innerException)
        {
            _isCritical = isCritical;
        }

        public bool IsCritical
        {
            get { return _isCritical; }
        }
    }
}
