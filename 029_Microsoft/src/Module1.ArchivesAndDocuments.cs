/*
 * Moves typed arrays through an MFC CArchive, and supplies small accessors, copy helpers, GDI+ and
 * COM wrappers and document-template hooks for a CAD workspace. The archive helpers share one
 * pattern: they test bit 0 of ar->m_nMode (clear means storing in MFC), then hand the array to dpo
 * when storing or to dpn when loading in chunks whose byte count never exceeds int.MaxValue. The
 * CArray Serialize methods transfer the element count before they call those helpers, and on load
 * they resize the array first so the element transfer fills storage of the right size. Several
 * members are fixed-result template hooks or empty document handlers that accept their arguments
 * and return a constant or nothing.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

partial class Module1
{
    /// <summary>
    /// Transfers nCount 16-byte elements in chunks of at most 134217727 elements, so each chunk is
    /// 134217727 * 16 = 2147483632 bytes at most, just under int.MaxValue. Example: nCount 3 gives
    /// one chunk of 48 bytes.
    /// </summary>
    internal unsafe static void chl(CArchive* ar, [Out] CRect* pElements, int nCount)
    {
        // A null buffer is rejected only when there is something to transfer; nCount 0 with null
        // passes through and does nothing.
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        // Bit 0 clear is the storing direction: every chunk goes to dpo and its result is not
        // checked.
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    // Takes whichever is smaller, the remaining count or the cap, so the last
                    // chunk carries the remainder.
                    uint num2 = ((num < 134217727U) ? num : 134217727U);
                    uint num3 = num2 * 16U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    // Advances the element pointer by the chunk's byte count, so the next chunk
                    // starts right after the one just handled.
                    pElements = (CRect*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            // Loading direction: each chunk is filled by dpn, which must report exactly the
            // requested byte count.
            uint num4 = (uint)nCount;
            CRect* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 134217727U) ? num4 : 134217727U);
                uint num6 = num5 * 16U;
                // A short result from dpn, such as a truncated archive, raises an archive
                // exception with cause 3 instead of leaving part of the buffer unfilled without
                // notice.
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CRect*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Same chunked transfer for 32-byte elements; the cap 67108863 keeps each chunk at 2147483616
    /// bytes or less.
    /// </summary>
    internal unsafe static void chm(CArchive* ar, [Out] CBCGPRect* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 67108863U) ? num : 67108863U);
                    uint num3 = num2 * 32U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPRect*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPRect* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 67108863U) ? num4 : 67108863U);
                uint num6 = num5 * 32U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPRect*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Same chunked transfer for 2632-byte elements; the cap 815913 gives at most 815913 * 2632
    /// bytes per chunk, which stays below int.MaxValue.
    /// </summary>
    internal unsafe static void chn(CArchive* ar, [Out] CBCGPGaugeScaleColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 815913U) ? num : 815913U);
                    uint num3 = num2 * 2632U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPGaugeScaleColors*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPGaugeScaleColors* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 815913U) ? num4 : 815913U);
                uint num6 = num5 * 2632U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPGaugeScaleColors*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Same chunked transfer for 752-byte elements; the cap 2855696 keeps each chunk under
    /// int.MaxValue.
    /// </summary>
    internal unsafe static void cho(CArchive* ar, [Out] CBCGPGaugeColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 2855696U) ? num : 2855696U);
                    uint num3 = num2 * 752U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPGaugeColors*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPGaugeColors* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 2855696U) ? num4 : 2855696U);
                uint num6 = num5 * 752U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPGaugeColors*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Same chunked transfer for 1880-byte elements; the cap 1142278 gives at most 2147482640 bytes
    /// per chunk.
    /// </summary>
    internal unsafe static void chp(CArchive* ar, [Out] CBCGPGaugeRangeColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 1142278U) ? num : 1142278U);
                    uint num3 = num2 * 1880U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPGaugeRangeColors*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPGaugeRangeColors* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 1142278U) ? num4 : 1142278U);
                uint num6 = num5 * 1880U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPGaugeRangeColors*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Same chunked transfer for 1128-byte elements; the cap 1903797 keeps each chunk under
    /// int.MaxValue.
    /// </summary>
    internal unsafe static void chq(CArchive* ar, [Out] CBCGPGaugeLevelBarColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 1903797U) ? num : 1903797U);
                    uint num3 = num2 * 1128U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPGaugeLevelBarColors*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPGaugeLevelBarColors* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 1903797U) ? num4 : 1903797U);
                uint num6 = num5 * 1128U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPGaugeLevelBarColors*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Transfers an array of 4-byte pointer slots as raw bytes. Only the pointer values themselves
    /// pass through the archive, not the objects they point to.
    /// </summary>
    internal unsafe static void chr(CArchive* ar, [Out] CBCGPChartSide3D** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 536870911U) ? num : 536870911U);
                    uint num3 = num2 * 4U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPChartSide3D**)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPChartSide3D** ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 536870911U) ? num4 : 536870911U);
                uint num6 = num5 * 4U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPChartSide3D**)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Same chunked transfer for 16-byte elements, with the same cap of 134217727 as the CRect
    /// version.
    /// </summary>
    internal unsafe static void chs(CArchive* ar, [Out] CBCGPChartValue* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 134217727U) ? num : 134217727U);
                    uint num3 = num2 * 16U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPChartValue*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPChartValue* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 134217727U) ? num4 : 134217727U);
                uint num6 = num5 * 16U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPChartValue*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Copies nCount 112-byte segments from pSrc to pDest, one segment at a time, each as two
    /// 56-byte halves passed to dps.
    /// </summary>
    internal unsafe static void cht(CBCGPDigit.XSegment* pDest, CBCGPDigit.XSegment* pSrc, int nCount)
    {
        // A zero count returns before the null checks, so null pointers are accepted when nothing
        // is copied.
        if (nCount == 0)
        {
            return;
        }
        if (pDest == null || pSrc == null)
        {
            AfxThrowInvalidArgException();
        }
        // Stores the byte distance from source to destination once, so only pSrc has to advance.
        // Example: pSrc at 0x2000 and pDest at 0x1000 give num = -0x1000, and each destination
        // segment is found at pSrc + num.
        int num = (int)((byte*)pDest - (byte*)pSrc);
        do
        {
            nCount--;
            Module1.dps((abp*)((byte*)pSrc + num), (abp*)pSrc);
            // The second half starts 56 bytes into each segment on both sides.
            Module1.dps((abp*)((byte*)pSrc + num + 56), (abp*)((byte*)pSrc + 56));
            pSrc++;
        }
        while (nCount != 0);
    }

    /// <summary>
    /// Registers cjj to run at process exit through _atexit_m.
    /// </summary>
    internal unsafe static void cji()
    {
        Module1._atexit_m(&Module1.cjj);
    }

    internal unsafe static void cjk()
    {
        Module1.cba();
    }

    /// <summary>
    /// Reads the current application object from the module state that AfxGetModuleState returns,
    /// so the result depends on which module state is active.
    /// </summary>
    internal unsafe static CWinApp* AfxGetApp()
    {
        return Module1.AfxGetModuleState()->m_pCurrentWinApp;
    }

    /// <summary>std::exception_ptr::~exception_ptr</summary>
    internal unsafe static void cjp(std.exception_ptr* _This)
    {
        // Releases the exception reference held by this exception_ptr.
        Module1.__ExceptionPtrDestroy(_This);
    }

    /// <summary>std::exception_ptr::operator=</summary>
    [SpecialName]
    internal unsafe static std.exception_ptr* cjq(std.exception_ptr* _This, std.exception_ptr* _Rhs)
    {
        // Copies the exception reference from _Rhs into _This and returns _This, so assignments
        // can be chained.
        Module1.__ExceptionPtrCopy(_This, _Rhs);
        return _This;
    }

    /// <summary>
    /// Assigns by copying two 32-bit fields from arr and returns _This.
    /// </summary>
    [SpecialName]
    internal unsafe static GXNDX* cjt(GXNDX* _This, GXNDX* arr)
    {
        ((int*)_This)[0] = ((int*)arr)[0];
        ((int*)_This)[1] = ((int*)arr)[1];
        return _This;
    }

    /// <summary>
    /// Same two-int copy as the GXNDX assignment, here for the selection data.
    /// </summary>
    [SpecialName]
    internal unsafe static CGXBCurrencyEdit.tagSelData* cjz(CGXBCurrencyEdit.tagSelData* _This, CGXBCurrencyEdit.tagSelData* arr)
    {
        ((int*)_This)[0] = ((int*)arr)[0];
        ((int*)_This)[1] = ((int*)arr)[1];
        return _This;
    }

    /// <summary>
    /// Returns 1 for any template argument.
    /// </summary>
    internal unsafe static int ckb(C5011_5MultiDocTemplate* pTemplate)
    {
        return 1;
    }

    /// <summary>Gdiplus::SizeF::operator=</summary>
    [SpecialName]
    internal unsafe static Gdiplus.SizeF* ckh(Gdiplus.SizeF* _This, Gdiplus.SizeF* size)
    {
        _This->Width = size->Width;
        _This->Height = size->Height;
        return _This;
    }

    /// <summary>Gdiplus::Size::operator=</summary>
    [SpecialName]
    internal unsafe static Gdiplus.Size* cki(Gdiplus.Size* _This, Gdiplus.Size* size)
    {
        _This->Width = size->Width;
        _This->Height = size->Height;
        return _This;
    }

    /// <summary>Gdiplus::PointF::operator=</summary>
    [SpecialName]
    internal unsafe static Gdiplus.PointF* ckj(Gdiplus.PointF* _This, Gdiplus.PointF* point)
    {
        _This->X = point->X;
        _This->Y = point->Y;
        return _This;
    }

    /// <summary>Gdiplus::Point::operator=</summary>
    [SpecialName]
    internal unsafe static Gdiplus.Point* ckk(Gdiplus.Point* _This, Gdiplus.Point* point)
    {
        _This->X = point->X;
        _This->Y = point->Y;
        return _This;
    }

    /// <summary>Gdiplus::StringFormat::StringFormat</summary>
    [SpecialName]
    internal unsafe static Gdiplus.StringFormat* ckl(Gdiplus.StringFormat* _This, Gdiplus.StringFormat* source)
    {
        // Cleared first so that nativeFormat holds a defined value before the clone call writes
        // its output.
        _This->nativeFormat = null;
        // The clone status is kept in lastError instead of being thrown, so callers have to check
        // lastError to learn whether the copy succeeded.
        _This->lastError = Module1.GdipCloneStringFormat(source->nativeFormat, &_This->nativeFormat);
        return _This;
    }

    /// <summary>Gdiplus::GraphicsPath::GraphicsPath</summary>
    internal unsafe static void ckn(Gdiplus.GraphicsPath* _This, Gdiplus.GpPath* nativePath)
    {
        // Only stores the native handle; lastResult is not written here.
        _This->nativePath = nativePath;
    }

    /// <summary>Gdiplus::GraphicsPath::SetStatus</summary>
    internal unsafe static Gdiplus.Status cko(Gdiplus.GraphicsPath* _This, Gdiplus.Status status)
    {
        // Only failures are recorded. An Ok status leaves any earlier lastResult in place, so one
        // error stays visible until it is cleared elsewhere.
        if (status != Gdiplus.Status.Ok)
        {
            _This->lastResult = status;
            return status;
        }
        return Gdiplus.Status.Ok;
    }

    /// <summary>CIdText::Copy</summary>
    internal unsafe static CIdText* ckr(CIdText* _This, CIdText* NewIdText)
    {
        _This->nIdNo = NewIdText->nIdNo;
        // The id number is copied directly and the language text goes through doy, because the
        // string member is not copied as plain bytes here.
        Module1.doy(&_This->szLangTxt, &NewIdText->szLangTxt);
        return _This;
    }

    /// <summary>std::_Container_base12::_Container_base12</summary>
    [SpecialName]
    internal unsafe static std._Container_base12* ckw(std._Container_base12* _This, std._Container_base12* A_0)
    {
        // The new container gets a null proxy and does not share the source's proxy, even though
        // it is built from A_0.
        _This->_Myproxy = null;
        return _This;
    }

    /// <summary>std::_Iterator_base12::_Iterator_base12</summary>
    internal unsafe static void ckz(std._Iterator_base12* _This, std._Container_base12* _Parent)
    {
        // With a null parent, _Myproxy keeps whatever value it already had.
        if (_Parent != null)
        {
            _This->_Myproxy = _Parent->_Myproxy;
        }
    }

    /// <summary>CCntPair::~CCntPair</summary>
    internal unsafe static void cla(CCntPair* _This)
    {
        // The destructor's only work is applying doz to the name string member.
        Module1.doz(&_This->szPmName);
    }

    /// <summary>LayerInfo::~LayerInfo</summary>
    internal unsafe static void clc(LayerInfo* _This)
    {
        // Applies doz to the layer name, the same teardown used for the pair name above.
        Module1.doz(&_This->szLayerName);
    }

    internal unsafe static CRuntimeClass* cld()
    {
        return Module1.cod();
    }

    /// <summary>
    /// Claims only page type 5011; every other type gives 0.
    /// </summary>
    internal unsafe static int clj(C5011_5MultiDocTemplate* _this, int PageType)
    {
        if (PageType != 5011)
        {
            return 0;
        }
        return 1;
    }

    /// <summary>
    /// Returns null for any workspace, counters and page type.
    /// </summary>
    internal unsafe static CDocument* clk(C5011_5MultiDocTemplate* _this, CCADWorkspace* pWorkspace, int ProjectCounter, int PageCounter, int PageType)
    {
        return null;
    }

    /// <summary>
    /// Empty body: the call accepts its arguments and makes no change.
    /// </summary>
    internal unsafe static void cll(C5011_5MultiDocTemplate* _this, CCADWorkspace* pWorkspace, int ProjectCounter, int PageType, int ModuleID)
    {
    }

    /// <summary>
    /// Returns 1 for any template.
    /// </summary>
    internal unsafe static int clm(C5011_5MultiDocTemplate* _this)
    {
        return 1;
    }

    /// <summary>CArray&lt;int, int&gt;::GetSize</summary>
    internal unsafe static int clo(lc* _This)
    {
        return _This->m_nSize;
    }

    /// <summary>
    /// Bounds-checked element access: valid indexes are 0 through m_nSize - 1. Example: with
    /// m_nSize 3, index 3 or -1 reaches AfxThrowInvalidArgException.
    /// </summary>
    internal unsafe static int* clq(lc* _This, int nIndex)
    {
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>CArray&lt;int, int&gt;::Serialize</summary>
    internal unsafe static void cls(lc* _This, CArchive* ar)
    {
        // When storing, only the current size is written first, through dpq.
        if ((ar->m_nMode & 1) == 0)
        {
            Module1.dpq(ar, (uint)_This->m_nSize);
        }
        else
        {
            // When loading, the stored count is read first and the array is resized through cmc
            // (new size, grow-by -1) before the elements are read, so m_pData has room for all of
            // them.
            uint count = Module1.dpp(ar);
            Module1.cmc(_This, (int)count, -1);
        }
        // Runs in both directions after the size step; m_nSize now matches the count that was
        // written or read.
        Module1.cmi(ar, _This->m_pData, _This->m_nSize);
    }

    internal unsafe static int clu(ajv* _This)
    {
        return _This->m_nSize;
    }

    /// <summary>
    /// Bounds-checked access into the CIdText array, with the same 0 to m_nSize - 1 rule as the int
    /// array.
    /// </summary>
    internal unsafe static CIdText* clw(ajv* _This, int nIndex)
    {
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// Same size-first serialization as the int array, using cmf to resize on load and cmj to move
    /// 12-byte CIdText elements.
    /// </summary>
    internal unsafe static void cly(ajv* _This, CArchive* ar)
    {
        if ((ar->m_nMode & 1) == 0)
        {
            Module1.dpq(ar, (uint)_This->m_nSize);
        }
        else
        {
            uint count = Module1.dpp(ar);
            Module1.cmf(_This, (int)count, -1);
        }
        Module1.cmj(ar, _This->m_pData, _This->m_nSize);
    }

    /// <summary>
    /// Same bounds check and result as clq, returning a pointer that can be written through.
    /// </summary>
    internal unsafe static int* cmd(lc* _This, int nIndex)
    {
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// Same bounds check and result as clw.
    /// </summary>
    internal unsafe static CIdText* cmg(ajv* _This, int nIndex)
    {
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// Chunked transfer of 4-byte ints, used by the int-array serialization above; the cap
    /// 536870911 gives 2147483644 bytes per chunk at most.
    /// </summary>
    internal unsafe static void cmi(CArchive* ar, [Out] int* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 536870911U) ? num : 536870911U);
                    uint num3 = num2 * 4U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (int*)(num3 + (uint)pElements);
                }
                while (num > 0U);
            }
        }
        else
        {
            uint num4 = (uint)nCount;
            int* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 536870911U) ? num4 : 536870911U);
                uint num6 = num5 * 4U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (int*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
        }
    }

    /// <summary>
    /// Chunked transfer of 12-byte CIdText elements as raw bytes; the cap 178956970 gives
    /// 2147483640 bytes per chunk at most.
    /// </summary>
    internal unsafe static void cmj(CArchive* ar, [Out] CIdText* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 178956970U) ? num : 178956970U);
                    uint num3 = num2 * 12U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CIdText*)(num3 + (uint)pElements);
                }
                while (num > 0U);
                return;
            }
            return;
        }
        else
        {
            uint num4 = (uint)nCount;
            CIdText* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 178956970U) ? num4 : 178956970U);
                uint num6 = num5 * 12U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CIdText*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
            return;
        }
    }

    /// <summary>
    /// Chunked transfer of 112-byte segments, the same element size that cht copies; the cap
    /// 19173961 gives 2147483632 bytes per chunk at most.
    /// </summary>
    internal unsafe static void chu(CArchive* ar, [Out] CBCGPDigit.XSegment* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        if ((ar->m_nMode & 1) == 0)
        {
            uint num = (uint)nCount;
            if (nCount != 0)
            {
                do
                {
                    uint num2 = ((num < 19173961U) ? num : 19173961U);
                    uint num3 = num2 * 112U;
                    dpo(ar, pElements, num3);
                    num -= num2;
                    pElements = (CBCGPDigit.XSegment*)(num3 + (uint)pElements);
                }
                while (num > 0U);
                return;
            }
            return;
        }
        else
        {
            uint num4 = (uint)nCount;
            CBCGPDigit.XSegment* ptr = pElements;
            if (nCount == 0)
            {
                return;
            }
            do
            {
                uint num5 = ((num4 < 19173961U) ? num4 : 19173961U);
                uint num6 = num5 * 112U;
                if (dpn(ar, ptr, num6) != num6)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                num4 -= num5;
                ptr = (CBCGPDigit.XSegment*)(num6 + (uint)ptr);
            }
            while (num4 > 0U);
            return;
        }
    }

    /// <summary>
    /// Registers cnw to run at process exit through _atexit_m.
    /// </summary>
    internal unsafe static void cnv()
    {
        Module1._atexit_m(&Module1.cnw);
    }

    internal unsafe static void cnx()
    {
        Module1.cba();
    }

    /// <summary>CMenu::LoadMenu</summary>
    internal unsafe static int cny(CMenu* _This, uint nIDResource)
    {
        // Only the low 16 bits of the id are kept and passed as an integer resource name, so ids
        // above 65535 wrap.
        ushort num = (ushort)nIDResource;
        // Looks up the module that holds a resource of type 4 (RT_MENU in Win32) with this id,
        // loads the menu from it, and passes the handle to dqr, whose result is returned.
        return Module1.dqr(_This, Module1.LoadMenuW(Module1.AfxFindResourceHandle((char*)num, (char*)4), (char*)num));
    }

    internal unsafe static CRuntimeClass* coc()
    {
        return Module1.dql();
    }

    /// <summary>
    /// Same page-type test as clj: 1 only for 5011.
    /// </summary>
    internal unsafe static int coh(C5011_MultiDocTemplate* _this, int PageType)
    {
        if (PageType != 5011)
        {
            return 0;
        }
        return 1;
    }

    internal unsafe static int cok(C5011_MultiDocTemplate* pTemplate)
    {
        return 1;
    }

    /// <summary>
    /// Loads menu resource 8001 into QualMenu and turns cny's result into 1 or 0.
    /// </summary>
    internal unsafe static int col(C5011_MultiDocTemplate* _this, CMenu* QualMenu)
    {
        if (Module1.cny(QualMenu, 8001U) != 0)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>CArray&lt;CCAERibbonCategory*, CCAERibbonCategory*&gt;::GetSize</summary>
    internal unsafe static int coo(akj* _This)
    {
        return _This->m_nSize;
    }

    /// <summary>CArray&lt;CCAERibbonCategory*, CCAERibbonCategory*&gt;::GetAt</summary>
    internal unsafe static CCAERibbonCategory** cop(akj* _This, int nIndex)
    {
        // Returns the address of the stored category pointer after checking that the index lies in
        // 0 to m_nSize - 1.
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>CArray&lt;CCAERibbonCategory*, CCAERibbonCategory*&gt;::ElementAt</summary>
    internal unsafe static CCAERibbonCategory** coq(akj* _This, int nIndex)
    {
        // Same check and result as cop.
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// Passes the cleanup step for the current exception link to AfxTryCleanup.
    /// </summary>
    internal unsafe static void cpy(AFX_EXCEPTION_LINK* _This)
    {
        Module1.AfxTryCleanup();
    }

    internal unsafe static int cpz(CStringArray* _This)
    {
        return _This->m_nSize;
    }

    /// <summary>CStringArray::RemoveAll</summary>
    internal unsafe static void cqa(CStringArray* this0)
    {
        // Calls dvw with size 0 and grow-by -1.
        Module1.dvw(this0, 0, -1);
    }

    /// <summary>
    /// Bounds-checked access to the string at nIndex; an index outside 0 to m_nSize - 1 throws.
    /// </summary>
    internal unsafe static ATL.bp* cqb(CStringArray* _This, int nIndex)
    {
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>CStringArray::ElementAt</summary>
    internal unsafe static ATL.bp* cqc(CStringArray* _This, int nIndex)
    {
        if (nIndex >= 0 && nIndex < _This->m_nSize)
        {
            return &_This->m_pData[nIndex];
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal unsafe static void* cqd(uint nSize)
    {
        return Module1.@new(nSize);
    }

    internal unsafe static void cqi()
    {
        Module1._atexit_m(&Module1.cqj);
    }

    internal unsafe static void cqk()
    {
        Module1.cba();
    }

    internal unsafe static void* cra(CDocument.CDocumentAdapter* _This)
    {
        // Reads the pointer stored 8 bytes into the adapter.
        return *(void**)((byte*)_This + 8);
    }

    /// <summary>
    /// Empty document handler; the five that follow are empty too.
    /// </summary>
    internal unsafe static void crd(CDocument* _This)
    {
    }

    internal unsafe static void cre(CDocument* _This)
    {
    }

    internal unsafe static void crf(CDocument* _This)
    {
    }

    internal unsafe static void crg(CDocument* _This)
    {
    }

    internal unsafe static void crh(CDocument* _This)
    {
    }

    internal unsafe static void cri(CDocument* _This)
    {
    }

    /// <summary>
    /// Posts asynchronously to the window's HWND and returns PostMessageW's result, nonzero when
    /// queued; pWnd itself must be non-null.
    /// </summary>
    internal unsafe static int crk(CWnd* pWnd, uint message, uint wParam, int lParam)
    {
        return Module1.PostMessageW(pWnd->m_hWnd, message, wParam, lParam);
    }

    internal unsafe static int crl(CDocument* _this)
    {
        // Returns the stored modified flag as is.
        return _this->m_bModified;
    }

    /// <summary>COleVariant::COleVariant</summary>
    internal unsafe static COleVariant* crm(COleVariant* _This)
    {
        // Initializes the variant through AfxVariantInit before any value is stored in it.
        AfxVariantInit((tagVARIANT*)_This);
        return _This;
    }

    /// <summary>COleVariant::Clear</summary>
    internal unsafe static void crn(COleVariant* _This)
    {
        Module1.VariantClear((tagVARIANT*)_This);
    }

    /// <summary>COleVariant::~COleVariant</summary>
    internal unsafe static void cro(COleVariant* _This)
    {
        // Destruction goes through crn, so the variant is cleared with VariantClear when the
        // wrapper is destroyed.
        Module1.crn(_This);
    }

    /// <summary>CDaoDatabase::IsOpen</summary>
    internal unsafe static int crr(CDaoDatabase* _This)
    {
        return _This->m_bOpen;
    }

    /// <summary>CDaoRecordset::IsOpen</summary>
    internal unsafe static int crs(CDaoRecordset* _This)
    {
        return _This->m_bOpen;
    }

    internal unsafe static void cry(CConNamS* _This, int bWithPartName)
    {
        // The part name goes through drr only when bWithPartName is nonzero; comment and extra
        // info always do.
        if (bWithPartName != 0)
        {
            Module1.drr(&_This->szPartName);
        }
        Module1.drr(&_This->szComment);
        Module1.drr(&_This->szExtInfo);
    }

    /// <summary>
    /// Stores the new object type, then applies drr to all six name and text strings.
    /// </summary>
    internal unsafe static void csa(CConNamS* _This, int nObjectType)
    {
        _This->nObjectType = nObjectType;
        Module1.drr(&_This->szSubNetName);
        Module1.drr(&_This->szBitName);
        Module1.drr(&_This->szUserDefName);
        Module1.drr(&_This->szPartName);
        Module1.drr(&_This->szComment);
        Module1.drr(&_This->szExtInfo);
    }

    internal unsafe static CObject* csc()
    {
        // Allocates the 528-byte document through cqd before construction.
        CCAD3DCabinetDoc* ptr = (CCAD3DCabinetDoc*)Module1.cqd(528U);
        bool constructed = false;
        CCAD3DCabinetDoc* ptr2;
        try
        {
            // A null allocation skips construction, and the method then returns null.
            if (ptr != null)
            {
                ptr2 = Module1.csg(ptr);
            }
            else
            {
                ptr2 = null;
            }
            // Set only after csg returns, so the finally block can tell a throwing constructor
            // apart from a normal exit.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // When construction throws, the raw storage is released through the unwind delete
                // helper before the exception moves on.
                Module1.___CxxCallUnwindDelDtor(&Module1.bzx, ptr);
            }
        }
        return (CObject*)ptr2;
    }

    internal unsafe static CRuntimeClass* csd()
    {
        return Module1.dqt();
    }

    internal unsafe static void csk(CCAD3DCabinetDoc* this0, CCADWorkspace* pWorkspace, int ProjectCounter, int PageCounter, int PageType, IDispatch* pDatabaseInterface, int bSynchronizeWithDB, [MarshalAs(UnmanagedType.U1)] bool bIsAutoGenDiaExcelMode)
    {
        // Sets workspace, project counter, page counter and page type on the core document base
        // before cuj runs, so cuj sees the new values.
        Module1.dtw((CCAECoreDoc*)this0, pWorkspace);
        Module1.dtz((CCAECoreDoc*)this0, ProjectCounter);
        Module1.dty((CCAECoreDoc*)this0, PageCounter);
        Module1.dtx((CCAECoreDoc*)this0, PageType);
        Module1.cuj(this0);
        // Reads an int 328 bytes into the object that dqq returns and passes it, with the member
        // 492 bytes into this document, to dsm.
        Module1.dsm(*(int*)((byte*)Module1.dqq((CCAECoreDoc*)this0) + 328), (ajo*)((byte*)this0 + 492));
    }

    internal unsafe static void csl(CCAD3DCabinetDoc* _This)
    {
        // Posts to the document's view only when dqu finds one; with no view the call does
        // nothing.
        CCADView* ptr = Module1.dqu((CCADDoc*)_This);
        if (ptr != null)
        {
            // Message 1126 with command value 19395 is queued, not sent, so this returns before
            // the view handles it.
            Module1.PostMessageW(((CWnd*)ptr)->m_hWnd, 1126U, 19395U, 0);
        }
    }

    internal unsafe static void csm(CCAD3DCabinetDoc* _This)
    {
        // Same as csl, but with command value 19396.
        CCADView* ptr = Module1.dqu((CCADDoc*)_This);
        if (ptr != null)
        {
            Module1.PostMessageW(((CWnd*)ptr)->m_hWnd, 1126U, 19396U, 0);
        }
    }

    /// <summary>
    /// Empty body: HideFilter is accepted and nothing changes.
    /// </summary>
    internal unsafe static void csn(CCAD3DCabinetDoc* _this, CDataFilter* HideFilter)
    {
    }

    /// <summary>
    /// Same empty body as csn.
    /// </summary>
    internal unsafe static void cso(CCAD3DCabinetDoc* _this, CDataFilter* HideFilter)
    {
    }

    internal unsafe static void csp(CCAD3DCabinetDoc* _this, CDC* pDC, CPrintInfo* pInfo, int bIsImage, ATL.bp* sImageFileName, CRect ImageRect, int ImageType)
    {
        // Applies doz to the image file name string passed by value, as the destructors above do
        // for their string members; nothing else is drawn or printed.
        Module1.doz(sImageFileName);
    }

    internal unsafe static int cth(CCAD3DCabinetDoc* _this, ref PelvaVel.SeeDbNets A_NetList)
    {
        // Returns 0 when the net list reference is null and 1 otherwise; the list is not
        // inspected.
        if (A_NetList == null)
        {
            return 0;
        }
        return 1;
    }

    internal unsafe static void cty(CCAD3DCabinetDoc* _this, PelvaVel.SeeDbEquipment a_equipment)
    {
        // Clears both external ids to empty strings and unlocks the equipment; no other field of
        // a_equipment is written.
        a_equipment.ExternalId = "";
        a_equipment.ExternalSubId = "";
        a_equipment.Locked = false;
    }
}
