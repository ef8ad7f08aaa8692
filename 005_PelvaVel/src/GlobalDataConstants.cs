using System;
using System.Linq;


namespace PelvaVel
{
    /// <summary>
    /// Version numbers for saved documents, symbols and the assembly.
    /// </summary>
    public class GlobalDataConstants
    {
        #region Public Static Fields

        /// <summary>
        /// Minimum data version supported by the software when opening a saved document
        /// Starting from Release 1.2, when the binary format of data changes, it should be updated (also in application setup)
        /// </summary>
        public const Int32 MinSupportedDataVersion = 38;

        /// <summary>
        /// Current data version of the saved documents
        /// Starting from Release 1.2, when the binary format of data changes, it should be updated (also in application setup)
        /// </summary>
        public const Int32 DataVersion = 51;

        /// <summary>
        /// Current symbol database version
        /// </summary>
        public const Int32 SymbolDatabaseVersion = 210;

        /// <summary>
        /// Current symbol data version
        /// </summary>
        public const Int32 SymbolDataVersion = 35;

        /// <summary>
        /// Symbol revision version
        /// This value should be changed if functionality has been changed
        /// preserving data version unchanged
        /// </summary>
        public const Int32 SymbolRevisionVersion = 1;

        /// <summary>
        /// Symbol disk file version
        /// This value should be changed if logic has been changed, preserving
        /// data version unchanged
        /// </summary>
        public const Int32 SymbolDiskFileVersion = 1;

        /// <summary>
        /// Current Software Version
        /// </summary>
        public const String AssemblyVersion = "2.01.1.1";
        /// <summary>
        /// Kept in step with the assembly attributes, which need a literal string.
        /// </summary>
        public const String AssemblyFileVersion = "2.01.3.1";

        public const String AssemblyVersionNumber = "v2.1";

        public const String CommercialVersion = "V2R1 SP3";

        #endregion
    }
}
