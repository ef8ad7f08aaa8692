/*
 * COM-creatable holder for one property exchange, used by SeeProject's text and lock queries; it
 * stores whatever is set and returns it.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	[Guid("537F48F8-7729-44BB-AC15-911FDC40B058")]
    [ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SeePropertyEventArg : ISeePropertyEventArg
    {
        private int id;
        /// <summary>
        /// Text starts empty, which is what SeeProject's queries return, or fail to parse, when no
        /// handler writes it.
        /// </summary>
        private String text = "";

        public SeePropertyEventArg()
        {
        }

        #region ********** PROPERTIES **********

        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        public String Text
        {
            get { return text; }
            set { text = value; }
        }

        #endregion ********** PROPERTIES **********
    }
}
