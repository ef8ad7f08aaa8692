/*
 * Forwards each panel callback to a Module1 function, passing an unmanaged Panel3DStarterClr
 * pointer held since construction. A method calls Module1 only when that pointer is non-null;
 * otherwise bool methods return false, object-returning methods return null, and ref outputs get
 * default values. The single-item "exist on other page" overloads wrap their item in a one-element
 * collection and call the same Module1 function as the list overloads, passing true for the
 * page-mode argument and the caller's page id and description lists. The list overloads pass false
 * and use throwaway page lists. Some callbacks do no work, or just return true.
 */
using System.Collections.Generic;
using PelvaVel;
using System.Runtime.InteropServices;

/// <summary>
/// Holds a raw pointer given by its creator; nothing in this class frees or clears it, so the
/// pointed-to object must stay valid while this instance is in use.
/// </summary>
class StarterInterfaceImplementation:Panel3DStarter.IPanel3DStarterInterface
    {
    public unsafe StarterInterfaceImplementation(Panel3DStarterClr* A_panel3DStarterClr)
	{
	// A null pointer is accepted and turns every forwarding method into its fallback result.
	m_Panel3DStarterClr = A_panel3DStarterClr;
	}

    /// <summary>
    /// Checked against null before each Module1 call; it is the only state this class keeps.
    /// </summary>
    unsafe Panel3DStarterClr* m_Panel3DStarterClr;

      //------------------------------------------------------------------------------

	public virtual void OnDrawingShown()
	{
	}

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnRefreshComponents(SeeDbEquipments _componentList)
	{
            // The collection goes to Module1 by ref, but a reference Module1 assigns only replaces
            // this method's parameter, not the caller's variable.
            return null == m_Panel3DStarterClr ? false : Module1.din(m_Panel3DStarterClr, ref _componentList);
      }

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnRefreshWires(SeeDbWires _wireList)
      {
            // Same pattern as OnRefreshComponents: false without a pointer, otherwise the Module1
            // result.
            return null == m_Panel3DStarterClr ? false : Module1.dio(m_Panel3DStarterClr, ref _wireList);
      }

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnComponentExistOnOtherPage(SeeDbEquipments _componentList, SeeDbEquipments _existingComponents, SeeDbEquipments _notExistingComponents)
      {
      // The page lists exist only to fill dip's ref parameters; the caller never gets their
      // contents.
      List<long> pageIdList = null;
      List<string> pageDescriptionList = null;

      bool retForm = false;

      if (null != m_Panel3DStarterClr)
            {
            pageIdList = new List<long>();
            pageDescriptionList = new List<string>();

            // Passed by ref, but its value after the call is never read.
            bool glanceMode = true;

            // false for the page-mode argument marks this as the collection-wide query; the
            // caller's existing and not-existing collections are passed by ref.
            retForm = Module1.dip(m_Panel3DStarterClr, _componentList, false, ref pageIdList, ref pageDescriptionList, ref _existingComponents, ref _notExistingComponents, ref glanceMode);
            }
      
      return retForm;
      }

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnComponentExistOnOtherPage(SeeDbEquipment _component, [MarshalAs(UnmanagedType.U1)] bool _pageMode, List<long> _pageIdList, List<string> _pageDescriptionList)
      {
      SeeDbEquipments componentList;
      bool retForm = false;
      SeeDbEquipments existingComponents;
      // With no pointer, both result collections stay null and the method returns false without
      // calling Module1.
      SeeDbEquipments notExistingComponents = null;
      existingComponents = null;

      if (null != m_Panel3DStarterClr)
            {
            // A one-element collection lets the single component share dip with the list overload.
            componentList = new SeeDbEquipments();
            componentList.Add(_component);

            notExistingComponents = new SeeDbEquipments();
            existingComponents = new SeeDbEquipments();

            bool glanceMode = true;
            // true selects page mode, so the caller's page id and description lists go in. Because
            // those parameters are not ref, a list Module1 assigns stays local; only changes made
            // to the caller's own list objects reach the caller.
            retForm = Module1.dip(m_Panel3DStarterClr, componentList, true, ref _pageIdList, ref _pageDescriptionList, ref notExistingComponents, ref existingComponents, ref glanceMode);
            }
      
      return retForm;
      }

     //------------------------------------------------------------------------------

        public virtual unsafe List<string> OnGetFunctionList()
            {
            // Returns null rather than an empty list without a pointer, so callers must check for
            // null.
            return  null == m_Panel3DStarterClr ? null : Module1.dis(m_Panel3DStarterClr);
            }
        
       //------------------------------------------------------------------------------ 
        
        public virtual unsafe List<string> OnGetLocationList()
            {
            // Same null fallback as OnGetFunctionList.
            return null == m_Panel3DStarterClr ? null : Module1.dit(m_Panel3DStarterClr);
            }
        
       //------------------------------------------------------------------------------
                
        public virtual unsafe List<string> OnGetProductList()       
            {
            // Same null fallback as OnGetFunctionList.
            return null == m_Panel3DStarterClr ? null : Module1.diu(m_Panel3DStarterClr);
            }

       //------------------------------------------------------------------------------
       
        public virtual unsafe Dictionary<string, int>  OnGetNextComponentsNumber()       
        {
        // Returns null rather than an empty dictionary when the pointer is null.
        return null == m_Panel3DStarterClr ? null : Module1.djq(m_Panel3DStarterClr);
        }

	//------------------------------------------------------------------------------

       public virtual unsafe SeeDbWires   OnGetWiresFromComponents(SeeDbEquipments _componentList)       
        {
        // Returns a null wire collection without a pointer; the component list goes by ref.
        return null == m_Panel3DStarterClr ? null : Module1.div(m_Panel3DStarterClr, ref _componentList);
        }

     //------------------------------------------------------------------------------

        public virtual unsafe SeeDbNets   OnGetNetsFromComponents(SeeDbEquipments _componentList, SeeDbWires _wireList)       
            {
            // Components go by value and wires by ref, which matches the ref use in OnRefreshNets
            // and OnUpdateNets.
            return null == m_Panel3DStarterClr ? null : Module1.diw(m_Panel3DStarterClr, _componentList, ref _wireList);
            }

       //------------------------------------------------------------------------------
	  
      public virtual unsafe SeeDbCables   OnGetCablesFromComponents(SeeDbEquipments _componentList)
            {
            // Null fallback; otherwise the cables come from diy.
            return null == m_Panel3DStarterClr ? null : Module1.diy(m_Panel3DStarterClr, ref _componentList);
            }
  
        //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnUpdateComponents(SeeDbEquipments _componentList)
	{
            // false when the pointer is null, else whatever dix reports.
            return null == m_Panel3DStarterClr ? false : Module1.dix(m_Panel3DStarterClr, ref _componentList);
	}

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnUpdateWires(SeeDbWires _wireList)
	{
          return null == m_Panel3DStarterClr ? false : Module1.diz(m_Panel3DStarterClr, ref _wireList);
	}

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnUpdateNets(SeeDbNets _netList, SeeDbWires _wireList)
	{
          // Nets and wires are both passed by ref so Module1 can handle them together.
          return null == m_Panel3DStarterClr ? false : Module1.dja(m_Panel3DStarterClr, ref _netList, ref _wireList);
	}

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnUpdateCables(SeeDbCables _cableList)
	{
          return null == m_Panel3DStarterClr ? false : Module1.djb(m_Panel3DStarterClr, ref _cableList);
	}

      //------------------------------------------------------------------------------

      [return:MarshalAs(UnmanagedType.U1)]
      public virtual unsafe bool OnRefreshNets(SeeDbNets _netList, SeeDbWires _wireList)
	{
            // Same argument shape as OnUpdateNets, but the call goes to djc.
            return null == m_Panel3DStarterClr ? false : Module1.djc(m_Panel3DStarterClr, ref _netList, ref _wireList);
	}

      //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnRefreshCables(SeeDbCables _cableList)       
        {
        return null == m_Panel3DStarterClr? false : Module1.djd(m_Panel3DStarterClr, ref _cableList);
        }

     //------------------------------------------------------------------------------

        public virtual unsafe void OnUpdatePrint2DViews(List<SeePrint2DView> _print2DViewList)        
            {
            // Void, so a null pointer makes this a silent no-op with no way to signal failure.
            if (null != m_Panel3DStarterClr) Module1.dje(m_Panel3DStarterClr, _print2DViewList);
            }

       //------------------------------------------------------------------------------
     
        public virtual unsafe SeeDbEquipments OnGetComponentsFromFunction(List<string> _functionList)      
            {
           // Null fallback; otherwise Module1 returns the components for the given functions.
           return null == m_Panel3DStarterClr ? null : Module1.djf(m_Panel3DStarterClr, _functionList);
            }
        
       //------------------------------------------------------------------------------     
     
        public virtual unsafe SeeDbEquipments OnGetComponentsFromLocation(List<string> _locationList) 
        {
        return null == m_Panel3DStarterClr? null : Module1.djg(m_Panel3DStarterClr, _locationList);
        }
        
       //------------------------------------------------------------------------------      
     
        public virtual unsafe SeeDbEquipments OnGetComponentsFromProduct(List<string> _productList)      
            {
            return null == m_Panel3DStarterClr ? null : Module1.djh(m_Panel3DStarterClr, _productList);
            }        

     //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnSave3DFile(string _filePath)        
        {
        // Only the path goes to Module1; false when the pointer is null.
        return null == m_Panel3DStarterClr ? false : Module1.dji(m_Panel3DStarterClr, _filePath);
        }

     //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnShowEquipmentBrowser(SeeDbEquipment _equipment, string _userSettingsPath, string _defaultEquipmentDbPath)
             {
            // A null equipment is rejected before the pointer check. The two path arguments are
            // never forwarded.
            if (null == _equipment) return false;
            bool retForm = false;
         
            // _equipment goes by ref, but any replacement reaches only this parameter, not the
            // caller.
            if (null != m_Panel3DStarterClr)  retForm = Module1.djk(m_Panel3DStarterClr, ref _equipment);
            return retForm;
            }
           
       //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnAddSymbolFromEquipmentDb(string _equipmentDbPath, string _userSettingsPath, string _cultureId, string _skinName, ref SeeDbEquipments _selectedEquipments)
            {
            // Only the ref selection goes to Module1; the path, culture and skin arguments are not
            // used.
            if (null != m_Panel3DStarterClr) return Module1.djm(m_Panel3DStarterClr, ref _selectedEquipments);
            // Without a pointer, the caller's variable gets a fresh empty collection rather than
            // keeping its old value or getting null.
            _selectedEquipments = new SeeDbEquipments();
            return false;
            }

       //------------------------------------------------------------------------------
    
        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnShowEquipmentEditor(string _userSettingsPath, string _defaultEquipmentDbPath)
            {
            // Ignores both path arguments; djl receives only the pointer.
            return null == m_Panel3DStarterClr? false : Module1.djl(m_Panel3DStarterClr);
            }

       //------------------------------------------------------------------------------

          [return:MarshalAs(UnmanagedType.U1)]
          public virtual unsafe bool OnWireExistOnOtherPage(SeeDbWire _wire, ref List<long> _pageIdList, ref List<string> _pageDescriptionList)
          {
          SeeDbWires wireList;
          bool retForm = false;
          SeeDbWires existingWires;
          SeeDbWires notExistingWires = null;
          existingWires = null;

            if (null != m_Panel3DStarterClr)
                  {
                  wireList = new SeeDbWires();
                  wireList.Add(_wire);

                  notExistingWires = new SeeDbWires();
                  existingWires = new SeeDbWires();

                  // Null page lists are replaced before the call so Module1 always gets real
                  // lists, and because the parameters are ref the caller receives the new lists.
                  if (null == _pageIdList) _pageIdList = new List<long>();
                  if (null == _pageDescriptionList) _pageDescriptionList = new List<string>();

                  bool glanceMode = true;
                  // Uses the same dir function as the list overload, with a one-element wire
                  // collection and true for page mode.
                  retForm = Module1.dir(m_Panel3DStarterClr, wireList, true, ref _pageIdList, ref _pageDescriptionList, ref notExistingWires, ref existingWires, ref glanceMode);
                  }
          return retForm;
        }

    //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnWireExistOnOtherPage(SeeDbWires _wireList, ref SeeDbWires _existingWires, ref SeeDbWires _notExistingWires)
        {
        List<long> pageIdList = null;
        List<string> pageDescriptionList = null;

        bool retForm = false;

        if (null != m_Panel3DStarterClr)
              {
              pageIdList = new List<long>();
              pageDescriptionList = new List<string>();

              // Null output collections are replaced with empty ones before the call; since they
              // are ref, the caller receives these objects even if dir adds nothing.
              if (null == _existingWires) _existingWires = new SeeDbWires();
              if (null == _notExistingWires) _notExistingWires = new SeeDbWires();

              bool glanceMode = true;
              // false for page mode; the page lists are local and dropped after the call.
              retForm = Module1.dir(m_Panel3DStarterClr, _wireList, false, ref pageIdList, ref pageDescriptionList, ref _existingWires, ref _notExistingWires, ref glanceMode);
              }
        
        return retForm;
        }

        //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnCableExistOnOtherPage(SeeDbCables _cableList, ref SeeDbCables _existingCables, ref SeeDbCables _notExistingCables)
        {
        List<long> pageIdList = null;
        List<string> pageDescriptionList = null;

        bool retForm = false;

        if (null != m_Panel3DStarterClr)
              {
              pageIdList = new List<long>();
              pageDescriptionList = new List<string>();
              
              // Works like the wire list overload: empty collections replace null outputs, and the
              // caller sees them through ref.
              if (null == _existingCables) _existingCables = new SeeDbCables();
              if (null == _notExistingCables) _notExistingCables = new SeeDbCables();
              
              bool glanceMode = true;
              
              // diq is the cable counterpart of dir and takes the same argument layout.
              retForm = Module1.diq(m_Panel3DStarterClr, _cableList, false, ref pageIdList, ref pageDescriptionList, 
                ref _existingCables, ref _notExistingCables, ref glanceMode);
              }
        
        return retForm;
        }

        //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnCableExistOnOtherPage(SeeDbCable _cable, ref List<long> _pageIdList, ref List<string> _pageDescriptionList)
        {
        SeeDbCables cableList;
        bool retForm = false;
        SeeDbCables existingCables;
        SeeDbCables notExistingCables = null;
        existingCables = null;

        if (null != m_Panel3DStarterClr)
              {
              cableList = new SeeDbCables();
              cableList.Add(_cable);

              notExistingCables = new SeeDbCables();
              existingCables = new SeeDbCables();

              // As in the single-wire overload, null page lists become new lists that the caller
              // receives through ref.
              if (null == _pageIdList) _pageIdList = new List<long>();
              if (null == _pageDescriptionList) _pageDescriptionList = new List<string>();

              bool glanceMode = true;
              // true selects page mode for the single cable wrapped in a one-element collection.
              retForm = Module1.diq(m_Panel3DStarterClr, cableList, true, ref _pageIdList, ref _pageDescriptionList, ref notExistingCables, ref existingCables, ref glanceMode);
              }
        return retForm;
        }

      //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool OnNavigateToComponent(long _pageId, SeeDbEquipment _component, ref bool _close3DPanel)
            {
            // With a pointer, djn sets _close3DPanel itself; the fallback below sets it to false
            // so the out value is always defined.
            if (null != m_Panel3DStarterClr) return Module1.djn(m_Panel3DStarterClr, _pageId, _component, ref _close3DPanel);
            _close3DPanel = false;
            return false;
            }
        
        //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]       
        public virtual unsafe bool OnNavigateToCable(long _pageId, SeeDbCable _cable, ref bool _close3DPanel)
            {
            // Same fallback contract as OnNavigateToComponent, routed to djp for cables.
            if (null != m_Panel3DStarterClr) return Module1.djp(m_Panel3DStarterClr, _pageId, _cable, ref _close3DPanel);
            _close3DPanel = false;
            return false;
            }

        //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]       
        public virtual unsafe bool OnNavigateToWire(long _pageId, SeeDbWire _wire, ref bool _close3DPanel)
            {
           // Same fallback contract, routed to djo for wires.
           if (null != m_Panel3DStarterClr) return Module1.djo(m_Panel3DStarterClr, _pageId, _wire, ref _close3DPanel);
           _close3DPanel = false;
           return false;
            }
        
       //------------------------------------------------------------------------------

        public virtual void OnUpdateHarnessList(SeeDbHarnesses _harnessList)		
        {
        }

      //------------------------------------------------------------------------------

        [return:MarshalAs(UnmanagedType.U1)]       
        public virtual bool OnGetEquipmentsProperties(SeeDbPartNumbers _partNumbers, string _defaultEquipmentDbPath)
        {
        // Always reports success without reading the part numbers or the path.
        return true;
        }
          
       	//------------------------------------------------------------------------------

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual bool OnLoadDrawingInformation(SeeDbDrawingInfoes _propertiesList)
		{
	  	// Always returns true; the properties list is not read.
	  	return true;
		}

	//------------------------------------------------------------------------------

	[return: MarshalAs(UnmanagedType.U1)]
	public virtual bool OnRefreshDrawingInformation(SeeDbDrawingInfoes _propertiesList)
		{
	  	// Always returns true, like OnLoadDrawingInformation, without touching the list.
	  	return true;

		}

	//------------------------------------------------------------------------------
	}
