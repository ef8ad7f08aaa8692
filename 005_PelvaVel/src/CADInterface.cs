using System;
using System.Collections.Generic;
using System.Linq;


namespace PelvaVel
{
    /// <summary>
    /// Base Cad Interface
    /// </summary>
    public abstract class CADInterface
    {
        #region Save Current Drawing to Database

        /// <summary>
        /// Save the current Drawing 3D in the database
        /// </summary>
        /// <returns></returns>
        public abstract Boolean Save3DDrawing(Byte[] _fileContent);

        #endregion

        //==============================================================================

        #region Get from 3D Drawing the filtered Drawing Components List

        /// <summary>
        /// Load a list containing the list of locations available in 3D drawing
        /// </summary>
        /// <returns></returns>
        public abstract List<String> GetLocationList();

        /// <summary>
        /// Load a list containing the list of functions available in 3D drawing
        /// </summary>
        /// <returns></returns>
        public abstract List<String> GetFunctionList();

        /// <summary>
        /// Load a list containing the list of products available in 3D drawing
        /// </summary>
        /// <returns></returns>
        public abstract List<String> GetProductList();

        /// <summary>
        /// Get next available progessive number for all component types present in the 3D Drawing
        /// </summary>
        /// <returns></returns>
        public abstract Dictionary<String, Int32> GetNextComponentsNumber();

        /// <summary>
        /// Get filtered list of components present in the 3D Drawing
        /// </summary>
        /// <param name="_functionList"></param>
        /// <param name="_locationList"></param>
        /// <returns></returns>
        public abstract SeeDbEquipments GetComponents(List<String> _functionList, List<String> _locationList, List<String> _productList);

        /// <summary>
        /// Get all wires associated to the components in the 3D Drawing
        /// </summary>
        /// <param name="_componentList"></param>
        /// <returns></returns>
        public abstract SeeDbWires GetWiresFromComponents(SeeDbEquipments _componentList);

        /// <summary>
        /// Get all nets associated to the components in the 3D Drawing
        /// </summary>
        /// <param name="_componentList"></param>
        /// <returns></returns>
        public abstract SeeDbNets GetNetsFromComponents(SeeDbEquipments _componentList, SeeDbWires _wireList);

        /// <summary>
        /// Get all cables associated to the components in the 3D Drawing
        /// </summary>
        /// <param name="_componentList"></param>
        /// <returns></returns>
        public abstract SeeDbCables GetCablesFromComponents(SeeDbEquipments _componentList);

        #endregion

        //==============================================================================

        #region Update Equipments, wires in Drawing

        /// <summary>
        /// Update components in the 3D drawing
        /// </summary>
        /// <param name="_componentList"></param>
        /// <returns></returns>
        public abstract Boolean UpdateComponents(SeeDbEquipments _componentList);

        /// <summary>
        /// Update Wires in the 3D Drawing
        /// </summary>
        /// <param name="_wireList"></param>
        /// <returns></returns>
        public abstract Boolean UpdateWires(SeeDbWires _wireList);

        /// <summary>
        /// Update nets in the 3D Drawing
        /// </summary>
        /// <param name="_netList"></param>
        /// <returns></returns>
        public abstract Boolean UpdateNets(SeeDbNets _netList, SeeDbWires _wireList);

        /// <summary>
        /// Update Cables in the 3D Drawing
        /// </summary>
        /// <param name="_cableList"></param>
        /// <returns></returns>
        public abstract Boolean UpdateCables(SeeDbCables _cableList);

        /// <summary>
        /// Refresh components in the 3D drawing
        /// </summary>
        /// <param name="_componentList"></param>
        /// <returns></returns>
        public abstract Boolean RefreshComponents(SeeDbEquipments _componentList);

        /// <summary>
        /// Refresh Wires in the 3D Drawing
        /// </summary>
        /// <param name="_wireList"></param>
        /// <returns></returns>
        public abstract Boolean RefreshWires(SeeDbWires _wireList);

        /// <summary>
        /// Refresh nets in the 3D Drawing
        /// </summary>
        /// <param name="_netList"></param>
        /// <returns></returns>
        public abstract Boolean RefreshNets(SeeDbNets _netList, SeeDbWires _wireList);

        /// <summary>
        /// Refresh Cables in the 3D Drawing
        /// </summary>
        /// <param name="_cableList"></param>
        /// <returns></returns>
        public abstract Boolean RefreshCables(SeeDbCables _cableList);

        #endregion

        //==============================================================================

        #region Verify Component/Wire/Cable exist on other pages

        /// <summary>
        /// Notify that Drawing has been shown
        /// </summary>
        public abstract void OnDrawingShown();

        /// <summary>
        /// Check if component exists on other page of the 3D Drawing
        /// </summary>
        /// <param name="_component"></param>
        /// <param name="_pageIdList"></param>
        /// <param name="_pageDescriptionList"></param>
        /// <returns></returns>
        public abstract Boolean ComponentExistOnOtherPage(SeeDbEquipment _component, out List<Int64> _pageIdList, out List<String> _pageDescriptionList);

        /// <summary>
        /// Check if component exists on other page of the 3D Drawing
        /// </summary>
        /// <param name="_componentList"></param>
        /// <param name="_existingComponents"></param>
        /// <param name="_notExistingComponents"></param>
        /// <returns></returns>
        public abstract Boolean ComponentExistOnOtherPage(SeeDbEquipments _componentList, out SeeDbEquipments _existingComponents, out SeeDbEquipments _notExistingComponents);

        /// <summary>
        /// Check if wire exists on other page of the 3D Drawing
        /// </summary>
        /// <param name="_wire"></param>
        /// <param name="_pageIdList"></param>
        /// <param name="_pageDescriptionList"></param>
        /// <returns></returns>
        public abstract Boolean WireExistOnOtherPage(SeeDbWire _wire, out List<Int64> _pageIdList, out List<String> _pageDescriptionList);

        /// <summary>
        /// Check if cable exists on other page of the 3D Drawing
        /// </summary>
        /// <param name="_cable"></param>
        /// <param name="_pageIdList"></param>
        /// <param name="_pageDescriptionList"></param>
        /// <returns></returns>
        public abstract Boolean CableExistOnOtherPage(SeeDbCable _cable, out List<Int64> _pageIdList, out List<String> _pageDescriptionList);

        /// <summary>
        /// Check if wires exists on other page of the 3D Drawing
        /// </summary>
        /// <param name="_wireList"></param>
        /// <param name="_existingWires"></param>
        /// <param name="_notExistingWires"></param>
        /// <returns></returns>
        public abstract Boolean WireExistOnOtherPage(SeeDbWires _wireList, out SeeDbWires _existingWires, out SeeDbWires _notExistingWires);

        /// <summary>
        /// Check if cables exists on other page of the 3D Drawing
        /// </summary>
        /// <param name="_cableList"></param>
        /// <param name="_existingCables"></param>
        /// <param name="_notExistingCables"></param>
        /// <returns></returns>
        public abstract Boolean CableExistOnOtherPage(SeeDbCables _cableList, out SeeDbCables _existingCables, out SeeDbCables _notExistingCables);

        /// <summary>
        /// Navigate in 3D Drawing to a specific component
        /// </summary>
        /// <param name="_component"></param>
        /// <returns></returns>
        public abstract Boolean NavigateToComponent(Int64 _pageId, SeeDbEquipment _component);

        /// <summary>
        /// Navigate in 3D Drawing to a specific wire
        /// </summary>
        /// <param name="_wire"></param>
        /// <returns></returns>
        public abstract Boolean NavigateToWire(Int64 _pageId, SeeDbWire _wire);

        /// <summary>
        /// Navigate in 3D Drawing to a specific cable
        /// </summary>
        /// <param name="_cable"></param>
        /// <returns></returns>
        public abstract Boolean NavigateToCable(Int64 _pageId, SeeDbCable _cable);

        #endregion

        //==============================================================================

        #region Equipments Databases

        /// <summary>
        /// Show Equipment Browser
        /// </summary>
        /// <param name="_equipment"></param>
        /// <param name="_userSettingsPath"></param>
        /// <param name="_defaultEquipmentDbPath"></param>
        /// <returns></returns>
        public abstract Boolean ShowEquipmentBrowser(SeeDbEquipment _equipment, String _userSettingsPath, String _defaultEquipmentDbPath);

        /// <summary>
        /// Show Equipment Editor
        /// </summary>
        /// <param name="_userSettingsPath"></param>
        /// <param name="_defaultEquipmentDbPath"></param>
        /// <returns></returns>
        public abstract Boolean ShowEquipmentEditor(String _userSettingsPath, String _defaultEquipmentDbPath);

        /// <summary>
        /// Get Equipment Properties
        /// </summary>
        /// <param name="_partNumbers"></param>
        /// <param name="_defaultEquipmentDbPath"></param>
        /// <returns></returns>
        public abstract Boolean GetEquipmentsProperties(SeeDbPartNumbers _partNumbers, String _defaultEquipmentDbPath);

        /// <summary>
        /// Add Symbol from Equipment Database shown in FAST Database Manager
        /// </summary>
        /// <param name="_equipmentDbPath"></param>
        /// <param name="_userSettingsPath"></param>
        /// <param name="_cultureId"></param>
        /// <param name="_skinName"></param>
        /// <param name="_selectedEquipments"></param>
        /// <returns></returns>
        public abstract Boolean AddSymbolFromEquipmentDb(String _equipmentDbPath, String _userSettingsPath, String _cultureId, String _skinName, out SeeDbEquipments _selectedEquipments);

        #endregion

        //==============================================================================

        #region 2D vector drawing

        /// <summary>
        /// Print2D Views Generation
        /// </summary>
        public abstract Boolean GeneratePrint2DViewsOnClose { get; set; }

        /// <summary>
        /// Print2D Views Generation
        /// </summary>
        /// <returns></returns>
        public abstract List<SeePrint2DView> GeneratePrint2DViews();

        /// <summary>
        /// Print2D Viws Update
        /// </summary>
        /// <param name="_print2DViewList"></param>
        public abstract void UpdatePrint2DViews(List<SeePrint2DView> _print2DViewList);

        #endregion

        //==============================================================================

        #region Harness List

        /// <summary>
        /// Harness List Generation
        /// </summary>
        public abstract Boolean GenerateHarnessListOnClose { get; set; }

        /// <summary>
        /// Harness List Generation
        /// </summary>
        /// <returns></returns>
        public abstract SeeDbHarnesses GenerateHarnessList();

        /// <summary>
        /// Harness List Update
        /// </summary>
        /// <param name="_harnessList"></param>
        public abstract void UpdateHarnessList(SeeDbHarnesses _harnessList);

        /// <summary>
        /// Generate Harness XML file
        /// </summary>
        /// <param name="_xmlPath"></param>
        /// <returns></returns>
        public abstract Boolean GenerateHarnessXMLFile(String _xmlPath);

        /// <summary>
        /// Generate Logical links XML file
        /// </summary>
        /// <param name="_xmlPath"></param>
        /// <returns></returns>
        public abstract Boolean GenerateLogicalLinksXMLFile(String _xmlPath);
        #endregion

        //==============================================================================

        #region Drawing Information
        /// <summary>
        /// Load Drawing information
        /// </summary>
        /// <returns></returns>
        public abstract Boolean LoadDrawingInformation(SeeDbDrawingInfoes _propertiesList);

        /// <summary>
        /// Refresh Drawing information
        /// </summary>
        /// <returns></returns>
        public abstract Boolean RefreshDrawingInformation(SeeDbDrawingInfoes _propertiesList);

        #endregion

        //==============================================================================
    }
}
