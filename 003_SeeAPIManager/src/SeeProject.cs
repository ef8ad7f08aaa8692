/*
 * Project object that turns .NET method calls into events and reads answers back from the argument
 * objects. A query such as GetPropertyText or OpenPage builds an argument, raises the matching
 * event synchronously, and returns what the handlers left in it. Commands such as Save or Close
 * just raise their event. Because ComSourceInterfaces names ISeeProjectEvents, COM clients can
 * sink the same events by DispId, while only FilePathName, Name and Dispose are callable through
 * COM. With no subscriber a raise does nothing, so queries fall back to the argument's initial
 * values.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    /// <summary>
    /// With ClassInterfaceType.None, COM sees only ISeeProject and the event source. The event
    /// names below must keep the names of the ISeeProjectEvents methods for COM sinks to be wired.
    /// </summary>
    [Guid("244F39C3-FDB0-433A-A90E-B85D32BEBFAA")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ISeeProjectEvents))]
    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SeeProject : ISeeProject
    {
        #region ********** DELEGATES **********

        /// <summary>
        /// These delegate signatures mirror the eleven ISeeProjectEvents methods one for one. They
        /// are hidden from COM because COM sinks use the dispinterface instead.
        /// </summary>
        [ComVisible(false)]
        public delegate void AllPagesRefreshEventHandler(bool _refreshAllEntities);

        [ComVisible(false)]
        public delegate void AllPageTemplatesRefreshEventHandler();

        [ComVisible(false)]
        public delegate void ProjectTreeReloadEventHandler();

        [ComVisible(false)]
        public delegate void PropertyGetTextEventHandler(ISeePropertyEventArg _eventArg);
        [ComVisible(false)]
        public delegate void PropertySetTextEventHandler(ISeePropertyEventArg _eventArg);
        [ComVisible(false)]
        public delegate void PropertyGetLockedEventHandler(ISeePropertyEventArg _eventArg);
        [ComVisible(false)]
        public delegate void PropertySetLockedEventHandler(ISeePropertyEventArg _eventArg);

        [ComVisible(false)]
        public delegate void PageOpenEventHandler(ISeePageEventArg _eventArg);
        [ComVisible(false)]
        public delegate void ProjectSaveEventHandler();
        [ComVisible(false)]
        public delegate void PropertyWindowRefreshEventHandler();
        [ComVisible(false)]
        public delegate void ProjectCloseEventHandler();

        #endregion ********** DELEGATES **********

        /// <summary>
        /// Both start empty rather than null; name stays empty until it is set or until the Name
        /// getter derives it from the path.
        /// </summary>
        private String filePathName = "";
        private String name = "";

        public SeeProject()
        {
        }
        /// <summary>
        /// Stores the path unchecked; Name is derived from it on first read.
        /// </summary>
        public SeeProject(String _path)
        {
            filePathName = _path;
        }

        /// <summary>
        /// Synchronous query: the id goes out in a fresh argument, a PropertyGetText handler writes
        /// Text, and that Text is returned. With no handler the result is the argument's initial
        /// empty string. With several handlers, all see the same argument and the last one to write
        /// wins.
        /// </summary>
        [ComVisible(false)]
        public String GetPropertyText(int _propertyId)
        {
            SeePropertyEventArg eventArg = new SeePropertyEventArg();
            eventArg.Id = _propertyId;
            FirePropertyGetTextEvent(eventArg);
            return eventArg.Text;
        }
        [ComVisible(false)]
        public void SetPropertyText(int _propertyId, String _text)
        {
            SeePropertyEventArg eventArg = new SeePropertyEventArg();
            eventArg.Id = _propertyId;
            eventArg.Text = _text;
            FirePropertySetTextEvent(eventArg);
        }
        /// <summary>
        /// Asks subscribers to open a page by id and returns the Page they put in the argument.
        /// </summary>
        [ComVisible(false)]
        public SeePage OpenPage(int _pageId)
        {
            // Id 0 is refused before any event is raised, giving null.
            if (_pageId == 0)
            {
                return null;
            }
            SeePageEventArg eventArg = new SeePageEventArg();
            eventArg.PageId = _pageId;
            FirePageOpenEvent(eventArg);
            return eventArg.Page;
        }
        [ComVisible(false)]
        public void RefreshAllPages(bool _refreshAllEntities)
        {
            FireAllPagesRefreshEvent(_refreshAllEntities);
        }
        [ComVisible(false)]
        public void RefreshAllPageTemplates()
        {
            FireAllPageTemplatesRefreshEvent();
        }
        [ComVisible(false)]
        public void ReloadProjectTree()
        {
            FireProjectTreeReloadEvent();
        }
        [ComVisible(false)]
        public void Save()
        {
            FireProjectSaveEvent();
        }
        [ComVisible(false)]
        public void RefreshPropertyWindow()
        {
            FirePropertyWindowRefreshEvent();
        }
        [ComVisible(false)]
        public void Close()
        {
            FireProjectCloseEvent();
        }
        /// <summary>
        /// Lock state travels as text through the property-lock event, so true becomes "True" via
        /// bool.ToString. Id 103 is shared with GetLocked and must stay the same in both.
        /// </summary>
        [ComVisible(false)]
        public void SetLocked(bool _locked)
        {
            SeePropertyEventArg eventArg = new SeePropertyEventArg();
            eventArg.Id = 103;
            eventArg.Text = _locked.ToString();
            FirePropertySetLockedEvent(eventArg);
        }
        /// <summary>
        /// Reads the lock state back from the Text a handler writes, parsed case-insensitively, so
        /// "true" or "True" gives true. With no handler, Text stays empty; empty or unparsable text
        /// such as "yes" gives false.
        /// </summary>
        [ComVisible(false)]
        public bool GetLocked()
        {
            SeePropertyEventArg eventArg = new SeePropertyEventArg();
            eventArg.Id = 103;
            FirePropertyGetLockedEvent(eventArg);
            bool locked = false;
            if (Boolean.TryParse(eventArg.Text, out locked))
            {
                return locked;
            }
            return false;
        }

        #region ********** EVENTS **********

        /// <summary>
        /// These event names match ISeeProjectEvents methods; renaming one detaches it from COM
        /// sinks.
        /// </summary>
        public event PropertyGetTextEventHandler PropertyGetText;
        public event PropertySetTextEventHandler PropertySetText;
        public event PageOpenEventHandler PageOpen;
        public event AllPagesRefreshEventHandler AllPagesRefresh;
        public event AllPageTemplatesRefreshEventHandler AllPageTemplatesRefresh;
        public event ProjectTreeReloadEventHandler ProjectTreeReload;
        public event ProjectSaveEventHandler ProjectSave;
        public event PropertyWindowRefreshEventHandler PropertyWindowRefresh;
        public event ProjectCloseEventHandler ProjectClose;
        public event PropertySetLockedEventHandler PropertySetLocked;
        public event PropertyGetLockedEventHandler PropertyGetLocked;

        /// <summary>
        /// Each Fire method raises its event only when it has subscribers, so an unsubscribed event
        /// returns without effect. Otherwise handlers run on the caller's thread in subscription
        /// order.
        /// </summary>
        [ComVisible(false)]
        protected void FirePropertyGetTextEvent(ISeePropertyEventArg _eventArg)
        {
            if (PropertyGetText != null)
            {
                PropertyGetText(_eventArg);
            }
        }
        [ComVisible(false)]
        protected void FirePropertySetTextEvent(ISeePropertyEventArg _eventArg)
        {
            if (PropertySetText != null)
            {
                PropertySetText(_eventArg);
            }
        }
        [ComVisible(false)]
        protected void FirePageOpenEvent(ISeePageEventArg _eventArg)
        {
            if (PageOpen != null)
            {
                PageOpen(_eventArg);
            }
        }
        [ComVisible(false)]
        protected void FireAllPagesRefreshEvent(bool _refreshAllEntities)
        {
            if (AllPagesRefresh != null)
            {
                AllPagesRefresh(_refreshAllEntities);
            }
        }
        [ComVisible(false)]
        protected void FireAllPageTemplatesRefreshEvent()
        {
            if (AllPageTemplatesRefresh != null)
            {
                AllPageTemplatesRefresh();
            }
        }
        [ComVisible(false)]
        protected void FireProjectTreeReloadEvent()
        {
            if (ProjectTreeReload != null)
            {
                ProjectTreeReload();
            }
        }
        [ComVisible(false)]
        protected void FireProjectSaveEvent()
        {
            if (ProjectSave != null)
            {
                ProjectSave();
            }
        }
        [ComVisible(false)]
        protected void FirePropertyWindowRefreshEvent()
        {
            if (PropertyWindowRefresh != null)
            {
                PropertyWindowRefresh();
            }
        }
        [ComVisible(false)]
        protected void FireProjectCloseEvent()
        {
            if (ProjectClose != null)
            {
                ProjectClose();
            }
        }
        [ComVisible(false)]
        protected void FirePropertySetLockedEvent(ISeePropertyEventArg _eventArg)
        {
            if (PropertySetLocked != null)
            {
                PropertySetLocked(_eventArg);
            }
        }
        [ComVisible(false)]
        protected void FirePropertyGetLockedEvent(ISeePropertyEventArg _eventArg)
        {
            if (PropertyGetLocked != null)
            {
                PropertyGetLocked(_eventArg);
            }
        }

        #endregion ********** EVENTS **********

        #region ********** PROPERTIES **********

        /// <summary>
        /// DispId 1 of ISeeProject. Setting it does not refresh a Name that has already been
        /// derived.
        /// </summary>
        public String FilePathName
        {
            get { return filePathName; }
            set { filePathName = value; }
        }

        public String Name
        {
            get
            {
                // Derivation runs only while name is empty and a path exists. The result is
                // cached, so setting Name to an empty string lets it be derived again.
                if (String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(filePathName))
                {
                    // Only backslash separators are looked for, so a path that uses only forward
                    // slashes yields no name.
                    int lastBack = filePathName.LastIndexOf('\\');
                    if (lastBack != -1)
                    {
                        int lastDot = filePathName.LastIndexOf('.');
                        // The dot must come after the last backslash and leave at least one
                        // character. For C:\work\plant.prj, lastBack is 7 and lastDot is 13,
                        // giving Substring(8, 5) = plant. For C:\.prj, 3 is not above 3, so
                        // nothing is taken.
                        if (lastDot != -1 && lastBack + 1 < lastDot)
                        {
                            name = filePathName.Substring(lastBack + 1, lastDot - lastBack - 1);
                        }
                    }
                }
                return name;
            }
            set { name = value; }
        }

        #endregion ********** PROPERTIES **********

        /// <summary>
        /// Releases nothing of its own: it forces a full garbage collection and blocks until
        /// pending finalizers have run. Fields and event subscriptions are left as they are.
        /// </summary>
        public void Dispose()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
