/*
 * Carries the page, its id, the template name and the delete flag to a template change handler,
 * through plain properties with no checks.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	/// <summary>
	/// Argument of the page events: the requester sets PageId, and the handler returns Page.
	/// </summary>
	[Guid("A3B51D6E-2C84-4F07-8E19-6B4D2F9C0E71")]
    [ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SeePageEventArg : ISeePageEventArg
    {
        /// <summary>
        /// Holds a reference to the page, so the handler works on the live object.
        /// </summary>
        private SeePage page;
        private int pageId;
        /// <summary>
        /// Starts as "" so an unset template reads as empty rather than null, though a setter can
        /// still assign null.
        /// </summary>
        private String pageTemplate = "";
        /// <summary>
        /// Defaults to false when the sender never sets it.
        /// </summary>
        private bool deleteAllEntities;

        public SeePageEventArg()
        {
        }

        #region ********** PROPERTIES **********

        public SeePage Page
        {
            get { return page; }
            set { page = value; }
        }
        public int PageId
        {
            get { return pageId; }
            set { pageId = value; }
        }
        public String PageTemplate
        {
            get { return pageTemplate; }
            set { pageTemplate = value; }
        }
        public bool DeleteAllEntities
        {
            get { return deleteAllEntities; }
            set { deleteAllEntities = value; }
        }

        #endregion ********** PROPERTIES **********
    }
}
