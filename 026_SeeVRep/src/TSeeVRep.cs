/*
 * Each public method opens the zip for that call only and disposes it, and most catch any
 * exception and report eIOError. SetRepositoryFilePathAndPassword stores a path and password,
 * which CheckExistence, ReadFile, ReadTextFile and the folder listings then use through
 * OpenRepository. Those methods report eRepositoryNotSet while the stored path names no existing
 * file. CreateRepositoryFile, AddToRepositoryFile, UnpackRepositoryFile and ChangePassword take
 * their own path and password, and of these only ChangePassword updates the stored password.
 * Passwords are tested by trying to decrypt an entry before anything is changed or read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

namespace SeeVRep
{
	/// <summary>
	/// File repository: one zip file whose entries are encrypted with the repository password.
	/// Paths inside the repository use '/' or '\' and compare ignoring case; a "label" is a folder
	/// inside the repository. The path patterns are regular expressions separated by ';'
	/// (SharpZipLib's NameFilter, as FastZip uses for unpacking).
	/// </summary>
	[System.Runtime.InteropServices.Guid("0B1A54C5-63E1-4B1A-9C67-2F6E3E3A0D11")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class TSeeVRep : ISeeVRep_1
	{
		/// <summary>
		/// Stored by SetRepositoryFilePathAndPassword even when the file is missing or the password
		/// is wrong. OpenRepository reads both on every call.
		/// </summary>
		private string m_strRepositoryFilePath;
		private string m_strPassword;

		public ESeeVRepErrors CreateRepositoryFile(string A_strRepositoryFilePath, string A_strPassword)
		{
			if (string.IsNullOrEmpty(A_strRepositoryFilePath))
				return ESeeVRepErrors.eInvalidParameter;
			try
			{
				// An empty update commits an archive with no entries. With nothing encrypted,
				// IsPasswordCorrect accepts any password until a first entry is added.
				using (ZipFile zip = ZipFile.Create(A_strRepositoryFilePath))
				{
					zip.Password = A_strPassword;
					zip.BeginUpdate();
					zip.CommitUpdate();
				}
				return ESeeVRepErrors.eOK;
			}
			catch (Exception)
			{
				return ESeeVRepErrors.eIOError;
			}
		}

		public ESeeVRepErrors AddToRepositoryFile(string A_strSrcPath, string A_strRepositoryFilePath, string A_strPassword, string A_strAcceptedPathPatterns, string A_strARejectedPathPatterns, bool A_bOverwrite)
		{
			if (string.IsNullOrEmpty(A_strSrcPath) || string.IsNullOrEmpty(A_strRepositoryFilePath))
				return ESeeVRepErrors.eInvalidParameter;
			if (!System.IO.File.Exists(A_strRepositoryFilePath))
				return ESeeVRepErrors.eRepositoryNotFound;

			// A file is added under its own name; a folder's files under their path below it.
			List<KeyValuePair<string, string>> sources = new List<KeyValuePair<string, string>>();
			if (System.IO.File.Exists(A_strSrcPath))
			{
				sources.Add(new KeyValuePair<string, string>(A_strSrcPath, Path.GetFileName(A_strSrcPath)));
			}
			else if (Directory.Exists(A_strSrcPath))
			{
				// Trailing separators are trimmed so that Substring(root.Length + 1) skips exactly
				// one separator. For example, root C:\src and file C:\src\a\b.txt give the entry
				// name a/b.txt.
				string root = Path.GetFullPath(A_strSrcPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
				foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
				{
					sources.Add(new KeyValuePair<string, string>(file, NormalizePath(file.Substring(root.Length + 1))));
				}
			}
			else
			{
				return ESeeVRepErrors.eFileOrLabelNotFound;
			}

			// An empty pattern string means no filter. The filters match the entry name with '/'
			// separators, which is only the file name for a single file, not the source path on
			// disk.
			NameFilter accepted = string.IsNullOrEmpty(A_strAcceptedPathPatterns) ? null : new NameFilter(A_strAcceptedPathPatterns);
			NameFilter rejected = string.IsNullOrEmpty(A_strARejectedPathPatterns) ? null : new NameFilter(A_strARejectedPathPatterns);

			try
			{
				using (ZipFile zip = new ZipFile(A_strRepositoryFilePath))
				{
					zip.Password = A_strPassword;
					// Checked before BeginUpdate, so a wrong password returns before any update is
					// started.
					if (!IsPasswordCorrect(zip))
						return ESeeVRepErrors.eWrongPassword;

					zip.BeginUpdate();
					foreach (KeyValuePair<string, string> source in sources)
					{
						if (accepted != null && !accepted.IsMatch(source.Value))
							continue;
						if (rejected != null && rejected.IsMatch(source.Value))
							continue;

						// GetEntry looks for the exact name, and FindEntry falls back to a
						// case-insensitive match of a file entry. Adding a.txt where A.TXT exists
						// therefore replaces it when overwriting and skips it otherwise, instead
						// of adding a second entry.
						ZipEntry existing = zip.GetEntry(source.Value) ?? FindEntry(zip, source.Value);
						if (existing != null)
						{
							if (!A_bOverwrite)
								continue;
							// The deletion and the addition are queued in the same update and
							// written only by CommitUpdate.
							zip.Delete(existing);
						}
						zip.Add(source.Key, source.Value);
					}
					zip.CommitUpdate();
				}
				return ESeeVRepErrors.eOK;
			}
			catch (Exception)
			{
				return ESeeVRepErrors.eIOError;
			}
		}

		public ESeeVRepErrors SetRepositoryFilePathAndPassword(string A_strRepositoryFilePath, string A_strPassword)
		{
			m_strRepositoryFilePath = A_strRepositoryFilePath;
			m_strPassword = A_strPassword;

			// Path and password are stored before the checks, so after a failure the read methods
			// still use the given values.
			if (string.IsNullOrEmpty(A_strRepositoryFilePath) || !System.IO.File.Exists(A_strRepositoryFilePath))
				return ESeeVRepErrors.eRepositoryNotFound;
			try
			{
				using (ZipFile zip = OpenRepository())
				{
					return IsPasswordCorrect(zip) ? ESeeVRepErrors.eOK : ESeeVRepErrors.eWrongPassword;
				}
			}
			catch (Exception)
			{
				return ESeeVRepErrors.eIOError;
			}
		}

		public ESeeVRepErrors CheckExistence(string A_strPath)
		{
			ESeeVRepErrors result = ESeeVRepErrors.eOK;
			try
			{
				using (ZipFile zip = OpenRepository())
				{
					if (zip == null)
						return ESeeVRepErrors.eRepositoryNotSet;
					string path = NormalizePath(A_strPath);
					// Folders have no entry of their own to find. A label is recognised through
					// any entry that lies below it.
					if (FindEntry(zip, path) == null && !IsFolder(zip, path))
						result = ESeeVRepErrors.eFileOrLabelNotFound;
				}
			}
			catch (Exception)
			{
				result = ESeeVRepErrors.eIOError;
			}
			return result;
		}

		public ESeeVRepErrors ReadFile(string A_strPath, out byte[] A_FileContent)
		{
			A_FileContent = new byte[0];
			try
			{
				using (ZipFile zip = OpenRepository())
				{
					if (zip == null)
						return ESeeVRepErrors.eRepositoryNotSet;
					ZipEntry entry = FindEntry(zip, NormalizePath(A_strPath));
					if (entry == null)
						return ESeeVRepErrors.eFileOrLabelNotFound;
					// The stored password was tested only against the first encrypted entry. This
					// entry is tested again before reading, so a mismatch reports eWrongPassword
					// rather than eIOError.
					if (!IsPasswordCorrect(zip, entry))
						return ESeeVRepErrors.eWrongPassword;

					using (Stream stream = zip.GetInputStream(entry))
					using (MemoryStream content = new MemoryStream())
					{
						stream.CopyTo(content);
						A_FileContent = content.ToArray();
					}
				}
				return ESeeVRepErrors.eOK;
			}
			catch (Exception)
			{
				// After a failure the caller gets an empty array, not null and not partial
				// content.
				A_FileContent = new byte[0];
				return ESeeVRepErrors.eIOError;
			}
		}

		public ESeeVRepErrors ReadTextFile(string A_strPath, out string A_strFContent)
		{
			byte[] content;
			A_strFContent = string.Empty;
			ESeeVRepErrors result = ReadFile(A_strPath, out content);
			// On any error the text stays empty and ReadFile's result is passed on.
			if (result == ESeeVRepErrors.eOK)
			{
				// The byte order mark, when there is one, gives the encoding; UTF-8 otherwise.
				using (StreamReader reader = new StreamReader(new MemoryStream(content), Encoding.UTF8, true))
				{
					A_strFContent = reader.ReadToEnd();
				}
			}
			return result;
		}

		public ESeeVRepErrors GetFilesFromDir(string A_strPath, ref List<string> A_listFiles)
		{
			// The folders are collected and then dropped, so only files reach the caller.
			List<string> folders = new List<string>();
			return GetFilesAndFoldersFromDir(A_strPath, ref A_listFiles, ref folders);
		}

		public ESeeVRepErrors GetFilesAndFoldersFromDir(string A_strPath, ref List<string> A_listFiles, ref List<string> A_listFolders)
		{
			// Null lists are replaced. Lists that are passed in are appended to, not cleared, so
			// repeated calls accumulate names.
			if (A_listFiles == null)
				A_listFiles = new List<string>();
			if (A_listFolders == null)
				A_listFolders = new List<string>();
			try
			{
				using (ZipFile zip = OpenRepository())
				{
					if (zip == null)
						return ESeeVRepErrors.eRepositoryNotSet;

					string dir = NormalizePath(A_strPath);
					if (dir.Length > 0 && !IsFolder(zip, dir))
						return ESeeVRepErrors.eFileOrLabelNotFound;
					// An empty path lists the repository root. The trailing '/' keeps a sibling
					// such as docs2 out of a listing of docs.
					string prefix = dir.Length > 0 ? dir + "/" : string.Empty;

					// Entries are listed by their full path in the repository, so they can be read back
					// as they are.
					foreach (ZipEntry entry in zip)
					{
						string name = NormalizePath(entry.Name);
						if (!name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || name.Length == prefix.Length)
							continue;
						// Each entry below the prefix yields either a direct file or the first
						// folder level beneath it. For example, listing docs with entries
						// docs/a.txt, docs/sub/b.txt and docs/sub/ gives the file docs/a.txt and
						// the folder docs/sub once.
						int slash = name.IndexOf('/', prefix.Length);
						if (slash < 0 && entry.IsFile)
						{
							A_listFiles.Add(name);
						}
						else
						{
							string folder = slash < 0 ? name : name.Substring(0, slash);
							if (!A_listFolders.Contains(folder, StringComparer.OrdinalIgnoreCase))
								A_listFolders.Add(folder);
						}
					}
				}
				return ESeeVRepErrors.eOK;
			}
			catch (Exception)
			{
				return ESeeVRepErrors.eIOError;
			}
		}

		public ESeeVRepErrors UnpackRepositoryFile(string A_strRepositoryFilePath, string A_strDestinationDirectory, string A_strPassword, string A_strFileFilter)
		{
			if (string.IsNullOrEmpty(A_strRepositoryFilePath) || string.IsNullOrEmpty(A_strDestinationDirectory))
				return ESeeVRepErrors.eInvalidParameter;
			if (!System.IO.File.Exists(A_strRepositoryFilePath))
				return ESeeVRepErrors.eRepositoryNotFound;
			try
			{
				using (ZipFile zip = new ZipFile(A_strRepositoryFilePath))
				{
					zip.Password = A_strPassword;
					// The password is tested through a ZipFile, which is disposed before FastZip
					// opens the same file to extract it.
					if (!IsPasswordCorrect(zip))
						return ESeeVRepErrors.eWrongPassword;
				}

				FastZip fastZip = new FastZip();
				fastZip.Password = A_strPassword;
				fastZip.ExtractZip(A_strRepositoryFilePath, A_strDestinationDirectory, A_strFileFilter);
				return ESeeVRepErrors.eOK;
			}
			catch (Exception)
			{
				return ESeeVRepErrors.eIOError;
			}
		}

		public ESeeVRepErrors ChangePassword(string A_strRepositoryFilePath, string A_strOldPassword, string A_strNewPassword)
		{
			if (string.IsNullOrEmpty(A_strRepositoryFilePath))
				return ESeeVRepErrors.eInvalidParameter;
			if (!System.IO.File.Exists(A_strRepositoryFilePath))
				return ESeeVRepErrors.eRepositoryNotFound;

			// The new archive is written beside the original with a .tmp suffix. It replaces the
			// original only after every entry has been copied.
			string tempPath = A_strRepositoryFilePath + ".tmp";
			try
			{
				// Every entry is read with the old password and written again with the new one.
				using (ZipFile zip = new ZipFile(A_strRepositoryFilePath))
				{
					zip.Password = A_strOldPassword;
					if (!IsPasswordCorrect(zip))
						return ESeeVRepErrors.eWrongPassword;

					using (ZipOutputStream output = new ZipOutputStream(System.IO.File.Create(tempPath)))
					{
						output.Password = A_strNewPassword;
						foreach (ZipEntry entry in zip)
						{
							// Each new entry carries only the name and time, and the output stream
							// writes it with the new password. Folder entries are written with no
							// data.
							ZipEntry newEntry = new ZipEntry(entry.Name);
							newEntry.DateTime = entry.DateTime;
							output.PutNextEntry(newEntry);
							if (entry.IsFile)
							{
								using (Stream input = zip.GetInputStream(entry))
								{
									input.CopyTo(output);
								}
							}
							output.CloseEntry();
						}
					}
				}
				// The original is replaced only after the output stream and the source zip have
				// been closed by their using blocks.
				System.IO.File.Delete(A_strRepositoryFilePath);
				System.IO.File.Move(tempPath, A_strRepositoryFilePath);

				// The stored password follows the change only when this file is the repository set
				// by SetRepositoryFilePathAndPassword, compared ignoring case.
				if (string.Equals(m_strRepositoryFilePath, A_strRepositoryFilePath, StringComparison.OrdinalIgnoreCase))
					m_strPassword = A_strNewPassword;
				return ESeeVRepErrors.eOK;
			}
			catch (Exception)
			{
				if (System.IO.File.Exists(tempPath))
					System.IO.File.Delete(tempPath);
				return ESeeVRepErrors.eIOError;
			}
		}

		/// <summary>
		/// Returns null when no existing path is stored, which callers turn into eRepositoryNotSet.
		/// The caller disposes the returned zip.
		/// </summary>
		private ZipFile OpenRepository()
		{
			if (string.IsNullOrEmpty(m_strRepositoryFilePath) || !System.IO.File.Exists(m_strRepositoryFilePath))
				return null;
			ZipFile zip = new ZipFile(m_strRepositoryFilePath);
			zip.Password = m_strPassword;
			return zip;
		}

		private static string NormalizePath(string A_strPath)
		{
			// Null becomes empty, backslashes become '/', and leading and trailing slashes are
			// dropped. For example, \docs\a.txt\ gives docs/a.txt.
			return (A_strPath ?? string.Empty).Replace('\\', '/').Trim('/');
		}

		private static ZipEntry FindEntry(ZipFile A_zip, string A_strPath)
		{
			// The match ignores case. A match on a folder entry counts as not found, so only file
			// entries are returned.
			int index = A_zip.FindEntry(A_strPath, true);
			if (index < 0)
				return null;
			ZipEntry entry = A_zip[index];
			return entry.IsFile ? entry : null;
		}

		private static bool IsFolder(ZipFile A_zip, string A_strPath)
		{
			string prefix = A_strPath + "/";
			foreach (ZipEntry entry in A_zip)
			{
				// The length test leaves out the folder's own entry (docs/ normalizes to docs), so
				// only an entry strictly below the path makes it a folder.
				if (NormalizePath(entry.Name).Length > A_strPath.Length && entry.Name.Replace('\\', '/').StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The password is right when the first encrypted entry decrypts; a repository with no
		/// encrypted entry accepts any password.
		/// </summary>
		private static bool IsPasswordCorrect(ZipFile A_zip)
		{
			// Only the first encrypted file entry is tested.
			foreach (ZipEntry entry in A_zip)
			{
				if (entry.IsFile && entry.IsCrypted)
					return IsPasswordCorrect(A_zip, entry);
			}
			return true;
		}

		private static bool IsPasswordCorrect(ZipFile A_zip, ZipEntry A_entry)
		{
			if (!A_entry.IsCrypted)
				return true;
			try
			{
				using (Stream stream = A_zip.GetInputStream(A_entry))
				{
					// Opening the stream and reading one byte either succeeds or throws
					// ZipException, which counts as a wrong password. Other exceptions reach the
					// caller's catch and become eIOError.
					stream.ReadByte();
				}
				return true;
			}
			catch (ZipException)
			{
				return false;
			}
		}
	}
}
