/*
 * Turns XML replies into Module objects and writes the XML requests that borrow, take or return
 * modules. Each Prepare method first stores the chosen modules, and for borrowing the date, in
 * fields, then calls PrepareRequest, which reads only those fields; each call therefore overwrites
 * what the previous one left. Both HandleResponse overloads clear the target collection before
 * parsing, so a reply that fails to parse leaves it empty.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using SeeCommon.ManageModulesDialog.Tabs;
using SeeCommon.ProtectionCommon;

namespace SeeCommon.ManageModulesDialog
{
    public class RequestHandler : IRequestHandler
    {
        #region Fields

        /// <summary>
        /// An attribute for holding converted date from the date picker
        /// </summary>
        private DateTime borrowDate;
        /// <summary>
        /// An attribute for the list of selected modules
        /// </summary>
        private List<Module> modules;

        #endregion

        #region Constructor

        /// <summary>
        /// The date starts as DateTime's default value; take and return calls never set it, since
        /// only borrow requests write a time.
        /// </summary>
        public RequestHandler()
        {
            this.borrowDate = new DateTime();
            this.modules = new List<Module>();
        }

        #endregion

        #region Interface IRequestHandler

        /// <summary>
        /// The bundle is added first, followed by the modules in reply order; the caller's
        /// collection instance is kept, so bindings on it stay valid.
        /// </summary>
        public void HandleResponse(string response, ObservableCollection<Module> modules)
        {
            modules.Clear();
            Handlers.XmlSerializer xmlSerializer = new Handlers.XmlSerializer();
            ModulesList deserializedResponse = xmlSerializer.Deserialize<ModulesList>(response, "");
            modules.Add((Module)deserializedResponse.Bundle);

            // ReSharper disable once AssignNullToNotNullAttribute
            foreach (var module in deserializedResponse.Modules.List)
            {
                modules.Add(module);
            }
        }

        /// <summary>
        /// Filters each modules tab view model with modules of specific type
        /// </summary>
        public void HandleResponse(string response, IModulesTabViewModel modulesTabViewModel)
        {
            modulesTabViewModel.ModulesCollection.Clear();
            Handlers.XmlSerializer xmlSerializer = new Handlers.XmlSerializer();
            ModulesList deserializedResponse = xmlSerializer.Deserialize<ModulesList>(response, "");

            List<Module> temp = new List<Module>();

            // The tab's type decides the filter; for the three module-type tabs the bundle joins
            // only when its own type matches, and then it goes first.
            switch (modulesTabViewModel.Type)
            {
                case ModuleTabType.Fixed:
                    if (deserializedResponse.Bundle.Type == ModuleType.Fixed)
                    {
                        temp.Add(deserializedResponse.Bundle);
                    }
                    temp.AddRange(from module in deserializedResponse.Modules.List where module.Type == ModuleType.Fixed select module);
                    break;
                case ModuleTabType.Flexible:
                    if (deserializedResponse.Bundle.Type == ModuleType.Flexible)
                    {
                        temp.Add(deserializedResponse.Bundle);
                    }
                    temp.AddRange(from module in deserializedResponse.Modules.List where module.Type == ModuleType.Flexible select module);
                    break;
                case ModuleTabType.Floating:
                    if (deserializedResponse.Bundle.Type == ModuleType.Floating)
                    {
                        temp.Add(deserializedResponse.Bundle);
                    }
                    temp.AddRange(from module in deserializedResponse.Modules.List where module.Type == ModuleType.Floating select module);
                    break;
                default:
                    temp.Add(deserializedResponse.Bundle);
                    temp = deserializedResponse.Modules.List;
                    break;
            }

            // Modules are added one by one to the tab's existing collection rather than replacing
            // the collection.
            foreach (var module in temp)
            {
                modulesTabViewModel.ModulesCollection.Add(module);
            }

        }

        /// <summary>
        /// Both fields must be set before PrepareRequest runs, because it reads them instead of
        /// taking arguments.
        /// </summary>
        public string PrepareBorrowRequest(List<Module> modules, DateTime borrowDate)
        {
            this.modules = modules;
            this.borrowDate = borrowDate;

            return PrepareRequest(RequestType.Borrow);
        }

        /// <summary>
        /// Leaves borrowDate unchanged; take requests carry no time.
        /// </summary>
        public string PrepareTakeRequest(List<Module> modules)
        {
            this.modules = modules;
            return PrepareRequest(RequestType.Take);
        }

        /// <summary>
        /// The release request is written with the Return root element.
        /// </summary>
        public string PrepareReleaseRequest(List<Module> modules)
        {
            this.modules = modules;

            return PrepareRequest(RequestType.Return);
        }
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Builds one document: a root element named for the request type with an XSDVersion
        /// attribute, a BORROW_TIME child for borrowing, then a MODULES element holding one MODULE
        /// per stored module with its Id and, for bundles, IsBundle set to 1.
        /// </summary>
        private string PrepareRequest(RequestType type)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.Encoding = Encoding.UTF8;
            XmlWriter writer = XmlWriter.Create(sb, settings);

            switch (type)
            {
                case RequestType.Borrow:
                    writer.WriteStartElement(XmlConstants.XML_PROTECTION_BORROW_MODULES);
                    writer.WriteAttributeString(XmlConstants.XSD_VERSION, XmlConstants.XSD_VERSION_PROTECTION_BORROW_MODULES);
                    writer.WriteStartElement(XmlConstants.XML_BORROW_TIME);
                    // Each part is written as its plain number without padding; a time of 14:05:30
                    // gives Hour 14 and Min 5, and the seconds are dropped.
                    writer.WriteAttributeString(XmlConstants.XML_YEAR, this.borrowDate.Year.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_MONTH, this.borrowDate.Month.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_DAY, this.borrowDate.Day.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_HOUR, this.borrowDate.Hour.ToString());
                    writer.WriteAttributeString(XmlConstants.XML_MIN, this.borrowDate.Minute.ToString());
                    // Closes BORROW_TIME so that MODULES becomes its sibling under the root.
                    writer.WriteEndElement();
                    break;
                case RequestType.Take:
                    writer.WriteStartElement(XmlConstants.XML_PROTECTION_TAKE_MODULES);
                    writer.WriteAttributeString(XmlConstants.XSD_VERSION, XmlConstants.XSD_VERSION_PROTECTION_TAKE_MODULES);
                    break;
                case RequestType.Return:
                    writer.WriteStartElement(XmlConstants.XML_PROTECTION_RETURN_MODULES);
                    writer.WriteAttributeString(XmlConstants.XSD_VERSION, XmlConstants.XSD_VERSION_PROTECTION_RETURN_MODULES);
                    break;
            }

            writer.WriteStartElement(XmlConstants.XML_MODULES);

            foreach (var module in this.modules)
            {
                writer.WriteStartElement(XmlConstants.XML_MODULE);
                writer.WriteAttributeString(XmlConstants.XML_ID, module.Id.ToString());
                // Bundles are told apart by their runtime type; plain modules get no IsBundle
                // attribute at all.
                if (module is Bundle)
                {
                    writer.WriteAttributeString(XmlConstants.XML_IS_BUNDLE, "1");
                }
                writer.WriteEndElement();
            }

            // The first call closes MODULES, the second closes the request root.
            writer.WriteEndElement();
            writer.WriteEndElement();

            // Closing flushes the writer into the StringBuilder; reading sb before this could miss
            // buffered output.
            writer.Close();

            return sb.ToString();
        }

        #endregion
    }
}
