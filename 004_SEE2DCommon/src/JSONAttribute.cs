using System;
using Runtime = System.Runtime;
using Ser = System.Xml.Serialization;

namespace SEE2DCommon
{
   /// <summary>
   /// Class for an Attribute
   /// </summary>
   public class JsonAttribute : IDisposable
   {
      /// <summary>
      /// Attribute Name
      /// </summary>
      [Ser.XmlAttribute("Name")]
      public String name { get; set; }

      /// <summary>
      /// Attribute Value
      /// </summary>
      [Ser.XmlText]
      public String value { get; set; }

      /// <summary>
      /// Constructor
      /// </summary>
      public JsonAttribute()
      {

      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="name">Name of Attribute</param>
      /// <param name="value">Value of Attribute</param>
      public JsonAttribute(String name, String value)
      {
          // No validation; a null name or value is stored as given.
          this.name = name;
          // The value is written as the element's text content.
          this.value = value;
      }

      #region Methods

      /// <summary>
      /// Dispose Object
      /// </summary>
      public void Dispose()
      {

      }
      #endregion
   }
}
