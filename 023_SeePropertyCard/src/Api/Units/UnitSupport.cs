using System;
using System.Collections.Generic;
using System.Linq;

namespace SeePropertyCard.Api.Units
{
    /// <summary>
    /// Names and indices of the units of each EUnitType. A unit's index is its value in the enum of
    /// that quantity (Length, Weight, ...); its name is the enum member written as shown ("m3/h"
    /// for m3_h, "in" for inch, "°C" for oC). The XML name of a type is the quantity enum's name
    /// ("Length"). The base unit is the one UnitConverter converts without change.
    /// </summary>
    public static class UnitSupport
    {
        private static readonly Dictionary<EUnitType, Type> _Quantities = new Dictionary<EUnitType, Type>
        {
            { EUnitType.eTime, typeof(Time) },
            { EUnitType.eFrequency, typeof(Frequency) },
            { EUnitType.eLinearMass, typeof(LinearMass) },
            { EUnitType.eLinearResistivity, typeof(LinearResistivity) },
            { EUnitType.eFlowVolume, typeof(FlowVolume) },
            { EUnitType.eForce, typeof(Force) },
            { EUnitType.eWeight, typeof(Weight) },
            { EUnitType.eResistance, typeof(Resistance) },
            { EUnitType.eTorque, typeof(Torque) },
            { EUnitType.eArea, typeof(Area) },
            { EUnitType.eElectricPotential, typeof(ElectricPotential) },
            { EUnitType.eAngle, typeof(Angle) },
            { EUnitType.eElectricCurrent, typeof(ElectricCurrent) },
            { EUnitType.eTemperature, typeof(Temperature) },
            { EUnitType.eEach, typeof(Each) },
            { EUnitType.eInductance, typeof(Inductance) },
            { EUnitType.ePower, typeof(Power) },
            { EUnitType.eLength, typeof(Length) },
            { EUnitType.eVolume, typeof(Volume) },
            { EUnitType.eCapacitance, typeof(Capacitance) },
            { EUnitType.eLinearCapacitor, typeof(LinearCapacitor) },
        };

        private static string DisplayName(string memberName)
        {
            switch (memberName)
            {
                case "inch": return "in";
                case "o": return "°";
                case "oC": return "°C";
                case "oF": return "°F";
            }
            return memberName.Replace('_', '/');
        }

        /// <summary>
        /// Unit names of the type in index order; empty for eUndefined.
        /// </summary>
        public static List<string> GetUnitsByType(EUnitType unitType)
        {
            Type quantity;
            if (!_Quantities.TryGetValue(unitType, out quantity))
                return new List<string>();
            return Enum.GetValues(quantity).Cast<object>()
                .OrderBy(v => Convert.ToInt32(v))
                .Select(v => DisplayName(Enum.GetName(quantity, v)))
                .ToList();
        }

        public static string GetUnitName(EUnitType unitType, int unit)
        {
            List<string> units = GetUnitsByType(unitType);
            if (unit >= 0 && unit < units.Count)
                return units[unit];
            return string.Empty;
        }

        /// <summary>
        /// Accepts the shown name or the enum member name; an unknown name throws.
        /// </summary>
        public static int GetUnitIndexByUnitName(EUnitType unitType, string name)
        {
            Type quantity;
            if (!_Quantities.TryGetValue(unitType, out quantity))
                return 0;
            List<string> units = GetUnitsByType(unitType);
            int index = units.IndexOf(name);
            if (index >= 0)
                return index;
            foreach (object v in Enum.GetValues(quantity))
            {
                if (Enum.GetName(quantity, v) == name)
                    return Convert.ToInt32(v);
            }
            throw new ArgumentException(string.Format("Unit '{0}' is not a unit of {1}.", name, GetUnitTypeName(unitType)));
        }

        public static int GetBaseUnitIndex(EUnitType unitType)
        {
            Type quantity;
            if (!_Quantities.TryGetValue(unitType, out quantity) || unitType == EUnitType.eEach)
                return 0;
            foreach (object v in Enum.GetValues(quantity))
            {
                int index = Convert.ToInt32(v);
                if (UnitConverter.ConvertToBase(1m, index, unitType) == 1m &&
                    UnitConverter.ConvertToBase(10m, index, unitType) == 10m)
                    return index;
            }
            return 0;
        }

        /// <summary>
        /// "Length" for eLength; "Undefined" for eUndefined.
        /// </summary>
        public static string GetUnitTypeName(EUnitType unitType)
        {
            Type quantity;
            if (_Quantities.TryGetValue(unitType, out quantity))
                return quantity.Name;
            return "Undefined";
        }

        /// <summary>
        /// Inverse of GetUnitTypeName; also accepts the EUnitType member name ("eLength"). An empty
        /// text is eUndefined, an unknown one throws.
        /// </summary>
        public static EUnitType GetUnitTypeFromXmlString(string text)
        {
            if (string.IsNullOrEmpty(text) || text == "Undefined")
                return EUnitType.eUndefined;
            foreach (KeyValuePair<EUnitType, Type> kvp in _Quantities)
            {
                if (kvp.Value.Name == text || kvp.Key.ToString() == text)
                    return kvp.Key;
            }
            throw new ArgumentException(string.Format("Unit type '{0}' is unknown.", text));
        }
    }
}
