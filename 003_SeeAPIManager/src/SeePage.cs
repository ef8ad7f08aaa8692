/*
 * Every page operation packs its arguments into an event argument or plain parameters and raises
 * an event through a protected Fire helper that does nothing when nobody has subscribed. A result
 * comes back only through a shared argument object: GetPropertyText sets Id, raises the event,
 * then reads Text from the same object once the handlers have returned. The page's only state is
 * the integer id, set by the constructor or the Id property and copied into the TemplateChange
 * argument. No call order is required between operations.
 */
using System;
using System.Runtime.InteropServices;

namespace See.API.Manager
{
    /// <summary>
    /// COM class for one page of a project. Like SeeProject, every operation raises a COM event and
    /// relies on the host's handler to do the work; with no subscriber nothing happens and results
    /// keep their defaults.
    /// </summary>
    [Guid("0F4C2E7B-5D3A-4B8E-9C61-7A2D8E4F1B35")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(ISeePageEvents))]
    [ComVisible(true)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SeePage : ISeePage
    {
        #region ********** DELEGATES **********

        /// <summary>
        /// ComVisible(false) keeps the delegate types out of the type library, so COM clients reach
        /// these events only through the source interface.
        /// </summary>
        [ComVisible(false)]
        public delegate void PropertyGetTextEventHandler(ISeePropertyEventArg _eventArg);
        [ComVisible(false)]
        public delegate void PropertySetTextEventHandler(ISeePropertyEventArg _eventArg);

        [ComVisible(false)]
        public delegate void ContentRefreshEventHandler(bool _refreshAllEntities);
        [ComVisible(false)]
        public delegate void TemplateRefreshEventHandler();
        [ComVisible(false)]
        public delegate void TemplateChangeEventHandler(ISeePageEventArg _eventArg);
        /// <summary>
        /// FireSymbolInserted always passes "" as the second argument.
        /// </summary>
        [ComVisible(false)]
        public delegate void SymbolLoadEventHandler(String _symbolPath, String _Options);
        [ComVisible(false)]
        public delegate void BlackBoxComponentCreateEventHandler(ISeeComponentEventArg _eventArg);
        [ComVisible(false)]
        public delegate void PageCloseEventHandler();

        #endregion ********** DELEGATES **********

        /// <summary>
        /// Stays 0 when the page is made with the parameterless constructor and Id is never set.
        /// </summary>
        private int id;

        /// <summary>
        /// Parameterless constructor lets COM clients create the object; Id can be set afterwards.
        /// </summary>
        public SeePage()
        {
        }
        public SeePage(int _id)
        {
            id = _id;
        }

        [ComVisible(false)]
        public String GetPropertyText(int _propertyId)
        {
            // The same argument object is both request and reply, so it must be created fresh for
            // each call.
            SeePropertyEventArg eventArg = new SeePropertyEventArg();
            eventArg.Id = _propertyId;
            FirePropertyGetTextEvent(eventArg);
            // Handlers run on this thread before the Fire call returns, so Text already holds the
            // handler's answer; with no subscriber it is whatever a new argument starts with.
            return eventArg.Text;
        }
        [ComVisible(false)]
        public void SetPropertyText(int _propertyId, String _text)
        {
            // Nothing is read back from the argument after the handlers return.
            SeePropertyEventArg eventArg = new SeePropertyEventArg();
            eventArg.Id = _propertyId;
            eventArg.Text = _text;
            FirePropertySetTextEvent(eventArg);
        }
        [ComVisible(false)]
        public void RefreshContent(bool _refreshAllEntities)
        {
            FireContentRefreshEvent(_refreshAllEntities);
        }
        [ComVisible(false)]
        public void RefreshTemplate()
        {
            FireTemplateRefreshEvent();
        }
        /// <summary>
        /// Hands this page, its id, the new template and the DeleteAllEntities flag to the
        /// TemplateChange handler.
        /// </summary>
        [ComVisible(false)]
        public void ChangeTemplate(String _pageTemplate, bool _deleteAllEntities)
        {
            SeePageEventArg eventArg = new SeePageEventArg();
            // Passing this lets the handler reach the page object itself, not just its number.
            eventArg.Page = this;
            // The id is copied as a value when the call is made, so changing Id later does not
            // alter this argument.
            eventArg.PageId = id;
            eventArg.PageTemplate = _pageTemplate;
            eventArg.DeleteAllEntities = _deleteAllEntities;
            FireTemplateChangeEvent(eventArg);
        }
        /// <summary>
        /// Raises SymbolLoad with the empty options string.
        /// </summary>
        public void FireSymbolInserted(string _symbolPath)
        {
            if (SymbolLoad != null)
            {
                SymbolLoad(_symbolPath, "");
            }
        }
        /// <summary>
        /// Unlike the other operations, the caller builds the argument, and it is forwarded
        /// unchanged.
        /// </summary>
        public void FireBlackBoxComponentInserted(ISeeComponentEventArg _eventArg)
        {
            if (BlackBoxComponentCreate != null)
            {
                BlackBoxComponentCreate(_eventArg);
            }
        }
        [ComVisible(false)]
        public void Close()
        {
            // Only raises the event; id and subscribed handlers are left as they were.
            FirePageCloseEvent();
        }

        #region ********** EVENTS **********

        /// <summary>
        /// Names and signatures must match ISeePageEvents, because COM connection points bind
        /// these events to the source interface by name.
        /// </summary>
        public event PropertyGetTextEventHandler PropertyGetText;
        public event PropertySetTextEventHandler PropertySetText;
        public event ContentRefreshEventHandler ContentRefresh;
        public event TemplateRefreshEventHandler TemplateRefresh;
        public event TemplateChangeEventHandler TemplateChange;
        public event SymbolLoadEventHandler SymbolLoad;
        public event BlackBoxComponentCreateEventHandler BlackBoxComponentCreate;
        public event PageCloseEventHandler PageClose;

        [ComVisible(false)]
        protected void FirePropertyGetTextEvent(ISeePropertyEventArg _eventArg)
        {
            // Invoking the multicast delegate calls the handlers in subscription order on one
            // shared argument, so with two handlers the Text written by the later one is what
            // GetPropertyText returns.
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
        protected void FireContentRefreshEvent(bool _refreshAllEntities)
        {
            // The flag reaches each handler exactly as RefreshContent received it.
            if (ContentRefresh != null)
            {
                ContentRefresh(_refreshAllEntities);
            }
        }
        [ComVisible(false)]
        protected void FireTemplateRefreshEvent()
        {
            if (TemplateRefresh != null)
            {
                TemplateRefresh();
            }
        }
        [ComVisible(false)]
        protected void FireTemplateChangeEvent(ISeePageEventArg _eventArg)
        {
            if (TemplateChange != null)
            {
                TemplateChange(_eventArg);
            }
        }
        [ComVisible(false)]
        protected void FirePageCloseEvent()
        {
            if (PageClose != null)
            {
                PageClose();
            }
        }

        #endregion ********** EVENTS **********

        #region ********** PROPERTIES **********

        /// <summary>
        /// Writing Id changes the value later TemplateChange arguments carry, not arguments already
        /// raised.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        #endregion ********** PROPERTIES **********

        public void Dispose()
        {
            // Forces a full garbage collection and blocks until pending finalizers have run; it
            // neither unhooks handlers nor resets id.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
