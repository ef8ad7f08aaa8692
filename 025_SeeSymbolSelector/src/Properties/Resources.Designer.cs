namespace SeeSymbolSelector.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SeeSymbolSelector.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete the selected remarks?.
        /// </summary>
        internal static string Delete_remark {
            get {
                return ResourceManager.GetString("Delete_remark", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delete remark.
        /// </summary>
        internal static string Delete_remark_caption {
            get {
                return ResourceManager.GetString("Delete_remark_caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X: {0:0.##}  Y: {1:0.##}  W: {2:0.##}  H: {3:0.##}.
        /// </summary>
        internal static string Region_text {
            get {
                return ResourceManager.GetString("Region_text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show differences in the difference color.
        /// </summary>
        internal static string Use_difference_color {
            get {
                return ResourceManager.GetString("Use_difference_color", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Difference color.
        /// </summary>
        internal static string Difference_color {
            get {
                return ResourceManager.GetString("Difference_color", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Common entities color.
        /// </summary>
        internal static string Dimming_color {
            get {
                return ResourceManager.GetString("Dimming_color", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Background top color.
        /// </summary>
        internal static string Background_top_color {
            get {
                return ResourceManager.GetString("Background_top_color", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Background bottom color.
        /// </summary>
        internal static string Background_bottom_color {
            get {
                return ResourceManager.GetString("Background_bottom_color", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        internal static string Settings_caption {
            get {
                return ResourceManager.GetString("Settings_caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
    }
}
