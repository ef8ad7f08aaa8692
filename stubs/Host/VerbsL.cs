// Host verbs for the web catalogue bridge (027 SeeWebCatalogCalviRa), reached by reflection as
// the type-database control (014) and the host reach it, and for the thermal dissipation control
// (008), whose property cards (WPF in an ElementHost) can't run under Mono.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using ElvoTor.PanelThermalDissipation.Calculation;
using ElvoTor.PanelThermalDissipation.Controls;
using ElvoTor.PanelThermalDissipation.XmlModel;
using Microsoft.Win32;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>
        /// web-catalog &lt;catalogue.xml&gt; &lt;user&gt; &lt;password&gt; equipments|both|symbols &lt;out.xml&gt; [symbols.xml] [--config dir] [--language n]:
        /// names the catalogue file as the web catalogue component's server (registry
        /// HKCU\Software\SeeWebCatalog DatabaseServerURI), loads SeeWebCatalogCalviRa.v3.1.dll by
        /// reflection, sets its config folder (default: the dll's folder with MapFields.xml,
        /// ClassDescriptions.xml, MapContacts.xml) and calls GetEquipments, GetEquipmentsAndSymbols
        /// or GetSymbols; prints the return code.
        /// </summary>
        public static int web_catalog(string[] args)
        {
            string config = null;
            int language = 0;
            List<string> rest = new List<string>();
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "--config" && i + 1 < args.Length) config = args[++i];
                else if (args[i] == "--language" && i + 1 < args.Length) language = int.Parse(args[++i]);
                else rest.Add(args[i]);
            }
            if (rest.Count < 5)
            {
                Console.Error.WriteLine("usage: web-catalog <catalogue.xml> <user> <password> equipments|both|symbols <out.xml> [symbols.xml] [--config dir] [--language n]");
                return 2;
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\SeeWebCatalog"))
                key.SetValue("DatabaseServerURI", Path.GetFullPath(rest[0]));

            string dll = Path.Combine(Path.GetDirectoryName(typeof(Verbs).Assembly.Location), "SeeWebCatalogCalviRa.v3.1.dll");
            Type type = Assembly.LoadFrom(dll).GetType("SeeWebCatalogCalviRa.WebCatalog");
            BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod;
            type.InvokeMember("SetConfigFolder", flags, null, null, new object[] { Path.GetFullPath(config ?? Path.GetDirectoryName(dll)) });

            string output = Path.GetFullPath(rest[4]);
            int result;
            switch (rest[3])
            {
                case "equipments":
                    result = (int)type.InvokeMember("GetEquipments", flags, null, null, new object[] { rest[1], rest[2], language, output });
                    break;
                case "both":
                    string symbols = rest.Count > 5 ? Path.GetFullPath(rest[5]) : null;
                    result = (int)type.InvokeMember("GetEquipmentsAndSymbols", flags, null, null, new object[] { rest[1], rest[2], language, output, symbols });
                    break;
                case "symbols":
                    result = (int)type.InvokeMember("GetSymbols", flags, null, null, new object[] { rest[1], rest[2], language, output });
                    break;
                default:
                    Console.Error.WriteLine("kind: equipments, both or symbols");
                    return 2;
            }
            Console.WriteLine("result: " + result);
            return result == 1 ? 0 : 1;
        }

        /// <summary>
        /// thermal-control &lt;project.xml&gt; &lt;out.html&gt; [--env dir] [--culture name] [--set id=value ...]:
        /// the thermal dissipation control's load and save path without its WPF grid: the project is
        /// checked against the control's schema (LoadThermalDissipationData; errors printed), its
        /// property cards are made from the Env definition files, the --set edits are made on them
        /// (ids as in the cards: a part number, Busbar, ConcurrencyFactor, MaxInside, Width,
        /// PlacingTypе, MaterialProperty, ProjectAttribute1Name, ...), the cards are saved to the
        /// model and 007 calculates (GetThermalDissipationData); the project XML is printed and the
        /// results page is written from Env\&lt;culture&gt;\HTML results - Under/Over 55.html, chosen by
        /// the calculated inside maximum as the results view does.
        /// </summary>
        public static int thermal_control(string[] args)
        {
            string env = Path.Combine(Path.GetDirectoryName(typeof(Verbs).Assembly.Location), "Env");
            string culture = "en-US";
            List<string> edits = new List<string>();
            List<string> rest = new List<string>();
            for (int i = 0; i < args.Length; ++i)
            {
                if (args[i] == "--env" && i + 1 < args.Length) env = args[++i];
                else if (args[i] == "--culture" && i + 1 < args.Length) culture = args[++i];
                else if (args[i] == "--set" && i + 1 < args.Length) edits.Add(args[++i]);
                else rest.Add(args[i]);
            }
            if (rest.Count < 2)
            {
                Console.Error.WriteLine("usage: thermal-control <project.xml> <out.html> [--env dir] [--culture name] [--set id=value ...]");
                return 2;
            }
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);
            Assembly controls = typeof(HtmlPopulator).Assembly;

            XDocument xml = XDocument.Load(rest[0]);
            try
            {
                controls.GetType("ElvoTor.PanelThermalDissipation.Controls.XmlValidator").GetMethod("ValidateXml").Invoke(null, new object[] { xml });
            }
            catch (TargetInvocationException ex) when (ex.InnerException is ThermalDissipationXmlValidationException)
            {
                ThermalDissipationXmlValidationException invalid = (ThermalDissipationXmlValidationException)ex.InnerException;
                Console.WriteLine(invalid.Message);
                foreach (string error in invalid.Errors) Console.WriteLine("error: " + error);
                foreach (string warning in invalid.Warnings) Console.WriteLine("warning: " + warning);
                return 1;
            }

            ELVOTOR_PANEL_THERMAL_DISSIPATION project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Parse(xml.ToString());
            WpfTypeShim.Install();
            ThermalCards(controls.GetType("ElvoTor.PanelThermalDissipation.Controls.PropertyCardPopulator"), project, env, edits);
            ThermalDissipationCalculation.Calculate(project);
            Console.WriteLine(project);

            string template = Path.Combine(env, culture, project.OutputData.TemperatureMaxInside <= 55 ? "HTML results - Under 55.html" : "HTML results - Over 55.html");
            File.WriteAllText(rest[1], HtmlPopulator.Populate(project, XElement.Load(template).ToString(), project.InputData.Panel?.Material ?? ""));
            Console.WriteLine("written: " + rest[1]);
            return 0;
        }

        /// <summary>The cards made, edited and saved as the control does (separate method: the shim is installed first).</summary>
        private static void ThermalCards(Type populator, ELVOTOR_PANEL_THERMAL_DISSIPATION project, string env, List<string> edits)
        {
            Func<string, object[], object> call = (name, a) =>
            {
                try { return populator.GetMethod(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, a); }
                catch (TargetInvocationException ex) { throw ex.InnerException; }
            };
            ctInputData input = project.InputData;
            if (input.Panel == null) input.Panel = new ctPanel { Material = "Steel", PlacingType = "A" };
            if (input.Busbar == null) input.Busbar = new ctBusbar { PowerDissipation = 0 };
            if (input.Temperature == null) input.Temperature = new ctTemperature();
            SeePropertyCard.Api.ApiDocument panel = (SeePropertyCard.Api.ApiDocument)call("CreatePanelSurfaceDefinition", new object[] { input.Panel, env });
            SeePropertyCard.Api.ApiDocument temperatures = (SeePropertyCard.Api.ApiDocument)call("CreateTemperaturesDefinition", new object[] { input.Temperature, env });
            SeePropertyCard.Api.ApiDocument equipments = (SeePropertyCard.Api.ApiDocument)call("CreateEquipmentsDefinition", new object[] { input.Equipments, env });
            SeePropertyCard.Api.ApiDocument busbar = (SeePropertyCard.Api.ApiDocument)call("CreateBusbarDefinition", new object[] { input.Busbar, env });
            SeePropertyCard.Api.ApiDocument factor = (SeePropertyCard.Api.ApiDocument)call("CreateConcurrencyFactorDefinition", new object[] { input.Equipments.ConcurrencyFactor, env });
            SeePropertyCard.Api.ApiDocument attributes = (SeePropertyCard.Api.ApiDocument)call("CreateProjectAttributesDefinition", new object[] { input.UserAttribute, env });
            SeePropertyCard.Api.ApiDocument[] cards = { panel, temperatures, equipments, busbar, factor, attributes };

            foreach (string edit in edits)
            {
                int eq = edit.IndexOf('=');
                string id = edit.Substring(0, eq), value = edit.Substring(eq + 1);
                SeePropertyCard.Api.Property property = cards.Select(c => c.SelectAllProperties().FirstOrDefault(p => p.Id == id)).FirstOrDefault(p => p != null);
                if (property is SeePropertyCard.Api.DoubleProperty number)
                    number.Value = decimal.Parse(value, CultureInfo.InvariantCulture);
                else if (property is SeePropertyCard.Api.StringWithButtonsProperty buttons)
                    buttons.Value = value;
                else if (property is SeePropertyCard.Api.StringProperty text)
                    text.Value = value;
                else
                    Console.Error.WriteLine("no card property " + id);
            }
            foreach (SeePropertyCard.Api.ApiDocument card in cards)
                card.AcceptChanges();

            call("SaveBusbarValue", new object[] { project, busbar });
            call("SaveConcurrencyFactorValue", new object[] { project, factor });
            call("SaveEquipmentsValues", new object[] { project, equipments });
            call("SavePanelValues", new object[] { project, panel });
            call("SaveTemperaturesValues", new object[] { project, temperatures });
            call("SaveProjectAttributeValues", new object[] { input.UserAttribute, attributes });
        }
    }
}
