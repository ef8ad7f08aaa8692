/*
 * Holds a site's id, name, root physical path and state, plus its non-root applications and its
 * bindings as info objects. The parameterless constructor leaves both lists empty. The Site
 * constructor fills everything from the given site, so that Site must still be readable when it
 * runs.
 */
using System;
using System.Collections.Generic;

using Microsoft.Web.Administration;

namespace SeeCommon.IISTools.IIS
{
    public class IISWebsiteInfo
    {
        #region Properties

        public string Name { get; set; }
        public long ID { get; set; }
        public string PhysicalPath { get; set; }
        public IISObjectState State { get; set; }

        /// <summary>
        /// The setters are private; each constructor creates the lists, and code outside the class
        /// can only change their contents.
        /// </summary>
        public List<IISApplicationInfo> Applications { get; private set; }

        public List<IISBindingInfo> Bindings { get; private set; }

        #endregion

        #region Constructors

        public IISWebsiteInfo()
        {
            Applications = new List<IISApplicationInfo>();
            Bindings = new List<IISBindingInfo>();
        }

        public IISWebsiteInfo(Site site) 
        {
            if (site == null)
            {
                throw new ArgumentNullException("site");
            }

            Applications = new List<IISApplicationInfo>();
            Bindings = new List<IISBindingInfo>();

            GetWebsiteInfo(site);
        }          

        #endregion        

        #region Private methods

        /// <summary>
        /// Fills every property from the Site; the root application is excluded from Applications,
        /// while every binding is kept.
        /// </summary>
        private void GetWebsiteInfo(Site site)
        {
            ID = site.Id;
            Name = site.Name;
            //get physical path of root application
            PhysicalPath = site.Applications["/"].VirtualDirectories["/"].PhysicalPath;

            // The cast carries the numeric ObjectState value over unchanged.
            State = (IISObjectState)site.State;

            foreach (Microsoft.Web.Administration.Application app in site.Applications)
            {
                //skip root application
                if (app.Path == "/")
                    continue;

                IISApplicationInfo applicationInfo = new IISApplicationInfo(app);
                Applications.Add(applicationInfo);
            }

            foreach (Microsoft.Web.Administration.Binding binding in site.Bindings)
            {
                IISBindingInfo bindingInfo = new IISBindingInfo(binding);
                Bindings.Add(bindingInfo);
            }
        }

        #endregion
    }
}
