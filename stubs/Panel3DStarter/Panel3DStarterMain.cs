// Stand-in for Panel3DStarter.Panel3DStarterMain of the host's 3D panel starter: called members only.
using System;
using System.IO;
using System.Reflection;

namespace Panel3DStarter
{
    public static class Panel3DStarterMain
    {
        private static string installLocation;

        /// <summary>
        /// Lets the assemblies the 3D panel needs be found in its install folder: a request the
        /// runtime cannot resolve is loaded from that folder when a file of that name is there.
        /// </summary>
        public static void SetupAssemblyLoading(string _installLocation)
        {
            if (installLocation == null)
                AppDomain.CurrentDomain.AssemblyResolve += LoadFromInstallLocation;
            installLocation = _installLocation;
        }

        private static Assembly LoadFromInstallLocation(object sender, ResolveEventArgs e)
        {
            string path = Path.Combine(installLocation ?? "", new AssemblyName(e.Name).Name + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
