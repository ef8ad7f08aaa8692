using System;
using SeeCommon.IISTools.Service;

namespace SeeCommon.IISTools.WebServiceManagerCtrl
{
    /// <summary>
    /// Carries the service the user is to configure next (a service just created).
    /// </summary>
    public class EditServiceEventArgs : EventArgs
    {
        public EditServiceEventArgs(ServiceItem service)
        {
            Service = service;
        }

        public ServiceItem Service { get; private set; }
    }

    /// <summary>
    /// What the host hands the web service manager: the application it runs in and whether the
    /// user may only look (consultation mode) or also change services.
    /// </summary>
    public class WebDataContext
    {
        public string ApplicationName { get; set; }

        public bool IsConsultationMode { get; set; }
    }
}
