/*
 * Lets the Panel3DStarter.v4.0 assembly load from a directory given at run time.
 * Load3DPanelStarter stores the directory and hooks AppDomain.AssemblyResolve, whose handler loads
 * that one assembly from there when the runtime cannot find it. Call Load3DPanelStarter before
 * LoadNecessaryLibraries, which calls into Panel3DStarterMain from that assembly.
 */
using System;
using Panel3DStarter;
using System.Reflection;
using System.Diagnostics;
using System.IO;

class Loader3DPanelDll
{
    private string m_see3DCabinetInstallLocation;

    /// <summary>
    /// Catch the assembly resolve event and load assemblies from the correct directory
    /// </summary>
    private Assembly LoadPanelStarterEvent(object sender, ResolveEventArgs e)
    {
        string assemblyToLoadName = "Panel3DStarter.v4.0";
        string requestedAssemblyName = e.Name.Split(',')[0];
        string path = Path.Combine(m_see3DCabinetInstallLocation, requestedAssemblyName + ".dll");

        // Only the simple name before the first comma is compared, so any version or culture of
        // that assembly matches.
        if (assemblyToLoadName == e.Name.Split(',')[0])
        {
            try
            {
                return Assembly.LoadFrom(path);
            }
            catch (Exception except)
            {
                // A failed load is only traced, and null is returned.
                Trace.WriteLine(except.Message);
            }
        }
        return null;
    }

    public void Load3DPanelStarter(string A_strPath)
    {
        this.m_see3DCabinetInstallLocation = A_strPath;

        AppDomain.CurrentDomain.AssemblyResolve +=
            new ResolveEventHandler(LoadPanelStarterEvent);
    }

    public void LoadNecessaryLibraries()
    {
        Panel3DStarterMain.SetupAssemblyLoading(this.m_see3DCabinetInstallLocation);
    }
}
