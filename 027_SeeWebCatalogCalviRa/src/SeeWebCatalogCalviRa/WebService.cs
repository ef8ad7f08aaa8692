/*
 * Downloads equipment and symbol data through the web import COM object and writes it to XML
 * files, returning the integer codes of ReturnCode. For equipments, three configuration files are
 * first loaded from MapFolder in a fixed order (MapFields, ClassDescriptions, MapContacts), each
 * validated and parsed before the next one, and nothing is downloaded unless all three succeed.
 * ConnectAndDownload then opens the COM object, falling back to an anonymous login, lets
 * ChooseData pick the items and copies them into WebEquipment and WebSymbol lists. These lists
 * feed SpreadsheetXML.Create and SymbolXML.Create. MapFolder is static state that is shared by
 * every call.
 */
using System;
using SeeWebCatalog;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Schema;
using System.IO;
using System.Reflection;

namespace SeeWebCatalogCalviRa
{
    /// <summary>
    /// Internal outcome of ConnectAndDownload: OK leads on to file creation, Cancel maps to
    /// ReturnCode.Cancel and Error maps to ReturnCode.ErrorDownloadFailed.
    /// </summary>
    enum WebServiceResult
    {
        Cancel = 0,
        OK = 1,
        Error = 2
    }

    static class WebService
    {

        /// <summary>
        /// Defaults to the folder of the executing assembly when the type is initialized; assigning
        /// MapFolder changes where every later equipment call looks for the three configuration
        /// files.
        /// </summary>
        static string _MapFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public static string MapFolder 
        { 
            get { return _MapFolder; }
            set { _MapFolder = value; }
        }

        /// <summary>
        /// Returns OK only when the list for the requested type has at least one item, Cancel when
        /// it is empty or was never filled, and Error when neither login works or anything throws.
        /// </summary>
        static WebServiceResult ConnectAndDownload(string login, string password, int webInterfaceLanguage, EImportedDataType importType,
            out List<WebEquipment> downloadedEqps, out List<WebSymbol> downloadedSmbs)
        {
            // Both outputs start as null, so a list stays null when it is never filled; for
            // example, the equipment list stays null for a symbol import or when ChooseData
            // returns false.
            downloadedEqps = null;
            downloadedSmbs = null;

            try
            {
                DBWebImport dbwi = new DBWebImport();
                // The language is set through a second interface on the same COM object before
                // OpenEx is called.
                IGUISettings sett = (IGUISettings)dbwi;
                sett.LanguageID = webInterfaceLanguage;

                // The given credentials are tried first; if OpenEx returns false, an anonymous
                // login is tried, and Error is returned only when both attempts fail.
                bool opened = dbwi.OpenEx(login, password, EApplicationType.eCT_SeeElectricalApplication);
                if (!opened)
                    opened = dbwi.OpenEx("anonymous_user", "<ANONYMOUS_PASSWORD>", EApplicationType.eCT_SeeElectricalApplication); //anonymous connection
                if (opened)
                {
                    // Passed as the A_Flags argument of ChooseData, along with version 0 and an
                    // empty string for each of the eight filters.
                    int chooseDlgFilter = 32;
                    // When ChooseData returns false, nothing is read and both lists stay null, so
                    // the switch below yields Cancel.
                    if (dbwi.ChooseData(importType, 0, chooseDlgFilter, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,string.Empty,string.Empty,string.Empty))
                    {
                        DBSymbols dbSymbsEqp = dbwi.EquipmentSymbols;
                        DBSymbols dbSymbs = dbwi.Symbols;

                        // One list gathers electrical symbols first and then equipment symbols;
                        // for example, 3 symbols and 2 equipment symbols give 5 entries, with the
                        // equipment symbols at indexes 3 and 4.
                        downloadedSmbs = new List<WebSymbol>();
                        WebSymbol wSmb;

                        //add electrical symbols ------
                        if (dbSymbs != null)
                        {
                            int smbCount = dbSymbs.Count;
                            if (smbCount > 0)
                            {
                                DBSymbol dbSmb;
                                for (int i = 0; i < smbCount; i++)
                                {
                                    // Each indexed item is cast to DBSymbol and wrapped in a
                                    // WebSymbol built from its name, family, data and additional
                                    // XML.
                                    dbSmb = (DBSymbol)dbSymbs[i];
                                    wSmb = new WebSymbol(dbSmb.Name, dbSmb.Family, dbSmb.Data, dbSmb.AdditionalDataXml);
                                    downloadedSmbs.Add(wSmb);
                                }
                            }
                        }

                        //add equipment symbols ------
                        if (dbSymbsEqp != null)
                        {
                            int eqpSmbCount = dbSymbsEqp.Count;
                            if (eqpSmbCount > 0)
                            {
                                DBSymbol dbSmb;
                                for (int i = 0; i < eqpSmbCount; i++)
                                {
                                    dbSmb = (DBSymbol)dbSymbsEqp[i];
                                    wSmb = new WebSymbol(dbSmb.Name, dbSmb.Family, dbSmb.Data, dbSmb.AdditionalDataXml);
                                    downloadedSmbs.Add(wSmb);
                                }
                            }
                        }

                        //add equipment data -------------
                        if (importType == EImportedDataType.eEquipments)
                        {
                            DBEquipments downloadedDBEqps = dbwi.Equipments;

                            downloadedEqps = new List<WebEquipment>();
                            WebEquipment wEqp;

                            int equipmentCount = downloadedDBEqps.Count;

                            if (downloadedDBEqps != null && equipmentCount > 0)
                            {
                                DBEquipment eqp;

                                int eqpFieldCount;

                                for (int i = 0; i < equipmentCount; i++)
                                {

                                    eqp = downloadedDBEqps[i];

                                    eqpFieldCount = eqp.FieldsCount;

                                    // The class value is cast to string, and each field is then
                                    // added to EquipmentFields under its name.
                                    wEqp = new WebEquipment((string)eqp.Class);

                                    //add equipment fields
                                    for (int j = 0; j < eqpFieldCount; j++)
                                    {
                                        DBEquipmentField eqpfld = eqp[j];
                                        wEqp.EquipmentFields.Add(eqpfld.Name, eqpfld.Value);
                                    }
                                    downloadedEqps.Add(wEqp);
                                }
                            }
                        }
                    }

                    // Close runs whether or not ChooseData succeeded, and before the result is
                    // decided.
                    dbwi.Close();

                    // Only the list for the requested type is checked; for example, an equipment
                    // import that returned symbols but no equipments yields Cancel.
                    switch (importType)
                    {
                        case EImportedDataType.eEquipments:
                            return (downloadedEqps != null && downloadedEqps.Count > 0) ? WebServiceResult.OK : WebServiceResult.Cancel;
                        case EImportedDataType.eSymbols:
                            return (downloadedSmbs != null && downloadedSmbs.Count > 0) ? WebServiceResult.OK : WebServiceResult.Cancel;
                    }
                    return WebServiceResult.Cancel;
                }
                else
                    return WebServiceResult.Error;
            }
            catch
            {
                // Any exception thrown while creating, opening, reading or closing the object is
                // reported as Error.
                return WebServiceResult.Error;
            }
        }

        /// <summary>
        /// Returns DatabaseServerURI from a newly loaded Settings object, or an empty string if
        /// creating or loading it throws.
        /// </summary>
        public static string Settings()
        {
            try
            {
                Settings settings = new Settings();
                settings.Load();
                return settings.DatabaseServerURI;
            }
            catch
            {
                return string.Empty;
            }
        }

        //equipment and symbols will be downloaded at the same time
        public static int StartWebCatalogEquipments(string login, string password, int webInterfaceLanguage, string xmlFilePathForEquipments, string xmlFilePathForSymbols)
        {
            // Stays Cancel unless a later step assigns another code.
            int returnCode = ReturnCode.Cancel;

            // Login and password must be non-empty and the equipment path must be non-blank; the
            // symbol path is not checked here, because a blank symbol path later just skips the
            // symbol file.
            if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password) || string.IsNullOrWhiteSpace(xmlFilePathForEquipments))
                return ReturnCode.InvalidParam;

            string folder;
            XDocument xdoc;
            try
            {
                folder = MapFolder;
                List<XElement> lstMapping;
                Dictionary<string, string> dictDscr;
                Dictionary<string, Contact> dictContacts;
                List<WebEquipment> downloadedEqps;
                List<WebSymbol> downloadedSmbs;

                // Each later configuration file is loaded only after the previous one has
                // validated and parsed, so a broken MapFields.xml is the error reported even when
                // the other files are also broken.
                string mapFile = Path.Combine(folder, "MapFields.xml");
                xdoc = XmlConfig.LoadAndValidate(mapFile, ConfigType.Mapping);
                if (xdoc != null)
                {
                    if (XmlConfig.ReadMap(xdoc, out lstMapping))
                    {
                        mapFile = Path.Combine(folder, "ClassDescriptions.xml");
                        xdoc = XmlConfig.LoadAndValidate(mapFile, ConfigType.ClassesDescription);
                        if (xdoc != null)
                        {
                            if (XmlConfig.ReadClassDscr(xdoc, out dictDscr))
                            {
                                mapFile = Path.Combine(folder, "MapContacts.xml");
                                xdoc = XmlConfig.LoadAndValidate(mapFile, ConfigType.Contacts);

                                if (xdoc != null)
                                {
                                    if (XmlConfig.ReadContacts(xdoc, out dictContacts))
                                    {
                                        // The connection is made only after all three
                                        // configuration files have been read, and the mapping,
                                        // descriptions and contacts are then handed to the
                                        // spreadsheet writer together with the equipments.
                                        WebServiceResult wsResult = ConnectAndDownload(login, password, webInterfaceLanguage, EImportedDataType.eEquipments,
                                            out downloadedEqps, out downloadedSmbs);

                                        switch (wsResult)
                                        {
                                            case WebServiceResult.OK:
                                                // The equipment file is written first; its result
                                                // decides whether the symbol file is attempted at
                                                // all.
                                                if (SpreadsheetXML.Create(xmlFilePathForEquipments, lstMapping, dictDscr,dictContacts,downloadedEqps))
                                                    returnCode = ReturnCode.Success;
                                                else
                                                    returnCode = ReturnCode.ErrorCreationEquipmentXml;

                                                //creation of symbols xml
                                                if (returnCode == ReturnCode.Success && 
                                                    downloadedSmbs != null &&
                                                    !string.IsNullOrWhiteSpace(xmlFilePathForSymbols) 
                                                    && !SymbolXML.Create(xmlFilePathForSymbols,downloadedSmbs)
                                                    )
                                                {
                                                    // Reached only when the equipment file succeeded,
                                                    // the symbol list is not null, a symbol path was
                                                    // given and SymbolXML.Create returned false; this
                                                    // overrides Success.
                                                    returnCode = ReturnCode.ErrorCreationSymbolXml;
                                                }
                                                    break;
                                            case WebServiceResult.Cancel:
                                                returnCode = ReturnCode.Cancel;
                                                break;
                                            case WebServiceResult.Error:
                                                returnCode = ReturnCode.ErrorDownloadFailed;
                                                break;
                                        }
                                    }
                                    else
                                        returnCode = ReturnCode.ErrorReadMapContact;
                                }
                            }
                            else
                                returnCode = ReturnCode.ErrorReadClassDescr;
                        }
                    }
                    else
                        returnCode = ReturnCode.ErrorReadMapField;
                }
            }
            catch (XmlSchemaException ex)
            {
                // Validation errors are told apart by the exception message being exactly one
                // ConfigType name; for example, "Mapping" gives ErrorValidationMapField, and any
                // other message leaves returnCode unchanged.
                string t = ex.Message;
                switch (t)
                {
                    case nameof(ConfigType.Contacts):
                        returnCode = ReturnCode.ErrorValidationMapContact;
                        break;
                    case nameof(ConfigType.ClassesDescription):
                        returnCode = ReturnCode.ErrorValidationClassDescr;
                        break;
                    case nameof(ConfigType.Mapping):
                        returnCode = ReturnCode.ErrorValidationMapField;
                        break;
                }
            }
            catch(FileNotFoundException ex)
            {
                // The missing file is identified by its lower-cased name without extension; for
                // example, MapContacts.xml gives "mapcontacts" and so ErrorMapContactFileNotFound,
                // while other names leave returnCode unchanged.
                string fileType = Path.GetFileNameWithoutExtension(ex.FileName).ToLower();

                switch (fileType)
                {
                    case "mapcontacts":
                        returnCode = ReturnCode.ErrorMapContactFileNotFound;
                        break;
                    case "classdescriptions":
                        returnCode = ReturnCode.ErrorClassDescrFileNotFound;
                        break;
                    case "mapfields":
                        returnCode = ReturnCode.ErrorMapFieldFileNotFound;
                        break;
                }
            }
            catch (Exception)
            {
                // Any other exception, from whichever step throws, is reported as
                // ErrorDownloadFailed.
                returnCode = ReturnCode.ErrorDownloadFailed;
            }


            return returnCode;
        }


        /// <summary>
        /// Symbol-only variant: no configuration files are read, MapFolder is not used, and the
        /// symbol path is required instead of the equipment path.
        /// </summary>
        public static int StartWebCatalogSymbols(string login, string password, int webInterfaceLanguage, string xmlFilePathForSymbols)
        {
            int returnCode = ReturnCode.Cancel;

            if (string.IsNullOrEmpty(login) || string.IsNullOrEmpty(password) || string.IsNullOrWhiteSpace(xmlFilePathForSymbols))
                return ReturnCode.InvalidParam;

            try
            {
                List<WebEquipment> downloadedEqps;
                List<WebSymbol> downloadedSmbs;

                // Requesting eSymbols leaves downloadedEqps null, and OK needs at least one
                // symbol, with equipment symbols also counting.
                WebServiceResult wsResult = ConnectAndDownload(login, password, webInterfaceLanguage, EImportedDataType.eSymbols,
                    out downloadedEqps, out downloadedSmbs);

                switch (wsResult)
                {
                    case WebServiceResult.OK:
                        if (SymbolXML.Create(xmlFilePathForSymbols, downloadedSmbs))
                            returnCode = ReturnCode.Success;
                        else
                            returnCode = ReturnCode.ErrorCreationSymbolXml;
                        break;
                    case WebServiceResult.Cancel:
                        returnCode = ReturnCode.Cancel;
                        break;
                    case WebServiceResult.Error:
                        returnCode = ReturnCode.ErrorDownloadFailed;
                        break;
                }
            }
            catch
            {
                // An exception thrown by SymbolXML.Create also lands here, so it is reported as
                // ErrorDownloadFailed rather than ErrorCreationSymbolXml.
                returnCode = ReturnCode.ErrorDownloadFailed;
            }
            return returnCode;
        }
    }
}
