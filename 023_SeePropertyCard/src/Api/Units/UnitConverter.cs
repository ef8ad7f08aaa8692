/*
 * Converts decimal quantities between named measurement units and one base unit for each physical
 * kind, for example metres for length, kilograms for weight, degrees for angle and kilovolts for
 * electric potential. Callers that hold a unit as a plain int plus an EUnitType call ConvertToBase
 * or ConvertFromBase. These cast the int to the matching unit enum and pass it to a typed
 * ToBaseValue or FromBaseValue overload. In each overload pair, one side multiplies or divides by
 * a factor and the other applies the opposite operation, so the two undo each other up to decimal
 * rounding. The factors are static readonly decimals in base units, and several are built from one
 * another.
 */
namespace SeePropertyCard.Api.Units
{
    using System;

    /// <summary>
    /// Every member is static and the fields are never reassigned after initialization, so the
    /// class keeps no changing state and calls do not depend on each other's order.
    /// </summary>
    public class UnitConverter
    {
        /// <summary>
        /// Pi at decimal precision. Only the Angle overloads read it, to convert between radians
        /// and the degree base.
        /// </summary>
        public static readonly decimal Pi = 3.14159265358979323846m;

        #region Масштабные коэффициенты

        /// <summary>
        /// Scale factors shared by the unit tables below. Each one multiplies a value in the
        /// prefixed unit to give the unprefixed unit.
        /// </summary>
        public static readonly decimal PrefixMili = 0.001m;

        public static readonly decimal PrefixKilo = 1000;

        /// <summary>
        /// Static field initializers run in textual order. PrefixKilo must therefore stay above
        /// this line; otherwise PrefixMega would read it as 0 and become 0. The same rule applies
        /// to every derived field below, such as Yard from Foot or Ounce from Pound.
        /// </summary>
        public static readonly decimal PrefixMega = PrefixKilo * PrefixKilo;

        public static readonly decimal PrefixCent = 100;
        #endregion

        #region Длина

        /// <summary>
        /// Length factors are expressed in metres, so Meter is 1 and the other factors give how
        /// many metres one unit holds.
        /// </summary>
        public static readonly decimal Meter = 1;

        public static readonly decimal Centimeter = Meter * PrefixCent;

        public static readonly decimal Milimeter = Meter * PrefixMili;

        public static readonly decimal Kilometer = Meter * PrefixKilo;

        /// <summary>
        /// The imperial length chain starts from 0.3048 m. It gives Yard = 0.9144, Inch = 0.0254
        /// (exact in decimal) and Mile = 0.9144 × 1760 = 1609.344.
        /// </summary>
        public static readonly decimal Foot = 0.3048m;

        public static readonly decimal Yard = Foot * 3;

        public static readonly decimal Inch = Foot / 12;

        public static readonly decimal Mile = Yard * 1760;
        #endregion

        #region Масса

        /// <summary>
        /// Mass factors are expressed in kilograms. Pound is 0.45359237 kg, and Ounce = Pound / 16
        /// = 0.028349523125 kg.
        /// </summary>
        public static readonly decimal Kilogram = 1;

        public static readonly decimal Pound = 0.45359237m;

        public static readonly decimal Ounce = Pound / 16;
        #endregion

        #region Объем

        /// <summary>
        /// Volume factors are expressed in litres, because Volume.gal multiplies by Gallon to reach
        /// the Volume.L base. Derived values: CubicInch = 3.785411784 / 231 = 0.016387064, Pint =
        /// 0.473176473, Quart = 0.946352946.
        /// </summary>
        public static readonly decimal Gallon = 3.785411784m;

        public static readonly decimal CubicInch = Gallon / 231;

        public static readonly decimal Pint = Gallon / 8;

        public static readonly decimal Quart = Gallon / 4;
        #endregion

        #region Время

        /// <summary>
        /// Time factors are expressed in seconds. Minute is 60 and Hour is 3600.
        /// </summary>
        public static readonly decimal Second = 1;

        public static readonly decimal Millisecond = Second * PrefixMili;

        public static readonly decimal Minute = Second * 60;

        public static readonly decimal Hour = Minute * 60;
        #endregion

        /// <summary>
        /// Standard gravity in m/s². Force and Torque multiply or divide by it to move between
        /// kilogram-force or pound-force and newton-based units.
        /// </summary>
        public static readonly decimal GravityAccel = 9.80665m;

        /// <summary>
        /// Kilograms per metre in one pound per inch: 0.45359237 / 0.0254 ≈ 17.858.
        /// LinearMass.lb_in uses it, and OuncePerInch is one sixteenth of it.
        /// </summary>
        public static readonly decimal PoundPerInch = Pound / Inch;

        public static readonly decimal OuncePerInch = Ounce / Inch;

        /// <summary>
        /// Cubic metres in one cubic yard: 0.9144³ = 0.764554857984. FlowVolume.yd3_h uses it.
        /// </summary>
        public static readonly decimal CubicYard = Yard * Yard * Yard;

        /// <summary>
        /// Converts a value from the unit given as an int to the base unit of unitType. The int is
        /// cast to the enum for that kind without a range check. An int with no matching case in
        /// the typed overload throws ArgumentOutOfRangeException there, naming unit. Example:
        /// (5400, (int)Time.s, eTime) returns 5400.
        /// </summary>
        public static decimal ConvertToBase(decimal value, int unit, EUnitType unitType)
        {
            switch (unitType)
            {
                case EUnitType.eTime:
                    return ToBaseValue(value, (Time)unit);
                case EUnitType.eFrequency:
                    return ToBaseValue(value, (Frequency)unit);
                case EUnitType.eLinearMass:
                    return ToBaseValue(value, (LinearMass)unit);
                case EUnitType.eLinearResistivity:
                    return ToBaseValue(value, (LinearResistivity)unit);
                case EUnitType.eFlowVolume:
                    return ToBaseValue(value, (FlowVolume)unit);
                case EUnitType.eForce:
                    return ToBaseValue(value, (Force)unit);
                case EUnitType.eWeight:
                    return ToBaseValue(value, (Weight)unit);
                case EUnitType.eResistance:
                    return ToBaseValue(value, (Resistance)unit);
                case EUnitType.eTorque:
                    return ToBaseValue(value, (Torque)unit);
                case EUnitType.eArea:
                    return ToBaseValue(value, (Area)unit);
                case EUnitType.eElectricPotential:
                    return ToBaseValue(value, (ElectricPotential)unit);
                case EUnitType.eAngle:
                    return ToBaseValue(value, (Angle)unit);
                case EUnitType.eElectricCurrent:
                    return ToBaseValue(value, (ElectricCurrent)unit);
                case EUnitType.eTemperature:
                    return ToBaseValue(value, (Temperature)unit);
                case EUnitType.eInductance:
                    return ToBaseValue(value, (Inductance)unit);
                case EUnitType.ePower:
                    return ToBaseValue(value, (Power)unit);
                case EUnitType.eLength:
                    return ToBaseValue(value, (Length)unit);
                case EUnitType.eVolume:
                    return ToBaseValue(value, (Volume)unit);
                case EUnitType.eCapacitance:
                    return ToBaseValue(value, (Capacitance)unit);
                case EUnitType.eLinearCapacitor:
                    return ToBaseValue(value, (LinearCapacitor)unit);
                // Count quantities have no unit scale, so the value passes through unchanged.
                case EUnitType.eEach:
                    return value;
                // Any EUnitType without a case above, including values outside the enum, throws
                // instead of returning an unconverted number.
                default:
                    throw new ArgumentOutOfRangeException(nameof(unitType));
            }
        }

        /// <summary>
        /// Converts a base-unit value back into the unit given as an int. It mirrors ConvertToBase
        /// dispatch for dispatch, so ConvertFromBase(ConvertToBase(v, u, t), u, t) returns v up to
        /// decimal rounding.
        /// </summary>
        public static decimal ConvertFromBase(decimal value, int unit, EUnitType unitType)
        {
            switch (unitType)
            {
                case EUnitType.eTime:
                    return FromBaseValue(value, (Time)unit);
                case EUnitType.eFrequency:
                    return FromBaseValue(value, (Frequency)unit);
                case EUnitType.eLinearMass:
                    return FromBaseValue(value, (LinearMass)unit);
                case EUnitType.eLinearResistivity:
                    return FromBaseValue(value, (LinearResistivity)unit);
                case EUnitType.eFlowVolume:
                    return FromBaseValue(value, (FlowVolume)unit);
                case EUnitType.eForce:
                    return FromBaseValue(value, (Force)unit);
                case EUnitType.eWeight:
                    return FromBaseValue(value, (Weight)unit);
                case EUnitType.eResistance:
                    return FromBaseValue(value, (Resistance)unit);
                case EUnitType.eTorque:
                    return FromBaseValue(value, (Torque)unit);
                case EUnitType.eArea:
                    return FromBaseValue(value, (Area)unit);
                case EUnitType.eElectricPotential:
                    return FromBaseValue(value, (ElectricPotential)unit);
                case EUnitType.eAngle:
                    return FromBaseValue(value, (Angle)unit);
                case EUnitType.eElectricCurrent:
                    return FromBaseValue(value, (ElectricCurrent)unit);
                case EUnitType.eTemperature:
                    return FromBaseValue(value, (Temperature)unit);
                case EUnitType.eInductance:
                    return FromBaseValue(value, (Inductance)unit);
                case EUnitType.ePower:
                    return FromBaseValue(value, (Power)unit);
                case EUnitType.eLength:
                    return FromBaseValue(value, (Length)unit);
                case EUnitType.eVolume:
                    return FromBaseValue(value, (Volume)unit);
                case EUnitType.eCapacitance:
                    return FromBaseValue(value, (Capacitance)unit);
                case EUnitType.eLinearCapacitor:
                    return FromBaseValue(value, (LinearCapacitor)unit);
                // eUndefined and eEach both return the value unchanged.
                case EUnitType.eUndefined:
                case EUnitType.eEach:
                    return value;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unitType));
            }
        }

        /// <summary>
        /// Seconds are the base. Example: 90 in Time.mn gives 90 × 60 = 5400.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Time unit)
        {
            switch (unit)
            {
                case Time.ms:
                    return value * Millisecond;
                case Time.s:
                    return value;
                case Time.mn:
                    return value * Minute;
                case Time.h:
                    return value * Hour;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Divides by the seconds per unit. Example: 7200 s in Time.h gives 7200 / 3600 = 2. A
        /// division that does not terminate, such as 1 / 3600, is rounded to decimal's 28–29
        /// significant digits.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Time unit)
        {
            switch (unit)
            {
                case Time.ms:
                    return value / Millisecond;
                case Time.s:
                    return value;
                case Time.mn:
                    return value / Minute;
                case Time.h:
                    return value / Hour;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Hertz is the base. MHz multiplies by 1,000,000. A result beyond decimal's range of about
        /// 7.9 × 10²⁸ throws OverflowException, so a MHz value over roughly 7.9 × 10²² cannot be
        /// converted.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Frequency unit)
        {
            switch (unit)
            {
                case Frequency.Hz:
                    return value;
                case Frequency.kHz:
                    return value * PrefixKilo;
                case Frequency.MHz:
                    return value * PrefixMega;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        public static decimal FromBaseValue(decimal value, Frequency unit)
        {
            switch (unit)
            {
                case Frequency.Hz:
                    return value;
                case Frequency.kHz:
                    return value / PrefixKilo;
                case Frequency.MHz:
                    return value / PrefixMega;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Kilograms per metre is the base. g_m divides by the literal 1000. Example: 2 lb_in gives
        /// 2 × 17.858 ≈ 35.716 kg/m.
        /// </summary>
        public static decimal ToBaseValue(decimal value, LinearMass unit)
        {
            switch (unit)
            {
                case LinearMass.g_m:
                    return value / 1000;
                case LinearMass.kg_m:
                    return value;
                case LinearMass.lb_in:
                    return value * PoundPerInch;
                case LinearMass.oz_in:
                    return value * OuncePerInch;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// The inverse of the kg/m conversion: g_m multiplies by 1000, and the imperial units
        /// divide by their kg/m factor.
        /// </summary>
        public static decimal FromBaseValue(decimal value, LinearMass unit)
        {
            switch (unit)
            {
                case LinearMass.g_m:
                    return value * 1000;
                case LinearMass.kg_m:
                    return value;
                case LinearMass.lb_in:
                    return value / PoundPerInch;
                case LinearMass.oz_in:
                    return value / OuncePerInch;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Ohms per metre is the base. A per-length value scales inversely with the length, so
        /// ohm_km divides by 1000 and ohm_ft divides by Foot. Example: 1 ohm_ft gives 1 / 0.3048 ≈
        /// 3.2808 ohm/m.
        /// </summary>
        public static decimal ToBaseValue(decimal value, LinearResistivity unit)
        {
            switch (unit)
            {
                case LinearResistivity.ohm_m:
                    return value;
                case LinearResistivity.ohm_km:
                    return value / 1000;
                case LinearResistivity.ohm_ft:
                    return value / Foot;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Multiplies by the length, because resistance per longer unit is larger. Example: 1 ohm/m
        /// gives 0.3048 ohm_ft.
        /// </summary>
        public static decimal FromBaseValue(decimal value, LinearResistivity unit)
        {
            switch (unit)
            {
                case LinearResistivity.ohm_m:
                    return value;
                case LinearResistivity.ohm_km:
                    return value * 1000;
                case LinearResistivity.ohm_ft:
                    return value * Foot;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Cubic metres per hour is the base. Example: 10 yd3_h gives 10 × 0.764554857984 =
        /// 7.64554857984 m³/h.
        /// </summary>
        public static decimal ToBaseValue(decimal value, FlowVolume unit)
        {
            switch (unit)
            {
                case FlowVolume.m3_h:
                    return value;
                case FlowVolume.yd3_h:
                    return value * CubicYard;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        public static decimal FromBaseValue(decimal value, FlowVolume unit)
        {
            switch (unit)
            {
                case FlowVolume.m3_h:
                    return value;
                case FlowVolume.yd3_h:
                    return value / CubicYard;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Decanewtons are the base, so daN passes through. One kilogram-force is 9.80665 N, and
        /// the factor 0.1 turns newtons into decanewtons. Example: 10 kgF gives 10 × 0.1 × 9.80665
        /// = 9.80665 daN. lbf uses the pound mass in kg in place of Kilogram.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Force unit)
        {
            switch (unit)
            {
                case Force.daN:
                    return value;
                case Force.kgF:
                    return value * 0.1m * (Kilogram * GravityAccel);
                case Force.lbf:
                    return value * 0.1m * (Pound * GravityAccel);
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// The inverse of the decanewton conversion: multiplying by 10 gives newtons, then dividing
        /// by mass × gravity gives force units. Example: 9.80665 daN gives 10 kgF.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Force unit)
        {
            switch (unit)
            {
                case Force.daN:
                    return value;
                case Force.kgF:
                    return value * 10 / (Kilogram * GravityAccel);
                case Force.lbf:
                    return value * 10 / (Pound * GravityAccel);
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Kilograms are the base. g divides by PrefixKilo. Example: 16 oz gives 16 ×
        /// 0.028349523125 = 0.45359237 kg.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Weight unit)
        {
            switch (unit)
            {
                case Weight.g:
                    return value / PrefixKilo;
                case Weight.kg:
                    return value;
                case Weight.lb:
                    return value * Pound;
                case Weight.oz:
                    return value * Ounce;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        public static decimal FromBaseValue(decimal value, Weight unit)
        {
            switch (unit)
            {
                case Weight.g:
                    return value * PrefixKilo;
                case Weight.kg:
                    return value;
                case Weight.lb:
                    return value / Pound;
                case Weight.oz:
                    return value / Ounce;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Ohms are the base. Each prefixed unit multiplies by its scale factor: kohm by 1000, mohm
        /// by 0.001, MOhms by 1,000,000.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Resistance unit)
        {
            switch (unit)
            {
                case Resistance.ohm:
                    return value;
                case Resistance.kohm:
                    return value * PrefixKilo;
                case Resistance.mohm:
                    return value * PrefixMili;
                case Resistance.MOhms:
                    return value * PrefixMega;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Divides by the same factors. Example: 2,500,000 ohm in MOhms gives 2.5.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Resistance unit)
        {
            switch (unit)
            {
                case Resistance.ohm:
                    return value;
                case Resistance.kohm:
                    return value / PrefixKilo;
                case Resistance.mohm:
                    return value / PrefixMili;
                case Resistance.MOhms:
                    return value / PrefixMega;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Newton-metres are the base. daNm multiplies by 10, and kgfm multiplies by standard
        /// gravity, so 1 kgfm gives 9.80665 Nm.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Torque unit)
        {
            switch (unit)
            {
                case Torque.Nm:
                    return value;
                case Torque.daNm:
                    return value * 10;
                case Torque.kgfm:
                    return value * GravityAccel;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// The inverse of the torque conversion. Example: 98.0665 Nm gives 10 kgfm.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Torque unit)
        {
            switch (unit)
            {
                case Torque.Nm:
                    return value;
                case Torque.daNm:
                    return value / 10;
                case Torque.kgfm:
                    return value / GravityAccel;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Square metres are the base. Metric areas use literal divisors (10,000 cm² or 1,000,000
        /// mm² per m²), while imperial areas multiply by the squared length factor. Example: 1 ft2
        /// gives 0.09290304 m².
        /// </summary>
        public static decimal ToBaseValue(decimal value, Area unit)
        {
            switch (unit)
            {
                case Area.m2:
                    return value;
                case Area.cm2:
                    return value / 10000;
                case Area.mm2:
                    return value / 1000000;
                case Area.ft2:
                    return value * (Foot * Foot);
                case Area.yd2:
                    return value * (Yard * Yard);
                case Area.in2:
                    return value * (Inch * Inch);
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Divides by the squared length factors and multiplies by the metric literals. Example: 1
        /// m² gives 10,000 cm2.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Area unit)
        {
            switch (unit)
            {
                case Area.m2:
                    return value;
                case Area.cm2:
                    return value * 10000;
                case Area.mm2:
                    return value * 1000000;
                case Area.ft2:
                    return value / (Foot * Foot);
                case Area.yd2:
                    return value / (Yard * Yard);
                case Area.in2:
                    return value / (Inch * Inch);
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Kilovolts are the base, so smaller units divide down. Example: 230 V gives 0.23 kV, and
        /// 500 mV gives 0.0005 kV.
        /// </summary>
        public static decimal ToBaseValue(decimal value, ElectricPotential unit)
        {
            switch (unit)
            {
                case ElectricPotential.kV:
                    return value;
                case ElectricPotential.V:
                    return value / 1000;
                case ElectricPotential.mV:
                    return value / 1000000;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Multiplies back up from kilovolts. Example: 0.4 kV gives 400 V.
        /// </summary>
        public static decimal FromBaseValue(decimal value, ElectricPotential unit)
        {
            switch (unit)
            {
                case ElectricPotential.kV:
                    return value;
                case ElectricPotential.V:
                    return value * 1000;
                case ElectricPotential.mV:
                    return value * 1000000;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Degrees are the base, marked by the enum member o. Radians are multiplied by 180 / Pi.
        /// Example: Pi rad gives 180 up to decimal rounding.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Angle unit)
        {
            switch (unit)
            {
                case Angle.o:
                    return value;
                case Angle.rad:
                    return value * 180 / UnitConverter.Pi;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Degrees to radians. Example: 90 gives 90 × Pi / 180 ≈ 1.5708 rad. Multiplying before
        /// dividing keeps more of decimal's precision than the reverse order.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Angle unit)
        {
            switch (unit)
            {
                case Angle.o:
                    return value;
                case Angle.rad:
                    return value * UnitConverter.Pi / 180;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Amperes are the base. mA divides by 1000, so 250 mA gives 0.25 A.
        /// </summary>
        public static decimal ToBaseValue(decimal value, ElectricCurrent unit)
        {
            switch (unit)
            {
                case ElectricCurrent.A:
                    return value;
                case ElectricCurrent.mA:
                    return value / 1000;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Amperes are multiplied back by 1000 for mA.
        /// </summary>
        public static decimal FromBaseValue(decimal value, ElectricCurrent unit)
        {
            switch (unit)
            {
                case ElectricCurrent.A:
                    return value;
                case ElectricCurrent.mA:
                    return value * 1000;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Celsius is the base. Fahrenheit needs an offset as well as a factor, so 0 does not map
        /// to 0. The constant is 5/9 rounded to decimal precision. Example: 212 gives (212 − 32) ×
        /// 5/9 ≈ 100, and 32 gives exactly 0.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Temperature unit)
        {
            switch (unit)
            {
                case Temperature.oC:
                    return value;
                case Temperature.oF:
                    return 0.5555555555555555555555555556m * (value - 32);
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Applies F = 1.8 × C + 32. Example: 100 gives 212. Because the other direction uses a
        /// rounded 5/9, a round trip can differ in the last decimal digits.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Temperature unit)
        {
            switch (unit)
            {
                case Temperature.oC:
                    return value;
                case Temperature.oF:
                    return 1.8m * value + 32;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Henries are the base. mH multiplies by PrefixMili, so 40 mH gives 0.04 H.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Inductance unit)
        {
            switch (unit)
            {
                case Inductance.H:
                    return value;
                case Inductance.mH:
                    return value * PrefixMili;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Dividing by PrefixMili (0.001) multiplies by 1000. Example: 0.04 H gives 40 mH.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Inductance unit)
        {
            switch (unit)
            {
                case Inductance.H:
                    return value;
                case Inductance.mH:
                    return value / PrefixMili;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Watts are the base. kW multiplies by 1000, so 1.5 kW gives 1500 W.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Power unit)
        {
            switch (unit)
            {
                case Power.W:
                    return value;
                case Power.kW:
                    return value * PrefixKilo;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Watts are divided by 1000 for kW.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Power unit)
        {
            switch (unit)
            {
                case Power.W:
                    return value;
                case Power.kW:
                    return value / PrefixKilo;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Metres are the base. km uses the Kilometer factor, while dm, cm and mm divide by literal
        /// 10, 100 and 1000. Imperial units multiply by their metre factors. Example: 2 mi gives 2
        /// × 1609.344 = 3218.688 m.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Length unit)
        {
            switch (unit)
            {
                case Length.m:
                    return value;
                case Length.km:
                    return value * Kilometer;
                case Length.dm:
                    return value / 10;
                case Length.cm:
                    return value / 100;
                case Length.mm:
                    return value / 1000;
                case Length.mi:
                    return value * Mile;
                case Length.yd:
                    return value * Yard;
                case Length.ft:
                    return value * Foot;
                case Length.inch:
                    return value * Inch;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// The inverse of the metre conversion. Example: 1 m gives 1 / 0.0254 ≈ 39.37 inch, which
        /// is rounded because the division does not terminate.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Length unit)
        {
            switch (unit)
            {
                case Length.m:
                    return value;
                case Length.km:
                    return value / Kilometer;
                case Length.dm:
                    return value * 10;
                case Length.cm:
                    return value * 100;
                case Length.mm:
                    return value * 1000;
                case Length.mi:
                    return value / Mile;
                case Length.yd:
                    return value / Yard;
                case Length.ft:
                    return value / Foot;
                case Length.inch:
                    return value / Inch;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Litres are the base. cm3 and mL both divide by 1000, so 250 mL and 250 cm3 each give
        /// 0.25 L. US units multiply by their litre factors, so 2 gal gives 7.570823568 L.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Volume unit)
        {
            switch (unit)
            {
                case Volume.L:
                    return value;
                case Volume.cm3:
                    return value / 1000;
                case Volume.dl:
                    return value / 10;
                case Volume.gal:
                    return value * Gallon;
                case Volume.in3:
                    return value * CubicInch;
                case Volume.mL:
                    return value / 1000;
                case Volume.pt:
                    return value * Pint;
                case Volume.qt:
                    return value * Quart;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// The inverse of the litre conversion. cm3 and mL both multiply by 1000. Example:
        /// 0.946352946 L gives 1 qt.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Volume unit)
        {
            switch (unit)
            {
                case Volume.L:
                    return value;
                case Volume.cm3:
                    return value * 1000;
                case Volume.dl:
                    return value * 10;
                case Volume.gal:
                    return value / Gallon;
                case Volume.in3:
                    return value / CubicInch;
                case Volume.mL:
                    return value * 1000;
                case Volume.pt:
                    return value / Pint;
                case Volume.qt:
                    return value / Quart;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Microfarads are the base. pF divides by 1,000,000, so 4700 pF gives 0.0047 µF.
        /// </summary>
        public static decimal ToBaseValue(decimal value, Capacitance unit)
        {
            switch (unit)
            {
                case Capacitance.µF:
                    return value;
                case Capacitance.pF:
                    return value / 1000000;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Microfarads are multiplied by 1,000,000 for pF.
        /// </summary>
        public static decimal FromBaseValue(decimal value, Capacitance unit)
        {
            switch (unit)
            {
                case Capacitance.µF:
                    return value;
                case Capacitance.pF:
                    return value * 1000000;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Microfarads per metre is the base. As with LinearResistivity, a per-foot value is
        /// divided by Foot. Example: 0.3048 µF_ft gives 1 µF/m.
        /// </summary>
        public static decimal ToBaseValue(decimal value, LinearCapacitor unit)
        {
            switch (unit)
            {
                case LinearCapacitor.µF_m:
                    return value;
                case LinearCapacitor.µF_ft:
                    return value / Foot;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }

        /// <summary>
        /// Multiplies by Foot to express the per-metre value per foot. Example: 1 µF/m gives 0.3048
        /// µF_ft.
        /// </summary>
        public static decimal FromBaseValue(decimal value, LinearCapacitor unit)
        {
            switch (unit)
            {
                case LinearCapacitor.µF_m:
                    return value;
                case LinearCapacitor.µF_ft:
                    return value * Foot;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
        }
    }
}
