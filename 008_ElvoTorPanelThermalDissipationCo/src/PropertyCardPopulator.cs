/*
 * Moves thermal-dissipation input data between the XML model and property-card documents in both
 * directions. Each Create method loads a tab layout from an XML file in the given directory, fills
 * its properties from the model, and calls AcceptChanges. Each matching Save method later reads
 * the edited properties back into the model by the same ids, and does nothing when given a null
 * document. Equipment rows are keyed by part number, stored as both property Id and UserData so
 * the save step can find the model entry again. Project attributes are synchronized against the
 * shared PropertyID.ProjectAttributes name list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;

using ElvoTor.PanelThermalDissipation.XmlModel;
using SeePropertyCard.Api;
using SeePropertyCard.Api.Units;
using ElvoTor.PanelThermalDissipation.Controls.Properties;

namespace ElvoTor.PanelThermalDissipation.Controls
{
    internal static class PropertyCardPopulator
    {
        /// <summary>
        /// Writes edited power values back per part number. Every property in the document is
        /// treated as an equipment row. Its UserData supplies the id used both to look the property
        /// up and to find the model entry, so this relies on CreateEquipmentsDefinition setting Id
        /// and UserData to the same part number.
        /// </summary>
        public static void SaveEquipmentsValues(ELVOTOR_PANEL_THERMAL_DISSIPATION data, ApiDocument equipmentDocument)
        {
            if (equipmentDocument != null)
            {
                foreach (Property prop in equipmentDocument.SelectAllProperties())
                {
                    string pnName = prop.UserData;
                    DoubleProperty eqProp = equipmentDocument.GetPropertyById<DoubleProperty>(pnName);

                    // First throws if no model entry has this part number, so the document must
                    // have been built from this same equipment list.
                    ctPartNumber equipmentPartNumber = data.InputData.Equipments.PartNumber.First(p => p.PartNumber == pnName);
                    equipmentPartNumber.PowerDissipation = (double)eqProp.Value.Value;
                }
            }
        }

        public static void SaveBusbarValue(ELVOTOR_PANEL_THERMAL_DISSIPATION data, ApiDocument busbarDocument)
        {
            if (busbarDocument != null)
            {
                data.InputData.Busbar.PowerDissipation = (double)busbarDocument.GetPropertyById<DoubleProperty>("Busbar").Value.Value;
            }
        }

        public static void SaveConcurrencyFactorValue(ELVOTOR_PANEL_THERMAL_DISSIPATION data, ApiDocument concurrencyFactorDocument)
        {
            if (concurrencyFactorDocument != null)
            {
                data.InputData.Equipments.ConcurrencyFactor = (double)concurrencyFactorDocument.GetPropertyById<DoubleProperty>("ConcurrencyFactor").Value.Value;
            }
        }

        public static void SaveTemperaturesValues(ELVOTOR_PANEL_THERMAL_DISSIPATION data, ApiDocument temperaturesDocument)
        {
            if (temperaturesDocument != null)
            {
                // Casting truncates toward zero, so an entered 35.7 is stored as 35 and -4.5 as
                // -4.
                data.InputData.Temperature.MaxInside = (int)temperaturesDocument.GetPropertyById<DoubleProperty>("MaxInside").Value.Value;
                data.InputData.Temperature.MinInside = (int)temperaturesDocument.GetPropertyById<DoubleProperty>("MinInside").Value.Value;
                data.InputData.Temperature.MaxOutside = (int)temperaturesDocument.GetPropertyById<DoubleProperty>("MaxOutside").Value.Value;
                data.InputData.Temperature.MinOutside = (int)temperaturesDocument.GetPropertyById<DoubleProperty>("MinOutside").Value.Value;
            }
        }

        public static void SavePanelValues(ELVOTOR_PANEL_THERMAL_DISSIPATION data, ApiDocument panelDocument)
        {
            if (panelDocument != null)
            {
                // Reads the panel fields back under the same ids that CreatePanelSurfaceDefinition
                // filled. Material is taken from the selected ValueID, not from Value as set on
                // creation.
                data.InputData.Panel.PartNumber = panelDocument.GetPropertyById<StringWithButtonsProperty>
                    ("PartNumber").Value;
                data.InputData.Panel.Width = (double)panelDocument.GetPropertyById<DoubleProperty>
                    ("Width").Value.Value;
                data.InputData.Panel.Height = (double)panelDocument.GetPropertyById<DoubleProperty>
                    ("Height").Value.Value;
                data.InputData.Panel.Depth = (double)panelDocument.GetPropertyById<DoubleProperty>
                    ("Depth").Value.Value;
                data.InputData.Panel.Material = panelDocument.GetPropertyById<StringProperty>
                    ("MaterialProperty").ValueID;
                data.InputData.Panel.PlacingType = panelDocument.GetPropertyById<StringWithButtonsProperty>
                    ("PlacingTypе").Value;
            }
        }

        /// <summary>
        /// Builds the equipment tab with one power property per part number, sorted so the highest
        /// dissipation is listed first. Captions follow "{part number} ({Qty resource} {count})",
        /// so a part with 3 equipments ends its caption with 3.
        /// </summary>
        internal static ApiDocument CreateEquipmentsDefinition(ctEquipments equipments, string envDirectory)
        {
            ApiDocument equipmentDocument = new ApiDocument();
            equipmentDocument.LoadDefinition(GetDefinitionXmlString(envDirectory, "EquipmentsTabDefinition.xml"));

            Category equipmentsCategory = equipmentDocument.GetCategoryById("Equipments");
            foreach (ctPartNumber pn in equipments.PartNumber.OrderByDescending(pn => pn.PowerDissipation))
            {
                string propertyCaption = string.Format("{0} ({1} {2})", pn.PartNumber, Resources.Qty, pn.Equipment.Count);
                DoubleProperty existPartProp = equipmentsCategory.Items.AddProperty<DoubleProperty>(propertyCaption);
                // Id and UserData both hold the part number. SaveEquipmentsValues reads UserData
                // and then looks the property up by it, so changing either one breaks the round
                // trip.
                existPartProp.Id = pn.PartNumber;
                existPartProp.Value = (decimal)pn.PowerDissipation;
                existPartProp.Unit.UnitType = EUnitType.ePower;
                existPartProp.Unit.IsEnabled = true;
                existPartProp.DisplayUnitAsString = "W";
                // MinValue 0 keeps entered dissipation non-negative; the unit is fixed to power
                // and shown as "W".
                existPartProp.MinValue = 0;
                existPartProp.UserData = pn.PartNumber;
                existPartProp.Description = ResourcesXml.PartNumberPropertyName
                    + ": " + pn.PartNumber + Environment.NewLine +
                    ResourcesXml.Quantity + ": " + pn.Equipment.Count;
            }
            equipmentDocument.AcceptChanges();

            return equipmentDocument;
        }

        /// <summary>
        /// Seeds only the ConcurrencyFactor field of the general equipment tab;
        /// SaveConcurrencyFactorValue reads the same id back.
        /// </summary>
        internal static ApiDocument CreateConcurrencyFactorDefinition(double concurrencyFactor, string envDirectory)
        {
            ApiDocument concurrencyFactorDocument = new ApiDocument();
            concurrencyFactorDocument.LoadDefinition(GetDefinitionXmlString(envDirectory, "EquipmentGeneralTabDefinition.xml"));

            concurrencyFactorDocument.GetPropertyById<DoubleProperty>("ConcurrencyFactor").Value = (decimal)concurrencyFactor;
            concurrencyFactorDocument.AcceptChanges();

            return concurrencyFactorDocument;
        }

        /// <summary>
        /// Seeds the single Busbar power field, which SaveBusbarValue reads back under the same id.
        /// </summary>
        internal static ApiDocument CreateBusbarDefinition(ctBusbar busbar, string envDirectory)
        {
            ApiDocument busbarDocument = new ApiDocument();
            busbarDocument.LoadDefinition(GetDefinitionXmlString(envDirectory, "BusbarTabDefinition.xml"));

            busbarDocument.GetPropertyById<DoubleProperty>("Busbar").Value = (decimal)busbar.PowerDissipation;
            busbarDocument.AcceptChanges();

            return busbarDocument;
        }

        /// <summary>
        /// Locks or unlocks the four physical panel fields together. PartNumber and PlacingType
        /// stay editable in either case.
        /// </summary>
        internal static void SetPanelDataReadOnly(ApiDocument document, bool isReadOnly)
        {
            document.GetPropertyById<DoubleProperty>("Width").ReadOnly = isReadOnly;
            document.GetPropertyById<DoubleProperty>("Height").ReadOnly = isReadOnly;
            document.GetPropertyById<DoubleProperty>("Depth").ReadOnly = isReadOnly;
            document.GetPropertyById<StringProperty>("MaterialProperty").ReadOnly = isReadOnly;
        }

        internal static ApiDocument CreatePanelSurfaceDefinition(ctPanel panelSurface, string envDirectory)
        {
            ApiDocument panelSurfaceDocument = new ApiDocument();
            panelSurfaceDocument.LoadDefinition(GetDefinitionXmlString(envDirectory, "PanelTabDefinition.xml"));

            // With a null panel, the definition is returned with its file defaults and
            // AcceptChanges is not called.
            if (panelSurface != null)
            {
                // A non-empty part number makes the dimensions and material read-only; a null or
                // empty one leaves them editable.
                bool isPartNumberDefined = !String.IsNullOrEmpty(panelSurface.PartNumber);
                SetPanelDataReadOnly(panelSurfaceDocument, isPartNumberDefined);

                panelSurfaceDocument.GetPropertyById<DoubleProperty>("Depth").Value = (decimal)panelSurface.Depth;
                panelSurfaceDocument.GetPropertyById<DoubleProperty>("Height").Value = (decimal)panelSurface.Height;
                panelSurfaceDocument.GetPropertyById<DoubleProperty>("Width").Value = (decimal)panelSurface.Width;
                panelSurfaceDocument.GetPropertyById<StringProperty>("MaterialProperty").Value = panelSurface.Material;
                panelSurfaceDocument.GetPropertyById<StringWithButtonsProperty>("PartNumber").Value = panelSurface.PartNumber;
                panelSurfaceDocument.GetPropertyById<StringWithButtonsProperty>("PlacingTypе").Value = panelSurface.PlacingType;
                panelSurfaceDocument.AcceptChanges();
            }
            return panelSurfaceDocument;
        }

        /// <summary>
        /// Integer temperatures are widened to decimal for display; SaveTemperaturesValues
        /// truncates them back to int.
        /// </summary>
        internal static ApiDocument CreateTemperaturesDefinition(ctTemperature temperature, string envDirectory)
        {
            ApiDocument temperaturesDocument = new ApiDocument();
            temperaturesDocument.LoadDefinition(GetDefinitionXmlString(envDirectory, "TemperaturesTabDefinition.xml"));

            temperaturesDocument.GetPropertyById<DoubleProperty>("MaxInside").Value = (decimal)temperature.MaxInside;
            temperaturesDocument.GetPropertyById<DoubleProperty>("MinInside").Value = (decimal)temperature.MinInside;
            temperaturesDocument.GetPropertyById<DoubleProperty>("MaxOutside").Value = (decimal)temperature.MaxOutside;
            temperaturesDocument.GetPropertyById<DoubleProperty>("MinOutside").Value = (decimal)temperature.MinOutside;
            temperaturesDocument.AcceptChanges();

            return temperaturesDocument;
        }

        /// <summary>
        /// Fills one string property for each name in PropertyID.ProjectAttributes. Each such
        /// property must exist in the definition file under that name.
        /// </summary>
        internal static ApiDocument CreateProjectAttributesDefinition(IList<ctUserAttribute> userAttributes, string envDirectory)
        {
            ApiDocument projectAttributesDocument = new ApiDocument();
            projectAttributesDocument.LoadDefinition(GetDefinitionXmlString(envDirectory, "ProjectAttributesTabDefinition.xml"));

            foreach (string attrName in PropertyID.ProjectAttributes)
            {
                SetDocumentPropertyValue(attrName, userAttributes, projectAttributesDocument);
            }
            projectAttributesDocument.AcceptChanges();

            return projectAttributesDocument;
        }

        private static void SetDocumentPropertyValue(string attrName, IList<ctUserAttribute> userAttributes, ApiDocument document)
        {
            var stringProperty = document.GetPropertyById<StringProperty>(attrName);
            // Only the first attribute with a matching name is used, and a missing attribute
            // clears the field to null.
            var userAttr = userAttributes.FirstOrDefault(ua => ua.AttributeName == attrName);
            stringProperty.Value = userAttr != null ? userAttr.AttributeValue : null;
        }

        internal static void SaveProjectAttributeValues(IList<ctUserAttribute> userAttributes, ApiDocument document)
        {
            if (document != null)
            {
                foreach (string attrName in PropertyID.ProjectAttributes)
                {
                    SaveUserAttributeToModel(attrName, userAttributes, document);
                }
            }
        }

        /// <summary>
        /// Mirrors the card into the attribute list. A non-empty value updates the first entry with
        /// that name or appends a new one. An empty or null value removes that entry, so only
        /// filled fields persist. With duplicate names, only the first entry is touched.
        /// </summary>
        private static void SaveUserAttributeToModel(string attrName, IList<ctUserAttribute> userAttributes, ApiDocument document)
        {
            ctUserAttribute userAttr = userAttributes.FirstOrDefault(ua => ua.AttributeName == attrName);
            StringProperty newAttribute = document.GetPropertyById<StringProperty>(attrName);

            if (!string.IsNullOrEmpty(newAttribute.Value))
            {
                if (userAttr != null)
                {
                    userAttr.AttributeValue = newAttribute.Value;
                }
                else
                {
                    userAttributes.Add(new ctUserAttribute{AttributeName = attrName, AttributeValue = newAttribute.Value});
                }
            }
            else
            {
                if (userAttr != null)
                {
                    userAttributes.Remove(userAttr);
                }
            }
        }

        /// <summary>
        /// Reads the whole XML file and reserializes it as a string for LoadDefinition. A missing
        /// file or malformed XML raises from XElement.Load.
        /// </summary>
        private static string GetDefinitionXmlString(string envDirectory, string fileName)
        {
            return XElement.Load(Path.Combine(envDirectory, fileName)).ToString();
        }
    }
}
