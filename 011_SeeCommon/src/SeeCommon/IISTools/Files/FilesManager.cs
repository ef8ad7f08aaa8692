/*
 * Manages a root folder in which each subfolder is a service instance and "_default" is the
 * template for the others. FilesManager copies, synchronizes and deletes instance folders, and
 * checks them for consistency. AssemblyInfoFile reads and schema-validates each folder's
 * assembly.xml so its keys can be compared. A folder counts as an instance only if it has bin,
 * Web.config and assembly.xml. Every public operation throws until the root path is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Schema;

using SeeCommon.IISTools.Service;
using SeeCommon.Properties;

namespace SeeCommon.IISTools.Files
{
	/// <summary>
	/// Reads the three installation keys from one assembly.xml. Each key stays an empty string
	/// until Read finds the INSTALLATION node.
	/// </summary>
	internal class AssemblyInfoFile : IAssemblyInfoFile
	{
		private readonly string _filePath;

		private string _updateKey = string.Empty;
		private string _packageKey = string.Empty;
		private string _productKey = string.Empty;

		public AssemblyInfoFile(string filePath)
		{
			if (string.IsNullOrEmpty(filePath))
				throw new ArgumentNullException("filePath");

			_filePath = filePath;
		}

		public void Read()
		{
			var xmlDoc = new System.Xml.XmlDocument();
			// With no resolver, loading does not fetch external resources such as DTDs or
			// referenced entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.Load(_filePath);
			// Validation runs before any reading, so a file that breaks the schema throws
			// XmlSchemaValidationException out of Read and leaves the keys unchanged.
			ValidateXML(xmlDoc);

			var assemblyNode = xmlDoc.SelectSingleNode("ELVOTOR_ASSEMBLY_UPDATE/INSTALLATION");

			// If the node is absent, the document is accepted and the keys keep their empty
			// defaults.
			if (assemblyNode != null)
			{
				_updateKey = assemblyNode.Attributes["UPDATE_KEY"].InnerText;
				_packageKey = assemblyNode.Attributes["PACKAGE_KEY"].InnerText;
				_productKey = assemblyNode.Attributes["PRODUCT_KEY"].InnerText;
			}
		}

		private void ValidateXML(System.Xml.XmlDocument xmlFile)
		{
			if (xmlFile == null)
				throw new ArgumentNullException("xmlFile");

			// The schema text comes from an embedded resource and is parsed on every call. The
			// null handler makes schema-parsing problems throw.
			var assemblySchema = XmlSchema.Read(new StringReader(Resources.ELVOTOR_Assembly_Update_1_00), null);

			xmlFile.Schemas.Add(assemblySchema);

			// The handler throws on the first validation event, so any reported error or warning
			// aborts validation.
			xmlFile.Validate((o, e) =>
			{
				throw e.Exception;
			});

			// The schema is removed only when validation completes without an exception.
			xmlFile.Schemas.Remove(assemblySchema);
		}

		public string UpdateKey
		{
			get { return _updateKey; }
		}

		public string PackageKey
		{
			get { return _packageKey; }
		}

		public string ProductKey
		{
			get { return _productKey; }
		}
	}

	public class FilesManager : IFilesManager
	{
		private string _rootFolderPath;

		/// <summary>
		/// Unlike the setter, the constructor accepts an empty path. Such a path is caught later by
		/// each method's "Set root folder first" check.
		/// </summary>
		public FilesManager(string rootFolderPath)
		{
			this._rootFolderPath = rootFolderPath;
		}

		/// <summary>
		/// Folder path to get info from.
		/// </summary>
		public string RootFolderPath
		{
			get { return _rootFolderPath; }
			set
			{
				if (string.IsNullOrWhiteSpace(value))
					throw new ArgumentException("rootFolderPath");

				_rootFolderPath = value;
			}
		}

		/// <summary>
		/// Returns the full paths of the root's immediate subfolders that look like instances,
		/// _default included. A missing root makes the enumeration throw.
		/// </summary>
		public List<string> GetFoldersList()
		{
			if (string.IsNullOrWhiteSpace(_rootFolderPath))
				throw new ArgumentException("Set root folder first.");

			var intanceList = new List<string>();
			var sourceDir = new DirectoryInfo(_rootFolderPath);
			var sourceDefaultFullPath = Path.Combine(_rootFolderPath, FilesDefines.DefaultFolderName);
			foreach (var dir in sourceDir.EnumerateDirectories())
			{
				if (!FolderIsValidIISApp(dir.FullName))
				{
					// skip non-valid folders, but if it's the default one complain, because
					// the installation would be broken
					if (string.Compare(dir.FullName, sourceDefaultFullPath, true) == 0)
						throw new ServiceConfigurationException(
							Resources.Validation_InstallationDamaged,
							Resources.Validation_InstallationDamagedDefaultFilesMissing,
							true);
					else
						continue;
				}
				intanceList.Add(dir.FullName);
			}

			return intanceList;
		}

		/// <summary>
		/// Copies the whole _default tree into root\destinationFolderName and overwrites same-named
		/// files. Files already at the destination but absent from _default are left in place.
		/// </summary>
		public void CreateFolderCopy(string destinationFolderName)
		{
			if (string.IsNullOrWhiteSpace(_rootFolderPath))
				throw new ArgumentException("Set root folder first.");
			if (string.IsNullOrWhiteSpace(destinationFolderName))
				throw new ArgumentException("destinationFolderName");

			var sourceDefaultPath = new DirectoryInfo(Path.Combine(_rootFolderPath, FilesDefines.DefaultFolderName));
			var destinationPath = new DirectoryInfo(Path.Combine(_rootFolderPath, destinationFolderName));
			CopyAll(sourceDefaultPath, destinationPath);
		}

		public void DeleteFolder(string folderName)
		{
			if (string.IsNullOrWhiteSpace(_rootFolderPath))
				throw new ArgumentException("Set root folder first.");
			if (string.IsNullOrWhiteSpace(folderName))
				throw new ArgumentException("folderName");

			var folderToDelete = new DirectoryInfo(Path.Combine(_rootFolderPath, folderName));
			// A folder that does not exist is treated as already deleted.
			if (!folderToDelete.Exists)
				return;

			TryDeleteFolder(folderToDelete);
		}

		/// <summary>
		/// Makes up to five recursive delete attempts, sleeping 100 ms after each IOException. Only
		/// IOException is retried; other exceptions leave at once. Trace: retries 5→4→…→0 after
		/// five failures, the loop stops, and the last IOException is thrown.
		/// </summary>
		private void TryDeleteFolder(DirectoryInfo folderToDelete)
		{
			if (folderToDelete == null)
				throw new ArgumentNullException("folderToDelete");

			var retries = 5;
			Exception exceptionFound;

			do
			{
				exceptionFound = null;
				try
				{
					folderToDelete.Delete(true);
				}
				catch (IOException ex)
				{
					exceptionFound = ex;
					Thread.Sleep(100);
				}
				--retries;
			} while (retries > 0 && exceptionFound != null);

			if (exceptionFound != null)
				throw exceptionFound;
		}

		/// <summary>
		/// Brings an existing instance folder in line with _default; a missing folder is a no-op.
		/// filesToPreserve holds paths relative to _default, such as "Web.config" or "bin\x.dll".
		/// keepDifferences=false also deletes target entries that _default lacks.
		/// </summary>
		public void UpdateFolder(string folderName, HashSet<string> filesToPreserve = null, bool keepDifferences = true)
		{
			if (string.IsNullOrWhiteSpace(_rootFolderPath))
				throw new ArgumentException("Set root folder first.");
			if (string.IsNullOrWhiteSpace(folderName))
				throw new ArgumentException("folderName");

			var folderToUpdate = new DirectoryInfo(Path.Combine(_rootFolderPath, folderName));
			if (!folderToUpdate.Exists)
				return;

			var defaultFullPath = Path.Combine(_rootFolderPath, FilesDefines.DefaultFolderName);
			// The trailing backslash makes relative names start without a separator: stripping
			// "root\_default\" from "root\_default\bin\a.dll" leaves "bin\a.dll".
			Synchronize(defaultFullPath + "\\", new DirectoryInfo(defaultFullPath), folderToUpdate, filesToPreserve, keepDifferences);
		}

		/// <summary>
		/// Throws a ServiceConfigurationException describing the first problem found, and returns
		/// normally when every instance matches _default.
		/// </summary>
		public void ValidateRootFolder()
		{
			if (string.IsNullOrWhiteSpace(_rootFolderPath))
				throw new ArgumentException("Set root folder first.");

			var instanceList = GetFoldersList();

			// the first thing to validate is that _default exists
			var defaultDirPath = instanceList.Where(path => string.Compare(FilesDefines.DefaultFolderName, Path.GetFileName(path), true) == 0).SingleOrDefault();

			if (defaultDirPath == null)
				throw new ServiceConfigurationException(Resources.Validation_DefaultFolderNotFound, Resources.Validation_DefaultFolderNotFound, false);

			// now, I will compare each one with _default because I assume that there's
			// nothing key-breaking that _default just has and is not on the rest
			var defaultAssemblyInfoFile = new AssemblyInfoFile(Path.Combine(defaultDirPath, FilesDefines.AssemblyXml));
			// Only schema failures are translated. A failing _default is flagged as damage (true),
			// while a failing instance below is flagged as needing repair (false). Other errors,
			// such as malformed XML, propagate unchanged.
			try
			{
				defaultAssemblyInfoFile.Read();
			}
			catch (XmlSchemaValidationException e)
			{
				throw new ServiceConfigurationException(Resources.Validation_InstallationDamaged, Resources.Validation_InstallationDamagedDefaultInvalidAssemblyXml, true, e);
			}

			foreach (var instance in instanceList)
			{
				// Both strings come from instanceList, so an exact comparison finds the _default
				// entry.
				if (string.Compare(instance, defaultDirPath) == 0)
					continue;

				var currentAssemblyInfoFile = new AssemblyInfoFile(Path.Combine(instance, FilesDefines.AssemblyXml));
				try
				{
					currentAssemblyInfoFile.Read();
				}
				catch (XmlSchemaValidationException e)
				{
					var message = string.Format(Resources.Validation_InstanceNeedsRepairDetailed, Path.GetFileName(instance));
					throw new ServiceConfigurationException(Resources.Validation_InstanceNeedsRepair, message, false, e);
				}

				// Only UpdateKey is compared, ignoring case; PackageKey and ProductKey may differ.
				if (string.Compare(defaultAssemblyInfoFile.UpdateKey, currentAssemblyInfoFile.UpdateKey, true) != 0)
				{
					var message = string.Format(Resources.Validation_InstallationDamagedInconsistentAssemblyXml, Path.GetFileName(instance));
					throw new ServiceConfigurationException(Resources.Validation_InstallationDamaged, message, true);
				}
			}
		}

		/// <summary>
		/// Recursive one-way copy from source into target. rootFolderPath stays the _default prefix
		/// at every depth, so relative names match filesToPreserve. currentMap starts with every
		/// target entry; each source name is removed from it, so what remains exists only in the
		/// target.
		/// </summary>
		private void Synchronize(string rootFolderPath, DirectoryInfo source, DirectoryInfo target, HashSet<string> filesToPreserve, bool keepDifferences)
		{
			// Stops a folder from being synchronized into itself, for example
			// UpdateFolder("_default").
			if (string.Compare(source.FullName, target.FullName, true) == 0)
				return;

			if (!Directory.Exists(target.FullName))
				Directory.CreateDirectory(target.FullName);

			var sourceFiles = source.GetFileSystemInfos();
			var targetFiles = target.GetFileSystemInfos();

			// Case-insensitive keys, matching Windows file-name rules.
			var currentMap = new Dictionary<string, FileSystemInfo>(StringComparer.OrdinalIgnoreCase);

			foreach (var item in targetFiles)
				currentMap[item.Name] = item;

			foreach (var item in sourceFiles)
			{
				var target_path = string.Format(@"{0}\{1}", target.FullName, item.Name);
				if (item is FileInfo)
				{
					// copy all but files to be preserved
					var file = item as FileInfo;
					if (filesToPreserve != null)
					{
						// Root\_default\Web.config becomes "Web.config". The lookup uses the set's
						// own comparer.
						var relative_name = item.FullName.Replace(rootFolderPath, string.Empty);
						if (filesToPreserve.Contains(relative_name))
						{
							// Preserved files are neither overwritten nor removed from the map, so
							// cleanup below never deletes them.
							currentMap.Remove(item.Name);

							continue;
						}
					}

					file.CopyTo(target_path, true);
				}
				else if (item is DirectoryInfo)
				{
					var diTarget = new DirectoryInfo(target_path);
					// The recursive call creates the target subfolder if it is missing.
					Synchronize(rootFolderPath, item as DirectoryInfo, diTarget, filesToPreserve, keepDifferences);
				}

				currentMap.Remove(item.Name);
			}

			if (!keepDifferences)
			{
				foreach (var entry in currentMap)
				{
					if (entry.Value is FileInfo)
					{
						var file = entry.Value as FileInfo;
						// The read-only flag is cleared first because FileInfo.Delete fails on
						// read-only files.
						if ((file.Attributes & FileAttributes.ReadOnly) != 0)
							file.Attributes = file.Attributes & ~FileAttributes.ReadOnly;

						file.Delete();
					}
					else if (entry.Value is DirectoryInfo)
					{
						var dir = entry.Value as DirectoryInfo;
						if (dir.Exists)
							dir.Delete(true);
					}
				}
			}
		}

		/// <summary>
		/// Recursive copy that overwrites files but never deletes anything in the target.
		/// </summary>
		private void CopyAll(DirectoryInfo source, DirectoryInfo target)
		{
			// avoid same file copy
			if (string.Compare(source.FullName, target.FullName, true) == 0)
				return;

			if (!Directory.Exists(target.FullName))
				Directory.CreateDirectory(target.FullName);

			// Copy each file into the new directory.
			foreach (var fi in source.GetFiles())
				fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);

			foreach (var diSourceSubDir in source.GetDirectories())
			{
				// CreateSubdirectory also succeeds when the subfolder already exists.
				var nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
				CopyAll(diSourceSubDir, nextTargetSubDir);
			}
		}

		/// <summary>
		/// True only when bin, Web.config and assembly.xml all exist; all three are checked even
		/// after one fails.
		/// </summary>
		private bool FolderIsValidIISApp(string folderPath)
		{
			bool result = true;
			if (!Directory.Exists(Path.Combine(folderPath, FilesDefines.BinFolderName)))
				result = false;
			if (!File.Exists(Path.Combine(folderPath, FilesDefines.WebConfig)))
				result = false;
			if (!File.Exists(Path.Combine(folderPath, FilesDefines.AssemblyXml)))
				result = false;
			return result;
		}
	}
}
