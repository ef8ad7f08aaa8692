using System;
using System.Reflection;
using System.Reflection.Emit;

namespace HostStandIn
{
    /// <summary>
    /// Support for runs without WPF (Mono), shared by the host stand-in and the tests. IApiDocument names the WPF grid control, so
    /// loading ApiDocument loads SeePropertyGrid's base classes. When PresentationCore /
    /// PresentationFramework cannot be found, this hands the runtime an in-memory assembly of that
    /// name holding only empty classes for the base classes and field types of the grid
    /// (UserControl ... UIElement, Visual, DockPanel, Label, ...) and IStyleConnector, so the
    /// classes load; no WPF code runs in these tests. SeeCommon's about data, FormatDefinition
    /// blocks/properties/window setting and 010's protection settings view model add the WPF types they
    /// name (brushes, font structs, Window, WindowState, the property editors' controls).
    /// </summary>
    internal static class WpfTypeShim
    {
        private static readonly object Lock = new object();
        private static bool _Installed;
        private static Assembly _Core;
        private static Assembly _Framework;

        public static void Install()
        {
            lock (Lock)
            {
                if (_Installed)
                    return;
                _Installed = true;
                if (Type.GetType("System.Windows.UIElement, PresentationCore, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", false) != null)
                    return;
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            }
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string name = new AssemblyName(args.Name).Name;
            lock (Lock)
            {
                if (name == "PresentationCore")
                    return Core();
                if (name == "PresentationFramework")
                    return Framework();
            }
            return null;
        }

        private static Assembly Core()
        {
            if (_Core == null)
            {
                AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationCore"), AssemblyBuilderAccess.Run);
                ModuleBuilder module = assembly.DefineDynamicModule("PresentationCore");
                Type visual = Define(module, "System.Windows.Media.Visual", typeof(System.Windows.DependencyObject));
                Define(module, "System.Windows.UIElement", visual);
                Define(module, "System.Windows.ContentElement", typeof(System.Windows.DependencyObject));
                // SeeCommon's about data (fonts, brushes) and its builders' signatures
                Define(module, "System.Windows.Media.SolidColorBrush", typeof(System.Windows.DependencyObject));
                Define(module, "System.Windows.Media.ImageBrush", typeof(System.Windows.DependencyObject));
                Define(module, "System.Windows.Media.FontFamily", typeof(object));
                DefineStruct(module, "System.Windows.FontStyle");
                DefineStruct(module, "System.Windows.FontWeight");
                _Core = assembly;
            }
            return _Core;
        }

        private static Assembly Framework()
        {
            if (_Framework == null)
            {
                Type uiElement = Core().GetType("System.Windows.UIElement");
                Type contentElement = Core().GetType("System.Windows.ContentElement");
                AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("PresentationFramework"), AssemblyBuilderAccess.Run);
                ModuleBuilder module = assembly.DefineDynamicModule("PresentationFramework");
                Type frameworkElement = Define(module, "System.Windows.FrameworkElement", uiElement);
                Type control = Define(module, "System.Windows.Controls.Control", frameworkElement);
                Type contentControl = Define(module, "System.Windows.Controls.ContentControl", control);
                Define(module, "System.Windows.Controls.UserControl", contentControl);
                // field type of SeeCommon's FormatDefinition blocks and 010's protection settings view model
                Define(module, "System.Windows.Window", contentControl);
                // field types of SeeCommon's FormatDefinition properties and TSpinEdit
                Define(module, "System.Windows.Controls.TextBox", control);
                Define(module, "System.Windows.Controls.Button", contentControl);
                Define(module, "System.Windows.Controls.CheckBox", contentControl);
                Define(module, "System.Windows.Controls.RadioButton", contentControl);
                Define(module, "System.Windows.Controls.Label", contentControl);
                Type itemsControl = Define(module, "System.Windows.Controls.ItemsControl", control);
                Define(module, "System.Windows.Controls.ComboBox", itemsControl);
                Type panel = Define(module, "System.Windows.Controls.Panel", frameworkElement);
                Define(module, "System.Windows.Controls.DockPanel", panel);
                Define(module, "System.Windows.FrameworkContentElement", contentElement);
                TypeBuilder styleConnector = module.DefineType("System.Windows.Markup.IStyleConnector", TypeAttributes.Public | TypeAttributes.Interface | TypeAttributes.Abstract);
                styleConnector.DefineMethod("Connect", MethodAttributes.Public | MethodAttributes.Abstract | MethodAttributes.Virtual | MethodAttributes.HideBySig | MethodAttributes.NewSlot,
                    typeof(void), new[] { typeof(int), typeof(object) });
                styleConnector.CreateType();
                // field type of SeeCommon's FormatWindowSetting
                EnumBuilder windowState = module.DefineEnum("System.Windows.WindowState", TypeAttributes.Public, typeof(int));
                windowState.DefineLiteral("Normal", 0);
                windowState.DefineLiteral("Minimized", 1);
                windowState.DefineLiteral("Maximized", 2);
                windowState.CreateType();
                _Framework = assembly;
            }
            return _Framework;
        }

        private static Type DefineStruct(ModuleBuilder module, string name)
        {
            return module.DefineType(name, TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.SequentialLayout, typeof(ValueType)).CreateType();
        }

        private static Type Define(ModuleBuilder module, string name, Type parent)
        {
            TypeBuilder type = module.DefineType(name, TypeAttributes.Public | TypeAttributes.Class, parent);
            type.DefineDefaultConstructor(MethodAttributes.Public);
            return type.CreateType();
        }
    }
}
