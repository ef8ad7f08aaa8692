/*
 * Fluent builder that fills one IAboutDialogData for an about dialog. Each Add call writes a
 * setting or element into it and returns the builder, so calls can be chained. The text-based
 * element calls instead return an options object bound to the new element. GenerateData hands back
 * that same data object rather than a copy, so calls made after it still change what the caller
 * holds.
 */
using SeeCommon.AboutDialog.Data;
using System.Drawing;
using System.Windows.Media;

namespace SeeCommon.AboutDialog.Builder
{
   public class AboutDialogBuilder : IAboutDialogBuilder
   {
      /// <summary>
      /// Created once per builder or taken from the caller, and changed by every Add method.
      /// </summary>
      private IAboutDialogData aboutDialogData;

      public AboutDialogBuilder()
      {
         aboutDialogData = new AboutDialogData();
      }

      public AboutDialogBuilder(AboutDialogData aboutDialogData)
      {
         this.aboutDialogData = aboutDialogData;
      }

      /// <summary>
      /// Every AddBackgroundImage overload overwrites BackgroundImage, so the last call wins.
      /// </summary>
      public IAboutDialogBuilder AddBackgroundImage(string imgPath)
      {
         aboutDialogData.BackgroundImage = new AboutBackgroundImage(imgPath);

         return this;
      }

      public IAboutDialogBuilder AddBackgroundImage(ImageBrush image)
      {
         aboutDialogData.BackgroundImage = new AboutBackgroundImage(image);

         return this;
      }

      public IAboutDialogBuilder AddBackgroundImage(Bitmap bitmap)
      {
         aboutDialogData.BackgroundImage = new AboutBackgroundImage(bitmap);

         return this;
      }

      /// <summary>
      /// Only image.Image is kept, wrapped in a new AboutBackgroundImage; the passed object itself
      /// is not stored.
      /// </summary>
      public IAboutDialogBuilder AddBackgroundImage(IAboutBackgroundImage image)
      {
         aboutDialogData.BackgroundImage = new AboutBackgroundImage(image.Image);

         return this;
      }

      public IAboutDialogBuilder AddBackgroundImage(long image)
      {
         aboutDialogData.BackgroundImage = new AboutBackgroundImage(image);

         return this;
      }

      public IAboutDialogBuilder AddElement(IAboutDialogElement element)
      {
         aboutDialogData.AddElement(element);

         return this;
      }

      /// <summary>
      /// The element is added at once with only its text set. The returned options object holds
      /// both this builder and the element for further settings.
      /// </summary>
      public IDialogBuilderElementOptions AddElement(string displayText)
      {
         AboutDialogElement element = new AboutDialogElement { DisplayText = displayText };
         aboutDialogData.AddElement(element);

         return new DialogBuilderElementOptions(this, element);
      }

      public IAboutDialogBuilder AddHyperlinkElement(IHyperlinkAboutDialogElement element)
      {
         aboutDialogData.AddElement(element);

         return this;
      }

      public IDialogBuilderElementOptions AddHyperlinkElement(string link)
      {
         HyperlinkAboutDialogElement element = new HyperlinkAboutDialogElement { DisplayText = link };
         aboutDialogData.AddElement(element);

         return new DialogBuilderElementOptions(this, element);
      }

      public IAboutDialogBuilder AddEnclosedLicensesDirectoryPath(string path)
      {
         aboutDialogData.EnclosedLicensesDirectoryPath = path;

         return this;
      }

      public IAboutDialogBuilder AddEndUserLicenseAgreementFilePath(string path)
      {
         aboutDialogData.EndUserLicenseAgreementFilePath = path;

         return this;
      }

      public IAboutDialogBuilder AddLegalRightsFilePath(string path)
      {
         aboutDialogData.LegalRightsFilePath = path;

         return this;
      }

      /// <summary>
      /// No call clears the flag again; once set it stays true for this data.
      /// </summary>
      public IAboutDialogBuilder AddProtectionInformation()
      {
         aboutDialogData.IsProtectionInformationAvailable = true;

         return this;
      }

      public IAboutDialogData GenerateData()
      {
         return aboutDialogData;
      }
   }
}
