/*
 * Validates XML given as a string, a file or an XDocument against one or more XSD schemas given as
 * strings, files or readers. Every entry point except the obsolete one ends in the XDocument
 * overload taking XSDData. That overload builds a schema set and validates. On failure it
 * validates once more through an XmlReader, so that messages and line numbers land in static lists
 * exposed by the LastValidation properties. Missing files or empty input return false. Exceptions
 * raised while parsing, loading schemas or validating surface as XmlValidationException with a
 * generic message and the cause as inner exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using ElvoTor.CommonTools.Properties;

namespace ElvoTor.CommonTools.Xml
{
  public class XmlValidator
  {
    private const string GenericErrorMessage = "An error has occurred.";
    /// <summary>
    /// The lists are static, so they describe only the most recent call through the XSDData
    /// overload anywhere in the process, and calls on different threads share them.
    /// </summary>
    private static List<string> lastValidationErrors = new List<string>();
    private static List<string> lastValidationWarnings = new List<string>();
    private static List<Tuple<string, int>> lastValidationErrorsAndLine = new List<Tuple<string, int>>();

    public bool IsValid { get; private set; }

    /// <summary>
    /// Exposes the list itself, not a copy, so its content changes with the next validation.
    /// </summary>
    public static IEnumerable<string> LastValidationErrors
    {
      get { return lastValidationErrors; }
    }

    public static IEnumerable<string> LastValidationWarnings
    {
      get { return lastValidationWarnings; }
    }

    /// <summary>
    /// it returns error messages and line number
    /// </summary>
    public static IEnumerable<Tuple<string, int>> LastValidationErrorsAndLine
    {
      get { return lastValidationErrorsAndLine; }
    }
                
    [Obsolete]
    public static bool ValidateXML(string aXmlToValidate, string validationSchema, Action<string> onFailLogHandler = null)
    {
      using (var validationSchemaReader = new StringReader(validationSchema))
      {
        var xmlSchemaSet = new XmlSchemaSet();

        try
        {
          // A null target namespace means the schema's own targetNamespace attribute is used.
          xmlSchemaSet.Add(null, XmlReader.Create(validationSchemaReader));
        }
        catch (Exception ex)
        {
          if (onFailLogHandler != null)
          {
            onFailLogHandler(ex.Message);
          }
          return false;
        }

        bool errors = false;
        XDocument doc = null;
        try
        {
          doc = XDocument.Parse(aXmlToValidate);
        }
        catch (Exception ex)
        {
          if (onFailLogHandler != null)
          {
            onFailLogHandler(ex.Message);
          }
          return false;
        }

        // Warnings reach this handler too, so a schema warning alone makes the result false.
        doc.Validate(xmlSchemaSet, (o, e) =>
        {
          errors = true;
          if (onFailLogHandler != null)
          {
            onFailLogHandler(e.Message);
          }
        },

        // Whether or not to add any default attributes
        // defined in the XSD to the XDocument
        true);

        return !errors;
      }
    }

    public static bool ValidateXmlFileFromSchemeString(string xmlFile,
                                                       string xmlSchemeString,
                                                       ValidationEventHandler validationHandler = null)
    {
      // A missing file returns false before the static lists are cleared, so they still hold the
      // previous call's messages.
      if (!File.Exists(xmlFile))
      {
        return false;
      }

      TextReader xmlSchemaString = new StringReader(xmlSchemeString);
      var xmlStreams = new List<TextReader>() { xmlSchemaString };

      return ValidateXMLByXmlFile(xmlFile, xmlStreams, validationHandler);
    }

    public static bool ValidateXmlFileFromSchemeFile(string xmlFile,
                                                       string xmlSchemeFile,
                                                       ValidationEventHandler validationHandler = null)
    {
      // Both files must exist; otherwise false is returned with no exception.
      if (!File.Exists(xmlFile) || !File.Exists(xmlSchemeFile))
      {
        return false;
      }

      TextReader xmlSchemaString = new StreamReader(xmlSchemeFile);
      var xmlStreams = new List<TextReader>() { xmlSchemaString };

      return ValidateXMLByXmlFile(xmlFile, xmlStreams, validationHandler);
    }

    public static bool ValidateXmlStringFromSchemeString(string xmlDataString,
                                                         string xmlSchemeString,
                                                         ValidationEventHandler validationHandler = null)
    {
      // Null or empty XML returns false; malformed XML comes back as XmlValidationException from
      // the parse.
      if (string.IsNullOrEmpty(xmlDataString))
      {
        return false;
      }

      TextReader xmlSchemaString = new StringReader(xmlSchemeString);
      var xmlStreams = new List<TextReader>() { xmlSchemaString };

      return ValidateXMLByXmlString(xmlDataString, xmlStreams, validationHandler);
    }

    public static bool ValidateXmlStringFromSchemeStringsArray(string xmlDataString,
                                                         string[] xmlSchemeStrings,
                                                         ValidationEventHandler validationHandler = null)
    {
      bool isValid;
      // Null or empty XML, or a null schema array, returns false without validating.
      if (!string.IsNullOrEmpty(xmlDataString) && xmlSchemeStrings != null)
      {
        var xmlStreams = new List<TextReader>();
        try
        {
          foreach (var scheme in xmlSchemeStrings)
          {
            TextReader xmlSchemeStream = new StringReader(scheme);
            xmlStreams.Add(xmlSchemeStream);
          }

          isValid = ValidateXMLByXmlString(xmlDataString, xmlStreams, validationHandler);
        }
        finally
        {
          // The finally disposes each schema reader even when validation throws.
          foreach (TextReader xmlStream in xmlStreams)
          {
            if (xmlStream != null)
            {
              xmlStream.Dispose();
            }
          }
        }
      }
      else
      {
        return false;
      }

      return isValid;
    }

    public static bool ValidateXmlFileFromSchemeStringsArray(string xmlFile,
                                                       string[] xmlSchemeStrings,
                                                       ValidationEventHandler validationHandler = null)
    {
      bool isValid;
      if (File.Exists(xmlFile) && xmlSchemeStrings != null)
      {
        var xmlStreams = new List<TextReader>();
        try
        {
          foreach (var scheme in xmlSchemeStrings)
          {
            TextReader xmlSchemeStream = new StringReader(scheme);
            xmlStreams.Add(xmlSchemeStream);
          }
          isValid = ValidateXMLByXmlFile(xmlFile, xmlStreams, validationHandler);
        }
        finally
        {
          foreach (TextReader xmlStream in xmlStreams)
          {
            if (xmlStream != null)
            {
              xmlStream.Dispose();
            }
          }
        }
      }
      else
      {
        return false;
      }

      return isValid;
    }        

    public static bool ValidateXMLByXmlString(string xmlString, IEnumerable<TextReader> xsdContentReaders, ValidationEventHandler validationHandler = null)
    {
      try
      {
        return ValidateXMLByXDocument(XDocument.Parse(xmlString), xsdContentReaders, validationHandler);
      }
      catch (XmlValidationException)
      {
        // An XmlValidationException is rethrown as is, so it is not wrapped a second time; any
        // other exception, a parse error included, is wrapped once.
        throw;
      }
      catch (Exception ex)
      {        
        throw new XmlValidationException(GenericErrorMessage, ex);
      }
    }

    public static bool ValidateXMLByXmlFile(string xmlFilePath, IEnumerable<TextReader> xsdContentReaders, ValidationEventHandler validationHandler = null)
    {
      try
      {
        return ValidateXMLByXDocument(XDocument.Load(xmlFilePath), xsdContentReaders, validationHandler);
      }
      catch (XmlValidationException)
      {
        throw;
      }
      catch (Exception ex)
      {        
        throw new XmlValidationException(GenericErrorMessage, ex);
      }
    }

    public static bool ValidateXMLByXDocument(XDocument xmlData, IEnumerable<TextReader> xsdContentReaders, ValidationEventHandler validationHandler = null)
    {
      try
      {
        // Select is lazy: each XSDData is made as the called overload fills its schema set, and
        // each gets a null target namespace, so schemas keep their own.
        IEnumerable<XSDData> xsdDatas = xsdContentReaders.Select(
                                                        xsdContentReader => new XSDData(xsdContentReader)
                                                      );

        return ValidateXMLByXDocument(xmlData, xsdDatas, validationHandler);
      }
      catch (Exception ex)
      {
        // This catch is unfiltered, so an XmlValidationException from the inner call is wrapped
        // again and becomes the inner exception.
        throw new XmlValidationException(GenericErrorMessage, ex);
      }
    }

    public static bool ValidateXMLByXmlString(string xmlString, IEnumerable<XSDData> xsdContentReaders, ValidationEventHandler validationHandler = null)
    {
      try
      {
        return ValidateXMLByXDocument(XDocument.Parse(xmlString), xsdContentReaders, validationHandler);
      }
      catch (XmlValidationException)
      {
        throw;
      }
      catch (Exception ex)
      {
        throw new XmlValidationException(GenericErrorMessage, ex);
      }
    }

    public static bool ValidateXMLByXmlFile(string xmlFilePath, IEnumerable<XSDData> xsdContentReaders, ValidationEventHandler validationHandler = null)
    {
      try
      {
        return ValidateXMLByXDocument(XDocument.Load(xmlFilePath), xsdContentReaders, validationHandler);
      }
      catch (XmlValidationException)
      {
        throw;
      }
      catch (Exception ex)
      {
        throw new XmlValidationException(GenericErrorMessage, ex);
      }
    }

    public static bool ValidateXMLByXDocument(XDocument xmlData, IEnumerable<XSDData> xsdDatas, ValidationEventHandler validationHandler = null)
    {
      bool result = true;
      try
      {
        // Cleared first, so when a schema fails to load the lists are empty instead of holding the
        // previous call's messages.
        ClearOldErrorsAndWarnings();
        
        var xmlSchemaSet = new XmlSchemaSet();

        foreach (XSDData xsdData in xsdDatas)
        {
          // Add reads each schema from its reader here; this method neither rewinds nor disposes
          // the readers.
          xmlSchemaSet.Add(xsdData.TargetNamespace, XmlReader.Create(xsdData.XsdDataReader));
        }
        // Validate compiles the set first; its handler only records failure, so messages reach the
        // caller's handler but not the static lists.
        xmlData.Validate(xmlSchemaSet, (s, e) =>
        {
          if (validationHandler != null)
          {
            validationHandler(s, e);
          }
          result = false;
        });

        if (!result)
        {
          // On failure the document is validated a second time, only to fill the static lists.
          GetSchemaErrors(xmlData, xmlSchemaSet);
        }
      }
      catch (Exception ex)
      {
        throw new XmlValidationException(GenericErrorMessage, ex);
      }
      return result;
    }

    public static bool ValidateXMLByXDocument(XDocument xmlData, string[] xmlSchemaStrings, ValidationEventHandler validationHandler = null)
    {
      // A null document returns false; a null schema array throws in the foreach below, before any
      // reader is made.
      bool isValid = false;
      if (xmlData != null)
      {        
        var xmlStreams = new List<TextReader>(); 
        try
        { 
          foreach (var scheme in xmlSchemaStrings)
          {
            TextReader xmlSchemeStream = new StringReader(scheme);
            xmlStreams.Add(xmlSchemeStream);
          }

          isValid = ValidateXMLByXDocument(xmlData, xmlStreams, validationHandler);
        }
        finally
        {
          foreach (TextReader xmlStream in xmlStreams)
          {
            if (xmlStream != null)
            {
              xmlStream.Dispose();
            }
          }
        }       
      }
      return isValid;
    }

    private static void GetSchemaErrors(XDocument xmlData, XmlSchemaSet schemas)
    {            
      try
      {        
        // Saving and rereading through a validating XmlReader gives each error a line number. That
        // number is counted in the text as Save writes it, which can differ from the original
        // layout.
        Stream stream = new MemoryStream();
        xmlData.Save(stream);
        
        // Rewind so the reader starts at the first byte Save wrote.
        stream.Position = 0;

        //Create the XmlReader object.
        XmlReaderSettings settings = new XmlReaderSettings();
        settings.Schemas = schemas;
        settings.ValidationType = ValidationType.Schema;
       
        settings.ValidationEventHandler += XmlValidationEventHandler;

        XmlReader reader = XmlReader.Create(stream, settings);

        // Loading drives the reader over the whole document so every message is raised; the loaded
        // copy is discarded.
        XDocument d1 = XDocument.Load(reader);
      }
      catch(Exception ex)
      {
        throw new XmlValidationException(GenericErrorMessage, ex);
      }
    }

    private static void ClearOldErrorsAndWarnings()
    {
      lastValidationErrors.Clear();
      lastValidationWarnings.Clear();
      lastValidationErrorsAndLine.Clear();
    }

    // Records any warnings or errors.
    private static void XmlValidationEventHandler(object sender, ValidationEventArgs e)
    {
      // Warnings keep only their message; errors also record a line number in the tuple list.
      if (e.Severity == XmlSeverityType.Warning)
      {
        lastValidationWarnings.Add(e.Message);
        return;
      }

      if (e.Severity == XmlSeverityType.Error)
      {
        lastValidationErrors.Add(e.Message);
        // e.Exception carries the position of the failing node in the saved text.
        Tuple<string, int> tupleErrorLine = Tuple.Create(e.Message, e.Exception.LineNumber);
        lastValidationErrorsAndLine.Add(tupleErrorLine);

        return;
      }
    }    
  }
}
