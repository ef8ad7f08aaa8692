/*
 * Builds a name by evaluating each block of a format, read at construction, against a data
 * provider and joining the block results in order. For a block named "Cable Order" whose
 * translate-counter property is on, ToLetters turns the numeric result into letters before it is
 * joined.
 */
#region Usings

using System.Collections.Generic;

#endregion

namespace SeeCommon.FormatDefinition
{
    /// <summary>
    /// inicitial generation or re-generate of name with some changes in platform data 
    /// </summary>
    public class NameGenerator
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public NameGenerator(IFormatDataProvider dataProvider, string xmlFormat)
        {
            _DataProvider = dataProvider;

            //determines the format 
            _Format = TXMLBlockReader.ReadBlocksFromFile(xmlFormat, false);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// generates name based on block format
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public bool GenerateName(out string name)
        {
            name = "";
            // Without a provider or a format, no name is built and the method returns false with
            // an empty name.
            if (_DataProvider == null || _Format == null)
            {
                return false;
            }

            string blockValue;

            foreach (BaseBlock block in _Format)
            {
                // The first block that fails to evaluate stops the loop, clears any partial name
                // and returns false.
                if (block.EvaluateBlock(_DataProvider, out blockValue))
                {
                    //exception for the Cable Order where this block can be translated from numeric to letters
                    if (block.Name == "Cable Order")
                    {
                        foreach (BaseProperty prop in block.Properties)
                        {
                            // Matched by exact type; blockValue must then parse as an int, so "3"
                            // becomes "C".
                            if (prop.GetType() == typeof(TranslateCounterProperty))
                            {
                                TranslateCounterProperty tc = (TranslateCounterProperty)prop;
                                if (tc.Value)
                                {
                                    //translate cable order to letters (1->A)
                                    blockValue = ToLetters(int.Parse(blockValue));
                                }
                            }
                        }
                    }
                    name += blockValue;
                }
                else
                {
                    name = "";
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Converts a positive count to letters with no zero digit: 1 is A, 26 is Z and 27 is AA.
        /// For 28, the first pass takes (28+25)%26=1, giving B, and the count becomes 27/26=1; the
        /// second pass gives A, so the result is AB. Zero or a negative count gives an empty
        /// string.
        /// </summary>
        public string ToLetters(int A_nCounter)
        {
            string vcCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int charsLength = vcCharacters.Length;
            string letters = "";
            while (A_nCounter > 0)
            {
                letters = vcCharacters[(A_nCounter + charsLength - 1) % charsLength] + letters;
                A_nCounter = (A_nCounter - 1) / charsLength;
            }
            return letters;
        }

        #endregion
        #region Private fields

        IFormatDataProvider _DataProvider;

        List<BaseBlock> _Format;

        #endregion
    }
}
