/*
 * Holds the symbol data for one contact type and normalises contact type names.
 * XmlConfig.ReadContacts creates one Contact per row of the contacts map, keyed by contact_type.
 * Channel runs each C{n}TYPE value through TranslateName before grouping it and looking it up in
 * that map, so the map's contact_type keys are matched against translated names.
 */
using System;
using System.Diagnostics;

namespace SeeWebCatalogCalviRa
{
    /// <summary>
    /// Nothing can change a Contact after construction: the constructor sets all four values and
    /// the properties only read them.
    /// </summary>
    class Contact
    {
        private string _Mirror;
        private string _SymbolName;
        private int _ID;
        private string _Type;

        public Contact(string type, int iD, string symbolName, string mirror)
        {
            _Mirror = mirror;
            _SymbolName = symbolName;
            _ID = iD;
            _Type = type;
        }

        public string Type => _Type;
        public int ID => _ID;
        public string SymbolName => _SymbolName;
        public string Mirror => _Mirror;

        /// <summary>
        /// Maps each accepted alias to a standard name; for example "NA" and "ZZ" both give "NO".
        /// Every standard name also maps to itself, so translating twice gives the same result. Any
        /// other value, including null or a different-case form such as "no", returns an empty
        /// string, which Channel treats as an unusable contact.
        /// </summary>
        [DebuggerStepThrough]
        public static string TranslateName(string contactType)
        {
            string resultString = string.Empty;
            switch (contactType)
            {
                case "NO":
                case "S":
                case "NA":
                case "ZZ":
                    resultString = "NO";
                    break;
                case "NC":
                case "NF":
                case "Ö":
                case "ZR":
                    resultString = "NC";
                    break;
                case "TDONO":
                case "TTNO":
                case "S-AN":
                case "TCNA":
                case "TLNA":
                case "ZZZZ":
                    resultString = "TDONO";
                    break;
                case "TDONC":
                case "TTNF":
                case "Ö-AN":
                case "TCNC":
                case "TLNC":
                case "ZRZO":
                    resultString = "TDONC";
                    break;
                case "TDCNO":
                case "TRNO":
                case "S-AB":
                case "TDNA":
                case "TRNA":
                case "ZZZO":
                    resultString = "TDCNO";
                    break;
                case "TDCNC":
                case "TRNF":
                case "Ö-AB":
                case "TDNC":
                case "TRNC":
                case "ZRZZ":
                    resultString = "TDCNC";
                    break;
                case "PASSO":
                case "SCDURC":
                case "PASOA":
                case "PASSA":
                case "IMP_O":
                    resultString = "PASSO";
                    break;
                case "PASSC":
                case "PASSF":
                case "ÖFDURC":
                case "PASOC":
                case "IMP_Z":
                    resultString = "PASSC";
                    break;
                // Channel's GetValuePins swaps the last two of three pins for INV, TTINV, TRINV
                // and INV_CH.
                case "INV":
                case "W":
                case "PRZ":
                    resultString = "INV";
                    break;
                // POW1 and RUPT1 fall into Channel's single-contact branch; only levels 2 to 4
                // form multi-contact groups.
                case "POW1":
                case "PUI1":
                case "LEIST1":
                case "POT1":
                case "MOC1":
                    resultString = "POW1";
                    break;
                case "POW2":
                case "PUI2":
                case "LEIST2":
                case "POT2":
                case "MOC2":
                    resultString = "POW2";
                    break;
                case "POW3":
                case "PUI3":
                case "LEIST3":
                case "POT3":
                case "MOC3":
                    resultString = "POW3";
                    break;
                case "POW4":
                case "PUI4":
                case "LEIST4":
                case "POT4":
                case "MOC4":
                    resultString = "POW4";
                    break;
                case "RUPT1":
                case "MOC1R":
                    resultString = "RUPT1";
                    break;
                case "RUPT2":
                case "MOC2R":
                    resultString = "RUPT2";
                    break;
                case "RUPT3":
                case "MOC3R":
                    resultString = "RUPT3";
                    break;
                case "RUPT4":
                case "MOC4R":
                    resultString = "RUPT4";
                    break;
                case "TTRNO":
                case "ZZZOZ":
                    resultString = "TTRNO";
                    break;
                case "TTINV":
                case "PRZZZ":
                    resultString = "TTINV";
                    break;
                case "TRINV":
                case "PRZZO":
                    resultString = "TRINV";
                    break;
                case "INV_CH":
                case "PRZ_BP":
                    resultString = "INV_CH";
                    break;
                case "NO_FA":
                case "ZZ_WZ":
                    resultString = "NO_FA";
                    break;
                case "NO_FT":
                case "ZZ_WO":
                    resultString = "NO_FT";
                    break;
                case "NF_OT":
                case "ZR_WO":
                    resultString = "NF_OT";
                    break;
                case "NF_OA":
                case "ZR_WZ":
                    resultString = "NF_OA";
                    break;
                case "NO_RA":
                case "ZZ_PA":
                    resultString = "NO_RA";
                    break;
                case "NF_RA":
                case "ZR_PA":
                    resultString = "NF_RA";
                    break;
            }
            return resultString;
        }
    }

    
}
