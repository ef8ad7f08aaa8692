// Host verbs for [F]: the property card document (SeePropertyCard) and the definition validator
// (SeeFV_PropertyCardDefinition). The host loads a card definition and values, switches the
// document to run time and attaches it as the grid would; the grid itself is WPF and is not shown.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using SeePropertyCard.Api;

namespace HostStandIn
{
    public static partial class Verbs
    {
        /// <summary>
        /// property-card definition.xml [values.xml]: prints the card's tree with values and the
        /// result of accepting them, then the values XML.
        /// </summary>
        public static int property_card(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: property-card <definition.xml> [values.xml]");
                return 2;
            }
            WpfTypeShim.Install();
            return PropertyCardVerbs.Show(args);
        }

        /// <summary>
        /// property-card-set definition.xml id value: sets one value as an edit does (validation
        /// and action scripts run), printing the document's event trace, then prints the card.
        /// </summary>
        public static int property_card_set(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: property-card-set <definition.xml> <property id> <value>");
                return 2;
            }
            WpfTypeShim.Install();
            return PropertyCardVerbs.Set(args);
        }

        /// <summary>
        /// property-card-check definition.xml: validates a card definition against its XSD.
        /// </summary>
        public static int property_card_check(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: property-card-check <definition.xml>");
                return 2;
            }
            var validator = new SeeFV_PropertyCardDefinition.XmlValidator();
            string report;
            bool valid = validator.Validate(File.ReadAllText(args[0]), out report);
            Console.WriteLine("Valid: {0}", valid);
            Console.WriteLine(report);
            return valid ? 0 : 1;
        }
    }

    internal static class PropertyCardVerbs
    {
        private static ApiDocument Load(string definitionPath)
        {
            ApiDocument document = new ApiDocument();
            document.LoadDefinition(File.ReadAllText(definitionPath));
            document.EnterMode(DocumentMode.RunTime);
            document.OnDocumentAttached();
            document.PropertyScriptError += (s, e) => Console.WriteLine("Script error ({0}): {1}", e.Property.Id, e.Message);
            document.DocumentScriptError += (s, e) => Console.WriteLine("Document script error: {0}", e.Message);
            document.ValidationScriptError += (s, e) => Console.WriteLine("Validation script error ({0}): {1}", e.Property.Id, e.Error);
            return document;
        }

        internal static int Show(string[] args)
        {
            ApiDocument document = Load(args[0]);
            if (args.Length > 1)
                document.LoadValues(File.ReadAllText(args[1]));
            return Print(document);
        }

        internal static int Set(string[] args)
        {
            ApiDocument document = Load(args[0]);
            Property property = document.SelectSingle<Property>(By<Property>.Id(args[1]));
            if (property == null)
            {
                Console.Error.WriteLine("No property with Id '{0}'", args[1]);
                return 1;
            }
            // The edit is traced (value change, scripts, validation) as the host's log would show it.
            document.EventTrace = new SeePropertyCard.Api.Tracing.TextEventTrace(Console.Out);
            property.SetStringValue(args[2]);
            document.EventTrace = null;
            return Print(document);
        }

        private static int Print(ApiDocument document)
        {
            Console.WriteLine("{0} ({1})", document.Name, document.Description);
            foreach (PropertyBase item in document.Items)
                PrintItem(item, 1);

            EAcceptModificationStatus status = document.AcceptModifications(false);
            Console.WriteLine("Accept: {0}", status);
            foreach (Property property in document.SelectAllProperties().Where(p => p.ValidationStatus != EValidationStatus.eSucceeded))
            {
                string message = property.ValidationStatus == EValidationStatus.eError_MandatoryField
                    ? property.MandatoryMessages.LocalizedValue
                    : property.ValidationStatus == EValidationStatus.eError_ValidationScript ? property.ValidationScript.Messages.LocalizedValue : string.Empty;
                Console.WriteLine("  {0}: {1} {2}", property.DisplayName, property.ValidationStatus, message);
            }
            Console.WriteLine(document.ValuesXml);
            return status == EAcceptModificationStatus.eSucceeded ? 0 : 1;
        }

        private static void PrintItem(PropertyBase item, int depth)
        {
            string indent = new string(' ', depth * 2);
            Category category = item as Category;
            if (category != null)
            {
                Console.WriteLine("{0}[{1}] {2}", indent, category.Id, category.DisplayName);
                foreach (PropertyBase child in category.Items)
                    PrintItem(child, depth + 1);
                return;
            }
            Property property = item as Property;
            if (property != null)
                Console.WriteLine("{0}{1} {2} = {3}{4}", indent, property.Id, property.DisplayName, property.ValueAsString, property.IsMandatory ? " (mandatory)" : string.Empty);
        }
    }
}
