/*
 * Reorders child elements of an XElement tree to follow the element order declared in XSD content
 * models. It does so only when schema validation of the tree fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using ElvoTor.CommonTools.Extensions;


namespace ElvoTor.CommonTools.Xml
{
    public static class XmlReorderer
    {
        /// <summary>
        /// Validation runs with schema info attached (the third argument), which ReorderNodes later
        /// reads through GetSchemaInfo. A single error of any kind sends the whole tree through
        /// reordering.
        /// </summary>
        public static void ReorderXElementNodesToXsd(this XElement xelem, XmlSchemaSet schemas)
        {
            var isValid = true;

            var doc = new XDocument(xelem);
            doc.Validate(schemas, (sender, e) => { isValid = false; }, true);

            if (!isValid)
            {
                ReorderNodesReccursive(xelem);
            }
        }

        /// <summary>
        /// Children are handled before their parent, so each level is sorted after everything below
        /// it.
        /// </summary>
        private static void ReorderNodesReccursive(this XElement xelem)
        {
            foreach (var element in xelem.Elements())
            {
                ReorderNodesReccursive(element);
            }

            ReorderNodes(xelem);
        }

        private static void ReorderNodes(this XElement xelem)
        {
            var info = xelem.GetSchemaInfo();

            if (info == null)
            {
                return;
            }

            var element = info.SchemaElement;

            if (element == null)
            {
                return;
            }

            var complexType = element.ElementSchemaType as XmlSchemaComplexType;

            if (complexType == null)
            {
                return;
            }

            var schemaObject = complexType.ContentTypeParticle;

            if (schemaObject == null)
            {
                return;
            }

            // For a sequence a, b, c with children c, x, a, the keys are c→2, x→-1 and a→0, so the
            // new order is x, a, c. Names not in the list move to the front, and OrderBy keeps
            // equal keys in their original order.
            var orderednodeNames = GetOrderedNodeNames(schemaObject).ToList();

            // ToList is needed because RemoveNodes below would otherwise empty Elements() before
            // the lazy ordering reads it.
            var orderedNodes = xelem.Elements().OrderBy(e => orderednodeNames.IndexOf(e.Name.LocalName)).ToList();

            // Clears every child node; only the collected elements are put back.
            xelem.RemoveNodes();

            foreach (var node in orderedNodes)
            {
                xelem.Add(node);
            }
        }

        /// <summary>
        /// Flattens nested sequences and choices in declaration order. A ref element contributes
        /// the referenced local name, and any other particle contributes nothing, so its children
        /// sort to the front.
        /// </summary>
        private static IEnumerable<string> GetOrderedNodeNames(XmlSchemaObject schemaObject)
        {
            if (schemaObject is XmlSchemaElement)
            {
                return (schemaObject as XmlSchemaElement).IfHasValue().Select(e => e.Name ?? e.RefName.Name);
            }

            XmlSchemaObjectCollection objectCollection = null;

            if (schemaObject is XmlSchemaSequence)
            {
                objectCollection = (schemaObject as XmlSchemaSequence).Items;
            }
            else if (schemaObject is XmlSchemaChoice)
            {
                objectCollection = (schemaObject as XmlSchemaChoice).Items;
            }
            else
            {

                return new List<string>();
            }

            return objectCollection.OfType<XmlSchemaObject>().SelectMany(obj => GetOrderedNodeNames(obj)).ToList();
        }
    }
}
