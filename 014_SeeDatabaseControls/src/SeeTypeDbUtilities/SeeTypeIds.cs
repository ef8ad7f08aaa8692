/*
 * Classifies numeric property ids of the type database, which are given as digit strings. Named
 * constants cover single ids and group ids. Range checks tell whether an id is read-only, hidden,
 * physical, logical, user-defined, a channel, a sub type, a cable core or pin number entry, or
 * internal. Every range check parses the id with int.Parse, so a non-numeric or empty id throws
 * instead of returning false. Separate lists name the ids edited through selectors, and a date
 * helper checks a date string against a range.
 */
using System;
using System.Collections.Generic;

namespace SeeTypeDbUtilities {
    public static class SeeTypeIDs {
        /// <summary>
        /// Single ids, compared as strings by IsAttribute and the selector lists; the range methods
        /// below use the same numbers as integers.
        /// </summary>
        public const string typeId                         = "160040";
        public const string descriptionId                  = "12000005";
        public const string supplierId                     = "12000007";
        public const string goodsgroupId                   = "12000006";
        public const string goodsgroupDescriptionId        = "12000008";
        public const string hyperlinkId                    = "12000015";
        public const string cableCoresNumberOfId           = "12000210";
        public const string cableCoresIndexesId            = "12000211";
        public const string cableCoresColorsId             = "12000212";
        public const string cableCoresCrossSectionsId      = "12000213";
        public const string pinNumbersNumberOfId           = "12001000";
        public const string pinNumbersIndexesId            = "12001001";
        public const string pinNumbersNamesId              = "12001002";
        public const string subTypesId                     = "12100000";
        public const string channelsId                     = "12499999";
        /// <summary>
        /// First channel id as a number; IsChannel counts from here up to 12600000 exclusive, so
        /// channelsId itself, 12499999, is not a channel.
        /// </summary>
        public const int    channelStartId                 = 12500000;
        public const string graphicalPlanSymbolId          = "12021300";
        public const string deviceListSymbolId             = "12021310";
        public const string dateId                         = "12001026";
        public const string dateCreatedId                  = "12000011";
        public const string dateModifiedId                 = "12000012";
        public const string additionalCircuitDiagram       = "12600000";                       // additional circuit diagram
        public const string additionalCircuitDiagramIds    = "12600001";                       // additional circuit diagram, no
        public const string additionalCircuitDiagramSymbols = "12600002";                      // additional circuit diagram, symbol
        public const string additionalCircuitDiagramReferences = "12600003";                   // additional circuit diagram, reference designation
        public const string additionalCabinetIds           = "12600006";
        public const string additionalCabinetSymbols       = "12600007";
        public const string additionalCabinetWidth         = "12600011";
        public const string additionalCabinetHeight        = "12600012";
        public const string additionalCabinetDepth         = "12600013";
        public const string width                          = "12000040";           // Width
        public const string height                         = "12000050";           // Height
        public const string depth                          = "12000055";           // Depth
        public const string powerDissipation               = "13011700";           // Power dissipation
        public const string powerDissipationMaterial       = "13011706";           // Power dissipation, Materialart
        public const string userId                         = "13400000";
        /// <summary>
        /// Bounds for IsUser; the end is exclusive there, so 13499999 is not a user id.
        /// </summary>
        private const int    userIdStart                   = 13400000;
        private const int    userIdEnd                     = 13499999;
        public const string generalGroupId                 = "0";
        public const string physicalGroupId                = "1";
        public const string logicalGroupId                 = "2";
        public const string cableCoresGroupId              = "3";
        public const string pinnumbersGroupId              = "4";
        public const string subTypesGroupId                = "5";
        public const string channelsGroupId                = "6";
        public const string userGroupId                    = "7";
        public const string moduleTypeCircuitsIEC          = "1000";
        public const string moduleTypeCircuitsIEEE         = "1001";
        public const string moduleTypeInstallation         = "1010";
        public const string moduleTypeCabinet              = "1100";
        public const string moduleTypeCabinet3D            = "5011";
        public const string moduleTypeDistributionDiagrams = "1500";

        /// <summary>
        /// True only for the five ids of type, description, supplier, goods group and goods group
        /// description.
        /// </summary>
        public static bool IsAttribute(string id) {
            if(id == typeId || id == descriptionId || id == supplierId || id == goodsgroupId || id == goodsgroupDescriptionId) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a new list on each call, so callers may change it; only the two symbol ids are
        /// also in the editable list.
        /// </summary>
        public static List<string> GetListOfSelectorIds() {
            return new List<string>() { channelsId, subTypesId, cableCoresNumberOfId, pinNumbersNumberOfId, graphicalPlanSymbolId, deviceListSymbolId, hyperlinkId, powerDissipationMaterial };
        }

        public static List<string> GetListOfEditableSelectorIds() {
            return new List<string>() { graphicalPlanSymbolId, deviceListSymbolId };
        }

        /// <summary>
        /// Read-only covers channelsId and all channels (12499999 to 12599999), subTypesId and sub
        /// types (12100000 to 12199999), and the count ids for cable cores and pin numbers.
        /// Example: 12500003 and 12000210 are read-only, while 12000211 is not.
        /// </summary>
        public static bool IsReadOnly(string id) {
            int i = int.Parse(id);
            if(i >= 12499999 && i < 12600000) {
                return true;
            }
            if(i >= 12100000 && i < 12200000) {
                return true;
            }
            if(i == 12000210) {
                return true;
            }
            if(i == 12001000) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hidden are the entries below a count or container id, while those ids themselves stay
        /// visible but read-only. For example, 12000211 is hidden, but 12000210, 12100000 and
        /// 12499999 are not.
        /// </summary>
        public static bool IsHidden(string id) {
            if(IsChannel(id)) {
                return true;
            }
            if(IsSubType(id)) {
                return true;
            }
            if(IsCableCore(id)) {
                return true;
            }
            if(IsPinnumber(id)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both bounds are inclusive, covering width 12000040, height 12000050 and depth 12000055.
        /// </summary>
        public static bool IsPhysical(string id) {
            int i = int.Parse(id);
            if(i >= 12000030 && i <= 12000070) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The checks run in order and the first match decides. 12000080 to 12000119 is logical;
        /// then 12001006 to 12001026 and 12200000 to 12201000 are excluded before the wide range
        /// 12000210 to 12999999 is tested. Example: dateId 12001026 is not logical, while 12001002
        /// is.
        /// </summary>
        public static bool IsLogical(string id) {
            int i = int.Parse(id);
            if(i >= 12000080 && i < 12000120) {
                return true;
            }
            if(i >= 12001006 && i <= 12001026) {
                return false;
            }
            if(i >= 12200000 && i <= 12201000) {
                return false;
            }
            if(i >= 12000210 && i < 13000000) {
                return true;
            }
            return false;
        }

        public static bool IsUser(string id) {
            int i = int.Parse(id);
            if(i >= userIdStart && i < userIdEnd) {
                return true;
            }
            return false;
        }

        public static bool IsChannel(string id) {
            int i = int.Parse(id);
            if(i >= channelStartId && i < 12600000) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Ids 12600000 to 12600998, which include the additional circuit diagram and cabinet ids.
        /// </summary>
        public static bool IsAlternativeChannel(string id) {
            int i = int.Parse(id);
            if(i >= 12600000 && i < 12600999) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The lower bound is exclusive, so subTypesId itself is not a sub type.
        /// </summary>
        public static bool IsSubType(string id) {
            int i = int.Parse(id);
            if(i > 12100000 && i < 12200000) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 12000211 to 12000213; the count id 12000210 is excluded.
        /// </summary>
        public static bool IsCableCore(string id) {
            int i = int.Parse(id);
            if(i > 12000210 && i <= 12000213) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 12001001 to 12001002; the count id 12001000 is excluded.
        /// </summary>
        public static bool IsPinnumber(string id) {
            int i = int.Parse(id);
            if(i > 12001000 && i <= 12001002) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for the created and modified date ids.
        /// </summary>
        public static bool IsInternal(string id) {
            int i = int.Parse(id);
            if(i == 12000011 || i == 12000012) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the string parses as a date in the current culture and its day lies between
        /// fromDate and toDate, both inclusive. Times of day are dropped before comparing, so a
        /// value late on the last day still counts. An empty or unparsable string gives false.
        /// </summary>
        public static bool ValidateDateInsideRange(string date, DateTime fromDate, DateTime toDate) {
            DateTime testDate;
            if(date != "" && DateTime.TryParse(date, out testDate)) {
                if(DateTime.Compare(testDate.Date, fromDate.Date) >= 0 && DateTime.Compare(testDate.Date, toDate.Date) <= 0) {
                    return true;
                }
            }
            return false;
        }
    }
}
