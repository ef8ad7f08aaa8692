/*
 * COM-creatable data holder exposed only through ISeeProjectEventArg; it stores whatever is set
 * and returns it.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
	[Guid("F6EB63ED-15E2-4286-AA52-189D4815F25B")]
    [ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SeeProjectEventArg : ISeeProjectEventArg
    {
        /// <summary>
        /// Project starts null and the path starts empty, so a reader sees those values when no
        /// handler has set them.
        /// </summary>
        private SeeProject project;
        private String filePathName = "";

        public SeeProjectEventArg()
        {
        }

        #region ********** PROPERTIES **********

        public SeeProject Project
        {
            get { return project; }
            set { project = value; }
        }
        public String FilePathName
        {
            get { return filePathName; }
            set { filePathName = value; }
        }

        #endregion ********** PROPERTIES **********
    }
}
