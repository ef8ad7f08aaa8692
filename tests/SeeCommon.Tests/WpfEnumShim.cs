/*
 * Lets WPF-typed test code run where PresentationFramework is absent. Install hooks
 * AssemblyResolve once per domain, and only when the real MessageBoxResult cannot be loaded by its
 * strong name. On the first request for either assembly name, the handler builds a run-only
 * dynamic assembly holding just the listed types, caches it, and returns that same instance on
 * every later request. Build emits the three enums and a MessageBox whose only Show overload
 * records its text and answers OK. BuildCore emits Visibility and a Brush hierarchy whose Brushes
 * getters return null.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace SeeCommon.Tests
{
    /// <summary>
    /// Test support for runs without WPF (Mono): when PresentationFramework cannot be found, the
    /// runtime gets in-memory assemblies of that name and of PresentationCore holding only what the
    /// tested code names: the message box enums (MessageBoxButton, MessageBoxResult, MessageBoxImage,
    /// with WPF's values), a MessageBox whose Show keeps its text as the domain's "MessageBox" data
    /// and answers OK, Visibility, and Brush with the two Brushes the log list uses (null
    /// SolidColorBrushes). No WPF code runs.
    /// </summary>
    internal static class WpfEnumShim
    {
        /// <summary>
        /// Guards the installed flag and both cached assemblies. Resolve requests can come from any
        /// thread, for example the log loader's worker.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Set before the WPF probe, so later calls return at once even when the real assemblies
        /// exist.
        /// </summary>
        private static bool installed;
        private static Assembly framework;
        private static Assembly core;

        public static void Install()
        {
            lock (Lock)
            {
                if (installed)
                    return;
                installed = true;
                // The false argument makes GetType return null instead of throwing when the
                // assembly is missing.
                if (Type.GetType("System.Windows.MessageBoxResult, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", false) != null)
                    return;
                // The runtime calls this handler only for assemblies it could not find itself.
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                {
                    string name = new AssemblyName(e.Name).Name;
                    lock (Lock)
                    {
                        // Each assembly is built once. A second build would make distinct enum
                        // types that code already bound to the first could not use.
                        if (name == "PresentationCore")
                            return core ?? (core = BuildCore());
                        if (name == "PresentationFramework")
                            return framework ?? (framework = Build());
                    }
                    // Any other name is left for other handlers or for the normal load failure.
                    return null;
                };
            }
        }

        private static Assembly Build()
        {
            // Run access keeps the assembly in memory only; nothing is written to disk.
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
            ModuleBuilder module = assembly.DefineDynamicModule("PresentationFramework");
            // WPF's numbering: OK 0, OKCancel 1, YesNoCancel 3, YesNo 4. The value 2 is unused.
            EnumBuilder button = module.DefineEnum("System.Windows.MessageBoxButton", TypeAttributes.Public, typeof(int));
            button.DefineLiteral("OK", 0);
            button.DefineLiteral("OKCancel", 1);
            button.DefineLiteral("YesNoCancel", 3);
            button.DefineLiteral("YesNo", 4);
            // Types are created before they appear in the Show signature below.
            Type buttonType = button.CreateType();
            // WPF's values: None 0, OK 1, Cancel 2, Yes 6, No 7. The message box tests cast
            // answers to 6, 7 and 2.
            EnumBuilder result = module.DefineEnum("System.Windows.MessageBoxResult", TypeAttributes.Public, typeof(int));
            result.DefineLiteral("None", 0);
            result.DefineLiteral("OK", 1);
            result.DefineLiteral("Cancel", 2);
            result.DefineLiteral("Yes", 6);
            result.DefineLiteral("No", 7);
            Type resultType = result.CreateType();
            EnumBuilder image = module.DefineEnum("System.Windows.MessageBoxImage", TypeAttributes.Public, typeof(int));
            image.DefineLiteral("Error", 16);
            Type imageType = image.CreateType();
            // Abstract plus Sealed is the metadata form of a static class.
            TypeBuilder box = module.DefineType("System.Windows.MessageBox", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            // Only this four-argument overload exists, so code calling any other Show overload
            // fails to bind.
            ILGenerator il = box.DefineMethod("Show", MethodAttributes.Public | MethodAttributes.Static, resultType,
                new[] { typeof(string), typeof(string), buttonType, imageType }).GetILGenerator();
            // Stack trace: domain, key "MessageBox", the message text. Being a string, the text
            // needs no boxing for SetData's object parameter.
            il.Emit(OpCodes.Call, typeof(AppDomain).GetProperty("CurrentDomain").GetGetMethod());
            il.Emit(OpCodes.Ldstr, "MessageBox");
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Callvirt, typeof(AppDomain).GetMethod("SetData", new[] { typeof(string), typeof(object) }));
            // Returns 1, which is MessageBoxResult.OK.
            il.Emit(OpCodes.Ldc_I4_1);
            il.Emit(OpCodes.Ret);
            box.CreateType();
            return assembly;
        }

        private static Assembly BuildCore()
        {
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
            ModuleBuilder module = assembly.DefineDynamicModule("PresentationCore");
            EnumBuilder visibility = module.DefineEnum("System.Windows.Visibility", TypeAttributes.Public, typeof(int));
            visibility.DefineLiteral("Visible", 0);
            visibility.DefineLiteral("Hidden", 1);
            visibility.DefineLiteral("Collapsed", 2);
            visibility.CreateType();
            TypeBuilder brushBase = module.DefineType("System.Windows.Media.Brush", TypeAttributes.Public | TypeAttributes.Abstract);
            // Brush is created first, because a base type must exist before its derived type.
            // SolidColorBrush is abstract, so no instance can be made.
            Type brush = module.DefineType("System.Windows.Media.SolidColorBrush", TypeAttributes.Public | TypeAttributes.Abstract, brushBase.CreateType()).CreateType();
            TypeBuilder brushes = module.DefineType("System.Windows.Media.Brushes", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            foreach (string colour in new[] { "Yellow", "Red" })
            {
                // The get_ name with SpecialName is what a compiled read of Brushes.Yellow or
                // Brushes.Red calls. Both return null.
                ILGenerator il = brushes.DefineMethod("get_" + colour, MethodAttributes.Public | MethodAttributes.Static | MethodAttributes.SpecialName, brush, Type.EmptyTypes).GetILGenerator();
                il.Emit(OpCodes.Ldnull);
                il.Emit(OpCodes.Ret);
            }
            brushes.CreateType();
            return assembly;
        }
    }
}
