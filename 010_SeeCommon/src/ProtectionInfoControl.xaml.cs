/*
 * A WPF user control that shows protection information bound through its DataContext and can
 * export it as XML. SetRowHeight lets a host resize one row of the main grid. The export handler
 * asks for a target file, then writes a PROTECTION_INFORMATION root holding a LIBRARY element.
 * Under LIBRARY it writes up to two PARENTITEM groups, one for general settings and one for
 * licenses, each filtered by its localized group name. Export requires DataContext to hold a
 * TProtectionInfo at the time it runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SeeCommon.Data;

using SeeCommon;
using System.Xml;
using Microsoft.Win32;
using System.IO;


namespace SeeCommon
{
    /// <summary>
    /// Interaction logic for ProtectionInfoControl.xaml
    /// </summary>
    public partial class ProtectionInfoControl: UserControl
    {
        public ProtectionInfoControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lässt eine bestimmte Zeile im Inhaltsbereich höher werden
        /// </summary>
        /// <param name="A_numRowNumber">Zeilennummer</param>
        /// <param name="A_glHeight">neue Zeilenhöhe</param>
        /// <returns>true = Aktion ausgeführt; false = Zeilennummer nicht vorhanden</returns>
        public bool SetRowHeight(int A_numRowNumber, GridLength A_glHeight)
        {
            // Valid indices run from 0 to Count-1; with 3 rows, an index of 3 or -1 returns false
            // and leaves the grid unchanged.
            if (ProtectionInfo_MainGrid.RowDefinitions.Count > A_numRowNumber && A_numRowNumber >= 0)
            {
                ProtectionInfo_MainGrid.RowDefinitions[A_numRowNumber].Height = A_glHeight;
                return true;
            }
            else
                return false;
        }

        //----------------------------------------------------------------------------
        private void ProtectionInfo_Export(object sender, RoutedEventArgs e)
        {
            // erst mal dir Dateiauswahl
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FileName = Properties.Resources.Default_Export_FileName;
            sfd.Filter = Properties.Resources.Export_File_Filter;
            sfd.DefaultExt = "*.xml";
            sfd.OverwritePrompt = true;

            // Passing the owning window makes the dialog modal to it. The result is null or false
            // on cancel, so the export only runs on an explicit true.
            Nullable<bool> result = sfd.ShowDialog(Window.GetWindow(this));

            if (result == true)
            {
                // The using block flushes and closes the file even if writing fails partway. An
                // existing file is replaced, which the overwrite prompt has already confirmed.
                using (XmlWriter writer = XmlWriter.Create(sfd.FileName))
                {
                    writer.WriteStartDocument();

                    // The cast throws if DataContext holds another type; a null DataContext makes
                    // the later property access throw instead.
                    TProtectionInfo source = (TProtectionInfo)DataContext;

                    writer.WriteStartElement("PROTECTION_INFORMATION");

                    writer.WriteAttributeString("VERSION", "1.0"); // das format (nicht der LIB-Inhalt!)
                    // The short date follows the current culture, so this text depends on the
                    // machine's locale.
                    writer.WriteAttributeString("DATE", DateTime.Now.ToShortDateString());

                    writer.WriteStartElement("LIBRARY");

                    writer.WriteAttributeString("VERSION", "");
                    writer.WriteAttributeString("LOCATION", "");

                    // Only entries whose Group equals the localized general-category name are
                    // exported; entries with any other group are skipped.
                    var allGeneralSetting = from p in source.GeneralGridValues
                                                where p.Group == Properties.Resources.Protection_Cat_General
                                                select p;

                    // An empty group writes no PARENTITEM at all rather than an empty element.
                    // Count() runs the query once, and the loop below runs it again.
                    if (allGeneralSetting.Count() > 0)
                    {
                        writer.WriteStartElement("PARENTITEM");
                        writer.WriteAttributeString("NAME", Properties.Resources.Protection_Cat_General);


                        foreach (TSystemInfoElement curSetting in allGeneralSetting)
                        {
                            writer.WriteStartElement("ITEM");
                            writer.WriteAttributeString("NAME", curSetting.Name);
                            writer.WriteAttributeString("VALUE", curSetting.Value);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }


                    // Licenses come from a separate collection and are filtered the same way. Each
                    // item writes Value1 as VALUE and Value2 as DATE.
                    var allLicenses = from p in source.LicensesGridValues
                                          where p.Group == Properties.Resources.Protection_Cat_Licenses
                                          select p;

                    if (allLicenses.Count() > 0)
                    {
                        writer.WriteStartElement("PARENTITEM");
                        writer.WriteAttributeString("NAME", Properties.Resources.Protection_Cat_Licenses);

                        foreach (TStencilInfoElem curLicense in allLicenses)
                        {
                            writer.WriteStartElement("ITEM");
                            writer.WriteAttributeString("NAME", curLicense.Name);
                            writer.WriteAttributeString("VALUE", curLicense.Value1);
                            writer.WriteAttributeString("DATE", curLicense.Value2);
                            writer.WriteEndElement();
                        }

                        writer.WriteEndElement();
                    }

                    // These close LIBRARY and then PROTECTION_INFORMATION, matching the two
                    // elements opened above.
                    writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteEndDocument();
                }
            }
        }
    }
}
