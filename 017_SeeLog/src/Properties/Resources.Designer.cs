namespace SeeLog.Properties {
    using System;
    
    
    /// <summary>
    ///   Une classe de ressource fortement typée destinée, entre autres, à la consultation des chaînes localisées.
    /// </summary>
    // Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
    // à l'aide d'un outil, tel que ResGen ou Visual Studio.
    // Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis relancez ResGen
    // avec l'option /str ou régénérez votre projet VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SeeLog.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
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
        ///   Recherche une chaîne localisée similaire à &lt;?xml version=&quot;1.0&quot; encoding=&quot;utf-8&quot;?&gt;
        ///&lt;nlog xmlns=&quot;http://www.nlog-project.org/schemas/NLog.xsd&quot;
        ///      xmlns:xsi=&quot;http://www.w3.org/2001/XMLSchema-instance&quot;&gt;
        ///
        ///	&lt;targets&gt;
        ///		&lt;target name=&quot;console&quot; type=&quot;Console&quot; /&gt;
        ///		&lt;target name=&quot;events&quot; type=&quot;EventLog&quot; source=&quot;ZENSADEX+XXX&quot; log=&quot;Application&quot;/&gt;
        ///		&lt;target name=&quot;file&quot; type=&quot;File&quot; concurrentWrites=&quot;true&quot; bufferSize=&quot;100000&quot; keepFileOpen=&quot;true&quot; fileName=&quot;c:/temp/file.txt&quot;/&gt;
        ///	&lt;/targets&gt;
        ///
        ///	&lt;rules&gt;
        ///		&lt;logger name=&quot;*&quot; minlevel=&quot;Trace&quot; writeTo=&quot;console,events,file&quot; /&gt;
        ///	&lt;/rules&gt;
        ///&lt;/nlog [le reste de la chaîne a été tronqué]&quot;;.
        /// </summary>
        internal static string ELVOTOR_See_Log_Config_1_00 {
            get {
                return ResourceManager.GetString("ELVOTOR_See_Log_Config_1_00", resourceCulture);
            }
        }
    }
}
