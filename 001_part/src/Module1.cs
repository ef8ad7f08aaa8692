/*
 * Static helpers that work through raw pointers on native structures: HRESULT building,
 * overflow-checked arithmetic, ownership moves for BSTRs, VARIANTs, handles and registry keys,
 * heap calls, and archive serialization of arrays. Failures come back as negative HRESULTs, or are
 * turned into exceptions through the AfxThrow helpers, AtlThrow or _com_issue_error. Many
 * constructor, destructor and trace-category bodies only return the pointer they were given. No
 * state is shared between calls. Every method acts only on the structures passed in, and the
 * caller owns their memory.
 */
using System;

internal partial class Module1
{
	internal static unsafe void* @new(uint _Size, void* _Where)
	{
		return _Where;
	}

	internal static int HRESULT_FROM_WIN32(uint x)
	{
		uint __hr;

		// Values whose int form is zero or negative pass through unchanged, so success (0) and
		// existing HRESULTs stay as they are. Otherwise the low 16 bits are ORed with 0x80070000.
		// For example, x = 5 gives 0x80070005.
		__hr = ((int)x <= 0 ? x : (x & 0x0000FFFF) | 2147942400U);
		return (int)__hr;
	}

	internal static int AfxCrtErrorCheck(int error)
	{
		// Codes 0 and 80 are returned as given, and each other code calls a throw helper. The
		// return after a throw call is reached only if that helper returns.
		switch (error)
		{
			// no error, STRUNCATE
			case 0:
			case 80:
				return error;
			// ENOMEM
			case 12:
				AfxThrowMemoryException();
				AfxThrowInvalidArgException();
				return error;
			// EINVAL, ERANGE
			case 22:
			case 34:
				AfxThrowInvalidArgException();
				return error;
			default:
				AfxThrowInvalidArgException();
				return 0;
		}
	}

	internal static unsafe int AtlMultiplyUInt(uint* piResult, uint iLeft, uint iRight)
	{
		// The product is taken in 64 bits so it cannot wrap. For example, 65536 * 65536 =
		// 4294967296 is over the limit, so the method returns 0x80070216 (HRESULT_FROM_WIN32 of
		// 0x216 by the rule above) and leaves *piResult untouched.
		ulong iTemp = ((ulong)(iLeft) * (ulong)(iRight));
		if (iTemp > 4294967295/*0x00000000FFFFFFFF*/)
		{
			return unchecked((int)(0x80070216L));
		}
		*piResult = (uint)iTemp;
		return 0;
	}

	internal static unsafe int AtlMultiplySize(uint* piResult, uint iLeft, uint iRight)
	{
		// Same check as AtlMultiplyUInt: *piResult is written only on success, when 0 is returned.
		ulong iTemp = ((ulong)(iLeft) * (ulong)(iRight));
		if (iTemp > 4294967295/*0x00000000FFFFFFFF*/)
		{
			return unchecked((int)(0x80070216L));
		}
		*piResult = (uint)iTemp;
		return 0;
	}

	internal static unsafe void AtlRaiseException(uint dwExceptionCode, uint dwExceptionFlags)
	{
		RaiseException(dwExceptionCode, dwExceptionFlags, 0, null);
	}

	internal static void AtlThrow(int hr)
	{
		// An out-of-memory HRESULT goes to the memory exception first. Every other value, and this
		// one too if that helper returns, reaches AfxThrowOleException.
		if (hr == unchecked((int)0x8007000E))
		{
			AfxThrowMemoryException();
		}

		AfxThrowOleException(hr);
	}

	internal static unsafe void CheckedStrNCopy(void* _S1, uint _S1max, void* _S2, uint _N)
	{
		// The copy's error code goes through AfxCrtErrorCheck, so only 0 or 80 get past without a
		// throw call.
		int errCode = bkz(_S1, _S1max, _S2, _N);
		AfxCrtErrorCheck(errCode);
	}

	internal static unsafe void CriticalSectionConstruct(ATL.CComCriticalSection* h) { }

	internal static unsafe int CriticalSectionInit(ATL.CComCriticalSection* h)
	{
		int hr = 0;
		// A zero result from cwj means failure. The last Win32 error is then converted inline with
		// the same rule as HRESULT_FROM_WIN32. On success hr stays 0.
		if (cwj(&h->m_sec, 0u, 0u) == 0)
		{
			uint dw = GetLastError();
			uint temp_;

			if ((int)dw <= 0)
				temp_ = dw;
			else
				temp_ = (dw & 0x0000FFFF) | 2147942400U;

			hr = (int)temp_;
		}
		return hr;
	}

	internal static unsafe int CriticalSectionTerm(ATL.CComCriticalSection* h)
	{
		// Returns 0 unconditionally, so callers cannot see a failure here.
		DeleteCriticalSection(&h->m_sec);
		return 0;
	}

	internal static unsafe HINSTANCE__* GetModuleInstance(ATL.CAtlBaseModule* h)
	{
		return h->m_hInst;
	}

	internal static unsafe void* HeapAllocate(ATL.CWin32Heap* h, uint nBytes)
	{
		return HeapAlloc(h->m_hHeap, 0u, nBytes);
	}

	internal static unsafe void HeapRelease(ATL.CWin32Heap* h, void* p)
	{
		// A null pointer is skipped, so releasing null does nothing.
		if (p != null)
		{
			HeapFree(h->m_hHeap, 0u, p);
		}
	}

	internal static unsafe uint HeapGetSize(ATL.CWin32Heap* h, void* p)
	{
		return HeapSize(h->m_hHeap, 0u, p);
	}

	internal static unsafe ATL.CComBSTR* BstrAssign(ATL.CComBSTR* h, ATL.CComBSTR* src)
	{
		// The copy is made and srcSet is read before the old string is freed. When h and src are
		// the same object, the string is still valid while it is copied.
		char* temp = BstrCopy(src);
		bool srcSet = src->m_str != null;
		SysFreeString(h->m_str);
		h->m_str = temp;
		// A null copy of a non-null source means allocation failed. By then h->m_str already holds
		// null, so h is left empty rather than dangling.
		if (srcSet && temp == null)
		{
			AtlThrow(unchecked((int)0x8007000E));
		}
		return h;
	}

	internal static unsafe char* BstrCopy(ATL.CComBSTR* h)
	{
		if (h->m_str == null)
		{
			return null;
		}

		// Copies by byte length, so embedded null characters and odd byte counts survive.
		return SysAllocStringByteLen((sbyte*)h->m_str, SysStringByteLen(h->m_str));
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool BstrIsNull(ATL.CComBSTR* h)
	{
		return h->m_str == null;
	}

	internal static unsafe void BstrFree(ATL.CComBSTR* h)
	{
		SysFreeString(h->m_str);
	}

	internal static unsafe ATL.CComVariant* VariantAssign(ATL.CComVariant* h, ATL.CComVariant* varSrc)
	{
		// VariantCopy releases whatever the destination already holds before copying into it.
		if (h == varSrc)
		{
			return h;
		}
		// On failure the destination is marked VT_ERROR with the failing code before the throw, so
		// it holds a defined value.
		int hr = VariantCopy(&h->_VARIANT, &varSrc->_VARIANT);
		if (hr < 0)
		{
			h->_VARIANT.vt = VT_ERROR;
			h->_VARIANT.scode = hr;
			AtlThrow(hr);
		}

		return h;
	}

	internal static unsafe int VariantInternalCopy(ATL.CComVariant* h, tagVARIANT* pSrc)
	{
		// Unlike VariantCopyOrThrow, this returns the HRESULT and leaves handling to the caller.
		return VariantCopy(&h->_VARIANT, pSrc);
	}

	internal static unsafe void VariantCopyOrThrow(ATL.CComVariant* h, tagVARIANT* pSrc)
	{
		int hr = VariantCopy(&h->_VARIANT, pSrc);
		if (hr < 0)
		{
			h->_VARIANT.vt = VT_ERROR;
			h->_VARIANT.scode = hr;
			AtlThrow(hr);
		}
	}

	internal static unsafe ATL.CNilStringData* NilStringDataConstruct(ATL.CNilStringData* h)
	{
		h->pStringMgr = null;
		h->nRefs = 2;
		h->nDataLength = 0;
		h->nAllocLength = 0;
		h->achNil[0] = '\0';
		h->achNil[1] = '\0';
		return h;
	}

	internal static unsafe void NilStringDataSetManager(ATL.CNilStringData* h, ATL.IAtlStringMgr* pMgr)
	{
		h->pStringMgr = pMgr;
	}

	internal static unsafe ATL.CFileTimeSpan* FileTimeSpanAssign(ATL.CFileTimeSpan* h, ATL.CFileTimeSpan* span)
	{
		// Only the span value is copied. The return of h allows chained assignment.
		h->m_timeSpan = span->m_timeSpan;
		return h;
	}

	internal static unsafe CRect* RectConstruct(CRect* h)
	{
		h->left = 0;
		h->top = 0;
		h->right = 0;
		h->bottom = 0;
		return h;
	}

	internal static unsafe int StringArrayGetSize(CStringArray* h)
	{
		return h->m_nSize;
	}

	internal static unsafe ATL.bm* StringArrayElementAt(CStringArray* h, int nIndex)
	{
		// Valid indices run from 0 to m_nSize - 1. Null is returned only if the throw helper
		// returns.
		if (nIndex < 0 || nIndex >= h->m_nSize)
		{
			AfxThrowInvalidArgException();
			return null;
		}

		return &h->m_pData[nIndex];
	}

	internal static unsafe int StringArrayAdd(CStringArray* h, ATL.bm* newElement)
	{
		// The old size is passed to cxo as the position, and that same value is returned to the
		// caller as the new element's index.
		int pos = h->m_nSize;
		cxo(h, pos, newElement);
		return pos;
	}

	internal static int _AfxInitManaged()
	{
		return 0;
	}

	internal static unsafe CObject* ObjectConstruct(CObject* h)
	{
		return h;
	}

	internal static unsafe void ObjectDestruct(CObject* h) { }

	internal static unsafe void ObjectSerialize(CObject* h, CArchive* ar) { }

	internal static unsafe void ObjectDelete(void* p)
	{
		delete(p);
	}

	internal static unsafe void ObjectAssertValid(CObject* h) { }

	internal static unsafe void ObjectDump(CObject* h, CDumpContext* dc) { }

	internal static unsafe int ArchiveIsStoring(CArchive* h)
	{
		// Returns 1 when the load bit is clear, meaning the archive is storing, and 0 when it is
		// loading.
		return (h->m_nMode & CArchive.load) == 0 ? 1 : 0;
	}

	internal static unsafe CArchive* ArchiveAssign(CArchive* h, CArchive* arSrc)
	{
		cxc(&h->m_strFileName);
		return h;
	}

	internal static unsafe void ArchiveEnsureRead(CArchive* h, void* lpBuf, uint nCount)
	{
		// cxp reports how many bytes it read. Any shortfall becomes an end-of-file archive
		// exception.
		if (cxp(h, lpBuf, nCount) != nCount)
		{
			AfxThrowArchiveException(CArchiveException.endOfFile, null);
		}
	}

	internal static unsafe CDumpContext* DumpContextAssign(CDumpContext* h, CDumpContext* dcSrc)
	{
		return h;
	}

	internal static unsafe ATL.CHandle* HandleAssign(ATL.CHandle* _Left, ATL.CHandle* _Right)
	{
		// The source handle is taken and cleared before the old destination handle is closed. If
		// both pointers name one object, the check then sees null, nothing is closed, and the
		// handle is put back.
		void* tem = _Right->m_h;
		_Right->m_h = null;
		if (_Left->m_h != null)
		{
			HandleCloseNative(_Left->m_h);
		}
		_Left->m_h = tem;
		return _Left;
	}

	[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
	private static extern unsafe int HandleCloseNative(void* hObject);

	internal static unsafe void HandleAttach(ATL.CHandle* _Left, void* _Right)
	{
		// Any handle already held is overwritten without being closed.
		_Left->m_h = _Right;
	}

	internal static unsafe void* HandleDetach(ATL.CHandle* _Val)
	{
		// Clears the stored handle, so closing the returned handle becomes the caller's job.
		void* h = _Val->m_h;
		_Val->m_h = null;
		return h;
	}

	internal static unsafe ATL.CAtlReleaseManagedClassFactories* ReleaseManagedClassFactoriesConstruct(ATL.CAtlReleaseManagedClassFactories* h)
	{
		return h;
	}

	internal static unsafe void RegisterReleaseManagedClassFactories()
	{
		_atexit_m(&boo);
	}

	internal static unsafe ATL.CRegKey* RegKeyAssign(ATL.CRegKey* h, ATL.CRegKey* key)
	{
		// Moves all three fields the way HandleAssign moves its handle. The source is cleared
		// before the old destination key is closed, so self-assignment keeps the key open.
		HKEY__* m_hKey = key->m_hKey;
		ATL.CAtlTransactionManager* m_pTM = key->m_pTM;
		uint m_samWOW64 = key->m_samWOW64;

		key->m_hKey = null;
		key->m_samWOW64 = 0;
		key->m_pTM = null;
		if (h->m_hKey != null)
		{
			RegKeyCloseNative(h->m_hKey);
		}
		h->m_hKey = m_hKey;
		h->m_samWOW64 = m_samWOW64;
		h->m_pTM = m_pTM;
		return h;
	}

	[System.Runtime.InteropServices.DllImport("advapi32.dll", EntryPoint = "RegCloseKey")]
	private static extern unsafe int RegKeyCloseNative(void* hKey);

	internal static unsafe HKEY__* RegKeyDetach(ATL.CRegKey* h)
	{
		// Clears the WOW64 flags and transaction manager as well as the key, and returns the key
		// without closing it.
		HKEY__* hKey = h->m_hKey;
		h->m_hKey = null;
		h->m_samWOW64 = 0;
		h->m_pTM = null;
		return hKey;
	}

	internal static unsafe void RegKeyAttach(ATL.CRegKey* h, HKEY__* hKey)
	{
		// Overwrites any current key without closing it and resets the other two fields.
		h->m_hKey = hKey;
		h->m_samWOW64 = 0;
		h->m_pTM = null;
	}

	internal static unsafe int WinModuleInit(ATL._ATL_WIN_MODULE70* pWinModule)
	{
		// Null or a cbSize other than 44 gets 0x80070057. Otherwise the result is
		// CriticalSectionInit's HRESULT.
		if (pWinModule == null) return unchecked((int)0x80070057);
		if (pWinModule->cbSize != 44) return unchecked((int)0x80070057);
		pWinModule->m_pCreateWndList = null;
		return CriticalSectionInit(&pWinModule->m_csWindowCreate);
	}

	internal static unsafe ATL.IAtlStringMgr* StringMgrGetInterface(ATL.CAtlStringMgr* h)
	{
		// A plain pointer cast, with no offset applied.
		return (ATL.IAtlStringMgr*)h;
	}

	internal static void StaticInitNoOp()
	{
		return;
	}

	internal static unsafe void StringMgrDestruct(ATL.CAtlStringMgr* h) { }

	internal static unsafe ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* StringMgrStaticInitializerConstruct(ATL.ATLImplementationDetails.CAtlStringMgrStaticInitializer* h)
	{
		bov();
		return h;
	}

	internal static unsafe void StringMgrStaticInit()
	{
		bov();
	}

	internal static unsafe void* PlexData(CPlex* h)
	{
		// Returns the address of the data member, which is where a block's payload starts.
		return &h->data;
	}

	internal static unsafe ATL.COleDateTime* OleDateTimeConstruct(ATL.COleDateTime* h)
	{
		h->m_dt = 0;
		h->m_status = ATL.COleDateTime.DateTimeStatus.valid;
		return h;
	}

	internal static void CheckComError(int hr)
	{
		// Only negative HRESULTs raise, so success codes above zero pass quietly.
		if (hr < 0)
		{
			_com_issue_error(hr);
		}
	}

	internal static unsafe _variant_t* VariantTCopyConstruct(_variant_t* h, _variant_t* varSrc)
	{
		// VariantCopy clears its destination first, so the destination must first be set up as a
		// valid empty variant.
		VariantInit(&h->_VARIANT);
		int hr = VariantCopy(&h->_VARIANT, &varSrc->_VARIANT);
		if (hr < 0)
		{
			_com_issue_error(hr);
		}

		return h;
	}

	internal static unsafe int XmlHasNext(CBCGPXmlBase* h)
	{
		int nReturnValue = 0;

		// Returns 1 when a next node exists and 0 at the end.
		if (h->m_pNext == null)
		{
			nReturnValue = 0;
		}
		else
		{
			nReturnValue = 1;
		}

		return nReturnValue;
	}

	internal static unsafe int XmlIsText(CBCGPXmlBase* h)
	{
		return h->m_bIsText;
	}

	internal static unsafe void StringDispIdDestruct(ATL.CComTypeInfoHolder.stringdispid* h)
	{
		SysFreeString(h->bstrName);
	}

	internal static unsafe CBCGPDigit.XSegment* XSegmentAssign(CBCGPDigit.XSegment* h, CBCGPDigit.XSegment* segment)
	{
		cxu(&h->m_segmentSize, &segment->m_segmentSize);
		cxu(&h->m_leftShadowSize, &segment->m_leftShadowSize);
		return h;
	}

	internal static unsafe void ArrowCopy(CBCGPDiagramConnector.Arrow* h, CBCGPDiagramConnector.Arrow* src)
	{
		h->m_type = src->m_type;
		h->m_fSize = src->m_fSize;
		h->m_fLength = src->m_fLength;
		cwu(&h->m_brFill, &src->m_brFill);
		cwu(&h->m_brBorder, &src->m_brBorder);
		// The connector point is not copied from src; cwo is called on it with three zeros.
		cwo(&h->m_ptConnector, 0.0, 0.0, 0.0);
	}

	internal static unsafe CDotNetUtils* DotNetUtilsConstruct(CDotNetUtils* h)
	{
		return h;
	}

	internal static unsafe void DotNetUtilsDestruct(CDotNetUtils* h) { }

	internal static int StringToInt(string a_strText)
	{
		int nReturn = 0;

		// Null and empty strings give 0. Anything else, including whitespace, goes to
		// Convert.ToInt32, which throws on text that is not a number or is out of the int range.
		if (!string.IsNullOrEmpty(a_strText))
		{
			nReturn = System.Convert.ToInt32(a_strText);
		}

		return nReturn;
	}

	internal static string IntToString(int a_nValue)
	{
		// Plain decimal digits with a leading minus when negative, for example -42 gives "-42".
		return string.Format("{0:d}", a_nValue);
	}

	internal static unsafe ushort* WordArrayElementAt(ATL.fe* h, int nIndex)
	{
		if (nIndex < 0 || nIndex >= h->m_nSize)
		{
			// An out-of-range index raises structured exception 0xC000008C, flagged
			// noncontinuable, instead of an MFC exception.
			AtlRaiseException(0xC000008Cu, 1/*EXCEPTION_NONCONTINUABLE*/);
			return null;
		}

		return &h->m_pData[nIndex];
	}

	internal static unsafe void WordArrayRemoveAll(ATL.fe* h)
	{
		if (h->m_pData != null)
		{
			// The pointer is nulled after freeing and both counters are reset, so a second call,
			// or the destructor after RemoveAll, does nothing harmful.
			free(h->m_pData);
			h->m_pData = null;
		}

		h->m_nSize = 0;
		h->m_nMaxSize = 0;
	}

	internal static unsafe int WordArrayGetSize(ATL.fe* h)
	{
		return h->m_nSize;
	}

	internal static unsafe ATL.fe* WordArrayConstruct(ATL.fe* h)
	{
		h->m_pData = null;
		h->m_nSize = 0;
		h->m_nMaxSize = 0;
		return h;
	}

	internal static unsafe ATL.IAtlStringMgr* GetStringManager()
	{
		return AfxGetStringManager();
	}

	internal static unsafe int AtlAddUInt(uint* ptResult, uint tLeft, uint tRight)
	{
		// The test compares the room left with tRight and never forms the sum, so it cannot wrap.
		// For example, 4294967290 + 10: room 5 < 10, so the error is returned.
		if (uint.MaxValue - tLeft < tRight)
		{
			return unchecked((int)(0x80070216L));
		}

		*ptResult = tLeft + tRight;

		return 0;
	}

	internal static unsafe ATL.fs* ConstructTraceCategory(ATL.fs* h, char* pszCategoryName)
	{
		// Every ConstructTraceCategory overload ignores the name and returns h unchanged.
		return h;
	}

	internal static unsafe ATL.fu* ConstructTraceCategory(ATL.fu* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.fw* ConstructTraceCategory(ATL.fw* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.fy* ConstructTraceCategory(ATL.fy* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.ga* ConstructTraceCategory(ATL.ga* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gc* ConstructTraceCategory(ATL.gc* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.ge* ConstructTraceCategory(ATL.ge* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gg* ConstructTraceCategory(ATL.gg* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gi* ConstructTraceCategory(ATL.gi* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gk* ConstructTraceCategory(ATL.gk* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gm* ConstructTraceCategory(ATL.gm* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.go* ConstructTraceCategory(ATL.go* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gq* ConstructTraceCategory(ATL.gq* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gs* ConstructTraceCategory(ATL.gs* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gu* ConstructTraceCategory(ATL.gu* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gw* ConstructTraceCategory(ATL.gw* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.gy* ConstructTraceCategory(ATL.gy* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.ha* ConstructTraceCategory(ATL.ha* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.hc* ConstructTraceCategory(ATL.hc* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.he* ConstructTraceCategory(ATL.he* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.hg* ConstructTraceCategory(ATL.hg* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.hi* ConstructTraceCategory(ATL.hi* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe ATL.hk* ConstructTraceCategory(ATL.hk* h, char* pszCategoryName)
	{
		return h;
	}

	internal static unsafe int AtlAddSize(uint* ptResult, uint tLeft, uint tRight)
	{
		if (uint.MaxValue - tLeft < tRight)
		{
			return unchecked((int)(0x80070216L));
		}

		*ptResult = tLeft + tRight;

		return 0;
	}

	internal static unsafe int AtlAddInt(int* ptResult, int tLeft, int tRight)
	{
		// For example, tLeft = int.MaxValue - 1 and tRight = 2: room 1 < 2, so the error is
		// returned and *ptResult is not written.
		if (int.MaxValue - tLeft < tRight)
		{
			return unchecked((int)(0x80070216L));
		}

		*ptResult = tLeft + tRight;

		return 0;
	}

	internal static unsafe void WordArrayDestruct(ATL.fe* h)
	{
		WordArrayRemoveAll(h);
	}

	internal static int AlignUp(int n, uint nAlign)
	{
		// Rounds n up to a multiple of nAlign; the mask works only when nAlign is a power of two.
		// For example, n = 13 and nAlign = 8 give 20 & ~7 = 16, and n = 16 stays 16.
		return (((int)nAlign + n) - 1) & ~((int)nAlign - 1);
	}

	internal static unsafe void AddTailList(ic* h, ic* pNewList)
	{
		// A null list gets an invalid-argument throw call.
		if (pNewList == null)
		{
			AfxThrowInvalidArgException();
		}

		// add a list of pairs (same as AddTail)
		__POSITION* pos = (__POSITION*)pNewList->m_pNodeHead;
		while (pos != null)
		{
			ic.CNode* pNode = (ic.CNode*)pos;
			// The next position is saved before bss runs on the node's data.
			pos = (__POSITION*)pNode->pNext;
			bss(h, &pNode->data);
		}
	}

	internal static unsafe void RemoveAllNodes(ic* h)
	{
		ic.CNode* p = h->m_pNodeHead;
		while (p != null)
		{
			p = (ic.CNode*)p->pNext;
		}

		// After the walk, head, tail, free list and block pointers are all set to null, leaving
		// the list empty. Then cxw is called on the traits before they are nulled.
		h->m_pNodeHead = null;
		h->m_pNodeTail = null;
		h->m_pNodeFree = null;
		h->m_pBlocks = null;
		cxw(h->m_traits);
		h->m_traits = null;
	}

	internal static unsafe void SerializeArray(iy* h, CArchive* A_0)
	{
		// When storing, the count is written first. When loading, the count is read and the array
		// resized before any elements move. The element call then uses m_nCount, which now matches
		// the stored size.
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			buv(h, (int)nElements, -1);
		}

		bvg(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void SerializeArray(ng* h, CArchive* A_0)
	{
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			buw(h, (int)nElements, -1);
		}

		bvi(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void SerializeArray(nh* h, CArchive* A_0)
	{
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			bux(h, (int)nElements, -1);
		}

		bvj(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void SerializeArray(ni* h, CArchive* A_0)
	{
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			buy(h, (int)nElements, -1);
		}

		bvk(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void SerializeArray(nj* h, CArchive* A_0)
	{
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			buz(h, (int)nElements, -1);
		}

		bvl(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void SerializeArray(db* h, CArchive* A_0)
	{
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			btq(h, (int)nElements, -1);
		}

		bvn(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void SerializeArray(oe* h, CArchive* A_0)
	{
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			bvc(h, (int)nElements, -1);
		}

		bvh(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void CopyArray(ou* h, ou* src)
	{
		// Copying an array onto itself is skipped. Otherwise the array is resized to the source
		// count, then elements are copied.
		if (h != src)
		{
			bvd(h, src->m_nCount, -1);
			bvo(h->m_pData, src->m_pData, src->m_nCount);
		}
	}

	internal static unsafe void SerializeArray(ou* h, CArchive* A_0)
	{
		if ((A_0->m_nMode & CArchive.load) == 0)
		{
			cxs(A_0, (uint)h->m_nCount);
		}
		else
		{
			uint nElements = cxr(A_0);
			bvd(h, (int)nElements, -1);
		}

		bvp(A_0, h->m_pData, h->m_nCount);
	}

	internal static unsafe void RestoredTabInfoDestruct(CBCGPRestoredTabInfo* h)
	{
		cxb(&h->m_strText);
	}

	internal static unsafe void* DeletingDestructor(CBCGPGaugeScaleColors* h, uint A_0)
	{
		// The destructor body always runs. The memory is freed, with the object's size, only when
		// bit 0 of A_0 is set.
		cxg(h);
		if ((A_0 & 1) != 0)
		{
			delete(h, 2632u);
		}
		return h;
	}

	internal static unsafe void* DeletingDestructor(CBCGPGaugeColors* h, uint A_0)
	{
		cxh(h);
		if ((A_0 & 1) != 0)
		{
			delete(h, 752u);
		}
		return h;
	}

	internal static unsafe void* DeletingDestructor(CBCGPGaugeRangeColors* h, uint A_0)
	{
		cxi(h);
		if ((A_0 & 1) != 0)
		{
			delete(h, 1880u);
		}
		return h;
	}

	internal static unsafe void* DeletingDestructor(CBCGPGaugeLevelBarColors* h, uint A_0)
	{
		cxj(h);
		if ((A_0 & 1) != 0)
		{
			delete(h, 1128u);
		}
		return h;
	}

	internal static unsafe __POSITION* GetHeadPosition(ic* h)
	{
		return (__POSITION*)h->m_pNodeHead;
	}

	internal static unsafe uint* GetNext(ic* h, __POSITION** rPosition)
	{
		// The position must not be null. The caller's position moves to the next node, or null at
		// the end, and the current node's data is returned.
		ic.CNode* pNode = (ic.CNode*)(*rPosition);
		(*rPosition) = (__POSITION*)pNode->pNext;

		return &pNode->data;
	}

	internal static unsafe void RemoveAllNodes(nt* h)
	{
		nt.CNode* p = h->m_pNodeHead;

		while (p != null)
		{
			p = p->pNext;
		}

		h->m_pNodeHead = null;
		h->m_pNodeTail = null;
		h->m_pNodeFree = null;
		h->m_pBlocks = null;
		cxw(h->m_traits);
		h->m_traits = null;
	}

	internal static unsafe void SerializeElements(CArchive* ar, uint* pElements, int nCount)
	{
		// A null buffer is accepted only when nCount is 0.
		if ((nCount != 0) && (pElements == null))
		{
			AfxThrowInvalidArgException();
		}

		if ((ar->m_nMode & CArchive.load) == 0)
		{
			/* storing */
			uint n = (uint)nCount;
			while (n > 0)
			{
				// Chunks are capped at 536870911 elements, so the byte count stays within uint:
				// 536870911 * 4 = 2147483644. For example, 600000000 elements go out as 536870911,
				// then 63129089.
				uint nSureCopyAs32 = ((n >= 536870911u) ? 536870911u : n);
				cxq(ar, pElements, nSureCopyAs32 * sizeof(uint));
				n = n - nSureCopyAs32;
				pElements = &pElements[nSureCopyAs32];
			}
		}
		else
		{
			/* loading */
			uint n = (uint)nCount;
			while (n > 0)
			{
				uint nSureUsableAs32 = ((n >= 536870911u) ? 536870911u : n);
				uint nBytes = nSureUsableAs32 * sizeof(uint);
				// Each chunk must be read in full. A short read raises end-of-file and stops the
				// loop.
				if (cxp(ar, pElements, nBytes) != nBytes)
				{
					AfxThrowArchiveException(CArchiveException.endOfFile, null);
					return;
				}

				n = n - nSureUsableAs32;
				pElements = &pElements[nSureUsableAs32];
			}
		}
	}
}
