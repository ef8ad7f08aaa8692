/*
 * Converts between License objects and the XML exchanged with the license handler. HandleResponse
 * deserializes a refresh response into Modules and maps each Module to a License, setting its
 * availability, borrow state, time unit, expiry and icon. The two Prepare methods store their
 * input in fields and then call PrepareRequest. PrepareRequest writes a borrow or return request
 * that lists each license's ModuleId. A prepared request reflects only the most recent Prepare
 * call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Media.Imaging;
using System.Xml;
using SeeCommon.Handlers;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialog
{
    public class RequestHandler : IRequestHandler
    {
        #region Fields

        /// <summary>
        /// Read only by the Borrow branch of PrepareRequest.
        /// </summary>
        private DateTime borrowDate;

        /// <summary>
        /// Holds the licenses of the latest Prepare call for PrepareRequest. The caller's list is
        /// stored by reference.
        /// </summary>
        private List<License> licenses;

        #endregion

        #region Constructor

        public RequestHandler()
        {
            borrowDate = new DateTime();
            licenses = new List<License>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The licenses parameter hides the field of the same name, so the caller's collection is
        /// the one cleared and refilled. One License is added per deserialized Module, in response
        /// order.
        /// </summary>
        public void HandleResponse(string response, ObservableCollection<License> licenses)
        {
            licenses.Clear();
            XmlSerializer serializer = new XmlSerializer();
            Modules modules = serializer.Deserialize<Modules>(response, Modules.XmlElementName);
            foreach (Module module in modules.List)
            {
                License license = new License();
                license.ModuleName = module.Name;
                HandleSingleResponse(module, ref license);
                licenses.Add(license);
            }
        }

        public string PrepareBorrowRequest(List<License> licenses, DateTime borrowDate)
        {
            this.licenses = licenses;
            this.borrowDate = borrowDate;
            return PrepareRequest(RequestType.Borrow);
        }

        public string PrepareReleaseRequest(List<License> licenses)
        {
            this.licenses = licenses;
            return PrepareRequest(RequestType.Return);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Writes the root element with its XSDVersion attribute. For a borrow it then writes a
        /// BORROW_TIME element whose YEAR, MONTH, DAY, HOUR and MIN attributes come from
        /// borrowDate. It ends with LICENSES, holding one LICENSE element per license with its
        /// ModuleId as ID_NUMBER. Example: returning licenses 7 and 9 gives a return root whose
        /// LICENSES holds two LICENSE elements, with ID_NUMBER 7 and 9.
        /// </summary>
        private string PrepareRequest(RequestType type)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(sb);

            switch (type)
            {
                case RequestType.Borrow:
                    {
                        writer.WriteStartElement(XmlConstants.XML_PROTECTION_BORROW_LICENSES);
                        writer.WriteAttributeString(XmlConstants.XSD_VERSION, XmlConstants.XSD_VERSION_PROTECTION_BORROW_LICENSES);
                        writer.WriteStartElement(XmlConstants.XML_BORROW_TIME);
                        writer.WriteAttributeString(XmlConstants.XML_YEAR, borrowDate.Year.ToString());
                        writer.WriteAttributeString(XmlConstants.XML_MONTH, borrowDate.Month.ToString());
                        writer.WriteAttributeString(XmlConstants.XML_DAY, borrowDate.Day.ToString());
                        writer.WriteAttributeString(XmlConstants.XML_HOUR, borrowDate.Hour.ToString());
                        writer.WriteAttributeString(XmlConstants.XML_MIN, borrowDate.Minute.ToString());
                        // Closes only BORROW_TIME, so LICENSES becomes its sibling under the root.
                        writer.WriteEndElement();
                        break;
                    }
                case RequestType.Return:
                    {
                        writer.WriteStartElement(XmlConstants.XML_PROTECTION_RETURN_LICENSES);
                        writer.WriteAttributeString(XmlConstants.XSD_VERSION, XmlConstants.XSD_VERSION_PROTECTION_RETURN_LICENSES);
                        break;
                    }
            }

            writer.WriteStartElement(XmlConstants.XML_LICENSES);
            foreach (License license in licenses)
            {
                writer.WriteStartElement(XmlConstants.XML_LICENSE);
                writer.WriteAttributeString(XmlConstants.XML_ID_NUMBER, license.ModuleId);
                writer.WriteEndElement();
            }
            // These two calls close LICENSES and then the root opened in the switch. Close flushes
            // the writer into sb before sb is read.
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.Close();

            return sb.ToString();
        }

        /// <summary>
        /// A date is built only when year, month and day are all nonzero. Otherwise ExpireDate is
        /// left at DateTime's default value. Hour and minute are used as given, and the DateTime
        /// constructor throws ArgumentOutOfRangeException for any part outside its range.
        /// </summary>
        private void SetTimeForLicense(Module module, ref License license)
        {
            int year = module.ExpirationYear;
            int month = module.ExpirationMonth;
            int day = module.ExpirationDay;
            int hour = module.ExpirationHour;
            int minute = module.ExpirationMin;

            if (0 != year && 0 != month && 0 != day)
            {
                license.ExpireDate = new DateTime(year, month, day, hour, minute, 0);
            }
            else
            {
                license.ExpireDate = new DateTime();
            }

        }

        /// <summary>
        /// The icon is first chosen from IsBundle, and an absent module then replaces it with the
        /// not-available icon. Only present modules get an expiry date or a borrow state other than
        /// NotPossible.
        /// </summary>
        private void HandleSingleResponse(Module module, ref License license)
        {
            if (module != null)
            {
                license.ModuleId = module.ModuleId.ToString();
                if (module.IsBundle)
                {
                    license.ModuleIcon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/bundle.png"));
                }
                else
                {
                    license.ModuleIcon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/Module.png"));
                }
                if (module.Present)
                {
                    license.ModuleAvailableState = EModuleAvailableState.Available;
                    SetTimeForLicense(module, ref license);
                    // Status value 4 sets AlreadyBorrowed. AvailableBorrowTime and the time unit
                    // are then left unset.
                    if (module.Status == 4)
                    {
                        license.ModuleBorrowState = EModuleBorrowState.AlreadyBorrowed;
                    }
                    else
                    {
                        // The period is copied as text and parsed later by
                        // ManageLicensesViewModel. BorrowingFeature picks its unit: "0" and "3"
                        // both mean days, "1" minutes and "2" hours. "-1" or any other value makes
                        // borrowing NotPossible.
                        license.AvailableBorrowTime = module.BorrowingFeaturePeriod;
                        switch (module.BorrowingFeature)
                        {
                            case "0":
                                {
                                    license.ModuleBorrowState = EModuleBorrowState.Possible;
                                    license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Days;
                                    break;
                                }
                            case "1":
                                {
                                    license.ModuleBorrowState = EModuleBorrowState.Possible;
                                    license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Minutes;
                                    break;
                                }
                            case "2":
                                {
                                    license.ModuleBorrowState = EModuleBorrowState.Possible;
                                    license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Hours;
                                    break;
                                }
                            case "3":
                                {
                                    license.ModuleBorrowState = EModuleBorrowState.Possible;
                                    license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Days;
                                    break;
                                }
                            case "-1":
                            default:
                                license.ModuleBorrowState = EModuleBorrowState.NotPossible;
                                break;
                        }
                    }
                }
                else
                {
                    license.ModuleAvailableState = EModuleAvailableState.NotAvailable;
                    license.ModuleBorrowState = EModuleBorrowState.NotPossible;
                    license.ModuleIcon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/ModuleNA.png"));
                }
            }
            else
            {
                license.ModuleAvailableState = EModuleAvailableState.NotAvailable;
                license.ModuleBorrowState = EModuleBorrowState.NotPossible;
            }
        }

        #endregion
    }
}
