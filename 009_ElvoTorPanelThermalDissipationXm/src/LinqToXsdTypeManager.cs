/*
 * Maps the model's global element name and its schema complex type names to the generated typed
 * classes. The maps are filled once by the static constructor. They are then handed out through
 * one shared instance via the ILinqToXsdTypeManager interface.
 */
namespace ElvoTor.PanelThermalDissipation.XmlModel
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Xml.Schema.Linq;


    /// <summary>
    /// Type manager shared by the typed classes of this model: maps the global element and the
    /// schema type names to their typed classes.
    /// </summary>
    public class LinqToXsdTypeManager : ILinqToXsdTypeManager
    {

        /// <summary>
        /// Keys are complex type names in the empty namespace; values are their typed classes.
        /// </summary>
        private static Dictionary<XName, Type> typeDictionary = new Dictionary<XName, Type>();

        private static Dictionary<XName, Type> elementDictionary = new Dictionary<XName, Type>();

        /// <summary>
        /// The field initializers run before the static constructor body, so both dictionaries
        /// exist by the time they are filled.
        /// </summary>
        private static LinqToXsdTypeManager typeManagerSingleton = new LinqToXsdTypeManager();

        /// <summary>
        /// This runs once per application domain. If it throws, every later use of the class fails
        /// with a TypeInitializationException.
        /// </summary>
        static LinqToXsdTypeManager()
        {
            BuildTypeDictionary();
            BuildElementDictionary();
        }

        private LinqToXsdTypeManager()
        {
        }

        /// <summary>
        /// This is an explicit interface implementation, so it is reached only through an
        /// ILinqToXsdTypeManager reference, such as Instance cast to the interface.
        /// </summary>
        Dictionary<XName, Type> ILinqToXsdTypeManager.GlobalTypeDictionary
        {
            get
            {
                return typeDictionary;
            }
        }

        Dictionary<XName, Type> ILinqToXsdTypeManager.GlobalElementDictionary
        {
            get
            {
                return elementDictionary;
            }
        }

        public static LinqToXsdTypeManager Instance
        {
            get
            {
                return typeManagerSingleton;
            }
        }

        private static void BuildTypeDictionary()
        {
            // Dictionary.Add throws on a repeated key, so each type name must appear only once, or
            // the static constructor fails.
            typeDictionary.Add(XName.Get("ctInputData", ""), typeof(ctInputData));
            typeDictionary.Add(XName.Get("ctOutputData", ""), typeof(ctOutputData));
            typeDictionary.Add(XName.Get("ctPanel", ""), typeof(ctPanel));
            typeDictionary.Add(XName.Get("ctTemperature", ""), typeof(ctTemperature));
            typeDictionary.Add(XName.Get("ctBusbar", ""), typeof(ctBusbar));
            typeDictionary.Add(XName.Get("ctEquipments", ""), typeof(ctEquipments));
            typeDictionary.Add(XName.Get("ctPartNumber", ""), typeof(ctPartNumber));
            typeDictionary.Add(XName.Get("ctEquipment", ""), typeof(ctEquipment));
            typeDictionary.Add(XName.Get("ctUserAttribute", ""), typeof(ctUserAttribute));
        }

        private static void BuildElementDictionary()
        {
            // The only global element is the document root, which maps to its typed class.
            elementDictionary.Add(XName.Get("ELVOTOR_PANEL_THERMAL_DISSIPATION", ""), typeof(ELVOTOR_PANEL_THERMAL_DISSIPATION));
        }
    }
}
