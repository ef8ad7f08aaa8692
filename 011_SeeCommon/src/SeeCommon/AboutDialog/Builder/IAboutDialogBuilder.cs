/*
 * Fluent contract for assembling about-dialog content. Each adder returns the builder so calls
 * chain, and GenerateData produces the resulting IAboutDialogData.
 */
using SeeCommon.AboutDialog.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Media;

namespace SeeCommon.AboutDialog.Builder
{
    public interface IAboutDialogBuilder
    {
        /// <summary>
        /// The background image can come from a file path, a WPF brush, a long value, a GDI+
        /// Bitmap, or an existing image object.
        /// </summary>
        IAboutDialogBuilder AddBackgroundImage(string imgPath);
        IAboutDialogBuilder AddBackgroundImage(ImageBrush image);
        IAboutDialogBuilder AddBackgroundImage(long image);
        IAboutDialogBuilder AddBackgroundImage(Bitmap bitmap);
        IAboutDialogBuilder AddBackgroundImage(IAboutBackgroundImage image);

        /// <summary>
        /// Unlike the other adders, this returns element options, and the chain returns to the
        /// builder only through their SetPosition.
        /// </summary>
        IDialogBuilderElementOptions AddElement(string displayText);
        IAboutDialogBuilder AddElement(IAboutDialogElement element);
        IAboutDialogBuilder AddLegalRightsFilePath(string path);
        IAboutDialogBuilder AddEndUserLicenseAgreementFilePath(string path);
        IAboutDialogBuilder AddEnclosedLicensesDirectoryPath(string path);
        IAboutDialogBuilder AddProtectionInformation();

        IAboutDialogData GenerateData();
    }
}
