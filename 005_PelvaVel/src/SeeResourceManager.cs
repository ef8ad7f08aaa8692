/*
 * Looks up display text for enum values and for type and value pairs in a ResourceManager, under
 * keys formed as type name, underscore and value. It falls back to the plain value when no manager
 * is given or no text is found.
 */
using PelvaVel.Properties;
using System;
using System.Resources;

namespace PelvaVel
{
    public class SeeResourceManager
    {
        // from srb resource ids to dotnet resource ids.
        public static string GetDescription(Enum _enumValue, ResourceManager _resourceManager)
        {
            string enumString = _enumValue.ToString();
            string resultString = enumString;  // use the enum string if no enum type.

            if (_resourceManager != null)
            {
                Type enumType = _enumValue.GetType();
                if (enumType != null)
                {
                    // For a value Red of an enum named Shade the key is "Shade_Red"; GetString
                    // resolves it for the current UI culture.
                    string resourceTypeName = enumType.Name + "_" + enumString;
                    resultString = _resourceManager.GetString(resourceTypeName);
                    // A missing or empty resource gives back the enum's own name.
                    if (string.IsNullOrEmpty(resultString))
                        resultString = enumString;
                }
            }

            return resultString;
        }

        public static string GetDescription(string _typeName, string _value, ResourceManager _resourceManager)
        {
            string resultString = _value;
             
            if (_resourceManager != null)
            {
                string resourceTypeName = _typeName + "_" + _value;
                resultString = _resourceManager.GetString(resourceTypeName);
                if (string.IsNullOrEmpty(resultString))
                    resultString = _value;
            }

            return resultString;
        }

        /// <summary>
        /// Returns the manager of SRB_Strings_Resources, for passing to GetDescription.
        /// </summary>
        public static ResourceManager GetResourceManager()
        {
            return SRB_Strings_Resources.ResourceManager;
        }
    }
}
