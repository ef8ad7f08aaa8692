/*
 * Builds a fixed, shared catalogue of 45 line-end entries, ids 1 to 45, each pairing its number
 * with the name of an embedded EMF image resource, and hands it out through the static Lines
 * property; LineEnd.ToString shows only the number.
 */
using System.Collections.Generic;


namespace SeePropertyCard
{
    public class LineEnd
    {
        private int _Id;
        private string _EndLine;

        public int Id
        {
            get { return _Id; }
        }
        public string EndLine
        {
            get { return _EndLine; }
        }

        public LineEnd(int id, string end)
        {
            _Id = id;
            _EndLine = end;
        }

        public override string ToString()
        {
            return _Id.ToString();
        }
    }

    public class LineEnds
    {
        private static readonly List<LineEnd> _LineEnds;

        static LineEnds()
        {
            if (_LineEnds == null)
            {
                _LineEnds = new List<LineEnd>();
                for (int i = 1; i < 46; i++)
                {
                    // The two-digit format pads the id, so id 7 gives LE_07 and the name
                    // SeePropertyCard.Images.Lines.LineEnd.LE_07.emf.
                    string s = string.Format("LE_{0:00}", i);
                    string sd = string.Format("SeePropertyCard.Images.Lines.LineEnd.{0}.emf", s);
                    _LineEnds.Add(new LineEnd(i, sd));
                }
            }
        }

        /// <summary>
        /// Returns the one shared list instance, so any change a caller makes to it is seen by
        /// every other caller.
        /// </summary>
        public static List<LineEnd> Lines
        {
            get { return _LineEnds; }
        }
    }
}
