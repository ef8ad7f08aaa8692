/*
 * Reads protection status and module-list XML into object graphs through IXmlSerializable; every
 * type here is read-only, and WriteXml throws NotSupportedException. Container readers share one
 * pattern: move to the element and return after a single Read if it is empty. Otherwise they step
 * inside, give each child to its own ReadXml while the current element name matches, and consume
 * the closing tag. Leaf readers copy attributes into properties, parsing numbers with
 * Int32.TryParse so missing or malformed values leave a property unchanged. Status (GENERAL, KEYS)
 * and ModulesList (BUNDLE, MODULES) are the roots.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SeeCommon.Infrastructure.Concrete;
using SeeCommon.Properties;


namespace SeeCommon.ProtectionCommon
{
    /// <summary>
    /// A module element that also carries leading and mandatory module lists; it reuses Module's
    /// attribute reading and inherits GetSchema and WriteXml from Module.
    /// </summary>
    [XmlRoot( ElementName="BUNDLE" )]
    public class Bundle : Module, IXmlSerializable
    {
        public static readonly string XmlElementName = "BUNDLE";


        public LeadingModules   LeadingModules      { get; set; }
        public MandatoryModules MandatoryModules    { get; set; }


        /// <summary>
        /// Both lists are created here, so callers get empty lists rather than null when the XML
        /// has no such child.
        /// </summary>
        public Bundle() : base()
        {
            this.LeadingModules   = new LeadingModules();
            this.MandatoryModules = new MandatoryModules();
        }


        /// <summary>
        /// Because Bundle lists IXmlSerializable again, interface calls reach this method; a call
        /// through a Module-typed reference runs Module.ReadXml instead.
        /// </summary>
        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            // Attributes have to be read while the reader is still on the start tag; after
            // ReadStartElement they are no longer the current element's.
            ReadModuleAttributes( reader );

            // A self-closing BUNDLE has no children, so one Read moves past it and both lists stay
            // empty.
            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();

            // Children are matched in fixed order, leading before mandatory. If mandatory comes
            // first, the leading list is skipped and ReadEndElement meets an element instead of
            // the end tag and throws.
            if ( reader.Name == LeadingModules.XmlElementName )
            {
                this.LeadingModules.ReadXml( reader );
            }
            if ( reader.Name == MandatoryModules.XmlElementName )
            {
                this.MandatoryModules.ReadXml( reader );
            }

            // Consumes the closing tag so the caller's reader sits on the next sibling.
            reader.ReadEndElement();
        }
    }


    /// <summary>
    /// One EDITION entry; ReadXml fills Id, Order, Name and Description from attributes.
    /// </summary>
    [XmlRoot( ElementName="EDITION" )]
    public class BundleEdition : IXmlSerializable
    {
        public static readonly string XmlElementName = "EDITION";

        public int    Id              { get; set; }
        public string Name            { get; set; }
        public string Description     { get; set; }
        public int    Order           { get; set; }
        public int    Version         { get; set; }


        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            int value;

            // Example: Id="7" sets Id to 7; Id="x" or no Id at all leaves it at its current value,
            // 0 on a new instance.
            if ( Int32.TryParse( reader.GetAttribute( "Id" ), out value ) )
            {
              this.Id = value;
            }
            if ( Int32.TryParse( reader.GetAttribute( "Order" ), out value ) )
            {
                this.Order = value;
            }

            // GetAttribute returns null for an absent attribute, so Name and Description can be
            // null.
            this.Name            = reader.GetAttribute( "Name" );
            this.Description     = reader.GetAttribute( "Description" );


            // The empty flag must be taken before Read, because Read moves off the start tag. For
            // a self-closing EDITION, Read alone finishes. For an open and close tag pair, Read
            // lands on the end tag, which ReadEndElement then consumes. Any child content would
            // make ReadEndElement throw.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if ( !isEmpty )
            {
                reader.ReadEndElement();
            }

        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// EDITION entries collected in document order.
    /// </summary>
    [XmlRoot( ElementName="EDITIONS" )]
    public class BundleEditions : IXmlSerializable
    {
        public static readonly string XmlElementName = "EDITIONS";

        public List<BundleEdition> List { get; set; }


        public BundleEditions()
        {
            this.List = new List<BundleEdition>();
        }


        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();
            // Each BundleEdition.ReadXml leaves the reader on the next sibling, so the loop ends
            // at the first node not named EDITION, normally the closing EDITIONS tag.
            while ( reader.Name == BundleEdition.XmlElementName )
            {
                var edition = new BundleEdition();
                edition.ReadXml( reader );
                this.List.Add( edition );
            }
            reader.ReadEndElement();

        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Reads only elements named MODULE; each becomes a plain Module, never a Bundle.
    /// </summary>
    [XmlRoot( ElementName="MODULES_LEADING" )]
    public class LeadingModules : IXmlSerializable
    {
        public static readonly string XmlElementName = "MODULES_LEADING";

        public List<Module> List { get; set; }


        public LeadingModules()
        {
            this.List = new List<Module>();
        }


        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();
            // The Module reader consumes the whole element, which is what lets the while condition
            // see the next sibling.
            while ( reader.Name == Module.XmlElementName )
            {
                var module = new Module();
                module.ReadXml( reader );
                this.List.Add( module );
            }
            reader.ReadEndElement();
        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Same reading rules as LeadingModules; only the element name differs, and that name is what
    /// Bundle matches on.
    /// </summary>
    [XmlRoot( ElementName="MODULES_MANDATORY" )]
    public class MandatoryModules : IXmlSerializable
    {
        public static readonly string XmlElementName = "MODULES_MANDATORY";

        public List<Module> List { get; set; }

        public MandatoryModules()
        {
            this.List = new List<Module>();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();
            while ( reader.Name == Module.XmlElementName )
            {
                var module = new Module();
                module.ReadXml( reader );
                this.List.Add( module );
            }
            reader.ReadEndElement();
        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Root of a module-list document: an optional BUNDLE followed by an optional MODULES block.
    /// </summary>
    [XmlRoot( ElementName="ELVOTOR_PROTECTION_MODULES_LIST" )]
    public class ModulesList : IXmlSerializable
    {
        public static readonly string XmlElementName = "ELVOTOR_PROTECTION_MODULES_LIST";


        public Bundle  Bundle   { get; set; }
        public Modules Modules  { get; set; }


        /// <summary>
        /// Nothing is pre-created here, unlike Status: Bundle and Modules stay null when their
        /// elements are absent, so callers must check for null.
        /// </summary>
        public ModulesList()
        {
        }


        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();

            // BUNDLE has to precede MODULES for both to be read; any other element at this level
            // makes the final ReadEndElement throw.
            if ( reader.Name == Bundle.XmlElementName )
            {
                this.Bundle = new Bundle();
                this.Bundle.ReadXml( reader );
            }

            if ( reader.Name == Modules.XmlElementName )
            {
                this.Modules = new Modules();
                this.Modules.ReadXml( reader );
            }
            reader.ReadEndElement();
        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// Flat GENERAL element: four YES/NO flags, a numeric profile id and three text attributes.
    /// </summary>
    [XmlRoot( ElementName="GENERAL" )]
    public class GeneralInfo : IXmlSerializable
    {
        public static readonly string XmlElementName = "GENERAL";
        public bool   GlobalProtectionActive    { get; set; }
        public bool   MergeModeActive           { get; set; }
        public bool   FlexGlobalVariables       { get; set; }
        public bool   BundlePossible            { get; set; }
        public string ApplicationId             { get; set; }

        public int    BundleProfileId           { get; set; }
        public string BundleProfileName         { get; set; }
        public string BundleProfileDescription  { get; set; }



        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            int value = 0;
            bool bValue = false;

            if ( Int32.TryParse( reader.GetAttribute( "BundleProfileId" ), out value ) )
            {
              this.BundleProfileId = value;
            }
            // Flags go through the private TryParse below, not bool.TryParse, so text such as true
            // or 1 is rejected and the flag keeps its current value.
            if ( TryParse( reader.GetAttribute( "GlobalProtectionActive" ), out bValue ) )
            {
                this.GlobalProtectionActive = bValue;
            }
            if ( TryParse( reader.GetAttribute( "MergeModeActive" ), out bValue ) )
            {
                this.MergeModeActive = bValue;
            }
            if ( TryParse( reader.GetAttribute( "FlexGlobalVariables" ), out bValue ) )
            {
                this.FlexGlobalVariables = bValue;
            }
            if ( TryParse( reader.GetAttribute( "BundlePossible" ), out bValue ) )
            {
                this.BundlePossible = bValue;
            }

            // These three stay null when their attributes are absent.
            this.ApplicationId              = reader.GetAttribute( "ApplicationId" );
            this.BundleProfileName          = reader.GetAttribute( "BundleProfileName" );
            this.BundleProfileDescription   = reader.GetAttribute( "BundleProfileDescription" );

            // Same leaf ending as EDITION: works for self-closing and empty open/close forms,
            // throws if there is child content.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if ( !isEmpty )
            {
                reader.ReadEndElement();
            }
        }


        /// <summary>
        /// Case-insensitive YES/NO parser: YES gives true and NO gives false, both reporting
        /// success; null, empty or any other text reports failure with result false. Example: "yes"
        /// gives true with success, "1" gives false with failure.
        /// </summary>
        private bool TryParse( string text, out bool result )
        {
            result = false;
            if ( String.IsNullOrEmpty( text ) )
            {
                return false;
            }

            if ( text.ToUpper() == "YES" )
            {
                result = true;
                return true;
            }
            if ( text.ToUpper() == "NO" )
            {
                return true;
            }

            return false;
        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// One protection key; every attribute is kept as raw text, including numeric-looking ones such
    /// as Order and KeyVersion, and absent attributes become null.
    /// </summary>
    [XmlRoot( ElementName="KEY" )]
    public class Key : IXmlSerializable
    {
        public static readonly string XmlElementName = "KEY";

        public string Order                         { get; set; }
        public string KeyIdentifier                 { get; set; }
        public string KeyType                       { get; set; }
        public string KeyTypeDescription            { get; set; }
        public string ProgrammingType               { get; set; }
        public string ProgrammingTypeDescription    { get; set; }
        public string KeyVersion                    { get; set; }
        public string KeyLanguage                   { get; set; }
        public string KeyLanguageDescription        { get; set; }
        public string KeyTrade                      { get; set; }
        public string KeyTradeDescription           { get; set; }
        public string PCLicenseCode                 { get; set; }
        public string ProgrammingDate               { get; set; }
        public string DriverVersion                 { get; set; }        
        
        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            this.Order                      = reader.GetAttribute( "Order" );
            this.KeyIdentifier              = reader.GetAttribute( "KeyIdentifier" );
            this.KeyType                    = reader.GetAttribute( "KeyType" );
            this.KeyTypeDescription         = reader.GetAttribute( "KeyTypeDescription" );
            this.ProgrammingType            = reader.GetAttribute( "ProgrammingType" );
            this.ProgrammingTypeDescription = reader.GetAttribute( "ProgrammingTypeDescription" );
            this.KeyVersion                 = reader.GetAttribute( "KeyVersion" );
            this.KeyLanguage                = reader.GetAttribute( "KeyLanguage" );
            this.KeyLanguageDescription     = reader.GetAttribute( "KeyLanguageDescription" );
            this.KeyTrade                   = reader.GetAttribute( "KeyTrade" );
            this.KeyTradeDescription        = reader.GetAttribute( "KeyTradeDescription" );
            this.PCLicenseCode              = reader.GetAttribute( "PCLicenseCode" );
            this.ProgrammingDate            = reader.GetAttribute( "ProgrammingDate" );
            this.DriverVersion              = reader.GetAttribute( "DriverVersion" );


            // Takes the flag before Read moves off the start tag; only attribute-only KEY elements
            // are accepted.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if ( !isEmpty )
            {
                reader.ReadEndElement();
            }

        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// KEY entries in document order; Status.MainKey takes the first.
    /// </summary>
    [XmlRoot( ElementName="KEYS" )]
    public class Keys : IXmlSerializable
    {
        public static readonly string XmlElementName = "KEYS";

        public List<Key> List { get; set; }


        public Keys()
        {
            this.List = new List<Key>();
        }


        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();
            // Each Key.ReadXml consumes its element, so the loop stops at the first non-KEY node.
            while ( reader.Name == Key.XmlElementName )
            {
                var module = new Key();
                module.ReadXml( reader );
                this.List.Add( module );
            }
            reader.ReadEndElement();
        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// One licensed module read from MODULE attributes; also the base of Bundle, which adds child
    /// lists.
    /// </summary>
    [XmlRoot( ElementName="MODULE" )]
    public class Module : IXmlSerializable
    {
        public static readonly string XmlElementName =      "MODULE";
        /// <summary>
        /// Attribute names for the two borrowing values, read in ReadModuleAttributes.
        /// </summary>
        public static readonly string XmlBorrowFeature =    "BorrowFeature";
        public static readonly string XmlBorrowFeaturePeriod = "BorrowFeaturePeriod";


        public int    Id                    { get; set; }
        /// <summary>
        /// Read-only alias that always returns Id.
        /// </summary>
        public int    ModuleId              => Id;
        /// <summary>
        /// True only for instances of Bundle.
        /// </summary>
        public bool   IsBundle              => this is Bundle;
        public string Name                  { get; set; }
        public bool   Present               { get; set; }
        public int    ExpirationYear        { get; set; }
        public int    ExpirationMonth       { get; set; }
        public int    ExpirationDay         { get; set; }
        public int    ExpirationHour        { get; set; }
        public int    ExpirationMin         { get; set; }
        public int    Level                 { get; set; }
        public int    Pages                 { get; set; }
        public string KeyIdentifier         { get; set; }
        public int    KeyType               { get; set; }
        public int    Status                { get; set; }
        public string BorrowingFeature      { get; set; }
        public string BorrowingFeaturePeriod { get; set; }
        public ModuleType Type              { get; set; }
        public bool   DelayFeature          { get; set; }


        /// <summary>
        /// Year, month and day all zero mean a permanent license; otherwise the date is formatted
        /// with the current culture's short pattern. Hour and minute are ignored.
        /// </summary>
        public string GetExpirationDate()
        {
            try
            {
                if ( this.ExpirationYear == 0 && this.ExpirationMonth == 0 && this.ExpirationDay == 0 )
                {
                    return Resources.Protection_Permanent;
                }
                else
                {
                    // The DateTime constructor throws ArgumentOutOfRangeException for impossible
                    // parts, such as month 13 or year 0, which sends control to the catch.
                    return new DateTime( this.ExpirationYear, this.ExpirationMonth, this.ExpirationDay ).ToShortDateString();
                }
            }
            catch ( Exception ex )
            {
                // Logs the three raw parts with the exception and returns the not-available text
                // instead of rethrowing.
                var logger = new SeeLogWrapper();
                string message = "Year:" + this.ExpirationYear + " Month:" + this.ExpirationMonth + " Day:" + this.ExpirationDay;
                logger.Log( message, ex );
                return Resources.Protection_NotAvailable;
            }
        }


        /// <summary>
        /// Only Ids 0, 10 and 23 have graded levels; every other Id reports the full level whatever
        /// Level holds. Example: Id 10 with Level 2 gives LicenseLvl_3; Id 5 with Level 2 gives
        /// Full; Id 0 with Level 9 gives Undefined.
        /// </summary>
        public string GetLevel()
        {
            string strLevel = Resources.Security_ProtectionKey_LicenseLvl_Full;
            if ( this.Id == 0 || this.Id == 10 || this.Id == 23 )
            {
                // Levels 0 to 6 map to the resource texts numbered one higher.
                switch ( this.Level )
                {
                    case 0: strLevel = Resources.Security_ProtectionKey_LicenseLvl_1;
                        break;
                    case 1: strLevel = Resources.Security_ProtectionKey_LicenseLvl_2;
                        break;
                    case 2: strLevel = Resources.Security_ProtectionKey_LicenseLvl_3;
                        break;
                    case 3: strLevel = Resources.Security_ProtectionKey_LicenseLvl_4;
                        break;
                    case 4: strLevel = Resources.Security_ProtectionKey_LicenseLvl_5;
                        break;
                    case 5: strLevel = Resources.Security_ProtectionKey_LicenseLvl_6;
                        break;
                    case 6: strLevel = Resources.Security_ProtectionKey_LicenseLvl_7;
                        break;
                    default: strLevel = Resources.Security_ProtectionKey_LicenseLvl_Undefined;
                        break;
                }
            }
            return strLevel;
        }


        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            // Attributes are read before Read moves off the start tag.
            this.ReadModuleAttributes( reader );

            // Leaf ending: any child element inside MODULE would make ReadEndElement throw.
            bool isEmpty = reader.IsEmptyElement;
            reader.Read();
            if ( !isEmpty )
            {
                reader.ReadEndElement();
            }
        }


        /// <summary>
        /// Load the XML Module attributes
        /// </summary>
        protected void ReadModuleAttributes( XmlReader reader )
        {
            // Must run while the reader is on the MODULE or BUNDLE start tag, since GetAttribute
            // reads the current element. A numeric attribute is applied only when it parses, so an
            // absent or malformed one leaves the property as it was.
            int value;

            if ( Int32.TryParse( reader.GetAttribute( "Id" ), out value ) )
            {
              this.Id = value;
            }

            this.Name = reader.GetAttribute( "Name" );

            if ( Int32.TryParse( reader.GetAttribute( "Present" ), out value ) )
            {
                // Only exactly 1 counts as present: Present="2" gives false, Present="x" leaves
                // the value unchanged.
                this.Present = (value==1);
            }
            if ( Int32.TryParse( reader.GetAttribute( "ExpirationYear" ), out value ) )
            {
                this.ExpirationYear = value;
            }
            if ( Int32.TryParse( reader.GetAttribute( "ExpirationMonth" ), out value ) )
            {
                this.ExpirationMonth = value;
            }
            if ( Int32.TryParse( reader.GetAttribute( "ExpirationDay" ), out value ) )
            {
                this.ExpirationDay = value;
            }
            if ( Int32.TryParse( reader.GetAttribute( "ExpirationHour" ), out value ) )
            {
                this.ExpirationHour = value;
            }
            if ( Int32.TryParse( reader.GetAttribute( "ExpirationMin" ), out value ) )
            {
                this.ExpirationMin = value;
            }
            if ( Int32.TryParse( reader.GetAttribute( "Level" ), out value ) )
            {
                this.Level = value;
            }
            if ( Int32.TryParse( reader.GetAttribute( "Pages" ), out value ) )
            {
                this.Pages = value;
            }

            this.KeyIdentifier = reader.GetAttribute( "KeyIdentifier" );
            if ( Int32.TryParse( reader.GetAttribute( "KeyType" ), out value ) )
            {
                this.KeyType = value;
            }

            if ( Int32.TryParse( reader.GetAttribute( "Status" ), out value ) )
            {
                this.Status = value;
            }

            if ( Int32.TryParse( reader.GetAttribute( "Type" ), out value ) )
            {
                // Values from 0 up to but not including ModuleType.Last are cast; anything else,
                // such as -1 or Last itself, becomes ModuleType.Unknown.
                this.Type = ( value < (int)ModuleType.Last && value >= 0 ) ? (ModuleType)value : ModuleType.Unknown;
            }

            if ( Int32.TryParse( reader.GetAttribute( "DelayFeature" ), out value ) )
            {
                // Same rule as Present: only 1 means true.
                this.DelayFeature = (value == 1);
            }

            // Borrowing values stay raw strings and are null when their attributes are absent.
            this.BorrowingFeature        = reader.GetAttribute( XmlBorrowFeature );
            this.BorrowingFeaturePeriod  = reader.GetAttribute( XmlBorrowFeaturePeriod );
        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }
    }


    /// <summary>
    /// MODULE list under MODULES, read the same way as the leading and mandatory lists.
    /// </summary>
    [XmlRoot( ElementName="MODULES" )]
    public class Modules : IXmlSerializable
    {
        public static readonly string XmlElementName = "MODULES";

        public List<Module> List { get; set; }


        public Modules()
        {
            this.List = new List<Module>();
        }


        public XmlSchema GetSchema()
        {
            return null;
        }


        public void ReadXml( XmlReader reader )
        {
            reader.MoveToContent();

            if ( reader.IsEmptyElement )
            {
                reader.Read();
                return;
            }
            reader.ReadStartElement();
            while ( reader.Name == Module.XmlElementName )
            {
                var module = new Module();
                module.ReadXml( reader );
                this.List.Add( module );
            }
            reader.ReadEndElement();
        }


        public void WriteXml( XmlWriter writer )
        {
            throw new NotSupportedException();
        }


    }


  /// <summary>
  /// Root of a protection status document: GENERAL followed by KEYS.
  /// </summary>
  [XmlRoot( ElementName = "ELVOTOR_PROTECTION_STATUS" )]
  public class Status : IXmlSerializable
  {
    public static readonly string XmlElementName = "ELVOTOR_PROTECTION_STATUS";

    public GeneralInfo  GeneralInfo     { get; set; }
    public Keys         Keys            { get; set; }

    /// <summary>
    /// First key in document order, or null when no KEY element was read.
    /// </summary>
    public Key          MainKey
    {
      get
      {
        if ( this.Keys.List.Count > 0 )
        {
          return this.Keys.List[0];
        }
        return null;
      }
    }

    /// <summary>
    /// Both children are created up front, so GeneralInfo and Keys are non-null after construction
    /// even if the XML lacks them, which MainKey relies on.
    /// </summary>
    public Status() :  base()
    {
      this.GeneralInfo  = new GeneralInfo();
      this.Keys         = new Keys();
    }


    public XmlSchema GetSchema()
    {
      return null;
    }


    public void ReadXml( XmlReader reader )
    {
      reader.MoveToContent();

      if ( reader.IsEmptyElement )
      {
        reader.Read();
        return;
      }
      reader.ReadStartElement();

      // GENERAL must come before KEYS; any other element at this level makes the final
      // ReadEndElement throw.
      if ( reader.Name == GeneralInfo.XmlElementName )
      {
        this.GeneralInfo.ReadXml( reader );
      }

      if ( reader.Name == Keys.XmlElementName )
      {
        this.Keys.ReadXml( reader );
      }

      reader.ReadEndElement();
    }


    public void WriteXml( XmlWriter writer )
    {
      throw new NotSupportedException();
    }
  }
}
