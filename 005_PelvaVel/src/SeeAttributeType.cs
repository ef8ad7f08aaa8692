/*
 * Collects the string keys of component attributes, each starting with "$". The class is abstract
 * and holds only constants, so it cannot be created directly and serves purely as a holder for
 * these names.
 */
using System;


namespace PelvaVel
{
    public abstract class SeeAttributeType
    {
        public const String Function = "$Function";
        public const String Location = "$Location";
        public const String Product = "$Product";
        public const String Description = "$Description";
        public const String Equipment = "$Equipment";
        public const String EquipmentClass = "$EquipmentClass";
        public const String Manufacturer = "$Manufacturer";
        public const String ComponentType = "$ComponentType";
        public const String ChannelOccupation = "$ChannelOccupation";
        public const String ChannelAreaSize = "$ChannelAreaSize";
        public const String ChannelDensityFactor = "$ChannelDensityFactor";
        /// <summary>
        /// The constant name and its value differ: ChannelSegregationCode maps to
        /// "$SegregationCode", without the Channel part, so stored attributes carry the shorter
        /// key.
        /// </summary>
        public const String ChannelSegregationCode = "$SegregationCode";
        public const String NumberPrefix = "$NumberPrefix";
        public const String DrillStartPosition = "$DrillStartPosition";
        public const String DrillPatternDistance = "$DrillPatternDistance";
        public const String DrillRepeatTimes = "$DrillRepeatTimes";
        public const String DrillDiameter = "$DrillDiameter";
        public const String DrillToolType = "$DrillToolType";
        public const String DrillSymmetric = "$DrillSymmetric";
        public const String MountingSpace = "$MountingSpace";
        public const String NotInList = "$NotInList";
        public const String Scalable = "$Scalable";
        public const String RailMarginLeft = "$RailMarginLeft";
        public const String RailMarginRight = "$RailMarginRight";
        public const String CablePassthrough = "$CablePassthrough";
        public const String Main = "$Main";
        public const String AutoCreateTerminal = "$AutoCreateTerminal";
        public const String DirectLink = "$DirectLink";
        public const String WorkInstruction = "$WorkInstruction";
        /// <summary>
        /// Likewise DimensionText holds the shortened key "$DimText"; code matching attribute names
        /// has to compare against the value, not the constant's name.
        /// </summary>
        public const String DimensionText = "$DimText";
        public const String MacroPath = "$MacroPath";
        public const String SymbolName = "$SymbolName";
        public const String SymbolDiskName = "$SymbolDiskName";
        public const String PartIndex = "$PartIndex";
        public const String PartsCount = "$PartsCount";
        public const String BusbarKFactorTable = "$BusbarKFactorTable";
    }
}
