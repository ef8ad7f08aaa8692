/*
 * Lists the string values naming component types; like the attribute keys they start with "$", and
 * the abstract class holds only constants.
 */
using System;


namespace PelvaVel
{
    public abstract class SeeComponentType
    {
        public const String Component           = "$Component";
        public const String Cabinet             = "$Cabinet";
        /// <summary>
        /// Several values contain spaces, such as "$Cable channel" and "$PLC Main", so a type
        /// string has to carry the same spacing; "$CableChannel" is a different string.
        /// </summary>
        public const String CableChannel        = "$Cable channel";
        public const String Rail                = "$Rail";
        public const String Terminal            = "$Terminal";
        public const String PLCMain             = "$PLC Main";
        public const String RelayCoil           = "$Relay Coil";
        public const String MountingPlate       = "$Mounting Plate";
        public const String EquipmentCenter     = "$Equipment Center";
        public const String EquipmentInterface  = "$Equipment Interface";
        public const String EquipmentReference  = "$Equipment Reference";
        public const String IntegrationArea     = "$Integration Area";
        public const String TerminalStop        = "$Terminal Stop";
        public const String TerminalSeparator   = "$Terminal Separator";
        public const String Connector           = "$Connector";
        public const String Clip                = "$Clip";
        public const String Mechanical          = "$Mechanical";
        public const String MacroReference      = "$Macro Reference";
        public const String BusBar              = "$BusBar";
        public const String BoltNut             = "$BoltNut";
    }
}
