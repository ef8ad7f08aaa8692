/*
 * Extended fluent builder for about-dialog content. On top of the base builder's methods, it adds
 * a privacy information file, general product information with a EULA type, and a display culture.
 * Each adder returns the builder, and GenerateData produces the IAboutDialogData.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using SeeCommon.AboutDialogEx.Data;

namespace SeeCommon.AboutDialogEx.Builder
{
    public interface IAboutDialogBuilder
    {
        IAboutDialogBuilder AddBackgroundImage(string imgPath);
        IAboutDialogBuilder AddBackgroundImage(ImageBrush image);
        IAboutDialogBuilder AddBackgroundImage(long image);
        IAboutDialogBuilder AddBackgroundImage(Bitmap bitmap);
        IAboutDialogBuilder AddBackgroundImage(IAboutBackgroundImage image);

        /// <summary>
        /// Returns element options; SetPosition on those options hands back this builder.
        /// </summary>
        IDialogBuilderElementOptions AddElement(string displayText);
        IAboutDialogBuilder AddElement(IAboutDialogElement element);
        IAboutDialogBuilder AddLegalRightsFilePath(string path);
        IAboutDialogBuilder AddEndUserLicenseAgreementFilePath(string path);
        IAboutDialogBuilder AddEnclosedLicensesDirectoryPath(string path);
        IAboutDialogBuilder AddPrivacyInformationFilePath(string path);
        IAboutDialogBuilder AddProtectionInformation();
        /// <summary>
        /// Pairs the product information with a EulaType; EulaUnknown is that enum's zero value.
        /// </summary>
        IAboutDialogBuilder AddGeneralProductInformation(GeneralProductInformation generalInformation, EulaType eulaType);
        /// <summary>
        /// The culture can be given as a Windows LCID or as a CultureInfo; the data contract
        /// exposes it as Language.
        /// </summary>
        IAboutDialogBuilder SetCultureInfo(Int32 LCID);
        IAboutDialogBuilder SetCultureInfo(CultureInfo cultureInfo);
        IAboutDialogData GenerateData();
    }
}
