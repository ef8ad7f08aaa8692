/*
 * Fluent contract for filling in about-dialog data. It mirrors the builder, but has setters for
 * application name, build, message, link and version in place of free-form elements. Every method
 * except GenerateData returns the composer, so calls chain.
 */
using System.Drawing;
using System.Windows.Media;
using SeeCommon.AboutDialog.Data;

namespace SeeCommon.AboutDialog.Builder
{
    public interface IAboutDialogComposer
    {
        IAboutDialogComposer AddBackgroundImage(string imgPath);
        IAboutDialogComposer AddBackgroundImage(ImageBrush image);
        IAboutDialogComposer AddBackgroundImage(long image);
        IAboutDialogComposer AddBackgroundImage(Bitmap bitmap);
        IAboutDialogComposer AddBackgroundImage(IAboutBackgroundImage image);

        IAboutDialogComposer SetApplicationName(string appName);
        IAboutDialogComposer SetBuild(string build);
        IAboutDialogComposer SetMessagge(string message);
        IAboutDialogComposer SetLink(string link);
        IAboutDialogComposer SetVersion(string version);

        IAboutDialogComposer AddLegalRightsFilePath(string path);
        IAboutDialogComposer AddEndUserLicenseAgreementFilePath(string path);
        IAboutDialogComposer AddEnclosedLicensesDirectoryPath(string path);
        /// <summary>
        /// Takes no argument; the data contract holds only the boolean
        /// IsProtectionInformationAvailable for protection information, with no path.
        /// </summary>
        IAboutDialogComposer AddProtectionInformation();

        IAboutDialogData GenerateData();
    }
}
