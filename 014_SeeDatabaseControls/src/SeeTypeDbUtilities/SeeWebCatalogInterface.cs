/*
 * Converts product catalogs between an in-memory set of SeeDbEquipment objects and spreadsheet
 * files in three output layouts. Import reads a BMECAT XML file, an XML spreadsheet, an Excel
 * workbook or a CSV file into mapOfSeeDbEquipments, keyed by part number. It can then run channel,
 * decimal-separator and missing-property conversions over that map. Export groups the equipments
 * into one table per mapped class and writes one file, or one file per table. The mapping loaders
 * (ImportEclassMappings, ImportHeaderMappings, ImportGoodsGroupMappings) only affect Import or
 * Export calls made after them. The equipment, unknown-class and unknown-property maps only grow,
 * so the Export*Mappings reports cover everything read so far.
 */
using DevExpress.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace SeeTypeDbUtilities
{
	/// <summary>
	/// One instance holds all state and no method resets the equipment map, so a fresh instance is
	/// needed to start from an empty catalog. Option properties are plain fields read at call time.
	/// OutputFormatId is read by GetClassMappingId, Export and ExportPictureMappings. The three
	/// Update flags are read by Import. The remaining flags are read by Export, and
	/// IncludeUnknownProperties also by ImportEclassFile.
	/// </summary>
	public class SeeWebCatalogInterface
	{
		#region eclass constants

		/// <summary>
		/// Element and attribute names matched by exact string against XmlReader.Name in
		/// ImportEclassFile. Because Name is the qualified name, a prefixed element such as a
		/// namespace-qualified PRODUCT would not match.
		/// </summary>
		private const string IDS_XML_NODE_ROOT = "BMECAT";
		private const string IDS_XML_NODE_PRODUCT = "PRODUCT";
		private const string IDS_XML_NODE_SUPPLIER_PID = "SUPPLIER_PID";
		private const string IDS_XML_NODE_EAN = "EAN";
		private const string IDS_XML_NODE_MANUFACTURER_NAME = "MANUFACTURER_NAME";
		private const string IDS_XML_NODE_DESCRIPTION_SHORT = "DESCRIPTION_SHORT";
		private const string IDS_XML_NODE_MANUFACTURER_TYPE_DESCR = "MANUFACTURER_TYPE_DESCR";
		private const string IDS_XML_ATT_LANG = "lang";
		private const string IDS_XML_NODE_FT_ID = "FT_ID";
		private const string IDS_XML_NODE_FNAME = "FNAME";
		private const string IDS_XML_NODE_FT_NAME = "FT_NAME";
		private const string IDS_XML_NODE_FVALUE = "FVALUE";
		private const string IDS_XML_NODE_VALUE_IDREF = "VALUE_IDREF";
		private const string IDS_XML_NODE_REFERENCE_FEATURE_GROUP_ID = "REFERENCE_FEATURE_GROUP_ID";
		private const string IDS_XML_NODE_MIME_SOURCE = "MIME_SOURCE";
		private const string IDS_XML_NODE_MIME_TYPE = "MIME_TYPE";
		/// <summary>
		/// IDS_XML_NODE_ROOT is compared by Import with the first element of a .xml file to decide
		/// whether ImportEclassFile or the spreadsheet reader handles it.
		/// </summary>
		private const string IDS_XML_NODE_CIRCUIT_SYMBOL = "CircuitSymbol";

		#endregion

		#region options properties

		/// <summary>
		/// Holds a SeeOutputFormatIds value cast to int. The default -1 matches none of them, so
		/// GetClassMappingId returns classes unchanged and Export writes a column for every
		/// DevicePropertyIds value, with no layout captions.
		/// </summary>
		public int OutputFormatId
		{
			get
			{
				return outputFormatId;
			}
			set
			{
				outputFormatId = value;
			}
		}

		/// <summary>
		/// When set, Export writes each class table to its own file in the target's folder instead
		/// of all tables into the given file.
		/// </summary>
		public bool MultibleOutputFiles
		{
			get
			{
				return multibleOutputFiles;
			}
			set
			{
				multibleOutputFiles = value;
			}
		}

		/// <summary>
		/// On by default; Export then drops every column that has no non-empty value in that table.
		/// </summary>
		public bool DeleteEmptyColumns
		{
			get
			{
				return deleteEmptyColumns;
			}
			set
			{
				deleteEmptyColumns = value;
			}
		}

		/// <summary>
		/// ImportEclassFile stores unmapped features on the equipment under their raw feature id
		/// only when this is set, and Export then adds one column per recorded unknown id to every
		/// table.
		/// </summary>
		public bool IncludeUnknownProperties
		{
			get
			{
				return includeUnknownProperties;
			}
			set
			{
				includeUnknownProperties = value;
			}
		}

		/// <summary>
		/// Makes Export insert a first row of column names. For SeeElectrical, Export turns it on
		/// regardless of this value.
		/// </summary>
		public bool IncludeDescriptionHeader
		{
			get
			{
				return includeDescriptionHeader;
			}
			set
			{
				includeDescriptionHeader = value;
			}
		}

		/// <summary>
		/// Runs ConvertChannelProperties at the end of each Import, over every equipment in the
		/// map, including ones read by earlier Import calls.
		/// </summary>
		public bool UpdateChannelProperties
		{
			get
			{
				return updateChannelProperties;
			}
			set
			{
				updateChannelProperties = value;
			}
		}

		/// <summary>
		/// Runs ConvertFloatingProperties at the end of each Import, after the channel conversion
		/// when both are on.
		/// </summary>
		public bool UpdateFloatingProperties
		{
			get
			{
				return updateFloatingProperties;
			}
			set
			{
				updateFloatingProperties = value;
			}
		}

		/// <summary>
		/// Runs ConvertMissingProperties last in each Import, so it sees values already rewritten
		/// by the other two conversions.
		/// </summary>
		public bool UpdateMissingProperties
		{
			get
			{
				return updateMissingProperties;
			}
			set
			{
				updateMissingProperties = value;
			}
		}

		#endregion

		/// <summary>
		/// Backing fields for the option properties; the methods read these fields directly rather
		/// than through the properties.
		/// </summary>
		private int outputFormatId = -1;
		private bool multibleOutputFiles = false;
		private bool deleteEmptyColumns = true;
		private bool includeUnknownProperties = false;
		private bool includeDescriptionHeader = false;
		private bool updateChannelProperties = false;
		private bool updateFloatingProperties = false;
		private bool updateMissingProperties = false;

		/// <summary>
		/// Part number to equipment. The key is the first SUPPLIER_PID of a BMECAT product or the
		/// first column of a spreadsheet row. Property keys are DevicePropertyIds names or raw
		/// column and feature ids.
		/// </summary>
		private Dictionary<string, SeeDbEquipment> mapOfSeeDbEquipments = new Dictionary<string, SeeDbEquipment>();
		/// <summary>
		/// These three maps go from a layout's column header to a DevicePropertyIds name. Import
		/// reads them key to value; Export and ExportCrossTableMappings search them value to key to
		/// find captions.
		/// </summary>
		private Dictionary<string, string> mapOfSeeWebCatalogPropertyMappings = new Dictionary<string, string>();
		private Dictionary<string, string> mapOfSeeElectricalPropertyMappings = new Dictionary<string, string>();
		private Dictionary<string, string> mapOfSeeElectricalBuildingPropertyMappings = new Dictionary<string, string>();

		/// <summary>
		/// Class name to one sample part number; filled only by Export, for tables whose class had
		/// no mapping.
		/// </summary>
		private Dictionary<string, string> mapOfUnknownClasses = new Dictionary<string, string>();
		/// <summary>
		/// Raw property id to the first value seen for it, from unmapped BMECAT features and
		/// unmapped spreadsheet headers.
		/// </summary>
		private Dictionary<string, string> mapOfUnknownProperties = new Dictionary<string, string>();
		/// <summary>
		/// Feature id to the first FT_NAME or FNAME text read for it. Used for description headers
		/// and the unknown-property report.
		/// </summary>
		private Dictionary<string, string> mapOfUnknownPropertiesNames = new Dictionary<string, string>();
		/// <summary>
		/// Table name to the ordered header fields loaded by ImportHeaderMappings.
		/// </summary>
		private Dictionary<string, List<string>> mapOfHeaderProperties = new Dictionary<string, List<string>>();

		/// <summary>
		/// Class to table name from the Class elements of ImportEclassMappings; consulted only for
		/// the SeeWebCatalog format.
		/// </summary>
		private Dictionary<string, string> mapOfSeeWebCatalogClassMappings = new Dictionary<string, string>();
		/// <summary>
		/// Built in by the constructor and consulted only for SeeElectricalBuilding.
		/// </summary>
		private Dictionary<string, string> mapOfSeeElectricalBuildingClassMappings = new Dictionary<string, string>();
		/// <summary>
		/// Only the keys matter. Ids listed here are neither mapped nor reported as unknown by
		/// either import path.
		/// </summary>
		private Dictionary<string, string> mapOfEclassReferenceMappings = new Dictionary<string, string>();
		/// <summary>
		/// Feature id, without its '#' suffix, to the DevicePropertyIds name it fills.
		/// </summary>
		private Dictionary<string, string> mapOfEclassPropertyMappings = new Dictionary<string, string>();
		/// <summary>
		/// VALUE_IDREF text to the value stored instead.
		/// </summary>
		private Dictionary<string, string> mapOfEclassPropertyValueListMappings = new Dictionary<string, string>();
		/// <summary>
		/// FVALUE text to the value stored instead.
		/// </summary>
		private Dictionary<string, string> mapOfEclassPropertyValueMappings = new Dictionary<string, string>();
		/// <summary>
		/// Target property name to the separator used when several FVALUE texts are collected into
		/// that property.
		/// </summary>
		private Dictionary<string, string> mapatedPropertyMappings = new Dictionary<string, string>();
		/// <summary>
		/// Used as a set of property names; the values are never read.
		/// </summary>
		private Dictionary<string, string> mapOfFloatProperties = new Dictionary<string, string>();
		/// <summary>
		/// Goods group value to class name, loaded by ImportGoodsGroupMappings.
		/// </summary>
		private Dictionary<string, string> mapOfSWeCGoodsGroupMappings = new Dictionary<string, string>();

		/// <summary>
		/// Values 0, 1 and 2 are compared with outputFormatId after an int cast.
		/// ExportCrossTableMappings also uses their names as column headers, which must equal the
		/// literal column names it fills.
		/// </summary>
		public enum SeeOutputFormatIds
		{
			SeeWebCatalog,
			SeeElectrical,
			SeeElectricalBuilding
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public SeeWebCatalogInterface()
		{
			// SeeWebCatalog properties
			mapOfSeeWebCatalogPropertyMappings.Add("CODE", SeeDbEquipment.DevicePropertyIds.Partnumber.ToString());
			// Keys are the column headers of the web catalog layout, and several can share one
			// target. IN and COURANT both give RatedCurrent, and UE, TENSION and UEC give
			// RatedVoltage. Import accepts any of them, but Export and ExportCrossTableMappings
			// show only the one key FirstOrDefault finds. Dictionary.Add throws on a repeated key,
			// so each header may appear only once.
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE", SeeDbEquipment.DevicePropertyIds.Description.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_EN", SeeDbEquipment.DevicePropertyIds.DescriptionEN.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_FR", SeeDbEquipment.DevicePropertyIds.DescriptionFR.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_GE", SeeDbEquipment.DevicePropertyIds.DescriptionDE.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_SP", SeeDbEquipment.DevicePropertyIds.DescriptionES.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_IT", SeeDbEquipment.DevicePropertyIds.DescriptionIT.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_PL", SeeDbEquipment.DevicePropertyIds.DescriptionPL.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_ZH", SeeDbEquipment.DevicePropertyIds.DescriptionCN.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_NL", SeeDbEquipment.DevicePropertyIds.DescriptionNL.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_DA", SeeDbEquipment.DevicePropertyIds.DescriptionDK.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("LIBELLE_TR", SeeDbEquipment.DevicePropertyIds.DescriptionTR.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("FABRICANT", SeeDbEquipment.DevicePropertyIds.Manufacturer.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("SERIE", SeeDbEquipment.DevicePropertyIds.Series.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("PRODUIT", SeeDbEquipment.DevicePropertyIds.Family.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("IN", SeeDbEquipment.DevicePropertyIds.RatedCurrent.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("COURANT", SeeDbEquipment.DevicePropertyIds.RatedCurrent.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("UE", SeeDbEquipment.DevicePropertyIds.RatedVoltage.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("TENSION", SeeDbEquipment.DevicePropertyIds.RatedVoltage.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("UEC", SeeDbEquipment.DevicePropertyIds.RatedVoltage.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("PUIE", SeeDbEquipment.DevicePropertyIds.RatedPower.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("WN", SeeDbEquipment.DevicePropertyIds.RatedPower.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NBPOLE", SeeDbEquipment.DevicePropertyIds.Poles.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NBPOLEDEC", SeeDbEquipment.DevicePropertyIds.NumberOfPoles.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("COURBE", SeeDbEquipment.DevicePropertyIds.TimeCurrentTripping.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("IDNDDR", SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionSensitivity.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("TDDR", SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionTimeLag.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("DX", SeeDbEquipment.DevicePropertyIds.Width.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("DY", SeeDbEquipment.DevicePropertyIds.Height.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("DZ", SeeDbEquipment.DevicePropertyIds.Depth.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("POIDS", SeeDbEquipment.DevicePropertyIds.Weight.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("CODE_EAN", SeeDbEquipment.DevicePropertyIds.EANnumber.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("PRIXHT", SeeDbEquipment.DevicePropertyIds.Price.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("UNITFACT", SeeDbEquipment.DevicePropertyIds.UnitPrice.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("COLISAGE", SeeDbEquipment.DevicePropertyIds.NumberPerPackage.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("CLASS", SeeDbEquipment.DevicePropertyIds.Class.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("ACCESSOIR", SeeDbEquipment.DevicePropertyIds.Accessory.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("OBSOLETE", SeeDbEquipment.DevicePropertyIds.Obsolete.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("WEB", SeeDbEquipment.DevicePropertyIds.Hyperlink.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("POWER_DISSIPATION", SeeDbEquipment.DevicePropertyIds.PowerDissipation.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("DATE", SeeDbEquipment.DevicePropertyIds.Date.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("CODE_INT", SeeDbEquipment.DevicePropertyIds.StockNumber.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("CODE_EXT", SeeDbEquipment.DevicePropertyIds.OrderNumber.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("INTERNAL_LENGTH", SeeDbEquipment.DevicePropertyIds.Length.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("COULEUR", SeeDbEquipment.DevicePropertyIds.Colour.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NBPROT", SeeDbEquipment.DevicePropertyIds.NumberOfProtectedPoles.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("MATERIAL", SeeDbEquipment.DevicePropertyIds.Material.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("CATEGORIE", SeeDbEquipment.DevicePropertyIds.Category.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("SEE_EL_PIN_LIST", SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("SEE_EL_ID", SeeDbEquipment.DevicePropertyIds.SymbolId.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("SEE_EL_SYMBOL", SeeDbEquipment.DevicePropertyIds.Symbol.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("HZC", SeeDbEquipment.DevicePropertyIds.Frequency.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NB_CONDUC", SeeDbEquipment.DevicePropertyIds.NumberOfCableCores.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("TYPE_CABLE", SeeDbEquipment.DevicePropertyIds.CableType.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NOTATION", SeeDbEquipment.DevicePropertyIds.CableCoresColors.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("SECTION", SeeDbEquipment.DevicePropertyIds.CableCoresCrossSections.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("BEND_RAD", SeeDbEquipment.DevicePropertyIds.BendRadius.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("OUTER_DIA", SeeDbEquipment.DevicePropertyIds.OuterDiameter.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("INNER_DIA", SeeDbEquipment.DevicePropertyIds.InnerDiameter.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("TERRE", SeeDbEquipment.DevicePropertyIds.EarthingConductorIdentification.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NB_BLIND", SeeDbEquipment.DevicePropertyIds.NumberOfShieldings.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NOT_TERRE", SeeDbEquipment.DevicePropertyIds.EarthNotation.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("TECHNO", SeeDbEquipment.DevicePropertyIds.PLCType.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NBRE_E", SeeDbEquipment.DevicePropertyIds.NumberOfPLCInputs.ToString());
			mapOfSeeWebCatalogPropertyMappings.Add("NBRE_S", SeeDbEquipment.DevicePropertyIds.NumberOfPLCOutputs.ToString());

			// SeeElectrical 16 properties
			mapOfSeeElectricalPropertyMappings.Add("160040", SeeDbEquipment.DevicePropertyIds.Partnumber.ToString());
			// Keys are the numeric column ids of the SeeElectrical layout. Import checks this map
			// only when the web catalog map has no match. Export uses these keys as captions for
			// SeeElectrical. Import also looks for the Partnumber key 160040 to spot a header row.
			mapOfSeeElectricalPropertyMappings.Add("12000200", SeeDbEquipment.DevicePropertyIds.EANnumber.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000005", SeeDbEquipment.DevicePropertyIds.Description.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200010", SeeDbEquipment.DevicePropertyIds.DescriptionEN.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200020", SeeDbEquipment.DevicePropertyIds.DescriptionFR.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200030", SeeDbEquipment.DevicePropertyIds.DescriptionDE.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200040", SeeDbEquipment.DevicePropertyIds.DescriptionIT.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200050", SeeDbEquipment.DevicePropertyIds.DescriptionPL.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200060", SeeDbEquipment.DevicePropertyIds.DescriptionNL.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200070", SeeDbEquipment.DevicePropertyIds.DescriptionES.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200080", SeeDbEquipment.DevicePropertyIds.DescriptionDK.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200090", SeeDbEquipment.DevicePropertyIds.DescriptionCN.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12200100", SeeDbEquipment.DevicePropertyIds.DescriptionTR.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000007", SeeDbEquipment.DevicePropertyIds.Manufacturer.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001021", SeeDbEquipment.DevicePropertyIds.Series.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001016", SeeDbEquipment.DevicePropertyIds.Family.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000006", SeeDbEquipment.DevicePropertyIds.Class.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001076", SeeDbEquipment.DevicePropertyIds.Accessory.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001026", SeeDbEquipment.DevicePropertyIds.Date.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000011", SeeDbEquipment.DevicePropertyIds.CreatedDate.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000012", SeeDbEquipment.DevicePropertyIds.ModifiedDate.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000150", SeeDbEquipment.DevicePropertyIds.Price.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001006", SeeDbEquipment.DevicePropertyIds.UnitPrice.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001011", SeeDbEquipment.DevicePropertyIds.NumberPerPackage.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000015", SeeDbEquipment.DevicePropertyIds.Hyperlink.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001196", SeeDbEquipment.DevicePropertyIds.Poles.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001201", SeeDbEquipment.DevicePropertyIds.NumberOfPoles.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000090", SeeDbEquipment.DevicePropertyIds.RatedCurrent.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000080", SeeDbEquipment.DevicePropertyIds.RatedVoltage.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000100", SeeDbEquipment.DevicePropertyIds.RatedPower.ToString());
			mapOfSeeElectricalPropertyMappings.Add("13011700", SeeDbEquipment.DevicePropertyIds.PowerDissipation.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001066", SeeDbEquipment.DevicePropertyIds.TimeCurrentTripping.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001111", SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionSensitivity.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001281", SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionTimeLag.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000040", SeeDbEquipment.DevicePropertyIds.Width.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000050", SeeDbEquipment.DevicePropertyIds.Height.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000055", SeeDbEquipment.DevicePropertyIds.Depth.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000070", SeeDbEquipment.DevicePropertyIds.Weight.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000160", SeeDbEquipment.DevicePropertyIds.StockNumber.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000162", SeeDbEquipment.DevicePropertyIds.OrderNumber.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000030", SeeDbEquipment.DevicePropertyIds.Length.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000060", SeeDbEquipment.DevicePropertyIds.Colour.ToString());
			mapOfSeeElectricalPropertyMappings.Add("13011706", SeeDbEquipment.DevicePropertyIds.Material.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001051", SeeDbEquipment.DevicePropertyIds.Category.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001206", SeeDbEquipment.DevicePropertyIds.NumberOfProtectedPoles.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000110", SeeDbEquipment.DevicePropertyIds.Frequency.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12499999", SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000210", SeeDbEquipment.DevicePropertyIds.NumberOfCableCores.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001296", SeeDbEquipment.DevicePropertyIds.CableType.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000211", SeeDbEquipment.DevicePropertyIds.CableCores.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000212", SeeDbEquipment.DevicePropertyIds.CableCoresColors.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12000213", SeeDbEquipment.DevicePropertyIds.CableCoresCrossSections.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001036", SeeDbEquipment.DevicePropertyIds.BendRadius.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001246", SeeDbEquipment.DevicePropertyIds.OuterDiameter.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001116", SeeDbEquipment.DevicePropertyIds.InnerDiameter.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001291", SeeDbEquipment.DevicePropertyIds.EarthingConductorIdentification.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001176", SeeDbEquipment.DevicePropertyIds.NumberOfShieldings.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001241", SeeDbEquipment.DevicePropertyIds.EarthNotation.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001286", SeeDbEquipment.DevicePropertyIds.PLCType.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001211", SeeDbEquipment.DevicePropertyIds.NumberOfPLCInputs.ToString());
			mapOfSeeElectricalPropertyMappings.Add("12001226", SeeDbEquipment.DevicePropertyIds.NumberOfPLCOutputs.ToString());

			// SeeElectricalBuilding properties
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Partnumber.ToString(), SeeDbEquipment.DevicePropertyIds.Partnumber.ToString());
			// Mostly identity entries, so Import keeps such columns under their own name. The
			// renamed keys, such as DeviceType for Class and UnitPerPack for NumberPerPackage,
			// become the captions Export writes for SeeElectricalBuilding.
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.EANnumber.ToString(), SeeDbEquipment.DevicePropertyIds.EANnumber.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Description.ToString(), SeeDbEquipment.DevicePropertyIds.Description.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Manufacturer.ToString(), SeeDbEquipment.DevicePropertyIds.Manufacturer.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Family.ToString(), SeeDbEquipment.DevicePropertyIds.Family.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add("DeviceType", SeeDbEquipment.DevicePropertyIds.Class.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Obsolete.ToString(), SeeDbEquipment.DevicePropertyIds.Obsolete.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Price.ToString(), SeeDbEquipment.DevicePropertyIds.Price.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add("UnitPerPack", SeeDbEquipment.DevicePropertyIds.NumberPerPackage.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Hyperlink.ToString(), SeeDbEquipment.DevicePropertyIds.Hyperlink.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.NumberOfPoles.ToString(), SeeDbEquipment.DevicePropertyIds.NumberOfPoles.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.RatedCurrent.ToString(), SeeDbEquipment.DevicePropertyIds.RatedCurrent.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.RatedVoltage.ToString(), SeeDbEquipment.DevicePropertyIds.RatedVoltage.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.TimeCurrentTripping.ToString(), SeeDbEquipment.DevicePropertyIds.TimeCurrentTripping.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Actuator.ToString(), SeeDbEquipment.DevicePropertyIds.Actuator.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtection.ToString(), SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtection.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionClass.ToString(), SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionClass.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionSensitivity.ToString(), SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionSensitivity.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Width.ToString(), SeeDbEquipment.DevicePropertyIds.Width.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Height.ToString(), SeeDbEquipment.DevicePropertyIds.Height.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Depth.ToString(), SeeDbEquipment.DevicePropertyIds.Depth.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Length.ToString(), SeeDbEquipment.DevicePropertyIds.Length.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Weight.ToString(), SeeDbEquipment.DevicePropertyIds.Weight.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.Prefix.ToString(), SeeDbEquipment.DevicePropertyIds.Prefix.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add("PolePowerLoss", SeeDbEquipment.DevicePropertyIds.PowerLossPerPole.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add(SeeDbEquipment.DevicePropertyIds.BreakingCapacity.ToString(), SeeDbEquipment.DevicePropertyIds.BreakingCapacity.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add("FrontPlateType", SeeDbEquipment.DevicePropertyIds.MountingMethod.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add("NumberOfContactsNO", SeeDbEquipment.DevicePropertyIds.NumberOfAuxiliaryContactsNO.ToString());
			mapOfSeeElectricalBuildingPropertyMappings.Add("NumberOfContactsNC", SeeDbEquipment.DevicePropertyIds.NumberOfAuxiliaryContactsNC.ToString());

			// SeeElectricalBuilding classes
			mapOfSeeElectricalBuildingClassMappings.Add("27141901", "CircuitBreaker");
			// Several keys share a table name, so Export merges their equipments. For example,
			// 27141901, 27370409, 27370401 and Circuit Breakers all land in the CircuitBreaker
			// table.
			mapOfSeeElectricalBuildingClassMappings.Add("27370409", "CircuitBreaker");
			mapOfSeeElectricalBuildingClassMappings.Add("27370401", "CircuitBreaker");
			mapOfSeeElectricalBuildingClassMappings.Add("27371003", "Contactor");
			mapOfSeeElectricalBuildingClassMappings.Add("27371010", "Contactor");
			mapOfSeeElectricalBuildingClassMappings.Add("27371403", "SwitchDisconnector");
			mapOfSeeElectricalBuildingClassMappings.Add("27371001", "AuxiliaryContact");
			mapOfSeeElectricalBuildingClassMappings.Add("27371302", "AuxiliaryContact");
			mapOfSeeElectricalBuildingClassMappings.Add("Circuit Breakers", "CircuitBreaker");
			mapOfSeeElectricalBuildingClassMappings.Add("Breakers", "SwitchDisconnector");
			mapOfSeeElectricalBuildingClassMappings.Add("Cable", "Cable");
			mapOfSeeElectricalBuildingClassMappings.Add("Enclosures", "Cabinet");

			// floating point numbers
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.Price.ToString(), "");
			// Only these properties get their commas replaced with dots by
			// ConvertFloatingProperties.
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.RatedCurrent.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.RatedVoltage.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.RatedPower.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.PowerDissipation.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.BreakingCapacity.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionSensitivity.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionTimeLag.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.Frequency.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.PowerLossPerPole.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.Width.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.Height.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.Depth.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.Length.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.Weight.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.BendRadius.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.OuterDiameter.ToString(), "");
			mapOfFloatProperties.Add(SeeDbEquipment.DevicePropertyIds.InnerDiameter.ToString(), "");
		}

		/// <summary>
		/// Get xml root node name.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		private string GetXmlRootNodeName(string fileName)
		{
			// Reads forward only until the first element and returns its qualified name. A file
			// with no element gives an empty string, which never equals BMECAT. With XmlResolver
			// set to null, external resources named by the DTD are not resolved. A malformed file
			// throws from Read, and Import has no catch around this call.
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.XmlResolver = null;
			settings.DtdProcessing = DtdProcessing.Parse;
			using (XmlReader reader = XmlReader.Create(fileName, settings))
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						return reader.Name;
					}
				}
			}
			return "";
		}

		/// <summary>
		/// Import the given ECLASS xml file to generate the equipments info.
		/// </summary>
		/// <param name="fileName"></param>
		private void ImportEclassFile(string fileName)
		{
			// Streams the BMECAT file once, keeping product and feature context in local variables
			// instead of loading a DOM. Each Text node is handled by the name of the last start
			// element seen, and its value goes to the equipment keyed by supplierPid. A missing
			// file does nothing. Any exception ends the reading, and equipments added up to that
			// point stay in the map.
			if (File.Exists(fileName))
			{
				try
				{
					// These locals carry context from one node to later ones. supplierPid is
					// cleared at each PRODUCT, and lang and fvLang at each of their own elements.
					// ftId and mimeType keep their value until the next FT_ID or MIME_TYPE text
					// replaces it.
					string supplierPid = "";
					string ftId = "";
					string nodeName = "";
					string lang = "";
					string fvLang = "";
					string mimeType = "";

					XmlReaderSettings settings = new XmlReaderSettings();
					settings.XmlResolver = null;
					settings.DtdProcessing = DtdProcessing.Parse;
					using (XmlReader reader = XmlReader.Create(fileName, settings))
					{
						while (reader.Read())
						{
							switch (reader.NodeType)
							{
								case XmlNodeType.Element:
									// nodeName is not reset on end elements, so any Text node is
									// attributed to the most recently opened element.
									nodeName = reader.Name;
									if (reader.Name == IDS_XML_NODE_PRODUCT)
									{
										supplierPid = "";
										// The limit is checked only when a new PRODUCT starts.
										// Once the map holds more than 10000 entries, the next
										// PRODUCT ends the whole import without an error, so at
										// most 10001 equipments are read.
										if (mapOfSeeDbEquipments.Count > 10000)
										{
											return;
										}
									}
									else if (reader.Name == IDS_XML_NODE_DESCRIPTION_SHORT)
									{
										lang = "";
										// A DESCRIPTION_SHORT without a lang attribute leaves lang
										// empty, and its text is stored as the plain Description.
										var readerAttribute = reader.GetAttribute(IDS_XML_ATT_LANG);
										if (readerAttribute != null)
										{
											lang = readerAttribute;
										}
									}
									else if (reader.Name == IDS_XML_NODE_FVALUE)
									{
										fvLang = "";
										// fvLang decides whether the following FVALUE text is
										// used: empty or eng passes, and any other language is
										// skipped.
										var readerAttribute = reader.GetAttribute(IDS_XML_ATT_LANG);
										if (readerAttribute != null)
										{
											fvLang = readerAttribute;
										}
									}
									break;
								case XmlNodeType.Text:
									if (nodeName == IDS_XML_NODE_SUPPLIER_PID)
									{
										// Only the first SUPPLIER_PID text after a PRODUCT start
										// is taken. A part number already in the map is still
										// selected, so a repeated product merges its later values
										// into the existing equipment. In the spreadsheet path of
										// Import, the first row wins instead.
										if (supplierPid == "")
										{
											// first mandatory property as device identifier
											supplierPid = reader.Value;
											if (supplierPid != "" && !mapOfSeeDbEquipments.ContainsKey(supplierPid))
											{
												SeeDbEquipment seeDbEquipment = new SeeDbEquipment();
												seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Partnumber.ToString(), supplierPid);
												mapOfSeeDbEquipments.Add(supplierPid, seeDbEquipment);
											}
										}
									}
									else if (nodeName == IDS_XML_NODE_EAN)
									{
										// An empty part number is never added, so ContainsKey
										// fails while supplierPid is empty and text before the
										// product's SUPPLIER_PID is discarded.
										if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
										{
											string value = reader.Value;
											if (value != "")
											{
												mapOfSeeDbEquipments[supplierPid].SetProperty(SeeDbEquipment.DevicePropertyIds.EANnumber.ToString(), value);
											}
										}
									}
									else if (nodeName == IDS_XML_NODE_MANUFACTURER_NAME)
									{
										if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
										{
											string value = reader.Value;
											if (value != "")
											{
												mapOfSeeDbEquipments[supplierPid].SetProperty(SeeDbEquipment.DevicePropertyIds.Manufacturer.ToString(), value);
											}
										}
									}
									else if (nodeName == IDS_XML_NODE_DESCRIPTION_SHORT)
									{
										if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
										{
											string value = reader.Value;
											if (value != "")
											{
												SeeDbEquipment seeDbEquipment = mapOfSeeDbEquipments[supplierPid];
												// Two- and three-letter codes are accepted for
												// English, German, French and Danish. The other
												// languages accept only the three-letter codes
												// listed; any other code is dropped.
												if (lang == "")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Description.ToString(), value);
												}
												else if (lang == "en" || lang == "eng")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionEN.ToString(), value);
												}
												else if (lang == "de" || lang == "deu")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionDE.ToString(), value);
												}
												else if (lang == "fr" || lang == "fra")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionFR.ToString(), value);
												}
												else if (lang == "spa")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionES.ToString(), value);
												}
												else if (lang == "ita")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionIT.ToString(), value);
												}
												else if (lang == "zho")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionCN.ToString(), value);
												}
												else if (lang == "nld")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionNL.ToString(), value);
												}
												else if (lang == "da" || lang == "dan")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionDK.ToString(), value);
												}
												else if (lang == "tur")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionTR.ToString(), value);
												}
											}
										}
									}
									else if(nodeName == IDS_XML_NODE_REFERENCE_FEATURE_GROUP_ID)
									{
										if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
										{
											string value = reader.Value;
											if (value != "")
											{
												SeeDbEquipment seeDbEquipment = mapOfSeeDbEquipments[supplierPid];
												// Only the first REFERENCE_FEATURE_GROUP_ID of a
												// product sets Class. A class already set on a
												// merged duplicate is also kept.
												if (!seeDbEquipment.IsPropertyAdded(SeeDbEquipment.DevicePropertyIds.Class.ToString()))
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Class.ToString(), value);
												}
											}
										}
									}
									else if (nodeName == IDS_XML_NODE_FT_ID)
									{
										string value = reader.Value;
										if (value != "")
										{
											// Everything from the last '#' on is cut, e.g.
											// ABC123#005 becomes ABC123, so the id can match
											// mapping keys written without that suffix.
											if (value.Contains("#"))
											{
												value = value.Substring(0, value.LastIndexOf('#'));
											}
											ftId = value;
										}
									}
									else if (nodeName == IDS_XML_NODE_MIME_TYPE)
									{
										// The stored type applies to the next MIME_SOURCE. A
										// source that comes before its type in the file is handled
										// with the type read earlier.
										mimeType = reader.Value;
									}
									else if (nodeName == IDS_XML_NODE_CIRCUIT_SYMBOL)
									{
										// do nothing
									}
									else if (nodeName == IDS_XML_NODE_MIME_SOURCE)
									{
										string value = reader.Value;
										if (value != "")
										{
											if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
											{
												SeeDbEquipment seeDbEquipment = mapOfSeeDbEquipments[supplierPid];

												// Only these two type strings are kept, and a source
												// with any other type is ignored. A later source of
												// the same type overwrites the earlier one.
												if (mimeType == "image/jpeg")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Picture.ToString(), value);
												}
												else if (mimeType == "stp")
												{
													seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.MechanicalModel.ToString(), value);
												}
											}
										}
									}
									else if (nodeName == IDS_XML_NODE_FVALUE)
									{
										if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
										{
											bool validLang = false;
											// Feature values accept only an empty or eng language,
											// unlike DESCRIPTION_SHORT, so values in other
											// languages never overwrite the English value.
											if (fvLang == "" || fvLang == "eng")
											{
												validLang = true;
											}
											string fvaValue = reader.Value;
											if (fvaValue != "" && ftId != "" && validLang)
											{
												// convert from ECLASS value to SeeElectrical property value
												if (mapOfEclassPropertyValueMappings.ContainsKey(fvaValue)){
													// The value is replaced before the feature id is
													// resolved, so unknown features are also recorded
													// with the replaced value.
													fvaValue = mapOfEclassPropertyValueMappings[fvaValue];
												}
												if (mapOfEclassPropertyMappings.ContainsKey(ftId))
												{
													SeeDbEquipment seeDbEquipment = mapOfSeeDbEquipments[supplierPid];
													// convert concatenated property values (SeeElectrical connection cagacity)
													if (mapatedPropertyMappings.ContainsKey(mapOfEclassPropertyMappings[ftId]))
													{
														// Targets with a separator collect every value. With
														// separator ',' and FVALUE texts 1, 2 and 3, the
														// property becomes 1,2,3; IsPropertyAdded keeps the
														// separator only between values. Targets without a
														// separator keep the last value read.
														string seperator = mapatedPropertyMappings[mapOfEclassPropertyMappings[ftId]];
														if (seeDbEquipment.IsPropertyAdded(mapOfEclassPropertyMappings[ftId]))
														{
															string currentValue = seeDbEquipment.GetProperty(mapOfEclassPropertyMappings[ftId]);
															seeDbEquipment.SetProperty(mapOfEclassPropertyMappings[ftId], currentValue + seperator + fvaValue);
														}
														else
														{
															seeDbEquipment.SetProperty(mapOfEclassPropertyMappings[ftId], fvaValue);
														}
													}
													else
													{
														seeDbEquipment.SetProperty(mapOfEclassPropertyMappings[ftId], fvaValue);
													}
												}
												else if (!mapOfEclassReferenceMappings.ContainsKey(ftId))
												{
													// A feature that is neither mapped nor listed as a
													// reference is recorded once as unknown with its
													// first value. It is stored on the equipment, under
													// the raw feature id, only when
													// includeUnknownProperties is set.
													if (!mapOfUnknownProperties.ContainsKey(ftId))
													{
														mapOfUnknownProperties.Add(ftId, fvaValue);
													}
													if (includeUnknownProperties)
													{
														mapOfSeeDbEquipments[supplierPid].SetProperty(ftId, fvaValue);
													}
												}
											}
										}
									}
									else if (nodeName == IDS_XML_NODE_VALUE_IDREF)
									{
										if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
										{
											string value = reader.Value;
											if (value != "" && ftId != "")
											{
												// remove the version extension
												if (value.Contains("#"))
												{
													value = value.Substring(0, value.LastIndexOf('#'));
												}
												// convert from ECLASS value to SeeElectrical property value
												if (mapOfEclassPropertyValueListMappings.ContainsKey(value))
												{
													// Unlike FVALUE, list values are not filtered by
													// language and always overwrite, even for targets
													// that have a separator.
													value = mapOfEclassPropertyValueListMappings[value];
												}
												if (mapOfEclassPropertyMappings.ContainsKey(ftId))
												{
													mapOfSeeDbEquipments[supplierPid].SetProperty(mapOfEclassPropertyMappings[ftId], value);
												}
												else if (!mapOfEclassReferenceMappings.ContainsKey(ftId))
												{
													if (!mapOfUnknownProperties.ContainsKey(ftId))
													{
														mapOfUnknownProperties.Add(ftId, value);
													}
													if (includeUnknownProperties)
													{
														mapOfSeeDbEquipments[supplierPid].SetProperty(ftId, value);
													}
												}
											}
										}
									}
									else if (nodeName == IDS_XML_NODE_FT_NAME || nodeName == IDS_XML_NODE_FNAME)
									{
										if (mapOfSeeDbEquipments.ContainsKey(supplierPid))
										{
											string value = reader.Value;
											// Names are kept only for features without a property
											// mapping, and only the first name per id. ftId is the
											// last FT_ID read, so a name is tied to the feature
											// that precedes it in the file.
											if (value != "" && ftId != "" && !mapOfEclassPropertyMappings.ContainsKey(ftId) && !mapOfUnknownPropertiesNames.ContainsKey(ftId))
											{
												mapOfUnknownPropertiesNames.Add(ftId, value);
											}
										}
									}
									break;
							}
						}
					}
				}
				catch (Exception ex)
				{
					var message = ex.Message;
				}
			}
		}

		/// <summary>
		/// Returns the table name for a class. For SeeWebCatalog, the Class mappings loaded by
		/// ImportEclassMappings take precedence over goods groups. SeeElectricalBuilding uses the
		/// built-in map. Any other format, or a class without an entry, comes back unchanged:
		/// 27371003 gives Contactor under SeeElectricalBuilding but stays 27371003 under
		/// SeeElectrical. Export relies on that unchanged return to spot unmapped classes.
		/// </summary>
		private string GetClassMappingId(string classId)
		{
			if (outputFormatId == (int)SeeOutputFormatIds.SeeWebCatalog)
			{
				if (mapOfSeeWebCatalogClassMappings.ContainsKey(classId))
				{
					return mapOfSeeWebCatalogClassMappings[classId];
				}
				else if (mapOfSWeCGoodsGroupMappings.ContainsKey(classId))
				{
					return mapOfSWeCGoodsGroupMappings[classId];
				}
			}
			else if (outputFormatId == (int)SeeOutputFormatIds.SeeElectricalBuilding)
			{
				if (mapOfSeeElectricalBuildingClassMappings.ContainsKey(classId))
				{
					return mapOfSeeElectricalBuildingClassMappings[classId];
				}
			}
			return classId;
		}

		/// <summary>
		/// Convert from channel to sepearted properties.
		/// </summary>
		private void ConvertChannelProperties()
		{
			// Rewrites cable and channel values of every equipment in place. The steps are
			// ordered: the trailing comma is stripped from Pinnumbers before the channel step
			// splits it on commas, so the list does not end in an empty entry. int.Parse is used
			// without a guard, so a non-numeric core count or pin index throws out of Import.
			foreach (KeyValuePair<string, SeeDbEquipment> entry in mapOfSeeDbEquipments)
			{
				SeeDbEquipment seeDbEquipment = entry.Value;

				// if simple SeeWebCatalog interface
				// add list of cable cores
				if (!seeDbEquipment.IsPropertyAdded(SeeDbEquipment.DevicePropertyIds.CableCores.ToString()))
				{
					// Example: NumberOfCableCores 3 gives CableCores 1;2;3. A count of 0 or less
					// gives an empty string.
					string strNumberOfCableCores = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.NumberOfCableCores.ToString());
					if (strNumberOfCableCores != "")
					{
						int numberOfCableCores = int.Parse(strNumberOfCableCores);
						List<string> cablePinsIDList = new List<string>();
						for (int i = 0; i < numberOfCableCores; i++)
						{
							cablePinsIDList.Add((i + 1).ToString());
						}
						string value = String.Join(";", cablePinsIDList);
						seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.CableCores.ToString(), value);
					}
				}

				// if simple SeeWebCatalog interface
				// extract cable cross section, cable may contain different cross sections
				if (seeDbEquipment.IsPropertyAdded(SeeDbEquipment.DevicePropertyIds.CableCoresCrossSections.ToString()))
				{
					// Only the first entry of a ;-list is kept, e.g. 1.5;2.5 becomes 1.5. Export
					// for SeeElectrical later repeats the single value once per core.
					string value = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.CableCoresCrossSections.ToString());
					if (value.Contains(";")){
						List<string> values = value.Split(';').ToList();
						seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.CableCoresCrossSections.ToString(), values[0]);
					}
				}

				// if simple SeeWebCatalog interface
				// convert from ECLASS to SeeWebCatalog file format
				if (seeDbEquipment.IsPropertyAdded(SeeDbEquipment.DevicePropertyIds.CableCoresColors.ToString()))
				{
					// Colour separators become dashes here, and Export for SeeElectrical turns
					// them back into semicolons.
					string value = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.CableCoresColors.ToString());
					seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.CableCoresColors.ToString(), value.Replace(";", "-"));
				}

				// remove trailing ','
				if (seeDbEquipment.IsPropertyAdded(SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString()))
				{
					string value = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString());
					if (value.EndsWith(","))
					{
						value = value.Substring(0, value.Length - 1);
						seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString(), value);
					}
				}

				// Channel values are read from consecutive ids starting at 12500000, at most ten,
				// stopping at the first id not set. Each value is split on ';' and used only with
				// more than four parts. Part 1 is a comma list of indexes into the pin list, part
				// 2 goes into SymbolId and selects the branch below, and part 3 goes into Symbol.
				if (seeDbEquipment.IsPropertyAdded("12500000"))
				{
					int j = 12500000;
					List<string> pinNumbers = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString()).Split(',').ToList();
					List<string> newPinNumbers = new List<string>();
					List<string> symbolIds = new List<string>();
					List<string> symbols = new List<string>();
					for (int propertyId = j; propertyId < (j + 10); propertyId++)
					{
						if (!seeDbEquipment.IsPropertyAdded(propertyId.ToString()))
						{
							break;	// no more properties added!
						}
						List<string> properties = seeDbEquipment.GetProperty(propertyId.ToString()).Split(';').ToList();
						if (properties.Count > 4)
						{
							// Example with Pinnumbers A1,A2,13,14: channel x;0,1;11100;s1;y at
							// 12500000 picks indexes 0 and 1 and gives A1,A2. Channel
							// x;2,3;11600;s2;y at 12500001 gives 13,14. An empty index, or one
							// past the end of the pin list, gives an empty entry.
							List<string> pinOrder = properties[1].Split(',').ToList();
							List<string> newProperties = new List<string>();
							foreach (var item in pinOrder)
							{
								string value = "";
								if (item != "")
								{
									int index = int.Parse(item);
									if (index < pinNumbers.Count)
									{
										value = pinNumbers[index].ToString();
									}
								}
								newProperties.Add(value);
							}
							newPinNumbers.Add(String.Join(",", newProperties));
							symbolIds.Add(properties[2]);
							symbols.Add(properties[3]);

							string propertyType = properties[2];

							// NOTE: the following code section is only required for the SeeWebCatalog xml import (without channel information)!
							// supplement terminal prooperties based on the terminal type
							if (propertyId >= j)
							{
								// relayNumber is the offset from 12500000. The channel at 12500002
								// therefore writes C2 properties in the contact branch, but
								// C3BORNE in the terminal branch, which counts from one.
								int relayNumber = propertyId - j;
								// supplement the coil connections of a relay
								if (propertyType == "11100")
								{
									for (int i = 0; i < pinOrder.Count(); i++)
									{
										// For the first example channel, A1 and A2 become
										// NB1BOBINE and NB2BOBINE.
										seeDbEquipment.SetProperty("NB" + (i + 1).ToString() + "BOBINE", newProperties[i]);
									}
								}
								// supplement the contact contact connections of a relay
								else if (propertyType == "11600" || propertyType == "11700")
								{
									string contactType = "";
									if (propertyType == "11600")
									{
										contactType = "NO";
									}
									else if (propertyType == "11700")
									{
										contactType = "NF";
									}
									// For the second example channel, relayNumber is 1, so C1TYPE
									// becomes NO and C1BORNE becomes 13-14.
									seeDbEquipment.SetProperty("C" + relayNumber.ToString() + "TYPE", contactType);
									seeDbEquipment.SetProperty("C" + relayNumber.ToString() + "BORNE", String.Join("-", newProperties));
								}
								// supplement the terminal connections a terminal
								else if (propertyType == "11510" || propertyType == "12000")
								{
									seeDbEquipment.SetProperty("C" + (relayNumber + 1).ToString() + "BORNE", String.Join("-", newProperties));
								}
							}
						}
					}
					// All three properties are replaced together, one ;-entry per accepted
					// channel: the example gives Pinnumbers A1,A2;13,14, SymbolId 11100;11600 and
					// Symbol s1;s2. If 12500000 is set but no channel has enough parts, all three
					// become empty.
					seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString(), String.Join(";", newPinNumbers));
					seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.SymbolId.ToString(), String.Join(";", symbolIds));
					seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Symbol.ToString(), String.Join(";", symbols));
				}
			}
		}

		/// <summary>
		/// Convert from floating point to plain.
		/// </summary>
		private void ConvertFloatingProperties()
		{
			// Replaces every comma with a dot in the listed properties that are set, e.g. a Price
			// of 12,50 becomes 12.50. No number parsing is done here.
			foreach (KeyValuePair<string, SeeDbEquipment> entry in mapOfSeeDbEquipments)
			{
				SeeDbEquipment seeDbEquipment = entry.Value;

				foreach (var entry2 in mapOfFloatProperties)
				{
					if (seeDbEquipment.IsPropertyAdded(entry2.Key))
					{
						string value = seeDbEquipment.GetProperty(entry2.Key);
						value = value.Replace(",", ".");
						seeDbEquipment.SetProperty(entry2.Key, value);
					}
				}
			}
		}

		/// <summary>
		/// Checks every DevicePropertyIds value of every equipment. Empty Description, Poles and
		/// NumberOfPoles are derived from other properties, and a set Class can fill
		/// ResidualCurrentProtection or Actuator. Poles and NumberOfPoles derive from each other,
		/// so an equipment with neither keeps both empty, and one filled from the other is no
		/// longer empty when its turn comes.
		/// </summary>
		private void ConvertMissingProperties()
		{
			foreach (KeyValuePair<string, SeeDbEquipment> entry in mapOfSeeDbEquipments)
			{
				SeeDbEquipment seeDbEquipment = entry.Value;

				foreach (SeeDbEquipment.DevicePropertyIds propertyId in Enum.GetValues(typeof(SeeDbEquipment.DevicePropertyIds)))
				{
					string value = seeDbEquipment.GetProperty(propertyId.ToString());

					// An empty Description is copied from DescriptionEN, and stays empty when that
					// is empty too.
					if (value == "")
					{
						// add missing properties
						if (propertyId.ToString() == SeeDbEquipment.DevicePropertyIds.Description.ToString())
						{
							// add missing property description default property
							seeDbEquipment.SetProperty(propertyId.ToString(), seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.DescriptionEN.ToString()));
						}
						else if (propertyId.ToString() == SeeDbEquipment.DevicePropertyIds.Poles.ToString())
						{
							// CircuitBreaker specific:
							// add missing property poles based on the terminal connections
							string numberofPoles = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.NumberOfPoles.ToString());
							if (numberofPoles != "")
							{
								string numberOfPolesInt = "";
								// Examples: 1P+N gives 2 and 3P+N+PE gives 5. Text not listed
								// here, such as 2P+N, leaves Poles unset.
								if (numberofPoles == "1P")
								{
									numberOfPolesInt = "1";
								}
								else if (numberofPoles == "1P+N" || numberofPoles == "2P")
								{
									numberOfPolesInt = "2";
								}
								else if (numberofPoles == "3P")
								{
									numberOfPolesInt = "3";
								}
								else if (numberofPoles == "3P+N" || numberofPoles == "4P")
								{
									numberOfPolesInt = "4";
								}
								else if (numberofPoles == "1P+N+PE")
								{
									numberOfPolesInt = "3";
								}
								else if (numberofPoles == "3P+N+PE")
								{
									numberOfPolesInt = "5";
								}

								if (numberOfPolesInt != "")
								{
									seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Poles.ToString(), numberOfPolesInt);
								}
							}
						}
						else if (propertyId.ToString() == SeeDbEquipment.DevicePropertyIds.NumberOfPoles.ToString())
						{
							// CircuitBreaker specific:
							// add missing numberofpoles property based on the connection number
							string number = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Poles.ToString());
							if (number != "")
							{
								string pinnumbers = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString());
								// The N test looks for a capital N anywhere in Pinnumbers: Poles 2
								// with pins 1,2,N gives 1P+N, while pins 1,2 give 2P. Counts other
								// than 1 to 4 leave the property unset.
								if (number == "1")
								{
									seeDbEquipment.SetProperty(propertyId.ToString(), "1P");
								}
								else if (number == "2" && pinnumbers.Contains("N"))
								{
									seeDbEquipment.SetProperty(propertyId.ToString(), "1P+N");
								}
								else if (number == "2")
								{
									seeDbEquipment.SetProperty(propertyId.ToString(), "2P");
								}
								else if (number == "3")
								{
									seeDbEquipment.SetProperty(propertyId.ToString(), "3P");
								}
								else if (number == "4" && pinnumbers.Contains("N"))
								{
									seeDbEquipment.SetProperty(propertyId.ToString(), "3P+N");
								}
								else if (number == "4")
								{
									seeDbEquipment.SetProperty(propertyId.ToString(), "4P");
								}
							}
						}
					}
					else
					{
						// sepcific mapping actions for some properties
						if (propertyId.ToString() == SeeDbEquipment.DevicePropertyIds.Class.ToString())
						{
							// These checks use the raw class id, before any class mapping. The ids
							// are also keys that map to CircuitBreaker and Contactor in
							// mapOfSeeElectricalBuildingClassMappings, and SetProperty overwrites
							// any existing value.
							if (value == "27370401")
							{
								seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtection.ToString(), "RCBO");
							}
							else if (value == "27371003" || value == "27371010")
							{
								seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Actuator.ToString(), "Electromagnetic");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Get the number of equipments.
		/// </summary>
		/// <returns></returns>
		public int GetNumberOfEquipments()
		{
			// Counts distinct part numbers over all imports, since duplicates are never added.
			return mapOfSeeDbEquipments.Count;
		}

		/// <summary>
		/// Import web catalog/ECLASS xml or spreadsheet file.
		/// </summary>
		/// <param name="fileName"></param>
		public void Import(string fileName)
		{
			// The reader is chosen by the lower-cased extension. A .xml file with a BMECAT root
			// goes to ImportEclassFile. Other .xml files and Excel files are read through
			// SeeDbQueries into a DataSet, and .csv files through CsvFileReader. Other extensions
			// read nothing, yet the enabled conversions still run over the existing map. A missing
			// file does nothing at all.
			string ext = Path.GetExtension(fileName).ToLower();
			if (File.Exists(fileName))
			{
				DataSet dataSet = null;
				string fileClass = "";
				if (ext == ".xml")
				{
					if (GetXmlRootNodeName(fileName) == IDS_XML_NODE_ROOT)
					{
						ImportEclassFile(fileName);
					}
					else
					{
						SeeDbQueries seeDbQueries = new SeeDbQueries("");
						dataSet = seeDbQueries.ImportXmlSpreadsheetFile(fileName);
					}
				}
				else if (ext == ".xls" || ext == ".xlsm" || ext == ".xlsx")
				{
					SeeDbQueries seeDbQueries = new SeeDbQueries("");
					dataSet = seeDbQueries.ImportXlsSpreadsheetFile(fileName);
				}
				else if (ext == ".csv")
				{
					// For CSV only, the file name without extension becomes the Class of rows that
					// lack one, e.g. Cable for Cable.csv. For the other formats fileClass stays
					// empty.
					fileClass = Path.GetFileNameWithoutExtension(fileName);
					dataSet = CsvFileReader.ImportCsvSpreadsheetFile(fileName);
				}
				if (dataSet != null)
				{
					foreach (DataTable dataTable in dataSet.Tables)
					{
						// Only the first column is checked, because of the break. When its caption
						// is 160040, row 0 of that table is skipped as a header row. isHeader is
						// reset for each table.
						bool isHeader = false;
						for (int i = 0; i < dataTable.Rows.Count; i++)
						{
							DataRow ver = dataTable.Rows[i];
							// Part Number is the mandatory data!
							if (i == 0)
							{
								foreach (DataColumn item in dataTable.Columns)
								{
									if (item.Caption.ToString() == "160040")
									{
										isHeader = true;
									}
									break;
								}
							}
							if (!(i == 0 && isHeader))
							{
								// The trimmed first cell is the part number; rows where it is
								// empty, including blank rows, are skipped.
								string pln = ver[0].ToString().Trim();
								if (pln != "")
								{
									SeeDbEquipment seeDbEquipment = new SeeDbEquipment();
									foreach (DataColumn item in dataTable.Columns)
									{
										string columnName = item.ColumnName.ToString();
										string value = ver[columnName].ToString().Trim();
										if (value != "")
										{
											// Each non-empty cell is renamed by the first map that
											// knows its header, in web catalog, SeeElectrical,
											// then building order. An unknown header keeps its raw
											// name and is recorded once as unknown, unless it is
											// an eClass reference id. Unknown columns are always
											// stored on the equipment, whatever
											// includeUnknownProperties says. When two headers map
											// to one property, such as IN and COURANT, the column
											// further right wins.
											if (mapOfSeeWebCatalogPropertyMappings.ContainsKey(columnName))
											{
												columnName = mapOfSeeWebCatalogPropertyMappings[columnName];
											}
											else if (mapOfSeeElectricalPropertyMappings.ContainsKey(columnName))
											{
												columnName = mapOfSeeElectricalPropertyMappings[columnName];
											}
											else if (mapOfSeeElectricalBuildingPropertyMappings.ContainsKey(columnName))
											{
												columnName = mapOfSeeElectricalBuildingPropertyMappings[columnName];
											}
											else if (!mapOfEclassReferenceMappings.ContainsKey(columnName))
											{
												if (!mapOfUnknownProperties.ContainsKey(columnName))
												{
													mapOfUnknownProperties.Add(columnName, value);
												}
											}
											seeDbEquipment.SetProperty(columnName, value);
										}
									}
									// fix class property if not set yet
									if (!seeDbEquipment.IsPropertyAdded(SeeDbEquipment.DevicePropertyIds.Class.ToString()))
									{
										seeDbEquipment.SetProperty(SeeDbEquipment.DevicePropertyIds.Class.ToString(), fileClass);
									}
									// Note: duplicate entry has booth already valid attributes set, no merge possible, first hit wins
									if (pln != "" && !mapOfSeeDbEquipments.ContainsKey(pln))
									{
										mapOfSeeDbEquipments.Add(pln, seeDbEquipment);
									}
								}
							}
						}
					}
				}

				// convert values from channel to sepearted properties
				if (updateChannelProperties)
				{
					ConvertChannelProperties();
				}

				// convert from floating point to plain
				if (updateFloatingProperties)
				{
					ConvertFloatingProperties();
				}

				// add missing properties based on given properties
				if (updateMissingProperties)
				{
					ConvertMissingProperties();
				}
			}
		}

		/// <summary>
		/// Import eclass mapping file.
		/// </summary>
		/// <param name="fileName"></param>
		public void ImportEclassMappings(string fileName)
		{
			// Clears the six eClass maps first, even when the file is missing, so each call
			// replaces the previous mapping file; the goods group and header maps are untouched.
			// Each recognized element needs both name and value attributes, and the first entry
			// for a name wins. XML errors are swallowed, keeping whatever was read before them.
			// Call it before importing a BMECAT file, because the mappings are applied while
			// reading.
			mapOfSeeWebCatalogClassMappings.Clear();
			mapOfEclassReferenceMappings.Clear();
			mapOfEclassPropertyMappings.Clear();
			mapatedPropertyMappings.Clear();
			mapOfEclassPropertyValueListMappings.Clear();
			mapOfEclassPropertyValueMappings.Clear();

			if (File.Exists(fileName))
			{
				try
				{
					using (XmlReader reader = XmlReader.Create(fileName))
					{
						// MoveToContent stops on the root element and the first Read moves past
						// it, so only elements below the root are matched.
						reader.MoveToContent();
						while (reader.Read())
						{
							if (reader.NodeType == XmlNodeType.Element)
							{
								if (reader.Name == "Class")
								{
									var name = reader.GetAttribute("name");
									var value = reader.GetAttribute("value");
									if (name != null && value != null)
									{
										if (!mapOfSeeWebCatalogClassMappings.ContainsKey(name))
										{
											mapOfSeeWebCatalogClassMappings.Add(name, value);
										}
									}
								}
								else if (reader.Name == "Reference")
								{
									var name = reader.GetAttribute("name");
									var value = reader.GetAttribute("value");
									if (name != null && value != null)
									{
										if (!mapOfEclassReferenceMappings.ContainsKey(name))
										{
											mapOfEclassReferenceMappings.Add(name, value);
										}
									}
								}
								else if (reader.Name == "Property")
								{
									var name = reader.GetAttribute("name");
									var value = reader.GetAttribute("value");
									var seperator = reader.GetAttribute("seperator");
									if (name != null && value != null)
									{
										if (!mapOfEclassPropertyMappings.ContainsKey(name))
										{
											mapOfEclassPropertyMappings.Add(name, value);
											// A separator is stored only alongside a newly added
											// feature id, so a repeated feature id with another
											// separator changes nothing.
											if (seperator != null && !mapatedPropertyMappings.ContainsKey(value))
											{
												// The separator is keyed by the target property, not
												// the feature id. Two features mapped to one
												// property share it, and the first separator for the
												// same target wins.
												mapatedPropertyMappings.Add(value, seperator);
											}
										}
									}
								}
								else if (reader.Name == "ValueList")
								{
									var name = reader.GetAttribute("name");
									var value = reader.GetAttribute("value");
									if (name != null && value != null)
									{
										if (!mapOfEclassPropertyValueListMappings.ContainsKey(name))
										{
											mapOfEclassPropertyValueListMappings.Add(name, value);
										}
									}
								}
								else if (reader.Name == "Value")
								{
									var name = reader.GetAttribute("name");
									var value = reader.GetAttribute("value");
									if (name != null && value != null)
									{
										if (!mapOfEclassPropertyValueMappings.ContainsKey(name))
										{
											mapOfEclassPropertyValueMappings.Add(name, value);
										}
									}
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Import header mapping file.
		/// </summary>
		/// <param name="fileName"></param>
		public void ImportHeaderMappings(string fileName)
		{
			// Builds, per class name, the ordered header fields Export uses for SeeWebCatalog
			// tables. A Class element sets the current class and each later Field is appended to
			// it; Fields before any Class go under the empty name. The lists are never cleared, so
			// a second call appends to them. Errors are swallowed, keeping what was read before
			// them.
			if (File.Exists(fileName))
			{
				try
				{
					string className = "";
					using (XmlReader reader = XmlReader.Create(fileName))
					{
						reader.MoveToContent();
						while (reader.Read())
						{
							if (reader.NodeType == XmlNodeType.Element)
							{
								if (reader.Name == "Class")
								{
									var name = reader.GetAttribute("name");
									if (name != null)
									{
										className = name;
									}
								}
								else if (reader.Name == "Field")
								{
									var name = reader.GetAttribute("name");
									if (name != null)
									{
										if (mapOfHeaderProperties.ContainsKey(className))
										{
											mapOfHeaderProperties[className].Add(name);
										}
										else
										{
											List<string> list = new List<string>();
											list.Add(name);
											mapOfHeaderProperties.Add(className, list);
										}
									}
								}
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Import goodsgroup mapping file.
		/// </summary>
		/// <param name="fileName"></param>
		public void ImportGoodsGroupMappings(string fileName)
		{
			// Each row names a class in its first column; every value in the other columns becomes
			// a key mapped to that class. A row Cable, G1, G2 maps G1 and G2 to Cable. The first
			// class seen for a value wins across all rows and tables, and a row whose first cell
			// is empty adds nothing. GetClassMappingId consults this map only for SeeWebCatalog,
			// after the eClass class mappings.
			SeeDbQueries seeDbQueries = new SeeDbQueries("");
			DataSet dataSet = seeDbQueries.ImportXmlSpreadsheetFile(fileName);
			if (dataSet != null)
			{
				foreach (DataTable dataTable in dataSet.Tables)
				{
					for (int i = 0; i < dataTable.Rows.Count; i++)
					{
						DataRow ver = dataTable.Rows[i];

						string className = "";
						int j = 0;
						foreach (DataColumn item in dataTable.Columns)
						{
							string value = ver[item.ColumnName.ToString()].ToString();
							if (j == 0)
							{
								className = value;
							}
							else if (!mapOfSWeCGoodsGroupMappings.ContainsKey(value))
							{
								if (className != "")
								{
									mapOfSWeCGoodsGroupMappings.Add(value, className);
								}
							}
							j++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Export cross table mappings file.
		/// </summary>
		/// <param name="fileName"></param>
		public void ExportCrossTableMappings(string fileName)
		{
			// Writes one row per DevicePropertyIds value showing the key that maps to it in each
			// of the three layouts and in eClass, or an empty cell. When several keys map to one
			// property, FirstOrDefault returns just one, so RatedCurrent shows IN or COURANT but
			// not both. The eClass column stays empty until ImportEclassMappings has loaded
			// property mappings.
			DataSet dataSet = new DataSet();
			DataTable dataTable = new DataTable();

			// add headers
			dataTable.Columns.Add("Name");
			// Column names come from the enum names, which must equal the literal strings used for
			// the row cells below; otherwise those DataRow assignments throw.
			foreach (SeeWebCatalogInterface.SeeOutputFormatIds seeOutputFormatId in Enum.GetValues(typeof(SeeWebCatalogInterface.SeeOutputFormatIds)))
			{
				dataTable.Columns.Add(seeOutputFormatId.ToString());
			}
			dataTable.Columns.Add("eClass");
			dataSet.Tables.Add(dataTable);

			foreach (SeeDbEquipment.DevicePropertyIds property in Enum.GetValues(typeof(SeeDbEquipment.DevicePropertyIds)))
			{
				DataRow dataRow = dataTable.NewRow();

				string name = property.ToString();
				string seeWebCatalog = "";
				string seeElectrical = "";
				string seeElectricalBuilding = "";
				// email holds the eClass feature id shown for the property.
				string email = "";

				if (mapOfSeeWebCatalogPropertyMappings.ContainsValue(property.ToString()))
				{
					var row = mapOfSeeWebCatalogPropertyMappings.FirstOrDefault(x => x.Value == property.ToString());
					seeWebCatalog = row.Key;
				}
				if (mapOfSeeElectricalPropertyMappings.ContainsValue(property.ToString()))
				{
					var row = mapOfSeeElectricalPropertyMappings.FirstOrDefault(x => x.Value == property.ToString());
					seeElectrical = row.Key;
				}
				if (mapOfSeeElectricalBuildingPropertyMappings.ContainsValue(property.ToString()))
				{
					var row = mapOfSeeElectricalBuildingPropertyMappings.FirstOrDefault(x => x.Value == property.ToString());
					seeElectricalBuilding = row.Key;
				}
				if (mapOfEclassPropertyMappings.ContainsValue(property.ToString()))
				{
					var row = mapOfEclassPropertyMappings.FirstOrDefault(x => x.Value == property.ToString());
					email = row.Key;
				}

				dataRow["Name"] = name;
				dataRow["SeeWebCatalog"] = seeWebCatalog;
				dataRow["SeeElectrical"] = seeElectrical;
				dataRow["SeeElectricalBuilding"] = seeElectricalBuilding;
				dataRow["eClass"] = email;

				dataTable.Rows.Add(dataRow);
			}

			SeeDbQueries seeDbQueries = new SeeDbQueries("");
			seeDbQueries.ExportXmlSpreadsheetFile(fileName, dataSet, false);
		}

		/// <summary>
		/// Export unknown class mappings file.
		/// </summary>
		/// <param name="fileName"></param>
		public void ExportUnknownClassMappings(string fileName)
		{
			// Lists each class that Export found without a mapping, with part number, description
			// and hyperlink of one sample equipment. mapOfUnknownClasses is filled only by Export,
			// so this writes only headers unless Export ran first. Which classes appear depends on
			// the OutputFormatId used by that Export.
			DataSet dataSet = new DataSet();
			DataTable dataTable = new DataTable();

			// add headers
			dataTable.Columns.Add("Class");
			dataTable.Columns.Add(SeeDbEquipment.DevicePropertyIds.Partnumber.ToString());
			dataTable.Columns.Add(SeeDbEquipment.DevicePropertyIds.Description.ToString());
			dataTable.Columns.Add(SeeDbEquipment.DevicePropertyIds.Hyperlink.ToString());
			dataSet.Tables.Add(dataTable);

			foreach (KeyValuePair<string, string> entry in mapOfUnknownClasses)
			{
				DataRow dataRow = dataTable.NewRow();
				dataRow["Class"] = entry.Key;
				if (mapOfSeeDbEquipments.ContainsKey(entry.Value))
				{
					SeeDbEquipment seeDbEquipment = mapOfSeeDbEquipments[entry.Value];
					dataRow["Partnumber"] = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Partnumber.ToString());
					dataRow["Description"] = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Description.ToString());
					dataRow["Hyperlink"] = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Hyperlink.ToString());
				}
				dataTable.Rows.Add(dataRow);
			}

			SeeDbQueries seeDbQueries = new SeeDbQueries("");
			seeDbQueries.ExportXmlSpreadsheetFile(fileName, dataSet, false);
		}

		/// <summary>
		/// Export unknown property mappings file.
		/// </summary>
		/// <param name="fileName"></param>
		public void ExportUnknownPropertyMappings(string fileName)
		{
			// Lists each unknown id with its first value and, for BMECAT features, the name read
			// from FT_NAME or FNAME. Ids without a name get an empty Description.
			DataSet dataSet = new DataSet();
			DataTable dataTable = new DataTable();

			// add headers
			dataTable.Columns.Add("Name");
			dataTable.Columns.Add("Description");
			dataTable.Columns.Add("Value");
			dataSet.Tables.Add(dataTable);

			foreach (KeyValuePair<string, string> entry in mapOfUnknownProperties)
			{
				// skip channel properties
				string TagName = "125000";
				// Ids starting with 125000 cover the 12500000 to 12500009 channel ids that
				// ConvertChannelProperties turns into pin and symbol properties, so they are left
				// out.
				if (!entry.Key.StartsWith(TagName))
				{
					DataRow dataRow = dataTable.NewRow();
					dataRow["Name"] = entry.Key;
					dataRow["Value"] = entry.Value;
					if (mapOfUnknownPropertiesNames.ContainsKey(entry.Key))
					{
						dataRow["Description"] = mapOfUnknownPropertiesNames[entry.Key];
					}
					dataTable.Rows.Add(dataRow);
				}
			}

			SeeDbQueries seeDbQueries = new SeeDbQueries("");
			seeDbQueries.ExportXmlSpreadsheetFile(fileName, dataSet, false);
		}

		/// <summary>
		/// Export picture mappings file.
		/// </summary>
		/// <param name="fileName"></param>
		public void ExportPictureMappings(string fileName)
		{
			// Writes part number, mapped class, manufacturer and picture source for each equipment
			// that has a Picture. The class passes through GetClassMappingId, so OutputFormatId
			// must be set before the call to get table names instead of raw classes.
			DataSet dataSet = new DataSet();
			DataTable dataTable = new DataTable();

			// add headers
			dataTable.Columns.Add(SeeDbEquipment.DevicePropertyIds.Partnumber.ToString());
			dataTable.Columns.Add(SeeDbEquipment.DevicePropertyIds.Class.ToString());
			dataTable.Columns.Add(SeeDbEquipment.DevicePropertyIds.Manufacturer.ToString());
			dataTable.Columns.Add(SeeDbEquipment.DevicePropertyIds.Picture.ToString());
			dataSet.Tables.Add(dataTable);

			foreach (KeyValuePair<string, SeeDbEquipment> entry in mapOfSeeDbEquipments)
			{
				SeeDbEquipment seeDbEquipment = entry.Value;
				if (seeDbEquipment.IsPropertyAdded(SeeDbEquipment.DevicePropertyIds.Picture.ToString()))
				{
					DataRow dataRow = dataTable.NewRow();
					dataRow[0] = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Partnumber.ToString());
					dataRow[1] = GetClassMappingId(seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Class.ToString()));
					dataRow[2] = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Manufacturer.ToString());
					dataRow[3] = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Picture.ToString());
					dataTable.Rows.Add(dataRow);
				}
			}

			SeeDbQueries seeDbQueries = new SeeDbQueries("");
			seeDbQueries.ExportXmlSpreadsheetFile(fileName, dataSet, false);
		}

		/// <summary>
		/// Export the given given spreadsheet file.
		/// </summary>
		/// <param name="fileName"></param>
		public void Export(string fileName)
		{
			// Builds one DataTable per mapped class. It chooses columns for the output format,
			// optionally adds a description row, and fills one row per matching equipment with
			// format-specific conversions. It then drops empty columns and writes the tables.
			// Along the way it records unmapped classes for ExportUnknownClassMappings. The
			// description flag is copied into a local so SeeElectrical can force it on without
			// changing the option.
			string ext = Path.GetExtension(fileName).ToLower();

			bool includeDescriptionHeader = this.includeDescriptionHeader;
			if (outputFormatId == (int)SeeOutputFormatIds.SeeElectrical)
			{
				includeDescriptionHeader = true;
			}

			DataSet dataSet = new DataSet();

			Dictionary<string, string> dicClasses = new Dictionary<string, string>();
			foreach (KeyValuePair<string, SeeDbEquipment> class_ in mapOfSeeDbEquipments)
			{
				string className = class_.Value.GetProperty(SeeDbEquipment.DevicePropertyIds.Class.ToString());
				if (className == "")
				{
					// Equipments without a class are grouped under "Unknown".
					className = "Unknown";
				}
				if (!dicClasses.ContainsKey(className))
				{
					dicClasses.Add(className, "");
				}
			}
			Dictionary<string, string> dicTables = new Dictionary<string, string>();
			foreach (string key in dicClasses.Keys.ToList())
			{
				// Several source classes can map to the same table name. Only the first key
				// builds that table, and it holds all matching equipments.
				string tableName = GetClassMappingId(key);
				if (dicTables.ContainsKey(tableName))
				{
					continue;
				}
				dicTables.Add(tableName, "");

				DataTable dataTable = new DataTable();
				dataTable.TableName = tableName;

				foreach (SeeDbEquipment.DevicePropertyIds propertyId in Enum.GetValues(typeof(SeeDbEquipment.DevicePropertyIds)))
				{
					// Columns are named by DevicePropertyIds and captioned with the layout's key
					// for that property, e.g. Partnumber captioned 160040 for SeeElectrical.
					// Properties the layout does not map get no column. With no known format,
					// every property becomes a column under its own name.
					if (outputFormatId == (int)SeeOutputFormatIds.SeeElectrical)
					{
						if (mapOfSeeElectricalPropertyMappings.ContainsValue(propertyId.ToString()))
						{
							DataColumn dataColumn = dataTable.Columns.Add(propertyId.ToString());
							var row = mapOfSeeElectricalPropertyMappings.FirstOrDefault(x => x.Value == propertyId.ToString());
							var version = row.Key;
							dataColumn.Caption = version;
						}
					}
					else if (outputFormatId == (int)SeeOutputFormatIds.SeeElectricalBuilding)
					{
						if (mapOfSeeElectricalBuildingPropertyMappings.ContainsValue(propertyId.ToString()))
						{
							DataColumn dataColumn = dataTable.Columns.Add(propertyId.ToString());
							var row = mapOfSeeElectricalBuildingPropertyMappings.FirstOrDefault(x => x.Value == propertyId.ToString());
							var version = row.Key;
							dataColumn.Caption = version;
						}
					}
					else if (outputFormatId == (int)SeeOutputFormatIds.SeeWebCatalog)
					{
						if (mapOfSeeWebCatalogPropertyMappings.ContainsValue(propertyId.ToString()))
						{
							DataColumn dataColumn = dataTable.Columns.Add(propertyId.ToString());
							var row = mapOfSeeWebCatalogPropertyMappings.FirstOrDefault(x => x.Value == propertyId.ToString());
							var version = row.Key;
							dataColumn.Caption = version;
						}
					}
					else
					{
						dataTable.Columns.Add(propertyId.ToString());
					}
				}
				// Every recorded unknown id becomes a column in every table. An equipment fills it
				// only if the value was stored on it, and the empty-column step can remove the
				// rest.
				if (includeUnknownProperties)
				{
					foreach (KeyValuePair<string, string> propertyId in mapOfUnknownProperties)
					{
						dataTable.Columns.Add(propertyId.Key);
					}
				}
				dataSet.Tables.Add(dataTable);

				// overwrite header columns
				if (outputFormatId == (int)SeeOutputFormatIds.SeeWebCatalog)
				{
					// A header list for this table fully replaces the columns chosen above,
					// including the unknown-property columns. Each header is renamed to its
					// property when the web catalog map knows it, e.g. header IN becomes column
					// RatedCurrent captioned IN; other headers keep their own name.
					if (mapOfHeaderProperties.ContainsKey(tableName))
					{
						// first clear all existing columns
						dataTable.Columns.Clear();

						// then add all required columns
						foreach (string property in mapOfHeaderProperties[tableName])
						{
							string name = property;
							if (mapOfSeeWebCatalogPropertyMappings.ContainsKey(name))
							{
								name = mapOfSeeWebCatalogPropertyMappings[name];
							}
							DataColumn dataColumn = dataTable.Columns.Add(name);
							dataColumn.Caption = property;
						}
					}
				}

				// Add desciption header
				if (includeDescriptionHeader)
				{
					// The row holds each column's name, or the feature name for unknown feature
					// ids. These cells are not counted in dicStillValidProperties, so a column
					// with only this cell is still dropped.
					DataRow dataRow = dataTable.NewRow();
					foreach (DataColumn dataColumn in dataTable.Columns)
					{
						string name = dataColumn.ColumnName.ToString();
						if (mapOfUnknownPropertiesNames.ContainsKey(name))
						{
							name = mapOfUnknownPropertiesNames[name];
						}
						dataRow[dataColumn.ColumnName.ToString()] = name;
					}
					dataTable.Rows.Add(dataRow);
				}

				// Records, per table, the columns that got at least one non-empty value from an
				// equipment.
				Dictionary<string, string> dicStillValidProperties = new Dictionary<string, string>();
				foreach (KeyValuePair<string, SeeDbEquipment> entry in mapOfSeeDbEquipments)
				{
					SeeDbEquipment seeDbEquipment = entry.Value;

					string equipmentClass = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.Class.ToString());
					if (equipmentClass == "")
					{
						equipmentClass = "Unknown";
					}
					string classMappingId = GetClassMappingId(equipmentClass);

					// Add only the equipments in this table
					if (classMappingId == tableName)
					{
						// The table name equals the equipment's class only when no class mapping exists,
						// so such classes are recorded as unknown with one sample part number.
						if (equipmentClass == tableName && !mapOfUnknownClasses.ContainsKey(tableName))
						{
							mapOfUnknownClasses.Add(tableName, entry.Key);
						}

						DataRow dataRow = dataTable.NewRow();
						foreach (DataColumn dataColumn in dataTable.Columns)
						{
							string propertyId = dataColumn.ColumnName.ToString();
							string value = seeDbEquipment.GetProperty(propertyId).Trim();
							// The Class cell shows the mapped table name, not the raw class;
							// 27371003 appears as Contactor under SeeElectricalBuilding.
							if (propertyId == SeeDbEquipment.DevicePropertyIds.Class.ToString())
							{
								value = classMappingId;
							}

							if (value != "")
							{
								if (outputFormatId == (int)SeeOutputFormatIds.SeeElectrical)
								{
									// basic conversions for some specific values for the output for SeeElectrical
									if (propertyId == SeeDbEquipment.DevicePropertyIds.Pinnumbers.ToString())
									{
										// SeeElectrical format needs a leading and trailing ','
										value += ",";
									}
									else if (propertyId == SeeDbEquipment.DevicePropertyIds.CableCoresColors.ToString())
									{
										value = value.Replace("-", ";");
									}
									else if (propertyId == SeeDbEquipment.DevicePropertyIds.CableCoresCrossSections.ToString())
									{
										string strNumberOfCableCores = seeDbEquipment.GetProperty(SeeDbEquipment.DevicePropertyIds.NumberOfCableCores.ToString());
										if (strNumberOfCableCores != "")
										{
											// Example: value 1.5 with NumberOfCableCores 3 becomes
											// 1.5;1.5;1.5. An empty core count leaves the value as
											// it is, and a non-numeric count throws.
											int numberOfCableCores = int.Parse(strNumberOfCableCores);
											List<string> cableCrossSectionList = new List<string>();
											for (int i = 0; i < numberOfCableCores; i++)
											{
												cableCrossSectionList.Add(value);
											}
											value = String.Join(";", cableCrossSectionList);
										}
									}
								}
								else if (outputFormatId == (int)SeeOutputFormatIds.SeeWebCatalog)
								{
									// basic conversions for some specific values for the output for SeeWebCatalog
									if (propertyId.StartsWith("Description"))
									{
										// StartsWith also matches DescriptionEN and the other
										// language columns, so all descriptions are upper-cased.
										value = value.ToUpper();
									}
								}
								else if (outputFormatId == (int)SeeOutputFormatIds.SeeElectricalBuilding)
								{
									// basic conversions for some specific values for the output for SeeElectricalBuilding
									if (propertyId == SeeDbEquipment.DevicePropertyIds.ResidualCurrentProtectionSensitivity.ToString())
									{
										// The value is read as a decimal number. For example, 30
										// becomes "0.03", with a 0.001 factor. Zero is treated as
										// missing.
										float fValue = float.Parse(value.Replace(",", "."), CultureInfo.InvariantCulture);
										if (fValue == 0)
										{
											value = ""; // value not valid
										}
										else
										{
											fValue = fValue * 0.001f;
											// ToString("0.00") rounds to two decimals in the
											// current culture, and a comma decimal separator is
											// then turned into a dot. 10 gives 0.01, while 4 gives
											// 0.004, which prints as 0.00.
											value = fValue.ToString("0.00").Replace(",", ".");
										}
									}
									else if (propertyId == SeeDbEquipment.DevicePropertyIds.BreakingCapacity.ToString())
									{
										float fValue = float.Parse(value.Replace(",", "."), CultureInfo.InvariantCulture);
										if (fValue == 0)
										{
											value = ""; // value not valid
										}
										else
										{
											// For example, 6 becomes "6000", with a 1000 factor.
											// Non-numeric text throws.
											fValue = fValue * 1000;
											value = fValue.ToString();
										}
									}
									else if (propertyId == SeeDbEquipment.DevicePropertyIds.MountingMethod.ToString())
									{
										if (value == "TS35" || value == "TS 35")
										{
											value = "DIN";
										}
									}
								}

								dataRow[propertyId] = value;

								// remember still valid properties
								if (!dicStillValidProperties.ContainsKey(propertyId))
								{
									dicStillValidProperties.Add(propertyId, "");
								}
							}
						}
						dataTable.Rows.Add(dataRow);
					}
				}

				// gather fixed and properties with no value in the current table
				List<string> removeProperties = new List<string>();
				// Collects every column without a recorded value, including columns taken from the
				// header list and unknown-property columns.
				foreach (DataColumn dataColumn in dataTable.Columns)
				{
					string value = dataColumn.ColumnName.ToString();
					if (!dicStillValidProperties.ContainsKey(value))
					{
						removeProperties.Add(value);
					}
				}

				// cleanup the datatable from fixed and properties with no value in the current table
				if (deleteEmptyColumns)
				{
					foreach (string value in removeProperties)
					{
						// Removing a column also removes its cell in the description row.
						dataTable.Columns.Remove(value);
					}
					dataTable.AcceptChanges();
				}

				// create seperate spreadsheet file for every table and remove the current table from the dataset
				if (multibleOutputFiles)
				{
					// Each table is written alone to the target's folder, named after the table
					// with invalid file characters removed and the target's extension, e.g.
					// CircuitBreaker plus that extension. The given file name itself is not
					// written. Clearing the DataSet keeps earlier tables out of the next file.
					string multibleFileName = Path.GetDirectoryName(fileName) + "\\" + SeeDbQueries.RemoveInvalidFileCharectors(tableName) + ext;
					if (ext == ".csv")
					{
						CsvFileReader.ExportCsvSpreadsheetFile(multibleFileName, dataSet);
					}
					else
					{
						SeeDbQueries seeDbQueries = new SeeDbQueries("");
						seeDbQueries.ExportXmlSpreadsheetFile(multibleFileName, dataSet, includeDescriptionHeader);
					}
					dataSet.Tables.Clear();
				}
			}

			// create spreadsheet file with all tables
			if (!multibleOutputFiles)
			{
				// Without split output, all tables go into the given file. CSV goes through
				// CsvFileReader; every other extension goes through ExportXmlSpreadsheetFile with
				// the description flag.
				if (ext == ".csv")
				{
					CsvFileReader.ExportCsvSpreadsheetFile(fileName, dataSet);
				}
				else
				{
					SeeDbQueries seeDbQueries = new SeeDbQueries("");
					seeDbQueries.ExportXmlSpreadsheetFile(fileName, dataSet, includeDescriptionHeader);
				}
			}
		}
	}
}
