/*
 * Extended fluent composer for about-dialog data. It adds a privacy information file, general
 * product information, and business version info taken from an XML file. All methods except
 * GenerateData return the composer, so calls chain.
 */
using System.Drawing;
using System.Windows.Media;
using SeeCommon.AboutDialogEx.Data;

namespace SeeCommon.AboutDialogEx.Builder
{
    public interface IAboutDialogComposer
    {
        IAboutDialogComposer AddBackgroundImage(string imgPath);
        IAboutDialogComposer AddBackgroundImage(ImageBrush image);
        IAboutDialogComposer AddBackgroundImage(long image);
        IAboutDialogComposer AddBackgroundImage(Bitmap bitmap);
        IAboutDialogComposer AddBackgroundImage(IAboutBackgroundImage image);

        IAboutDialogComposer SetBuild(string build);
        IAboutDialogComposer SetMessagge(string message);
        /// <summary>
        /// Unlike the base composer's SetLink(string), this takes no link argument, and there is no
        /// SetApplicationName here.
        /// </summary>
        IAboutDialogComposer SetLink();
        IAboutDialogComposer SetVersion(string version);

        IAboutDialogComposer AddLegalRightsFilePath(string path);
        IAboutDialogComposer AddEndUserLicenseAgreementFilePath(string path);
        IAboutDialogComposer AddEnclosedLicensesDirectoryPath(string path);
        IAboutDialogComposer AddPrivacyInformationFilePath(string path);
        IAboutDialogComposer AddProtectionInformation();
        IAboutDialogComposer AddGeneralProductInformation(GeneralProductInformation generalProductInformation, EulaType eulaType);
        /// <summary>
        /// Takes the path of an XML file rather than already parsed values.
        /// </summary>
        IAboutDialogComposer AddBusinessVersionInfo(string xmlFilePath);
        IAboutDialogData GenerateData();
    }
}
