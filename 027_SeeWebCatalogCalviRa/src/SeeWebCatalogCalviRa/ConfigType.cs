/*
 * Selects which of the three XML configuration kinds is loaded; its names are also matched against
 * schema-error messages.
 */
namespace SeeWebCatalogCalviRa
{
    enum ConfigType
    {
        ClassesDescription = 0,
        Mapping = 1,
        Contacts = 2
    }
}
