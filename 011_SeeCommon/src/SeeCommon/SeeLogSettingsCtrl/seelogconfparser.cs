using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;

namespace SeeCommon.SeeLogSettingsCtrl
{
    /// <summary>
    /// Class to manage parsing of XML configuration file  in XSD 1.00
    /// </summary>
    class SeeLogConfParser
    {
        /// <summary>
        /// Parse XML configuration Data and fill class values
        /// </summary>
        /// <param name="Xml">configuration in XML string</param>
        /// <param name="Model">Data Model used for the config viewModel</param>
        /// <returns>if model is correct</returns>
        public static bool FillModel(string Xml, SeeLogConfigViewModel Model)
        {
            // Returns false before anything in the model is changed.
            if (string.IsNullOrEmpty(Xml) || Model.AvailableTargets == null)
            {
                return false;
            }

            // Get root xml element
            XDocument documentRoot = XDocument.Parse(Xml);

            // Check if XSD is correct
            TXmlValidator validator = new TXmlValidator();
            // Validation against the embedded schema resource; a failure returns false with the
            // model still untouched.
            if (!validator.ValidateXMLStringXSD(documentRoot, Properties.Resources.ELVOTOR_See_Log_Config_1_00))
            {
                return false;
            }

            // foreach Attribute of APPLICATION element put value in the model
            Model.ApplicationAdditionalAttributes.Clear();
            // The string cast gives null when the attribute is absent.
            Model.XSDVersion = (string)documentRoot.Root.Attribute(XmlConstants.XSDversion);
            // Attributes other than Name and Version are kept in order so that CreateXml writes
            // them back and a load-save round trip preserves them.
            foreach (XAttribute att in documentRoot.Root.Element(XmlConstants.APPLICATION).Attributes())
            {
                if (att.Name == XmlConstants.Name)
                {
                    Model.ApplicationName = att.Value;
                }
                else if (att.Name == XmlConstants.Version)
                {
                    Model.ApplicationVersion = att.Value;
                }
                else
                {
                    // for addionnal elements, add to the list
                    Model.ApplicationAdditionalAttributes.Add(new Tuple<string, string>(att.Name.ToString(), att.Value));
                }
            }

            // Get "targets" item
            XElement targets = documentRoot.Root.Element(XmlConstants.TARGETS);

            // Create target
            Model.CurrentTarget = GetTarget(targets.Elements());

            // Get Available targets
            IList<BaseTarget> avalaibleTargets = Model.AvailableTargets;

            // Update last input element
            if (Model.CurrentTarget != null)
            {
                // List entries are replaced by the loaded instances of the same type, so the list
                // shows the values read from the file. Each replacement is subscribed so its edits
                // are forwarded to the view.
                for (int i = 0; i < avalaibleTargets.Count; i++)
                {
                    BaseTarget atarget = avalaibleTargets[i];

                    // Types are compared exactly. If two children of a complex target have the
                    // same type, the last one fills the slot.
                    if (Model.CurrentTarget.GetType() == typeof(ComplexTarget))
                    {
                        foreach (BaseTarget target in (Model.CurrentTarget as ComplexTarget).Targets)
                        {
                            if (atarget.GetType() == target.GetType())
                            {
                                // UPdate List with values from config file
                                avalaibleTargets[i] = target;
                                avalaibleTargets[i].PropertyChanged += Model.SeeLogConfigViewModel_PropertyChanged;
                            }
                        }
                    }
                    else if (atarget.GetType() == Model.CurrentTarget.GetType())
                    {
                        // UPdate List with values from config file
                        avalaibleTargets[i] = Model.CurrentTarget;
                        avalaibleTargets[i].PropertyChanged += Model.SeeLogConfigViewModel_PropertyChanged;
                    }
                }
            }

            if (Model.CurrentTarget != null)
            {
                // A complex target has no entry in the list, so SelectedItem keeps its previous
                // value while CurrentTarget stays complex.
                if (Model.CurrentTarget.GetType() != typeof(ComplexTarget))
                {
                    // Then select the found target but not complex target in hte list
                    Model.SelectedItem = Model.CurrentTarget;
                }
            }
            else
            {
                // Otherwise use "no target" selection
                Model.SelectedItem = avalaibleTargets[0];
            }

            // Update ViewModel
            Model.AvailableTargets = avalaibleTargets.ToList();
            return true;
        }

        /// <summary>
        /// Create an XML configuration based on values contained in the model
        /// </summary>
        /// <param name="Model">Data Model used for the config viewModel</param>
        /// <returns>configuration of log in xml string</returns>
        public static string CreateXml(SeeLogConfigViewModel Model)
        {
            XDocument document = new XDocument();
            // XDocument.ToString omits the declaration, so it is prepended by hand at the end.
            // "UTF-8" is declared whatever encoding is later used to store the string.
            document.Declaration = new XDeclaration("1.0", "UTF-8", null);
            document.Add(new XElement(XmlConstants.RootNode));

            // Add XSD version
            document.Root.Add(new XAttribute(XmlConstants.XSDversion, Model.XSDVersion));

            // Add "APPLICATION" element
            XElement applicationElement = new XElement(XmlConstants.APPLICATION);

            // Add values "Name and version" in APPLICATION attributes
            applicationElement.Add(new XAttribute(XmlConstants.Name, Model.ApplicationName));
            applicationElement.Add(new XAttribute(XmlConstants.Version, Model.ApplicationVersion));

            // foreach element saved in the list, add a new attribute to the application element
            foreach (Tuple<string, string> tuple in Model.ApplicationAdditionalAttributes)
            {
                // An additional attribute named Name or Version, or any repeated name, makes
                // XElement throw, since an element cannot hold two attributes with the same name.
                applicationElement.Add(new XAttribute(tuple.Item1, tuple.Item2));
            }

            // Add info to documents
            document.Root.Add(applicationElement);

            // Add "TARGETS" element
            XElement targetElements = new XElement(XmlConstants.TARGETS);
            // A null current target or the "no target" entry adds nothing, which leaves TARGETS
            // empty; on the next load that empty element reads back as no target.
            targetElements.Add(GetTargetNode(Model.CurrentTarget, Model.SelectedLogFileRotation));
            document.Root.Add(targetElements);
            return document.Declaration.ToString() + Environment.NewLine + document.ToString();
        }

        /// <summary>
        /// Generate the Class associated to a list of XML element
        /// </summary>
        /// <param name="targetNodes">List of XML element</param>
        /// <returns>class associated to configuration found in the XML node</returns>
        private static BaseTarget GetTarget(IEnumerable<XElement> targetNodes)
        {
            BaseTarget newTarget = null;
            if (targetNodes != null && targetNodes.Count() > 0)
            {
                if (targetNodes.Count() == 1)
                {
                    // only one element to get
                    XElement target = targetNodes.First();
                    if (target != null)
                    {
                        // An element name that is not recognised leaves the result null.
                        if (target.Name == XmlConstants.XMLTARGET)
                        {
                            XmlTarget tempTarget = new XmlTarget();
                            foreach (XAttribute attr in target.Attributes())
                            {
                                if (attr.Name == XmlConstants.Folder)
                                {
                                    tempTarget.Directory = attr.Value;
                                }
                                else if (attr.Name == XmlConstants.ConcurrentWrites)
                                {
                                    // The explicit conversions on an attribute throw a
                                    // FormatException when its text is not a valid boolean or
                                    // integer.
                                    tempTarget.ConcurrentWrites = (bool?)attr;
                                }
                                else if (attr.Name == XmlConstants.ConcurrentWriteAttempts)
                                {
                                    tempTarget.ConcurrentWriteAttempts = (int?)attr;
                                }
                                else if (attr.Name == XmlConstants.ConcurrentWriteAttemptDelay)
                                {
                                    tempTarget.ConcurrentWriteAttemptDelay = (int?)attr;
                                }
                                else if (attr.Name == XmlConstants.MinLevel)
                                {
                                    tempTarget.Level = GetlogLevel(attr.Value);
                                }
                                else if (attr.Name == XmlConstants.MaxFileSize)
                                {
                                    // If both the size and the days attribute are present, the one
                                    // that comes later in the document decides Rotation. With
                                    // neither present, Rotation keeps the default value of
                                    // XmlTarget.
                                    tempTarget.MaxFileSize = (int)attr;
                                    tempTarget.Rotation = ElogRotation.BySize;
                                }
                                else if (attr.Name == XmlConstants.MaxFileDaysDuration)
                                {
                                    tempTarget.MaxDaysDuration = (int)attr;
                                    tempTarget.Rotation = ElogRotation.ByDays;
                                }
                                else
                                {
                                    // for addionnal elements, add to the list
                                    tempTarget.AdditionalAttributes.Add(new Tuple<string, string>(attr.Name.ToString(), attr.Value));
                                }
                            }

                            newTarget = tempTarget;
                        }
                        else if (target.Name == XmlConstants.SYSLOGTARGET)
                        {
                            SysLogTarget tempTarget = new SysLogTarget();
                            foreach (XAttribute attr in target.Attributes())
                            {
                                if (attr.Name == XmlConstants.HostName)
                                {
                                    tempTarget.Server = attr.Value;
                                }
                                else if (attr.Name == XmlConstants.Port)
                                {
                                    // Text that is negative or not an integer makes the uint
                                    // conversion throw.
                                    tempTarget.Port = (uint)attr;
                                }
                                else if (attr.Name == XmlConstants.MinLevel)
                                {
                                    tempTarget.Level = GetlogLevel(attr.Value);
                                }
                                else
                                {
                                    // for addionnal elements, add to the list
                                    tempTarget.AdditionalAttributes.Add(new Tuple<string, string>(attr.Name.ToString(), attr.Value));
                                }
                            }

                            newTarget = tempTarget;
                        }
                        else if (target.Name == XmlConstants.EVENTLOGTARGET)
                        {
                            EventLogTarget tempTarget = new EventLogTarget();
                            foreach (XAttribute attr in target.Attributes())
                            {
                                if (attr.Name == XmlConstants.MinLevel)
                                {
                                    tempTarget.Level = GetlogLevel(attr.Value);
                                }
                                else
                                {
                                    // for addionnal elements, add to the list
                                    tempTarget.AdditionalAttributes.Add(new Tuple<string, string>(attr.Name.ToString(), attr.Value));
                                }
                            }

                            newTarget = tempTarget;
                        }
                    }
                }
                else
                {
                    // Complex target
                    ComplexTarget tempTarget = new ComplexTarget();
                    foreach (XElement target2 in targetNodes)
                    {
                        // Each child is parsed on its own as a single-element list. Nested targets
                        // are not possible, since one element never yields a complex target.
                        tempTarget.Targets.Add(GetTarget(new XElement[] { target2 }));
                    }

                    newTarget = tempTarget;
                }
            }

            return newTarget;
        }

        /// <summary>
        /// Create an XML string containing all target configuration
        /// </summary>
        /// <param name="target">Current selected target</param>
        /// <param name="selectedRotation">Type of file rotation for xml</param>
        /// <returns>elements to put in TARGETS</returns>
        private static XElement[] GetTargetNode(BaseTarget target, ElogRotation selectedRotation)
        {
            List<XElement> returnList = new List<XElement>();

            if (target != null)
            {
                if (target is XmlTarget)
                {
                    // Add "XML" element
                    XmlTarget tempTarget = target as XmlTarget;
                    XElement xmlElement = new XElement(XmlConstants.XMLTARGET);

                    xmlElement.Add(new XAttribute(XmlConstants.Folder, tempTarget.Directory));
                    // Optional attributes are written only when they have a value, so an attribute
                    // that was absent when loaded stays absent when saved.
                    if (tempTarget.ConcurrentWrites != null)
                    {
                        xmlElement.Add(new XAttribute(XmlConstants.ConcurrentWrites, tempTarget.ConcurrentWrites));
                    }

                    if (tempTarget.ConcurrentWriteAttempts != null)
                    {
                        xmlElement.Add(new XAttribute(XmlConstants.ConcurrentWriteAttempts, tempTarget.ConcurrentWriteAttempts));
                    }

                    if (tempTarget.ConcurrentWriteAttemptDelay != null)
                    {
                        xmlElement.Add(new XAttribute(XmlConstants.ConcurrentWriteAttemptDelay, tempTarget.ConcurrentWriteAttemptDelay));
                    }

                    xmlElement.Add(new XAttribute(XmlConstants.MinLevel, GetlogLevel(tempTarget.Level)));

                    // Disable writes neither the size nor the days attribute; the saved file then
                    // carries no rotation.
                    if (selectedRotation == ElogRotation.BySize)
                    {
                        xmlElement.Add(new XAttribute(XmlConstants.MaxFileSize, tempTarget.MaxFileSize.ToString()));
                    }
                    else if (selectedRotation == ElogRotation.ByDays)
                    {
                        xmlElement.Add(new XAttribute(XmlConstants.MaxFileDaysDuration, tempTarget.MaxDaysDuration.ToString()));
                    }

                    foreach (Tuple<string, string> attr in tempTarget.AdditionalAttributes)
                    {
                        xmlElement.Add(new XAttribute(attr.Item1, attr.Item2));
                    }

                    returnList.Add(xmlElement);
                }
                else if (target is SysLogTarget)
                {
                    // Add "SYSLOG" element
                    SysLogTarget tempTarget = target as SysLogTarget;
                    XElement syslogElement = new XElement(XmlConstants.SYSLOGTARGET);
                    syslogElement.Add(new XAttribute(XmlConstants.HostName, tempTarget.Server));
                    syslogElement.Add(new XAttribute(XmlConstants.Port, tempTarget.Port));
                    syslogElement.Add(new XAttribute(XmlConstants.MinLevel, GetlogLevel(tempTarget.Level)));

                    foreach (Tuple<string, string> attr in tempTarget.AdditionalAttributes)
                    {
                        syslogElement.Add(new XAttribute(attr.Item1, attr.Item2));
                    }

                    returnList.Add(syslogElement);
                }
                else if (target is EventLogTarget)
                {
                    // Add "EVENTLOG" element
                    EventLogTarget tempTarget = target as EventLogTarget;
                    XElement eventElement = new XElement(XmlConstants.EVENTLOGTARGET);
                    eventElement.Add(new XAttribute(XmlConstants.MinLevel, GetlogLevel(tempTarget.Level)));
                    foreach (Tuple<string, string> attr in tempTarget.AdditionalAttributes)
                    {
                        eventElement.Add(new XAttribute(attr.Item1, attr.Item2));
                    }

                    returnList.Add(eventElement);
                }
                else if (target is ComplexTarget)
                {
                    // Children are written as sibling elements, with no wrapper, and the same
                    // rotation applies to every XML child. On the next load the siblings become a
                    // ComplexTarget again.
                    foreach (BaseTarget subTarget in (target as ComplexTarget).Targets)
                    {
                        returnList.AddRange(GetTargetNode(subTarget, selectedRotation));
                    }
                }
            }

            // An empty array is returned for a null target and for a target type not handled
            // above, such as the "no target" entry.
            return returnList.ToArray();
        }

        /// <summary>
        /// Get log level associated to log config string parameter
        /// </summary>
        /// <param name="Value">String containing the log level in XML config</param>
        /// <returns>LOg Level</returns>
        private static ElogLevel GetlogLevel(string Value)
        {
            // The comparison is ordinal and case-sensitive; null, an unknown string or a
            // differently cased one yields eError. Example: "warn" gives eError, while "Warn"
            // gives eWarning.
            ElogLevel returnLevel = ElogLevel.eError;
            switch (Value)
            {
                case XmlConstants.Fatal:
                    returnLevel = ElogLevel.eFatal;
                    break;

                case XmlConstants.Error:
                    returnLevel = ElogLevel.eError;
                    break;

                case XmlConstants.Warning:
                    returnLevel = ElogLevel.eWarning;
                    break;

                case XmlConstants.Information:
                    returnLevel = ElogLevel.eInformation;
                    break;

                case XmlConstants.Debug:
                    returnLevel = ElogLevel.eDebug;
                    break;

                case XmlConstants.Trace:
                    returnLevel = ElogLevel.eTrace;
                    break;
            }

            return returnLevel;
        }

        /// <summary>
        /// Get log Value in string according a ElogLevel
        /// </summary>
        /// <param name="Value">level value</param>
        /// <returns>String containing the log level in XML config</returns>
        private static string GetlogLevel(ElogLevel Value)
        {
            // A level not listed here becomes an empty MinLevel attribute.
            string returnValue = string.Empty;
            switch (Value)
            {
                case ElogLevel.eFatal:
                    returnValue = XmlConstants.Fatal;
                    break;

                case ElogLevel.eError:
                    returnValue = XmlConstants.Error;
                    break;

                case ElogLevel.eWarning:
                    returnValue = XmlConstants.Warning;
                    break;

                case ElogLevel.eInformation:
                    returnValue = XmlConstants.Information;
                    break;

                case ElogLevel.eDebug:
                    returnValue = XmlConstants.Debug;
                    break;

                case ElogLevel.eTrace:
                    returnValue = XmlConstants.Trace;
                    break;
            }

            return returnValue;
        }
    }

    /// <summary>
    /// class containing all XML elements and attributs names for the XML log Config file
    /// </summary>
    class XmlConstants
    {
        /// <summary>
        /// Root Node Of conf File
        /// </summary>
        public const string RootNode = "ZENSADEX-ELRABEX_SEE_LOG_CONFIG";

        /// <summary>
        /// Version of XSD applied
        /// </summary>
        public const string XSDversion = "XSDversion";

        /// <summary>
        /// XML Element for Application
        /// </summary>
        public const string APPLICATION = "APPLICATION";

        /// <summary>
        /// XML attribute for "Application Name"
        /// </summary>
        public const string Name = "Name";

        /// <summary>
        /// XML attribute for "Application Version"
        /// </summary>
        public const string Version = "Version";

        /// <summary>
        /// XML Element for Targets
        /// </summary>
        public const string TARGETS = "TARGETS";

        /// <summary>
        /// XML Element for Targets
        /// </summary>
        public const string SYSLOGTARGET = "SYSLOGTARGET";

        /// <summary>
        /// XML Element for Targets
        /// </summary>
        public const string XMLTARGET = "XMLTARGET";

        /// <summary>
        /// XMl element associated with "EVENTLOGTARGET"
        /// </summary>
        public const string EVENTLOGTARGET = "EVENTLOGTARGET";

        /// <summary>
        /// XMl Attributes for target XmlLogFile
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// XMl Attributes for target XmlLogFile
        /// </summary>
        public const string ConcurrentWrites = "ConcurrentWrites";

        /// <summary>
        /// XMl Attributes for target XmlLogFile
        /// </summary>
        public const string ConcurrentWriteAttempts = "ConcurrentWriteAttempts";

        /// <summary>
        /// XMl Attributes for target XmlLogFile
        /// </summary>
        public const string ConcurrentWriteAttemptDelay = "ConcurrentWriteAttemptDelay";

        /// <summary>
        /// XMl Attributes for target SysLog
        /// </summary>
        public const string HostName = "HostName";

        /// <summary>
        /// XMl Attributes for target SysLog
        /// </summary>
        public const string Port = "Port";

        /// <summary>
        /// XMl Attributes for targets
        /// </summary>
        public const string MinLevel = "MinLevel";

        /// <summary>
        /// XMl Attributes targets XmlLogFile
        /// </summary>
        public const string MaxFileSize = "XmlSize";

        /// <summary>
        /// XMl Attributes targets XmlLogFile
        /// </summary>
        public const string MaxFileDaysDuration = "XmlDaysDuration";

        /// <summary>
        /// XMl Value for log level fatal
        /// </summary>
        public const string Fatal = "Fatal";

        /// <summary>
        /// XMl Value for log level error
        /// </summary>
        public const string Error = "Error";

        /// <summary>
        /// XMl Value for log level warning
        /// </summary>
        public const string Warning = "Warn";

        /// <summary>
        /// XMl Value for log level information
        /// </summary>
        public const string Information = "Info";

        /// <summary>
        /// XMl Value for log level debug
        /// </summary>
        public const string Debug = "Debug";

        /// <summary>
        /// XMl Value for log level trace
        /// </summary>
        public const string Trace = "Trace";

        /// <summary>
        /// XMl Value for XmlRotation type
        /// </summary>
        public const string DISABLE = "Disable";

        /// <summary>
        /// XMl Value for XmlRotation type
        /// </summary>
        public const string BY_SIZE = "By_size";

        /// <summary>
        /// XMl Value for XmlRotation type
        /// </summary>
        public const string BY_DAYS = "By_days";
    }
}
