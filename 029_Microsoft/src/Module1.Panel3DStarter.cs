/*
 * Static helpers connect native window, document and map structures with managed panel code by
 * reading and writing fields at fixed byte offsets through raw pointers. The hash-map pair
 * constructors put an int or string key at the start of a pair. The view helpers enable or disable
 * windows, build a 1072-byte cabinet view and store navigation info inside it. The
 * Panel3DStarterClr wrappers read a handle at offset 8 and a byte at offset 4. Most of them return
 * an empty or false result when the handle is zero and otherwise forward to
 * Panel3DStarterInterface. The remaining methods keep managed objects reachable from native memory
 * through GCHandle values stored as 32-bit ints, and Reset disposes a target that it replaces.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using Panel3DStarter;
using PelvaVel;

internal partial class Module1
{
	/// <summary>
	/// Module type passed to SeeLicenseModule in UpdateLicenseModuleList. The cabinet entry is
	/// always added to the list, whether or not it ends up marked as licensed.
	/// </summary>
	private const SeeLicenseModuleType CabinetModuleType = (SeeLicenseModuleType)1;

	private const SeeLicenseModuleType ExtensionModuleType = (SeeLicenseModuleType)3;

	/// <summary>
	/// Both license entries use this level; it does not depend on the category read from the
	/// license list.
	/// </summary>
	private const SeeLicenseLevel DefaultLicenseLevel = (SeeLicenseLevel)2;

	/// <summary>
	/// Writes the int key into the first four bytes of the pair and returns the same pointer. The
	/// key sits at offset 0, and the value part is left untouched.
	/// </summary>
	internal static unsafe ThumbInfoHashMap.CPair* InternalConstruct(
		ThumbInfoHashMap.CPair* pair,
		int keyval)
	{
		*(int*)pair = keyval;
		return pair;
	}

	/// <summary>
	/// Same layout as the ThumbInfoHashMap pair: the int key is at offset 0 and nothing else is
	/// written.
	/// </summary>
	internal static unsafe CompilerPanelHashMap.CPair* InternalConstruct(
		CompilerPanelHashMap.CPair* pair,
		int keyval)
	{
		*(int*)pair = keyval;
		return pair;
	}

	/// <summary>
	/// The string key occupies the start of the pair, so the pair pointer is reinterpreted as
	/// string data and constructed from keyval.
	/// </summary>
	internal static unsafe StringIntHashMap.CPair* InternalConstruct(
		StringIntHashMap.CPair* pair,
		char* keyval)
	{
		ConstructPair(
			(ATL.CStringData*)pair,
			keyval);
		return pair;
	}

	/// <summary>
	/// The int key goes at offset 0, and the string at offset 4 is built by the one-argument
	/// ConstructPair. For a pair at base p, the key is at p and the string data is at p+4.
	/// </summary>
	internal static unsafe CentroidAttributeMap.CPair* InternalConstruct(
		CentroidAttributeMap.CPair* pair,
		int keyval)
	{
		*(int*)pair = keyval;
		ConstructPair(
			(ATL.CStringData*)((nint)pair + 4));
		return pair;
	}

	internal static unsafe StringAttributeMap.CPair* InternalConstruct(
		StringAttributeMap.CPair* pair,
		char* keyval)
	{
		ConstructPair(
			(ATL.CStringData*)pair,
			keyval);
		return pair;
	}

	/// <summary>
	/// The association node also keeps its string key at offset 0, so it is built the same way as
	/// the pair overloads.
	/// </summary>
	internal static unsafe StringSizeHashMap.CAssoc* InternalConstruct(
		StringSizeHashMap.CAssoc* assoc,
		char* key)
	{
		ConstructPair(
			(ATL.CStringData*)assoc,
			key);
		return assoc;
	}

	internal static unsafe StringSizeHashMap.CPair* InternalConstruct(
		StringSizeHashMap.CPair* pair,
		char* keyval)
	{
		ConstructPair(
			(ATL.CStringData*)pair,
			keyval);
		return pair;
	}

	/// <summary>
	/// Returns the CreateDirectoryW result unchanged: nonzero on success, zero on failure.
	/// </summary>
	internal static unsafe int CreateDirectory(char* lpPathName, _SECURITY_ATTRIBUTES* lpSecurityAttributes)
	{
		return CreateDirectoryW(lpPathName, lpSecurityAttributes);
	}

	internal static unsafe void UpdateData(
		CWnd* window,
		CDataExchange* pDX)
	{
	}

	/// <summary>
	/// Disables the window whose handle is the 32-bit value at offset 32 of the window object.
	/// ClearState re-enables the same handle with 1.
	/// </summary>
	internal static unsafe void SetState(
		CWnd* window)
	{
		EnableWindow(*(int*)((nint)window + 32), 0);
	}

	internal static unsafe void ClearState(
		CWnd* window)
	{
		EnableWindow(*(int*)((nint)window + 32), 1);
	}

	/// <summary>
	/// Reads the document pointer as a 32-bit value at offset 128 of the view. The result is
	/// returned without a null check.
	/// </summary>
	internal static unsafe CCAD3DCabinetDoc* GetDocument(
		CCAD3DCabinetView* view)
	{
		return (CCAD3DCabinetDoc*)*(int*)((nint)view + 128);
	}

	internal static unsafe TSeeRestore3DPanelData* CopyConstructRestore3DPanelData(
		TSeeRestore3DPanelData* target,
		TSeeRestore3DPanelData* source)
	{
		return target;
	}

	internal static unsafe TSeeRestore3DPanelData* AssignRestore3DPanelData(
		TSeeRestore3DPanelData* target,
		TSeeRestore3DPanelData* source)
	{
		return target;
	}

	/// <summary>
	/// Allocates 1072 bytes and runs the view constructor on them; a null allocation gives a null
	/// result. If construction throws, constructed stays false. The finally block then passes the
	/// memory and DestroyCabinetView to ___CxxCallUnwindDelDtor before the exception propagates.
	/// </summary>
	internal static unsafe CObject* CreateObject()
	{
		CCAD3DCabinetView* obj = (CCAD3DCabinetView*)@new(1072u);
		bool constructed = false;
		CCAD3DCabinetView* result;
		try
		{
			if (obj != null)
			{
				result = ConstructCabinetView(obj);
			}
			else
			{
				result = null;
			}
			// Set only after the constructor returns, so the unwind call in finally runs only on
			// an exception.
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				___CxxCallUnwindDelDtor((delegate*<void*, void>)(&DestroyCabinetView), (void*)obj);
			}
		}
		return (CObject*)result;
	}

	internal static unsafe CRuntimeClass* GetCabinetViewThisClass()
	{
		return GetCabinetViewRuntimeClass();
	}

	internal static unsafe void OnDraw(
		CCAD3DCabinetView* view,
		CDC* pDC)
	{
		OnDraw(
			(CCADView*)view,
			pDC);
	}

	/// <summary>
	/// Stores the component id at offset 1060 and copies infoString into the string at offset 1064.
	/// Both fields lie inside the 1072 bytes that CreateObject allocates.
	/// </summary>
	internal static unsafe void OnNavigationAppendInfoCab(
		CCAD3DCabinetView* view,
		int* NaviComponent,
		ATL.CStringData* infoString)
	{
		*(int*)((nint)view + 1060) = *NaviComponent;
		SetString((ATL.CStringData*)((nint)view + 1064), infoString);
	}

	/// <summary>
	/// Without a component id, the fixed value -500 is written at offset 1060 instead.
	/// </summary>
	internal static unsafe void OnNavigationAppendInfoCab(
		CCAD3DCabinetView* view,
		ATL.CStringData* infoString)
	{
		*(int*)((nint)view + 1060) = -500;
		SetString((ATL.CStringData*)((nint)view + 1064), infoString);
	}

	/// <summary>
	/// The application object is read from offset 4 of the module state, and its license list sits
	/// at offset 352. A null application gives an empty list. Otherwise the result has one entry,
	/// or two when the extension also qualifies.
	/// </summary>
	internal static unsafe List<SeeLicenseModule> UpdateLicenseModuleList(
		CCAD3DCabinetView* view)
	{
		List<SeeLicenseModule> result = new List<SeeLicenseModule>();
		CVersionApp* pApp = (CVersionApp*)*(int*)((nint)AfxGetModuleState() + 4);
		if (pApp != null)
		{
			bool cabinetLicensed = false;
			CLicenseList* licenseList = (CLicenseList*)((nint)pApp + 352);
			// The category is read before the licence checks, but it only matters once both checks
			// pass.
			short category = GetLicenseCategory(licenseList, 5011);
			// The cabinet entry is marked licensed only when id 5011 is licensed, its type is not
			// 1 and its category is 1, 2 or 3. A category of 4 still adds the entry, but with
			// false.
			if (IsLicensed(licenseList, 5011) != 0 && GetLicenseType(licenseList, 5011) != 1)
			{
				cabinetLicensed = category == 1 || category == 2 || category == 3;
			}
			result.Add(new SeeLicenseModule(CabinetModuleType, DefaultLicenseLevel, cabinetLicensed));
			// The extension entry needs the cabinet result to be true, and id 5015 must pass the
			// same type and category tests. Otherwise the entry is left out entirely rather than
			// added as false.
			if (cabinetLicensed && IsLicensed(licenseList, 5015) != 0 && GetLicenseType(licenseList, 5015) != 1)
			{
				short extensionCategory = GetLicenseCategory(licenseList, 5015);
				if (extensionCategory == 1 || extensionCategory == 2 || extensionCategory == 3)
				{
					result.Add(new SeeLicenseModule(ExtensionModuleType, DefaultLicenseLevel, true));
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The static panelStarterLoaded flag makes the load run once; later calls, even with another
	/// path, do nothing. The flag is set only after both loads return, so an exception leaves it
	/// false and a later call tries again.
	/// </summary>
	internal static unsafe void Load3DPanelStarter(
		CCAD3DCabinetView* view,
		ATL.CStringData* A_strPath)
	{
		if (!panelStarterLoaded)
		{
			Loader3DPanelDll loader = new Loader3DPanelDll();
			// The native string buffer is copied into a managed string before the path is handed
			// to the loader.
			loader.Load3DPanelStarter(new string(GetBuffer((ATL.CSimpleStringData*)A_strPath)));
			loader.LoadNecessaryLibraries();
			panelStarterLoaded = true;
		}
	}

	/// <summary>
	/// True only for a one-character string equal to ch2. An empty string, or "ab" with ch2 'a',
	/// gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool isEqualStrChar(ATL.CStringData* str1, [MarshalAs(UnmanagedType.U2)] char ch2)
	{
		int num;
		if (GetLength((ATL.CSimpleStringData*)str1) == 1)
		{
			num = ((GetAt((ATL.CSimpleStringData*)str1, 0) == ch2) ? 1 : 0);
		}
		else
		{
			num = 0;
		}
		return (byte)num != 0;
	}

	internal static unsafe CRuntimeClass* GetViewerCabViewThisClass()
	{
		return GetViewerCabViewRuntimeClass();
	}

	/// <summary>
	/// The viewer view returns the cabinet view's message map.
	/// </summary>
	internal static unsafe AFX_MSGMAP* GetMessageMap(
		CCAD3DViewerCabView* view)
	{
		return GetCabinetViewMessageMap();
	}

	internal static unsafe void OnInitialUpdate(
		CCAD3DViewerCabView* view)
	{
		OnInitialUpdate((CCAD3DCabinetView*)view);
	}

	/// <summary>
	/// Always forwards true to the cabinet-view overload, so the viewerMode value does not change
	/// the call.
	/// </summary>
	internal static unsafe void LockViewMode(
		CCAD3DViewerCabView* view,
		[MarshalAs(UnmanagedType.U1)] bool viewerMode)
	{
		LockViewMode((CCAD3DCabinetView*)view, true);
	}

	/// <summary>
	/// Zeroes the 64-bit time value, so a newly built time starts at 0.
	/// </summary>
	internal static unsafe ATL.CTime* ConstructTime(
		ATL.CTime* time)
	{
		*(long*)time = 0L;
		return time;
	}

	/// <summary>
	/// Returns true whenever the handle at offset 8 is nonzero and the list is not null, whatever
	/// the interface does with the list. The byte at offset 4 is not consulted here.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetComponentList(
		Panel3DStarterClr* starter,
		ref SeeDbEquipments _componentList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _componentList != null)
		{
			Panel3DStarterInterface.GetComponentList(handle, ref _componentList);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The interface's return value is mapped to a bool: zero gives false and any other value gives
	/// true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetWireList(Panel3DStarterClr* starter, ref SeeDbWires _wiresList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _wiresList != null)
		{
			byte b;
			if (Panel3DStarterInterface.GetWireList(handle, ref _wiresList) == 0)
			{
				b = 0;
			}
			else
			{
				b = 1;
			}
			byte b2 = b;
			return b2 != 0;
		}
		return false;
	}

	/// <summary>
	/// On the early-out path only A_usedOnOtherPage is reset. The page lists and the existing and
	/// missing component lists keep whatever the caller passed in.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UpdateComponents(
		Panel3DStarterClr* starter,
		SeeDbEquipments A_EquipmentList,
		[MarshalAs(UnmanagedType.U1)] bool A_bPageMode,
		ref List<long> A_pageIdList,
		ref List<string> A_pageDescriptionList,
		ref SeeDbEquipments A_existingComponents,
		ref SeeDbEquipments A_notExistingComponents,
		ref bool A_usedOnOtherPage)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && A_EquipmentList != null)
		{
			Panel3DStarterInterface.UpdateComponents(handle, A_EquipmentList, A_bPageMode, ref A_pageIdList, ref A_pageDescriptionList, ref A_existingComponents, ref A_notExistingComponents, ref A_usedOnOtherPage);
			return true;
		}
		A_usedOnOtherPage = false;
		return false;
	}

	/// <summary>
	/// Same contract as UpdateComponents, applied to cables.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UpdateCables(
		Panel3DStarterClr* starter,
		SeeDbCables A_CableList,
		[MarshalAs(UnmanagedType.U1)] bool A_bPageMode,
		ref List<long> A_pageIdList,
		ref List<string> A_pageDescriptionList,
		ref SeeDbCables A_existingCables,
		ref SeeDbCables A_notExistingCables,
		ref bool A_usedOnOtherPage)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && A_CableList != null)
		{
			Panel3DStarterInterface.UpdateCables(handle, A_CableList, A_bPageMode, ref A_pageIdList, ref A_pageDescriptionList, ref A_existingCables, ref A_notExistingCables, ref A_usedOnOtherPage);
			return true;
		}
		A_usedOnOtherPage = false;
		return false;
	}

	/// <summary>
	/// Same contract as UpdateComponents, applied to wires.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool UpdateWires(
		Panel3DStarterClr* starter,
		SeeDbWires A_wireList,
		[MarshalAs(UnmanagedType.U1)] bool A_bPageMode,
		ref List<long> A_pageIdList,
		ref List<string> A_pageDescriptionList,
		ref SeeDbWires A_existingWires,
		ref SeeDbWires A_notExistingWires,
		ref bool A_usedOnOtherPage)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && A_wireList != null)
		{
			Panel3DStarterInterface.UpdateWires(handle, A_wireList, A_bPageMode, ref A_pageIdList, ref A_pageDescriptionList, ref A_existingWires, ref A_notExistingWires, ref A_usedOnOtherPage);
			return true;
		}
		A_usedOnOtherPage = false;
		return false;
	}

	/// <summary>
	/// Returns an empty list when the handle is zero or the byte at offset 4 is nonzero. Otherwise
	/// the interface fills the new list in place.
	/// </summary>
	internal static unsafe List<string> GetPageDescriptionList(Panel3DStarterClr* starter)
	{
		if (*(int*)((nint)starter + 8) == 0)
		{
			return new List<string>();
		}
		List<string> value = new List<string>();
		if (*(byte*)((nint)starter + 4) == 0)
		{
			Panel3DStarterInterface.GetPageDescriptionList(*(int*)((nint)starter + 8), value);
		}
		return value;
	}

	/// <summary>
	/// Same pattern as GetPageDescriptionList, filling the list with pages.
	/// </summary>
	internal static unsafe List<string> GetPageList(Panel3DStarterClr* starter)
	{
		if (*(int*)((nint)starter + 8) == 0)
		{
			return new List<string>();
		}
		List<string> value = new List<string>();
		if (*(byte*)((nint)starter + 4) == 0)
		{
			Panel3DStarterInterface.GetPageList(*(int*)((nint)starter + 8), value);
		}
		return value;
	}

	/// <summary>
	/// Same pattern as GetPageDescriptionList, filling the list with page products.
	/// </summary>
	internal static unsafe List<string> GetPageProductList(Panel3DStarterClr* starter)
	{
		if (*(int*)((nint)starter + 8) == 0)
		{
			return new List<string>();
		}
		List<string> value = new List<string>();
		if (*(byte*)((nint)starter + 4) == 0)
		{
			Panel3DStarterInterface.GetPageProductList(*(int*)((nint)starter + 8), value);
		}
		return value;
	}

	/// <summary>
	/// A zero handle or a null component list gives an empty list, and so does a set byte at offset
	/// 4. Otherwise the interface's list replaces the placeholder.
	/// </summary>
	internal static unsafe SeeDbWires CreateWireList(
		Panel3DStarterClr* starter,
		ref SeeDbEquipments _componentList)
	{
		if (*(int*)((nint)starter + 8) != 0 && _componentList != null)
		{
			SeeDbWires value = new SeeDbWires();
			if (*(byte*)((nint)starter + 4) == 0)
			{
				value = Panel3DStarterInterface.CreateWireList(*(int*)((nint)starter + 8), ref _componentList);
			}
			return value;
		}
		return new SeeDbWires();
	}

	/// <summary>
	/// Only the component list is passed to the interface; _wireList is neither read nor written
	/// here.
	/// </summary>
	internal static unsafe SeeDbNets CreateNetList(
		Panel3DStarterClr* starter,
		SeeDbEquipments _componentList,
		ref SeeDbWires _wireList)
	{
		if (*(int*)((nint)starter + 8) != 0 && _componentList != null)
		{
			SeeDbNets value = new SeeDbNets();
			if (*(byte*)((nint)starter + 4) == 0)
			{
				value = Panel3DStarterInterface.CreateNetList(*(int*)((nint)starter + 8), ref _componentList);
			}
			return value;
		}
		return new SeeDbNets();
	}

	/// <summary>
	/// When the byte at offset 4 is nonzero, the check reports success without calling the
	/// interface. A zero handle or a null list reports failure first.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool PerformingCheck(
		Panel3DStarterClr* starter,
		ref SeeDbEquipments _componentList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _componentList != null)
		{
			if (*(byte*)((nint)starter + 4) != 0)
			{
				return true;
			}
			byte b;
			if (Panel3DStarterInterface.PerformingCheck(handle, ref _componentList) == 0)
			{
				b = 0;
			}
			else
			{
				b = 1;
			}
			byte b2 = b;
			return b2 != 0;
		}
		return false;
	}

	/// <summary>
	/// Unlike the other list builders, this one does not consult the byte at offset 4 before
	/// calling the interface.
	/// </summary>
	internal static unsafe SeeDbCables CreateCableList(
		Panel3DStarterClr* starter,
		ref SeeDbEquipments _componentList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _componentList != null)
		{
			return Panel3DStarterInterface.CreateCableList(handle, ref _componentList);
		}
		return new SeeDbCables();
	}

	/// <summary>
	/// Same short-circuit pattern as PerformingCheck, applied to the wire list.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckWires(
		Panel3DStarterClr* starter,
		ref SeeDbWires _wireList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _wireList != null)
		{
			if (*(byte*)((nint)starter + 4) != 0)
			{
				return true;
			}
			byte b;
			if (Panel3DStarterInterface.CheckWires(handle, ref _wireList) == 0)
			{
				b = 0;
			}
			else
			{
				b = 1;
			}
			byte b2 = b;
			return b2 != 0;
		}
		return false;
	}

	/// <summary>
	/// Same short-circuit pattern as PerformingCheck. Only the net list is checked for null and
	/// passed on.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckNets(
		Panel3DStarterClr* starter,
		ref SeeDbNets _netList,
		ref SeeDbWires _wireList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _netList != null)
		{
			if (*(byte*)((nint)starter + 4) != 0)
			{
				return true;
			}
			byte b;
			if (Panel3DStarterInterface.CheckNets(handle, ref _netList) == 0)
			{
				b = 0;
			}
			else
			{
				b = 1;
			}
			byte b2 = b;
			return b2 != 0;
		}
		return false;
	}

	/// <summary>
	/// Same short-circuit pattern as PerformingCheck, applied to cables.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckCables(
		Panel3DStarterClr* starter,
		ref SeeDbCables _cableList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _cableList != null)
		{
			if (*(byte*)((nint)starter + 4) != 0)
			{
				return true;
			}
			byte b;
			if (Panel3DStarterInterface.CheckCables(handle, ref _cableList) == 0)
			{
				b = 0;
			}
			else
			{
				b = 1;
			}
			byte b2 = b;
			return b2 != 0;
		}
		return false;
	}

	/// <summary>
	/// Unlike CheckNets, this always calls the interface once the handle and net list are present;
	/// the byte at offset 4 is not read.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool VerifyNets(
		Panel3DStarterClr* starter,
		ref SeeDbNets _netList,
		ref SeeDbWires _wireList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _netList != null)
		{
			byte b;
			if (Panel3DStarterInterface.VerifyNets(handle, ref _netList) == 0)
			{
				b = 0;
			}
			else
			{
				b = 1;
			}
			byte b2 = b;
			return b2 != 0;
		}
		return false;
	}

	/// <summary>
	/// Like VerifyNets, this calls the interface without consulting the byte at offset 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool VerifyCables(
		Panel3DStarterClr* starter,
		ref SeeDbCables _cableList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle != 0u && _cableList != null)
		{
			byte b;
			if (Panel3DStarterInterface.VerifyCables(handle, ref _cableList) == 0)
			{
				b = 0;
			}
			else
			{
				b = 1;
			}
			byte b2 = b;
			return b2 != 0;
		}
		return false;
	}

	/// <summary>
	/// Only a zero handle gives false; _print2DViewList is passed on without a null check.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool CheckDeafultGroup(
		Panel3DStarterClr* starter,
		List<SeePrint2DView> _print2DViewList)
	{
		uint handle = (uint)(*(int*)((nint)starter + 8));
		if (handle == 0u)
		{
			return false;
		}
		if (*(byte*)((nint)starter + 4) != 0)
		{
			return true;
		}
		byte b;
		if (Panel3DStarterInterface.CheckDeafultGroup(handle, _print2DViewList) == 0)
		{
			b = 0;
		}
		else
		{
			b = 1;
		}
		byte b2 = b;
		return b2 != 0;
	}

	/// <summary>
	/// The three testing-list builders differ only in the eComponentsSource value sent with the
	/// name list. A zero handle or a set byte at offset 4 gives an empty list.
	/// </summary>
	internal static unsafe SeeDbEquipments CreateComponentsTestingListByFunctions(
		Panel3DStarterClr* starter,
		List<string> _functionList)
	{
		if (*(int*)((nint)starter + 8) == 0)
		{
			return new SeeDbEquipments();
		}
		SeeDbEquipments value = new SeeDbEquipments();
		if (*(byte*)((nint)starter + 4) == 0)
		{
			value = Panel3DStarterInterface.CreateComponentsTestingList(*(int*)((nint)starter + 8), eComponentsSource.eComponentsSourceFunctions, _functionList);
		}
		return value;
	}

	internal static unsafe SeeDbEquipments CreateComponentsTestingListByLocations(
		Panel3DStarterClr* starter,
		List<string> _locationList)
	{
		if (*(int*)((nint)starter + 8) == 0)
		{
			return new SeeDbEquipments();
		}
		SeeDbEquipments value = new SeeDbEquipments();
		if (*(byte*)((nint)starter + 4) == 0)
		{
			value = Panel3DStarterInterface.CreateComponentsTestingList(*(int*)((nint)starter + 8), eComponentsSource.eComponentsSourceLocations, _locationList);
		}
		return value;
	}

	internal static unsafe SeeDbEquipments CreateComponentsTestingListByProducts(
		Panel3DStarterClr* starter,
		List<string> _productList)
	{
		if (*(int*)((nint)starter + 8) == 0)
		{
			return new SeeDbEquipments();
		}
		SeeDbEquipments value = new SeeDbEquipments();
		if (*(byte*)((nint)starter + 4) == 0)
		{
			value = Panel3DStarterInterface.CreateComponentsTestingList(*(int*)((nint)starter + 8), eComponentsSource.eComponentsSourceProducts, _productList);
		}
		return value;
	}

	/// <summary>
	/// Zeroes the first 24 bytes of the status structure with three 64-bit writes, at offsets 0, 8
	/// and 16.
	/// </summary>
	internal static unsafe CFileStatus* ConstructFileStatus(
		CFileStatus* status)
	{
		*(long*)status = 0L;
		*(long*)((nint)status + 8) = 0L;
		*(long*)((nint)status + 16) = 0L;
		return status;
	}

	/// <summary>
	/// Clears the cached panel data through the main frame read from offset 4 of the module state,
	/// passing the handle converted by ToPanelHandle. A set byte at offset 4 of the starter returns
	/// true without clearing anything.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool Clear3DPanelData(Panel3DStarterClr* starter)
	{
		if (*(int*)((nint)starter + 8) == 0)
		{
			return false;
		}
		if (*(byte*)((nint)starter + 4) != 0)
		{
			return true;
		}
		byte b;
		if (Clear3DPanelCacheData((CMainFrame*)*(int*)((nint)AfxGetModuleState() + 4), ToPanelHandle(*(int*)((nint)starter + 8))) == 0)
		{
			b = 0;
		}
		else
		{
			b = 1;
		}
		byte b2 = b;
		return b2 != 0;
	}

	/// <summary>
	/// _close3DPanel is reset first, so it is false on every false return. The 64-bit page id is
	/// narrowed to int for the call, so 4294967297 arrives as 1.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SeeDbEquipment_UpdateStars(
		Panel3DStarterClr* starter,
		long _pageId,
		SeeDbEquipment _component,
		ref bool _close3DPanel)
	{
		_close3DPanel = false;
		// All five conditions must hold: a handle, a nonzero page, a component that is used, and a
		// non-empty external id.
		if (*(int*)((nint)starter + 8) != 0 && _pageId != 0L && _component != null && _component.Used && !string.IsNullOrEmpty(_component.ExternalId))
		{
			_close3DPanel = true;
			Panel3DStarterInterface.SeeDbEquipment_UpdateStars(*(int*)((nint)starter + 8), (int)_pageId, _component.ExternalId);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Requires a wire that is both external and used, and passes the wire object itself rather
	/// than an id.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SeeDbWire_UpdateStars(
		Panel3DStarterClr* starter,
		long _pageId,
		SeeDbWire _wire,
		ref bool _close3DPanel)
	{
		_close3DPanel = false;
		if (*(int*)((nint)starter + 8) != 0 && _pageId != 0L && _wire != null && _wire.External && _wire.Used)
		{
			_close3DPanel = true;
			Panel3DStarterInterface.SeeDbWire_UpdateStars(*(int*)((nint)starter + 8), (int)_pageId, _wire);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only the first core of the cable is forwarded, through the wire overload. The method returns
	/// true once the cable passes its checks, even if that core lacks source or target ids. In that
	/// case nothing is sent and _close3DPanel stays false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SeeDbCable_UpdateStars(
		Panel3DStarterClr* starter,
		long _pageId,
		SeeDbCable _cable,
		ref bool _close3DPanel)
	{
		_close3DPanel = false;
		if (*(int*)((nint)starter + 8) != 0 && _pageId != 0L && _cable != null && _cable.External && _cable.Used && ((List<SeeDbWire>)_cable.CableCores).Count != 0)
		{
			SeeDbWire seeDbWire = ((SeeDictionaryList<string, SeeDbWire>)_cable.CableCores)[0];
			if (seeDbWire != null && seeDbWire.External && !string.IsNullOrEmpty(seeDbWire.SourceComponentExternalId) && !string.IsNullOrEmpty(seeDbWire.TargetComponentExternalId))
			{
				_close3DPanel = true;
				Panel3DStarterInterface.SeeDbWire_UpdateStars(*(int*)((nint)starter + 8), (int)_pageId, seeDbWire);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns an empty dictionary when the handle is zero or the byte at offset 4 is set.
	/// </summary>
	internal static unsafe Dictionary<string, int> GetPrintInfoes(Panel3DStarterClr* starter)
	{
		if (*(int*)((nint)starter + 8) == 0 || *(byte*)((nint)starter + 4) != 0)
		{
			return new Dictionary<string, int>();
		}
		return Panel3DStarterInterface.GetPrintInfoes(*(int*)((nint)starter + 8));
	}

	/// <summary>
	/// Copies the path into the string at offset 12 of the starter. There is no handle check, so
	/// this also runs while the handle is zero.
	/// </summary>
	internal static unsafe void Set3DFilePath(Panel3DStarterClr* starter, ATL.CStringData* A_str3DFilePath)
	{
		SetString((ATL.CStringData*)((nint)starter + 12), A_str3DFilePath);
	}

	/// <summary>
	/// Merges page properties into A_drawingInfoes. Each property with a non-blank value creates or
	/// updates an entry marked External and ReadOnly, and its id is recorded. Afterwards every
	/// External entry whose id was not recorded is removed; entries not marked External are kept.
	/// For example, existing external A and B with properties A="x" and B="  " leave A updated and
	/// B removed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GetDrawingInfoes(Panel3DStarterClr* starter, ref SeeDbDrawingInfoes A_drawingInfoes)
	{
		if (*(int*)((nint)starter + 8) != 0 && A_drawingInfoes != null)
		{
			List<SeePageProperty> value = new List<SeePageProperty>();
			Panel3DStarterInterface.GetPagePropertyList(*(int*)((nint)starter + 8), value);
			SortedSet<string> value2 = new SortedSet<string>();
			if (value.Count > 0)
			{
				foreach (SeePageProperty current in value)
				{
					// Blank values are skipped before their id is recorded, so a property whose
					// value became blank loses its external entry in the removal pass.
					if (string.IsNullOrWhiteSpace(current.Value))
					{
						continue;
					}
					value2.Add(current.Id);
					SeeDbDrawingInfo seeDbDrawingInfo = A_drawingInfoes.FindProperty(current.Id);
					if (seeDbDrawingInfo == null)
					{
						seeDbDrawingInfo = new SeeDbDrawingInfo(current.Id);
						((SeeDictionaryList<string, SeeDbDrawingInfo>)A_drawingInfoes).Add(seeDbDrawingInfo);
					}
					seeDbDrawingInfo.Description = current.Description;
					seeDbDrawingInfo.Value = current.Value;
					seeDbDrawingInfo.External = true;
					seeDbDrawingInfo.ReadOnly = true;
				}
			}
			// An index loop is used because entries are removed during the pass. After RemoveAt,
			// the decrement cancels the increment, so the element that shifted into position num
			// is examined next.
			int num = 0;
			if (0 < ((List<SeeDbDrawingInfo>)A_drawingInfoes).Count)
			{
				do
				{
					SeeDbDrawingInfo seeDbDrawingInfo2 = ((SeeDictionaryList<string, SeeDbDrawingInfo>)A_drawingInfoes)[num];
					if (seeDbDrawingInfo2.External && !value2.Contains(seeDbDrawingInfo2.Id))
					{
						((SeeDictionaryList<string, SeeDbDrawingInfo>)A_drawingInfoes).RemoveAt(num);
						num--;
					}
					num++;
				}
				while (num < ((List<SeeDbDrawingInfo>)A_drawingInfoes).Count);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resolves the stored GCHandle back to its managed target.
	/// </summary>
	internal static unsafe StarterInterfaceImplementation GetValue(
		msclr.StarterInterfaceAutoValue* autoValue)
	{
		return GetTarget((StarterInterfaceHandle*)autoValue);
	}

	/// <summary>
	/// Assignment goes through Reset, so a different old target is disposed before the handle
	/// points at _right.
	/// </summary>
	internal static unsafe msclr.StarterInterfaceAutoValue* CopyAssign(
		msclr.StarterInterfaceAutoValue* autoValue,
		StarterInterfaceImplementation _right)
	{
		Reset(autoValue, _right);
		return autoValue;
	}

	/// <summary>
	/// Allocates a new GCHandle for _ptr and stores its value as a 32-bit int in the wrapper's
	/// first field. The GCHandle methods below rely on this field holding that value.
	/// </summary>
	internal static unsafe msclr.StarterInterfaceAutoValue* Construct(
		msclr.StarterInterfaceAutoValue* autoValue,
		StarterInterfaceImplementation _ptr)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(_ptr);
		*(int*)autoValue = (int)value;
		return autoValue;
	}

	/// <summary>
	/// Same as the StarterInterfaceAutoValue overload, resolving to a Panel3DStarterMain.
	/// </summary>
	internal static unsafe Panel3DStarterMain GetValue(
		msclr.StarterMainAutoValue* autoValue)
	{
		return GetTarget((StarterMainHandle*)autoValue);
	}

	internal static unsafe msclr.StarterMainAutoValue* CopyAssign(
		msclr.StarterMainAutoValue* autoValue,
		Panel3DStarterMain _right)
	{
		Reset(autoValue, _right);
		return autoValue;
	}

	/// <summary>
	/// Same allocation scheme as the StarterInterfaceAutoValue Construct.
	/// </summary>
	internal static unsafe msclr.StarterMainAutoValue* Construct(
		msclr.StarterMainAutoValue* autoValue,
		Panel3DStarterMain _ptr)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(_ptr);
		*(int*)autoValue = (int)value;
		return autoValue;
	}

	/// <summary>
	/// The stored int is turned back into a GCHandle, so it must hold a value written by
	/// AllocateHandle or Construct that has not been freed.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe StarterInterfaceImplementation GetTarget(
		StarterInterfaceHandle* ptr)
	{
		IntPtr intPtr = new IntPtr(*(int*)ptr);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (StarterInterfaceImplementation)gCHandle.Target;
	}

	/// <summary>
	/// Frees the GCHandle and writes zero into the field; after this, GetTarget must not be called
	/// on the same pointer.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(
		StarterInterfaceHandle* ptr)
	{
		IntPtr intPtr = new IntPtr(*(int*)ptr);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)ptr = 0;
	}

	/// <summary>
	/// Same as Construct, but typed on the raw handle pointer.
	/// </summary>
	internal static unsafe StarterInterfaceHandle* AllocateHandle(
		StarterInterfaceHandle* ptr,
		StarterInterfaceImplementation t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(int*)ptr = (int)value;
		return ptr;
	}

	/// <summary>
	/// Reports whether the handle currently has a target. A handle retargeted to null gives false
	/// even though the handle itself stays allocated.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValue(
		msclr.StarterInterfaceAutoValue* autoValue)
	{
		int num;
		if (GetTarget((StarterInterfaceHandle*)autoValue) == null)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return (byte)num != 0;
	}

	internal static unsafe msclr.StarterInterfaceAutoValue* Assign(
		msclr.StarterInterfaceAutoValue* autoValue,
		StarterInterfaceImplementation _right)
	{
		Reset(autoValue, _right);
		return autoValue;
	}

	[SecuritySafeCritical]
	internal static unsafe Panel3DStarterMain GetTarget(
		StarterMainHandle* ptr)
	{
		IntPtr intPtr = new IntPtr(*(int*)ptr);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (Panel3DStarterMain)gCHandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void FreeHandle(
		StarterMainHandle* ptr)
	{
		IntPtr intPtr = new IntPtr(*(int*)ptr);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)ptr = 0;
	}

	internal static unsafe StarterMainHandle* AllocateHandle(
		StarterMainHandle* ptr,
		Panel3DStarterMain t)
	{
		IntPtr value = (IntPtr)GCHandle.Alloc(t);
		*(int*)ptr = (int)value;
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool HasValue(
		msclr.StarterMainAutoValue* autoValue)
	{
		int num;
		if ((object)GetTarget((StarterMainHandle*)autoValue) == null)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		return (byte)num != 0;
	}

	internal static unsafe msclr.StarterMainAutoValue* Assign(
		msclr.StarterMainAutoValue* autoValue,
		Panel3DStarterMain _right)
	{
		Reset(autoValue, _right);
		return autoValue;
	}

	/// <summary>
	/// Does nothing when the new target is the same object. Otherwise a current target that
	/// implements IDisposable is disposed, and then the existing GCHandle is retargeted. The handle
	/// value stored in native memory does not change.
	/// </summary>
	internal static unsafe void Reset(
		msclr.StarterInterfaceAutoValue* autoValue,
		StarterInterfaceImplementation _new_ptr)
	{
		if ((object)GetTarget((StarterInterfaceHandle*)autoValue) != (object)_new_ptr)
		{
			int num;
			if (GetTarget((StarterInterfaceHandle*)autoValue) == null)
			{
				num = 0;
			}
			else
			{
				num = 1;
			}
			if ((byte)num != 0)
			{
				IDisposable disposable = (object)GetTarget((StarterInterfaceHandle*)autoValue) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetTarget((StarterInterfaceHandle*)autoValue, _new_ptr);
		}
	}

	/// <summary>
	/// Same replace-and-dispose sequence as the StarterInterfaceImplementation overload.
	/// </summary>
	internal static unsafe void Reset(
		msclr.StarterMainAutoValue* autoValue,
		Panel3DStarterMain _new_ptr)
	{
		if ((object)GetTarget((StarterMainHandle*)autoValue) != (object)_new_ptr)
		{
			int num;
			if ((object)GetTarget((StarterMainHandle*)autoValue) == null)
			{
				num = 0;
			}
			else
			{
				num = 1;
			}
			if ((byte)num != 0)
			{
				IDisposable disposable = (object)GetTarget((StarterMainHandle*)autoValue) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetTarget((StarterMainHandle*)autoValue, _new_ptr);
		}
	}

	/// <summary>
	/// Changes the target of the existing handle in place instead of allocating a new one, which
	/// keeps the stored int valid for every holder of the pointer.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe StarterInterfaceHandle* SetTarget(
		StarterInterfaceHandle* ptr,
		StarterInterfaceImplementation t)
	{
		IntPtr intPtr = new IntPtr(*(int*)ptr);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return ptr;
	}

	/// <summary>
	/// Same in-place retargeting as the StarterInterfaceHandle overload.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe StarterMainHandle* SetTarget(
		StarterMainHandle* ptr,
		Panel3DStarterMain t)
	{
		IntPtr intPtr = new IntPtr(*(int*)ptr);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = t;
		return ptr;
	}
}
