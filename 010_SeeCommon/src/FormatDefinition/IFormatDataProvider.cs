using System.Collections.Generic;

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// GetValue returns object and its type depends on blockName, so callers have to cast the
    /// result themselves.
    /// </summary>
    public interface IFormatDataProvider
    {
        /// <summary>
        /// Return data depended on specified typed of data 
        /// </summary>
        /// <param name="blockName">type of required data</param>
        /// <param name="parameters">required parameters</param>
        /// <returns>required value that depends on requested type of data</returns>
        object GetValue(string blockName, Dictionary<string, object> parameters);
    }
}
