// Host verbs for parts 012 (ElvoTor.CommonTools), 009 (thermal project XML model) and
// 007 (thermal calculation). The host hands in a project file and shows what comes back.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ElvoTor.CommonTools;
using ElvoTor.CommonTools.Xml;
using ElvoTor.PanelThermalDissipation.Calculation;
using ElvoTor.PanelThermalDissipation.XmlModel;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>thermal-calc &lt;project.xml&gt;: calculates and prints OutputData as XML.</summary>
        public static int thermal_calc(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: thermal-calc <project.xml>");
                return 2;
            }
            var project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Load(args[0]);
            try
            {
                ThermalDissipationCalculation.Calculate(project);
            }
            catch (ArgumentException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
            Console.WriteLine(project.OutputData);
            return 0;
        }

        /// <summary>
        /// thermal-xml &lt;project.xml&gt; &lt;out.xml&gt; [concurrencyFactor]: loads the project,
        /// sets the concurrency factor on a clone, saves the clone and prints what reloads.
        /// </summary>
        public static int thermal_xml(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: thermal-xml <project.xml> <out.xml> [concurrencyFactor]");
                return 2;
            }
            var project = ELVOTOR_PANEL_THERMAL_DISSIPATION.Load(args[0]);
            var copy = (ELVOTOR_PANEL_THERMAL_DISSIPATION)project.Clone();
            if (args.Length > 2)
            {
                copy.InputData.Equipments.ConcurrencyFactor = double.Parse(args[2], CultureInfo.InvariantCulture);
            }
            copy.Save(args[1]);
            var saved = ELVOTOR_PANEL_THERMAL_DISSIPATION.Load(args[1]);
            var panel = saved.InputData.Panel;
            Console.WriteLine("XSDversion {0}", saved.XSDversion);
            Console.WriteLine("Panel {0}: {1} x {2} x {3} m, placing {4}, {5}", panel.PartNumber, panel.Width, panel.Height, panel.Depth, panel.PlacingType, panel.Material);
            foreach (var partNumber in saved.InputData.Equipments.PartNumber)
            {
                Console.WriteLine("PartNumber {0}: {1} W x {2} ({3})", partNumber.PartNumber, partNumber.PowerDissipation,
                    partNumber.Equipment.Count, string.Join(", ", partNumber.Equipment.Select(e => e.Tag)));
            }
            Console.WriteLine("ConcurrencyFactor {0} (source file: {1})", saved.InputData.Equipments.ConcurrencyFactor, project.InputData.Equipments.ConcurrencyFactor);
            Console.WriteLine("Saved {0}", args[1]);
            return 0;
        }

        /// <summary>
        /// common-convert &lt;length|mass|volume|area|temperature|section&gt; &lt;value&gt; &lt;from&gt; &lt;to&gt;
        /// </summary>
        public static int common_convert(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: common-convert <length|mass|volume|area|temperature|section> <value> <from> <to>");
                return 2;
            }
            if (args[0] == "section")
            {
                Console.WriteLine(ConvertDataHelper.ConvertValueToSectionUnit(args[1], args[2], args[3]));
                return 0;
            }
            object parsed;
            if (!ConvertDataHelper.TryParseStringToValue(typeof(double), args[1], out parsed))
            {
                Console.Error.WriteLine("not a number: " + args[1]);
                return 1;
            }
            double value = (double)parsed;
            double result;
            switch (args[0])
            {
                case "length": result = ConvertDataHelper.ConvertValueToLengthUnit(value, args[2], args[3]); break;
                case "mass": result = ConvertDataHelper.ConvertValueToMassUnit(value, args[2], args[3]); break;
                case "volume": result = ConvertDataHelper.ConvertValueToVolumeUnit(value, args[2], args[3]); break;
                case "area": result = ConvertDataHelper.ConvertValueToAreaUnit(value, args[2], args[3]); break;
                case "temperature": result = ConvertDataHelper.ConvertValueToTemperatureUnit(value, args[2], args[3]); break;
                default:
                    Console.Error.WriteLine("unknown kind: " + args[0]);
                    return 2;
            }
            Console.WriteLine(result.ToString(CultureInfo.InvariantCulture));
            return 0;
        }

        /// <summary>common-validate &lt;file.xml&gt; &lt;schema.xsd&gt;...: prints the errors with their lines.</summary>
        public static int common_validate(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: common-validate <file.xml> <schema.xsd>...");
                return 2;
            }
            string[] schemas = args.Skip(1).Select(File.ReadAllText).ToArray();
            bool valid = XmlValidator.ValidateXmlFileFromSchemeStringsArray(args[0], schemas);
            Console.WriteLine(valid ? "valid" : "invalid");
            foreach (var error in XmlValidator.LastValidationErrorsAndLine)
            {
                Console.WriteLine("line {0}: {1}", error.Item2, error.Item1);
            }
            return valid ? 0 : 1;
        }

        /// <summary>common-xslt &lt;file.xml&gt; &lt;transform.xslt&gt;: prints the transformed XML.</summary>
        public static int common_xslt(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: common-xslt <file.xml> <transform.xslt>");
                return 2;
            }
            XElement result = XslTransformationHelper.TransformXElementToMetaCommandsFile(XElement.Load(args[0]), args[1]);
            if (result == null)
            {
                Console.Error.WriteLine(XslTransformationHelper.LastError);
                return 1;
            }
            Console.WriteLine(result);
            return 0;
        }
    }
}
