/*
 * Holds the element and attribute names and the schema-version values that
 * RequestHandler.PrepareRequest writes into borrow, take and return requests. Each request root
 * carries the XSD_VERSION attribute set to its matching version value, BORROW_TIME carries the
 * Year to Min attributes, and MODULES wraps MODULE entries that have an Id and optionally
 * IsBundle.
 */
namespace SeeCommon.ManageModulesDialog
{
    internal class XmlConstants
    {
        #region xsd version constants

        internal const string XSD_VERSION_PROTECTION_BORROW_MODULES = "1.00";

        internal const string XSD_VERSION_PROTECTION_TAKE_MODULES = "1.00";

        internal const string XSD_VERSION_PROTECTION_RETURN_MODULES = "1.00";

        #endregion

        /// <summary>
        /// Attribute name shared by all three roots; its value comes from the version constant that
        /// matches the root being written.
        /// </summary>
        internal const string XSD_VERSION = "XSDVersion";

        #region Time attributes

        internal const string XML_YEAR = "Year";

        internal const string XML_MONTH = "Month";

        internal const string XML_DAY = "Day";

        internal const string XML_HOUR = "Hour";

        internal const string XML_MIN = "Min";

        #endregion

        internal const string XML_MODULE = "MODULE";
        internal const string XML_MODULES = "MODULES";

        #region Roots

        internal const string XML_PROTECTION_BORROW_MODULES = "ELVOTOR_PROTECTION_BORROW_MODULES";

        internal const string XML_PROTECTION_TAKE_MODULES = "ELVOTOR_PROTECTION_TAKE_MODULES";

        internal const string XML_BORROW_TIME = "BORROW_TIME";

        internal const string XML_PROTECTION_RETURN_MODULES = "ELVOTOR_PROTECTION_RETURN_MODULES";

        #endregion

        internal const string XML_ID = "Id";
        internal const string XML_IS_BUNDLE = "IsBundle";
    }
}
