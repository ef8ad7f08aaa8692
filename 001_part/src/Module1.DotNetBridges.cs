/*
 * Static helpers let managed code drive objects laid out in native memory, reaching their fields
 * through raw pointers at fixed byte offsets. Each CDotNet wrapper holds one pointer to its inner
 * object at offset 0; Destroy functions destruct and free that object, and the Delete functions
 * destruct it and free it only when bit 0 of the flag is set. The MFC-style array helpers read the
 * data pointer at offset 4 and the count at offset 8, and both serializers choose direction from
 * bit 0 of the archive word at offset 24. Managed dialogs are tied to native objects by storing a
 * GCHandle's IntPtr in the object's first pointer slot, so Create must come before Get or Set and
 * Free must come last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// Only the first int of h is written, and it is set to zero; A_0 is never read. The same
    /// pointer h is returned so calls can be chained.
    /// </summary>
    internal static unsafe std._Container_base12* ContainerBaseAssign(std._Container_base12* h, std._Container_base12* A_0)
    {
        *(int*)h = 0;
        return h;
    }

    /// <summary>
    /// Copies the first int of the parent into the iterator. A null parent leaves the iterator
    /// unchanged.
    /// </summary>
    internal static unsafe void IteratorBaseAdopt(std._Iterator_base12* h, std._Container_base12* _Parent)
    {
        if (_Parent != null)
        {
            *(int*)h = *(int*)_Parent;
        }
    }

    /// <summary>
    /// The member that gets destroyed starts 4 bytes into the pair, and its address goes to cxb.
    /// </summary>
    internal static unsafe void DestructCntPair(CCntPair* h)
    {
        cxb((ATL.bm*)((byte*)h + 4));
    }

    /// <summary>
    /// The same 4-byte offset is used as in DestructCntPair, and cxb receives that inner address.
    /// </summary>
    internal static unsafe void DestructLayerInfo(LayerInfo* h)
    {
        cxb((ATL.bm*)((byte*)h + 4));
    }

    /// <summary>
    /// The inner pointer sits at offset 0 of the wrapper. A null pointer is skipped, so it is fine
    /// to destroy a wrapper that never got an inner object.
    /// </summary>
    internal static unsafe void DestroyDotNetMergeDirectoryLibrary(CDotNetMergeDirectoryLibrary* h)
    {
        MergeDirectoryLibrary* library = *(MergeDirectoryLibrary**)h;
        if (library != null)
        {
            DestructMergeDirectoryLibrary(library);
            delete((void*)library, 1u);
        }
    }

    /// <summary>
    /// The destructor always runs; bit 0 of A_0 decides whether the memory is freed as well. For
    /// example, A_0 = 0 only destructs and A_0 = 1 destructs and frees, and h is returned either
    /// way.
    /// </summary>
    internal static unsafe void* DeleteMergeDirectoryLibrary(MergeDirectoryLibrary* h, uint A_0)
    {
        DestructMergeDirectoryLibrary(h);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)h, 1u);
        }
        return (void*)h;
    }

    internal static unsafe void DestroyDotNetMergeSymbolLibrary(CDotNetMergeSymbolLibrary* h)
    {
        MergeSymbolLibrary* library = *(MergeSymbolLibrary**)h;
        if (library != null)
        {
            DestructMergeSymbolLibrary(library);
            delete((void*)library, 1u);
        }
    }

    internal static unsafe void* DeleteMergeSymbolLibrary(MergeSymbolLibrary* h, uint A_0)
    {
        DestructMergeSymbolLibrary(h);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)h, 1u);
        }
        return (void*)h;
    }

    internal static unsafe void DestroyDotNetMergeEquipmentLibrary(CDotNetMergeEquipmentLibrary* h)
    {
        MergeEquipmentLibrary* library = *(MergeEquipmentLibrary**)h;
        if (library != null)
        {
            DestructMergeEquipmentLibrary(library);
            delete((void*)library, 1u);
        }
    }

    internal static unsafe void* DeleteMergeEquipmentLibrary(MergeEquipmentLibrary* h, uint A_0)
    {
        DestructMergeEquipmentLibrary(h);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)h, 1u);
        }
        return (void*)h;
    }

    internal static unsafe void DestroyDotNetCompareProjects(CDotNetCompareProjects* h)
    {
        CompareSeeProjects* projects = *(CompareSeeProjects**)h;
        if (projects != null)
        {
            DestructCompareSeeProjects(projects);
            delete((void*)projects, 1u);
        }
    }

    internal static unsafe void* DeleteCompareSeeProjects(CompareSeeProjects* h, uint A_0)
    {
        DestructCompareSeeProjects(h);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)h, 1u);
        }
        return (void*)h;
    }

    /// <summary>
    /// Returns true when cyb gives any nonzero result for the two strings.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringDiffers(ATL.bm* str1, char* psz2)
    {
        return cyb(str1, psz2) != 0;
    }

    /// <summary>
    /// Before comparing, str2 goes through cxd to get the form that cyb accepts as its second
    /// argument.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringDiffers(ATL.bm* str1, ATL.bm* str2)
    {
        return cyb(str1, cxd((ATL.ff*)str2)) != 0;
    }

    /// <summary>
    /// This is the inverse of StringDiffers: true only when cyb returns exactly zero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringEquals(ATL.bm* str1, char* psz2)
    {
        return cyb(str1, psz2) == 0;
    }

    /// <summary>
    /// The int at offset 8 holds the element count, the same field that every bounds check below
    /// uses.
    /// </summary>
    internal static unsafe int GetIntArraySize(kx* h)
    {
        return *(int*)((byte*)h + 8);
    }

    /// <summary>
    /// The index is captured before cby runs, so the return value is the count from before the
    /// call. For example, on a 3-element array cby gets index 3 and the method returns 3.
    /// </summary>
    internal static unsafe int AddToIntArray(kx* h, int newElement)
    {
        int index = *(int*)((byte*)h + 8);
        cby(h, index, newElement);
        return index;
    }

    /// <summary>
    /// Elements are 4 bytes apart, starting at the pointer stored at offset 4. A negative index or
    /// one at or beyond the count goes to AfxThrowInvalidArgException, and the null return comes
    /// after that call.
    /// </summary>
    internal static unsafe int* GetIntArrayElement(kx* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (int*)(*(byte**)((byte*)h + 4) + nIndex * 4);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// When bit 0 is clear, the current count is passed out through cxs. Otherwise cxr supplies a
    /// count, which cbw applies to the array (with -1) before the elements move. That way the data
    /// pointer and count read afterwards match the loaded size.
    /// </summary>
    internal static unsafe void SerializeIntArray(kx* h, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            cxs(A_0, (uint)(*(int*)((byte*)h + 8)));
        }
        else
        {
            uint count = cxr(A_0);
            cbw(h, (int)count, -1);
        }
        // The data pointer and count are read again here, after any resize made in the loading
        // branch.
        SerializeIntElements(A_0, *(int**)((byte*)h + 4), *(int*)((byte*)h + 8));
    }

    internal static unsafe int GetIdTextArraySize(aid* h)
    {
        return *(int*)((byte*)h + 8);
    }

    /// <summary>
    /// CIdText entries are 12 bytes apart, so index 2 is at byte 24 of the buffer. The bounds rule
    /// is the same as for the int array.
    /// </summary>
    internal static unsafe CIdText* GetIdTextArrayElement(aid* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (CIdText*)(*(byte**)((byte*)h + 4) + nIndex * 12);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// This follows the same order as SerializeIntArray: the count is handled first, through cxs or
    /// cxr and cbz, and then the elements.
    /// </summary>
    internal static unsafe void SerializeIdTextArray(aid* h, CArchive* A_0)
    {
        if ((*(int*)((byte*)A_0 + 24) & 1) == 0)
        {
            cxs(A_0, (uint)(*(int*)((byte*)h + 8)));
        }
        else
        {
            uint count = cxr(A_0);
            cbz(h, (int)count, -1);
        }
        SerializeIdTextElements(A_0, *(CIdText**)((byte*)h + 4), *(int*)((byte*)h + 8));
    }

    /// <summary>
    /// This has the same checks and address arithmetic as GetIntArrayElement.
    /// </summary>
    internal static unsafe int* IntArrayElementAt(kx* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (int*)(*(byte**)((byte*)h + 4) + nIndex * 4);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe CIdText* IdTextArrayElementAt(aid* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (CIdText*)(*(byte**)((byte*)h + 4) + nIndex * 12);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// A null buffer is rejected only when nCount is nonzero, so an empty array with no buffer
    /// passes through and the loop never runs.
    /// </summary>
    internal static unsafe void SerializeIntElements(CArchive* ar, int* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        bool storing = (*(int*)((byte*)ar + 24) & 1) == 0;
        uint remaining = (uint)nCount;
        byte* elements = (byte*)pElements;
        while (remaining > 0u)
        {
            // The cap keeps each byte count within 32 bits: 536870911 × 4 = 2147483644, which is
            // below 2^31. A count of 3 makes a single chunk of 12 bytes.
            uint chunk = remaining >= 536870911u ? 536870911u : remaining;
            uint bytes = chunk * 4u;
            if (storing)
            {
                cxq(ar, (void*)elements, bytes);
            }
            else if (cxp(ar, (void*)elements, bytes) != bytes)
            {
                AfxThrowArchiveException(3, 0);
                return;
            }
            // The count and the byte cursor move forward together, so the next chunk starts right
            // after the bytes just transferred.
            remaining -= chunk;
            elements += bytes;
        }
    }

    internal static unsafe void SerializeIdTextElements(CArchive* ar, CIdText* pElements, int nCount)
    {
        if (nCount != 0 && pElements == null)
        {
            AfxThrowInvalidArgException();
        }
        bool storing = (*(int*)((byte*)ar + 24) & 1) == 0;
        uint remaining = (uint)nCount;
        byte* elements = (byte*)pElements;
        while (remaining > 0u)
        {
            // With 12-byte elements the cap is 178956970, because 178956970 × 12 = 2147483640
            // stays below 2^31.
            uint chunk = remaining >= 178956970u ? 178956970u : remaining;
            uint bytes = chunk * 12u;
            if (storing)
            {
                cxq(ar, (void*)elements, bytes);
            }
            else if (cxp(ar, (void*)elements, bytes) != bytes)
            {
                AfxThrowArchiveException(3, 0);
                return;
            }
            remaining -= chunk;
            elements += bytes;
        }
    }

    /// <summary>
    /// The application pointer is read from offset 4 of the module state.
    /// </summary>
    internal static unsafe CWinApp* AfxGetApp()
    {
        return *(CWinApp**)((byte*)AfxGetModuleState() + 4);
    }

    /// <summary>
    /// h itself is not written; the only work is passing the application pointer to czi.
    /// </summary>
    internal static unsafe CWaitCursor* ConstructWaitCursor(CWaitCursor* h)
    {
        czi(*(CWinApp**)((byte*)AfxGetModuleState() + 4));
        return h;
    }

    /// <summary>
    /// Same pattern as the other Destroy functions, except that the inner object is torn down by
    /// clp and freed with size 32.
    /// </summary>
    internal static unsafe void DestroyDotNetPanelThermalDissipation(CDotNetPanelThermalDissipation* h)
    {
        PanelThermalDissipation* dissipation = *(PanelThermalDissipation**)h;
        if (dissipation != null)
        {
            clp(dissipation);
            delete((void*)dissipation, 32u);
        }
    }

    internal static unsafe void* DeletePanelThermalDissipation(PanelThermalDissipation* h, uint A_0)
    {
        clp(h);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)h, 32u);
        }
        return (void*)h;
    }

    /// <summary>
    /// Goes through the inner object to its managed dialog; see SetThermalActiveConfiguration.
    /// </summary>
    internal static unsafe void SetPanelThermalActiveFilter(CDotNetPanelThermalDissipation* h, int nActiveFilter)
    {
        SetThermalActiveConfiguration(*(PanelThermalDissipation**)h, nActiveFilter);
    }

    /// <summary>
    /// No copy is made: the caption map is embedded 4 bytes into the inner object, right after the
    /// GCHandle slot at offset 0.
    /// </summary>
    internal static unsafe CMapStringToString* GetPanelThermalCaptionMap(CDotNetPanelThermalDissipation* h)
    {
        return (CMapStringToString*)(*(byte**)h + 4);
    }

    internal static unsafe void GetPanelThermalPowerDissipation(CDotNetPanelThermalDissipation* h, CStringArray* pArrayOfStrings)
    {
        CopyThermalPowerDissipation(*(PanelThermalDissipation**)h, pArrayOfStrings);
    }

    internal static unsafe void GetPanelThermalConfigurationInfo(CDotNetPanelThermalDissipation* h, CStringArray* pArrayOfStrings)
    {
        CopyThermalConfigurationInfo(*(PanelThermalDissipation**)h, pArrayOfStrings);
    }

    /// <summary>
    /// Returns false only when czf reports 1 and the character at position 0 equals ch2; every
    /// other case counts as different.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StringDiffers(ATL.bm* str1, [MarshalAs(UnmanagedType.U2)] char ch2)
    {
        return !(czf((ATL.ff*)str1) == 1 && czg((ATL.ff*)str1, 0) == ch2);
    }

    /// <summary>
    /// Freed with size 16, which covers the handle slot and the three int fields that
    /// ShowPartnumberConfigurator uses.
    /// </summary>
    internal static unsafe void DestroyDotNetPartnumberConfigurator(CDotNetPartnumberConfigurator* h)
    {
        PartnumberConfigurator* configurator = *(PartnumberConfigurator**)h;
        if (configurator != null)
        {
            DestructPartnumberConfigurator(configurator);
            delete((void*)configurator, 16u);
        }
    }

    internal static unsafe void* DeletePartnumberConfigurator(PartnumberConfigurator* h, uint A_0)
    {
        DestructPartnumberConfigurator(h);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)h, 16u);
        }
        return (void*)h;
    }

    internal static unsafe void GetDotNetPartnumberConfigurations(CDotNetPartnumberConfigurator* h, CStringArray* pArrayOfStrings)
    {
        CopyPartnumberConfigurations(*(PartnumberConfigurator**)h, pArrayOfStrings);
    }

    internal static unsafe void SetDotNetPartnumberConfigurations(CDotNetPartnumberConfigurator* h, CStringArray* pArrayOfStrings)
    {
        SetPartnumberConfigurations(*(PartnumberConfigurator**)h, pArrayOfStrings);
    }

    internal static unsafe void SetDotNetPartnumberCaptions(CDotNetPartnumberConfigurator* h, CMapStringToString* pMapOfCaptions)
    {
        cnt(*(PartnumberConfigurator**)h, pMapOfCaptions);
    }

    internal static unsafe CDotNetUploadJsonProject* ConstructDotNetUploadJsonProject(CDotNetUploadJsonProject* h, CCADWorkspace* a_pCADWorkspace)
    {
        UploadJsonProject* project = (UploadJsonProject*)@new(4u);
        bool constructed = false;
        UploadJsonProject* result;
        try
        {
            result = project != null ? ConstructUploadJsonProject(project, a_pCADWorkspace) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void*)project, 4u);
            }
        }
        *(UploadJsonProject**)h = result;
        return h;
    }

    internal static unsafe void DestroyDotNetUploadJsonProject(CDotNetUploadJsonProject* h)
    {
        UploadJsonProject* project = *(UploadJsonProject**)h;
        if (project != null)
        {
            DestructUploadJsonProject(project);
            delete((void*)project, 4u);
        }
    }

    internal static unsafe void* DeleteUploadJsonProject(UploadJsonProject* h, uint A_0)
    {
        DestructUploadJsonProject(h);
        if ((A_0 & 1u) != 0u)
        {
            delete((void*)h, 4u);
        }
        return (void*)h;
    }

    /// <summary>
    /// Passes the inner object and the result string to cql and returns its int unchanged.
    /// </summary>
    internal static unsafe int RunDotNetUploadJsonProject(CDotNetUploadJsonProject* h, ATL.bm* a_strFileResult)
    {
        return cql(*(UploadJsonProject**)h, a_strFileResult);
    }

    internal static unsafe void DestructMergeDirectoryLibrary(MergeDirectoryLibrary* h)
    {
    }

    internal static unsafe void DestructMergeSymbolLibrary(MergeSymbolLibrary* h)
    {
    }

    internal static unsafe void DestructMergeEquipmentLibrary(MergeEquipmentLibrary* h)
    {
    }

    internal static unsafe void DestructCompareSeeProjects(CompareSeeProjects* h)
    {
    }

    /// <summary>
    /// The stored IntPtr is turned back into a GCHandle and its target is cast to the dialog type.
    /// This fails once FreeMergeProjectsDialog has nulled the slot, because GCHandle.FromIntPtr
    /// throws on a zero pointer.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe SeeCompareProjects.SeeMergeProjectsDialog GetMergeProjectsDialog(aoq* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        return (SeeCompareProjects.SeeMergeProjectsDialog)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMergeProjectsDialog(aoq* h)
    {
        // The slot is nulled after Free so that the freed handle value is not used again.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Free();
        *(void**)h = null;
    }

    /// <summary>
    /// GCHandle.Alloc creates a normal handle, so the garbage collector keeps the dialog alive
    /// until the matching Free call.
    /// </summary>
    internal static unsafe aoq* CreateMergeProjectsDialogHandle(aoq* h, SeeCompareProjects.SeeMergeProjectsDialog t)
    {
        *(void**)h = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return h;
    }

    [SecuritySafeCritical]
    internal static unsafe SeeDatabaseControls.SeeMergeEquipmentsDialog GetMergeEquipmentsDialog(aor* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        return (SeeDatabaseControls.SeeMergeEquipmentsDialog)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeMergeEquipmentsDialog(aor* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Free();
        *(void**)h = null;
    }

    internal static unsafe aor* CreateMergeEquipmentsDialogHandle(aor* h, SeeDatabaseControls.SeeMergeEquipmentsDialog t)
    {
        *(void**)h = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return h;
    }

    [SecuritySafeCritical]
    internal static unsafe SeeDatabaseControls.SeeMergeSymbolsDialog GetMergeSymbolsDialog(aos* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        return (SeeDatabaseControls.SeeMergeSymbolsDialog)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMergeSymbolsDialog(aos* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Free();
        *(void**)h = null;
    }

    internal static unsafe aos* CreateMergeSymbolsDialogHandle(aos* h, SeeDatabaseControls.SeeMergeSymbolsDialog t)
    {
        *(void**)h = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return h;
    }

    [SecuritySafeCritical]
    internal static unsafe SeeDatabaseControls.SeeMergeDirectoriesDialog GetMergeDirectoriesDialog(aot* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        return (SeeDatabaseControls.SeeMergeDirectoriesDialog)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMergeDirectoriesDialog(aot* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Free();
        *(void**)h = null;
    }

    internal static unsafe aot* CreateMergeDirectoriesDialogHandle(aot* h, SeeDatabaseControls.SeeMergeDirectoriesDialog t)
    {
        *(void**)h = GCHandle.ToIntPtr(GCHandle.Alloc(t)).ToPointer();
        return h;
    }

    /// <summary>
    /// czl is called with the key, and its result is passed to cxa together with the new value.
    /// </summary>
    internal static unsafe void SetMapValue(CMapStringToString* h, char* key, char* newValue)
    {
        cxa(czl(h, key), newValue);
    }

    /// <summary>
    /// The PanelThermalDissipation pointer is treated as the handle slot, because offset 0 of that
    /// object holds the GCHandle.
    /// </summary>
    internal static unsafe void SetThermalActiveConfiguration(PanelThermalDissipation* h, int nActiveFilter)
    {
        GetThermalDissipationDialog((aqa*)h).ActiveConfiguration = nActiveFilter;
    }

    /// <summary>
    /// The managed list of power dissipation entries is copied into the native string array by bqw.
    /// </summary>
    internal static unsafe void CopyThermalPowerDissipation(PanelThermalDissipation* h, CStringArray* pArrayOfStrings)
    {
        bqw(GetThermalDissipationDialog((aqa*)h).ListOfPowerDissipation, pArrayOfStrings);
    }

    internal static unsafe void CopyThermalConfigurationInfo(PanelThermalDissipation* h, CStringArray* pArrayOfStrings)
    {
        bqw(GetThermalDissipationDialog((aqa*)h).GetConfigurationInfo(), pArrayOfStrings);
    }

    [SecuritySafeCritical]
    internal static unsafe SeePanelThermalDissipation.SeePanelThermalDissipationDialog GetThermalDissipationDialog(aqa* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        return (SeePanelThermalDissipation.SeePanelThermalDissipationDialog)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe aqa* SetThermalDissipationDialog(aqa* h, SeePanelThermalDissipation.SeePanelThermalDissipationDialog t)
    {
        // Only the handle's target is replaced; the handle value stored in the slot stays the
        // same, so earlier Get calls and later ones resolve the same handle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Target = t;
        return h;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeThermalDissipationDialog(aqa* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Free();
        *(void**)h = null;
    }

    /// <summary>
    /// The handle is created with a null target, so a dialog has to be attached through
    /// SetThermalDissipationDialog before Get returns anything usable.
    /// </summary>
    [SecuritySafeCritical]
    [DebuggerStepThrough]
    internal static unsafe aqa* CreateThermalDissipationDialogHandle(aqa* h)
    {
        *(void**)h = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return h;
    }

    /// <summary>
    /// The count at offset 12 decides the result. A non-empty map gives the -1 start position and
    /// an empty map gives null. For example, with count 0 an iteration loop ends at once.
    /// </summary>
    internal static unsafe __POSITION* GetStringMapStartPosition(CMapStringToString* h)
    {
        return (__POSITION*)(*(int*)((byte*)h + 12) != 0 ? -1 : 0);
    }

    /// <summary>
    /// Only the dialog handle is released; the int fields at offsets 4 to 12 need no cleanup.
    /// </summary>
    internal static unsafe void DestructPartnumberConfigurator(PartnumberConfigurator* h)
    {
        FreePartnumberConfiguratorDialog((arg*)h);
    }

    internal static unsafe void CopyPartnumberConfigurations(PartnumberConfigurator* h, CStringArray* pArrayOfStrings)
    {
        bqw(GetPartnumberConfiguratorDialog((arg*)h).ListOfConfiguration, pArrayOfStrings);
    }

    internal static unsafe void SetPartnumberConfigurations(PartnumberConfigurator* h, CStringArray* pArrayOfStrings)
    {
        // bqx builds the managed list from the native string array, and that list replaces the
        // dialog's configuration list.
        GetPartnumberConfiguratorDialog((arg*)h).ListOfConfiguration = bqx(pArrayOfStrings);
    }

    /// <summary>
    /// Offset 4 holds the selection id, and offsets 8 and 12 hold the flags for editing and for the
    /// spreadsheet editor. A zero flag turns the matching feature off, but a nonzero flag never
    /// turns it on. The id is written back and 1 returned only when the dialog closes with OK;
    /// otherwise 0 is returned and the stored id stays as it was.
    /// </summary>
    internal static unsafe int ShowPartnumberConfigurator(PartnumberConfigurator* h)
    {
        GetPartnumberConfiguratorDialog((arg*)h).SelectionId = *(int*)((byte*)h + 4);
        if (*(int*)((byte*)h + 8) == 0)
        {
            GetPartnumberConfiguratorDialog((arg*)h).EnableEditing = false;
        }
        if (*(int*)((byte*)h + 12) == 0)
        {
            GetPartnumberConfiguratorDialog((arg*)h).EnableSpreadsheetEditor = false;
        }
        if (GetPartnumberConfiguratorDialog((arg*)h).ShowDialog() == DialogResult.OK)
        {
            *(int*)((byte*)h + 4) = GetPartnumberConfiguratorDialog((arg*)h).SelectionId;
            return 1;
        }
        return 0;
    }

    [SecuritySafeCritical]
    internal static unsafe SeePartnumberConfigurator.SeePartnumberConfiguratorDialog GetPartnumberConfiguratorDialog(arg* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        return (SeePartnumberConfigurator.SeePartnumberConfiguratorDialog)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe arg* SetPartnumberConfiguratorDialog(arg* h, SeePartnumberConfigurator.SeePartnumberConfiguratorDialog t)
    {
        // Same as SetThermalDissipationDialog: the target is swapped on the existing handle.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Target = t;
        return h;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreePartnumberConfiguratorDialog(arg* h)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)h));
        handle.Free();
        *(void**)h = null;
    }

    /// <summary>
    /// This handle also starts with a null target and needs SetPartnumberConfiguratorDialog before
    /// it can be used.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe arg* CreatePartnumberConfiguratorDialogHandle(arg* h)
    {
        *(void**)h = GCHandle.ToIntPtr(GCHandle.Alloc(null)).ToPointer();
        return h;
    }

    internal static unsafe void CleanupExceptionLink(AFX_EXCEPTION_LINK* h)
    {
        AfxTryCleanup();
    }

    /// <summary>
    /// Reads the same offset-8 field as GetPtrArrayCount, so the two always return the same value.
    /// </summary>
    internal static unsafe int GetPtrArraySize(CPtrArray* h)
    {
        return *(int*)((byte*)h + 8);
    }

    internal static unsafe int GetPtrArrayCount(CPtrArray* h)
    {
        return *(int*)((byte*)h + 8);
    }

    /// <summary>
    /// ddk is called with start 0 and -1 as its third argument.
    /// </summary>
    internal static unsafe void RemoveAllPtrs(CPtrArray* h)
    {
        ddk(h, 0, -1);
    }

    /// <summary>
    /// The array holds 4-byte pointers, and the method returns the address of the slot, not the
    /// pointer stored there.
    /// </summary>
    internal static unsafe void** GetPtrArrayElement(CPtrArray* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (void**)(*(byte**)((byte*)h + 4) + nIndex * 4);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe void** PtrArrayElementAt(CPtrArray* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (void**)(*(byte**)((byte*)h + 4) + nIndex * 4);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    /// <summary>
    /// CString slots are also 4 bytes apart. The method returns the slot's address cast to ATL.bm*.
    /// </summary>
    internal static unsafe ATL.bm* GetStringArrayElement(CStringArray* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (ATL.bm*)(*(byte**)((byte*)h + 4) + nIndex * 4);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe ATL.bm* StringArrayElementAt(CStringArray* h, int nIndex)
    {
        if (nIndex >= 0 && nIndex < *(int*)((byte*)h + 8))
        {
            return (ATL.bm*)(*(byte**)((byte*)h + 4) + nIndex * 4);
        }
        AfxThrowInvalidArgException();
        return null;
    }

    internal static unsafe int GetPtrMapCount(CMapStringToPtr* h)
    {
        return *(int*)((byte*)h + 12);
    }

    /// <summary>
    /// Uses the same rule as GetStringMapStartPosition, with the count at offset 12 of the map.
    /// </summary>
    internal static unsafe __POSITION* GetPtrMapStartPosition(CMapStringToPtr* h)
    {
        return (__POSITION*)(*(int*)((byte*)h + 12) != 0 ? -1 : 0);
    }

    internal static unsafe COleVariant* ConstructOleVariant(COleVariant* h)
    {
        // AfxVariantInit prepares the embedded VARIANT, which must happen before it is used or
        // cleared.
        AfxVariantInit((tagVARIANT*)h);
        return h;
    }

    internal static unsafe void DestructOleVariant(COleVariant* h)
    {
        // VariantClear releases whatever the VARIANT currently holds.
        VariantClear((tagVARIANT*)h);
    }

    internal static unsafe int GetRecordsetFieldCount(CDaoRecordset* h)
    {
        // The field count is read straight from offset 108 of the recordset.
        return *(int*)((byte*)h + 108);
    }

    internal static unsafe void DestructConDta(CCADETDoc.ConDta* h)
    {
    }

    /// <summary>
    /// The leading WPt portion is copied by cwy, and then the int at offset 16 is copied
    /// separately.
    /// </summary>
    internal static unsafe CCADETDoc.ConDta* AssignConDta(CCADETDoc.ConDta* h, CCADETDoc.ConDta* A_0)
    {
        cwy((WPt*)h, (WPt*)A_0);
        *(int*)((byte*)h + 16) = *(int*)((byte*)A_0 + 16);
        return h;
    }

    /// <summary>
    /// The only state kept is the workspace pointer at offset 0, which fits the 4-byte allocation
    /// in ConstructDotNetUploadJsonProject.
    /// </summary>
    internal static unsafe UploadJsonProject* ConstructUploadJsonProject(UploadJsonProject* h, CCADWorkspace* a_pCADWorkspace)
    {
        *(CCADWorkspace**)h = a_pCADWorkspace;
        return h;
    }

    internal static unsafe void DestructUploadJsonProject(UploadJsonProject* h)
    {
    }

    /// <summary>
    /// Linear search by name using ordinal string equality. The first match wins when names repeat,
    /// and null comes back for an empty list or when nothing matches.
    /// </summary>
    internal static unsafe SEE2DCommon.JsonComponent FindComponent(UploadJsonProject* h, List<SEE2DCommon.JsonComponent> a_lstComponents, string a_name)
    {
        for (int index = 0; index < a_lstComponents.Count; index++)
        {
            SEE2DCommon.JsonComponent component = a_lstComponents[index];
            if (component.name == a_name)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search rule as FindComponent, applied to attributes.
    /// </summary>
    internal static unsafe SEE2DCommon.JsonAttribute FindAttribute(UploadJsonProject* h, List<SEE2DCommon.JsonAttribute> a_lstAttributes, string a_name)
    {
        for (int index = 0; index < a_lstAttributes.Count; index++)
        {
            SEE2DCommon.JsonAttribute attribute = a_lstAttributes[index];
            if (attribute.name == a_name)
            {
                return attribute;
            }
        }
        return null;
    }

    /// <summary>
    /// Same search rule as FindComponent, applied to parts.
    /// </summary>
    internal static unsafe SEE2DCommon.JsonPart FindPart(UploadJsonProject* h, List<SEE2DCommon.JsonPart> a_lstParts, string a_name)
    {
        for (int index = 0; index < a_lstParts.Count; index++)
        {
            SEE2DCommon.JsonPart part = a_lstParts[index];
            if (part.name == a_name)
            {
                return part;
            }
        }
        return null;
    }

    /// <summary>
    /// The list is handed to ddm as a CPtrArray.
    /// </summary>
    internal static unsafe void DestructJsonPartList(aso* h)
    {
        ddm((CPtrArray*)h);
    }

    /// <summary>
    /// The line is built from the four values that dcp, dcq, dcr and dcs read from a_pData, and it
    /// is passed to cro (with false) before it goes into any container. Each line goes into exactly
    /// one container: the parent symbol when one is given, otherwise the page.
    /// </summary>
    internal static unsafe void AddJsonLine(UploadJsonProject* h, CData* a_pData, UploadJsonProject.SeeEntityType a_enType, SEE2DCommon.JsonPage a_jPage, SEE2DCommon.JsonSymbol a_ParentSymbol)
    {
        SEE2DCommon.JsonLine line = new SEE2DCommon.JsonLine(dcp(a_pData), dcq(a_pData), dcr(a_pData), dcs(a_pData));
        cro(h, a_pData, a_enType, line, false);
        if (a_ParentSymbol != null)
        {
            a_ParentSymbol.Add(line);
        }
        else
        {
            a_jPage.Add(line);
        }
    }
}
