using System;
using System.Collections.Generic;
using System.Xml;
using SeePropertyCard.Api.Extensions;

namespace SeePropertyCard.Api.Units
{
    /// <summary>
    /// Unit extension of the PropertyCard Framework 
    /// </summary>
    public class Unit
    { 
        #region private fields

        // See Properties
        string _UnitTypeAsText;
        string _DisplayUnitAsText;
        bool _IsFloatingEnabled;
        List<string> _CachedUnitList;
        int _BaseUnit;

        // Members
        bool _IsEnabled;
        EUnitType _UnitType;
        int _DisplayUnit;
         
        #endregion private fields
    
        #region public Properties

        /// <summary>
        /// Returns UnitType as string
        /// </summary>
        /// <remarks> 
        /// Set method is not allowed int case of byte swapping issues
        /// </remarks>
        public string  UnitTypeAsText
        {
            get{return _UnitTypeAsText; }
        }

        /// <summary>
        /// Returns or sets current DisplayUnit  as string
        /// </summary>
        /// <remarks> 
        /// For performance reasons use DisplayUnit Index by Set
        /// </remarks>
        public string DisplayUnitAsText
        { 
            get { return _DisplayUnitAsText; }
            // Looks up the index from the name, then stores the canonical name for that index
            // rather than the given text.
            set
            {
                _DisplayUnit =   UnitSupport.GetUnitIndexByUnitName(_UnitType, value); 
                _DisplayUnitAsText = UnitSupport.GetUnitName(_UnitType, _DisplayUnit); 
            }
        }

        /// <summary>
        /// Returns if or if not semantic type is floating 
        /// </summary>
        public bool IsFloating 
        {
            get { return _IsFloatingEnabled; }
        }
         
        /// <summary>
        /// Returns container of possible DisplayUnits as string
        /// </summary>
        public List<string>    DisplayUnits
        {
            get { return _CachedUnitList; }
        }
 
        /// <summary>
        /// Returns member of the DisplayUnit container as int
        /// These index is used for / by  DisplayUnit member, or
        /// the the 'Set' method of DisplayUnitAsText
        /// </summary>
        public int BaseUnit
        {
            get { return _BaseUnit; }
        }
  
        /// <summary>
        /// Returns current  <see cref="SeePropertyCard.Api.Units.EUnitType" /> 
        /// </summary> 
        public EUnitType UnitType
        {
            get { return _UnitType; }
            // Changing the type reloads the unit list and base index and resets the display unit
            // to the base unit, losing the previous choice.
            set
            {
                _UnitType = value;
                _CachedUnitList = UnitSupport.GetUnitsByType(value);
                _BaseUnit = UnitSupport.GetBaseUnitIndex(value);
               
                // Goes through the DisplayUnit setter so that the display text is recomputed for
                // the new type.
                DisplayUnit = _BaseUnit;  
                _UnitTypeAsText = UnitSupport.GetUnitTypeName(_UnitType);
            }
        }

        /// <summary>
        /// Returns or sets current display unit as int 
        /// </summary>
        public int DisplayUnit
        {
            get { return _DisplayUnit; }
            set
            {
                _DisplayUnit = value;                  
                _DisplayUnitAsText = UnitSupport.GetUnitName(_UnitType,  _DisplayUnit);
            }
        }

        #endregion public Properties


        #region public Methods

        /// <summary> Get current display unit as string </summary>
        public string GetUnitAsString()
        {
            return UnitSupport.GetUnitName(_UnitType, _DisplayUnit);
        }

        /// <summary> Set current display unit as string </summary>
        public void SetUnitFromString(string value)
        {
            DisplayUnit = UnitSupport.GetUnitIndexByUnitName(_UnitType, value);
        }

        /// <summary>
        /// Returns or sets a value indicating whether the value should be converted
        /// </summary> 
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { _IsEnabled = value; }
        }

        /// <summary>
        /// Creates an Unit value object using a specified enum value and unit type.
        /// </summary> 
        public static Unit Create<T>(bool isFloating)
                where T : struct, IConvertible
        {
            // Like the overload below, the type's Namespace must be the units namespace.
            if (typeof(T).Namespace != Namespace.Name)
            {
                throw new ArgumentException(String.Format("Enum type '{0}' is invalid.", typeof(T)));
            }

            // A default enum instance is its zero value, whose name picks the initial display
            // unit.
            object initialvalue = Activator.CreateInstance(typeof(T));
            EUnitType type = UnitSupport.GetUnitTypeFromXmlString(typeof(T).Name); 
            int  unitIndex =  UnitSupport.GetUnitIndexByUnitName(type, initialvalue.ToString());
            return new Unit(type, unitIndex, isFloating);
        }

        /// <summary>
        /// Creates an Unit value object using a specified enum value and unit type.
        /// </summary>
        /// <param name="value">The value.</param> 
        /// <returns>The unit value object.</returns>
        public static Unit Create<T>(T value, bool isFloating)
                where T : struct, IConvertible
        {
            if (typeof(T).Namespace != Namespace.Name)
            {
                throw new ArgumentException(String.Format("Enum type '{0}' is invalid.", typeof(T)));
            }

            int unitIndex = UnitSupport.GetUnitIndexByUnitName(UnitSupport.GetUnitTypeFromXmlString(typeof(T).Name), value.ToString());
            return new Unit(UnitSupport.GetUnitTypeFromXmlString(typeof(T).Name), unitIndex, isFloating);
        }

        #endregion public Methods
         
      
        #region internal Methods

        /// <summary>
        /// If the unit is enabled, then it writes the unit to XML.
        /// </summary> 
        internal  void OnSerialize(ref XmlElement element)
        {
            // Disabled units write nothing, so loading them sees empty attributes and stays
            // disabled.
            if (this.IsEnabled)
            { 
                element.XSetAttribute("UnitType", UnitSupport.GetUnitTypeName(_UnitType));
                element.XSetAttribute("DisplayUnit", UnitSupport.GetUnitName(_UnitType, _DisplayUnit));
            }
        }


        /// <summary>
        /// Deserialization: Tries to fill all values and defines unit as enabled if no exception occurs
        /// </summary> 
        internal void OnDeserialize(ref XmlElement element)
        {
            // Any lookup failure marks the unit disabled instead of propagating; a type of eUndefined
            // also counts as disabled.
            try
            {
                this.UnitType = UnitSupport.GetUnitTypeFromXmlString(element.XGetAttribute("UnitType", String.Empty));
                // UnitType must be set first, since its setter resets DisplayUnit to the base unit
                // before the stored unit is applied.
                this.DisplayUnit = UnitSupport.GetUnitIndexByUnitName(this.UnitType, element.XGetAttribute("DisplayUnit", String.Empty));
                this.IsEnabled = this.UnitType != EUnitType.eUndefined;
            }
            catch 
            {
                this.IsEnabled = false; 
            }
        }

        #endregion internal Methods
          
        #region constructor

        /// <summary>
        /// Default initializing constructor.
        /// </summary> 
        /// <param name="floating">floating if true. </param>
        public Unit( bool floating)
            : this(EUnitType.eUndefined, 0, floating)
        {
        }


        /// <summary>
        /// Initializes the <see cref="Unit"/> class.
        /// </summary> 
        /// <param name="unitType">Type of the unit.</param>
        /// <param name="displayUnit">The display unit.</param>
        /// <param name="floating">floating if true. </param>
        public Unit(EUnitType unitType, int displayUnit, bool floating )
        {
            // UnitType is set before DisplayUnit because its setter overwrites the display unit
            // with the base unit.
            this.UnitType = unitType;
            this.DisplayUnit = displayUnit;
            this._IsFloatingEnabled = floating;
        }

        #endregion constructor

        /// <summary>
        /// An Unit is convertable if the type is not 'undefined' or 'none' 
        /// </summary> 
        public bool IsConvertible
        {
            // Only eUndefined is excluded here.
            get { return this._UnitType != EUnitType.eUndefined; }
        } 

        public decimal ConvertToBase(decimal value)
        {
            return UnitConverter.ConvertToBase(value, _DisplayUnit, _UnitType);
        }

        public decimal ConvertFromBase(decimal value)
        {
            return UnitConverter.ConvertFromBase(value, _DisplayUnit, _UnitType);
        }

        /// <summary>
        /// Values pass through unchanged when the unit type is undefined.
        /// </summary>
        public decimal TryConvertToBase(decimal value)
        {
            return IsConvertible ? ConvertToBase(value) : value;
        }

        public decimal TryConvertFromBase(decimal value)
        {
            return IsConvertible ? ConvertFromBase(value) : value;
        }
    }
}
