using System;

namespace ElvoTor.CommonTools
{
    /// <summary>
    /// Provides common methods to work with applications.
    /// </summary>
    public class ApplicationHelper
    {
        /// <summary>
        /// Gets the application version by using application product version value.
        /// </summary>
        /// <param name="productVersion">product version value.</param>
        /// <returns></returns>
        public static string GetApplicationVersion(string productVersion)
        {
            Version version = new Version(productVersion);
            return string.Format("V{0}R{1}", version.Major, version.Minor / 10);
        }
    }
}
