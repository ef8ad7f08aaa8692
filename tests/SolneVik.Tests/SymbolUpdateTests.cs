/*
 * Checks the symbol library update path. A temporary update folder holds a version list that names
 * two libraries, plus a zipped copy of one of them with its version raised. An environment
 * variable points the symbol database at that folder. The test expects `GetListOfNewerLibraries`
 * to mark the zipped library ToUpdate and the other New, and then expects
 * `CheckUpdateAllLibraries` to update only the library whose zip exists.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace SolneVik.Tests
{
    public class SymbolUpdateTests
    {
        [Fact]
        public void NewerLibraryOfTheUpdateFolderReplacesTheLocalOne()
        {
            string local = SymbolDbTests.NewLibrary();
            string symbolFolder = Path.GetDirectoryName(local);
            string updateFolder = Path.Combine(symbolFolder, "server");
            Directory.CreateDirectory(updateFolder);
            File.WriteAllText(Path.Combine(updateFolder, "Version.xml"),
                "<SymbolLibrariesInfos><Libraries>" +
                "<SymbolLibraryInfo><LibraryName>Lib</LibraryName><LibraryVersion>2</LibraryVersion></SymbolLibraryInfo>" +
                "<SymbolLibraryInfo><LibraryName>Motors</LibraryName><LibraryVersion>1</LibraryVersion></SymbolLibraryInfo>" +
                "</Libraries></SymbolLibrariesInfos>");
            string serverCopy = Path.Combine(updateFolder, "Lib.ses3d");
            File.Copy(local, serverCopy);
            // The server copy must report version 2 in its Info table, matching Version.xml and
            // ranking above the local library's version.
            SymbolDbTests.Sqlite(serverCopy, "UPDATE Info SET LibraryVersion = '2'");
            using (var zip = ZipFile.Open(Path.Combine(updateFolder, "Lib.zip"), ZipArchiveMode.Create))
                zip.CreateEntryFromFile(serverCopy, "Lib.ses3d");
            // After this deletion, the update folder holds only Version.xml and Lib.zip, with no
            // loose library file.
            File.Delete(serverCopy);
            // The variable is process-wide and is set before the database is built; the finally
            // block clears it so later tests do not see this folder.
            System.Environment.SetEnvironmentVariable("SEE_SYMBOL_UPDATE_FOLDER", updateFolder);
            try
            {
                var symbolDb = new SeeSymbolDb(symbolFolder);
                var newer = symbolDb.GetListOfNewerLibraries(symbolFolder);
                Assert.Equal(LibraryStatus.ToUpdate, newer.Libraries.Single(l => l.LibraryName == "Lib").Status);
                Assert.Equal(LibraryStatus.New, newer.Libraries.Single(l => l.LibraryName == "Motors").Status);

                // Motors.zip is not in the update folder: it stays New.
                symbolDb.CheckUpdateAllLibraries(newer.Libraries, symbolFolder);
                // The statuses come out in Version.xml order, Lib then Motors, so only the first
                // changes.
                Assert.Equal(new[] { LibraryStatus.Updated, LibraryStatus.New }, newer.Libraries.Select(l => l.Status).ToArray());
                // A fresh query still reports Lib as Updated, so the result does not rest only on
                // the list passed to `CheckUpdateAllLibraries`.
                Assert.Equal(LibraryStatus.Updated, symbolDb.GetListOfNewerLibraries(symbolFolder).Libraries.Single(l => l.LibraryName == "Lib").Status);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("SEE_SYMBOL_UPDATE_FOLDER", null);
                Directory.Delete(symbolFolder, true);
            }
        }
    }
}
