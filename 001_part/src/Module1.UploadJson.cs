/*
 * Turns unmanaged drawing-document entities into shape output for a JSON page, and supplies the
 * helper routines that conversion and its data containers lean on. The conversion part draws
 * contact points as short line segments through cre, or hands them to crj as a diamond. It also
 * maps numeric pen, brush and alignment codes to enum values, classifies an entity into a
 * SeeEntityType, and puts arc angles into a start-before-end form. The helper part gives
 * bounds-checked element access and chunked archive transfer for arrays, equality tests and key
 * setters for map entries, and a lazily created shared object with a usage counter and a lock.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;
using SEE2DCommon;

internal partial class Module1
{
    /// <summary>
    /// Reads the contact's type, pen style, colour, pen width and position from a_pData, then emits
    /// one or two small right triangles at (nX, nY) as separate segments through cre. If the cast
    /// pointer is null nothing is emitted. If the int at byte 184 is zero, the whole shape goes to
    /// crj as SeE_DIAMOND instead.
    /// </summary>
    internal static unsafe void crl(UploadJsonProject* h, CData* a_pData, JsonPage a_jPage, JsonSymbol a_ParentSymbol)
    {
        CDrawObjContactPoint* pTmp = (CDrawObjContactPoint*)ddd(a_pData);
        if (pTmp != null)
        {
            // A non-zero value here selects the segment drawing below. Zero skips it and reaches
            // the crj call at the end.
            if (*(int*)((byte*)pTmp + 184) != 0)
            {
                double nRelativeContactHalfSize = 2.5;
                // The leg length n is 2.5 unless dbc, given the first int of h, returns non-zero.
                // In that case it is the single-precision value of 0.1 widened to double.
                if (dbc(*(int*)h) != 0)
                {
                    nRelativeContactHalfSize = 0.10000000149011612;
                }

                int nContactType = dcg(a_pData);
                short nPenStyle = dch(a_pData);
                uint nColor = (uint)dcj(a_pData);
                double nPenWidth = dci(a_pData);
                double nX = dcp(a_pData);
                double nY = dcq(a_pData);
                double n = nRelativeContactHalfSize;

                // The type is shifted so 15021 becomes case 0, and each pair of labels shares one
                // drawing. For example, types 15021 and 15037 both land in the first group. Each
                // group draws one segment in the fixed colour 16777215 and then two legs in nColor
                // that close the triangle.
                switch (nContactType - 15021)
                {
                    // Worked example with nX = 10, nY = 20, n = 2.5. The segments are
                    // (10,20)-(12.5,20) in the fixed colour, (10,20)-(10,17.5), and the hypotenuse
                    // (10,17.5)-(12.5,20).
                    case 0:
                    case 16:
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 1:
                    case 14:
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 2:
                    case 17:
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 3:
                    case 15:
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 4:
                    case 11:
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 5:
                    case 13:
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 6:
                    case 10:
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 7:
                    case 12:
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    // Cases 20 to 23 draw two triangles that point in opposite directions from the
                    // same corner, so six segments are emitted instead of three.
                    case 20:
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 21:
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 22:
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    case 23:
                        cre(h, nX, nY, nX, nY - n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY - n, nX - n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX, nY + n, nPenStyle, nPenWidth, 16777215u, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        cre(h, nX, nY + n, nX + n, nY, nPenStyle, nPenWidth, nColor, a_jPage, a_ParentSymbol);
                        break;

                    // Unlisted types draw nothing. They still return below, so they never fall
                    // through to the diamond call.
                    default:
                        break;
                }
                // Returning here keeps the segment path and the crj fallback mutually exclusive.
                return;
            }
            // Reached only when the pointer is non-null and the int at byte 184 is zero.
            crj(h, a_pData, UploadJsonProject.SeeEntityType.SeE_DIAMOND, a_jPage, a_ParentSymbol);
        }
    }
    /// <summary>
    /// Maps codes 0 to 5 onto PenStyle values in order: none, dot, solid, dash, dash-dot,
    /// dash-dot-dot. Any other code, including negatives, keeps the initial psNone. h is not read.
    /// </summary>
    internal static unsafe PenStyle crp(UploadJsonProject* h, short a_nPenStyle)
    {
        PenStyle result = PenStyle.psNone;
        switch (a_nPenStyle)
        {
            case 0:
                result = PenStyle.psNone;
                break;
            case 1:
                result = PenStyle.psDot;
                break;
            case 2:
                result = PenStyle.psSolid;
                break;
            case 3:
                result = PenStyle.psDash;
                break;
            case 4:
                result = PenStyle.psDashDot;
                break;
            case 5:
                result = PenStyle.psDashDotDot;
                break;
        }
        return result;
    }
    /// <summary>
    /// The option from dck decides the fill. A value of 1 gives bsNone, 2 picks a hatch from the
    /// material value dcl returns, and anything else keeps bsSolid.
    /// </summary>
    internal static unsafe BrushStyle crq(UploadJsonProject* h, CData* a_pData)
    {
        BrushStyle result = BrushStyle.bsSolid;
        uint cOption = dck(a_pData);
        int cMaterial = dcl(a_pData);
        if (cOption == 1)
        {
            result = BrushStyle.bsNone;
        }
        else if (cOption == 2)
        {
            // Material values 4 and 5 both give the diagonal cross. A material outside 0 to 5
            // under option 2 leaves the result at bsSolid.
            switch (cMaterial)
            {
                case 0:
                    result = BrushStyle.bsHorizontal;
                    break;

                case 1:
                    result = BrushStyle.bsVertical;
                    break;

                case 2:
                    result = BrushStyle.bsForwardDiagonal;
                    break;

                case 3:
                    result = BrushStyle.bsBackwardDiagonal;
                    break;

                case 4:
                case 5:
                    result = BrushStyle.bsDiagonalCross;
                    break;
            }
        }
        return result;
    }
    /// <summary>
    /// Asks dda for the value tied to 49152, which is 16384 plus 32768. A result of 16384 means
    /// right and 32768 means center. Every other result, including zero, stays taASNone.
    /// </summary>
    internal static unsafe TextAlign crr(UploadJsonProject* h, CData* a_pData)
    {
        TextAlign result = TextAlign.taASNone;
        int nData = dda(a_pData, 49152);
        switch (nData)
        {
            case 16384:
                result = TextAlign.taASRight;
                break;
            case 32768:
                result = TextAlign.taASCenter;
                break;
        }
        return result;
    }
    /// <summary>
    /// Tests the entity against each class returned by the helper calls, in a fixed order, through
    /// ddq, and the first non-zero test decides the type. Because the chain stops at the first
    /// match, an entity that passes several tests gets the earliest one. Reordering the branches
    /// can change results.
    /// </summary>
    internal static unsafe UploadJsonProject.SeeEntityType crs(UploadJsonProject* h, CDrawObj* a_pEntity)
    {
        UploadJsonProject.SeeEntityType result = UploadJsonProject.SeeEntityType.SeE_ANY;
        if (ddq((CObject*)a_pEntity, dey()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_LINE;
        }
        else if (ddq((CObject*)a_pEntity, dbo()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_RECTANGLE;
        }
        else if (ddq((CObject*)a_pEntity, dds()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_ELLIPSE;
        }
        else if (ddq((CObject*)a_pEntity, dag()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_POLYGON;
        }
        else if (ddq((CObject*)a_pEntity, ddp()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TEXT;
        }
        else if (ddq((CObject*)a_pEntity, dez()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_ARC;
        }
        else if (ddq((CObject*)a_pEntity, dar()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_DIAMOND;
        }
        else if (ddq((CObject*)a_pEntity, deb()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TABLE;
        }
        else if (ddq((CObject*)a_pEntity, ddu()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_PICTURE;
        }
        else if (ddq((CObject*)a_pEntity, ddr()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_RECTANGLE_ROUND;
        }
        else if (ddq((CObject*)a_pEntity, dak()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_PIE;
        }
        else if (ddq((CObject*)a_pEntity, dbr()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TRIANGLE_ISOSCELES_UP;
        }
        else if (ddq((CObject*)a_pEntity, dal()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_PAGE_LINK_OFF;
        }
        else if (ddq((CObject*)a_pEntity, dbp()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TRIANGLE_PERPENDICULAR_RIGHT;
        }
        else if (ddq((CObject*)a_pEntity, ddi()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TRIANGLE_PERPENDICULAR_UP;
        }
        else if (ddq((CObject*)a_pEntity, das()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_PAGE_LINK;
        }
        else if (ddq((CObject*)a_pEntity, dex()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TRIANGLE_ISOSCELES_DOWN;
        }
        else if (ddq((CObject*)a_pEntity, del()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_LINE_PIPE;
        }
        else if (ddq((CObject*)a_pEntity, dbf()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_PAGE_LINK_ON;
        }
        else if (ddq((CObject*)a_pEntity, dah()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_DOT;
        }
        else if (ddq((CObject*)a_pEntity, ddv()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TRIANGLE_PERPENDICULAR_DOWN;
        }
        else if (ddq((CObject*)a_pEntity, dbq()) != 0)
        {
            result = UploadJsonProject.SeeEntityType.SeE_TRIANGLE_PERPENDICULAR_LEFT;
        }
        else
        {
            // Only after all earlier tests fail is the last class checked. A match gives
            // SeE_MULTIPLE_PAGE, and no match leaves SeE_ANY.
            UploadJsonProject.SeeEntityType pLeft;
            if (ddq((CObject*)a_pEntity, dbe()) == 0)
            {
                pLeft = result;
            }
            else
            {
                pLeft = UploadJsonProject.SeeEntityType.SeE_MULTIPLE_PAGE;
            }
            result = pLeft;
        }

        return result;
    }
    /// <summary>
    /// Brings both angles into range and makes the end angle not smaller than the start, writing
    /// back through the pointers. Values above 360 drop whole turns by integer division of the
    /// truncated angle.
    /// </summary>
    internal static unsafe void cru(UploadJsonProject* h, double* a_nStartAngle, double* a_nEndAngle)
    {
        double nTmpAngle = *a_nEndAngle;
        // Worked example: 725.5 truncates to 725, 725 / 360 * 360 is 720, so the angle becomes
        // 5.5. Exactly 360 is left unchanged, and negative angles are not adjusted.
        if (nTmpAngle > 360.0)
        {
            *a_nEndAngle = nTmpAngle - (double)((int)nTmpAngle / 360 * 360);
        }
        nTmpAngle = *a_nStartAngle;
        if (nTmpAngle > 360.0)
        {
            *a_nStartAngle = nTmpAngle - (double)((int)nTmpAngle / 360 * 360);
        }
        nTmpAngle = *a_nEndAngle;
        double nTmpAngle2 = *a_nStartAngle;
        // When the end lies before the start, one full turn is added to the end. For start 300 and
        // end 30 this gives 300 + 360 - 270 = 390, and the early return keeps the equal-angle case
        // from running.
        if (nTmpAngle < nTmpAngle2)
        {
            *a_nEndAngle = nTmpAngle2 + 360.0 - (nTmpAngle2 - nTmpAngle);
            return;
        }
        // Equal angles are treated as a full circle and replaced by 0 to 360.
        if (nTmpAngle == nTmpAngle2)
        {
            *a_nStartAngle = 0.0;
            *a_nEndAngle = 360.0;
        }
    }
    /// <summary>
    /// Returns true only when deo finds a_nDbCounter in the connection set and dep then reports
    /// type 19500 or 19505. Every other outcome returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool crx(UploadJsonProject* h, CCADDoc* a_pCADDoc, int a_nDbCounter)
    {
        bool bRet = false;
        // The connection set pointer is read from byte 60 of the object that dcb returns for the
        // document.
        CConnectionSet* pCurrentKConnectionSet = *(CConnectionSet**)((byte*)dcb(a_pCADDoc) + 60);
        if (deo(pCurrentKConnectionSet, a_nDbCounter) != 0)
        {
            int nType = dep(pCurrentKConnectionSet);
            if (nType == 19500 || nType == 19505)
            {
                bRet = true;
            }
        }
        return bRet;
    }
    /// <summary>
    /// Returns the address of element nIndex. The element count is read from byte 8 of h and the
    /// array base from byte 4. An index below 0 or not below the count goes to
    /// AfxThrowInvalidArgException.
    /// </summary>
    internal static unsafe CDataWireProperty** cry(aso* h, int nIndex)
    {
        if ((nIndex >= 0) && (nIndex < *(int*)((byte*)h + 8)))
        {
            return *(CDataWireProperty***)((byte*)h + 4) + nIndex;
        }

        AfxThrowInvalidArgException();
        return null;
    }
    internal static unsafe void crz(asp* h, __POSITION** rPosition, ATL.bm* rKey, CDataWireProperty** rValue)
    {
        ddt((CMapStringToPtr*)h, rPosition, rKey, (void**)rValue);
    }
    /// <summary>
    /// Reads the same count field at byte 8 that cse and csg use to bound the array.
    /// </summary>
    internal static unsafe int csd(ass* h)
    {
        return *(int*)((byte*)h + 8);
    }
    /// <summary>
    /// Same bounds rule as cry, but over 16-byte WPt elements. For example, with a count of 3,
    /// index 3 is rejected and index 2 returns base + 2.
    /// </summary>
    internal static unsafe WPt* cse(ass* h, int nIndex)
    {
        if ((nIndex >= 0) && (nIndex < *(int*)((byte*)h + 8)))
        {
            return *(WPt**)((byte*)h + 4) + nIndex;
        }

        AfxThrowInvalidArgException();
        return null;
    }
    /// <summary>
    /// Bit 0 of the int at byte 24 of the archive chooses the direction. When it is clear, the
    /// count at byte 8 is passed to cxs; when it is set, a count comes from cxr and is passed to
    /// cta first. The element transfer through ctk follows in both cases.
    /// </summary>
    internal static unsafe void csg(ass* h, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            cxs(A_0, (uint)(*(int*)((byte*)h + 8)));
        }
        else
        {
            // cta must run before ctk, because ctk is given the pointer at byte 4 and the count at
            // byte 8 as they stand after cta returns.
            uint nCount = cxr(A_0);
            cta(h, (int)nCount, -1);
        }
        ctk(A_0, *(WPt**)((byte*)h + 4), *(int*)((byte*)h + 8));
    }
    internal static unsafe void csj(ahs* h, int key, int newValue)
    {
        *ctb(h, key) = newValue;
    }
    internal static unsafe void cso(asn* h, CData* key, [MarshalAs(UnmanagedType.U1)] bool newValue)
    {
        *cte(h, key) = newValue;
    }
    internal static unsafe void cst(asx* h, CDataWireProperty* key, [MarshalAs(UnmanagedType.U1)] bool newValue)
    {
        *cth(h, key) = newValue;
    }
    /// <summary>
    /// Moves nCount 16-byte WPt elements between the array and the archive. The bit 0 test at byte
    /// 24 picks between the cxq branch and the cxp branch. A count of zero does nothing, even with
    /// a null pointer.
    /// </summary>
    internal static unsafe void ctk(CArchive* ar, WPt* pElements, int nCount)
    {
        // A null array is only an error when there is something to transfer.
        if ((nCount != 0) && (pElements == null))
        {
            AfxThrowInvalidArgException();
        }

        uint nBytesRemaining;
        WPt* pBytesNow;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            nBytesRemaining = (uint)nCount;
            pBytesNow = pElements;
            while (nBytesRemaining != 0)
            {
                // Chunks hold at most 134217727 elements, so a chunk's byte size, 134217727 * 16 =
                // 2147483632, stays within uint and below 2^31. For example, 200,000,000 elements
                // go in two chunks, 134217727 and then 65782273.
                uint bytesNow = (nBytesRemaining >= 134217727U) ? 134217727U : nBytesRemaining;
                uint uiTmp = bytesNow * 16U;
                cxq(ar, (void*)pBytesNow, uiTmp);

                nBytesRemaining -= bytesNow;
                pBytesNow += bytesNow;
            }
            return;
        }

        nBytesRemaining = (uint)nCount;
        pBytesNow = pElements;
        while (nBytesRemaining != 0)
        {
            uint bytesNow = (nBytesRemaining >= 134217727U) ? 134217727U : nBytesRemaining;
            uint nBytesRead = bytesNow * 16U;

            uint uiTmp = cxp(ar, (void*)pBytesNow, nBytesRead);

            // In this branch cxp reports a byte count. Any shortfall from the requested size
            // raises AfxThrowArchiveException with code 3, and no later chunk is processed.
            if (uiTmp != nBytesRead)
            {
                AfxThrowArchiveException(3, 0);
                return;
            }
            nBytesRemaining -= bytesNow;
            pBytesNow += bytesNow;
        }
    }
    /// <summary>
    /// Same chunked transfer as ctk, for 4-byte CData pointer slots. The chunk limit is 536870911
    /// elements, and 536870911 * 4 = 2147483644 bytes still fits.
    /// </summary>
    internal static unsafe void ctl(CArchive* ar, CData** pElements, int nCount)
    {
        if ((nCount != 0) && (pElements == null))
        {
            AfxThrowInvalidArgException();
        }

        uint nBytesRemaining;
        CData** pBytesNow;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            nBytesRemaining = (uint)nCount;
            CData** pElement = pElements;
            while (nBytesRemaining != 0)
            {
                uint nBytesNow2 = (nBytesRemaining >= 536870911U) ? 536870911U : nBytesRemaining;

                cxq(ar, (void*)pElement, nBytesNow2 * 4U);

                nBytesRemaining -= nBytesNow2;
                pElement += nBytesNow2;
            }
            return;
        }

        nBytesRemaining = (uint)nCount;
        pBytesNow = pElements;
        while (nBytesRemaining != 0)
        {
            uint nBytesNow2 = (nBytesRemaining >= 536870911U) ? 536870911U : nBytesRemaining;
            uint nBytesRead = nBytesNow2 * 4U;

            uint uiTmp = cxp(ar, (void*)pBytesNow, nBytesRead);
            if (uiTmp != nBytesRead)
            {
                AfxThrowArchiveException(3, 0);
                return;
            }
            nBytesRemaining -= nBytesNow2;
            pBytesNow += nBytesNow2;
        }
    }
    /// <summary>
    /// Same chunked transfer for one-byte bool elements, so the element count is also the byte
    /// count, and chunks are capped at 2147483647.
    /// </summary>
    internal static unsafe void ctm(CArchive* ar, bool* pElements, int nCount)
    {
        if ((nCount != 0) && (pElements == null))
        {
            AfxThrowInvalidArgException();
        }

        uint nBytesRemaining;
        bool* pBytesNow;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            nBytesRemaining = (uint)nCount;
            bool* pElement = pElements;
            while (nBytesRemaining != 0)
            {
                uint nBytesNow2 = (nBytesRemaining >= 2147483647U) ? 2147483647U : nBytesRemaining;

                cxq(ar, (void*)pElement, nBytesNow2);

                nBytesRemaining -= nBytesNow2;
                pElement += nBytesNow2;
            }
            return;
        }

        nBytesRemaining = (uint)nCount;
        pBytesNow = pElements;
        while (nBytesRemaining != 0)
        {
            uint nBytesNow2 = (nBytesRemaining >= 2147483647U) ? 2147483647U : nBytesRemaining;
            uint nBytesRead = nBytesNow2;

            uint uiTmp = cxp(ar, (void*)pBytesNow, nBytesRead);
            if (uiTmp != nBytesRead)
            {
                AfxThrowArchiveException(3, 0);
                return;
            }
            nBytesRemaining -= nBytesNow2;
            pBytesNow += nBytesNow2;
        }
    }
    /// <summary>
    /// Same as ctl, with 4-byte CDataWireProperty pointer slots and the same 536870911-element
    /// chunk cap.
    /// </summary>
    internal static unsafe void ctn(CArchive* ar, CDataWireProperty** pElements, int nCount)
    {
        if ((nCount != 0) && (pElements == null))
        {
            AfxThrowInvalidArgException();
        }

        uint nBytesRemaining;
        CDataWireProperty** pBytesNow;
        if ((*(int*)((byte*)ar + 24) & 1) == 0)
        {
            nBytesRemaining = (uint)nCount;
            CDataWireProperty** pElement = pElements;
            while (nBytesRemaining != 0)
            {
                uint nBytesNow2 = (nBytesRemaining >= 536870911U) ? 536870911U : nBytesRemaining;

                cxq(ar, (void*)pElement, nBytesNow2 * 4U);

                nBytesRemaining -= nBytesNow2;
                pElement += nBytesNow2;
            }
            return;
        }

        nBytesRemaining = (uint)nCount;
        pBytesNow = pElements;
        while (nBytesRemaining != 0)
        {
            uint nBytesNow2 = (nBytesRemaining >= 536870911U) ? 536870911U : nBytesRemaining;
            uint nBytesRead = nBytesNow2 * 4U;

            uint uiTmp = cxp(ar, (void*)pBytesNow, nBytesRead);
            if (uiTmp != nBytesRead)
            {
                AfxThrowArchiveException(3, 0);
                return;
            }
            nBytesRemaining -= nBytesNow2;
            pBytesNow += nBytesNow2;
        }
    }
    /// <summary>
    /// Compares the first four bytes of the two slots, which are the stored pointer values read as
    /// ints. It returns 1 when they match and 0 otherwise. A null slot address is passed to
    /// AfxThrowInvalidArgException.
    /// </summary>
    internal static unsafe int ctv(CData** pElement1, CData** pElement2)
    {
        if ((pElement1 == null) || (pElement2 == null))
        {
            AfxThrowInvalidArgException();
        }

        if (*(int*)pElement1 != *(int*)pElement2)
        {
            return 0;
        }
        return 1;
    }
    /// <summary>
    /// Returns 1 when the two pointed-to ints are equal and 0 otherwise. Either pointer being null
    /// is passed to AfxThrowInvalidArgException first.
    /// </summary>
    internal static unsafe int ctx(int* pElement1, int* pElement2)
    {
        if ((pElement1 == null) || (pElement2 == null))
        {
            AfxThrowInvalidArgException();
        }
        if (*pElement1 != *pElement2)
        {
            return 0;
        }
        return 1;
    }
    /// <summary>
    /// Same test as ctv, for CDataWireProperty slots.
    /// </summary>
    internal static unsafe int ctz(CDataWireProperty** pElement1, CDataWireProperty** pElement2)
    {
        if ((pElement1 == null) || (pElement2 == null))
        {
            AfxThrowInvalidArgException();
        }
        if (*(int*)pElement1 != *(int*)pElement2)
        {
            return 0;
        }
        return 1;
    }
    /// <summary>
    /// These six setters each write the key into the first field of the association or pair and
    /// return the same pointer, so a call can be used inline. No other field is touched.
    /// </summary>
    internal static unsafe asx.CAssoc* cua(asx.CAssoc* h, CDataWireProperty* key)
    {
        *(CDataWireProperty**)h = key;
        return h;
    }
    internal static unsafe asn.CAssoc* cub(asn.CAssoc* h, CData* key)
    {
        *(CData**)h = key;
        return h;
    }
    internal static unsafe ahs.CAssoc* cuc(ahs.CAssoc* h, int key)
    {
        *(int*)h = key;
        return h;
    }
    internal static unsafe asx.CPair* cud(asx.CPair* h, CDataWireProperty* keyval)
    {
        *(CDataWireProperty**)h = keyval;
        return h;
    }
    internal static unsafe asn.CPair* cue(asn.CPair* h, CData* keyval)
    {
        *(CData**)h = keyval;
        return h;
    }
    internal static unsafe ahs.CPair* cuf(ahs.CPair* h, int keyval)
    {
        *(int*)h = keyval;
        return h;
    }
    /// <summary>
    /// Converts the signed count to uint and forwards to the overload that takes an unsigned count.
    /// A negative count becomes a very large unsigned value.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void __ehvec_dtor(void* ptr, uint size, int count, delegate*<void*, void> destructor)
    {
        __ehvec_dtor(ptr, size, (uint)count, destructor);
    }
    /// <summary>
    /// When the pointer field bjv is set, it is read as a GCHandle value and returned boxed as a
    /// ValueType. Otherwise null is returned.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType cuh()
    {
        if (bjv != null)
        {
            IntPtr value = new IntPtr(bjv);
            return (ValueType)GCHandle.FromIntPtr(value);
        }

        return null;
    }
    /// <summary>
    /// bjv is cleared before cuj is called, so cuh returns null from then on.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void cui(object value)
    {
        bjv = null;
        cuj(value);
    }

    /// <summary>
    /// Reports whether cuk currently yields a non-null object.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool cum()
    {
        return cuk() != null;
    }

    /// <summary>
    /// Creates the shared object through cui the first time, or whenever cuk returns null, and
    /// resets the counter before incrementing it. For example, two calls leave bjw at 2. Each call
    /// is meant to be matched by one call to cuo.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void cun()
    {
        if (!cum())
        {
            cui(new object());
            bjw = 0;
        }
        bjw++;
    }

    /// <summary>
    /// Decrements the counter set up by cun. When it reaches zero, cul is called. For example,
    /// after two cun calls, the second cuo triggers cul.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void cuo()
    {
        bjw--;
        if (bjw == 0)
        {
            cul();
        }
    }

    /// <summary>
    /// Takes the Monitor lock on the object from cuk, which throws if that object is null. The lock
    /// is held until Monitor.Exit is called on the same object by the same thread.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void cup()
    {
        Monitor.Enter(cuk());
    }
}
