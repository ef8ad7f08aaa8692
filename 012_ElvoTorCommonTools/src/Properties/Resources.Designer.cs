namespace ElvoTor.CommonTools.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ElvoTor.CommonTools.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Empty data..
        /// </summary>
        internal static string EmptyData {
            get {
                return ResourceManager.GetString("EmptyData", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error on addition of event handler {0}: {1}.
        /// </summary>
        internal static string ErrorOnAdditionOfEventHandlerMessage {
            get {
                return ResourceManager.GetString("ErrorOnAdditionOfEventHandlerMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error on invoking {0} from assembly {1}. {2}.
        /// </summary>
        internal static string ErrorOnInvokingFromAssemblyMessage {
            get {
                return ResourceManager.GetString("ErrorOnInvokingFromAssemblyMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error: {1}. Stack trace: {0}.
        /// </summary>
        internal static string ErrorSimpleMessage {
            get {
                return ResourceManager.GetString("ErrorSimpleMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exception detected in {0}: {1}.
        /// </summary>
        internal static string ExceptionDetected {
            get {
                return ResourceManager.GetString("ExceptionDetected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File {0} does not exist..
        /// </summary>
        internal static string FileNotExists {
            get {
                return ResourceManager.GetString("FileNotExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid temperature unit: {0}.
        /// </summary>
        internal static string InvalidTemperatureUnitMessage {
            get {
                return ResourceManager.GetString("InvalidTemperatureUnitMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid type requested..
        /// </summary>
        internal static string InvalidTypeRequestedMessage {
            get {
                return ResourceManager.GetString("InvalidTypeRequestedMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to load assembly {0}..
        /// </summary>
        internal static string UnableToLoadAssemblyPathMessage {
            get {
                return ResourceManager.GetString("UnableToLoadAssemblyPathMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XSL transformation failed: {0}.
        /// </summary>
        internal static string XslTransformationFailed {
            get {
                return ResourceManager.GetString("XslTransformationFailed", resourceCulture);
            }
        }
    }
}
