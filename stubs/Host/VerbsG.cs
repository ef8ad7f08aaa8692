// Host verbs for SolneVik (006), the 3D drawing model the host's 3D plug-ins are built on: the
// host creates the paper (SeeBasePaper), hands in drawings, symbols and libraries, and reads back
// what the model computes. Rendering is the devDept stand-in's and draws nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using SolneVik;
using Attribute = devDept.Eyeshot.Entities.Attribute;

namespace HostStandIn
{
    public static partial class Verbs
    {
        private static BlockReference G_Component(string block, long id, long parent, Point3D at, params string[] tagValues)
        {
            var reference = new BlockReference(at, block, 0) { EntityData = new ComponentData(id, parent) };
            for (int i = 0; i + 1 < tagValues.Length; i += 2)
                reference.Attributes[tagValues[i]] = new AttributeReference(tagValues[i + 1]);
            return reference;
        }

        private static Block G_BoxBlock(string name)
        {
            var block = new Block(name, new Point3D(0, 0, 0));
            block.Entities.Add(new LinearPath(new Point3D(0, 0, 0), new Point3D(100, 0, 0), new Point3D(100, 40, 0), new Point3D(0, 40, 0), new Point3D(0, 0, 0)));
            block.Entities.Add(new Attribute(Plane.XY, new Point3D(0, 0, 0), "$ComponentType", "$Component", 2));
            return block;
        }

        private static SeeBasePaper G_SamplePaper()
        {
            var paper = new SeeBasePaper();
            paper.Layers.Add(new SeeLayer("Cables", Color.Red));
            paper.Blocks.Add(G_BoxBlock("Box"));
            paper.Entities.Add(new Line(new Point3D(0, 0, 0), new Point3D(10, 5, 0)) { LayerName = "Cables" });
            paper.Entities.Add(new Circle(Plane.XY, new Point3D(50, 50, 0), 7.5));
            paper.Entities.Add(G_Component("Box", 5, 0, new Point3D(200, 0, 0), "$Function", "=A1", "$Product", "K3", "$NumberPrefix", "K"));
            paper.Entities.Add(G_Component("Box", 6, 5, new Point3D(400, 0, 0), "$Function", "=A1", "$Product", "K7", "$NumberPrefix", "K"));
            return paper;
        }

        private static void G_Print(SeeBasePaper paper)
        {
            Console.WriteLine("entities: " + string.Join(", ", paper.Entities.Select(e => e.GetType().Name)));
            Console.WriteLine("blocks: " + string.Join(", ", paper.Blocks.Select(b => b.Name)));
            Console.WriteLine("layers: " + string.Join(", ", paper.Layers.Select(l => l.Name)));
            foreach (var component in paper.ComponentManager.GetAllComponents(false, false))
            {
                var data = SeeBaseUtility.GetComponentData(component);
                Console.WriteLine("component " + data.Id + " parent " + data.ParentId + " product " + SeeBaseUtility.GetAttributeValue(component, "$Product"));
            }
        }

        /// <summary>drawing-roundtrip [file]: saves a sample drawing (GZip, as the host stores it), opens it in a new paper, prints it; with a file, opens that drawing instead.</summary>
        public static int drawing_roundtrip(string[] args)
        {
            byte[] zipped;
            if (args.Length > 0)
                zipped = File.ReadAllBytes(args[0]);
            else
            {
                // Write seeks back to patch counts, so the drawing is written to memory, then zipped.
                var raw = new MemoryStream();
                G_SamplePaper().Write(new BinaryWriter(raw));
                var ms = new MemoryStream();
                using (var gz = new GZipStream(ms, CompressionMode.Compress, true))
                    raw.WriteTo(gz);
                zipped = ms.ToArray();
                Console.WriteLine("saved " + zipped.Length + " bytes (GZip)");
            }
            var paper = new SeeBasePaper();
            paper.OpenFile(zipped);
            G_Print(paper);
            return 0;
        }

        /// <summary>drawing-update file: rewrites an uncompressed drawing file in the current format (the sample drawing when the file does not exist yet).</summary>
        public static int drawing_update(string[] args)
        {
            if (args.Length < 1) { Console.Error.WriteLine("usage: drawing-update <file.dw3d>"); return 2; }
            if (!File.Exists(args[0]))
                using (var w = new BinaryWriter(File.Create(args[0]))) G_SamplePaper().Write(w);
            string error;
            bool ok = SeeBasePaper.UpdateDrawingToLatestVersion(args[0], out error);
            Console.WriteLine(ok ? "updated " + args[0] : "failed: " + error);
            return ok ? 0 : 1;
        }

        /// <summary>entity-roundtrip: every entity kind of the sample drawing through SeeEntityWriter and Clone.</summary>
        public static int entity_roundtrip(string[] args)
        {
            var kinds = new List<Entity>
            {
                new Line(new Point3D(1, 2, 3), new Point3D(4, 5, 6)), new Arc(Plane.XY, new Point3D(0, 0, 0), 5, 0, 1.5),
                new Ellipse(Plane.XY, new Point3D(0, 0, 0), 6, 3), new LinearPath(new Point3D(0, 0, 0), new Point3D(3, 4, 0)),
                new Text(Plane.XY, new Point3D(2, 3, 0), "=A1+K3", 2.5, Text.alignmentType.MiddleCenter, "Default"),
                new Mesh(new[] { new Point3D(0, 0, 0), new Point3D(1, 0, 0), new Point3D(0, 1, 0) }, new[] { new IndexTriangle(0, 1, 2) }) { MeshNature = Mesh.natureType.NotWelded },
                new LinearDim(Plane.XY, new Point3D(0, 0, 0), new Point3D(10, 0, 0), new Point3D(5, 3, 0), 2),
                G_Component("Box", 3, 0, new Point3D(10, 20, 0), "$Product", "K3"),
            };
            foreach (var entity in kinds)
            {
                var ms = new MemoryStream();
                SeeEntityWriter.Write(new BinaryWriter(ms), entity);
                ms.Position = 0;
                var back = SeeEntityWriter.Read(new BinaryReader(ms), 51);
                var clone = (Entity)SeeEntityWriter.Clone(entity);
                Console.WriteLine(entity.GetType().FullName + ": " + ms.Length + " bytes, read " + back?.GetType().Name + ", clone " + clone?.GetType().Name);
            }
            return 0;
        }

        /// <summary>symbol-save folder: saves a symbol (.sym3d) and a macro of it (.msym3d) into folder\Lib, loads both back and prints them.</summary>
        public static int symbol_save(string[] args)
        {
            string dir = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "host-symbols");
            Directory.CreateDirectory(dir);
            var symbol = new SeeSymbol("K1", "Relay", new Point3D(0, 0, 0), 0);
            symbol.Blocks.Add(G_BoxBlock("RelayBox"));
            symbol.Entities.Add(G_Component("RelayBox", 1, 0, new Point3D(0, 0, 0), "$Product", "K1"));
            string symbolPath = SeeSymbolManager.GetSymbolModelFilePath(dir, "Lib", "relay", ".sym3d");
            Directory.CreateDirectory(Path.GetDirectoryName(symbolPath));
            SeeSymbolManager.WriteSymbolToModelFile(symbol.GetBytesData(), symbolPath, true);

            var macro = new SeeSymbolMacro(new Point3D(0, 0, 0)) { FullPath = "Lib\\Macros\\Relay" };
            macro.Children.Add(new SeeSymbolMacro { SourceDiskPath = "Lib\\relay", FullPath = "Lib\\Relays\\K1" });
            string macroPath = SeeSymbolManager.GetSymbolModelFilePath(dir, "Lib", "relaymacro", ".msym3d");
            SeeSymbolManager.WriteSymbolToModelFile(macro.GetBytesData(), macroPath, true);

            foreach (string path in new[] { symbolPath, macroPath })
            {
                string error;
                var loaded = SeeSymbol.LoadFromMemory(path, null, out error);
                if (loaded == null) { Console.WriteLine(path + ": " + error); return 1; }
                BlockReference top;
                bool valid = SeeSymbolMacro.ValidateSymbolStructure(loaded.Entities, out top);
                Console.WriteLine(path + ": macro " + loaded.IsMacro + ", blocks " + loaded.Blocks.Count + ", entities " + loaded.Entities.Count + ", structure valid " + valid);
            }
            return 0;
        }

        /// <summary>symbol-db library.ses3d: in a library made from stubs/OleDb/symboldb.sql and SolneVik.sql, creates folders and a symbol, loads, renames, locks read-only, unlocks, deletes; then deletes the folder Control with its subfolder and symbol.</summary>
        public static int symbol_db(string[] args)
        {
            if (args.Length < 1 || !File.Exists(args[0])) { Console.Error.WriteLine("usage: symbol-db <library.ses3d>"); return 2; }
            string db = Path.GetFullPath(args[0]);
            var symbolDb = new SeeSymbolDb(Path.GetDirectoryName(db));
            long control, relays, symbolId, relation;
            bool edit;
            string file;
            bool created = symbolDb.CreateFolder(db, "Control", 0, false, out control);
            Console.WriteLine("folder Control: " + created);
            if (!created)
                return 1;
            Console.WriteLine("folder Control\\Relays: " + symbolDb.CreateFolder(db, "Relays", control, false, out relays));
            var symbol = new SeeSymbol("K1", "Relay", new Point3D(0, 0, 0), 0);
            symbol.Blocks.Add(G_BoxBlock("RelayBox"));
            symbol.Entities.Add(G_Component("RelayBox", 1, 0, new Point3D(0, 0, 0), "$Product", "K1"));
            Console.WriteLine("symbol K1: " + symbolDb.CreateSymbol(db, "K1", "Relay", relays, symbol.GetBytesData(), SeeSymbolLinkType.Normal, false, out symbolId, out relation, out edit, out file) + " -> " + file);
            Console.WriteLine("load: " + symbolDb.LoadSymbol(db, "Control\\Relays", "K1")?.Name + ", folder holds " + symbolDb.LoadSymbols(db, "Control\\Relays").Count);
            Console.WriteLine("rename to K2: " + symbolDb.UpdateSymbol(db, symbolId, "K2", "Relay renamed"));
            long foundId;
            bool macro;
            Console.WriteLine("lock read-only: " + symbolDb.LockUnlockSymbolDB(db, 1) + ", K2 editable: " + symbolDb.SymbolExists(Path.GetFileNameWithoutExtension(db) + "\\Control\\Relays\\K2", true, out foundId, out macro));
            Console.WriteLine("unlock: " + symbolDb.LockUnlockSymbolDB(db, 0) + ", K2 editable: " + symbolDb.SymbolExists(Path.GetFileNameWithoutExtension(db) + "\\Control\\Relays\\K2", true, out foundId, out macro));
            Console.WriteLine("delete: " + symbolDb.DeleteSymbol(db, symbolId) + ", folder holds " + (symbolDb.LoadSymbols(db, "Control\\Relays")?.Count ?? 0));
            Console.WriteLine("symbol K3: " + symbolDb.CreateSymbol(db, "K3", "Relay", relays, symbol.GetBytesData(), SeeSymbolLinkType.Normal, false, out symbolId, out relation, out edit, out file));
            var deleted = new HashSet<long>();
            Console.WriteLine("delete folder Control: " + symbolDb.DeleteFolder(db, control, deleted) + ", folders deleted " + string.Join(", ", deleted) + ", K3 found: " + symbolDb.SymbolExists(Path.GetFileNameWithoutExtension(db) + "\\Control\\Relays\\K3", false, out foundId, out macro));
            return 0;
        }

        /// <summary>components: reads the sample drawing and prints parents, children, next numbers; marks the component of equipment EQ-7.</summary>
        public static int components(string[] args)
        {
            var ms = new MemoryStream();
            G_SamplePaper().Write(new BinaryWriter(ms));
            ms.Position = 0;
            var paper = new SeeBasePaper();
            paper.Read(new BinaryReader(ms));
            var manager = paper.ComponentManager;
            Console.WriteLine("parent of 6: " + SeeBaseUtility.GetComponentData(manager.FindComponentParent(6))?.Id);
            Console.WriteLine("6 has parent 5: " + manager.ComponentHasParent(manager.FindComponent(6), 5));
            Console.WriteLine("number in K7 after K: " + manager.GetNumberFromProduct("K7", "K"));
            paper.EquipmentList.Add(new PelvaVel.SeeDbEquipment { ExternalId = "EQ-7", Id = 6 });
            Console.WriteLine("mark EQ-7: " + manager.MarkComponent("EQ-7") + ", selected " + SeeBaseUtility.IsEntitySelected(manager.FindComponent(6)));
            return 0;
        }

        /// <summary>drill-holes: drill holes of a mounted rail component, and the default busbar drill-hole arrangements as XML.</summary>
        public static int drill_holes(string[] args)
        {
            var paper = G_SamplePaper();
            var weights = new SeeLineWeightList();
            weights.FillDefaultValues();
            paper.SeeSettings.SetProperty(SeeSettingsIniEnum.MachiningLineWeightIndex, weights);
            var rail = G_Component("Box", 9, 0, new Point3D(0, 0, 0), "$DrillStartPosition", "10;20", "$DrillPatternDistance", "25", "$DrillRepeatTimes", "3", "$DrillDiameter", "5");
            paper.Entities.Add(rail);
            var holes = new List<Entity>();
            new DrillHolesManager(paper).GenerateDrillHolesRail(rail, holes);
            foreach (var circle in holes.OfType<Circle>())
                Console.WriteLine("hole at " + circle.Center + " diameter " + circle.Diameter);
            var arrangements = new SeeCopperBusbarDrillHoleArrangementList();
            arrangements.InitializeWithDefaultArrangements();
            using (var w = XmlWriter.Create(Console.Out, new XmlWriterSettings { Indent = true }))
                arrangements.WriteAsXML(w);
            Console.WriteLine();
            return 0;
        }

        /// <summary>settings-lists file.xml: reads the manufacturer list from the file (a sample list is written there first when there is none), and prints the default wire colours and line weights.</summary>
        public static int settings_lists(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "host-manufacturers.xml");
            if (!File.Exists(path))
            {
                var manufacturers = new SeeManufacturerInfoList();
                manufacturers.Add(new SeeManufacturerInfo("Acme", "AcmeLib"));
                Console.WriteLine("sample manufacturers written: " + manufacturers.WriteToXML(path));
            }
            var back = new SeeManufacturerInfoList();
            bool read = back.ReadFromXML(path);
            Console.WriteLine("manufacturers read: " + read + " " + string.Join(", ", back.Select(m => m.Manufacturer + "=" + m.SymbolLibrary)));
            if (!read)
                return 1;
            var colours = new SeeWireColorList();
            colours.InitializeWithDefaultColors();
            Console.WriteLine("wire colours: " + colours.Count);
            var weights = new SeeLineWeightList();
            weights.FillDefaultValues();
            Console.WriteLine("line weights: " + string.Join(", ", Enumerable.Range(0, weights.Count).Select(i => weights[i])));
            return 0;
        }

        /// <summary>symbol-library-update symbolFolder updateFolder: lists libraries newer in the update folder (Version.xml there) than in symbolFolder, and fetches them.</summary>
        public static int symbol_library_update(string[] args)
        {
            if (args.Length < 2) { Console.Error.WriteLine("usage: symbol-library-update <symbolFolder> <updateFolder>"); return 2; }
            System.Environment.SetEnvironmentVariable("SEE_SYMBOL_UPDATE_FOLDER", args[1]);
            var symbolDb = new SeeSymbolDb(args[0]);
            var newer = symbolDb.GetListOfNewerLibraries(args[0]);
            if (newer == null) { Console.WriteLine("no update list"); return 1; }
            symbolDb.CheckUpdateAllLibraries(newer.Libraries, args[0]);
            foreach (var lib in newer.Libraries)
                Console.WriteLine(lib.LibraryName + " version " + lib.LibraryVersion + ": " + lib.Status);
            return 0;
        }
    }
}
