/*
 * Verifies the bindings of three WPF views against their view models without loading WPF.
 * BoundPaths finds the source tree, loads the view's XAML and hands its root to Check. Check walks
 * the elements recursively and changes the context type at DataType and ItemsSource. PathOf takes
 * the path out of a binding value, and Resolve follows it by reflection, asserting each member and
 * recording the path. Each test asserts only that its expected paths are a subset of those found,
 * so extra bindings pass but a missing or misspelt one fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Mvvm.POCO;
using SeeCommon.IISTools.CreateServiceDlg;
using SeeCommon.ManageModulesDialog;
using Xunit;

namespace SeeCommon.Tests
{
    /// <summary>
    /// WPF can't load the compiled views under Mono, so each view's XAML is read and every binding
    /// path (and column FieldName, DisplayMemberPath, SelectedValuePath) is followed member by member
    /// from the view model as the dialog gets it (its ViewModelSource type, whose commands are the
    /// methods' XCommand properties); inside an ItemsSource the path starts at the item type, inside
    /// a DataTemplate at its DataType, and a grid cell's RowData.Row is its row item. Bindings to
    /// other elements (ElementName) are left out.
    /// </summary>
    public class XamlBindingTests
    {
        [Fact]
        public void ManageLicensesView_BindsTheModuleListsAndEveryCommand()
        {
            var paths = BoundPaths("ManageModulesDialog/ManageLicensesView.xaml", typeof(ManageLicensesViewModel));
            // Every listed path must be among those found, and a found path has already resolved,
            // because Resolve asserts before it adds.
            Assert.Subset(paths, new HashSet<string> { "LoadedCommand", "ClosedCommand", "ErrorMsg", "IsErrorMsgVisible", "ViewLocator",
                "ModulesTabControlViewModel.Tabs", "ModulesTabControlViewModel.SelectedTab", "ModulesCollection", "SelectedModules", "Name",
                "BorrowLicensesCommand", "BorrowAllLicensesCommand", "TakeModulesCommand", "TakeAllModulesCommand", "ActivateModulesCommand",
                "ActivateAllModulesCommand", "ReturnLicensesCommand", "ReturnAllLicensesCommand", "RefreshCommand", "CloseCommand" });
        }

        [Fact]
        public void ChooseBorrowTimeView_BindsDaysHoursAndDateWithTheirLimits()
        {
            // Names such as minNrOfDays are matched with their exact case, since Resolve compares
            // names with ==.
            var paths = BoundPaths("ManageModulesDialog/ChooseBorrowTimeView.xaml", typeof(ChooseBorrowTimeViewModel));
            Assert.Subset(paths, new HashSet<string> { "NrOfDays", "minNrOfDays", "maxNrOfDays", "NrOfHours", "minNrOfHours", "maxNrOfHours",
                "isSpinEditEnabled", "chosenDateTime", "dateEditMask", "minDate", "maxDate", "isDateEditEnabled", "OKCommand" });
        }

        [Fact]
        public void CreateServiceView_BindsTheServiceCreationData()
        {
            // The CreationData.* paths check nested resolution: Resolve steps into the type of the
            // CreationData property before it looks for each member.
            var paths = BoundPaths("IISTools/CreateServiceDlg/CreateServiceView.xaml", typeof(CreateServiceViewModel));
            Assert.Subset(paths, new HashSet<string> { "ApplicationName", "CreateIISApplication", "Websites", "CreationData.SelectedWebsiteID",
                "CreationData.CreationMode", "CreationData.WebsiteName", "CreationData.WebsitePhysicalPath", "CreationData.IPAddress",
                "CreationData.PortNumber", "CreationData.CertificateStoreName", "CreationData.CertificateHash",
                "CreationData.CreateServiceFolder", "CreationData.ConfigureAfterCreate", "OKCommand", "CancelCommand" });
        }

        /// <summary>Every path of the view, each checked to resolve on the view model.</summary>
        private static HashSet<string> BoundPaths(string view, Type viewModel)
        {
            // The search starts from the test's output folder and moves up until a parent holds
            // 011_SeeCommon.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "011_SeeCommon")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            var paths = new HashSet<string>();
            // GetPOCOType gives the generated proxy type, so command properties that exist only on
            // the proxy resolve too.
            Check(XDocument.Load(Path.Combine(dir, "011_SeeCommon/src/SeeCommon", view)).Root, ViewModelSource.GetPOCOType(viewModel), paths);
            return paths;
        }

        private static void Check(XElement element, Type context, HashSet<string> paths)
        {
            string dataType = (string)element.Attribute("DataType");
            if (dataType != null)
            {
                // For a value such as "{x:Type local:Foo}": trimming the braces and splitting on
                // the space gives "local:Foo", and splitting on ':' gives the prefix and the type
                // name.
                string[] name = dataType.Trim('{', '}').Split(' ')[1].Split(':');
                // The prefix's xmlns without "clr-namespace:" is the CLR namespace; GetType with
                // true fails the test for an unknown type.
                context = typeof(ManageLicensesViewModel).Assembly.GetType(element.GetNamespaceOfPrefix(name[0]).NamespaceName.Substring("clr-namespace:".Length) + "." + name[1], true);
            }
            XAttribute source = element.Attribute("ItemsSource");
            // The ItemsSource path is resolved in the current context, and the element type of its
            // IEnumerable<T> becomes the context for the children and for DisplayMemberPath and
            // SelectedValuePath.
            Type items = source == null ? null : ItemType(Resolve(context, PathOf(source.Value), paths));
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                // These two attributes hold plain member paths relative to the item, and FieldName
                // holds one relative to the context; none of them is a {Binding}.
                if (name == "DisplayMemberPath" || name == "SelectedValuePath")
                    Resolve(items, attribute.Value, paths);
                else if (name == "FieldName")
                    Resolve(context, attribute.Value, paths);
                else if (attribute != source && PathOf(attribute.Value) != null)
                    Resolve(context, PathOf(attribute.Value), paths);
            }
            // Children see the item type when this element has an ItemsSource; otherwise they see
            // the context, possibly changed by DataType.
            foreach (XElement child in element.Elements())
                Check(child, items ?? context, paths);
        }

        /// <summary>The path of a {Binding ...} value ("" for the data context itself), else null.</summary>
        private static string PathOf(string value)
        {
            // Values that are not {Binding ...} and bindings to named elements give null, so they
            // are ignored.
            if (!value.StartsWith("{Binding") || value.Contains("ElementName="))
                return null;
            // Example: "{Binding Path=CreationData.PortNumber, Mode=TwoWay}" splits at ',' and '}'
            // to "Path=CreationData.PortNumber", which becomes "CreationData.PortNumber".
            // "{Binding Mode=OneWay}" gives "", the data context itself.
            string first = value.Substring("{Binding".Length).Split(',', '}')[0].Trim();
            if (first.StartsWith("Path="))
                first = first.Substring("Path=".Length);
            else if (first.Contains("="))
                return "";
            // "RowData.Row.Name" becomes ".Name" and then "Name", so a grid cell's binding
            // resolves against the row item.
            return first.Replace("RowData.Row", "").TrimStart('.');
        }

        private static Type Resolve(Type type, string path, HashSet<string> paths)
        {
            // RemoveEmptyEntries turns the path "" into no steps: the context type itself, and ""
            // is still recorded.
            foreach (string member in path.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Properties of the interfaces are added because a path can pass through an
                // interface-typed property, and GetProperties on an interface omits the members of
                // its base interfaces. The first exact name match wins.
                var property = type.GetProperties().Concat(type.GetInterfaces().SelectMany(i => i.GetProperties())).FirstOrDefault(p => p.Name == member);
                Assert.True(property != null, "'" + path + "': " + type.Name + " has no " + member);
                type = property.PropertyType;
            }
            // A path is recorded only after every member of it has resolved.
            paths.Add(path);
            return type;
        }

        private static Type ItemType(Type collection)
        {
            // The collection type must implement exactly one closed IEnumerable<T>; its type
            // argument is the item type.
            return collection.GetInterfaces().Single(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).GetGenericArguments()[0];
        }
    }
}
