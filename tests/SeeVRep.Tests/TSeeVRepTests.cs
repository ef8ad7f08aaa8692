/*
 * Exercises the encrypted repository API through its ISeeVRep_1 interface, against a temporary
 * source tree that each test instance builds and deletes. The tree holds an XML file saved with a
 * byte order mark, a binary file, and a sub folder with an XML file and a .tmp file. The first
 * test takes one repository through creation, filtered adding, lookups, reads, listings, overwrite
 * rules, unpacking and a password change, in that order. Each step relies on the state the
 * previous step left. The second test checks the error codes for a wrong password, an absent entry
 * and an absent repository file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SeeVRep;
using Xunit;

namespace SeeVRep.Tests
{
    public class TSeeVRepTests : IDisposable
    {
        /// <summary>
        /// A GUID suffix gives every test instance its own folder, so tests constructed one per
        /// case or run in parallel never share files; Dispose removes the whole tree.
        /// </summary>
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "seevreptest_" + Guid.NewGuid().ToString("N"));
        readonly string m_repo;
        readonly string m_src;

        public TSeeVRepTests()
        {
            m_src = Path.Combine(m_dir, "src");
            Directory.CreateDirectory(Path.Combine(m_src, "sub"));
            // Written with a byte order mark, yet the later read expects exactly "<a>é</a>", so
            // ReadTextFile must drop the mark and keep the accented character.
            System.IO.File.WriteAllText(Path.Combine(m_src, "a.xml"), "<a>é</a>", new UTF8Encoding(true));
            System.IO.File.WriteAllBytes(Path.Combine(m_src, "b.bin"), new byte[] { 1, 2, 3 });
            System.IO.File.WriteAllText(Path.Combine(m_src, "sub", "c.xml"), "<c/>");
            // No include pattern used below matches .tmp, so this file is expected never to reach
            // the repository.
            System.IO.File.WriteAllText(Path.Combine(m_src, "sub", "skip.tmp"), "x");
            // Only the path is fixed here; each test creates the repository file itself.
            m_repo = Path.Combine(m_dir, "repo.zip");
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void Repository_CreateAddCheckReadListUnpackChangePassword()
        {
            ISeeVRep_1 rep = new TSeeVRep();
            Assert.Equal(ESeeVRepErrors.eOK, rep.CreateRepositoryFile(m_repo, "pw1"));
            // Include patterns are semicolon-separated regular expressions, and the exclude
            // pattern removes b.bin even though it matches an include, so only a.xml and sub/c.xml
            // are stored.
            Assert.Equal(ESeeVRepErrors.eOK, rep.AddToRepositoryFile(m_src, m_repo, "pw1", @"\.xml$;\.bin$", @"\.bin$", false));

            // Lookups and reads below act on the repository opened here, not on the paths passed
            // to the add calls.
            Assert.Equal(ESeeVRepErrors.eOK, rep.SetRepositoryFilePathAndPassword(m_repo, "pw1"));
            Assert.Equal(ESeeVRepErrors.eOK, rep.CheckExistence("a.xml"));
            // Lookups ignore case and accept a backslash as separator, and a folder name alone is
            // found too.
            Assert.Equal(ESeeVRepErrors.eOK, rep.CheckExistence(@"SUB\c.xml"));
            Assert.Equal(ESeeVRepErrors.eOK, rep.CheckExistence("sub"));
            Assert.Equal(ESeeVRepErrors.eFileOrLabelNotFound, rep.CheckExistence("b.bin"));
            Assert.Equal(ESeeVRepErrors.eFileOrLabelNotFound, rep.CheckExistence("sub/skip.tmp"));

            string text;
            Assert.Equal(ESeeVRepErrors.eOK, rep.ReadTextFile("a.xml", out text));
            Assert.Equal("<a>é</a>", text);

            var files = new List<string>();
            var folders = new List<string>();
            // The empty path lists the root's direct children only, giving files and folders
            // separately by bare name.
            Assert.Equal(ESeeVRepErrors.eOK, rep.GetFilesAndFoldersFromDir("", ref files, ref folders));
            Assert.Equal(new[] { "a.xml" }, files);
            Assert.Equal(new[] { "sub" }, folders);
            files.Clear();
            // Inside a folder, names come back as paths from the root with forward slashes, unlike
            // the bare names listed at the root.
            Assert.Equal(ESeeVRepErrors.eOK, rep.GetFilesFromDir("sub", ref files));
            Assert.Equal(new[] { "sub/c.xml" }, files);

            // Overwrite off keeps the stored file; on replaces it.
            System.IO.File.WriteAllText(Path.Combine(m_src, "a.xml"), "<new/>");
            // A single file path may be given instead of a folder, with null patterns; with
            // overwrite false the stored copy is kept.
            rep.AddToRepositoryFile(Path.Combine(m_src, "a.xml"), m_repo, "pw1", null, null, false);
            rep.ReadTextFile("a.xml", out text);
            Assert.Equal("<a>é</a>", text);
            rep.AddToRepositoryFile(Path.Combine(m_src, "a.xml"), m_repo, "pw1", null, null, true);
            byte[] bytes;
            Assert.Equal(ESeeVRepErrors.eOK, rep.ReadFile("a.xml", out bytes));
            Assert.Equal("<new/>", Encoding.UTF8.GetString(bytes));

            string outDir = Path.Combine(m_dir, "out");
            // A null filter unpacks every entry, rebuilding the sub folder under outDir.
            Assert.Equal(ESeeVRepErrors.eOK, rep.UnpackRepositoryFile(m_repo, outDir, "pw1", null));
            Assert.Equal("<c/>", System.IO.File.ReadAllText(Path.Combine(outDir, "sub", "c.xml")));

            // The read that follows succeeds on the already opened repository without reopening
            // it, while opening again with the old password is refused.
            Assert.Equal(ESeeVRepErrors.eOK, rep.ChangePassword(m_repo, "pw1", "pw2"));
            Assert.Equal(ESeeVRepErrors.eOK, rep.ReadTextFile("sub/c.xml", out text));
            Assert.Equal("<c/>", text);
            Assert.Equal(ESeeVRepErrors.eWrongPassword, rep.SetRepositoryFilePathAndPassword(m_repo, "pw1"));
        }

        [Fact]
        public void WrongPasswordOrMissingFile_GiveTheirErrors()
        {
            ISeeVRep_1 rep = new TSeeVRep();
            rep.CreateRepositoryFile(m_repo, "pw");
            rep.AddToRepositoryFile(Path.Combine(m_src, "b.bin"), m_repo, "pw", null, null, false);

            Assert.Equal(ESeeVRepErrors.eWrongPassword, rep.AddToRepositoryFile(m_src, m_repo, "bad", null, null, true));
            Assert.Equal(ESeeVRepErrors.eWrongPassword, rep.ChangePassword(m_repo, "bad", "x"));
            Assert.Equal(ESeeVRepErrors.eWrongPassword, rep.UnpackRepositoryFile(m_repo, Path.Combine(m_dir, "o"), "bad", null));

            rep.SetRepositoryFilePathAndPassword(m_repo, "bad");
            byte[] bytes;
            Assert.Equal(ESeeVRepErrors.eWrongPassword, rep.ReadFile("b.bin", out bytes));
            Assert.NotNull(bytes);
            string text;
            Assert.Equal(ESeeVRepErrors.eFileOrLabelNotFound, rep.ReadTextFile("none.txt", out text));
            Assert.Equal(string.Empty, text);

            Assert.Equal(ESeeVRepErrors.eRepositoryNotFound, rep.SetRepositoryFilePathAndPassword(Path.Combine(m_dir, "none.zip"), "pw"));
            Assert.Equal(ESeeVRepErrors.eRepositoryNotFound, rep.AddToRepositoryFile(m_src, Path.Combine(m_dir, "none.zip"), "pw", null, null, true));
        }
    }
}
