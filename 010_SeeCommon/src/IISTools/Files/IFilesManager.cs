/*
 * Declares folder operations under a settable RootFolderPath: copy, update, delete, list and
 * validate. UpdateFolder accepts a null preserve set, which is its default, and keepDifferences
 * defaults to true.
 */
using System.Collections.Generic;

namespace SeeCommon.IISTools.Files
{
    public interface IFilesManager
    {
        string RootFolderPath { get; set; }

        void CreateFolderCopy(string destinationFolderName);
        
        void UpdateFolder(string folderName, HashSet<string> filesToPreserve = null, bool keepDifferences = true);
        
        void DeleteFolder(string folderName);
        
        List<string> GetFoldersList();

        void ValidateRootFolder();
    }
}
