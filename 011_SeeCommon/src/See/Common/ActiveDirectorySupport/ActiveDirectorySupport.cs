/*
 * Shows the Windows directory object picker so the user can choose a single object from the local
 * computer or the joined domain, and returns that object's name as a string. SelectObject
 * describes one search scope and copies it into unmanaged memory for the picker. It then shows the
 * dialog and reads the selection list from the returned data object by locking its global memory
 * block. Names from the local computer get the machine name as a prefix; other names go through
 * ConvertSelectionToDownLevel, and the raw name is used if that conversion fails. Both methods
 * swallow every exception and report failure as false with an empty string.
 */
using System;
using System.Runtime.InteropServices; 
using System.Windows.Forms; 

namespace See.Common.ActiveDirectorySupport
{
    class ActiveDirectorySupport
    {
        /// <summary>
        /// Returns true only when Initialize and InvokeDialog both return 0 and the selection list
        /// holds exactly one item. On a cancelled dialog, an empty list or any exception it returns
        /// false.
        /// </summary>
        public static bool SelectObject(IWin32Window parentWindow, out string selectedObject)
        {
            bool result = false;
            // Sets the out value before the try so that every failure path, including a caught
            // exception, leaves an empty string rather than null.
            selectedObject = ""; 
            try
            {
                // If the picker COM class cannot be created, the exception is caught at the end
                // and the method returns false.
                var dsObjectPicker = new DSObjectPicker() as IDsObjectPicker;
                IDataObject dataObject;
                var scopeInit                = new DSOP_SCOPE_INIT_INFO();
                var initInfo                 = new DSOP_INIT_INFO();
                // The picker reads cbSize to learn the structure's layout, so it must equal the
                // marshalled size and not the managed one.
                scopeInit.cbSize             = (uint)Marshal.SizeOf(scopeInit);
                scopeInit.flType             = NativeMethodsADS.DSOP_SCOPE_TYPE_TARGET_COMPUTER |
                                               NativeMethodsADS.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN;

                scopeInit.flScope                       = 0x40;
                scopeInit.FilterFlags.Uplevel.flBothModes = 0x2;
                scopeInit.FilterFlags.Uplevel.flMixedModeOnly         = 0;
                scopeInit.FilterFlags.Uplevel.flNativeModeOnly        = 0;
                scopeInit.FilterFlags.flDownlevel                     = 0x1;
                scopeInit.pwzDcName                                   = null;
                scopeInit.pwzADsPath                                  = null;
                scopeInit.hr                                          = NativeMethodsADS.S_OK;
                initInfo.cbSize                                       = (uint)Marshal.SizeOf(initInfo);
                initInfo.pwzTargetComputer                            = null;
                initInfo.flOptions                                    = 0;
                initInfo.cAttributesToFetch                           = 0;
                initInfo.apwzAttributeNames                           = IntPtr.Zero;
                initInfo.cDsScopeInfos                                = 1;
                // cDsScopeInfos says one entry, so exactly one marshalled scope structure is
                // copied into this unmanaged block. The block is freed after the dialog has
                // closed.
                initInfo.aDsScopeInfos                                = Marshal.AllocHGlobal(Marshal.SizeOf(scopeInit));
                Marshal.StructureToPtr(scopeInit, initInfo.aDsScopeInfos, false);

                // we do not support multiselections
                // result 0  => ok
                // result 1  => abort
                // see: http://stackoverflow.com/questions/3512047/how-to-use-idsobjectpicker-in-c
                if((dsObjectPicker.Initialize(ref initInfo) == 0) && (dsObjectPicker.InvokeDialog(parentWindow.Handle, out dataObject) == 0))
                {
                    // Asks the data object for the picker's selection list as an HGLOBAL, which is
                    // the only medium the code below knows how to read.
                    var medium = new STGMEDIUM();
                    var formatetc = new FORMATETC();
                    // Looks up the clipboard format id that the picker registers under this name.
                    formatetc.cfFormat    = DataFormats.GetFormat("CFSTR_DSOP_DS_SELECTION_LIST").Id;
                    formatetc.ptd         = IntPtr.Zero;
                    formatetc.dwAspect    = (uint)DVASPECT.DVASPECT_CONTENT; 
                    // An lindex of -1 requests the whole content rather than one part of it.
                    formatetc.lindex      = -1; 
                    formatetc.tymed       = (uint)TYMED.TYMED_HGLOBAL;

                    medium.tymed          = (uint)TYMED.TYMED_HGLOBAL;
                    medium.hGlobal        = IntPtr.Zero;
                    medium.pUnkForRelease = null;

                    dataObject.GetData(ref formatetc, ref medium);
                    // Locking the handle yields a pointer to the list's first byte. The finally
                    // block below unlocks it even if reading the list throws.
                    var data = NativeMethods.GlobalLock(medium.hGlobal);

                    try
                    {
                        // Convert the data in the buffer into a data structure.
                        var itemCount  = Marshal.ReadInt32(data); 
                        // only one item can be selected anyway 
                        if (itemCount == 1)
                        {
                            // The list header holds two 32-bit counts, item count and
                            // fetched-attribute count, so the first DS_SELECTION entry starts 8
                            // bytes past the start of the block.
                            var dsSelection = (DS_SELECTION)Marshal.PtrToStructure(
                                          new IntPtr(data.ToInt64() + 8), typeof(DS_SELECTION));
                            // computer in a machine 
                            if (dsSelection.flScopeType == NativeMethodsADS.DSOP_SCOPE_TYPE_TARGET_COMPUTER)
                                selectedObject = Environment.MachineName + "\\" + dsSelection.pwzName;
                            else
                            {
                                // try to convert and use this name instead of the raw name 
                                if (!ConvertSelectionToDownLevel(dsSelection.pwzUPN ,out selectedObject ))
                                    selectedObject = dsSelection.pwzName ;
                            } 
                            // Success is reported even when UPN conversion failed, because the raw
                            // pwzName has then been used instead.
                            result = true;
                        }
                    }
                    finally
                    {
                        NativeMethods.GlobalUnlock(medium.hGlobal);
                    }

                    // Release the dataobject.
                    Marshal.ReleaseComObject(dataObject);
                }
                // Free up cached ADs paths.
                Marshal.FreeHGlobal(initInfo.aDsScopeInfos);
            }
            catch (Exception) 
            {
                // sometimes this interface is not present
            }
            return result;
        }

        /// <summary>
        /// Builds a name translator, feeds it the given name and reads the translated form. If any
        /// of the three calls throws, it returns false and leaves convertedValue as an empty
        /// string.
        /// </summary>
        public static bool ConvertSelectionToDownLevel(string selectedObject , out string convertedValue)
        {
            bool result = false;
            convertedValue = "";
            try
            {
                var translator       = new NameTranslate() as IADsNameTranslate;
                translator.Init(3, "");
                translator.Set(9, selectedObject);
                convertedValue       = translator.Get(3);
                result               = true;
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
