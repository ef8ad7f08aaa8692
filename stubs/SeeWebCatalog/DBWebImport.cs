// Stand-in for the web catalogue COM component (DBWC.dll, coclass DBWebImport): a server's client
// made plain. The "server" is a small catalogue file (see Catalogue.cs) named by the component's
// Settings (DatabaseServerURI) or by OpenEx's server argument. A login is accepted only with the
// account that catalogue file names; everything else, the anonymous account included, is refused.
// ChooseData stands for the chooser dialog: it takes every item of the asked kind, and answers
// false (closed without a choice) when there is none.
using System;
using System.Reflection;

namespace SeeWebCatalog
{
    /// <summary>Older interface the component's IDBWebImport derives from; nothing of it is called.</summary>
    public interface _IDBWebImport_1
    {
    }

    [ComObject]
    [Implements("99931364-D8F1-4C67-BC05-8BAAC22C1CFB")] // IDBWebImport
    [Implements("2F5F5B6A-D9C4-4013-8076-A3EB6BFD1998")] // IGUISettings
    public class DBWebImport : ContextBoundObject, _IDBWebImport_1
    {
        private Catalogue _catalogue;
        private DBEquipments _equipments;
        private DBSymbols _equipmentSymbols;
        private DBSymbols _symbols;

        public DBWebImport()
        {
        }

        /// <summary>IGUISettings.LanguageID: language of the component's dialogs.</summary>
        public int LanguageID { get; set; }

        public DBEquipments Equipments => _equipments;

        public DBSymbols EquipmentSymbols => _equipmentSymbols;

        public DBSymbols Symbols => _symbols;

        public bool OpenEx(string A_User, string A_Password, object A_ApplicationType, object A_Server = null)
        {
            Close();
            string server = (A_Server == null || A_Server == Type.Missing || A_Server is Missing) ? null : A_Server.ToString();
            if (string.IsNullOrEmpty(server))
            {
                Settings settings = new Settings();
                settings.Load();
                server = settings.DatabaseServerURI;
            }
            Catalogue catalogue = Catalogue.Open(server);
            if (catalogue == null || !catalogue.Accepts(A_User, A_Password))
                return false;
            _catalogue = catalogue;
            return true;
        }

        /// <summary>A_Type: 1 equipments (with their symbols), 2 symbols. The filters are the dialog's presets.</summary>
        public bool ChooseData(object A_Type, object A_Version, object A_Flags = null, object A_ClassFilter = null, object A_CodeFilter = null,
            object A_ManufacturerFilter = null, object A_SerieFilter = null, object A_SchematicFilter = null, object A_AttributesFilter = null,
            object A_UserFilter = null, object A_DateFilter = null)
        {
            if (_catalogue == null)
                return false;
            int type = Convert.ToInt32(A_Type);
            if (type == 1)
            {
                _equipments = new DBEquipments(_catalogue.Equipments);
                _equipmentSymbols = new DBSymbols(_catalogue.SymbolsOfKind("Equipment"));
                _symbols = new DBSymbols(_catalogue.SymbolsOfKind("Electrical"));
                return _equipments.Count > 0;
            }
            if (type == 2)
            {
                _equipments = null;
                _equipmentSymbols = null;
                _symbols = new DBSymbols(_catalogue.SymbolsOfKind("Electrical"));
                return _symbols.Count > 0;
            }
            return false;
        }

        public bool Close()
        {
            bool wasOpen = _catalogue != null;
            _catalogue = null;
            return wasOpen;
        }
    }
}
