namespace PelvaVel
{
    //----------------------------------------------------------------------------
    /// <summary>
    /// Store some database specific constants, only available in business model
    /// </summary>
    public class GlobalConstants
    {
        //--------------------------------------------------------
        #region Geometric constants
        /// <summary>
        /// Define max angle between 2 segment during the polyline ribbon fiting points
        /// </summary>
        public const double MaxAngleBtwSegments = 0.4;

        /// <summary>
        /// Define parameter of the sweep profile circle to define normal on extruded surface 
        /// </summary>
        public const double ChordalError = 0.1;
        #endregion

        //--------------------------------------------------------
        /// <summary>
        /// Define default tolerance when searching near polyline elements
        /// </summary>
        public const double SearchDistance = 16;

        /// <summary>
        /// Define a small offset in Z link attributes with their symbols
        /// </summary>
        public const double AttributePositionZOffset = 2.0;
        
        /// <summary>
        /// define a max value on transparency percent
        /// </summary>
        public static readonly decimal MaxTransparencyPercent = 99;

        /// <summary>
        /// define a unique default id for the currently opend symbols explorer
        /// </summary>
        public const string ComponentExplorerPlane = "#$Explorer_Plane$#";

        //--------------------------------------------------------
        #region Files name

        /// <summary>
        /// define the clipboard format name of SEE3D
        /// this format is used for import/export selected polylines in preview
        /// </summary>
        public const string SEEClipboardFormat = "SEE3D.V2.1";

        /// <summary>
        /// define the master symbol library, from which to clone new symbol library
        /// </summary>
        public const string MasterSymbolLibrary = "System.ses3d";

        //file name extensions
        public const string PanelDrawingExtension = ".dpa3d";
        /// <summary>
        /// Const strings are copied into referencing assemblies at compile time, so changing one
        /// requires rebuilding them. Files already saved keep their old extension.
        /// </summary>
        public const string PanelTemplateExtension = ".tdw3d";
        /// <summary>
        /// Report extensions append "rep" to the drawing extension, so ".dpa3d" becomes ".dpa3drep"
        /// and ".dcb3d" becomes ".dcb3drep".
        /// </summary>
        public const string PanelReportExtension = ".dpa3drep";
        public const string PanelProductionDrawingExtension = ".dpp3d";
        public const string CablingDrawingExtension = ".dcb3d";
        public const string CablingTemplateExtension = ".tcb3d";
        public const string CablingReportExtension = ".dcb3drep";
        public const string GeneralReportExtension = ".see3drep";
        public const string WiringDrawingExtension = ".was3d";

        /// <summary>
        /// Same extension as MasterSymbolLibrary and SymbolTemplate. SymbolFileExtension refers to
        /// it as the current symbol format.
        /// </summary>
        public const string SymbolExtension = ".ses3d";

        /// <summary>
        /// this extension identify files of the older symbol format. see .ses3d for Editor format
        /// not used anymore
        /// </summary>
        public const string SymbolFileExtension = ".sym3d";

        public const string MacroFileExtension = ".msym3d";

        public const string MacroDefinitionExtension = ".semacd";

        public const string ComponentDefinitionExtension = ".secomd";

        /// <summary>
        /// Extension to use when exporting symbols
        /// </summary>
        public const string SymbolExportFileExtension = ".see3df";
        /// <summary>
        /// The export extensions differ only in their last letters. Each one must stay distinct so
        /// exported file kinds can be told apart.
        /// </summary>
        public const string SymbolExportZENSADEXFileExtension = ".see3dc";
        public const string MacroSymbolsExportFileExtension = ".see3mf";
        public const string MacroLinksExportFileExtension = ".see3mlf";
        
        public const string EyeshotFileExtension= ".eye";

        /// <summary>
        /// define the name of the symbol template
        /// </summary>
        public const string SymbolTemplate = "Template.ses3d";

        /// <summary>
        /// name of the unmanaged dll
        /// </summary>
        public const string ApiAssemblyName = "SEE3D*API.dll";

        /// <summary>
        /// name of the xml file containing global settings
        /// </summary>
        public const string GlobalSettingsFile = "GlobalSettings.xml";
        /// <summary>
        /// name of the xml file containing the manufacturer mapping file
        /// </summary>
        public const string ManufacturerMappingFile = "ManufacturerMapping.xml";

        /// <summary>
        /// Define pre-defined rail symbols list
        /// </summary>
        public const string PredefinedRailSymbolsXml = "PredefinedRailSymbols.xml";

        /// <summary>
        /// Define pre-defined channel symbols list
        /// </summary>
        public const string PredefinedChannelSymbolsXml = "PredefinedChannelSymbols.xml";

        /// <summary>
        /// Define pre-defined busbar symbols list
        /// </summary>
        public const string PredefinedBusbarSymbolsXml = "PredefinedBusbarSymbols.xml";

        /// <summary>
        /// Define default SEE equipment database drive (*.ses)
        /// </summary>
        public const string EquipmentDatabaseExtension = ".ses";

        /// <summary>
        /// Define default SEE equipment database to override (*.ses)
        /// </summary>
        public const string EquipmentDefaultDatabase = "Types" + EquipmentDatabaseExtension;

        #endregion

        #region assembly information constants
        /// <summary>
        /// These are consts, so assemblies that use them keep the compiled value until they are
        /// rebuilt.
        /// </summary>
        public const string MainAssemblyProduct = "SEE Electrical 3D";

        public const string AssemblyCompany = "ZENSADEX+ELRABEX";

        public const string AssemblyCopyright = "Copyright © 2019 Contoso Software";

        public const string AssemblyTrademark = "ZENSADEX+ELRABEX s.a.";

        #endregion 
    }
}
