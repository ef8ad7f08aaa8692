/*
 * Holds the tag names, attribute names and marker values shared by the reader and writer, so both
 * sides of the format use the same text. The nested Blocks class holds the element name for each
 * block kind; the reader picks a block class from these names and the writer picks a tag from
 * them. The fields are public static and not readonly, so any code can reassign them, and a change
 * then affects reading and writing alike.
 */
using System;

namespace SeeCommon.FormatDefinition
{
    class XMLNames
    {
        //Général
        public static string PossibleValue = "PossibleValue";
        public static string Name = "Name";
        public static string Type = "Type";
        public static string Code = "Code";
        public static string Order = "Order";
        public static string Value = "Value";
        public static string Editable = "Editable";
        /// <summary>
        /// Two boolean spellings are used: Yes/No for the counter flags and the FG separator,
        /// True/False for Editable and the Value of boolean properties.
        /// </summary>
        public static string Yes = "Yes";
        public static string No = "No";
        public static string True = "True";
        public static string False = "False";

        public static string MaxValue = "MaxValue";
        public static string MinValue = "MinValue";
        public static string SpinValue = "SpinValue";
        public static string DigitProperty = "DigitProperty";
        public static string ZeroFillingProperty = "ZeroFillingProperty";
        public static string TranslateCounterProperty = "TranslateCounterProperty";
        public static string FreeTextProperty = "FreeTextProperty";
        public static string ScriptTextProperty = "ScriptTextProperty";
        public static string FiltrationProperty = "FiltrationProperty";
        public static string ComboProperty = "ComboProperty";
        public static string FGProperty = "FGProperty";
        public static string MaxLevel = "MaxLevel";
        public static string CounterParamProperty = "CounterParamProperty";
        public static string Level = "Level";
        public static string MaxUse = "MaxUse";
        public static string MinUse = "MinUse";
        public static string UseSeparator = "UseSeparator";
        /// <summary>
        /// Marker for an unbounded MaxUse, which the reader stores as -1.
        /// </summary>
        public static string Infinite = "INF";
        /// <summary>
        /// The reader takes the first element with this tag as the root, and the writer creates the
        /// root with it.
        /// </summary>
        public static string XMLMainNode = "ELVOTOR_FORMAT_BLOCKS";
        public static string XSDversion = "XSDversion";
        public static string XSDversionValue = "4.00";
        /// <summary>
        /// Marker for FG Level 0, written for 0 and read back as 0.
        /// </summary>
        public static string AllLevels = "All";

        public static string CounterParam_WireType = "WireType";
        public static string CounterParam_Gauge = "Gauge";
        public static string CounterParam_PartNumber = "PartNumber";
        public static string CounterParam_ColorRequirement = "ColorRequirement";
        public static string CounterParam_Segregation = "Segregation";
        public static string CounterParam_Net = "Net";
        public static string CounterParam_Harness = "Harness";
        public static string CounterParam_FunctionalGroup = "FunctionalGroup";
        public static string CounterParam_UserAttribute = "UserAttribute";
        public static string CounterParam_UserAttributeName = "UserAttributeName";
        
        /// <summary>
        /// FormatName holds the same text as Name.
        /// </summary>
        public static string FormatName = "Name";
        public static string FormatDescription = "Description";

        /// <summary>
        /// Block element names; the reader compares tag names against them and the writer uses them
        /// both as tag and as Type attribute.
        /// </summary>
        internal class Blocks
        {
            public static string Digit = "DigitBlock";
            public static string Param = "ParamBlock";
            public static string Text = "TextBlock";
            public static string Combo = "ComboBlock";
            public static string FG = "FGBlock";
            public static string CableOrder = "CableOrderBlock";
        }

    }
}
