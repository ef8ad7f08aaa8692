using Microsoft.Win32;
using System.Collections.Generic;

namespace SeeCommon.IISTools.IIS
{
    public class IISConfigurationDetector
    {
        private const string RegIISRootPath        = @"SOFTWARE\Microsoft\InetStp";
        private const string RegIISComponentsPath  = @"SOFTWARE\Microsoft\InetStp\Components";
        private const string RegAspNetPath         = @"SOFTWARE\Microsoft\ASP.NET";

        /// <summary>
        /// Checks if Internet Information Services are installed
        /// </summary>
        /// <returns>True if IIS are installed</returns>
        public static bool IsInstalled()
        {
            // The mere presence of this key counts as IIS being installed.
            RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(RegIISRootPath);
            if (rootKey != null)
            {
                rootKey.Close();
                return true;
            }
            else
            {
                return false; 
            }
        }

        /// <summary>
        /// Retrieves the major and minor version numbers of the installed IIS 
        /// </summary>
        /// <param name="majorVersion">Output parameter. Caller-supplied variable that receives the major version number of the installed IIS</param>
        /// <param name="minorVersion">Output parameter. Caller-supplied variable that receives the minor version number of the installed IIS</param>
        /// <exception cref="IISConfigurationException">Thrown if IIS is not installed</exception>
        public static void GetVersion(ref int majorVersion, ref int minorVersion)
        {
            RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(RegIISRootPath);

            // Check if IIS is installed
            if (rootKey == null)
            {
                throw new IISConfigurationException("Internet Information Services not installed.");
            }

            // The cast throws when either value is missing or is not stored as a DWORD.
            majorVersion = (int)rootKey.GetValue("MajorVersion");
            minorVersion = (int)rootKey.GetValue("MinorVersion");           

            rootKey.Close();            
        }

        /// <summary>
        /// Checks wether an arbitrary component is installed
        /// </summary>
        /// <param name="component">Component to check</param>
        /// <returns>True if the component is installed, false otherwire</returns>
        public static bool IsComponentInstalled(IISComponent component)
        {
            // Returns no key if the components subkey is missing, which is then reported as IIS
            // not being installed.
            RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(RegIISComponentsPath);

            // Check if IIS is installed
            if (rootKey == null)
            {
                throw new IISConfigurationException("Internet Information Services not installed.");
            }

            // Component value names come from the enum member names, so renaming a member changes
            // the registry value looked up.
            object value = rootKey.GetValue(component.ToString());

            // the reported value is not null and is equal to the "installed" value of 1
            if (value != null && (int)value == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Checks for a list of required runtime components for the See Software.
        /// </summary>
        /// <param name="componentsList">A list of components to check</param>
        /// <param name="missingComponents">Output parameter. A caller-supplied list into which the function puts a lis of all components that are not installed</param>
        /// <returns>True if all the components in the list are installed, false otherwise</returns>
        public static bool AreComponentsInstalled(List<IISComponent> componentsList, ref List<IISComponent> missingComponents)
        {            
            // Check all the components in componentsList
            foreach (IISComponent component in componentsList)
            {
                if (!IsComponentInstalled(component))
                {
                    // Appends to the caller's list without clearing it, so entries left in it
                    // beforehand make the result false.
                    missingComponents.Add(component);
                }
            }
            
            // If the missingComponents list is not empty, not all components are installed
            if (missingComponents.Count > 0)
            {
                return false;
            }
            // else... all components installed
            return true;            
        }

        /// <summary>
        /// Checks if the given version of ASP.NET Framework is registered with IIS
        /// </summary>
        /// <param name="version">ASP.NET Framework version to check</param>
        /// <returns>True if the given version of ASP.NET Framework is registered with IIS</returns>
        public static bool IsAspNetRegistered(AspNetVersion version)
        {
            RegistryKey rootKey = Registry.LocalMachine.OpenSubKey(RegIISRootPath);

            // Check if IIS is installed
            if (rootKey == null)
            {
                throw new IISConfigurationException("Internet Information Services not installed.");
            }

            // The IIS key is opened only to prove IIS is present; the ASP.NET check reads a
            // separate key.
            rootKey.Close();

            string aspNetVersionPath = RegAspNetPath;
            switch (version)
            {
                case AspNetVersion.v20:
                    aspNetVersionPath += "\\2.0.50727.0";
                    break;
                case AspNetVersion.v40:
                    aspNetVersionPath += "\\4.0.30319.0";
                    break;
               
                // For any other version the bare ASP.NET key is checked, which can report true for
                // any registered version.
                default:
                    break;
            }

            // The opened key is not closed here; registration is taken to mean the DllFullPath
            // value exists.
            RegistryKey aspNetKey = Registry.LocalMachine.OpenSubKey(aspNetVersionPath);
            if (aspNetKey != null && aspNetKey.GetValue("DllFullPath") != null)
            {
                return true;
            }
            else
            {
                return false; 
            }
        }
    }    
}
