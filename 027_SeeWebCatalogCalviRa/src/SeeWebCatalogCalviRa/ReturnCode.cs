namespace SeeWebCatalogCalviRa
{
    /// <summary>
    /// Values 0 and 1 mean cancel and success, -1 means bad arguments, and codes from 101 upward
    /// are errors. 109 is not assigned, and existing values must stay stable because callers
    /// compare these numbers.
    /// </summary>
    public static class ReturnCode
    {
        /// <summary>
        /// cancel in dowload operation
        /// </summary>
		public const int Cancel = 0;
        /// <summary>
        /// operation done succesfully
        /// </summary>
		public const int Success = 1;
        /// <summary>
        /// invalid input parameter
        /// </summary>
		public const int InvalidParam = -1;
        /// <summary>
        /// failed to create equipment xml file
        /// </summary>
		public const int ErrorCreationEquipmentXml = 101;
        /// <summary>
        /// failed download from webcatalog
        /// </summary>
		public const int ErrorDownloadFailed = 102;
        /// <summary>
        /// failed to parse MapContacts.xml
        /// </summary>
		public const int ErrorReadMapContact = 103;
        /// <summary>
        /// failed to parse ClassDescriptions.xml
        /// </summary>
		public const int ErrorReadClassDescr = 104;
        /// <summary>
        /// failed to parse MapFields.xml
        /// </summary>
		public const int ErrorReadMapField = 105;
        /// <summary>
        /// failed to validate MapContacts.xml
        /// </summary>
		public const int ErrorValidationMapContact = 106;
        /// <summary>
        /// failed to validate ClassDescriptions.xml
        /// </summary>
		public const int ErrorValidationClassDescr = 107;
        /// <summary>
        /// failed to validate MapFields.xml
        /// </summary>
		public const int ErrorValidationMapField = 108;
        /// <summary>
        /// failed to create symbols xml file
        /// </summary>
		public const int ErrorCreationSymbolXml = 110;
        /// <summary>
        /// map contacts not found
        /// </summary>
		public const int ErrorMapContactFileNotFound = 111;
        /// <summary>
        /// class description not found
        /// </summary>
		public const int ErrorClassDescrFileNotFound = 112;
        /// <summary>
        /// map field not found
        /// </summary>
		public const int ErrorMapFieldFileNotFound = 113;  
    }
}
