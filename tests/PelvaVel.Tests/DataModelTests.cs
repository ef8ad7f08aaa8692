/*
 * Checks the equipment, connection, wire and assembly lists. They are written with BinaryWriter,
 * read back for a given data version, cloned and searched, and several lookups ignore case.
 * RoundTrip writes into one memory stream, rewinds it and reads, and it fails unless the reader
 * consumed every byte, which keeps the write and read orders in step. Further tests cover an old
 * version-2 record, removing one of two connections that share an id, and an assembly keyed in
 * another case. They also cover a serial number read from a license settings file and the texts
 * shown for enum members.
 */
using System;
using System.IO;
using System.Linq;
using PelvaVel;
using Xunit;

namespace PelvaVel.Tests
{
    public class DataModelTests
    {
        /// <summary>
        /// Every other constructor argument is fixed, so items differ only in id, function,
        /// location, product and external id.
        /// </summary>
        private static SeeDbEquipment Equipment(long id, string function, string location, string product, string externalId)
        {
            SeeDbEquipment eq = new SeeDbEquipment(externalId, function, location, product, "Relay", "K" + id, "Group", "Desc",
                true, 10, 20, 30, "sym/relay.sym", "$Component", false);
            eq.Id = id;
            return eq;
        }

        private static T RoundTrip<T>(Action<BinaryWriter> write, Func<BinaryReader, T> read)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(ms);
                write(writer);
                // Flush pushes the writer's bytes into the stream before the stream is rewound for
                // reading.
                writer.Flush();
                ms.Position = 0;
                T result = read(new BinaryReader(ms));
                // Every written byte must be consumed. A reader that reads fewer fields than were
                // stored fails here, and one that reads more would hit the end of the stream.
                Assert.Equal(ms.Length, ms.Position);
                return result;
            }
        }

        [Fact]
        public void ListsAreWrittenReadBackClonedAndSearched()
        {
            SeeDbEquipments equipments = new SeeDbEquipments();
            SeeDbEquipment k1 = Equipment(1, "=A1", "+S1", "-K1", "EXT-1");
            // The last argument comes back as PosZ 3 below. The two-argument form for connection
            // 12 leaves the coordinates unset.
            k1.Connections.Add(new SeeDbConnection(11, "A1", 1, 2, 3));
            k1.Connections.Add(new SeeDbConnection(12, "A2"));
            // The property is stored as "Voltage" but read back below as "voltage", so property
            // names ignore case.
            k1.UserProperties.SetPropertyValue("Voltage", "24V");
            k1.SubEquipments.Add(Equipment(5, "=A1", "+S1", "-K1.1", "EXT-5"));
            SeeDbEquipment k2 = Equipment(2, "=A1", "+S1", "-K2", "EXT-2");
            k2.Connections.Add(new SeeDbConnection(21, "13"));
            equipments.Add(k1);
            equipments.Add(k2);
            // After this call, k1 comes back with AssemblyId ASM-1, and the assembly is found
            // under the lower-case key.
            equipments.AddAssembly(new SeeDbAssembly("ASM-1", "=A1", "+S1", "-K"), equipments);

            SeeDbEquipments back = RoundTrip(equipments.Write, r => { SeeDbEquipments l = new SeeDbEquipments(); l.Read(r, GlobalDataConstants.DataVersion); return l; });

            Assert.Equal(2, back.Count);
            // Items freshly read from the stream count as unmodified.
            Assert.False(back.IsModified());
            SeeDbEquipment k1Back = back.FindEquipment(1);
            // The full name joins function, location and product: =A1, +S1 and -K1 give =A1+S1-K1.
            Assert.Equal("=A1+S1-K1", k1Back.GetFullComponentName());
            // Connection names are joined with a comma after each one, including the last.
            Assert.Equal("A1,A2,", k1Back.GetConnectionsAsText());
            Assert.Equal(3, k1Back.FindConnection(11).PosZ);
            Assert.Equal("24V", k1Back.UserProperties.GetPropertyValue("voltage"));
            Assert.Equal("-K1.1", k1Back.SubEquipments.FindEquipment(5).Product);
            Assert.Equal("ASM-1", k1Back.AssemblyId);
            Assert.True(back.SeeAssemblyList.ContainsKey("asm-1"));

            Assert.Same(back.FindEquipment(2), back.FindFirstEquipment("ext-2"));
            // Matching uses the full name and a connection name, and both ignore case. A
            // connection name the item lacks gives null.
            Assert.Same(k1Back, back.FindEquipmentByName("=a1+s1-k1", "a2"));
            Assert.Null(back.FindEquipmentByName("=A1+S1-K1", "99"));
            // Connection 21 belongs to k2, yet the list-level search finds it.
            Assert.Equal(21, back.FindConnection(21, true).Id);
            // Sub-item 5 does not raise the result above 2, so only top-level ids count.
            Assert.Equal(2, back.GetMaxId());

            // The clone is a separate object that still carries the connections and the user
            // properties.
            SeeDbEquipment copy = (SeeDbEquipment)k1Back.Clone();
            Assert.NotSame(k1Back, copy);
            Assert.Equal("A1,A2,", copy.GetConnectionsAsText());
            Assert.Equal("24V", copy.UserProperties.GetPropertyValue("Voltage"));

            SeeDbWires wires = new SeeDbWires();
            wires.Add(new SeeDbWire("W1", 11, 21, "A1", "13", "EXT-1", "EXT-2", 1, 2, "A1", "13", 0, "PN", "1.5", "0.75", "BK", "1", false, false, "", "", true, false));
            SeeDbWires wiresBack = RoundTrip(wires.Write, r => { SeeDbWires l = new SeeDbWires(); l.Read(r, GlobalDataConstants.DataVersion); return l; });
            // The two connection ids are given in the opposite order to the constructor, and W1 is
            // still found.
            Assert.Equal("W1", wiresBack.FindWire(21, 11).Id);
            // A wire is also found by the external id and connection name of both of its ends.
            Assert.Equal("W1", wiresBack.FindWire("EXT-1", "A1", "EXT-2", "13").Id);
        }

        [Fact]
        public void OldDataVersionsKeepTheStreamAligned()
        {
            // Version 2 stores an extra flag before Locked and has no assembly id, sort index or
            // later fields; version 40 stores enums as Int16 or Int32 rather than one byte.
            SeeDbEquipment eq = RoundTrip(w =>
            {
                // The count is one, and Single() below needs exactly one item in the list.
                w.Write(1);
                foreach (string s in new[] { "EXT", "=F", "+L", "-P", "desc" }) w.Write(s);
                w.Write(7L); w.Write("K7"); w.Write("G"); w.Write("D"); w.Write(true);
                w.Write(1.0); w.Write(2.0); w.Write(3.0); w.Write("sym"); w.Write("type");
                w.Write(true);   // the version-2 flag that is skipped
                w.Write(true);   // Locked
                w.Write("sub"); w.Write("prefix"); w.Write(false);
                w.Write(0);      // connections
                w.Write(0);      // user properties
            }, r => { SeeDbEquipments l = new SeeDbEquipments(); l.Read(r, 2); return l.Single(); });

            // Locked and the prefix land in the right fields only if the extra flag was skipped.
            // Fields that version 2 lacks come back as empty text and as zero.
            Assert.True(eq.Locked);
            Assert.Equal("prefix", eq.ComponentNumberingPrefix);
            Assert.Equal("", eq.AssemblyId);
            Assert.Equal(0, eq.SortIndex);
        }

        [Fact]
        public void RemovingOneOfTwoItemsWithTheSameIdKeepsTheOtherFindable()
        {
            SeeDbConnections connections = new SeeDbConnections();
            SeeDbConnection first = new SeeDbConnection(11, "A1");
            SeeDbConnection second = new SeeDbConnection(11, "A2");
            connections.Add(first);
            connections.Add(second);

            // Removing by object drops only that instance, so id 11 still finds the first
            // connection.
            Assert.True(connections.Remove(second));
            Assert.Same(first, connections.FindConnection(11));

            connections.Add(second);
            // The second connection was re-added at position 1, so removing by index drops it
            // again and leaves the first findable.
            connections.RemoveAt(1);
            Assert.Same(first, connections.FindConnection(11));
        }

        [Fact]
        public void AssemblyReferencedInOtherCaseIsKeptOnSave()
        {
            SeeDbEquipments equipments = new SeeDbEquipments();
            SeeDbEquipment k1 = Equipment(1, "=A1", "+S1", "-K1", "EXT-1");
            k1.AssemblyId = "ASM-1";
            equipments.Add(k1);
            // The key is in lower case while the equipment refers to ASM-1. After the round trip
            // the assembly is found under ASM-1, and its label text is intact.
            equipments.SeeAssemblyList.Add("asm-1", new SeeDbAssembly("asm-1", "=A1", "+S1", "-K"));

            SeeDbEquipments back = RoundTrip(equipments.Write, r => { SeeDbEquipments l = new SeeDbEquipments(); l.Read(r, GlobalDataConstants.DataVersion); return l; });

            Assert.Equal("-K", back.SeeAssemblyList["ASM-1"].ProductLabelText);
        }

        [Fact]
        public void SerialNumberComesFromLicenseSettings()
        {
            // Each run uses a fresh folder under the temp path, which finally deletes even when an
            // assert fails.
            string dir = Path.Combine(Path.GetTempPath(), "pelvavel-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // A folder without the settings file and an empty folder name both give 0.
                Assert.Equal(0, SeeCoreAppManager.GetSerialNumber(dir));
                Assert.Equal(0, SeeCoreAppManager.GetSerialNumber(""));
                File.WriteAllText(Path.Combine(dir, SeeCoreAppManager.LicenseSettingsFile),
                    "<LicenseSettings><SerialNumber>40123</SerialNumber></LicenseSettings>");
                // The value comes from the SerialNumber element under the LicenseSettings root.
                // The next file lacks that element, so 0 is returned again.
                Assert.Equal(40123, SeeCoreAppManager.GetSerialNumber(dir));
                File.WriteAllText(Path.Combine(dir, SeeCoreAppManager.LicenseSettingsFile),
                    "<LicenseSettings><Owner>x</Owner></LicenseSettings>");
                Assert.Equal(0, SeeCoreAppManager.GetSerialNumber(dir));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EnumTextsComeFromTheStringResource()
        {
            // Each item takes its text from the resource manager, and the list can then be
            // searched by value or by that text.
            SeeEnumItemList<SeeLineStyle> styles = new SeeEnumItemList<SeeLineStyle>();
            foreach (SeeLineStyle style in new[] { SeeLineStyle.Solid, SeeLineStyle.MeduimDashDot, SeeLineStyle.Continuous })
                styles.Add(new SeeEnumItem<SeeLineStyle>(style, SeeResourceManager.GetResourceManager()));

            Assert.Equal("Solid", styles.GetItem(SeeLineStyle.Solid).Description);
            // Lookup by the description text returns the enum value.
            Assert.Equal(SeeLineStyle.MeduimDashDot, styles.GetItem("Medium dash dot").Value);
            // No resource label for the line type names of SolneVik: the member name is shown.
            Assert.Equal("Continuous", styles.GetItem(SeeLineStyle.Continuous).ToString());
            // Texts also come from a member name paired with its value, from an enum member
            // containing an underscore, and from a bracketed attribute key.
            Assert.Equal("Relay coil", new SeeAttributeItem(typeof(SeeComponentType), "RelayCoil", SeeComponentType.RelayCoil, SeeResourceManager.GetResourceManager()).Description);
            Assert.Equal("To up", new SeeEnumItem<SeeWireMarking>(SeeWireMarking.To_Up, SeeResourceManager.GetResourceManager()).Description);
            Assert.Equal("Work instruction", new SeeAttributeItem(typeof(SeeAttributeType), "$[WorkInstruction]", SeeResourceManager.GetResourceManager()).Description);
        }
    }
}
