/*
 * Gives typed access to localized strings held in the assembly's embedded resource set named
 * SeeCommon.Properties.Resources. Every string property passes its own key to
 * ResourceManager.GetString together with the shared Culture, so all lookups go through one lazily
 * created manager and one culture setting. Culture stays null until it is set, and a null culture
 * makes ResourceManager use the calling thread's current UI culture. A key with no entry in any
 * culture yields null rather than an exception. The data classes use several of these strings both
 * as visible labels and as lookup keys, so their text must stay stable while those objects live.
 */
using System.ComponentModel;


namespace SeeCommon.Properties
{
    /// <summary>
    ///   Klasse für Ressourcen vom Typ "stark lokalisiert".
    /// </summary>
    // Von der StronglyTypedResourceBuilder-Klasse
    // über die ResGen-Klasse mit der Option /str oder Visual Studio generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei; starten Sie dann ResGen
    // mit der Option /str erneut oder erstellen Sie Visual Studio neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        /// <summary>
        /// Created on the first read of ResourceManager and reused by every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Setting this changes the language of every later lookup at once, including lookups made
        /// by objects already built that compare stored labels with freshly read resource text.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The instance constructor does nothing; every member of the class is static.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        /// EditorBrowsable Advanced hides this member from basic editor member lists without
        /// changing its accessibility.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // ReferenceEquals tests for null without going through any overloaded equality
                // operator.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the namespace-qualified name of the embedded
                    // resources. If no usable resource set is found under it, GetString throws
                    // MissingManifestResourceException on every property.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SeeCommon.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Assigning null returns all lookups to the thread's current UI culture.
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Label placed before a build number. TAboutDialogData.Build and
        /// TVersionInformationsData.VersionBuildDisplayValue both join it to the number with a
        /// single space.
        /// </summary>
        static internal string About_Build
        {
            get
            {
                return ResourceManager.GetString("About_Build", Culture);
            }
        }
        static internal string About_Button
        {
            get
            {
                return ResourceManager.GetString("About_Button", Culture);
            }
        }
        static internal string About_Title
        {
            get
            {
                return ResourceManager.GetString("About_Title", Culture);
            }
        }
        static internal string About_Version
        {
            get
            {
                return ResourceManager.GetString("About_Version", Culture);
            }
        }
        static internal string AppType_Cloud_1
        {
            get
            {
                return ResourceManager.GetString("AppType_Cloud_1", Culture);
            }
        }
        static internal string AppType_InService_1
        {
            get
            {
                return ResourceManager.GetString("AppType_InService_1", Culture);
            }
        }
        static internal string AppType_Instructions_1
        {
            get
            {
                return ResourceManager.GetString("AppType_Instructions_1", Culture);
            }
        }
        static internal string AppType_Normal_1
        {
            get
            {
                return ResourceManager.GetString("AppType_Normal_1", Culture);
            }
        }
        /// <summary>
        /// Returned unchanged by TCollaborativeData.Information when the real and current
        /// application modes differ.
        /// </summary>
        static internal string Collaborative_ERROR
        {
            get
            {
                return ResourceManager.GetString("Collaborative_ERROR", Culture);
            }
        }
        /// <summary>
        /// Used as a composite format string with the version as argument {0}. Braces in the text
        /// that do not form a valid placeholder make string.Format throw FormatException.
        /// </summary>
        static internal string Collaborative_OK
        {
            get
            {
                return ResourceManager.GetString("Collaborative_OK", Culture);
            }
        }
        static internal string Collaborative_Title
        {
            get
            {
                return ResourceManager.GetString("Collaborative_Title", Culture);
            }
        }
        static internal string Copyright_Text
        {
            get
            {
                return ResourceManager.GetString("Copyright_Text", Culture);
            }
        }
        static internal string Language_German
        {
            get
            {
                return ResourceManager.GetString("Language_German", Culture);
            }
        }
        static internal string Language_US
        {
            get
            {
                return ResourceManager.GetString("Language_US", Culture);
            }
        }
        /// <summary>
        /// Row label for the application name. SetProtectionApplicationName deletes this row when
        /// it is given an empty name.
        /// </summary>
        static internal string Protection_AppName
        {
            get
            {
                return ResourceManager.GetString("Protection_AppName", Culture);
            }
        }
        static internal string Protection_Block1
        {
            get
            {
                return ResourceManager.GetString("Protection_Block1", Culture);
            }
        }
        static internal string Protection_Cat_Facilities
        {
            get
            {
                return ResourceManager.GetString("Protection_Cat_Facilities", Culture);
            }
        }
        /// <summary>
        /// Group value for every pre-filled row of TProtectionInfo's general grid.
        /// </summary>
        static internal string Protection_Cat_General
        {
            get
            {
                return ResourceManager.GetString("Protection_Cat_General", Culture);
            }
        }
        /// <summary>
        /// Group value for each license row that TProtectionInfo adds.
        /// </summary>
        static internal string Protection_Cat_Licenses
        {
            get
            {
                return ResourceManager.GetString("Protection_Cat_Licenses", Culture);
            }
        }
        static internal string Protection_Details
        {
            get
            {
                return ResourceManager.GetString("Protection_Details", Culture);
            }
        }
        static internal string Protection_GroupOfProd
        {
            get
            {
                return ResourceManager.GetString("Protection_GroupOfProd", Culture);
            }
        }
        /// <summary>
        /// Serves both as a row label and as the key by which TProtectionInfo finds the row to
        /// fill. The text read at construction must equal the text read when the matching setter
        /// runs, otherwise the setter changes nothing.
        /// </summary>
        static internal string Protection_KeyDate
        {
            get
            {
                return ResourceManager.GetString("Protection_KeyDate", Culture);
            }
        }
        /// <summary>
        /// Matched the same way by SetProtectionKeyNumber, whose value may also carry a decimal
        /// form.
        /// </summary>
        static internal string Protection_KeyNumber
        {
            get
            {
                return ResourceManager.GetString("Protection_KeyNumber", Culture);
            }
        }
        /// <summary>
        /// Inserted inside the parentheses after the key number, followed by a space and the
        /// decimal value, when a decimal form is given.
        /// </summary>
        static internal string Protection_KeyNumberDecimal
        {
            get
            {
                return ResourceManager.GetString("Protection_KeyNumberDecimal", Culture);
            }
        }
        /// <summary>
        /// Looked up by SetProtectionKeType to find its row, so it must not change between
        /// construction and that call.
        /// </summary>
        static internal string Protection_KeyType
        {
            get
            {
                return ResourceManager.GetString("Protection_KeyType", Culture);
            }
        }
        /// <summary>
        /// Key for the language row, found by text equality like the other general rows.
        /// </summary>
        static internal string Protection_Language
        {
            get
            {
                return ResourceManager.GetString("Protection_Language", Culture);
            }
        }
        static internal string Protection_Messages
        {
            get
            {
                return ResourceManager.GetString("Protection_Messages", Culture);
            }
        }
        static internal string Protection_Msg_NoProtInfo
        {
            get
            {
                return ResourceManager.GetString("Protection_Msg_NoProtInfo", Culture);
            }
        }
        static internal string Protection_Msg_NoProtKey
        {
            get
            {
                return ResourceManager.GetString("Protection_Msg_NoProtKey", Culture);
            }
        }
        static internal string Protection_Msg_NoVerInfo
        {
            get
            {
                return ResourceManager.GetString("Protection_Msg_NoVerInfo", Culture);
            }
        }
        /// <summary>
        /// Shown in the expiry column for licenses added through AddLicenseDetailsPermanent, in
        /// place of a date.
        /// </summary>
        static internal string Protection_Permanent
        {
            get
            {
                return ResourceManager.GetString("Protection_Permanent", Culture);
            }
        }
        static internal string Protection_ProgMthd
        {
            get
            {
                return ResourceManager.GetString("Protection_ProgMthd", Culture);
            }
        }
        static internal string Protection_Protection
        {
            get
            {
                return ResourceManager.GetString("Protection_Protection", Culture);
            }
        }
        static internal string Protection_Title
        {
            get
            {
                return ResourceManager.GetString("Protection_Title", Culture);
            }
        }
        /// <summary>
        /// Last pre-filled general row in TProtectionInfo, so it appears at the bottom of that
        /// grid's insertion order.
        /// </summary>
        static internal string Protection_VerDriverOfProt
        {
            get
            {
                return ResourceManager.GetString("Protection_VerDriverOfProt", Culture);
            }
        }
        static internal string Protection_VersionInfo
        {
            get
            {
                return ResourceManager.GetString("Protection_VersionInfo", Culture);
            }
        }
        /// <summary>
        /// Row key filled by SetVersionOfProrammedKey.
        /// </summary>
        static internal string Protection_VerOfProgKey
        {
            get
            {
                return ResourceManager.GetString("Protection_VerOfProgKey", Culture);
            }
        }
        static internal string RBMode_Select
        {
            get
            {
                return ResourceManager.GetString("RBMode_Select", Culture);
            }
        }
        static internal string SACSettings_Button
        {
            get
            {
                return ResourceManager.GetString("SACSettings_Button", Culture);
            }
        }
        static internal string SysInfo_AvailMemory
        {
            get
            {
                return ResourceManager.GetString("SysInfo_AvailMemory", Culture);
            }
        }
        /// <summary>
        /// Unit placed after the raw byte count shown in parentheses in each drive row.
        /// </summary>
        static internal string SysInfo_Bytes
        {
            get
            {
                return ResourceManager.GetString("SysInfo_Bytes", Culture);
            }
        }
        /// <summary>
        /// Group for the one row added per ready drive; TSystemInfoData's view groups rows by this
        /// text.
        /// </summary>
        static internal string SysInfo_Cat_Drives
        {
            get
            {
                return ResourceManager.GetString("SysInfo_Cat_Drives", Culture);
            }
        }
        /// <summary>
        /// Group for the fixed host rows, which are added before any drive rows.
        /// </summary>
        static internal string SysInfo_Cat_General
        {
            get
            {
                return ResourceManager.GetString("SysInfo_Cat_General", Culture);
            }
        }
        static internal string SysInfo_Details
        {
            get
            {
                return ResourceManager.GetString("SysInfo_Details", Culture);
            }
        }
        /// <summary>
        /// Unit after free drive space, which is divided by 1073741824 before display.
        /// </summary>
        static internal string SysInfo_GB
        {
            get
            {
                return ResourceManager.GetString("SysInfo_GB", Culture);
            }
        }
        /// <summary>
        /// Unit after both memory rows, whose kilobyte values are divided by 1024.
        /// </summary>
        static internal string SysInfo_MB
        {
            get
            {
                return ResourceManager.GetString("SysInfo_MB", Culture);
            }
        }
        static internal string SysInfo_NumOfProc
        {
            get
            {
                return ResourceManager.GetString("SysInfo_NumOfProc", Culture);
            }
        }
        static internal string SysInfo_ProcArch
        {
            get
            {
                return ResourceManager.GetString("SysInfo_ProcArch", Culture);
            }
        }
        static internal string SysInfo_ProcType
        {
            get
            {
                return ResourceManager.GetString("SysInfo_ProcType", Culture);
            }
        }
        static internal string SysInfo_SACLevel_1
        {
            get
            {
                return ResourceManager.GetString("SysInfo_SACLevel_1", Culture);
            }
        }
        static internal string SysInfo_Server
        {
            get
            {
                return ResourceManager.GetString("SysInfo_Server", Culture);
            }
        }
        /// <summary>
        /// Label of the first host row, whose value joins the OS caption and OS architecture.
        /// </summary>
        static internal string SysInfo_System
        {
            get
            {
                return ResourceManager.GetString("SysInfo_System", Culture);
            }
        }
        static internal string SysInfo_SystemDirectory
        {
            get
            {
                return ResourceManager.GetString("SysInfo_SystemDirectory", Culture);
            }
        }
        static internal string SysInfo_TotalMemory
        {
            get
            {
                return ResourceManager.GetString("SysInfo_TotalMemory", Culture);
            }
        }
        /// <summary>
        /// Format string whose {0} receives the drive name, for example C:\. The row value shows
        /// the drive's free space.
        /// </summary>
        static internal string SysInfo_TotalSpaceOnDrive
        {
            get
            {
                return ResourceManager.GetString("SysInfo_TotalSpaceOnDrive", Culture);
            }
        }
        /// <summary>
        /// Label for the USERNAME environment value, which can be null if the variable is absent.
        /// </summary>
        static internal string SysInfo_UserName
        {
            get
            {
                return ResourceManager.GetString("SysInfo_UserName", Culture);
            }
        }
        static internal string TechInfo_Button
        {
            get
            {
                return ResourceManager.GetString("TechInfo_Button", Culture);
            }
        }
        static internal string TechInfo
        {
            get
            {
                return ResourceManager.GetString("TechInfo", Culture);
            }
        }
        static internal string Tools_OpenFolderInExplorer
        {
            get
            {
                return ResourceManager.GetString("Tools_OpenFolderInExplorer", Culture);
            }
        }
        static internal string Version_Build
        {
            get
            {
                return ResourceManager.GetString("Version_Build", Culture);
            }
        }
        static internal string Version_Version
        {
            get
            {
                return ResourceManager.GetString("Version_Version", Culture);
            }
        }
    }
}
