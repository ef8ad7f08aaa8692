/*
 * Reads a license serial number from an XML settings file in a given folder and returns it as an
 * int, with 0 standing for every case where no number could be read.
 */
using System;
using System.IO;
using System.Xml.Linq;
using PelvaVel.Properties;
using System.Windows.Forms;

namespace PelvaVel
{
    //----------------------------------------------------------------------------
    //-------------------------------------------------------------------------
    public class SeeCoreAppManager
    {
        /// <summary>
        /// File name combined with the folder passed to GetSerialNumber; the file is looked for
        /// directly in that folder, not in subfolders.
        /// </summary>
        public const string LicenseSettingsFile = "LicenseSettings.xml";

        //------------------------------------------------------------
        public static int GetSerialNumber(string _userMainSettings)
        {
            return _GetSerialNumber(_userMainSettings);
        }

        //------------------------------------------------------------
        private static int _GetSerialNumber(string _userMainSettings)
        {
            //read the license settings file
            int serialNumber = 0;
            // Any exception from loading the XML, looking up the element or parsing it lands in
            // the catch, which shows the message in an error box and returns 0.
            try
            {
                if (string.IsNullOrEmpty(_userMainSettings))
                {
                    // A null or empty folder returns 0 without touching the file system.
                    return serialNumber;
                }

                string strFilename;
                strFilename = Path.Combine(_userMainSettings, LicenseSettingsFile);

                if (!File.Exists(strFilename))
                {
                    return serialNumber;
                }

                XDocument xmlDoc = XDocument.Load(strFilename);

                if (xmlDoc != null && xmlDoc.Root != null)
                {
                    string strSerial = SeeXmlReadWrite.ReadElementValue(xmlDoc.Root, "SerialNumber");
                    if (!string.IsNullOrWhiteSpace(strSerial))
                    {
                        // int.Parse throws on text that is not a plain integer or is out of Int32
                        // range, e.g. "12A"; that goes to the catch and yields 0.
                        serialNumber = int.Parse(strSerial);
                    }

                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, SRB_Strings_Resources.Msg_error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }

            return serialNumber;
        }
    }
}
