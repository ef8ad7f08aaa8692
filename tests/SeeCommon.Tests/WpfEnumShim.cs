using System;
using System.Reflection;
using System.Reflection.Emit;

namespace SeeCommon.Tests
{
    /// <summary>
    /// Test support for runs without WPF (Mono): when PresentationFramework cannot be found, the
    /// runtime gets an in-memory assembly of that name holding only the two enums the message box
    /// mapping uses (MessageBoxButton, MessageBoxResult, with WPF's values). No WPF code runs.
    /// </summary>
    internal static class WpfEnumShim
    {
        private static readonly object Lock = new object();
        private static bool installed;
        private static Assembly framework;

        public static void Install()
        {
            lock (Lock)
            {
                if (installed)
                    return;
                // Set before the probe so later calls neither probe again nor add a second resolve
                // handler.
                installed = true;
                // With throwOnError false a missing WPF gives null instead of an exception; where
                // WPF loads, the shim never takes part.
                if (Type.GetType("System.Windows.MessageBoxResult, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", false) != null)
                    return;
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                {
                    // Other names get null, so their resolution fails as it would without the
                    // handler.
                    if (new AssemblyName(e.Name).Name != "PresentationFramework")
                        return null;
                    lock (Lock)
                        return framework ?? (framework = Build());
                };
            }
        }

        private static Assembly Build()
        {
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            ModuleBuilder module = assembly.DefineDynamicModule("PresentationFramework");
            EnumBuilder button = module.DefineEnum("System.Windows.MessageBoxButton", TypeAttributes.Public, typeof(int));
            button.DefineLiteral("OK", 0);
            button.DefineLiteral("OKCancel", 1);
            button.DefineLiteral("YesNoCancel", 3);
            button.DefineLiteral("YesNo", 4);
            button.CreateType();
            EnumBuilder result = module.DefineEnum("System.Windows.MessageBoxResult", TypeAttributes.Public, typeof(int));
            result.DefineLiteral("None", 0);
            result.DefineLiteral("OK", 1);
            result.DefineLiteral("Cancel", 2);
            result.DefineLiteral("Yes", 6);
            result.DefineLiteral("No", 7);
            result.CreateType();
            return assembly;
        }
    }
}
