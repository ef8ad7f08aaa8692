using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Utilities
{
    /// <summary>
    /// Reads the wire notations and the cable compositions of the web catalogue.
    /// A notation lists one item per wire, e.g. "BK-BN-GY-GNYE" or "1,5-1,5-1,5".
    /// A composition lists the conductor groups joined by '+', e.g. "4G1,5", "3x2,5+1,5",
    /// "4x0,75+SH", "(2x0,5)C" or "2x(2x0,5)C"; a shield is "SH", "C" or "S" alone, or a
    /// parenthesised group followed by "C" or "SH" (the group, then its shield).
    /// </summary>
    class NotationAnalyzer
    {
        /// <summary>Wire type of a conductor.</summary>
        const int BrinConducteur = 0;

        /// <summary>Wire type of a shield.</summary>
        public const int BrinBlindage = 1;

        static readonly Regex s_regConductors = new Regex(@"^(\d+)\s*[xXgG×]\s*\d+([.,]\d+)?\s*(mm²|mm2)?$");
        static readonly Regex s_regSingleConductor = new Regex(@"^\d+([.,]\d+)?\s*(mm²|mm2)?$");
        static readonly Regex s_regShield = new Regex(@"^(SH|C|S)$", RegexOptions.IgnoreCase);
        static readonly Regex s_regGroup = new Regex(@"^(?:(\d+)\s*[xX×]\s*)?\((.+)\)\s*(SH|C)?$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Fills A_listWireTypes with one entry per wire of the composition, in order:
        /// BrinConducteur for a conductor, BrinBlindage for a shield.
        /// The list is always set (empty when the composition can't be read, then false).
        /// </summary>
        public bool CheckComposition(string A_strComposition, ref List<int> A_listWireTypes)
        {
            A_listWireTypes = new List<int>();
            if (string.IsNullOrWhiteSpace(A_strComposition))
                return false;

            if (!AddComposition(A_strComposition.Trim(), A_listWireTypes))
            {
                A_listWireTypes.Clear();
                return false;
            }
            return A_listWireTypes.Count > 0;
        }

        /// <summary>
        /// Splits the notation at A_strSeparator into its items (trimmed when A_bTrimItems).
        /// Succeeds when there are exactly A_nExpectedItems items and none is empty; then
        /// A_listItems holds them. A_nUsedWires is the number of items found.
        /// </summary>
        public bool DecomposeNotation(string A_strNotation, string A_strSeparator, bool A_bTrimItems, int A_nExpectedItems, ref int A_nUsedWires, ref List<string> A_listItems)
        {
            A_nUsedWires = 0;
            A_listItems = new List<string>();
            if (string.IsNullOrEmpty(A_strNotation) || string.IsNullOrEmpty(A_strSeparator))
                return false;

            string[] items = A_strNotation.Split(new string[] { A_strSeparator }, StringSplitOptions.None);
            foreach (string item in items)
            {
                string value = A_bTrimItems ? item.Trim() : item;
                if (value.Length == 0)
                {
                    A_listItems.Clear();
                    return false;
                }
                A_listItems.Add(value);
            }
            A_nUsedWires = A_listItems.Count;

            if (A_nUsedWires != A_nExpectedItems)
            {
                A_listItems.Clear();
                return false;
            }
            return true;
        }

        static bool AddComposition(string A_strComposition, List<int> A_listWireTypes)
        {
            foreach (string part in SplitTopLevel(A_strComposition))
            {
                string group = part.Trim();
                Match m;
                if ((m = s_regGroup.Match(group)).Success)
                {
                    int count = m.Groups[1].Success ? int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : 1;
                    for (int i = 0; i < count; i++)
                    {
                        if (!AddComposition(m.Groups[2].Value, A_listWireTypes))
                            return false;
                        if (m.Groups[3].Success)
                            A_listWireTypes.Add(BrinBlindage);
                    }
                }
                else if ((m = s_regConductors.Match(group)).Success)
                {
                    int count = int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                    if (count < 1)
                        return false;
                    for (int i = 0; i < count; i++)
                        A_listWireTypes.Add(BrinConducteur);
                }
                else if (s_regSingleConductor.IsMatch(group))
                {
                    A_listWireTypes.Add(BrinConducteur);
                }
                else if (s_regShield.IsMatch(group))
                {
                    A_listWireTypes.Add(BrinBlindage);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Splits at the '+' outside parentheses; unbalanced parentheses give one empty part.</summary>
        static List<string> SplitTopLevel(string A_strComposition)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < A_strComposition.Length; i++)
            {
                char c = A_strComposition[i];
                if (c == '(')
                    depth++;
                else if (c == ')' && --depth < 0)
                    break;
                else if (c == '+' && depth == 0)
                {
                    parts.Add(A_strComposition.Substring(start, i - start));
                    start = i + 1;
                }
            }
            if (depth != 0)
                return new List<string> { string.Empty };
            parts.Add(A_strComposition.Substring(start));
            return parts;
        }
    }
}
