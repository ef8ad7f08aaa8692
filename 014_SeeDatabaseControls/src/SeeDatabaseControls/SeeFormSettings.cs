/*
 * Saves a form's client size and screen position in a small XML file under a shared directory, and
 * saves single named integers in files of their own. The file name is prefix, form name, optional
 * property name and postfix, appended directly to commonPath, so commonPath must end with a
 * directory separator. While commonPath is not an existing directory every call does nothing and
 * the integer reader returns -1. Export writes a Settings/Properties list of Property elements
 * with name and value attributes, which is the shape both readers scan for.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace SeeDatabaseControls
{
  internal static class SeeFormSettings
  {
    public static void ImportFormSettings(Form form)
    {
      // only if xml-file exists
      string fileName = prefix + form.Name + postfix;
      // For example, a form named "SeeEquipmentEditorDialog" uses the file
      // "_SeeEquipmentEditorDialog.xmld".
      if(Directory.Exists(commonPath) && fileName != "") {
        // (-1, -1) means no saved location, so a saved coordinate of exactly -1 is also treated as
        // unset.
        Point point = new Point(-1, -1);
        Size size = form.ClientSize;

        if(File.Exists(commonPath + fileName)) {
          // Any read or parse failure is swallowed. Values read before the failure are still
          // applied, and the rest keep their defaults.
          try {
            using(XmlReader reader = XmlReader.Create(commonPath + fileName)) {
              reader.MoveToContent();
              while(reader.Read()) {
                if(reader.NodeType == XmlNodeType.Element && reader.Name == "Property") {
                  string name = reader.GetAttribute("name");
                  string xmlValue = reader.GetAttribute("value");
                  if(name == "width" && xmlValue != "") {
                    int value = Int32.Parse(xmlValue);
                    // Sizes below 100 are ignored and the form keeps its current size in that
                    // dimension; a stored width of 80, for example, changes nothing.
                    if(value >= 100) {
                      size.Width = value;
                    }
                  }
                  if(name == "height" && xmlValue != "") {
                    int value = Int32.Parse(xmlValue);
                    if(value >= 100) {
                      size.Height = value;
                    }
                  }
                  if(name == "locationX" && xmlValue != "") {
                    point.X = Int32.Parse(xmlValue);
                  }
                  if(name == "locationY" && xmlValue != "") {
                    point.Y = Int32.Parse(xmlValue);
                  }
                }
              }
            }
          }
          catch(Exception) {
          }
        }

        // The size is applied even when no location was saved.
        form.ClientSize = size;

        if(point.X != -1 && point.Y != -1) {
          Rectangle rect = new Rectangle(point, size);
          // The location is applied only if the saved rectangle overlaps some screen's working
          // area, so a window saved on a monitor that is no longer present opens at its default
          // position.
          if(rect != Rectangle.Empty && IsVisibleOnAnyScreen(rect)) {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = rect.Location;
          }
        }
      }
    }

    private static bool IsVisibleOnAnyScreen(Rectangle rect)
    {
      foreach(Screen screen in Screen.AllScreens) {
        if(screen.WorkingArea.IntersectsWith(rect)) {
          return true;
        }
      }
      return false;
    }

    public static void ExportFormSettings(Form form)
    {
      string fileName = prefix + form.Name + postfix;
      if(Directory.Exists(commonPath) && fileName != "") {
        // XmlWriter.Create replaces any existing file, so only the latest geometry is kept.
        using(XmlWriter writer = XmlWriter.Create(commonPath + fileName)) {
          writer.WriteStartDocument();
          writer.WriteStartElement("Settings");

          writer.WriteStartElement("Properties");
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("name", "locationX");
            writer.WriteAttributeString("value", form.Location.X.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("name", "locationY");
            writer.WriteAttributeString("value", form.Location.Y.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("name", "width");
            writer.WriteAttributeString("value", form.ClientSize.Width.ToString());
            writer.WriteEndElement();
            writer.WriteStartElement("Property");
            writer.WriteAttributeString("name", "height");
            writer.WriteAttributeString("value", form.ClientSize.Height.ToString());
            writer.WriteEndElement();
          writer.WriteEndElement();

          writer.WriteEndElement();
          writer.WriteEndDocument();
        }
      }
    }

    public static int ImportFormIntegerProperty(string form, string name)
    {
      // For example, form "A" with name "B" reads the file "_AB.xmld".
      string fileName = prefix + form + name + postfix;
      if(Directory.Exists(commonPath) && fileName != "") {
        if(File.Exists(commonPath + fileName)) {
          using(XmlReader reader = XmlReader.Create(commonPath + fileName)) {
            reader.MoveToContent();
            while(reader.Read()) {
              if(reader.NodeType == XmlNodeType.Element && reader.Name == "Property") {
                string xmlName = reader.GetAttribute("name");
                string xmlValue = reader.GetAttribute("value");
                // Returns the first Property with a non-empty value, whatever its name attribute
                // says; unlike ImportFormSettings, read and parse errors reach the caller.
                if(xmlValue != "") {
                  return Int32.Parse(xmlValue);
                }
              }
            }
          }
        }
      }
      // -1 when the directory or file is missing or no Property has a usable value.
      return -1;
    }

    public static void ExportFormIntegerProperty(string form, string name, int value)
    {
      string fileName = prefix + form + name + postfix;
      if(Directory.Exists(commonPath) && fileName != "") {
        using(XmlWriter writer = XmlWriter.Create(commonPath + fileName)) {
          writer.WriteStartDocument();
          writer.WriteStartElement("Settings");

          writer.WriteStartElement("Properties");
          writer.WriteStartElement("Property");
          // Writes exactly one Property, so the reader's first-match rule returns this value.
          writer.WriteAttributeString("name", name);
          writer.WriteAttributeString("value", value.ToString());
          writer.WriteEndElement();
          writer.WriteEndElement();

          writer.WriteEndElement();
          writer.WriteEndDocument();
        }
      }
    }

    /// <summary>
    /// Empty by default, so nothing is loaded or saved until SetCommonPath assigns it.
    /// </summary>
    public static string commonPath = "";

    public static string prefix = "_";
    public static string postfix = ".xmld";
  };
}
