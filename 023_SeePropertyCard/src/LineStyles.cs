/*
 * Holds a fixed table of 22 line styles, ids 0 to 21, each storing its pattern as a
 * comma-separated string of numbers, and exposes the table through the static Lines property;
 * LineStyle.ToString shows only the id.
 */
using System.Collections.Generic;

namespace SeePropertyCard
{
    public class LineStyle
    {
        private int _Id;
        private string _StyleLine;

        public int Id
        {
            get { return _Id; }
        }
        public string StyleLine
        {
            get { return _StyleLine; }
        }

        public LineStyle(int id, string style)
        {
            _Id = id;
            _StyleLine = style;
        }

        public override string ToString()
        {
            return _Id.ToString();
        }
    }

    public class LineStyles
    {
        /// <summary>
        /// Filled by a collection initializer in id order, so the list position equals the id and
        /// Lines[n].Id is n for n from 0 to 21. Entry 0 holds an empty string with no numbers; the
        /// others hold between two and six values, some fractional and written with a dot, such as
        /// 1.5.
        /// </summary>
        private static readonly List<LineStyle> _LineStyles = new List<LineStyle>
        {
            {new LineStyle (0, "")},
            {new LineStyle (1, "8, 3")},
            {new LineStyle (2, "1, 3")},
            {new LineStyle (3, "8, 3, 1, 3")},
            {new LineStyle (4, "8, 3, 1, 3, 1, 3")},
            {new LineStyle (5, "8, 3, 8, 3, 1, 3")},
            {new LineStyle (6, "18, 3, 8, 3")},
            {new LineStyle (7, "18, 3, 8, 3, 8, 3")},
            {new LineStyle (8, "4, 1.5")},
            {new LineStyle (9, "1, 1.5")},
            {new LineStyle (10, "4, 1.5, 1, 1.5")},
            {new LineStyle (11, "4, 1.5, 1, 1.5, 1, 1.5")},
            {new LineStyle (12, "4, 1.5, 4, 1.5, 1, 1.5")},
            {new LineStyle (13, "9, 1.5, 4, 1.5")},
            {new LineStyle (14, "9, 1.5, 4, 1.5, 4, 1.5")},
            {new LineStyle (15, "18, 3")},
            {new LineStyle (16, "18, 3, 1, 3")},
            {new LineStyle (17, "18, 3, 1, 3, 1, 3")},
            {new LineStyle (18, "18, 3, 8, 3, 1, 3")},
            {new LineStyle (19, "36, 3, 8, 3")},
            {new LineStyle (20, "36, 3, 8, 3, 8, 3")},
            {new LineStyle (21, "1, 2, 1, 2")}
        };
        /// <summary>
        /// Returns the same list instance on every call, so an edit by one caller reaches all
        /// users.
        /// </summary>
        public static List<LineStyle> Lines
        {
            get { return _LineStyles; }
        }
    };
}
