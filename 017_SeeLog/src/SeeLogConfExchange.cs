/*
 * Moves a logging configuration between its XML form and a named shared-memory map. ReadFromXml
 * turns a validated XML document into ConfigurationData: the application name and version plus a
 * list of targets, each with a minimum level. Write serialises that object with BinaryFormatter
 * into a map named by the prefix plus an id. Read opens the map by the same name and deserialises
 * it through a binder that admits only a fixed set of types. SeeLogger writes the map after an XML
 * init and reads it when initialising from an id, so the id string links the two sides.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO.MemoryMappedFiles;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace SeeLog
{
    /// <summary>
    /// BinaryFormatter writes the whole object graph into the map, so every type reachable from
    /// here, including each target class, must carry this attribute too.
    /// </summary>
    [Serializable()]
    class ConfigurationData
    {
        public ConfigurationData()
        {
            ApplicationName = "";
            ApplicationVersion = "";
            // Targets starts empty and its setter is private, so it is filled only through Add;
            // XML with no targets gives an empty list rather than null.
            Targets = new List<TargetConfigurationData>();
        }
        #region public members
        public String ApplicationName { get; set; }
        public String ApplicationVersion { get; set; }
        public List<TargetConfigurationData> Targets { get; private set; }
        #endregion
    }

    [Serializable()]
    class TargetConfigurationData
    {
        public TargetConfigurationData(Targets.SeeBaseTarget target, SeeLogger.ELogLevel A_MinLevel)
        {
            Target = target;
            MinLevel = A_MinLevel;
        }
        #region public members
        public Targets.SeeBaseTarget Target { get; set; }
        public SeeLogger.ELogLevel MinLevel { get; set; }
        #endregion
    }


    class SeeLogConfExchannge
    {
        #region private members

        /// <summary>
        /// Holds the last map written so its handle stays open after Write returns; a named map
        /// with no open handle ceases to exist, and OpenExisting in Read would then fail.
        /// </summary>
        private static MemoryMappedFile mmf = null;
        /// <summary>
        /// Both Read and Write put this prefix before the id, so id "abc" becomes the map "v2_abc";
        /// a map written under another prefix cannot be found.
        /// </summary>
        private const String versionPrefix = "v2_";

        private sealed class ConfigurationBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves each type named in the stream. A name that does not load, or that fails
            /// IsAllowedType, throws SerializationException and aborts the Deserialize call in
            /// Read.
            /// </summary>
            public override Type BindToType(String assemblyName, String typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowedType(type))
                {
                    throw new SerializationException("Unexpected type in logging configuration: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// An array is judged by its element type, and a generic only as List&lt;&gt; or
            /// Nullable&lt;&gt; with allowed arguments. For example,
            /// List&lt;TargetConfigurationData&gt; passes because its argument lives in this
            /// assembly, while Dictionary&lt;String,String&gt; is refused. Any other type must come
            /// from this assembly or be a primitive, enum, String, Decimal, DateTime, TimeSpan or
            /// Guid.
            /// </summary>
            private static Boolean IsAllowedType(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowedType(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition != typeof(List<>) && definition != typeof(Nullable<>))
                    {
                        return false;
                    }
                    return type.GetGenericArguments().All(IsAllowedType);
                }
                return type.Assembly == typeof(ConfigurationData).Assembly
                    || type.IsPrimitive
                    || type.IsEnum
                    || type == typeof(String)
                    || type == typeof(Decimal)
                    || type == typeof(DateTime)
                    || type == typeof(TimeSpan)
                    || type == typeof(Guid);
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Throws if no map with that name exists and lets binder exceptions pass through. Because
        /// of the "as" cast, it returns null when the stream holds an object of another type.
        /// </summary>
        public static ConfigurationData Read(String mapName)
        {          
            ConfigurationData retval = null;
            using (MemoryMappedFile read = MemoryMappedFile.OpenExisting(versionPrefix + mapName))
            {
                using (var readerViewStream = read.CreateViewStream())
                {
                    BinaryFormatter binFormatter = new BinaryFormatter();
                    binFormatter.Binder = new ConfigurationBinder();
                    retval = binFormatter.Deserialize(readerViewStream) as ConfigurationData;
                }
            }
            return retval;

        }

        /// <summary>
        /// Creates the map, or reuses an existing one of the same name, with a fixed capacity of
        /// 10000 bytes; a serialised configuration larger than that fails while writing to the view
        /// stream.
        /// </summary>
        public static void Write(String mapName, ConfigurationData data)
        {

            mmf = MemoryMappedFile.CreateOrOpen(versionPrefix + mapName, 10000);
            using (var accessor = mmf.CreateViewStream())
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(accessor, data);
            }

        }

        /// <summary>
        /// Returns null when XSD validation fails, when there is no APPLICATION element, or when
        /// any exception is thrown while parsing or reading attributes. Only the first APPLICATION
        /// element is used.
        /// </summary>
        public static ConfigurationData ReadFromXml(String confXml)
        {
            ConfigurationData conf = null;
            try
            {
                var xdoc = XDocument.Parse(confXml);
                String strXSD = Properties.Resources.ELVOTOR_See_Log_Config_1_00;
                var validator = new TXmlValidator();

                if (validator.ValidateXMLStringXSD(xdoc, strXSD))
                {
                    var confData =
                        from app in xdoc.Root.Elements("APPLICATION")
                        select new ConfigurationData() { ApplicationName = (String)app.Attribute("Name"), ApplicationVersion = (String)app.Attribute("Version") };

                    conf = confData.FirstOrDefault();


                    if (conf != null)
                    {
                        // Renvoie le flux d'éléments de la propriété XContainer.Elements()   
                        IEnumerable<XElement> targetConf = from target in xdoc.Root.Elements("TARGETS").Elements()
                                                            select target;

                        // Each child of TARGETS becomes one entry, in document order; child
                        // elements with any other name are skipped silently.
                        foreach (XElement oneTarget in targetConf)
                        {
                            if (oneTarget.Name == "XMLTARGET")
                            {
                                Targets.SeeXmlTarget target = new Targets.SeeXmlTarget();

                                target.LogDirectory = (String)oneTarget.Attribute("Folder");
                                // Optional attributes fall back to defaults: ConcurrentWrites
                                // false, 10 write attempts and a delay of 50. XmlSize and
                                // XmlDaysDuration stay null when absent.
                                target.ConcurrentWrites = oneTarget.Attribute("ConcurrentWrites") != null ? (Boolean)oneTarget.Attribute("ConcurrentWrites") : false;
                                target.ConcurrentWriteAttempts = oneTarget.Attribute("ConcurrentWriteAttempts") != null ? (Int32)oneTarget.Attribute("ConcurrentWriteAttempts") : 10;
                                target.ConcurrentWriteAttemptDelay = oneTarget.Attribute("ConcurrentWriteAttemptDelay") != null ? (Int32)oneTarget.Attribute("ConcurrentWriteAttemptDelay") : 50;
                                target.LogSize = (int?)oneTarget.Attribute("XmlSize");
                                target.LogDaysDuration = (int?)oneTarget.Attribute("XmlDaysDuration");

                                conf.Targets.Add(new TargetConfigurationData(target, GetLevelFromString((String)oneTarget.Attribute("MinLevel"))));
                            }
                            else if (oneTarget.Name == "EVENTLOGTARGET")
                            {
                                Targets.SeeEventLogTarget target = new Targets.SeeEventLogTarget();
                                conf.Targets.Add(new TargetConfigurationData(target, GetLevelFromString((String)oneTarget.Attribute("MinLevel"))));
                            }
                            else if (oneTarget.Name == "SYSLOGTARGET")
                            {
                                Targets.SeeSysLogTarget target = new Targets.SeeSysLogTarget();

                                target.HostName = (String)oneTarget.Attribute("HostName");
                                // Port has no default: a missing Port attribute makes this cast
                                // throw, and the catch below then discards the whole
                                // configuration.
                                target.Port = (Int32)oneTarget.Attribute("Port");
                                conf.Targets.Add(new TargetConfigurationData(target, GetLevelFromString((String)oneTarget.Attribute("MinLevel"))));
                            }
                        }

                    }
                }
            }
            catch (Exception)
            {
                conf = null;
            }

            return conf;

        }


        /// <summary>
        /// Matching is case-sensitive, and any other value, including null for a missing attribute,
        /// gives eTrace. For example, "Warn" yields eWarn but "warn" yields eTrace.
        /// </summary>
        private static SeeLogger.ELogLevel GetLevelFromString(String Value)
        {
            SeeLog.SeeLogger.ELogLevel loglevel = SeeLogger.ELogLevel.eTrace;
            switch (Value)
            {
                case "Fatal":
                    loglevel = SeeLogger.ELogLevel.eFatal;
                    break;
                case "Error":
                    loglevel = SeeLogger.ELogLevel.eError;
                    break;
                case "Warn":
                    loglevel = SeeLogger.ELogLevel.eWarn;
                    break;
                case "Info":
                    loglevel = SeeLogger.ELogLevel.eInfo;
                    break;
                case "Debug":
                    loglevel = SeeLogger.ELogLevel.eDebug;
                    break;
                case "Trace":
                    loglevel = SeeLogger.ELogLevel.eTrace;
                    break;
            }
            return loglevel;
        }



       
        #endregion
    }

}
