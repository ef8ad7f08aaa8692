// Host verbs for parts 003 (SeeAPIManager), 004 (SEE2DCommon), 005 (PelvaVel) and the managed
// classes of 029 (the host's bridge code). The host answers the project's events, hands in a
// drawing to export, a settings folder or marker data, and prints what comes back.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PelvaVel;
using See.API.Manager;
using SEE2DCommon;
using SetComponentMarkerModel;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>
        /// see-project [path]: creates SeeProject for the path, answers its events from a property
        /// store as the host does, then makes the calls an add-in makes and prints both sides.
        /// </summary>
        public static int see_project(string[] args)
        {
            SeeProject project = new SeeProject(args.Length > 0 ? args[0] : "C:\\Projects\\Plant.prj");
            Dictionary<int, string> store = new Dictionary<int, string>();
            project.PropertyGetText += e => { string t; if (store.TryGetValue(e.Id, out t)) e.Text = t; Console.WriteLine("host: PropertyGetText " + e.Id + " -> \"" + e.Text + "\""); };
            project.PropertySetText += e => { store[e.Id] = e.Text; Console.WriteLine("host: PropertySetText " + e.Id + " = \"" + e.Text + "\""); };
            project.PropertyGetLocked += e => { string t; if (store.TryGetValue(e.Id, out t)) e.Text = t; Console.WriteLine("host: PropertyGetLocked " + e.Id + " -> \"" + e.Text + "\""); };
            project.PropertySetLocked += e => { store[e.Id] = e.Text; Console.WriteLine("host: PropertySetLocked " + e.Id + " = \"" + e.Text + "\""); };
            project.ProjectSave += () => Console.WriteLine("host: ProjectSave");
            project.AllPagesRefresh += all => Console.WriteLine("host: AllPagesRefresh " + all);
            project.ProjectClose += () => Console.WriteLine("host: ProjectClose");
            project.PageOpen += e =>
            {
                Console.WriteLine("host: PageOpen " + e.PageId);
                SeePage page = new SeePage(e.PageId);
                page.PropertyGetText += a => { a.Text = "Page " + page.Id; Console.WriteLine("host: page PropertyGetText " + a.Id + " -> \"" + a.Text + "\""); };
                page.ContentRefresh += all => Console.WriteLine("host: page ContentRefresh " + all);
                page.SymbolLoad += (path, options) => Console.WriteLine("host: page SymbolLoad " + path);
                page.PageClose += () => Console.WriteLine("host: page PageClose");
                e.Page = page;
            };

            Console.WriteLine("add-in: Name = " + project.Name);
            project.SetPropertyText(1, "Plant 7");
            Console.WriteLine("add-in: GetPropertyText(1) = " + project.GetPropertyText(1));
            project.SetLocked(true);
            Console.WriteLine("add-in: GetLocked() = " + project.GetLocked());
            Console.WriteLine("add-in: OpenPage(0) = " + (project.OpenPage(0) == null ? "null" : "page"));
            SeePage opened = project.OpenPage(4);
            Console.WriteLine("add-in: OpenPage(4) = page " + opened.Id);
            Console.WriteLine("add-in: page GetPropertyText(2) = " + opened.GetPropertyText(2));
            opened.RefreshContent(true);
            opened.FireSymbolInserted("symbols/relay.sym");
            opened.Close();
            project.RefreshAllPages(false);
            project.Save();
            project.Close();
            return 0;
        }

        /// <summary>
        /// drawing-export &lt;out-name&gt; [--broken]: builds a drawing (page, block, layer, component
        /// with part, entities of several kinds), writes out-name.s2z and out-name.xml/.xsd/
        /// " - Metadata.xml", loads the XML back and prints each result. --broken adds an unknown
        /// layer, block and component so the reference check reports them.
        /// </summary>
        public static int drawing_export(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: drawing-export <out-name> [--broken]");
                return 2;
            }
            string name = args[0];
            string folder = Path.GetDirectoryName(Path.GetFullPath(name));
            Directory.CreateDirectory(folder);

            SEE2DData data = new SEE2DData();
            data.Setlayer("Wires", true, false, true, 0.5, Color.Red, PenStyle.Dashed);
            data.SetAttribute("Project", "Plant");
            data.AddPart("PN-100");
            data.AddComponent("-K1", "PN-100").SetAttribute("Function", "Relay");
            JsonBlock block = data.AddBlock("Coil");
            block.Add(new JsonCircle(0, 0, 5));
            block.Add(new JsonLine(-5, 0, 5, 0));
            block.Add(new JsonArrow(0, 5, 10, 2, ArrowDirection.Horizontal, ArrowHead.Single));
            JsonPage page = data.AddPage("Page 1");
            JsonLine wire = new JsonLine(0, 0, 100, 0);
            wire.layer = data.GetlayerIndex("Wires");
            page.Add(wire);
            page.Add(new JsonRectangle(10, 10, 40, 20));
            page.Add(new JsonText(10, 40, "Title"));
            page.Add(new JsonDimension(0, 0, 100, 0));
            page.Add(new JsonBlockReference(50, 50, "Coil", 0, 1, 1, "-K1"));
            page.Add(new JsonSymbol(80, 80, "Relay", "-K1"));
            if (args.Contains("--broken"))
            {
                page.Add(new JsonLine(0, 0, 1, 1) { layer = 9 });
                page.Add(new JsonBlockReference(0, 0, "Missing"));
                page.Add(new JsonSymbol(0, 0, "Relay", "-K9"));
            }
            SEE2DMetaData meta = new SEE2DMetaData();
            meta.SetAttribute("Exported by", "host");

            Console.WriteLine("SaveToFile: " + data.SaveToFile(name, meta));
            Console.WriteLine("SaveToXMLFile: " + data.SaveToXMLFile(name, meta));
            foreach (string file in new[] { name + ".s2z", name + ".xml", name + ".xsd", name + " - Metadata.xml" })
                Console.WriteLine("  " + file + (File.Exists(file) ? " (" + new FileInfo(file).Length + " bytes)" : " missing"));
            SEE2DData back = (name + ".xml").LoadFromXml<SEE2DData>();
            Console.WriteLine("LoadFromXml: layers " + string.Join(", ", back.layers.Select(l => l.name))
                + "; page entities " + string.Join(", ", back.pages.SelectMany(p => p.entities).Select(e => e.type + "@" + back.layers.ElementAtOrDefault(e.layer)?.name)));
            return 0;
        }

        /// <summary>
        /// data-model &lt;settings-folder&gt;: writes an equipment list to settings-folder/equipments.bin,
        /// reads it back, clones and searches it, reads the serial number from
        /// settings-folder/LicenseSettings.xml and prints the localised line style texts.
        /// </summary>
        public static int data_model(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: data-model <settings-folder>");
                return 2;
            }
            string folder = args[0];
            Directory.CreateDirectory(folder);

            SeeDbEquipments equipments = new SeeDbEquipments();
            for (long id = 1; id <= 3; id++)
            {
                SeeDbEquipment eq = new SeeDbEquipment("EXT-" + id, "=A1", "+S1", "-K" + id, "Relay", "K" + id, "Relays", "",
                    true, 45, 80, 60, "symbols/relay.sym", SeeComponentType.Component, false);
                eq.Id = id;
                eq.Connections.Add(new SeeDbConnection(id * 10 + 1, "A1"));
                eq.Connections.Add(new SeeDbConnection(id * 10 + 2, "A2"));
                equipments.Add(eq);
            }
            string file = Path.Combine(folder, "equipments.bin");
            using (BinaryWriter writer = new BinaryWriter(File.Create(file)))
                equipments.Write(writer);
            SeeDbEquipments back = new SeeDbEquipments();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
                back.Read(reader, GlobalDataConstants.DataVersion);
            Console.WriteLine("read " + back.Count + " equipments from " + file);
            foreach (SeeDbEquipment eq in back)
                Console.WriteLine("  " + eq.Id + " " + eq.GetFullComponentName() + " connections " + eq.GetConnectionsAsText());
            SeeDbEquipment clone = (SeeDbEquipment)back.FindEquipment(2).Clone();
            Console.WriteLine("clone of 2: " + clone.GetFullComponentName() + " " + clone.GetConnectionsAsText());
            Console.WriteLine("FindEquipmentByName(\"=A1+S1-K3\", \"A2\"): " + back.FindEquipmentByName("=A1+S1-K3", "A2")?.Id);
            Console.WriteLine("FindConnection(12): " + back.FindConnection(12, false)?.Text);
            Console.WriteLine("serial number: " + SeeCoreAppManager.GetSerialNumber(folder));
            foreach (SeeLineStyle style in new[] { SeeLineStyle.Solid, SeeLineStyle.Dash, SeeLineStyle.MeduimDashDot, SeeLineStyle.Continuous })
                Console.WriteLine("  " + style + ": " + new SeeEnumItem<SeeLineStyle>(style, SeeResourceManager.GetResourceManager()));
            return 0;
        }
        /// <summary>
        /// component-marker [objectType|label ...]: what the bridge's marker helpers give for each
        /// argument (object type number to label and back), for every line style, for bottom and
        /// top centre labels at several angles, and the SortIndex renumbering of an assembly.
        /// </summary>
        public static int component_marker(string[] args)
        {
            string[] items = args.Length > 0 ? args : new[] { "19000", "16000", "19102", "11100", "$PLC Main", "$rail", "777" };
            foreach (string item in items)
            {
                int type;
                if (int.TryParse(item, out type))
                    Console.WriteLine(type + " -> " + SetComponentMarkerModel.Module1.GetComponentNameByComponentType(type));
                else
                    Console.WriteLine(item + " -> " + SetComponentMarkerModel.Module1.TransComponentTypeFromChinese(item));
            }
            foreach (SeeLineStyle style in Enum.GetValues(typeof(SeeLineStyle)))
                Console.Write(style + "=" + SetComponentMarkerModel.Module1.GetLineTypeByLineStyle(new See2DLine(0, 0, 1, 0, 0.25f, Color.Black, style)) + " ");
            Console.WriteLine();
            foreach (double angle in new[] { 0.0, 45, 90, 135, 180, 225, 270, 315 })
                Console.WriteLine("angle " + angle + ": BottomCenter -> "
                    + SetComponentMarkerModel.Module1.GetJustificationByAngle(SeeTextJustification.BottomCenter, angle) + ", TopCenter -> "
                    + SetComponentMarkerModel.Module1.GetJustificationByAngle(SeeTextJustification.TopCenter, angle));
            Dictionary<string, int> sortIndexes = new Dictionary<string, int>();
            foreach (int old in new[] { 7, 3, 9 })
            {
                SeeDbEquipment eq = new SeeDbEquipment();
                eq.AssemblyId = "ASM-1";
                eq.SortIndex = old;
                SetComponentMarkerModel.Module1.HandleAssemblyAndSortForEquipments(new CCAD3DCabinetDoc(), eq, sortIndexes);
                Console.WriteLine("ASM-1 part with SortIndex " + old + " -> " + eq.SortIndex);
            }
            return 0;
        }

        /// <summary>
        /// panel3d-starter &lt;install-folder&gt;: loads the 3D panel starter the way the host does:
        /// Loader3DPanelDll hooks assembly loading for the install folder, then sets up the
        /// starter's own loading. Prints where Panel3DStarter.v4.0 was loaded from.
        /// </summary>
        public static int panel3d_starter(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: panel3d-starter <install-folder>");
                return 2;
            }
            Loader3DPanelDll loader = new Loader3DPanelDll();
            loader.Load3DPanelStarter(Path.GetFullPath(args[0]));
            try
            {
                LoadNecessaryLibraries(loader);
            }
            catch (FileNotFoundException ex)
            {
                Console.Error.WriteLine("3D panel starter not found: " + ex.Message);
                return 1;
            }
            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Panel3DStarter.v4.0"))
                Console.WriteLine("Panel3DStarter.v4.0 loaded from " + asm.Location);
            return 0;
        }

        // Compiled only when called, after Load3DPanelStarter has hooked assembly loading: the JIT
        // may inline LoadNecessaryLibraries, which resolves the starter assembly.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void LoadNecessaryLibraries(Loader3DPanelDll loader)
        {
            loader.LoadNecessaryLibraries();
        }
    }
}
