/*
 * Tests symbol files. A relay symbol is written as a model file and loaded back, and a macro whose
 * child names that relay file is written and loaded as a generated macro symbol. Structure
 * validation, the empty-macro error and the splitting of full symbol names are checked separately.
 * Each file test uses its own GUID-named temp folder and deletes it at the end.
 */
using System.Collections.Generic;
using System.IO;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using Xunit;

namespace SolneVik.Tests
{
    public class SymbolTests
    {
        private static SeeSymbol Relay()
        {
            var symbol = new SeeSymbol("Relay", "A relay", new Point3D(0, 0, 0), 12);
            symbol.Blocks.Add(TestPaper.BoxBlock("RelayBox"));
            symbol.Entities.Add(TestPaper.Component("RelayBox", 1, 0, new Point3D(0, 0, 0), "$Product", "K1"));
            return symbol;
        }

        private static string NewLibraryFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "solnevik-symbols-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void SymbolSavedAsModelFileLoadsBack()
        {
            string dir = NewLibraryFolder();
            // The file path is built from the library file's path, the library name, the symbol
            // name and the extension.
            string path = SeeSymbolManager.GetSymbolModelFilePath(Path.Combine(dir, "Lib.ses3d"), "Lib", "relay", ".sym3d");
            Assert.True(SeeSymbolManager.WriteSymbolToModelFile(Relay().GetBytesData(), path, true));

            string error;
            var back = SeeSymbol.LoadFromMemory(path, null, out error);
            // On success LoadFromMemory leaves the error text empty.
            Assert.Equal("", error);
            Assert.False(back.IsMacro);
            Assert.True(back.Blocks.Contains("RelayBox"));
            Assert.Equal("K1", SeeBaseUtility.GetAttributeValue(back.Entities[0], "$Product"));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MacroGeneratesASymbolFromItsChildrenFiles()
        {
            string dir = NewLibraryFolder();
            SeeSymbolManager.WriteSymbolToModelFile(Relay().GetBytesData(), SeeSymbolManager.GetSymbolModelFilePath(dir, "Lib", "relay", ".sym3d"), true);

            var macro = new SeeSymbolMacro(new Point3D(0, 0, 0)) { FullPath = "Lib\\Macros\\TwoRelays" };
            // The child points to the relay through SourceDiskPath "Lib\\relay", the same library
            // and name under which the relay file was written just above.
            macro.Children.Add(new SeeSymbolMacro { SourceDiskPath = "Lib\\relay", FullPath = "Lib\\Relays\\Relay" });
            string macroPath = SeeSymbolManager.GetSymbolModelFilePath(dir, "Lib", "tworelays", ".msym3d");
            SeeSymbolManager.WriteSymbolToModelFile(macro.GetBytesData(), macroPath, true);

            Assert.True(SeeSymbolManager.IsSymbolMacro(macroPath));
            string error;
            var symbol = SeeSymbol.LoadFromMemory(macroPath, null, out error);
            Assert.True(symbol != null, error);
            Assert.True(symbol.IsMacro);
            BlockReference top;
            // The symbol generated from the macro is expected to have a single top component,
            // which is returned in top.
            Assert.True(SeeSymbolMacro.ValidateSymbolStructure(symbol.Entities, out top));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void StructureWithTwoTopComponentsIsInvalid()
        {
            var entities = new List<Entity>
            {
                TestPaper.Component("Box", 1, 0, new Point3D(0, 0, 0)),
                TestPaper.Component("Box", 2, 0, new Point3D(0, 0, 0)),
            };
            BlockReference top;
            // Two top-level components in one list fail validation, and top is then null.
            Assert.False(SeeSymbolMacro.ValidateSymbolStructure(entities, out top));
            Assert.Null(top);
        }

        [Fact]
        public void MacroWithoutChildrenGivesNoSymbol()
        {
            string error;
            // A macro without children yields no symbol, and its error names the macro's FullPath.
            Assert.Null(new SeeSymbolMacro { FullPath = "Lib\\Empty" }.GenerateSymbol(Path.GetTempPath(), "", out error));
            Assert.Contains("Lib\\Empty", error);
        }

        [Fact]
        public void FullSymbolNameSplitsIntoLibraryFolderAndName()
        {
            string library, folder, name;
            // The full name splits into the library before the first backslash, the name after the
            // last one, and the folder path in between. A bare name with no backslash fails.
            Assert.True(SeeSymbolManager.ReadSymbolName("Lib\\Control\\Relays\\K1", out library, out folder, out name, true));
            Assert.Equal(new[] { "Lib", "Control\\Relays", "K1" }, new[] { library, folder, name });
            Assert.False(SeeSymbolManager.ReadSymbolName("K1", out library, out folder, out name, true));
        }
    }
}
