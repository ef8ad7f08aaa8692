/*
 * Hosts a two-tab picker: one tab lists work orders loaded from XML into WOGrid, the other either
 * lists root configurations from a second XML string or, in a consultation domain, shows a
 * one-item domain combo instead of RootGrid. SetData fills the tabs, and on the first load of each
 * grid it applies a layout stored earlier by SetGridLayouts or a built-in default; GetGridLayouts
 * turns the current layouts back into strings. The _FirstWOData and _FirstRootData flags are
 * shared by both paths, so a layout is applied once per grid unless SetGridLayouts is called again
 * after loading. Button clicks and row double-clicks read the current grid selection into event
 * args and raise bubbling routed events for the host.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;


namespace SeeWOSelection
{
  public partial class TWOSelectionCtrl : UserControl
  {
    /// <summary>
    /// Setting this shows or hides the promote and demote buttons together, since both take the
    /// same value.
    /// </summary>
    public bool AllowWOLCOperations
    {
      get
      {
        return _AllowWOLCOperations;
      }
      set
      {
        _AllowWOLCOperations = value;

        btPromote.IsVisible = btDemote.IsVisible = _AllowWOLCOperations;
      }
    }


    public TWOSelectionCtrl()
    {
      _ConsultationDomain = SeeWOSelection.Domain.None;
      // The field is set directly, not through the property, because the setter touches btPromote
      // and btDemote, which are only assigned by InitializeComponent.
      _AllowWOLCOperations = true;

      InitializeComponent();

      // Bindings in this control's XAML resolve against the control instance itself.
      DataContext = this;
    }


    /// <summary>
    /// Returns false only when an input is null, or when both the work-order and configuration
    /// inputs are blank with no consultation domain; otherwise it returns true. The SetEQLData
    /// results in _res only decide whether the root tab is set up. For example, blank woXML, blank
    /// cfgXML and CDDomain collapse the WO tab, select tab 1 and turn the root tab into
    /// consultation mode with one CD item.
    /// </summary>
    public bool SetData(string woXML, string cfgXML, SeeWOSelection.Domain consultationDomain)
    {
      bool _res = true;

       // The domain is stored before the null check, so it is updated even when the call returns
       // false.
       _ConsultationDomain = consultationDomain;

      if ((woXML == null) || (cfgXML == null))
        return false;

      // With no work orders, the WO tab is collapsed and tab index 1 is selected, which is the
      // index SetFocusToItem also selects before focusing a root item.
      if (woXML.Trim() == "")
      {
        if ((cfgXML.Trim() == "") && (_ConsultationDomain == SeeWOSelection.Domain.None))
        {
          return false;
        }
        else
        {
          WOTab.Visibility = Visibility.Collapsed;
          TabControl.SelectedIndex = 1;
        }
      }
      else
      {
        WOTab.Visibility = Visibility.Visible;
        _res = WOGrid.SetEQLData(woXML, true);

        // Layout setup runs only on the first work-order load, so later SetData calls keep
        // whatever columns the user has arranged since.
        if (_FirstWOData)
        {
          // An empty string means no layout was supplied, so the default layout is built instead.
          // A layout that fails to restore is ignored, and the grid keeps the columns it loaded
          // with.
          if (_WOGridLayout != "")
          {
            try
            {
              // The stored string is turned back into UTF-8 bytes for the stream. This matches
              // GetGridLayouts, which reads the saved stream with a StreamReader that uses UTF-8
              // by default.
              WOGrid.RestoreLayoutFromStream(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(_WOGridLayout)));
              WOGrid.ReloadColumnNames();
            }
            catch (Exception)
            {
            }
          }
          else
            DefaultWOLayout();

          WOGrid.ExpandAllGroups();

          _FirstWOData = false;
        }
      }

      // This repeats the earlier blank-and-None test. Hidden keeps the tab's layout space, whereas
      // Collapsed, used for the WO tab, does not.
      if ((cfgXML.Trim() == "") && (_ConsultationDomain == SeeWOSelection.Domain.None))
      {
        RootTab.Visibility = Visibility.Hidden;
      }
      else
      {
        // _res starts true, so the root part is skipped only when woXML was not blank and
        // WOGrid.SetEQLData returned false.
        if (_res)
        {
          if (_ConsultationDomain == SeeWOSelection.Domain.None)
          {
            RootTab.Visibility = Visibility.Visible;

            _res = RootGrid.SetEQLData(cfgXML, true);

            if (_FirstRootData)
            {
              // The PSN column is renamed before any saved or default layout is applied to
              // RootGrid.
              RootGrid.RenameColumnNameByID((int)MCID.PSN, "PSN", "PSN");

              if (_RootGridLayout != "")
              {
                try
                {
                  RootGrid.RestoreLayoutFromStream(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(_RootGridLayout)));
                  WOGrid.ReloadColumnNames();
                }
                catch (Exception)
                {
                }
              }
              else
              {
                // Unlike DefaultWOLayout, failures in the default root layout are caught, which
                // leaves RootGrid as loaded.
                try
                {
                  DefaultRootLayout();
                }
                catch (Exception)
                {
                }
              }

              RootGrid.ExpandAllGroups();

              _FirstRootData = false;
            }
          }
          else
          {
            // In consultation mode, cfgXML is not loaded into RootGrid. The combo is rebuilt with
            // a single item whose Tag is the domain's integer value as a string. GetSelectedRoot,
            // GetProductEventArgs and SetFocusToItem convert that Tag back with Convert.ToInt32. A
            // domain value with no case below still gets a tagged item, but with no content.
            DomainCombo.Items.Clear();

            ComboBoxItem _item = new ComboBoxItem();

            _item.Tag = ((int)_ConsultationDomain).ToString();

            switch (_ConsultationDomain)
            {
              case SeeWOSelection.Domain.CDDomain:

                _item.Content = SeeCommon.Properties.Resources.Domain_CD;
                break;

              case SeeWOSelection.Domain.LHDomain:

                _item.Content = SeeCommon.Properties.Resources.Domain_LH;
                break;

              case SeeWOSelection.Domain.WHDomain:

                _item.Content = SeeCommon.Properties.Resources.Domain_WH;
                break;

              case SeeWOSelection.Domain.PHDomain:

                _item.Content = SeeCommon.Properties.Resources.Domain_PH;
                break;

              case SeeWOSelection.Domain.SRDomain:

                _item.Content = SeeCommon.Properties.Resources.Domain_SR;
                break;

              case SeeWOSelection.Domain.SystemDomain:

                _item.Content = SeeCommon.Properties.Resources.Domain_Sys;
                break;
            }

            DomainCombo.Items.Add(_item);
            // Selecting index 0 gives DomainCombo a SelectedItem, which the casts in
            // GetSelectedRoot and GetProductEventArgs read.
            DomainCombo.SelectedIndex = 0;

            RootTab.Header = SeeCommon.Properties.Resources.ConsultationMode;
            RootGrid.Visibility = Visibility.Collapsed;
          }
        }
      }

      return true;
    }


    /// <summary>
    /// Refreshes the work-order rows with false as the second SetEQLData argument, where SetData
    /// passes true. Returns false for null or blank input, and also when WOGrid itself is not
    /// visible; because of short-circuiting, SetEQLData is not called at all in that case.
    /// </summary>
    public bool UpdateWOData(string woXML)
    {
      if (woXML == null)
        return false;

      if (woXML.Trim() != "")
        return ( (WOGrid.Visibility == Visibility.Visible) && WOGrid.SetEQLData(woXML, false) );
      else
        return false;
    }


    /// <summary>
    /// The true or false result reflects only whether the WO tab is active, not whether a row is
    /// selected; IsObjectSelected answers that. On any other tab, all outputs are set to empty
    /// strings.
    /// </summary>
    public bool GetSelectedWO(out string identifier, out string woName, out string coName, out string wfName)
    {
      if (TabControl.SelectedItem == WOTab)
      {
        WOGrid.GetSelectedIdentifier(out identifier);
        WOGrid.GetSelectedMCValue((int)MCID.WOName, out woName);
        WOGrid.GetSelectedMCValue((int)MCID.COName, out coName);
        WOGrid.GetSelectedMCValue((int)MCID.WFName, out wfName);

        return true;
      }
      else
      {
        identifier = "";
        woName = "";
        coName = "";
        wfName = "";

        return false;
      }
    }

    
    /// <summary>
    /// Returns Undefined unless the WO tab is active, the WOType value of the selected row can be
    /// read, and that text matches one of the WOTypeMCValue constants.
    /// </summary>
    public SeeWOSelection.EdbWorkOrderType SelectedWOType
    {
      get
      {
        SeeWOSelection.EdbWorkOrderType _res = SeeWOSelection.EdbWorkOrderType.Undefined;
        string _woTypeString;

        if (TabControl.SelectedItem == WOTab)
        {
          if (WOGrid.GetSelectedMCValue((int)MCID.WOType, out _woTypeString))
          {
            _res = TranslateWOTypeMCValue(_woTypeString);
          }
        }

        return _res;
      }
    }


    /// <summary>
    /// Matching is exact and case-sensitive: "MultiRootCollect" gives MRCollect, while "design" or
    /// any unlisted text gives Undefined.
    /// </summary>
    private EdbWorkOrderType TranslateWOTypeMCValue(string woTypeCustomValue)
    {
      switch (woTypeCustomValue)
      {
        case WOTypeMCValue_Design:

          return EdbWorkOrderType.Design;

        case WOTypeMCValue_Collect:

          return EdbWorkOrderType.Collect;

        case WOTypeMCValue_Equipment:

          return EdbWorkOrderType.Equipment;

        case WOTypeMCValue_MultiDomain:

          return EdbWorkOrderType.MultiDomain;

        case WOTypeMCValue_MultiRootCollect:

          return EdbWorkOrderType.MRCollect;

        default:

          return EdbWorkOrderType.Undefined;
      }
    }

    /// <summary>
    /// The domain comes from the Tag of the selected DomainCombo item, which SetData creates in
    /// consultation mode. For example, an item built for LHDomain converts back to LHDomain.
    /// </summary>
    public bool GetSelectedRoot(out string identifier, out string name, out string psn, out SeeWOSelection.Domain domain)
    {
      if (TabControl.SelectedItem == RootTab)
      {
        RootGrid.GetSelectedIdentifier(out identifier);
        RootGrid.GetSelectedMCValue((int)MCID.CfgName, out name);
        RootGrid.GetSelectedMCValue((int)MCID.PSN, out psn);
        domain = (SeeWOSelection.Domain)Convert.ToInt32(((ComboBoxItem)DomainCombo.SelectedItem).Tag);

        return true;
      }
      else
      {
        identifier = "";
        name = "";
        psn = "";
        domain = Domain.None;

        return false;
      }
    }


    public bool IsWOTabActive()
    {
      return (TabControl.SelectedItem == WOTab);
    }

    /// <summary>
    /// Any tab other than the WO tab is treated as the root tab, so the selection check then reads
    /// RootView.
    /// </summary>
    public bool IsObjectSelected()
    {
      if (TabControl.SelectedItem == WOTab)
        return (WOView.DataControl.SelectedItem != null);
      else
        return (RootView.DataControl.SelectedItem != null);
    }


    /// <summary>
    /// Only visible tabs are serialized; a hidden or collapsed tab yields null, which
    /// SetGridLayouts stores as an empty string. Each stream is rewound to position 0 after saving,
    /// because ReadToEnd otherwise starts at the end and returns an empty string.
    /// </summary>
    public void GetGridLayouts(out string woLayout, out string rootLayout)
    {
      if (WOTab.Visibility == Visibility.Visible)
      {
        System.IO.Stream _stream = new System.IO.MemoryStream();

        WOGrid.SaveLayoutToStream(_stream);
        _stream.Position = 0;

        System.IO.StreamReader _reader = new System.IO.StreamReader(_stream);

        woLayout = _reader.ReadToEnd();
      }
      else
      {
        woLayout = null;
      }

      if (RootTab.Visibility == Visibility.Visible)
      {
        System.IO.Stream _stream = new System.IO.MemoryStream();

        RootGrid.SaveLayoutToStream(_stream);
        _stream.Position = 0;

        System.IO.StreamReader _reader = new System.IO.StreamReader(_stream);

        rootLayout = _reader.ReadToEnd();
      }
      else
      {
        rootLayout = null;
      }
    }



    /// <summary>
    /// Null layouts become "", which SetData treats as using the default layout. When a grid has
    /// already received data (its first-load flag is false), the layout is applied at once and
    /// groups are re-expanded. Otherwise the layout waits for the next SetData. Restore failures,
    /// including from an empty string, are swallowed.
    /// </summary>
    public void SetGridLayouts(string woLayout, string rootLayout)
    {
      _WOGridLayout = ((woLayout == null) ? "" : woLayout);
      _RootGridLayout = ((rootLayout == null) ? "" : rootLayout);

      if (!_FirstWOData)
      {
        try
        {
          WOGrid.RestoreLayoutFromStream(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(_WOGridLayout)));
          WOGrid.ReloadColumnNames();
          WOGrid.ExpandAllGroups();
        }
        catch (Exception)
        {
        }
      }

      if (!_FirstRootData)
      {
        try
        {
          RootGrid.RestoreLayoutFromStream(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(_RootGridLayout)));
          WOGrid.ReloadColumnNames();
          RootGrid.ExpandAllGroups();
        }
        catch (Exception)
        {
        }
      }
    }


    /// <summary>
    /// With an empty identifier, the method only switches to tab 1, and only when a consultation
    /// domain is set and equals selDomainCtx. For example, CDDomain with CDDomain selects tab 1,
    /// while None with anything changes nothing. With an identifier and a selDomainCtx of None, it
    /// focuses the row in WOGrid. Otherwise it selects tab 1, picks the combo item tagged with
    /// selDomainCtx (keeping the current item if none matches), and focuses the row in RootGrid.
    /// </summary>
    internal void SetFocusToItem(SeeWOSelection.Domain consultationDomain, string identifier, SeeWOSelection.Domain selDomainCtx)
    {
      if ((identifier == null) || (identifier.Length == 0))
      {
        if ((consultationDomain != SeeWOSelection.Domain.None) && (selDomainCtx == consultationDomain))
          TabControl.SelectedIndex = 1;
      }
      else
      {
        if (selDomainCtx == SeeWOSelection.Domain.None)
        {
          WOGrid.SetFocusToItem(identifier);
        }
        else
        {
          TabControl.SelectedIndex = 1;
          for (int nIndex=0; nIndex<DomainCombo.Items.Count; nIndex++)
          {
            if (Convert.ToInt32(((ComboBoxItem)DomainCombo.Items[nIndex]).Tag) == (int)selDomainCtx)
            {
              DomainCombo.SelectedIndex = nIndex;
              break;
            }
          }

          RootGrid.SetFocusToItem(identifier);
        }
      }
    }


    private void WOSelect_Click(object sender, RoutedEventArgs e)
    {
      RaiseSelectWorkOrderEvent();
    }


    /// <summary>
    /// The event is raised only when the pointer is over a row, so double-clicks on headers or
    /// empty space do nothing.
    /// </summary>
    private void WOGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      if (WOGrid.MouseOverRow)
        RaiseSelectWorkOrderEvent();
    }


    private void Promote_Click(object sender, RoutedEventArgs e)
    {
      RaisePromoteWorkOrderEvent();
    }


    private void Demote_Click(object sender, RoutedEventArgs e)
    {
      RaiseDemoteWorkOrderEvent();
    }

    private void ConsultationSelect_Click(object sender, RoutedEventArgs e)
    {
      RaiseSelectProductEvent();
    }


    private void RootGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      if (RootGrid.MouseOverRow)
        RaiseSelectProductEvent();
    }

    /// <summary>
    /// Does nothing on a grid without columns. It places eighteen columns at positions 0 to 17,
    /// sorts by WOType, and then sorts and groups by CODesc. GetColumnNameByID returns null for an
    /// absent column, in which case that sort is skipped.
    /// </summary>
    private void DefaultWOLayout()
    {
      string _columnName = "";
      int _idx = 0;

      if (WOGrid.Columns.Count == 0)
        return;

      WOGrid.PutColumnOnPosition((int)MCID.WOName,  0);
      WOGrid.PutColumnOnPosition((int)MCID.Description,  1);
      WOGrid.PutColumnOnPosition((int)MCID.WOConfiguration,  2);
      WOGrid.PutColumnOnPosition((int)MCID.User,  3);
      WOGrid.PutColumnOnPosition((int)MCID.NbInputSol,  4);
      WOGrid.PutColumnOnPosition((int)MCID.NbPublishedSol,  5);
      WOGrid.PutColumnOnPosition((int)MCID.NbReleasedSol,  6);
      WOGrid.PutColumnOnPosition((int)MCID.InputSolList,  7);
      WOGrid.PutColumnOnPosition((int)MCID.ModicationMode,  8);
      WOGrid.PutColumnOnPosition((int)MCID.Domain,  9);
      WOGrid.PutColumnOnPosition((int)MCID.WFName,  10);
      WOGrid.PutColumnOnPosition((int)MCID.Staus,  11);
      WOGrid.PutColumnOnPosition((int)MCID.Order,  12);
      WOGrid.PutColumnOnPosition((int)MCID.WOType,  13);
      WOGrid.PutColumnOnPosition((int)MCID.AutoCheckIn,  14);
      WOGrid.PutColumnOnPosition((int)MCID.COName,  15);
      WOGrid.PutColumnOnPosition((int)MCID.CODesc,  16);
      WOGrid.PutColumnOnPosition((int)MCID.Identifier,  17);

      _columnName = WOGrid.GetColumnNameByID((int)MCID.WOType);
      if (_columnName != null)
        WOGrid.Columns[_columnName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

      _columnName = WOGrid.GetColumnNameByID((int)MCID.CODesc);
      if (_columnName != null)
      {
        WOGrid.Columns[_columnName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
        // _idx starts at 0, so CODesc becomes the first grouping level, and the increment leaves
        // it at 1 for any later grouping.
        WOGrid.Columns[_columnName].GroupIndex = _idx++;
      }

    }


    /// <summary>
    /// Positions are assigned from 4 down to 0, ending with the order PSN, CfgName, Description,
    /// ValidityType, Identifier. The PSN sort is skipped when the column is not found.
    /// </summary>
    private void DefaultRootLayout()
    {
      string _columnName = "";

      _columnName = RootGrid.GetColumnNameByID((int)MCID.PSN);
      if (_columnName != null)
        RootGrid.Columns[_columnName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

      RootGrid.PutColumnOnPosition((int)MCID.Identifier, 4);
      RootGrid.PutColumnOnPosition((int)MCID.ValidityType, 3);
      RootGrid.PutColumnOnPosition((int)MCID.Description, 2);
      RootGrid.PutColumnOnPosition((int)MCID.CfgName, 1);
      RootGrid.PutColumnOnPosition((int)MCID.PSN, 0);
    }


    /// <summary>
    /// An empty string means no stored layout, so the next first load builds the default layout.
    /// </summary>
    private string _WOGridLayout = "";
    private string _RootGridLayout = "";

    /// <summary>
    /// Each flag stays true until its grid's first load has applied a layout; SetGridLayouts
    /// reapplies a layout immediately only once the flag is false.
    /// </summary>
    private bool _FirstWOData = true;
    private bool _FirstRootData = true;

    private bool _AllowWOLCOperations;

    private SeeWOSelection.Domain _ConsultationDomain;

    /// <summary>
    /// Bubble routing sends each event from this control up through its ancestors, so containers
    /// can handle it without holding a reference to the control.
    /// </summary>
    public static readonly RoutedEvent PromoteWorkOrderEvent = EventManager.RegisterRoutedEvent("PromoteWorkOrder", RoutingStrategy.Bubble, typeof(PromoteWorkOrderEventHandler), typeof(TWOSelectionCtrl));
    public static readonly RoutedEvent DemoteWorkOrderEvent = EventManager.RegisterRoutedEvent("DemoteWorkOrder", RoutingStrategy.Bubble, typeof(DemoteWorkOrderEventHandler), typeof(TWOSelectionCtrl));
    public static readonly RoutedEvent SelectWorkOrderEvent = EventManager.RegisterRoutedEvent("SelectWorkOrder", RoutingStrategy.Bubble, typeof(SelectWorkOrderEventHandler), typeof(TWOSelectionCtrl));
    public static readonly RoutedEvent SelectProductEvent = EventManager.RegisterRoutedEvent("SelectProduct", RoutingStrategy.Bubble, typeof(SelectProductEventHandler), typeof(TWOSelectionCtrl));

    public delegate void PromoteWorkOrderEventHandler(object sender, WOEventArgs e);
    public delegate void DemoteWorkOrderEventHandler(object sender, WOEventArgs e);
    public delegate void SelectWorkOrderEventHandler(object sender, WOEventArgs e);
    public delegate void SelectProductEventHandler(object sender, ProductEventArgs e);

    /// <summary>
    /// Each CLR event below only forwards add and remove to the matching routed event's handler
    /// store on this element.
    /// </summary>
    public event PromoteWorkOrderEventHandler PromoteWorkOrder
    {
      add
      {
        AddHandler(PromoteWorkOrderEvent, value);
      }
      remove
      {
        RemoveHandler(PromoteWorkOrderEvent, value);
      }
    }

    public event DemoteWorkOrderEventHandler DemoteWorkOrder
    {
      add
      {
        AddHandler(DemoteWorkOrderEvent, value);
      }
      remove
      {
        RemoveHandler(DemoteWorkOrderEvent, value);
      }
    }

    public event SelectWorkOrderEventHandler SelectWorkOrder
    {
      add
      {
        AddHandler(SelectWorkOrderEvent, value);
      }
      remove
      {
        RemoveHandler(SelectWorkOrderEvent, value);
      }
    }

    public event SelectProductEventHandler SelectProduct
    {
      add
      {
        AddHandler(SelectProductEvent, value);
      }
      remove
      {
        RemoveHandler(SelectProductEvent, value);
      }
    }

    /// <summary>
    /// The values are fixed at construction; the raising method sets RoutedEvent before calling
    /// RaiseEvent.
    /// </summary>
    public class WOEventArgs: RoutedEventArgs
    {
      private string _Identifier = "";
      public string Identifier
      {
        get
        {
          return _Identifier;
        }
      }

      private string _WOName = "";
      public string WOName
      {
        get
        {
          return _WOName;
        }
      }

      private string _COName = "";
      public string COName
      {
        get
        {
          return _COName;
        }
      }

      private string _WFName = "";
      public string WFName
      {
        get
        {
          return _WFName;
        }
      }

      public WOEventArgs(string identifier, string woName, string coName, string wfName)
      {
        _Identifier = identifier;
        _WOName = woName;
        _COName = coName;
        _WFName = wfName;
      }
    }

    /// <summary>
    /// Carries the selected root row and the domain taken from DomainCombo when SelectProduct is
    /// raised.
    /// </summary>
    public class ProductEventArgs: RoutedEventArgs
    {
      private string _Identifier = "";
      public string Identifier
      {
        get
        {
          return _Identifier;
        }
      }

      private string _Name = "";
      public string Name
      {
        get
        {
          return _Name;
        }
      }

      private string _PSN = "";
      public string PSN
      {
        get
        {
          return _PSN;
        }
      }

      private SeeWOSelection.Domain _Domain = SeeWOSelection.Domain.None;
      public SeeWOSelection.Domain Domain
      {
        get
        {
          return _Domain;
        }
      }

      public ProductEventArgs(string identifier, string name, string psn, SeeWOSelection.Domain domain)
      {
        _Identifier = identifier;
        _Name = name;
        _PSN = psn;
        _Domain = domain;
      }
    }

    /// <summary>
    /// These are column IDs passed to the grid lookup methods. WOName and CfgName share the value
    /// 1, but they are used on different grids.
    /// </summary>
    private enum MCID
    {
      Identifier = 1000,
      CODesc = 470,

      WOName = 1,
      COName = 215,
      WFName = 441,

      CfgName = 1,
      PSN = 192,
      ValidityType = 170,

      Description = 8,
      User = 101,
      WOConfiguration = 99,

      NbInputSol = 363,
      ModicationMode = 98,
      Domain = 100,
      NbPublishedSol = 364,
      NbReleasedSol = 365,
      Staus = 97,

      InputSolList = 362,

      Order = 153,
      WOType = 169,
      AutoCheckIn = 204,

    }

    /// <summary>
    /// The text expected in the WOType column, as compared by TranslateWOTypeMCValue.
    /// </summary>
    private const string WOTypeMCValue_Design = "Design";
    private const string WOTypeMCValue_Collect = "Collect";
    private const string WOTypeMCValue_Equipment = "Equipment";
    private const string WOTypeMCValue_WiringDiagram = "WiringDiagram";
    private const string WOTypeMCValue_MultiDomain = "MultiDomain";
    private const string WOTypeMCValue_MultiRootCollect = "MultiRootCollect";

    /// <summary>
    /// Reads WOGrid's current selection whichever tab is active; the values are whatever the grid
    /// methods return through their out parameters.
    /// </summary>
    public WOEventArgs GetWOEventArgs()
    {
      string _identifier;
      WOGrid.GetSelectedIdentifier(out _identifier);
      string _woname;
      WOGrid.GetSelectedMCValue((int)MCID.WOName, out _woname);
      string _coname;
      WOGrid.GetSelectedMCValue((int)MCID.COName, out _coname);
      string _wfName;
      WOGrid.GetSelectedMCValue((int)MCID.WFName, out _wfName);

      return new WOEventArgs(_identifier, _woname, _coname, _wfName);
    }

    /// <summary>
    /// The domain comes from the selected DomainCombo item's Tag, as in GetSelectedRoot.
    /// </summary>
    private ProductEventArgs GetProductEventArgs()
    {
      string _identifier;
      RootGrid.GetSelectedIdentifier(out _identifier);
      string _name;
      RootGrid.GetSelectedMCValue((int)MCID.CfgName, out _name);
      string _psn;
      RootGrid.GetSelectedMCValue((int)MCID.PSN, out _psn);
      Domain _domain = (Domain)Convert.ToInt32(((ComboBoxItem)DomainCombo.SelectedItem).Tag);

      return new ProductEventArgs(_identifier, _name, _psn, _domain);
    }

    /// <summary>
    /// Each Raise method builds fresh args from the current selection and sets RoutedEvent before
    /// RaiseEvent, which needs it set on the args in WPF.
    /// </summary>
    private void RaisePromoteWorkOrderEvent()
    {
      WOEventArgs _eventArgs = GetWOEventArgs();
      _eventArgs.RoutedEvent = PromoteWorkOrderEvent;

      RaiseEvent(_eventArgs);
    }

    private void RaiseDemoteWorkOrderEvent()
    {
      WOEventArgs _eventArgs = GetWOEventArgs();
      _eventArgs.RoutedEvent = DemoteWorkOrderEvent;

      RaiseEvent(_eventArgs);
    }

    private void RaiseSelectWorkOrderEvent()
    {
      WOEventArgs _eventArgs = GetWOEventArgs();
      _eventArgs.RoutedEvent = SelectWorkOrderEvent;

      RaiseEvent(_eventArgs);
    }

    private void RaiseSelectProductEvent()
    {
      ProductEventArgs _eventArgs = GetProductEventArgs();
      _eventArgs.RoutedEvent = SelectProductEvent;

      RaiseEvent(_eventArgs);
    }
  }
}
