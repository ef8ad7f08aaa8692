/*
 * Holds the names of the tab definition XML files as internal constants. Each value is a bare file
 * name with no folder, so the caller decides where the file is looked up.
 */
namespace ElvoTor.PanelThermalDissipation.Controls
{
    static class DefinitionFileNames
    {
        internal const string BusbarTabDefinition = @"BusbarTabDefinition.xml";
        internal const string EquipmentGeneralTabDefinition = @"EquipmentGeneralTabDefinition.xml";
        internal const string EquipmentsTabDefinition = @"EquipmentsTabDefinition.xml";
        internal const string PanelTabDefinition = @"PanelTabDefinition.xml";
        internal const string TemperaturesTabDefinition = @"TemperaturesTabDefinition.xml";
        internal const string ProjectAttributesTabDefinition = @"ProjectAttributesTabDefinition.xml";
    }
}
