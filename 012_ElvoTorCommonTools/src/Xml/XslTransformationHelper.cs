/*
 * Runs XSLT stylesheets over XElement data, taking the stylesheet as text, as a file path or URI,
 * or for one method as a file with a second input document. The apply methods load the stylesheet
 * into the given XslCompiledTransform, write the output into a new XDocument and return its root.
 * On any exception they set LastError and return null instead of throwing. The consistency-check
 * methods wrap this in a tuple of success flag, result and message, where success means LastError
 * stayed empty. LastError is static and reset at the start of each apply call, so it reflects only
 * the latest call in the process.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using System.Net;

namespace ElvoTor.CommonTools.Xml
{
  public static class XslTransformationHelper
  {
    public static string LastError = string.Empty;

    public static XElement TransformXElementToMetaCommands(XElement node, string xslTransformationString)
    {
      XElement ret = null;
      // A new compiled transform is made per call, so the stylesheet is compiled again each time.
      XslCompiledTransform xsltTransformationToMetaCommands= new XslCompiledTransform();

      // A null node returns null and leaves LastError as the previous call left it.
      if (node != null)
      {
        ret = ApplyXSLTransformation(xsltTransformationToMetaCommands, xslTransformationString, node);
      }
      return ret;
    }

    public static XElement TransformXElementToMetaCommandsFile(XElement node, string xslTransformationFile)
    {
      XElement ret = null;
      XslCompiledTransform xsltTransformationToMetaCommands = new XslCompiledTransform();

      if (node != null)
      {
        // The stylesheet file is loaded outside any try, so a missing or malformed file throws
        // instead of setting LastError; its text is then parsed again below.
        XDocument xDoc = XDocument.Load(xslTransformationFile);
        if (xDoc != null)
        {
          ret = ApplyXSLTransformation(xsltTransformationToMetaCommands, xDoc.ToString(), node);
        }
      }
      return ret;
    }

    public static string TransformXElementToMetaCommandsString(XElement node, string xslTransformationString)
    {
      // An empty string means either a null node or a failure recorded in LastError.
      XElement trnasformedXML = TransformXElementToMetaCommands(node, xslTransformationString);
      if (trnasformedXML != null)
      {
        return trnasformedXML.ToString();
      }
      return string.Empty;
    }

    private static XElement ApplyXSLTransformation(XslCompiledTransform xsltTransformationToMetaCommands, string xsltTransformation, XElement xmlData)
    {
      LastError = string.Empty;
      try
      {
        // Parsing the text first means a malformed stylesheet fails as an XmlException, caught by
        // the general handler below.
        XDocument ix = XDocument.Parse(xsltTransformation);
        xsltTransformationToMetaCommands.Load(ix.CreateReader());

        XDocument outXDoc = new XDocument();
        // The using block closes the writer, which flushes the output into outXDoc before Root is
        // read.
        using (XmlWriter writer = outXDoc.CreateWriter())
        {
          xsltTransformationToMetaCommands.Transform(xmlData.CreateReader(), writer);
        }
        // Root is null when the transform writes no element.
        return outXDoc == null ? null : outXDoc.Root;
      }
      catch (XsltException ex)
      {
        // XsltException covers errors compiling or running the stylesheet; both handlers format
        // the same resource message with the exception text.
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }

      return null;
    }

    /// <summary>
    /// Takes the same steps as ApplyXSLTransformation, but XDocument.Load reads the stylesheet from
    /// a path or URI, and the caller's transform object keeps the compiled stylesheet afterwards.
    /// </summary>
    public static XElement ApplyXSLTransformationFromXsltFileName(XslCompiledTransform xsltTransformation, string xsltFileName, XElement xmlData)
    {
      LastError = string.Empty;
      try
      {
        XDocument ix = XDocument.Load(xsltFileName);
        xsltTransformation.Load(ix.CreateReader());

        XDocument outXDoc = new XDocument();
        using (XmlWriter writer = outXDoc.CreateWriter())
        {
          xsltTransformation.Transform(xmlData.CreateReader(), writer);
        }
        return outXDoc == null ? null : outXDoc.Root;
      }
      catch (XsltException ex)
      {
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }

      return null;
    }

    /// <summary>
    /// 1st bool is 'true' if transformation is ok, false otherwise
    /// 3rd string is error message , if 1st bool is 'false'
    /// </summary>
    public static Tuple<bool, XElement, string> ApplyXSLTTransformationForConsistencyCheckFile(string fileName, string xsltConsistencyCheckString)
    {
      XElement newElement = null;
      LastError = string.Empty;
      try
      {
        if (!File.Exists(fileName))
        {
          // A missing file gives false and a not-found message, but LastError stays empty.
          return Tuple.Create(false, newElement, string.Format(Properties.Resources.FileNotExists, fileName));
        }

        XElement xmlData = XDocument.Load(fileName).Root;

        // The tuple comes from the XElement variant, which resets LastError again.
        return ApplyXSLTTransformationForConsistencyCheckXElement(xmlData, xsltConsistencyCheckString); 
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }   
      
      // Reached only after an exception; the first value is false and the third holds the error.
      return Tuple.Create(false, newElement, LastError);
    }

    /// <summary>
    /// 1st bool is 'true' if transformation is ok, false otherwise
    /// 3rd string is error message , if 1st bool is 'false'
    /// </summary>
    public static Tuple<bool, XElement, string> ApplyXSLTTransformationForConsistencyCheckString(string xmlString, string xsltConsistencyCheckString)
    {
      XElement newElement = null;
      LastError = string.Empty;
      try
      {
        if (!string.IsNullOrEmpty(xmlString))
        {
          XElement xmlData = XDocument.Parse(xmlString).Root;

          return ApplyXSLTTransformationForConsistencyCheckXElement(xmlData, xsltConsistencyCheckString);
        }
        // Null or empty text gives false and the empty-data message, again leaving LastError
        // empty.
        return Tuple.Create(false, newElement, Properties.Resources.EmptyData);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }

      // As in the file variant, a parse error returns false together with a non-empty error
      // message.
      return Tuple.Create(false, newElement, LastError);
    }

    /// <summary>
    /// 1st bool is 'true' if transformation is ok, false otherwise
    /// 3rd string is error message , if 1st bool is 'false'
    /// </summary>
    public static Tuple<bool, XElement, string> ApplyXSLTTransformationForConsistencyCheckXElement(XElement xmlData, string xsltConsistencyCheckString)
    {      
      LastError = string.Empty;
      try
      {
        if (xmlData != null)
        {
          // xsltConsistencyCheckString is handed to XDocument.Load, so it must be a path or URI of
          // the stylesheet, not stylesheet text.
          var transformedDoc = ApplyXSLTransformationFromXsltFileName(new XslCompiledTransform(), xsltConsistencyCheckString, xmlData);
          // A transform failure inside the call leaves LastError set, so the first value is false.
          return Tuple.Create(string.IsNullOrEmpty(LastError), transformedDoc, LastError); ;
        }
        // A null element gives false with the empty-data message.
        return Tuple.Create(false, (XElement)null, Properties.Resources.EmptyData);
      }
      catch (XsltException ex)
      {
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);

        string mesagge = Properties.Resources.XslTransformationFailed;
        LastError = string.Format(mesagge, ex.Message);
      }

      return Tuple.Create(false, (XElement)null, LastError);
    }

    private static void LogXsltTransformationInformation(XElement pbConverted, string fileName)
    {
      if (pbConverted == null)
      {
        return;
      }

      string transMsgsFilePath = GetXsltLogPath(fileName);
      if (pbConverted.HasElements)
      {
        pbConverted.Save(transMsgsFilePath);
      }
    }

    public static bool XsltLogExists(string fileName)
    {
      if (File.Exists(GetXsltLogPath(fileName)))
      {
        return true;
      }

      return false;
    }

    public static string GetXsltLogPath(string fileName)
    {
      // For dir/report.xml this gives dir/report.log: same folder and base name, with the
      // extension replaced by .log.
      return Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".log");
    }

    /// <summary>
    /// Unlike the other transforms, this one lets exceptions propagate and neither reads nor sets
    /// LastError.
    /// </summary>
    public static XElement ApplyXslTransformationIncludingSecondDocument(string mainXmlFile, string documentParamName, string documentXmlFile,
                                                                      string xsltTransformationFile, string outputXmlFile = "")
    {
      XElement ret = null;

      // Setup the XmlResolver.
      XmlUrlResolver resolver = new XmlUrlResolver();
      // The resolver uses the process's default credentials for loading the stylesheet and for
      // document() lookups during the transform.
      resolver.Credentials = CredentialCache.DefaultCredentials;

      // Setup the XsltSettings.
      XsltSettings settings = new XsltSettings();

      //enable XSLT document function
      settings.EnableDocumentFunction = true;

      // Create the XsltArgumentList.
      XsltArgumentList argsList = new XsltArgumentList();

      // Parameter Documents
      argsList.AddParam(documentParamName, "", documentXmlFile);

      // The stylesheet sees documentXmlFile as the value of the parameter named documentParamName
      // in no namespace; with the document function enabled, it can load that file itself.
      XslCompiledTransform xslt = new XslCompiledTransform();

      xslt.Load(xsltTransformationFile, settings, resolver);
      string currentDirectory = Path.GetDirectoryName(mainXmlFile);
      using (XmlReader reader = XmlReader.Create(mainXmlFile))
      {
        XDocument xdoc = new XDocument();
        using (XmlWriter writer = xdoc.CreateWriter())
        {
          // Passing the resolver again lets document() calls in the stylesheet use it at run time.
          xslt.Transform(reader, argsList, writer, resolver);
        }
        ret = xdoc == null ? null : xdoc.Root;

        // The result is saved only when outputXmlFile is given; the empty default skips the write.
        if (xdoc != null && !string.IsNullOrEmpty(outputXmlFile)) 
        {
          xdoc.Save(outputXmlFile);
        }
      }
      return ret;
    }
  }
}
