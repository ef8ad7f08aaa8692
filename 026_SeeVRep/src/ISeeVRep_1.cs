/*
 * Declares a COM-visible interface for creating, filling, reading, unpacking and re-passwording a
 * repository file. Every method reports its status as an ESeeVRepErrors value, and data is
 * returned through out or ref parameters.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;

namespace SeeVRep
{
	/// <summary>
	/// The fixed GUID gives COM clients a stable interface identity, so changing it or reordering
	/// members breaks existing COM callers.
	/// </summary>
	[System.Runtime.InteropServices.Guid("56F6B41E-F4BD-46D1-8DB8-06575DECB23C")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface ISeeVRep_1
	{
		ESeeVRepErrors CreateRepositoryFile(string A_strRepositoryFilePath,  string A_strPassword);

		ESeeVRepErrors AddToRepositoryFile(string A_strSrcPath, string A_strRepositoryFilePath, string A_strPassword, string A_strAcceptedPathPatterns, string A_strARejectedPathPatterns, bool A_bOverwrite);

		ESeeVRepErrors SetRepositoryFilePathAndPassword(string A_strRepositoryFilePath,  string A_strPassword);

		ESeeVRepErrors CheckExistence(string A_strPath);

		ESeeVRepErrors ReadFile(string A_strPath, out byte[] A_FileContent);

		ESeeVRepErrors ReadTextFile(string A_strPath, out string A_strFContent);

		/// <summary>
		/// The list is passed by ref, so results arrive in the caller's list.
		/// </summary>
		ESeeVRepErrors GetFilesFromDir(string A_strPath, ref List<string> A_listFiles);

		ESeeVRepErrors GetFilesAndFoldersFromDir(string A_strPath, ref List<string> A_listFiles, ref List<string> A_listFolders);

		ESeeVRepErrors UnpackRepositoryFile(string A_strRepositoryFilePath, string A_strDestinationDirectory, string A_strPassword, string A_strFileFilter);

        ESeeVRepErrors ChangePassword(string A_strRepositoryFilePath, string A_strOldPassword, string A_strNewPassword); 
	}
}
