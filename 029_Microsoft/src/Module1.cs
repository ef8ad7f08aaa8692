/*
 * Static helpers that work on native object layouts through raw pointers and fixed byte offsets,
 * covering HRESULT conversion, overflow-checked arithmetic, string and variant copies, ownership
 * transfer of handles and registry keys, heap calls, array and list access, and archive
 * serialization. Most take the object as `this_value` and read or write fields by offset, so each
 * helper only fits the layout it was written for. Failures go one of two ways: some helpers return
 * an HRESULT such as the overflow code from `HRESULT_FROM_WIN32(534)`, others throw through the
 * Afx helpers, `bxi` or `_com_issue_error`. The serializers all branch on bit 0 of the archive's
 * int at offset 24, the same bit `caa` reports on.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using ATL;

internal partial class Module1
{
    /// <summary>
    /// Placement form: no memory is allocated; the caller's address comes back unchanged.
    /// </summary>
    internal static unsafe void* @new(uint _Size, void* _Where)
    {
        return _Where;
    }

    /// <summary>
    /// Values that are zero or negative as an int pass through unchanged, so an existing HRESULT is
    /// not wrapped again. A positive Win32 code keeps its low 16 bits under 0x80070000; for example
    /// 534 (0x216) becomes 0x80070216, a negative int.
    /// </summary>
    internal static int HRESULT_FROM_WIN32(uint x)
    {
        uint result;

        if ((int)x <= 0)
        {
            result = x;
        }
        else
        {
            result = ((x) & 0xFFFF) | (0x80070000);
        }

        return (int)result;
    }

    /// <summary>
    /// Maps a C runtime error number to a result: 0 and STRUNCATE come back as they are, ENOMEM
    /// becomes a memory exception, and every other value becomes an invalid-argument exception.
    /// </summary>
    internal static int AfxCrtErrorCheck(int error)
    {
        switch (error)
        {
            case 0:
            case 80: // STRUNCATE
                return error;

            case 12: // ENOMEM
                AfxThrowMemoryException();
                break;

            case 22: // EINVAL
            case 34: // ERANGE
                AfxThrowInvalidArgException();
                break;

            default:
                AfxThrowInvalidArgException();
                break;
        }

        // Reached only if the throw helper returns; it gives the method a value on every path.
        return 0;
    }

    /// <summary>
    /// Multiplies in 64 bits so overflow can be seen; for example 0x10000 * 0x10000 = 0x100000000
    /// exceeds 32 bits and returns the overflow HRESULT with `*piResult` left untouched. 0 means
    /// success.
    /// </summary>
    internal static unsafe int bxf(uint* piResult, uint iLeft, uint iRight)
    {
        ulong qw;

        qw = (ulong)(iLeft) * iRight;
        if (qw > 0xFFFFFFFFUL)
        {
            return HRESULT_FROM_WIN32(534); // ERROR_ARITHMETIC_OVERFLOW
        }

        *piResult = (uint)(qw);
        return 0;
    }

    /// <summary>
    /// Same overflow-checked 32-bit multiply as `bxf`.
    /// </summary>
    internal static unsafe int bxg(uint* piResult, uint iLeft, uint iRight)
    {
        ulong qw;

        qw = (ulong)(iLeft) * iRight;
        if (qw > 0xFFFFFFFFUL)
        {
            return HRESULT_FROM_WIN32(534); // ERROR_ARITHMETIC_OVERFLOW
        }

        *piResult = (uint)(qw);
        return 0;
    }

    /// <summary>
    /// Raises a structured exception with no argument array.
    /// </summary>
    internal static unsafe void bxh(uint dwExceptionCode, uint dwExceptionFlags)
    {
        RaiseException(dwExceptionCode, dwExceptionFlags, 0, null);
    }

    /// <summary>
    /// E_OUTOFMEMORY gets the memory exception; other codes go to the OLE exception helper.
    /// </summary>
    internal static void bxi(int hr)
    {
        if (-2147024882 == hr) // E_OUTOFMEMORY
        {
            AfxThrowMemoryException();
        }
        {
            AfxThrowOleException(hr);
        }
    }

    /// <summary>
    /// Maps `bxe`'s return code with the same 0/STRUNCATE/ENOMEM handling as `AfxCrtErrorCheck`,
    /// but with no result returned.
    /// </summary>
    internal static unsafe void bxj(void* _S1, uint _S1max, void* _S2, uint _N)
    {
        switch (bxe(_S1, _S1max, _S2, _N))
        {
            case 0:
            case 80: // STRUNCATE
                break;

            case 12: // ENOMEM
                AfxThrowMemoryException();
                break;

            default:
                AfxThrowInvalidArgException();
                break;
        }
    }

    internal static unsafe void bxl(CComCriticalSection* this_value)
    {
    }

    /// <summary>
    /// A zero return from `doh` counts as failure, and the thread's last Win32 error becomes the
    /// HRESULT; otherwise the result stays 0.
    /// </summary>
    internal static unsafe int bxm(CComCriticalSection* this_value)
    {
        uint dwErr;
        int hr;

        hr = 0;
        if (0 == doh((_RTL_CRITICAL_SECTION*)(this_value), 0, 0))
        {
            dwErr = GetLastError();
            hr = HRESULT_FROM_WIN32(dwErr);
        }

        return hr;
    }

    internal static unsafe int bxn(CComCriticalSection* this_value)
    {
        DeleteCriticalSection((_RTL_CRITICAL_SECTION*)(this_value));
        return 0;
    }

    /// <summary>
    /// Returns the instance handle stored at offset 4.
    /// </summary>
    internal static unsafe HINSTANCE__* bxo(CAtlBaseModule* this_value)
    {
        return *(HINSTANCE__**)((byte*)this_value + 4);
    }

    /// <summary>
    /// The heap handle lives at offset 4; allocation uses flags 0.
    /// </summary>
    internal static unsafe void* bxr(CWin32Heap* this_value, uint nBytes)
    {
        return HeapAlloc(*(void**)((byte*)this_value + 4), 0, nBytes);
    }

    /// <summary>
    /// A null pointer is skipped, so only real blocks reach HeapFree.
    /// </summary>
    internal static unsafe void bxs(CWin32Heap* this_value, void* p)
    {
        if ((p) != null)
        {
            HeapFree(*(void**)((byte*)this_value + 4), 0, p);
        }
    }

    internal static unsafe uint bxu(CWin32Heap* this_value, void* p)
    {
        return HeapSize(*(void**)((byte*)this_value + 4), 0, p);
    }

    /// <summary>
    /// Assignment: the source is copied before the old string is freed, so assigning an object to
    /// itself still copies first. A null copy is out of memory only when the source was non-null; a
    /// null source gives a null result with no error.
    /// </summary>
    [SpecialName]
    internal static unsafe CComBSTR* bxz(CComBSTR* this_value, CComBSTR* src)
    {
        char* bstrTmpSrc;

        bstrTmpSrc = bya(src);
        bool srcSet = *(char**)src != null;
        SysFreeString(*(char**)this_value);
        *(char**)this_value = bstrTmpSrc;
        if (srcSet && bstrTmpSrc == null)
        {
            bxi(-2147024882); // E_OUTOFMEMORY
        }

        return this_value;
    }

    /// <summary>
    /// Copies by byte length, so the new string has the same length and keeps any embedded nulls. A
    /// null source returns null without allocating.
    /// </summary>
    internal static unsafe char* bya(CComBSTR* this_value)
    {
        char* str;

        str = *(char**)this_value;
        if (str == null)
        {
            return null;
        }

        return SysAllocStringByteLen((sbyte*)str, SysStringByteLen(str));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool byb(CComBSTR* this_value)
    {
        return *(char**)this_value == null;
    }

    /// <summary>
    /// Frees the string; the stored pointer is not cleared.
    /// </summary>
    internal static unsafe void byc(CComBSTR* this_value)
    {
        SysFreeString(*(char**)this_value);
    }

    [SpecialName]
    internal static unsafe CComVariant* bzj(CComVariant* this_value, CComVariant* varSrc)
    {
        int hr;

        // VariantCopy releases whatever the destination already holds before copying into it.
        if (this_value == varSrc)
        {
            return this_value;
        }
        hr = VariantCopy((tagVARIANT*)this_value, (tagVARIANT*)varSrc);
        // On failure the destination is set to VT_ERROR with the HRESULT in the data field at
        // offset 8, and the error is then thrown through `bxi`.
        if (hr < 0)
        {
            *(short*)this_value = 10; // VT_ERROR
            *(int*)((byte*)this_value + 8) = hr;
            bxi(hr);
        }

        return this_value;
    }

    /// <summary>
    /// Same copy, but the HRESULT is returned and nothing is thrown.
    /// </summary>
    internal static unsafe int bzk(CComVariant* this_value, tagVARIANT* pSrc)
    {
        return VariantCopy((tagVARIANT*)this_value, pSrc);
    }

    internal static unsafe void bzl(CComVariant* this_value, tagVARIANT* pSrc)
    {
        int hr;

        // Like bzj, this copies over whatever the variant already holds, so the destination must
        // already be a valid variant.
        hr = VariantCopy((tagVARIANT*)this_value, pSrc);
        // Failure handling matches `bzj`: the variant holds VT_ERROR and the code before the
        // throw.
        if (hr < 0)
        {
            *(short*)this_value = 10; // VT_ERROR
            *(int*)((byte*)this_value + 8) = hr;
            bxi(hr);
        }
    }

    /// <summary>
    /// Fills in the layout field by field: null pointer at 0, zero ints at 4 and 8, 2 at 12, zero
    /// shorts at 16 and 18.
    /// </summary>
    internal static unsafe CNilStringData* bzn(CNilStringData* this_value)
    {
        *(void**)this_value = null;
        *(int*)((byte*)this_value + 4) = 0;
        *(int*)((byte*)this_value + 8) = 0;
        *(int*)((byte*)this_value + 12) = 2;
        *(short*)((byte*)this_value + 16) = 0;
        *(short*)((byte*)this_value + 18) = 0;
        return this_value;
    }

    /// <summary>
    /// Replaces only the pointer at offset 0 that `bzn` set to null.
    /// </summary>
    internal static unsafe void bzo(CNilStringData* this_value, IAtlStringMgr* pMgr)
    {
        *(IAtlStringMgr**)this_value = pMgr;
    }

    /// <summary>
    /// Copies the single 64-bit value.
    /// </summary>
    [SpecialName]
    internal static unsafe CFileTimeSpan* bzp(CFileTimeSpan* this_value, CFileTimeSpan* span)
    {
        *(long*)this_value = *(long*)span;
        return this_value;
    }

    /// <summary>
    /// Zeroes all four int fields.
    /// </summary>
    internal static unsafe CRect* bzq(CRect* this_value)
    {
        *(int*)this_value = 0;
        *(int*)((byte*)this_value + 4) = 0;
        *(int*)((byte*)this_value + 8) = 0;
        *(int*)((byte*)this_value + 12) = 0;
        return this_value;
    }

    /// <summary>
    /// The element count is the int at offset 8.
    /// </summary>
    internal static unsafe int bzr(CStringArray* this_value)
    {
        return *(int*)((byte*)this_value + 8);
    }

    /// <summary>
    /// Valid indexes run from 0 to count - 1. Elements are 4 bytes wide from the pointer at offset
    /// 4, so index 3 is base + 12. Any other index throws.
    /// </summary>
    internal static unsafe bp* bzs(CStringArray* this_value, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)this_value + 8))
        {
            return (bp*)(*(byte**)((byte*)this_value + 4) + nIndex * 4);
        }

        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// The current count is the index of the new element: with 5 elements, `dpm` is given index 5
    /// and 5 is returned.
    /// </summary>
    internal static unsafe int bzt(CStringArray* this_value, bp* newElement)
    {
        int nIndex;

        nIndex = *(int*)((byte*)this_value + 8);
        dpm(this_value, nIndex, newElement);
        return nIndex;
    }

    internal static int _AfxInitManaged()
    {
        return 0;
    }

    internal static unsafe CObject* bzu(CObject* this_value)
    {
        return this_value;
    }

    internal static unsafe void bzv(CObject* this_value)
    {
    }

    internal static unsafe void bzw(CObject* this_value, CArchive* ar)
    {
    }

    /// <summary>
    /// Hands the pointer to `delete`.
    /// </summary>
    internal static unsafe void bzx(void* p)
    {
        delete((void*)(p));
    }

    internal static unsafe void bzy(CObject* this_value)
    {
    }

    internal static unsafe void bzz(CObject* this_value, CDumpContext* dc)
    {
    }

    /// <summary>
    /// Returns 1 when bit 0 of the mode at offset 24 is clear and 0 when it is set.
    /// </summary>
    internal static unsafe int caa(CArchive* this_value)
    {
        return ~*(int*)((byte*)this_value + 24) & 1;
    }

    [SpecialName]
    internal static unsafe CArchive* cab(CArchive* this_value, CArchive* arSrc)
    {
        // Calls `dpa` on the field at offset 20 and returns the destination.
        dpa((bp*)((byte*)this_value + 20));
        return this_value;
    }

    /// <summary>
    /// Anything short of exactly `nCount` bytes from `dpn` throws an archive exception with code 3.
    /// </summary>
    internal static unsafe void cac(CArchive* this_value, void* lpBuf, uint nCount)
    {
        if (dpn(this_value, lpBuf, nCount) != nCount)
        {
            AfxThrowArchiveException(3, null);
        }
    }

    [SpecialName]
    internal static unsafe CDumpContext* cad(CDumpContext* this_value, CDumpContext* dcSrc)
    {
        return (CDumpContext*)(this_value);
    }

    /// <summary>
    /// Transfer: the source is read and cleared before the destination's own handle is closed. If
    /// `this_value == h`, clearing the source makes the destination null, nothing is closed, and
    /// the stored handle comes back, so self-transfer keeps the handle open.
    /// </summary>
    [SpecialName]
    internal static unsafe CHandle* cae(CHandle* this_value, CHandle* h)
    {
        void* hOld;

        hOld = *(void**)h;
        *(void**)h = null;
        if (*(void**)this_value != null)
        {
            CloseHandle(*(void**)this_value);
        }
        *(void**)this_value = hOld;
        return this_value;
    }

    /// <summary>
    /// Stores the handle without closing any handle already held.
    /// </summary>
    internal static unsafe void caf(CHandle* this_value, void* h)
    {
        *(void**)this_value = h;
    }

    /// <summary>
    /// Hands the handle to the caller and clears the field, so this object will no longer close it.
    /// </summary>
    internal static unsafe void* cag(CHandle* this_value)
    {
        var temp455 = *(void**)this_value;
        *(void**)this_value = null;
        return temp455;
    }

    internal static unsafe CAtlReleaseManagedClassFactories* caq(CAtlReleaseManagedClassFactories* this_value)
    {
        return this_value;
    }

    /// <summary>
    /// Registers `cat` with `_atexit_m`.
    /// </summary>
    internal static unsafe void cas()
    {
        _atexit_m((delegate*<void>)(&cat));
    }

    /// <summary>
    /// Moves all three fields (key at 0, int at 4, pointer at 8) and clears the source before
    /// closing the destination's old key. As in `cae`, this order keeps the key open on
    /// self-assignment.
    /// </summary>
    [SpecialName]
    internal static unsafe CRegKey* cau(CRegKey* this_value, CRegKey* key)
    {
        HKEY__* hOld;
        uint _m_dwRef;
        CAtlTransactionManager* _m_pTM;

        _m_dwRef = *(uint*)((byte*)key + 4);
        _m_pTM = *(CAtlTransactionManager**)((byte*)key + 8);
        hOld = *(HKEY__**)key;
        *(HKEY__**)key = null;
        *(uint*)((byte*)key + 4) = 0;
        *(CAtlTransactionManager**)((byte*)key + 8) = null;
        if (*(HKEY__**)this_value != null)
        {
            RegCloseKey(*(HKEY__**)this_value);
        }
        *(HKEY__**)this_value = hOld;
        *(uint*)((byte*)this_value + 4) = _m_dwRef;
        *(CAtlTransactionManager**)((byte*)this_value + 8) = _m_pTM;
        return this_value;
    }

    /// <summary>
    /// Clears all three fields and gives the old key to the caller without closing it.
    /// </summary>
    internal static unsafe HKEY__* cav(CRegKey* this_value)
    {
        HKEY__* hOld;

        hOld = *(HKEY__**)this_value;
        *(HKEY__**)this_value = null;
        *(uint*)((byte*)this_value + 4) = 0;
        *(CAtlTransactionManager**)((byte*)this_value + 8) = null;
        return hOld;
    }

    /// <summary>
    /// Attach: the key is stored, the fields at 4 and 8 are reset, and any key already held is not
    /// closed.
    /// </summary>
    internal static unsafe void caw(CRegKey* this_value, HKEY__* hKey)
    {
        *(HKEY__**)this_value = hKey;
        *(uint*)((byte*)this_value + 4) = 0;
        *(CAtlTransactionManager**)((byte*)this_value + 8) = null;
    }

    /// <summary>
    /// Returns E_INVALIDARG for a null pointer or when the first int is not 44. Otherwise it zeroes
    /// the int at 28 and returns `bxm`'s result for the critical section at offset 4.
    /// </summary>
    internal static unsafe int cay(_ATL_WIN_MODULE70* pWinModule)
    {
        int hr;

        if (pWinModule == null)
        {
            return -2147024809; // E_INVALIDARG
        }

        if (*(int*)pWinModule != 44)
        {
            return -2147024809; // E_INVALIDARG
        }

        *(int*)((byte*)pWinModule + 28) = 0;
        hr = bxm((CComCriticalSection*)((byte*)pWinModule + 4));
        return hr;
    }

    /// <summary>
    /// Returns the same address under the interface type.
    /// </summary>
    internal static unsafe IAtlStringMgr* cbf(CAtlStringMgr* this_value)
    {
        return (IAtlStringMgr*)this_value;
    }

    internal static void cbg()
    {
    }

    internal static unsafe void cbj(CAtlStringMgr* this_value)
    {
    }

    /// <summary>
    /// Both this constructor and `cbl` only call `cba`.
    /// </summary>
    internal static unsafe ATLImplementationDetails.CAtlStringMgrStaticInitializer* cbk(ATLImplementationDetails.CAtlStringMgrStaticInitializer* this_value)
    {
        cba();
        return this_value;
    }

    internal static unsafe void cbl()
    {
        cba();
    }

    /// <summary>
    /// Data starts 8 bytes past the start of the block.
    /// </summary>
    internal static unsafe void* cbm(CPlex* this_value)
    {
        return (byte*)this_value + 8;
    }

    /// <summary>
    /// Zeroes the double and the int at offset 8.
    /// </summary>
    internal static unsafe COleDateTime* cbn(COleDateTime* this_value)
    {
        *(double*)this_value = 0;
        *(int*)((byte*)this_value + 8) = 0;
        return this_value;
    }

    /// <summary>
    /// Only negative HRESULTs throw; 0 and positive success codes return normally.
    /// </summary>
    internal static void cbq(int hr)
    {
        if (hr < 0) // FAILED
        {
            _com_issue_error(hr);
        }
    }

    /// <summary>
    /// Copy construction: the target is raw memory, so VariantInit gives VariantCopy a valid empty
    /// variant to release. A failed copy is thrown through `_com_issue_error`.
    /// </summary>
    [SpecialName]
    internal static unsafe _variant_t* cbu(_variant_t* this_value, _variant_t* varSrc)
    {
        int hr;

        VariantInit((tagVARIANT*)this_value);
        hr = VariantCopy((tagVARIANT*)this_value, (tagVARIANT*)varSrc);
        if (hr < 0) // FAILED
        {
            _com_issue_error(hr);
        }

        return this_value;
    }

    /// <summary>
    /// Returns 1 when the pointer at offset 4 is set, else 0.
    /// </summary>
    internal static unsafe int cca(CBCGPXmlBase* this_value)
    {
        int iRes;

        iRes = 0;
        if (*(void**)((byte*)this_value + 4) != null)
        {
            iRes = 1;
        }

        return iRes;
    }

    internal static unsafe int ccb(CBCGPXmlBase* this_value)
    {
        return *(int*)((byte*)this_value + 24);
    }

    internal static unsafe void cci(CComTypeInfoHolder.stringdispid* this_value)
    {
        SysFreeString(*(char**)this_value);
    }

    /// <summary>
    /// Copies two parts with `dps`: one at offset 0 and one at offset 56.
    /// </summary>
    internal static unsafe CBCGPDigit.XSegment* ccq(CBCGPDigit.XSegment* this_value, CBCGPDigit.XSegment* segment)
    {
        dps((abp*)this_value, (abp*)segment);
        dps((abp*)((byte*)this_value + 56), (abp*)((byte*)segment + 56));
        return this_value;
    }

    /// <summary>
    /// Copies the int and the two doubles directly and the brushes at 24 and 400 through `dos`. The
    /// point at 776 is not taken from `src`; `dom` resets it with zeros.
    /// </summary>
    internal static unsafe void ccu(CBCGPDiagramConnector.Arrow* this_value, CBCGPDiagramConnector.Arrow* src)
    {
        *(int*)this_value = *(int*)src;
        *(double*)((byte*)this_value + 8) = *(double*)((byte*)src + 8);
        *(double*)((byte*)this_value + 16) = *(double*)((byte*)src + 16);
        dos((CBCGPBrush*)((byte*)this_value + 24), (CBCGPBrush*)((byte*)src + 24));
        dos((CBCGPBrush*)((byte*)this_value + 400), (CBCGPBrush*)((byte*)src + 400));
        dom((CBCGPPoint*)((byte*)this_value + 776), 0, 0, 0);
    }

    internal static unsafe CDotNetUtils* ccv(CDotNetUtils* this_value)
    {
        return this_value;
    }

    internal static unsafe void ccw(CDotNetUtils* this_value)
    {
    }

    /// <summary>
    /// Null or empty text gives 0. Other text goes to Convert.ToInt32, which throws FormatException
    /// for non-numeric text and OverflowException outside the int range.
    /// </summary>
    internal static int ccz(string a_strText)
    {
        if (string.IsNullOrEmpty(a_strText))
        {
            return 0;
        }

        return Convert.ToInt32(a_strText);
    }

    /// <summary>
    /// Plain decimal formatting: -42 gives "-42".
    /// </summary>
    internal static string cda(int a_nValue)
    {
        return string.Format("{0:d}", a_nValue);
    }

    /// <summary>
    /// Elements are 2-byte values from the pointer at offset 0, with the count at offset 4; index 3
    /// is base + 6 bytes. An out-of-range index raises a noncontinuable bounds-exceeded structured
    /// exception.
    /// </summary>
    internal static unsafe ushort* cdg(fi* this_value, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)this_value + 4))
        {
            return *(ushort**)this_value + nIndex;
        }

        bxh(0xC000008C, 1); // EXCEPTION_ARRAY_BOUNDS_EXCEEDED, EXCEPTION_NONCONTINUABLE
        return null;
    }

    /// <summary>
    /// The pointer is nulled after `free`, so a second call skips `free` and only re-zeroes the
    /// ints at 4 and 8.
    /// </summary>
    internal static unsafe void cdh(fi* this_value)
    {
        void* pData;

        pData = *(void**)this_value;
        if (pData != null)
        {
            free(pData);
            *(void**)this_value = null;
        }

        *(int*)((byte*)this_value + 4) = 0;
        *(int*)((byte*)this_value + 8) = 0;
    }

    internal static unsafe int cdi(fi* this_value)
    {
        return *(int*)((byte*)this_value + 4);
    }

    /// <summary>
    /// Sets up the empty state that `cdh` leaves behind.
    /// </summary>
    internal static unsafe fi* cdj(fi* this_value)
    {
        *(void**)this_value = null;
        *(int*)((byte*)this_value + 4) = 0;
        *(int*)((byte*)this_value + 8) = 0;
        return this_value;
    }

    internal static unsafe IAtlStringMgr* cdq()
    {
        return AfxGetStringManager();
    }

    /// <summary>
    /// Checks `tLeft &gt; MaxValue - tRight` before adding, so the sum is never allowed to wrap:
    /// 0xFFFFFFF0 + 0x20 fails because 0xFFFFFFF0 &gt; 0xFFFFFFDF.
    /// </summary>
    internal static unsafe int cdt(uint* ptResult, uint tLeft, uint tRight)
    {
        if (tLeft > ((uint)(((uint)(uint.MaxValue)) - tRight)))
        {
            return HRESULT_FROM_WIN32(534); // ERROR_ARITHMETIC_OVERFLOW
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// This constructor and the ones that follow ignore the category name and return the object
    /// unchanged.
    /// </summary>
    internal static unsafe fw* cdu(fw* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe fy* cdv(fy* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe ga* cdw(ga* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gc* cdx(gc* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe ge* cdy(ge* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gg* cdz(gg* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gi* cea(gi* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gk* ceb(gk* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gm* cec(gm* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe go* ced(go* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gq* cee(gq* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gs* cef(gs* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gu* ceg(gu* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gw* ceh(gw* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe gy* cei(gy* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe ha* cej(ha* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe hc* cek(hc* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe he* cel(he* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe hg* cem(hg* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe hi* cen(hi* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe hk* ceo(hk* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe hm* cep(hm* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    internal static unsafe ho* ceq(ho* this_value, char* pszCategoryName)
    {
        return this_value;
    }

    /// <summary>
    /// Same overflow-checked unsigned add as `cdt`.
    /// </summary>
    internal static unsafe int cer(uint* ptResult, uint tLeft, uint tRight)
    {
        if (tLeft > ((uint)(((uint)(uint.MaxValue)) - tRight)))
        {
            return HRESULT_FROM_WIN32(534); // ERROR_ARITHMETIC_OVERFLOW
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    /// <summary>
    /// For a non-negative `tLeft`, this fails when the sum would exceed int.MaxValue: 2147483600 +
    /// 100 fails because 2147483647 - 2147483600 = 47 &lt; 100.
    /// </summary>
    internal static unsafe int ces(int* ptResult, int tLeft, int tRight)
    {
        if (int.MaxValue - tLeft < tRight)
        {
            return HRESULT_FROM_WIN32(534); // ERROR_ARITHMETIC_OVERFLOW
        }

        *ptResult = tLeft + tRight;
        return 0;
    }

    internal static unsafe void cet(fi* this_value)
    {
        cdh(this_value);
    }

    /// <summary>
    /// Rounds `n` up to a multiple of `nAlign` when `nAlign` is a power of two: n = 13, nAlign = 8
    /// gives (13 + 7) &amp; ~7 = 16. A value already aligned, like 16, stays 16.
    /// </summary>
    internal static int ceu(int n, uint nAlign)
    {
        return (((int)((uint)n + nAlign - 1)) & ~((int)nAlign - 1));
    }

    /// <summary>
    /// A null list throws. Each node's link at offset 0 is read before the node is handled, and the
    /// data at node offset 8 is passed on to `cex`.
    /// </summary>
    internal static unsafe void cex(ii* this_value, ii* pNewList)
    {
        __POSITION* pos;

        if (pNewList == null)
        {
            AfxThrowInvalidArgException();
        }

        pos = *(__POSITION**)((byte*)pNewList + 4);
        if (pos != null)
        {
            do
            {
                var temp456 = (ii.CNode*)(pos);
                pos = *(__POSITION**)pos;
                cex(this_value, (uint*)((byte*)temp456 + 8));
            }
            while (pos != null) ;
        }
    }

    /// <summary>
    /// After walking the chain, this resets the head, tail, count and the pointer at 16, then
    /// releases the block chain at offset 20 through `dpu` and nulls it.
    /// </summary>
    internal static unsafe void cey(ii* this_value)
    {
        ii.CNode* pNode;
        ii.CNode* pNext;

        pNode = *(ii.CNode**)((byte*)this_value + 4);
        if (pNode != null)
        {
            do
            {
                pNext = *(ii.CNode**)pNode;
                pNode = pNext;
            }
            while (pNode != null) ;
        }

        *(void**)((byte*)this_value + 4) = null;
        *(void**)((byte*)this_value + 8) = null;
        *(int*)((byte*)this_value + 12) = 0;
        *(void**)((byte*)this_value + 16) = null;
        dpu(*(CPlex**)((byte*)this_value + 20));
        *(void**)((byte*)this_value + 20) = null;
    }

    /// <summary>
    /// With bit 0 of the archive mode clear, the current count at offset 8 goes to `dpq`. With the
    /// bit set, `dpp` supplies a count and `cha` resizes the array to it. Either way, the element
    /// buffer at offset 4 and the count then go to `chl`, so the size is set before the elements
    /// are processed.
    /// </summary>
    internal static unsafe void cfe(jd* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            cha(this_value, (int)m_nParam, -1);
        }

        chl(A_0, *(uint**)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    /// <summary>
    /// Same count-then-elements pattern as `cfe`, with `chb` for resizing and `chn` for the
    /// elements.
    /// </summary>
    internal static unsafe void cfh(nl* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            chb(this_value, (int)m_nParam, -1);
        }

        chn(A_0, *(void***)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    /// <summary>
    /// Same pattern, resizing with `chc` and handing elements to `cho`.
    /// </summary>
    internal static unsafe void cfk(nm* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            chc(this_value, (int)m_nParam, -1);
        }

        cho(A_0, *(uint**)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    /// <summary>
    /// Same pattern, resizing with `chd` and handing the 64-bit elements to `chp`.
    /// </summary>
    internal static unsafe void cfn(nn* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            chd(this_value, (int)m_nParam, -1);
        }

        chp(A_0, *(ulong**)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    /// <summary>
    /// Same pattern, resizing with `che` and handing elements to `chq`.
    /// </summary>
    internal static unsafe void cfq(no* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            che(this_value, (int)m_nParam, -1);
        }

        chq(A_0, *(uint**)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    /// <summary>
    /// Same pattern, resizing with `cfv` and handing the 2-byte elements to `chs`.
    /// </summary>
    internal static unsafe void cfx(dg* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            cfv(this_value, (int)m_nParam, -1);
        }

        chs(A_0, *(ushort**)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    /// <summary>
    /// Same pattern, resizing with `chh` and handing elements to `chm`.
    /// </summary>
    internal static unsafe void cga(oj* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            chh(this_value, (int)m_nParam, -1);
        }

        chm(A_0, *(int**)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    /// <summary>
    /// The self check keeps the array from being resized before it would copy from itself. The
    /// destination is resized to the source count, and then that many points are copied.
    /// </summary>
    internal static unsafe void cgc(oz* this_value, oz* src)
    {
        if (this_value != src)
        {
            chi(this_value, *(int*)((byte*)src + 8), -1);
            cht(*(tagPOINT**)((byte*)this_value + 4), *(tagPOINT**)((byte*)src + 4), *(int*)((byte*)src + 8));
        }
    }

    /// <summary>
    /// Same count-then-elements pattern, resizing with `chi` and handing the points to `chu`.
    /// </summary>
    internal static unsafe void cge(oz* this_value, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            dpq(A_0, (uint)(*(int*)((byte*)this_value + 8)));
        }
        else
        {
            uint m_nParam = dpp(A_0);
            chi(this_value, (int)m_nParam, -1);
        }

        chu(A_0, *(tagPOINT**)((byte*)this_value + 4), *(int*)((byte*)this_value + 8));
    }

    internal static unsafe void cgh(CBCGPRestoredTabInfo* this_value)
    {
        doz((bp*)this_value);
    }

    /// <summary>
    /// With bit 0 of `A_0` set, the memory is released with size 2632 after `dpe`; otherwise only
    /// `dpe` runs. The pointer is returned either way.
    /// </summary>
    internal static unsafe void* cgl(CBCGPGaugeScaleColors* this_value, uint A_0)
    {
        dpe(this_value);
        if ((A_0 & 1) != 0)
        {
            delete((void*)(this_value), 2632);
        }

        return (void*)(this_value);
    }

    /// <summary>
    /// Same pattern: `dpf`, then delete of 752 bytes when bit 0 is set.
    /// </summary>
    internal static unsafe void* cgn(CBCGPGaugeColors* this_value, uint A_0)
    {
        dpf(this_value);
        if ((A_0 & 1) != 0)
        {
            delete((void*)(this_value), 752);
        }

        return (void*)(this_value);
    }

    /// <summary>
    /// Same pattern: `dpg`, then delete of 1880 bytes when bit 0 is set.
    /// </summary>
    internal static unsafe void* cgp(CBCGPGaugeRangeColors* this_value, uint A_0)
    {
        dpg(this_value);
        if ((A_0 & 1) != 0)
        {
            delete((void*)(this_value), 1880);
        }

        return (void*)(this_value);
    }

    /// <summary>
    /// Same pattern: `dph`, then delete of 1128 bytes when bit 0 is set.
    /// </summary>
    internal static unsafe void* cgr(CBCGPGaugeLevelBarColors* this_value, uint A_0)
    {
        dph(this_value);
        if ((A_0 & 1) != 0)
        {
            delete((void*)(this_value), 1128);
        }

        return (void*)(this_value);
    }

    /// <summary>
    /// The first position is the head node pointer at offset 4, null when the list is empty.
    /// </summary>
    internal static unsafe __POSITION* cgy(ii* this_value)
    {
        return *(__POSITION**)((byte*)this_value + 4);
    }

    /// <summary>
    /// Moves `*rPosition` on to the node's link and returns that node's data at offset 8. The
    /// position must not be null.
    /// </summary>
    internal static unsafe uint* cgz(ii* this_value, __POSITION** rPosition)
    {
        ii.CNode* pOldNode;

        pOldNode = (ii.CNode*)(*rPosition);
        *rPosition = *(__POSITION**)pOldNode;
        return (uint*)((byte*)pOldNode + 8);
    }

    /// <summary>
    /// Same reset sequence as `cey`, for this list layout.
    /// </summary>
    internal static unsafe void chg(ny* this_value)
    {
        ny.CNode* pNode;
        ny.CNode* pNext;

        pNode = *(ny.CNode**)((byte*)this_value + 4);
        if (pNode != null)
        {
            do
            {
                pNext = *(ny.CNode**)pNode;
                pNode = pNext;
            }
            while (pNode != null) ;
        }

        *(void**)((byte*)this_value + 4) = null;
        *(void**)((byte*)this_value + 8) = null;
        *(int*)((byte*)this_value + 12) = 0;
        *(void**)((byte*)this_value + 16) = null;
        dpu(*(CPlex**)((byte*)this_value + 20));
        *(void**)((byte*)this_value + 20) = null;
    }

    /// <summary>
    /// A null buffer is allowed only when `nCount` is 0.
    /// </summary>
    internal static unsafe void chj(CArchive* ar, uint* pElements, int nCount)
    {
        uint ui32NumElements;
        uint ui32WriteElements;
        uint ui32ReadElements;
        uint ui32NumBytes;

        if ((nCount != 0) && (pElements == null))
        {
            AfxThrowInvalidArgException();
        }

        ui32NumElements = (uint)nCount;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            if (ui32NumElements > 0)
            {
                do
                {
                    // Chunks stay at or below 536870911 elements so that count * 4 (at most
                    // 2147483644) fits in 32 bits; for example, 600000000 elements go as 536870911
                    // and then 63129089.
                    if (ui32NumElements >= 536870911) // _UI32_MAX >> 3
                    {
                        ui32WriteElements = 536870911;
                    }
                    else
                    {
                        ui32WriteElements = ui32NumElements;
                    }

                    dpo(ar, pElements, ui32WriteElements * sizeof(uint));
                    ui32NumElements = ui32NumElements - ui32WriteElements;
                    pElements = pElements + ui32WriteElements;
                }
                while (ui32NumElements > 0);
            }
        }
        else
        {
            if (ui32NumElements > 0)
            {
                do
                {
                    if (ui32NumElements >= 536870911) // _UI32_MAX >> 3
                    {
                        ui32ReadElements = 536870911;
                    }
                    else
                    {
                        ui32ReadElements = ui32NumElements;
                    }

                    ui32NumBytes = ui32ReadElements * sizeof(uint);
                    // On a short read, the archive exception is thrown and the loop stops.
                    if (dpn(ar, pElements, ui32NumBytes) != ui32NumBytes)
                    {
                        AfxThrowArchiveException(3, null);
                        break;
                    }

                    ui32NumElements = ui32NumElements - ui32ReadElements;
                    pElements = pElements + ui32ReadElements;
                }
                while (ui32NumElements > 0);
            }
        }
    }
}
