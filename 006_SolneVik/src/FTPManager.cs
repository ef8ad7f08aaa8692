using System;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace SolneVik
{
    /// <summary>
    /// Fetches symbol library updates. The update server cannot be reached from here, so the
    /// files are taken from the folder the "SymbolUpdateFolder" application setting (or the
    /// SEE_SYMBOL_UPDATE_FOLDER environment variable) names.
    /// </summary>
    public class FTPManager
    {
        private static FTPManager instance;

        private FTPManager()
        {
        }

        public static FTPManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new FTPManager();
                return instance;
            }
        }

        public string UpdateFolder
        {
            get
            {
                string folder = ConfigurationManager.AppSettings["SymbolUpdateFolder"];
                if (string.IsNullOrEmpty(folder))
                    folder = Environment.GetEnvironmentVariable("SEE_SYMBOL_UPDATE_FOLDER");
                return folder ?? "";
            }
        }

        /// <summary>
        /// Copies the remote file to _localPath and, when it is a zip, unpacks it into
        /// _extractFolder (overwriting) and deletes the zip. False when the file is not there.
        /// </summary>
        public bool Download(string _remoteFile, string _localPath, string _extractFolder)
        {
            string source = Path.Combine(UpdateFolder, _remoteFile);
            if (string.IsNullOrEmpty(UpdateFolder) || !File.Exists(source))
                return false;
            try
            {
                File.Copy(source, _localPath, true);
                if (Path.GetExtension(_localPath).Equals(".zip", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(_extractFolder))
                {
                    using (ZipArchive archive = ZipFile.OpenRead(_localPath))
                    {
                        foreach (ZipArchiveEntry entry in archive.Entries)
                        {
                            string target = Path.Combine(_extractFolder, entry.FullName.Replace('/', Path.DirectorySeparatorChar));
                            if (string.IsNullOrEmpty(entry.Name))
                            {
                                Directory.CreateDirectory(target);
                                continue;
                            }
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            entry.ExtractToFile(target, true);
                        }
                    }
                    File.Delete(_localPath);
                }
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads an XML file of the update folder. Throws when it is missing.
        /// </summary>
        public XmlDocument LoadFileToXmlDocument(string _remoteFile)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(UpdateFolder, _remoteFile));
            return document;
        }
    }
}
