/*
 * Takes a one-time snapshot of the host at construction: OS caption and architecture, user,
 * Windows directory, CPU, memory, and free space per ready drive. The results become rows, grouped
 * by their Group text, behind a view for a grid. Each WMI query runs in its own try/catch that
 * writes the message to Trace and falls back to 0 or an empty string. Nothing is refreshed after
 * the constructor returns.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Windows;
using System.Windows.Data;
using SeeCommon.Properties;

namespace SeeCommon.Data
{
    public class TSystemInfoData
    {
        public TSystemInfoData()
        {
            IsVisible = Visibility.Visible;
            Load();
        }

        private void Load()
        {
            // WMI reports both figures in kilobytes; dividing by 1024 gives megabytes, so 16777216
            // KB shows as 16384. A failed query shows as 0.
            ulong totalMemory = GetTotalVisibleMemory();
            ulong freeMemory = GetFreePhysicalMemory();

            GridValues = new ObservableCollection<TSystemInfoElement>();
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_System, GetSystemInfo()));
            // Environment variables that are not set yield null values.
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_UserName, Environment.GetEnvironmentVariable("USERNAME")));
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_SystemDirectory, Environment.GetEnvironmentVariable("WINDIR")));
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_ProcType, GetProcessorName()));
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_ProcArch, GetProcessorArchitecture()));
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_NumOfProc, Environment.GetEnvironmentVariable("NUMBER_OF_PROCESSORS")));
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_TotalMemory, (totalMemory / 1024).ToString() + " " + Resources.SysInfo_MB));
            GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_General, Resources.SysInfo_AvailMemory, (freeMemory / 1024).ToString() + " " + Resources.SysInfo_MB));

            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // Drives that are not ready, such as an empty optical drive, are skipped because
                // reading their space would throw.
                if (drive.IsReady)
                {
                    long freeBytes = drive.TotalFreeSpace;
                    // Dividing by 2^30 gives gigabytes, and "0.##" keeps up to two decimals;
                    // 53687091200 bytes show as 50.
                    double freeGigabytes = freeBytes / 1073741824.0;
                    string freeText = freeGigabytes.ToString("0.##") + " " + Resources.SysInfo_GB + " (" + freeBytes.ToString() + " " + Resources.SysInfo_Bytes + ")";
                    GridValues.Add(new TSystemInfoElement(Resources.SysInfo_Cat_Drives, string.Format(Resources.SysInfo_TotalSpaceOnDrive, drive.Name), freeText));
                }
            }

            SysInfoView = new ListCollectionView(GridValues);
            SysInfoView.MoveCurrentTo(null);
            // Grouping goes by the property named Group, given as a string, so renaming that
            // property silently breaks the grouping.
            SysInfoView.GroupDescriptions.Add(new PropertyGroupDescription("Group"));
        }

        private ulong GetTotalVisibleMemory()
        {
            ulong totalMemory = 0;
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT TotalVisibleMemorySize FROM Win32_OperatingSystem"));
                // The loop keeps the value of the last instance returned.
                foreach (ManagementObject os in searcher.Get())
                {
                    // Unboxing needs the exact boxed type. Any other type throws
                    // InvalidCastException, which the catch turns into 0.
                    totalMemory = (ulong)os["TotalVisibleMemorySize"];
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return totalMemory;
        }

        private ulong GetFreePhysicalMemory()
        {
            ulong freeMemory = 0;
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT FreePhysicalMemory FROM Win32_OperatingSystem"));
                foreach (ManagementObject os in searcher.Get())
                {
                    freeMemory = (ulong)os["FreePhysicalMemory"];
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return freeMemory;
        }

        private string GetProcessorName()
        {
            string name = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT Name FROM Win32_Processor"));
                foreach (ManagementObject processor in searcher.Get())
                {
                    // On machines with several processor entries, the last name returned wins.
                    name = processor["Name"].ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return name;
        }

        private string GetProcessorArchitecture()
        {
            string architecture = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT Architecture FROM Win32_Processor"));
                foreach (ManagementObject processor in searcher.Get())
                {
                    // Codes without a case leave the previous value, which is empty for the first
                    // processor.
                    switch ((ushort)processor["Architecture"])
                    {
                        case 0:
                            architecture = "x86";
                            break;
                        case 1:
                            architecture = "MIPS";
                            break;
                        case 2:
                            architecture = "Alpha";
                            break;
                        case 3:
                            architecture = "PowerPC";
                            break;
                        case 5:
                            architecture = "ARM";
                            break;
                        case 6:
                            architecture = "Itanium-based systems";
                            break;
                        case 9:
                            architecture = "x64";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return architecture;
        }

        private string GetSystemInfo()
        {
            // If either query fails, the result has a leading or trailing space.
            return GetSystemCaption() + " " + GetSystemArchitecture();
        }

        private string GetSystemCaption()
        {
            string caption = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT Caption FROM Win32_OperatingSystem"));
                foreach (ManagementObject os in searcher.Get())
                {
                    caption = os["Caption"].ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return caption;
        }

        private string GetSystemArchitecture()
        {
            string architecture = "";
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ObjectQuery("SELECT OSArchitecture FROM Win32_OperatingSystem"));
                foreach (ManagementObject os in searcher.Get())
                {
                    architecture = os["OSArchitecture"].ToString();
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return architecture;
        }

        public ObservableCollection<TSystemInfoElement> GridValues { get; set; }

        public ListCollectionView SysInfoView { get; set; }

        public Visibility IsVisible { get; set; }
    }

    /// <summary>
    /// One name/value row; TProtectionInfo finds its rows by Name, and the view groups them by
    /// Group.
    /// </summary>
    public class TSystemInfoElement
    {
        public TSystemInfoElement(string A_Group, string A_Name, string A_Value)
        {
            Group = A_Group;
            Name = A_Name;
            Value = A_Value;
        }

        public string Group { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
