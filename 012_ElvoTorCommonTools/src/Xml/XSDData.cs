/*
 * Flattens an XML schema loaded from a path or URI into one schema with no xs:include entries, and
 * pairs a schema reader with an optional target namespace for the validator. NormalizeXmlSchema
 * compiles the schema into a set, passes the first compiled schema to BuildIncludeFreeXmlSchema,
 * and writes the returned schema to the writer. The builder copies the schema-level settings and
 * the global components of the compiled tables into a new schema's Items. It then carries over
 * every external reference that is not an include.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;

namespace ElvoTor.CommonTools.Xml
{
  public class XSDData
  {
    public readonly TextReader XsdDataReader;
    public readonly string TargetNamespace;
    /// <summary>
    /// The default null lets XmlSchemaSet.Add take the schema's own targetNamespace attribute.
    /// </summary>
    public XSDData(TextReader dataReader, string ns = null)
    {
      XsdDataReader = dataReader;
      TargetNamespace = ns;
    }
  }

  public class XsdSchemaNormalizer
  {
    /// <summary>
    /// Normalizes an xml schema by writing a copy of it that defines no includes.
    /// </summary>
    public static bool NormalizeXmlSchema(string url, TextWriter writer)
    {
      bool done = false;
      try
      {        
        var xmlSchemaSet = new XmlSchemaSet();
        //Set text reader
        var xtr = new System.Xml.XmlTextReader(url);

        xmlSchemaSet.Add(null, xtr);
        xmlSchemaSet.Compile();
        if (xmlSchemaSet.IsCompiled)
        {
         // Only the first schema the set yields is written; any other schema in the set is left
         // out.
         XmlSchema schema = xmlSchemaSet.Schemas()
          .Cast<XmlSchema>()
          .FirstOrDefault();

          if (schema != null)
          {
            // Write new schema
            XmlSchemaIncludeNormalizer.BuildIncludeFreeXmlSchema(schema).Write(writer);
            
            done = true;
          }
        }        
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.ToString());
        return done;
      }
      return done;
    }
  }

  public class XmlSchemaIncludeNormalizer
  {
    /// <summary>
    /// Builds an XML schema that has all elements of included schemas without defining any includes.
    /// </summary>
    public static XmlSchema BuildIncludeFreeXmlSchema(XmlSchema inSch)
    {
      var outSch = new XmlSchema();

      AddSchema(outSch, inSch);

      return outSch;
    }

    private static void AddSchema(XmlSchema outSch, XmlSchema add)
    {
      
      outSch.AttributeFormDefault = add.AttributeFormDefault;
      outSch.BlockDefault = add.BlockDefault;
      outSch.ElementFormDefault = add.ElementFormDefault;
      outSch.FinalDefault = add.FinalDefault;
      outSch.Id = add.Id;
      outSch.TargetNamespace = add.TargetNamespace; 

      outSch.Version = add.Version;

      AddTableToSchema(outSch, add.AttributeGroups);
      AddTableToSchema(outSch, add.Attributes);
      AddTableToSchema(outSch, add.Elements);
      AddTableToSchema(outSch, add.Groups);
      AddTableToSchema(outSch, add.Notations);
      AddTableToSchema(outSch, add.SchemaTypes);

      for (var i = 0; i < add.Includes.Count; i++)
      {
        // Imports and redefines are XmlSchemaExternal but not XmlSchemaInclude, so they stay as
        // references in the output.
        if (!(add.Includes[i] is XmlSchemaInclude))
        {
          outSch.Includes.Add(add.Includes[i]);
        }
      }
    }

    private static void AddTableToSchema(XmlSchema outSch, XmlSchemaObjectTable table)
    {
      var iter = table.GetEnumerator();

      while (iter.MoveNext())
      {
        // The table enumerates key/value pairs keyed by qualified name; only the schema object
        // itself is added.
        outSch.Items.Add((XmlSchemaObject)iter.Value);
      }
    }
  }
}
