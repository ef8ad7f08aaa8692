/*
 * Wraps the converter dialog for two uses: an interactive export that shows it and returns its
 * output file, and a batch export that sets input, directory, format and resolution from arguments
 * and calls its batch method. Any skin name stored beforehand is handed to each new dialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.UserSkins;

namespace SeePdfConverter
{
    public class SeePdfTools
    {
        public enum PictureFormat
        {
            jpeg, png, bmp, emf
        }
        private string skinName = "";

        public void InitSkinStyles()
        {
            Application.EnableVisualStyles();
            BonusSkins.Register();
        }

        public void SetSkinName(string value)
        {
            skinName = value;
        }

        public string Export2Picture(string inputFile, string cultureId)
        {
            SeePdfConverterDialog SPCD = new SeePdfConverterDialog(cultureId);
            SPCD.SetSkinName(skinName);
            SPCD.InputFile = inputFile;

            // Any result other than OK yields an empty string.
            if (SPCD.ShowDialog() == DialogResult.OK)
            {
                return SPCD.OutputFile;
            }
            return "";
        }

        public bool Export2Pictures(string inputFile, string outputDirectory, PictureFormat outputFomat, int convertResolution, List<int> listOfPages)
        {
            SeePdfConverterDialog SPCD = new SeePdfConverterDialog("");
            SPCD.SetSkinName(skinName);
            SPCD.InputFile = inputFile;
            SPCD.WorkingDirectory = outputDirectory;
            // The enum member's name is the extension text, so PictureFormat.png gives "png".
            SPCD.Extension = outputFomat.ToString();
            SPCD.Resolution = convertResolution;

            bool result = false;
            if (SPCD.OnBatch(listOfPages, false))
            {
                result = true;
            }
            // Closed whether or not the batch succeeded.
            SPCD.Close();

            return result;
        }
    }
}
