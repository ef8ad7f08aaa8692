/*
 * Backs an about dialog. It reads an IAboutDialogData to decide which document links are
 * available. On request it shows their files in a document viewer dialog, raises an event for
 * protection details, or starts a process for a link. Each Open method builds a new viewer view
 * model through the factory, loads a file or folder into it, and passes it to the dialog service
 * under the "DocumentViewerDialog" key. Process, file and factory access go through interfaces;
 * the public constructor supplies concrete implementations and the internal one accepts any.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using DevExpress.Mvvm.UI;
using SeeCommon.AboutDialog.Data;
using SeeCommon.DocumentViewerDlg;
using SeeCommon.Infrastructure.Abstract;
using SeeCommon.Infrastructure.Concrete;
using SeeCommon.Mvvm.Services;
using SeeCommon.Mvvm.ViewLocator;
using SeeCommon.Properties;
using SeeCommon.SeeMessageBox.Mvvm;
using System;
using System.IO;

namespace SeeCommon.AboutDialog
{
   public class AboutDialogViewModel : ViewModelBase , IAboutDialogViewModel
   {
      /// <summary>
      /// Raised by OpenProtectionInformation with empty args; the view model shows nothing itself,
      /// so with no subscriber the request has no effect.
      /// </summary>
      public event EventHandler ProtectionInformationRequestedEvent;

      private readonly IProcess process;
      private readonly IFileHandler fileHandler;
      private readonly IViewModelFactory viewModelFactory;

      public AboutDialogViewModel(IAboutDialogData dialogContext)
         : this(dialogContext, new ProcessWrapper(), new FileHandlerAdapter(), new ViewModelFactory())
      {
      }

      internal AboutDialogViewModel(IAboutDialogData dialogContex, 
                                    IProcess process, 
                                    IFileHandler fileHandler,
                                    IViewModelFactory viewModelFactory)
      {
         // A new SeeCommonViewLocator is set on every construction; the property stays settable
         // afterwards.
         ViewLocator = new SeeCommonViewLocator();
         AboutDialogData = dialogContex;
         this.process = process;
         this.fileHandler = fileHandler;
         this.viewModelFactory = viewModelFactory;
      }

      /// <summary>
      /// Goes through DevExpress ViewModelSource, which builds a generated descendant that
      /// overrides the virtual members, so callers get that instance rather than a plain one.
      /// </summary>
      public static AboutDialogViewModel Create(IAboutDialogData dialogContext)
      {
         return ViewModelSource.Create(() => new AboutDialogViewModel(dialogContext));
      }

      /// <summary>
      /// Looked up on each access. The Open methods call it with ?., so when it is null the file is
      /// still read but no dialog is shown.
      /// </summary>
      public virtual ISeeDialogService SeeDialogService
      {
         get { return this.GetService<ISeeDialogService>(); }
      }

      public virtual ISeeMessageBoxService SeeMessageBoxService
      {
         get { return this.GetService<ISeeMessageBoxService>(); }
      }

      public IAboutDialogData AboutDialogData { get; }

      public bool IsProtectionInfoAvailable
      {
         get { return AboutDialogData.IsProtectionInformationAvailable; }
      }

      public bool IsLegalRightsAvailable
      {
         // Null and empty paths both count as unavailable; the two properties below follow the
         // same rule.
         get { return !string.IsNullOrEmpty(AboutDialogData.LegalRightsFilePath); }
      }

      public bool IsLicenseAgreementAvailable
      {
         get { return !string.IsNullOrEmpty(AboutDialogData.EndUserLicenseAgreementFilePath); }
      }

      public bool IsEnclosedLicensesAvailable
      {
         get { return !string.IsNullOrEmpty(AboutDialogData.EnclosedLicensesDirectoryPath); }
      }

      public virtual IViewLocator ViewLocator { get; set; }

      public void OpenLegalRights()
      {
         IDocumentViewerDialogViewModel viewModel = viewModelFactory.CreateDocumentViewerDialogViewModel();
         viewModel.ReadSingleFile(AboutDialogData.LegalRightsFilePath);
         SeeDialogService?.ShowDialog("DocumentViewerDialog", viewModel, Resources.AboutDlg_LegalRightsInformation);
      }

      public void OpenLicenseAgreement()
      {
         IDocumentViewerDialogViewModel viewModel = viewModelFactory.CreateDocumentViewerDialogViewModel();
         viewModel.ReadSingleFile(AboutDialogData.EndUserLicenseAgreementFilePath);
         SeeDialogService?.ShowDialog("DocumentViewerDialog", viewModel, Resources.AboutDlg_EndUserLicenseAgreement);
      }

      public void OpenEnclosedLicenses()
      {
         IDocumentViewerDialogViewModel viewModel = viewModelFactory.CreateDocumentViewerDialogViewModel();

         // The one path setting can name either a folder or a single file, and its attributes
         // decide which reader is used. A folder path goes to ReadFilesFromDirectory and anything
         // else goes to ReadSingleFile.
         FileAttributes attributes = fileHandler.GetAttributes(AboutDialogData.EnclosedLicensesDirectoryPath);

         if (attributes.HasFlag(FileAttributes.Directory))
         {
            viewModel.ReadFilesFromDirectory(AboutDialogData.EnclosedLicensesDirectoryPath);
         }
         else
         {
            viewModel.ReadSingleFile(AboutDialogData.EnclosedLicensesDirectoryPath);
         }

         SeeDialogService?.ShowDialog("DocumentViewerDialog", viewModel, Resources.AboutDlg_EnclosedLicenses);
      }

      public void OpenProtectionInformation()
      {
         ProtectionInformationRequestedEvent?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// The text goes straight to process.Start with no check, so whatever it names is started.
      /// </summary>
      public void RequestNavigate(string urlToNavigate)
      {
         process.Start(urlToNavigate);
      }
   }
}
