using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelvaVel
{
    /// <summary>
    /// Provides helper methods for modeling.
    /// </summary>
    public class SeeCoreUtility
    {
        /// <summary>
        /// Creates a text style name from font name and font style.
        /// </summary>
        /// <param name="fontName">The font name.</param>
        /// <param name="fontStyle">The font style.</param>
        /// <returns>The text style name.</returns>
        public static string CreateTextStyleName(string fontName, FontStyle fontStyle)
        {
            // FontStyle is a flags enum, so ToString lists combined styles with a comma. A font
            // named F with Bold gives "F_Bold"; with Bold | Italic it gives "F_Bold, Italic".
            return string.Format("{0}_{1}", fontName, fontStyle.ToString());
        }

        /// <summary>
        /// Returns the default font style for the given font if available.
        /// With this method no exceptions are thrown if a font is not available because Windows chooses a font replacement.
        /// </summary>
        /// <param name="fontName">The font name.</param>
        /// <returns>The default font style.</returns>
        public static FontStyle GetDefaultFontStyle(string fontName)
        {
            FontStyle defaultFontStyle = FontStyle.Regular;

            // A null or empty name returns Regular before any FontFamily is built.
            if (string.IsNullOrEmpty(fontName) == true)
            {
                return defaultFontStyle;
            }

            // The family is disposed by the using block; only the chosen style leaves it.
            FontFamily f;
            try
            {
                f = new FontFamily(fontName);
            }
            catch (ArgumentException)
            {
                return defaultFontStyle;
            }

            using (f)
            {
                // The checks run in the order Regular, Bold, Italic, Underline, Strikeout, so the
                // first available style wins. If none is available, the result stays Regular.
                if (f.IsStyleAvailable (FontStyle.Regular) == true)
                {
                    defaultFontStyle = FontStyle.Regular;
                }
                else if (f.IsStyleAvailable(FontStyle.Bold) == true)
                {
                    defaultFontStyle = FontStyle.Bold;
                }
                else if (f.IsStyleAvailable(FontStyle.Italic) == true)
                {
                    defaultFontStyle = FontStyle.Italic;
                }
                else if (f.IsStyleAvailable(FontStyle.Underline) == true)
                {
                    defaultFontStyle = FontStyle.Underline;
                }
                else if (f.IsStyleAvailable(FontStyle.Strikeout) == true)
                {
                    defaultFontStyle = FontStyle.Strikeout;
                }
            }

            return defaultFontStyle;
        }

        /// <summary>
        /// Determines whether value includes the specified flag.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="flag">The flag.</param>
        /// <returns>
        /// true if value includes the specified flag; otherwise, false.
        /// </returns>
        public static bool EnumHasFlag(int value, int flag)
        {
            // Every bit of flag must be set in value. For value 6, flag 2 gives true and flag 3
            // gives false. A flag of 0 always gives true.
            if ((value & flag) == flag)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a flag to a value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="flag">The flag.</param>
        public static void AddEnumFlag(ref int value, int flag)
        {
            // OR-ing a flag that is already set gives the same value, so this early return does
            // not change the result.
            if (EnumHasFlag(value, flag) == true)
            {
                return;
            }
            value = value | flag;
        }

        /// <summary>
        /// Removes a flag from the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="flag">The flag.</param>
        public static void RemoveEnumFlag(ref int value, int flag)
        {
            // Clears only the bits of flag; removing a flag that is not set leaves value
            // unchanged. Value 7 with flag 2 gives 5.
            value = value & ~flag;
        }

        /// <summary>
        /// Gets the active color from the specified colors.
        /// </summary>
        /// <param name="BaseColor">Color of the base.</param>
        /// <param name="transparency">The transparency.</param>
        /// <returns>Color.</returns>
        public static System.Drawing.Color GetActiveColor(System.Drawing.Color BaseColor, int transparency)
        {
            // transparency becomes the alpha channel and replaces any alpha in BaseColor: 255 is
            // opaque, 0 is fully transparent. Color.FromArgb throws ArgumentException outside 0 to
            // 255.
            return Color.FromArgb (transparency, BaseColor);
        }

        /// <summary>
        /// Gets the assembly qualified name from a specified type for version 2.
        /// </summary>
        /// <param name="_type">The type.</param>
        /// <returns>Specified assembly qualified name.</returns>
        public static string GetAssemblyQualifiedName (Type _type)
        {
          // Specific methods for version 2.

          string assemblyNameVersion = "";

          // A null type yields an empty string.
          if (_type != null)
          {
            assemblyNameVersion = _type.AssemblyQualifiedName;
            
            string nameOfType = "";
            string nameOfAssemblyVersion = "";
            string nameOfAssembly = "";
            string version = "";

            int startIndex = 0;
            // The name is split at its first two commas into the type name (kept with its comma),
            // the assembly simple name, and the rest from the second comma on. With fewer than two
            // commas the full name is returned unchanged.
            int index = assemblyNameVersion.IndexOf (',', 0);
            if (index != -1)
            {
              startIndex = (index + 1);
              nameOfType = assemblyNameVersion.Substring (0, startIndex);
              
              index = assemblyNameVersion.IndexOf (',', startIndex);
              if (index != -1)
              {
                nameOfAssemblyVersion = assemblyNameVersion.Substring (startIndex, index - startIndex);
                nameOfAssembly = assemblyNameVersion.Substring (index, assemblyNameVersion.Length - index);

                startIndex = nameOfAssemblyVersion.LastIndexOf (".v");
                if (startIndex != -1)
                {
                  version = nameOfAssemblyVersion.Substring (startIndex + 2, nameOfAssemblyVersion.Length - startIndex - 2);
                  index = version.IndexOf ('.');
                  if (index != -1)
                  {
                    // Dots are removed before parsing, so "3.5" is tested as 35.
                    string testVersion = version.Replace (".", "");
                    int test = 0;
                    if (int.TryParse (testVersion, out test) == true)
                    {
                      nameOfAssemblyVersion = nameOfAssemblyVersion.Substring (0, startIndex);
                    }
                  }
                }

                // The Version, Culture and key parts after the second comma are kept unchanged.
                assemblyNameVersion = nameOfType + nameOfAssemblyVersion + nameOfAssembly;
              }
            }
          }

          return assemblyNameVersion;
        }

        /// <summary>
        /// Gets the type of a specified assembly qualified name for version 2.
        /// </summary>
        /// <param name="_assemblyQualifiedName">The assembly qualified name.</param>
        /// <returns>The type of the specified assembly qualified name.</returns>
        public static Type GetType (string _assemblyQualifiedName)
        {
          // Null or empty input returns null without calling Type.GetType.
          if (string.IsNullOrEmpty (_assemblyQualifiedName) == true)
          {
            return null;
          }

          // Specific methods for version 2.

          Type t = null;

          string inputData = _assemblyQualifiedName;

          int index = _assemblyQualifiedName.IndexOf (',', 0);
          if (index != -1)
          {
            index = _assemblyQualifiedName.IndexOf (',', index + 1);
            if (index != -1)
            {
              inputData = _assemblyQualifiedName.Substring (0, index);
              inputData += ".v2.1";

              string val = _assemblyQualifiedName.Substring (index, _assemblyQualifiedName.Length - index);
              string key = "Version=";
              // Without a "Version=" part, everything after the assembly name is dropped.
              index = val.IndexOf (key, StringComparison.OrdinalIgnoreCase);
              if (index != -1)
              {
                index += key.Length;
                inputData += val.Substring (0, index);
                inputData += "2.01.1.1";

                // The search starts past the key, so it finds the comma that ends the version
                // value. If the version is the last part, nothing more is appended.
                index = val.IndexOf (',', index + 1);
                if (index != -1)
                {
                  inputData += val.Substring (index, val.Length - index);
                }
              }
            }
          }

          try
          {
            // The lookup ignores case and does not throw for a missing type. The catch turns any
            // other exception raised while resolving into null.
            t = Type.GetType (inputData, false, true);
          }
          catch (Exception)
          {
            t = null;
          }

          return t;
        }

        /// <summary>
        /// Transparency to percent.
        /// </summary>
        /// <param name="_transparency">The transparency.</param>
        /// <returns>The transparency value converted to percent.</returns>
        public static int TransparencyToPercent(int _transparency)
        {
          if (_transparency < 0 || _transparency > 255)
          {
            return 0;
          }
          // Inverse scale: alpha 255 gives 0 percent and 0 gives 100. An alpha of 128 gives 49.8,
          // rounded to 50. Out-of-range input returns 0.
          return Convert.ToInt32 ((100.0 - (Convert.ToDouble (_transparency) * 100) / 255.0));  // Convert and round
        }

        /// <summary>
        /// Percents to transparency.
        /// </summary>
        /// <param name="_percent">The percent.</param>
        /// <returns>The percent value converted to transparency.</returns>
        public static int PercentToTransparency(int _percent)
        {
          if (_percent < 0 || _percent > 100)
          {
            return 255;
          }
          // 50 percent gives 127.5, which Convert.ToInt32 rounds to the even 128; 20 percent gives
          // 204. Out-of-range input returns 255, which is fully opaque.
          return Convert.ToInt32 ((1 - Convert.ToDouble (_percent) / 100) * 255);  // Convert and round
        }

        /// <summary>
        /// Creates a component name.
        /// </summary>
        /// <param name="function">The function.</param>
        /// <param name="location">The location.</param>
        /// <param name="product">The product.</param>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public static string CreateComponentName(string function, string location, string product, string connection)
        {
          // The three parts are joined with no separator, and null parts count as empty. "A", "B",
          // "C" with connection "X1" give "ABC:X1".
          string compName = function + location + product;
          // A null or empty connection adds no colon.
          if (string.IsNullOrEmpty (connection) == false)
          {
            compName = compName + ":" + connection;
          }
          return compName;
        }

        /// <summary>
        /// Creates a component name.
        /// </summary>
        /// <param name="componentName">Name of the component.</param>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public static string CreateComponentName(string componentName, string connection)
        {
          string compName = componentName;
          // Same connection rule as the overload above. A null componentName gives null without a
          // connection and ":X1" with connection "X1".
          if (string.IsNullOrEmpty(connection) == false)
          {
            compName = compName + ":" + connection;
          }
          return compName;
        }

        /// <summary>
        /// Gets the suffix for a layout name.
        /// </summary>
        /// <param name="_form">The main form object.</param>
        /// <returns>The suffix (e.g. _1920_1080_150).</returns>
        public static string GetLayoutNameSuffix (Form _form)
        {
          // Layout name suffix
          Rectangle resolution = Screen.PrimaryScreen.Bounds;
          // This default is kept only when the rounded scale comes out as 0.
          string scaling = "100";
          using (Graphics graphics = _form.CreateGraphics())
          {
            // Scale is DPI relative to 96: 96 gives 100, 120 gives 125 and 144 gives 150. _form
            // must not be null.
            int val = SeeCoreMathUtility.Round (100.0 * graphics.DpiX / 96.0);  
            if (val != 0)
            {
              scaling = val.ToString();
            }
          }
          // Width and height come from the primary screen, not the screen showing _form. 1920 x
          // 1080 at 144 DPI gives "_1920_1080_150".
          string suffix = "_" + resolution.Width.ToString() + "_" + resolution.Height.ToString() + "_" + scaling;

          return suffix;
        }
    }
}
