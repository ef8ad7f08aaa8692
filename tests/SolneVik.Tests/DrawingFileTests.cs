/*
 * Tests opening saved drawings. A paper is serialised by Save, GZip-compressed in memory and
 * passed to OpenFile, which must restore its entities, blocks, layers, component links and
 * attributes. Temporary entities are expected to be left out of the saved data while
 * DrawingIdentifier is kept. UpdateDrawingToLatestVersion is checked on an uncompressed file
 * written to the temp folder, which then opens with its four entities, and on a missing path,
 * where it returns false with the file name in the message.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using Xunit;

namespace SolneVik.Tests
{
    public class DrawingFileTests
    {
        private static byte[] Save(SeeBasePaper paper)
        {
            var ms = new MemoryStream();
            paper.Write(new BinaryWriter(ms));
            return ms.ToArray();
        }

        [Fact]
        public void DrawingSavedCompressedOpensWithEntitiesBlocksLayersAndComponents()
        {
            var raw = Save(TestPaper.Paper());
            var zipped = new MemoryStream();
            // Passing true for leaveOpen keeps zipped usable after the GZipStream is disposed. The
            // disposal writes the compressed tail, so ToArray must come after the using block.
            using (var gz = new GZipStream(zipped, CompressionMode.Compress, true)) gz.Write(raw, 0, raw.Length);

            var paper = new SeeBasePaper();
            paper.OpenFile(zipped.ToArray());

            Assert.Equal(4, paper.Entities.Count);
            var line = paper.Entities.OfType<Line>().Single();
            Assert.Equal(new Point3D(10, 5, 0), line.EndPoint);
            Assert.Equal("Cables", line.LayerName);
            Assert.Equal(7.5, paper.Entities.OfType<Circle>().Single().Radius);
            Assert.True(paper.Blocks.Contains("Box"));
            Assert.True(paper.Layers.Contains("Cables"));
            var child = paper.ComponentManager.FindComponent(6);
            Assert.NotNull(child);
            Assert.Equal(5, SeeBaseUtility.GetComponentData(child).ParentId);
            Assert.Equal("K7", SeeBaseUtility.GetAttributeValue(child, "$Product"));
        }

        [Fact]
        public void DrawingWithOnlyTemporaryEntitiesOpensEmpty()
        {
            var saved = new SeeBasePaper { DrawingIdentifier = "drawing-1" };
            // The only entity is added as temporary, so the reopened drawing is expected to have
            // no entities at all.
            saved.AddTemporaryEntity(new Line(new Point3D(0, 0, 0), new Point3D(10, 5, 0)));
            var raw = Save(saved);
            var zipped = new MemoryStream();
            using (var gz = new GZipStream(zipped, CompressionMode.Compress, true)) gz.Write(raw, 0, raw.Length);

            var paper = new SeeBasePaper();
            paper.OpenFile(zipped.ToArray());

            Assert.Empty(paper.Entities);
            Assert.Equal("drawing-1", paper.DrawingIdentifier);
        }

        [Fact]
        public void OldDrawingUpdatedToLatestVersionKeepsItsContent()
        {
            string path = Path.Combine(Path.GetTempPath(), "solnevik-update-test.dw3d");
            File.WriteAllBytes(path, Save(TestPaper.Paper()));
            string error;
            // The error text is passed as the assertion message, so a failure shows why the update
            // was refused.
            Assert.True(SeeBasePaper.UpdateDrawingToLatestVersion(path, out error), error);

            var paper = new SeeBasePaper();
            paper.OpenFile(path);
            Assert.Equal(4, paper.Entities.Count);
            File.Delete(path);
        }

        [Fact]
        public void UpdatingAMissingDrawingFailsWithAMessage()
        {
            string error;
            Assert.False(SeeBasePaper.UpdateDrawingToLatestVersion(Path.Combine(Path.GetTempPath(), "no-such-drawing.dw3d"), out error));
            Assert.Contains("no-such-drawing.dw3d", error);
        }
    }
}
