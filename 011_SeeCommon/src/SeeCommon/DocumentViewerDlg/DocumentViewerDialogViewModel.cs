using System.Collections.ObjectModel;
using System.IO;
using DevExpress.Mvvm.POCO;
using SeeCommon.Infrastructure.Abstract;
using SeeCommon.Infrastructure.Concrete;

namespace SeeCommon.DocumentViewerDlg
{
    /// <summary>
    /// The documents the viewer dialog shows: one file, or every file of a folder.
    /// </summary>
    public interface IDocumentViewerDialogViewModel
    {
        void ReadSingleFile(string filePath);

        void ReadFilesFromDirectory(string directoryPath);
    }

    /// <summary>
    /// One document of the viewer: its file name and text.
    /// </summary>
    public class DocumentItem
    {
        public string Name { get; set; }

        public string Content { get; set; }
    }

    /// <summary>
    /// Reads text documents for the viewer dialog (legal rights, licence agreement, enclosed
    /// licences). Reading again replaces what was read before; the first document is selected.
    /// </summary>
    public class DocumentViewerDialogViewModel : IDocumentViewerDialogViewModel
    {
        private readonly IFileHandler fileHandler;
        private readonly IDirectoryHandler directoryHandler;

        public static DocumentViewerDialogViewModel Create()
        {
            return ViewModelSource.Create(() => new DocumentViewerDialogViewModel(new FileHandlerAdapter(), new DirectoryHandlerAdapter()));
        }

        public DocumentViewerDialogViewModel(IFileHandler fileHandler, IDirectoryHandler directoryHandler)
        {
            this.fileHandler = fileHandler;
            this.directoryHandler = directoryHandler;
            Documents = new ObservableCollection<DocumentItem>();
        }

        public virtual ObservableCollection<DocumentItem> Documents { get; set; }

        public virtual DocumentItem SelectedDocument { get; set; }

        public void ReadSingleFile(string filePath)
        {
            Documents.Clear();
            Documents.Add(Read(filePath));
            SelectedDocument = Documents[0];
        }

        public void ReadFilesFromDirectory(string directoryPath)
        {
            Documents.Clear();
            foreach (string filePath in directoryHandler.GetFiles(directoryPath, "*.*"))
            {
                Documents.Add(Read(filePath));
            }
            SelectedDocument = Documents.Count > 0 ? Documents[0] : null;
        }

        private DocumentItem Read(string filePath)
        {
            return new DocumentItem { Name = Path.GetFileName(filePath), Content = fileHandler.ReadAllText(filePath) };
        }
    }
}
