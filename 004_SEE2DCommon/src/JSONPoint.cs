/*
 * Plain coordinate pair serialized as the X and Y attributes of a point element; XmlSerializer
 * uses the parameterless constructor.
 */
using Ser = System.Xml.Serialization;

namespace SEE2DCommon
{
   /// <summary>
   /// JSON Point Class
   /// </summary>
   public class JsonPoint
   {
      /// <remarks/>
      [Ser.XmlAttribute("X")]
      public double X { get; set; }

      /// <remarks/>
      [Ser.XmlAttribute("Y")]
      public double Y { get; set; }

       public JsonPoint()
       {

       }

       public JsonPoint(double x, double y)
       {
           X = x;
           Y = y;
       }
   }
}
