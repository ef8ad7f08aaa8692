using System;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using SeeCommon.AboutDialogEx.Data;

namespace SeeCommon.AboutDialogEx.Builder
{
    /// <summary>
    /// Class AboutDialogBuilder used as an internal state holder. 
    /// </summary>
    public class AboutDialogBuilder : IAboutDialogBuilder
    {
        #region Fields

        /// <summary>
        /// holder for configuration data
        /// </summary>
        private IAboutDialogData aboutDialogData;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// default constructor
        /// </summary>
        public AboutDialogBuilder()
        {
            // Each builder owns a fresh data object, so separate builders never share elements or
            // paths.
            aboutDialogData = new AboutDialogData();
        }

        /// <summary>
        /// used for cloning
        /// </summary>
        /// <param name="aboutDialogData"></param>
        public AboutDialogBuilder(AboutDialogData aboutDialogData)
        {
            // The passed data object is used as is, not copied, so later builder calls change the
            // caller's instance too.
            this.aboutDialogData = aboutDialogData;
        }

        #region IDialogBuilder Members

        /// <summary>
        /// Set the background image as image file
        /// </summary>
        /// <param name="imgPath">local file path</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddBackgroundImage(string imgPath)
        {
            this.aboutDialogData.BackgroundImage = new AboutBackgroundImage(imgPath);

            return this;
        }

        /// <summary>
        /// Set the background image as ImageBrush object
        /// </summary>
        /// <param name="image">ImageBrush object</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddBackgroundImage(ImageBrush image)
        {
            this.aboutDialogData.BackgroundImage = new AboutBackgroundImage(image);

            return this;
        }

        /// <summary>
        /// Set the background image
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public IAboutDialogBuilder AddBackgroundImage(System.Drawing.Bitmap bitmap)
        {
            this.aboutDialogData.BackgroundImage = new AboutBackgroundImage(bitmap);

            return this;
        }

        /// <summary>
        /// Set the background image as IAboutBackgroundImage object
        /// </summary>
        /// <param name="image">IAboutBackgroundImage object</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddBackgroundImage(IAboutBackgroundImage image)
        {
            // Only the Image of the given object is carried over into a new AboutBackgroundImage;
            // a null argument throws here.
            this.aboutDialogData.BackgroundImage = new AboutBackgroundImage(image.Image);

            return this;
        }

        /// <summary>
        /// Set the background image as long image
        /// </summary>
        /// <param name="image">long image</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddBackgroundImage(long image)
        {
            this.aboutDialogData.BackgroundImage = new AboutBackgroundImage(image);

            return this;
        }

        /// <summary>
        /// Add an element with preconfigured options (default)
        /// </summary>
        /// <param name="element">IAboutDialogElement object to be added</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddElement(IAboutDialogElement element)
        {
            // Every builder method writes into the same data object and returns this builder, so
            // calls can be chained and the last setter of a value wins.
            this.aboutDialogData.AddElement(element);

            return this;
        }

        /// <summary>
        /// Add an element with preconfigured options (default)
        /// </summary>
        /// <param name="displayText">string contains a dispay text to be added</param>
        /// <returns></returns>
        public IDialogBuilderElementOptions AddElement(string displayText)
        {
            var element = new AboutDialogElement { DisplayText = displayText };
            // The element is added before its options are set, so options set later through the
            // returned object still reach the stored element.
            this.aboutDialogData.AddElement(element);

            // The returned options object replaces the element's font with a new AboutFont and
            // hands this builder back from SetPosition.
            return new DialogBuilderElementOptions(this, element);
        }

        /// <summary>
        /// Add an element with preconfigured options (default) as Hyperlink text
        /// </summary>
        /// <param name="element">IAboutDialogElement object to be added</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddHyperlinkElement(IHyperlinkAboutDialogElement element)
        {
            this.aboutDialogData.AddElement(element);

            return this;
        }

        /// <summary>
        /// Add an element with preconfigured options (default) as Hyperlink text
        /// </summary>
        /// <param name="link">string contains a dispay text to be added</param>
        /// <returns></returns>
        public IDialogBuilderElementOptions AddHyperlinkElement(string link)
        {
            var element = new HyperlinkAboutDialogElement { DisplayText = link };
            this.aboutDialogData.AddElement(element);

            return new DialogBuilderElementOptions(this, element);
        }

        /// <summary>
        /// Add a path to folder containing enclosed licenses
        /// </summary>
        /// <param name="path">Path to a folder</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddEnclosedLicensesDirectoryPath(string path)
        {
            this.aboutDialogData.EnclosedLicensesDirectoryPath = path;

            return this;
        }

        /// <summary>
        /// Add a path to a local file containing End User License Agreement
        /// </summary>
        /// <param name="path">Path to a file</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddEndUserLicenseAgreementFilePath(string path)
        {
            this.aboutDialogData.EndUserLicenseAgreementFilePath = path;

            return this;
        }

        /// <summary>
        /// Add a path to a local file containing Legal Rights
        /// </summary>
        /// <param name="path">Path to a file</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddLegalRightsFilePath(string path)
        {
            this.aboutDialogData.LegalRightsFilePath = path;

            return this;
        }

        /// <summary>
        /// Add a path to a local file containing Privacy Information
        /// </summary>
        /// <param name="path">Path to a file</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddPrivacyInformationFilePath(string path)
        {
            this.aboutDialogData.PrivacyInformationFilePath = path;

            return this;
        }

        /// <summary>
        /// Add the option for the display of the Protection Information licenses
        /// </summary>
        /// <returns></returns>
        public IAboutDialogBuilder AddProtectionInformation()
        {
            this.aboutDialogData.IsProtectionInformationAvailable = true;

            return this;
        }

        /// <summary>
        /// Add standard fpr SEE products user licence agreement files
        /// </summary>
        /// <param name="generalInformation">Source of the file paths</param>
        /// <param name="eulaType">Type of the EULA</param>
        /// <returns></returns>
        public IAboutDialogBuilder AddGeneralProductInformation(GeneralProductInformation generalInformation, EulaType eulaType)
        {
            // The current culture is the fallback when no language was set, so call SetCultureInfo
            // first if the EULA files must follow it.
            var eulaLcid = System.Globalization.CultureInfo.CurrentCulture.LCID;
            if (aboutDialogData.Language != null)
            {
                eulaLcid = aboutDialogData.Language.LCID;
            }

            // All three paths use the same LCID, so the EULA, legal and privacy files come in one
            // language.
            this.AddEndUserLicenseAgreementFilePath(generalInformation.GetEulaFilePath(eulaLcid, eulaType));
            this.AddLegalRightsFilePath(generalInformation.GetLegalRightsFilePath(eulaLcid));
            this.AddPrivacyInformationFilePath(generalInformation.GetPrivacyPolicyFilePath(eulaLcid));

            return this;
        }

        /// <summary>
        /// Sets the language using LCID
        /// </summary>
        /// <param name="LCID"></param>
        /// <returns></returns>
        public IAboutDialogBuilder SetCultureInfo(int LCID)
        {
            // An LCID that names no culture makes the CultureInfo constructor throw, and the
            // language stays unchanged.
            this.aboutDialogData.Language = new CultureInfo(LCID);

            return this;
        }

        /// <summary>
        /// Add the option for the language of the eula files
        /// </summary>
        /// <param name="cultureinfo"></param>
        /// <returns></returns>
        public IAboutDialogBuilder SetCultureInfo(CultureInfo cultureinfo)
        {
            this.aboutDialogData.Language = cultureinfo;

            return this;
        }

        /// <summary>
        /// Get encapsulated data internal state
        /// </summary>
        /// <returns></returns>
        public IAboutDialogData GenerateData()
        {
            // The live data object is returned, not a copy, so further builder calls still change
            // what the caller holds.
            return this.aboutDialogData;
        }

        #endregion IDialogBuilder Members

        #endregion Public Methods
    }
}
