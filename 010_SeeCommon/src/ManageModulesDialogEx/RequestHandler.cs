/*
 * Translates between the license handler's XML and License objects. HandleResponse deserializes a
 * modules document and replaces the contents of the given collection with one License per module,
 * deriving id, icon, availability, borrow state, time unit and expiry. PrepareBorrowRequest and
 * PrepareReleaseRequest store the licenses, and for borrowing the date, in fields. PrepareRequest
 * then writes the request XML from those fields, so its output depends on the Prepare call just
 * before it. The fields persist between calls, so a release request leaves the last stored borrow
 * date in place, though it does not write it.
 */
namespace SeeCommon.ManageModulesDialogEx
{
    using System;
    using SeeCommon.HandlersEx;
    using SeeCommon.ProtectionCommon;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;
    using System.Xml;
    using System.Windows.Media.Imaging;
    using System.IO;

    public class RequestHandler : IRequestHandler
    {
        /// <summary>
        /// Set by PrepareBorrowRequest and read only by the Borrow branch of PrepareRequest; it
        /// starts as DateTime's default value.
        /// </summary>
        private DateTime borrowDate;
        /// <summary>
        /// Holds a reference to the caller's list until the next Prepare call replaces it.
        /// </summary>
        private List<License> licenses;

        public RequestHandler()
        {
            this.borrowDate = new DateTime();
            this.licenses = new List<License>();
        }

        /// <summary>
        /// Clears the target first, so afterwards the collection holds exactly the modules in
        /// response, in document order; each License gets its name here and every other field from
        /// HandleSingleResponse.
        /// </summary>
        public void HandleResponse(string response, ObservableCollection<License> licenses)
        {
            licenses.Clear();
            XmlSerializer serializer = new XmlSerializer();
            Modules deserializedModules = serializer.Deserialize<Modules>(response, Modules.XmlElementName);

            foreach (Module module in deserializedModules.List)
            {
                License license = new License();
                license.ModuleName = module.Name;

                this.HandleSingleResponse(module, ref license);

                licenses.Add(license);
            }
        }

        /// <summary>
        /// Stores both arguments, then writes a root element with its version attribute, a
        /// BORROW_TIME element carrying YEAR, MONTH, DAY, HOUR and MIN, and a LICENSES element.
        /// </summary>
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

        /// <summary>
        /// Writes the root for the type, then a LICENSES element with one LICENSE per stored
        /// license. Each LICENSE holds ID_NUMBER, plus IsBundle="1" for bundles only. The last
        /// WriteEndElement closes whichever root the switch opened, and an empty list still yields
        /// an empty LICENSES element.
        /// </summary>
        private string PrepareRequest(RequestType type)
        {
            StringBuilder request = new StringBuilder();
            System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(request);

            switch (type)
            {
                case RequestType.Borrow:
                    writer.WriteStartElement(XmlConstants.XML_PROTECTION_BORROW_LICENSES);
                    writer.WriteAttributeString(XmlConstants.XSD_VERSION, XmlConstants.XSD_VERSION_PROTECTION_BORROW_LICENSES);
                    writer.WriteStartElement(XmlConstants.XML_BORROW_TIME);
                    // Each date part is written as a plain integer, so a minute of 5 becomes "5",
                    // not "05".
                    writer.WriteAttributeString(XmlConstants.XML_YEAR, borrowDate.Year.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_MONTH, borrowDate.Month.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_DAY, borrowDate.Day.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_HOUR, borrowDate.Hour.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_MIN, borrowDate.Minute.ToString());
                    writer.WriteEndElement(); // XmlConstants.XML_BORROW_TIME
                    break;
                case RequestType.Return:
                    writer.WriteStartElement(XmlConstants.XML_PROTECTION_RETURN_LICENSES);
                    writer.WriteAttributeString(XmlConstants.XSD_VERSION, XmlConstants.XSD_VERSION_PROTECTION_RETURN_LICENSES);
                    break;
                default:
                    break;
            }

            writer.WriteStartElement(XmlConstants.XML_LICENSES);

            foreach (License license in licenses)
            {
                writer.WriteStartElement(XmlConstants.XML_LICENSE);
                writer.WriteAttributeString(XmlConstants.XML_ID_NUMBER, license.ModuleId);
                if (license.IsBundle)
                {
                    writer.WriteAttributeString(XmlConstants.XML_IS_BUNDLE, "1");
                }
                writer.WriteEndElement();   // XmlConstants.XML_LICENSE
            }
            writer.WriteEndElement();   // XmlConstants.XML_LICENSES
            writer.WriteEndElement();   // XmlConstants.XML_PROTECTION_BORROW_LICENSES

            // Close flushes the writer into the StringBuilder; reading request before this could
            // return an incomplete document.
            writer.Close();

            return request.ToString();
        }

        /// <summary>
        /// Expiry needs year, month and day all nonzero; if any is 0, ExpireDate falls back to
        /// DateTime's default value. Hour and minute are used as given, and out-of-range parts make
        /// the DateTime constructor throw.
        /// </summary>
        private void SetTimeForLicense(Module module, ref License license)
        {
            int yearInt = module.ExpirationYear;
            int monthInt = module.ExpirationMonth;
            int dayInt = module.ExpirationDay;
            int hourInt = module.ExpirationHour;
            int minuteInt = module.ExpirationMin;

            if (yearInt != 0 && monthInt != 0 && dayInt != 0)
            {
                license.ExpireDate = new DateTime(yearInt, monthInt, dayInt, hourInt, minuteInt, 0);
            }
            else
            {
                license.ExpireDate = new DateTime();
            }
        }

        /// <summary>
        /// Fills the remaining fields from one module. Bundles get the bundle icon and others the
        /// module icon. When the module is not present, the icon is replaced by its NA variant and
        /// borrowing is marked impossible.
        /// </summary>
        private void HandleSingleResponse(Module module, ref License license)
        {
            if (module != null)
            {
                license.ModuleId = module.ModuleId.ToString();

                if (module.IsBundle)
                {
                    license.IsBundle = true;
                    license.ModuleIcon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/bundle.png"));
                }
                else
                {
                    license.ModuleIcon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/Module.png"));
                }

                if (module.Present)   // Module is available
                {
                    license.ModuleAvailableState = EModuleAvailableState.Available;

                    SetTimeForLicense(module, ref license);

                    // A borrowed module gets no AvailableBorrowTime or time unit here; only
                    // Possible licenses feed GetLargestDate.
                    if (module.Status == 4)   // BORROW
                    {
                        license.ModuleBorrowState = EModuleBorrowState.AlreadyBorrowed;
                    }
                    else
                    {
                        // The period is kept as the raw string, and the view model parses it
                        // later, counting non-integer text as 0.
                        license.AvailableBorrowTime = module.BorrowingFeaturePeriod;

                        // Codes "0" and "3" both map to Days, so GetLargestDate also counts a "3"
                        // period in days; "-1" and any unknown code make borrowing impossible.
                        switch (module.BorrowingFeature)
                        {
                            case "0":   // DAYS
                                license.ModuleBorrowState = EModuleBorrowState.Possible;
                                license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Days;
                                break;
                            case "1":   // MINUTES
                                license.ModuleBorrowState = EModuleBorrowState.Possible;
                                license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Minutes;
                                break;
                            case "2":   // HOURS
                                license.ModuleBorrowState = EModuleBorrowState.Possible;
                                license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Hours;
                                break;
                            case "3":   // DATE
                                license.ModuleBorrowState = EModuleBorrowState.Possible;
                                license.ModuleBorrowTimeUnit = EModuleBorrowTimeUnit.Days;
                                break;
                            case "-1":  // NOT SET
                            default:
                                license.ModuleBorrowState = EModuleBorrowState.NotPossible;
                                break;
                        }
                    }
                }
                else   // Module is NOT available
                {
                    license.ModuleAvailableState = EModuleAvailableState.NotAvailable;
                    license.ModuleBorrowState = EModuleBorrowState.NotPossible;

                    if (module.IsBundle)
                    {
                        license.ModuleIcon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/BundleNA.png"));
                    }
                    else
                    {
                        license.ModuleIcon = new BitmapImage(new Uri("pack://application:,,,/SeeCommon.v6.0;component/Resources/ModuleNA.png"));
                    }
                }
            }
            else
            {
                // A null module gets only the not-available states; its id and icon stay unset.
                license.ModuleAvailableState = EModuleAvailableState.NotAvailable;
                license.ModuleBorrowState = EModuleBorrowState.NotPossible;
            }
        }
    }
}
