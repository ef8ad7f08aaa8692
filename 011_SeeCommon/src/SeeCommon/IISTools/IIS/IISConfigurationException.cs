/*
 * Carries IIS configuration failures through the ServiceExceptionBase pair of business and
 * technical messages, and can also hold a map of duplicate application paths in the exception's
 * Data collection. Constructors that take only a business message reuse it as the technical
 * message. The two duplicate-aware constructors store the map under one fixed key, and
 * DuplicatePaths reads it back from there.
 */
using SeeCommon.IISTools.Service;
using System;
using System.Collections.Generic;

namespace SeeCommon.IISTools.IIS
{
    /// <summary>
    /// Thrown by IIS Manager functions if and error occurred in one of the methods
    /// </summary>
    public class IISConfigurationException : ServiceExceptionBase
    {            
        /// <summary>
        /// Key for the duplicates map in Exception.Data; the constructors that store the map and
        /// the property that reads it must use the same key.
        /// </summary>
        private const string duplicatePathsKey = "DuplicatePaths";

        #region Constructor(s)             
        public IISConfigurationException(){}

        public IISConfigurationException(string businessMessage) : base(businessMessage, businessMessage) { }

        public IISConfigurationException(string businessMessage, Exception innerException) : base(businessMessage, businessMessage, innerException) { }
        
        public IISConfigurationException(string businessMessage, string technicalMessage, Exception innerException) : base(businessMessage, technicalMessage, innerException) { }

        public IISConfigurationException(string businessMessage, Dictionary<string, List<IISApplicationInfo>> duplicates, Exception innerException) : base(businessMessage, businessMessage, innerException) 
        {
            Data.Add(duplicatePathsKey, duplicates);
        }

        public IISConfigurationException(string businessMessage, string technicalMessage, Dictionary<string, List<IISApplicationInfo>> duplicates, Exception innerException) : base(businessMessage, technicalMessage, innerException)
        {
            Data.Add(duplicatePathsKey, duplicates);
        }
        #endregion

        #region Properties
        public Dictionary<string, List<IISApplicationInfo>> DuplicatePaths
        {
            // Casts the stored object back to the dictionary type; when nothing non-null is held
            // under the key, for instance after a constructor without a duplicates argument, the
            // result is null.
            get { return Data[duplicatePathsKey] != null ? (Dictionary<string, List<IISApplicationInfo>>)Data[duplicatePathsKey] : null; }
        }
        #endregion
    }
}
