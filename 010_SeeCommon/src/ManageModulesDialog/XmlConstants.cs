/*
 * Element and attribute names, plus schema version strings, that RequestHandler uses when writing
 * borrow and return request XML.
 */
namespace SeeCommon.ManageModulesDialog
{
    internal class XmlConstants
    {
        /// <summary>
        /// Written as the XSDVersion attribute on the borrow or return root element.
        /// </summary>
        internal const string XSD_VERSION_PROTECTION_BORROW_LICENSES = "1.00";
        internal const string XSD_VERSION_PROTECTION_RETURN_LICENSES = "1.00";
        internal const string XSD_VERSION = "XSDVersion";
        internal const string XML_BORROW = "BORROW";
        /// <summary>
        /// Attribute names on BORROW_TIME, filled from the year, month, day, hour and minute of the
        /// chosen borrow date.
        /// </summary>
        internal const string XML_YEAR = "YEAR";
        internal const string XML_MONTH = "MONTH";
        internal const string XML_DAY = "DAY";
        internal const string XML_HOUR = "HOUR";
        internal const string XML_MIN = "MIN";
        /// <summary>
        /// LICENSES wraps one LICENSE element per license, each identified by its ID_NUMBER
        /// attribute.
        /// </summary>
        internal const string XML_LICENSE = "LICENSE";
        internal const string XML_LICENSES = "LICENSES";
        internal const string XML_LICENSE_NUMBER = "LICENSE_NUMBER";
        internal const string XML_STATE = "STATE";
        internal const string XML_STATUS = "STATUS";
        internal const string XML_EXPIRE_DATE_Y = "EXPIRE_DATE_Y";
        internal const string XML_EXPIRE_DATE_M = "EXPIRE_DATE_M";
        internal const string XML_EXPIRE_DATE_D = "EXPIRE_DATE_D";
        internal const string XML_EXPIRE_HOUR = "EXPIRE_HOUR";
        internal const string XML_EXPIRE_MIN = "EXPIRE_MIN";
        internal const string XML_BORROW_FEATURE = "BORROW_FEATURE";
        internal const string XML_BORROW_FEATURE_PERIOD = "BORROW_FEATURE_PERIOD";
        /// <summary>
        /// Root element names. The borrow root also carries BORROW_TIME, while the return root
        /// holds only the license list.
        /// </summary>
        internal const string XML_PROTECTION_BORROW_LICENSES = "ELVOTOR_PROTECTION_BORROW_LICENSES";
        internal const string XML_BORROW_TIME = "BORROW_TIME";
        internal const string XML_PROTECTION_RETURN_LICENSES = "ELVOTOR_PROTECTION_RETURN_LICENSES";
        internal const string XML_ID_NUMBER = "ID_NUMBER";
    }
}
