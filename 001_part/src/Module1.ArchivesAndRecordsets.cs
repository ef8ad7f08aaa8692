/*
 * Moves fixed-size element arrays through a CArchive in bounded chunks, and provides
 * field-by-field copy, compare and reset helpers for raw structs (WIREPROPERTIES, CIdText, GDI+
 * value types, exception pointers), plus one-call forwarders for recordset types. The archive
 * helpers share one shape: reject a null array only when the count is nonzero, test bit 0 of the
 * int at offset 24 of the archive to choose between cxq and cxp, then advance a byte pointer chunk
 * by chunk. The WIREPROPERTIES helpers address the same byte offsets, and byd and bye tie the same
 * fields to the same Ignore flags, so a layout change must be applied to all of them together.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Processes nCount 16-byte elements. A null array with nCount of zero passes the check, and
    /// the loops then do nothing.
    /// </summary>
    internal static unsafe void bvg(CArchive* ar, CRect* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        // Bit 0 of the int at byte offset 24 of the archive selects the branch: clear goes to cxq,
        // set goes to cxp. Only the cxp branch checks a returned byte count.
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                // 134217727 is floor(2147483647 / 16), so one chunk is at most 134217727 * 16 =
                // 2147483632 bytes and stays inside the signed 32-bit range. For example, nCount
                // 200000000 takes two passes: 134217727 elements, then 65782273.
                uint chunk = (remaining >= 134217727U) ? 134217727U : remaining;
                uint size = chunk * 16U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 134217727U) ? 134217727U : remaining;
                uint size = chunk * 16U;
                // cxp must report exactly the requested byte count. A short result raises an
                // archive exception with code 3 instead of continuing with a partly filled array.
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Same chunked transfer for 32-byte elements. The limit 67108863 is floor(2147483647 / 32), so
    /// a full chunk is 2147483616 bytes.
    /// </summary>
    internal static unsafe void bvh(CArchive* ar, CBCGPRect* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                // One more element (67108864 * 32 = 2147483648) would exceed the signed 32-bit
                // maximum.
                uint chunk = (remaining >= 67108863U) ? 67108863U : remaining;
                uint size = chunk * 32U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 67108863U) ? 67108863U : remaining;
                uint size = chunk * 32U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Same chunked transfer for 2632-byte elements. The limit 815913 gives 815913 * 2632 =
    /// 2147483016 bytes per chunk, while 815914 elements would reach 2147485648.
    /// </summary>
    internal static unsafe void bvi(CArchive* ar, CBCGPGaugeScaleColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 815913U) ? 815913U : remaining;
                uint size = chunk * 2632U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 815913U) ? 815913U : remaining;
                uint size = chunk * 2632U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Same chunked transfer for 752-byte elements. The limit 2855696 gives 2855696 * 752 =
    /// 2147483392 bytes, the largest multiple of 752 not above 2147483647.
    /// </summary>
    internal static unsafe void bvj(CArchive* ar, CBCGPGaugeColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 2855696U) ? 2855696U : remaining;
                uint size = chunk * 752U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 2855696U) ? 2855696U : remaining;
                uint size = chunk * 752U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Same chunked transfer for 1880-byte elements. The limit 1142278 gives 1142278 * 1880 =
    /// 2147482640 bytes per chunk.
    /// </summary>
    internal static unsafe void bvk(CArchive* ar, CBCGPGaugeRangeColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 1142278U) ? 1142278U : remaining;
                uint size = chunk * 1880U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 1142278U) ? 1142278U : remaining;
                uint size = chunk * 1880U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Same chunked transfer for 1128-byte elements. The limit 1903797 gives 1903797 * 1128 =
    /// 2147483016 bytes per chunk.
    /// </summary>
    internal static unsafe void bvl(CArchive* ar, CBCGPGaugeLevelBarColors* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 1903797U) ? 1903797U : remaining;
                uint size = chunk * 1128U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 1903797U) ? 1903797U : remaining;
                uint size = chunk * 1128U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Transfers an array of pointers as 4 bytes per slot. The pointer values themselves are passed
    /// through, not the objects they point to.
    /// </summary>
    internal static unsafe void bvm(CArchive* ar, CBCGPChartSide3D** pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                // 536870911 is floor(2147483647 / 4), so a full chunk is 2147483644 bytes. The
                // byte size is recomputed inline on each use rather than held in a local.
                uint chunk = (remaining >= 536870911U) ? 536870911U : remaining;
                cxq(ar, ptr, chunk * 4U);
                remaining -= chunk;
                ptr += chunk * 4U;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 536870911U) ? 536870911U : remaining;
                uint size = chunk * 4U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += chunk * 4U;
            }
        }
    }

    /// <summary>
    /// Same chunked transfer as bvg, with the identical 16-byte element size and chunk limit.
    /// </summary>
    internal static unsafe void bvn(CArchive* ar, CBCGPChartValue* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 134217727U) ? 134217727U : remaining;
                uint size = chunk * 16U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 134217727U) ? 134217727U : remaining;
                uint size = chunk * 16U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Copies nCount 112-byte segments from pSrc to pDest, front to back, each as two 56-byte
    /// halves handed to cxu. With a zero count, neither pointer is checked or touched.
    /// </summary>
    internal static unsafe void bvo(CBCGPDigit.XSegment* pDest, CBCGPDigit.XSegment* pSrc, int nCount)
    {
        if (nCount != 0)
        {
            if (pDest == null || pSrc == null)
            {
                AfxThrowInvalidArgException();
            }
            // Only pSrc is advanced. The destination for each element is found by adding this
            // fixed byte distance, so pDest must be laid out with the same 112-byte stride.
            nint num = (nint)pDest - (nint)pSrc;
            do
            {
                nCount--;
                cxu((abl*)((byte*)pSrc + num), (abl*)pSrc);
                // The second half starts 56 bytes into the element, matching the 112-byte element
                // size used by bvp.
                cxu((abl*)((byte*)pSrc + num + 56), (abl*)((byte*)pSrc + 56));
                pSrc = (CBCGPDigit.XSegment*)((byte*)pSrc + 112);
            }
            while (nCount != 0);
        }
    }

    /// <summary>
    /// Same chunked transfer for 112-byte segments. The limit 19173961 gives 19173961 * 112 =
    /// 2147483632 bytes per chunk.
    /// </summary>
    internal static unsafe void bvp(CArchive* ar, CBCGPDigit.XSegment* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }

        uint remaining = (uint)nCount;
        byte* ptr = (byte*)pElements;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 19173961U) ? 19173961U : remaining;
                uint size = chunk * 112U;
                cxq(ar, ptr, size);
                remaining -= chunk;
                ptr += size;
            }
        }
        else
        {
            while (remaining > 0U)
            {
                uint chunk = (remaining >= 19173961U) ? 19173961U : remaining;
                uint size = chunk * 112U;
                if (cxp(ar, ptr, size) != size)
                {
                    AfxThrowArchiveException(3, 0);
                    break;
                }
                remaining -= chunk;
                ptr += size;
            }
        }
    }

    /// <summary>
    /// Registers bxe with _atexit_m, so bxe runs when the runtime processes its exit list rather
    /// than at this call.
    /// </summary>
    internal static unsafe void bxd()
    {
        _atexit_m(&bxe);
    }

    /// <summary>
    /// Forwards to bov with no arguments and no added logic.
    /// </summary>
    internal static unsafe void bxf()
    {
        bov();
    }

    /// <summary>
    /// Passes the pointer, typed as its CDaoRecordset base, to cyp. Many of the recordset
    /// forwarders below repeat this shape for other set types.
    /// </summary>
    internal static unsafe void bxj(CDefaultSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    /// <summary>
    /// Calls the type-specific cyu with a second argument of zero. Each paired forwarder below uses
    /// its own cy* or cz* target with the same zero argument.
    /// </summary>
    internal static unsafe void bxk(CDefaultSet* h)
    {
        cyu(h, 0);
    }

    internal static unsafe void bxl(CSeparatorSet* h)
    {
        cyg(h, 0);
    }

    internal static unsafe void bxn(CContentSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bxo(CContentSet* h)
    {
        cyr(h, 0);
    }

    /// <summary>
    /// Copies both 4-byte float fields from size into h and returns h, so the call behaves like an
    /// assignment and can be chained.
    /// </summary>
    [SpecialName]
    internal static unsafe Gdiplus.SizeF* bxp(Gdiplus.SizeF* h, Gdiplus.SizeF* size)
    {
        *(float*)h = *(float*)size;
        *(float*)((byte*)h + 4) = *(float*)((byte*)size + 4);
        return h;
    }

    /// <summary>
    /// Integer version of bxp: copies the two 4-byte fields and returns the destination.
    /// </summary>
    [SpecialName]
    internal static unsafe Gdiplus.Size* bxq(Gdiplus.Size* h, Gdiplus.Size* size)
    {
        *(int*)h = *(int*)size;
        *(int*)((byte*)h + 4) = *(int*)((byte*)size + 4);
        return h;
    }

    /// <summary>
    /// Same two-float copy as bxp, for a point value.
    /// </summary>
    [SpecialName]
    internal static unsafe Gdiplus.PointF* bxr(Gdiplus.PointF* h, Gdiplus.PointF* point)
    {
        *(float*)h = *(float*)point;
        *(float*)((byte*)h + 4) = *(float*)((byte*)point + 4);
        return h;
    }

    /// <summary>
    /// Same two-int copy as bxs, for a point value.
    /// </summary>
    [SpecialName]
    internal static unsafe Gdiplus.Point* bxs(Gdiplus.Point* h, Gdiplus.Point* point)
    {
        *(int*)h = *(int*)point;
        *(int*)((byte*)h + 4) = *(int*)((byte*)point + 4);
        return h;
    }

    /// <summary>
    /// The first int of each StringFormat holds the native handle. Zeroing h's handle first means
    /// the slot is zero unless GdipCloneStringFormat writes a new handle there. The clone's status
    /// is kept in the second int.
    /// </summary>
    [SpecialName]
    internal static unsafe Gdiplus.StringFormat* bxt(Gdiplus.StringFormat* h, Gdiplus.StringFormat* source)
    {
        *(int*)h = 0;
        *(int*)((byte*)h + 4) = (int)GdipCloneStringFormat(*(int*)source, (Gdiplus.GpStringFormat**)h);
        return h;
    }

    /// <summary>
    /// Stores the native path handle as a 32-bit value in the first field of the wrapper, without
    /// changing the status field at offset 4.
    /// </summary>
    internal static unsafe void bxv(Gdiplus.GraphicsPath* h, Gdiplus.GpPath* nativePath)
    {
        *(int*)h = (int)nativePath;
    }

    /// <summary>
    /// Records only failures: a non-Ok status overwrites the stored status at offset 4. Ok leaves
    /// any earlier recorded error in place, so the stored value reports the last failure, not the
    /// last call.
    /// </summary>
    internal static unsafe Gdiplus.Status bxw(Gdiplus.GraphicsPath* h, Gdiplus.Status status)
    {
        if (status != Gdiplus.Status.Ok)
        {
            *(int*)((byte*)h + 4) = (int)status;
            return status;
        }
        return Gdiplus.Status.Ok;
    }

    /// <summary>
    /// Inequality test: returns false only when every field matches, and true as soon as any
    /// differs. The four leading ints and the shorts are compared before the costlier cyb calls,
    /// and short-circuiting skips the rest after the first mismatch.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool bxz(WIREPROPERTIES* h, WIREPROPERTIES* wp)
    {
        // String-like slots at offsets 16-32, 64 and 68 count as equal when cyb, given cxd of wp's
        // slot, returns zero. All other fields are compared as raw ints or shorts.
        if (*(int*)h == *(int*)wp
            && *(int*)((byte*)h + 4) == *(int*)((byte*)wp + 4)
            && *(int*)((byte*)h + 8) == *(int*)((byte*)wp + 8)
            && *(int*)((byte*)h + 12) == *(int*)((byte*)wp + 12)
            && *(short*)((byte*)h + 60) == *(short*)((byte*)wp + 60)
            && cyb((ATL.bm*)((byte*)h + 16), cxd((ATL.ff*)((byte*)wp + 16))) == 0
            && cyb((ATL.bm*)((byte*)h + 20), cxd((ATL.ff*)((byte*)wp + 20))) == 0
            && cyb((ATL.bm*)((byte*)h + 24), cxd((ATL.ff*)((byte*)wp + 24))) == 0
            && cyb((ATL.bm*)((byte*)h + 28), cxd((ATL.ff*)((byte*)wp + 28))) == 0
            && cyb((ATL.bm*)((byte*)h + 64), cxd((ATL.ff*)((byte*)wp + 64))) == 0
            && cyb((ATL.bm*)((byte*)h + 68), cxd((ATL.ff*)((byte*)wp + 68))) == 0
            && *(short*)((byte*)h + 36) == *(short*)((byte*)wp + 36)
            && *(int*)((byte*)h + 40) == *(int*)((byte*)wp + 40)
            && *(int*)((byte*)h + 44) == *(int*)((byte*)wp + 44)
            && *(int*)((byte*)h + 48) == *(int*)((byte*)wp + 48)
            && *(int*)((byte*)h + 52) == *(int*)((byte*)wp + 52)
            && *(int*)((byte*)h + 56) == *(int*)((byte*)wp + 56)
            && cyb((ATL.bm*)((byte*)h + 32), cxd((ATL.ff*)((byte*)wp + 32))) == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets only the four leading int fields. The string slots and the flag fields from offset 16
    /// onward are left unchanged.
    /// </summary>
    internal static unsafe void bya(WIREPROPERTIES* h, int Counter1, int Counter2, int PageCounter1, int PageCounter2)
    {
        *(int*)h = Counter1;
        *(int*)((byte*)h + 4) = Counter2;
        *(int*)((byte*)h + 8) = PageCounter1;
        *(int*)((byte*)h + 12) = PageCounter2;
    }

    /// <summary>
    /// Returns 1 when the two values match the fields at offsets 0 and 4 in either order, otherwise
    /// 0. For example, with stored (5, 9), both (5, 9) and (9, 5) give 1, and (5, 5) gives 0.
    /// </summary>
    internal static unsafe int byc(WIREPROPERTIES* h, int nConCnt1, int nConCnt2)
    {
        int num = *(int*)h;
        if (nConCnt1 == num && nConCnt2 == *(int*)((byte*)h + 4))
        {
            return 1;
        }
        if (nConCnt1 == *(int*)((byte*)h + 4) && nConCnt2 == num)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Selective equality that returns 1 when every group not ignored matches, and 0 at the first
    /// mismatch. A nonzero Ignore flag skips its group: Internal is the short at 60, Bridge the
    /// short at 36, Lock the int at 56, Wire the slots at 16-32, Pot the slots at 64 and 68, Show
    /// the ints at 40-52. The four leading ints are never compared here.
    /// </summary>
    internal static unsafe int byd(WIREPROPERTIES* h, WIREPROPERTIES* wp, int IgnoreInternal, int IgnoreLock, int IgnoreShow, int IgnoreBridge, int IgnoreWire, int IgnorePot)
    {
        if (IgnoreInternal == 0 && *(short*)((byte*)h + 60) != *(short*)((byte*)wp + 60))
        {
            return 0;
        }
        if (IgnoreBridge == 0 && *(short*)((byte*)h + 36) != *(short*)((byte*)wp + 36))
        {
            return 0;
        }
        if (IgnoreLock == 0 && *(int*)((byte*)h + 56) != *(int*)((byte*)wp + 56))
        {
            return 0;
        }
        // The five wire slots use the same cyb/cxd zero-means-equal test as bxz.
        if (IgnoreWire == 0)
        {
            if (cyb((ATL.bm*)((byte*)h + 16), cxd((ATL.ff*)((byte*)wp + 16))) != 0)
            {
                return 0;
            }
            if (cyb((ATL.bm*)((byte*)h + 20), cxd((ATL.ff*)((byte*)wp + 20))) != 0)
            {
                return 0;
            }
            if (cyb((ATL.bm*)((byte*)h + 24), cxd((ATL.ff*)((byte*)wp + 24))) != 0)
            {
                return 0;
            }
            if (cyb((ATL.bm*)((byte*)h + 28), cxd((ATL.ff*)((byte*)wp + 28))) != 0)
            {
                return 0;
            }
            if (cyb((ATL.bm*)((byte*)h + 32), cxd((ATL.ff*)((byte*)wp + 32))) != 0)
            {
                return 0;
            }
        }
        // With every Ignore flag nonzero, no group is compared and the result is 1.
        if (IgnorePot == 0)
        {
            if (cyb((ATL.bm*)((byte*)h + 64), cxd((ATL.ff*)((byte*)wp + 64))) != 0)
            {
                return 0;
            }
            if (cyb((ATL.bm*)((byte*)h + 68), cxd((ATL.ff*)((byte*)wp + 68))) != 0)
            {
                return 0;
            }
        }
        if (IgnoreShow == 0)
        {
            if (*(int*)((byte*)h + 40) != *(int*)((byte*)wp + 40))
            {
                return 0;
            }
            if (*(int*)((byte*)h + 44) != *(int*)((byte*)wp + 44))
            {
                return 0;
            }
            if (*(int*)((byte*)h + 48) != *(int*)((byte*)wp + 48))
            {
                return 0;
            }
            if (*(int*)((byte*)h + 52) != *(int*)((byte*)wp + 52))
            {
                return 0;
            }
        }
        return 1;
    }

    /// <summary>
    /// Copies from wp into h exactly the groups that byd would compare under the same flags, using
    /// the same offset-to-flag mapping. The four leading ints are never copied.
    /// </summary>
    internal static unsafe void bye(WIREPROPERTIES* h, WIREPROPERTIES* wp, int IgnoreInternal, int IgnoreLock, int IgnoreShow, int IgnoreBridge, int IgnoreWire, int IgnorePot)
    {
        if (IgnoreInternal == 0)
        {
            *(short*)((byte*)h + 60) = *(short*)((byte*)wp + 60);
        }
        if (IgnoreBridge == 0)
        {
            *(short*)((byte*)h + 36) = *(short*)((byte*)wp + 36);
        }
        if (IgnoreLock == 0)
        {
            *(int*)((byte*)h + 56) = *(int*)((byte*)wp + 56);
        }
        // The string-like slots go through cxa rather than a raw int copy, unlike the plain flag
        // and count fields.
        if (IgnoreWire == 0)
        {
            cxa((ATL.bm*)((byte*)h + 16), (ATL.bm*)((byte*)wp + 16));
            cxa((ATL.bm*)((byte*)h + 20), (ATL.bm*)((byte*)wp + 20));
            cxa((ATL.bm*)((byte*)h + 24), (ATL.bm*)((byte*)wp + 24));
            cxa((ATL.bm*)((byte*)h + 28), (ATL.bm*)((byte*)wp + 28));
            cxa((ATL.bm*)((byte*)h + 32), (ATL.bm*)((byte*)wp + 32));
        }
        if (IgnorePot == 0)
        {
            cxa((ATL.bm*)((byte*)h + 64), (ATL.bm*)((byte*)wp + 64));
            cxa((ATL.bm*)((byte*)h + 68), (ATL.bm*)((byte*)wp + 68));
        }
        if (IgnoreShow == 0)
        {
            *(int*)((byte*)h + 40) = *(int*)((byte*)wp + 40);
            *(int*)((byte*)h + 44) = *(int*)((byte*)wp + 44);
            *(int*)((byte*)h + 48) = *(int*)((byte*)wp + 48);
            *(int*)((byte*)h + 52) = *(int*)((byte*)wp + 52);
        }
    }

    /// <summary>
    /// Returns 1 only when the ints at offsets 0 and 4 are both nonzero and differ. For example,
    /// (3, 7) gives 1, while (3, 3) and (0, 7) both give 0.
    /// </summary>
    internal static unsafe int byg(WIREPROPERTIES* h)
    {
        int num;
        int result;
        if ((result = *(int*)h) != 0 && (num = *(int*)((byte*)h + 4)) != 0 && result != num)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Full copy of every field from A_0 into h, including the four leading ints that bye skips.
    /// Returns h so it can serve as an assignment.
    /// </summary>
    internal static unsafe WIREPROPERTIES* byi(WIREPROPERTIES* h, WIREPROPERTIES* A_0)
    {
        *(int*)h = *(int*)A_0;
        *(int*)((byte*)h + 4) = *(int*)((byte*)A_0 + 4);
        *(int*)((byte*)h + 8) = *(int*)((byte*)A_0 + 8);
        *(int*)((byte*)h + 12) = *(int*)((byte*)A_0 + 12);
        // The seven slots at 16, 20, 24, 28, 32, 64 and 68 are copied through cxa, and all other
        // fields as raw values. The offsets must stay in step with bxz, byd and bye.
        cxa((ATL.bm*)((byte*)h + 16), (ATL.bm*)((byte*)A_0 + 16));
        cxa((ATL.bm*)((byte*)h + 20), (ATL.bm*)((byte*)A_0 + 20));
        cxa((ATL.bm*)((byte*)h + 24), (ATL.bm*)((byte*)A_0 + 24));
        cxa((ATL.bm*)((byte*)h + 28), (ATL.bm*)((byte*)A_0 + 28));
        cxa((ATL.bm*)((byte*)h + 32), (ATL.bm*)((byte*)A_0 + 32));
        *(short*)((byte*)h + 36) = *(short*)((byte*)A_0 + 36);
        *(int*)((byte*)h + 40) = *(int*)((byte*)A_0 + 40);
        *(int*)((byte*)h + 44) = *(int*)((byte*)A_0 + 44);
        *(int*)((byte*)h + 48) = *(int*)((byte*)A_0 + 48);
        *(int*)((byte*)h + 52) = *(int*)((byte*)A_0 + 52);
        *(int*)((byte*)h + 56) = *(int*)((byte*)A_0 + 56);
        *(short*)((byte*)h + 60) = *(short*)((byte*)A_0 + 60);
        cxa((ATL.bm*)((byte*)h + 64), (ATL.bm*)((byte*)A_0 + 64));
        cxa((ATL.bm*)((byte*)h + 68), (ATL.bm*)((byte*)A_0 + 68));
        return h;
    }

    /// <summary>
    /// Copies the int at offset 4 and, through cxa, the slot at offset 8, then returns h. The first
    /// four bytes of h are not written.
    /// </summary>
    internal static unsafe CIdText* byl(CIdText* h, CIdText* NewIdText)
    {
        *(int*)((byte*)h + 4) = *(int*)((byte*)NewIdText + 4);
        cxa((ATL.bm*)((byte*)h + 8), (ATL.bm*)((byte*)NewIdText + 8));
        return h;
    }

    internal static unsafe void byq(CComponentTextSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void byr(CComponentTextSet* h)
    {
        cyj(h, 0);
    }

    internal static unsafe void bys(CContentTextSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void byt(CContentTextSet* h)
    {
        cyx(h, 0);
    }

    internal static unsafe void byu(CPrintListSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void byv(CPrintListSet* h)
    {
        cyd(h, 0);
    }

    internal static unsafe void byw(CDrawingTypeSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void byx(CDrawingTypeSet* h)
    {
        cyl(h, 0);
    }

    internal static unsafe void byy(CProjectTextSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void byz(CProjectTextSet* h)
    {
        cyk(h, 0);
    }

    internal static unsafe void bza(CProjSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzb(CProjSet* h)
    {
        cyv(h, 0);
    }

    internal static unsafe void bzc(CSymbolPathSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzd(CSymbolPathSet* h)
    {
        cyi(h, 0);
    }

    internal static unsafe void bze(CTextIdSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzf(CTextIdSet* h)
    {
        cyc(h, 0);
    }

    internal static unsafe void bzg(CObjectIdSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzh(CObjectIdSet* h)
    {
        cys(h, 0);
    }

    /// <summary>
    /// Only the type-specific call is made here; no cyp forwarder appears for this set type.
    /// </summary>
    internal static unsafe void bzj(CConnectionTextSet* h)
    {
        cyf(h, 0);
    }

    internal static unsafe void bzl(CProjSet1* h)
    {
        cyq(h, 0);
    }

    internal static unsafe void bzm(C_TypeSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzn(C_TypeSet* h)
    {
        czb(h, 0);
    }

    internal static unsafe void bzo(C_TypePropertiesSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzp(C_TypePropertiesSet* h)
    {
        cyt(h, 0);
    }

    internal static unsafe void bzq(C_SupplierSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzr(C_SupplierSet* h)
    {
        cyy(h, 0);
    }

    internal static unsafe void bzs(C_GoodsGroupSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzt(C_GoodsGroupSet* h)
    {
        cyw(h, 0);
    }

    internal static unsafe void bzu(C_CableCoresSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzv(C_CableCoresSet* h)
    {
        cyz(h, 0);
    }

    internal static unsafe void bzw(C_ConnectorPinSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzx(C_ConnectorPinSet* h)
    {
        cye(h, 0);
    }

    internal static unsafe void bzy(CSignalTypesSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void bzz(CSignalTypesSet* h)
    {
        cyn(h, 0);
    }

    /// <summary>
    /// Type-specific call for CFoldersSet with a zero second argument; as with CConnectionTextSet,
    /// no cyp forwarder appears for it.
    /// </summary>
    internal static unsafe void caa(CFoldersSet* h)
    {
        cym(h, 0);
    }

    /// <summary>
    /// Only the cyp forwarder appears for this set type, with no type-specific call alongside it.
    /// </summary>
    internal static unsafe void cab(CConnectionSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void cac(CComponentSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void cad(CComponentSet* h)
    {
        cza(h, 0);
    }

    internal static unsafe void cae(CCompPartSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    internal static unsafe void caf(TRedLiningSet* h)
    {
        cyp((CDaoRecordset*)h);
    }

    /// <summary>
    /// Releases the exception reference held by h through __ExceptionPtrDestroy.
    /// </summary>
    internal static unsafe void cak(std.exception_ptr* h)
    {
        __ExceptionPtrDestroy(h);
    }

    /// <summary>
    /// Copy assignment: __ExceptionPtrCopy makes h refer to the same exception as _Rhs, and h is
    /// returned so assignments can be chained.
    /// </summary>
    [SpecialName]
    internal static unsafe std.exception_ptr* cal(std.exception_ptr* h, std.exception_ptr* _Rhs)
    {
        __ExceptionPtrCopy(h, _Rhs);
        return h;
    }
}
