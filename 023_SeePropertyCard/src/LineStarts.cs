/*
 * Builds a fixed, shared catalogue of 45 line-start entries, ids 1 to 45, each naming an embedded
 * EMF image resource; the static constructor fills it once and Lines returns that list.
 */
using System.Collections.Generic;


namespace SeePropertyCard
{
    public class LineStart
    {
        private int _Id;
        private string _StartLine;

        public int Id
        {
            get { return _Id; }
        }
        public string StartLine
        {
            get { return _StartLine; }
        }

        public LineStart(int id, string start)
        {
            _Id = id;
            _StartLine = start;
        }

        public override string ToString()
        {
            return _Id.ToString();
        }
    }


    public class LineStarts
    {
        private static readonly List<LineStart> _LineStart;

        public static List<LineStart> Lines
        {
            get { return _LineStart; }
        }
        static LineStarts()
        {
            _LineStart = new List<LineStart>();
            for (int i = 1; i < 46; i++)
            {
                // For id 12 this yields LS_12 and the name
                // SeePropertyCard.Images.Lines.LineStart.LS_12.emf.
                string s = string.Format("LS_{0:00}", i);
                string sd = string.Format("SeePropertyCard.Images.Lines.LineStart.{0}.emf", s);
                _LineStart.Add(new LineStart(i, sd));
            }
        }
    }
}
