using Microsoft.Web.Administration;

namespace SeeCommon.IISTools.IIS
{
    /// <summary>
    /// Model class for a web application. For detailed information see http://msdn.microsoft.com/en-us/library/microsoft.web.administration.application(v=vs.90).aspx
    /// </summary>
    public class IISApplicationInfo
    {
        /// <summary>
        /// Logical path of the application (corresponds to a folder name in most cases)
        /// </summary>
        public string Path { get; set; }
        
        /// <summary>
        /// Full physical path of the application root folder
        /// </summary>
        public string PhysicalPath { get; set; }
        
        /// <summary>
        /// List of protocols supported by this application (get backed directly by an IIS property)
        /// </summary>
        public string EnabledProtocols { get; set; }
        
        /// <summary>
        /// State of the application
        /// </summary>
        public IISObjectState State { get; set; }

        #region Constructor(s)
        /// <summary>
        /// Default constructor
        /// </summary>
        public IISApplicationInfo()
        {
            
        }

        /// <summary>
        /// Initializes object based on the IIS object
        /// </summary>
        /// <param name="app">IIS application object</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="app"/> is null</exception>
        public IISApplicationInfo(Application app)
        {
            if (app == null)
            {
                throw new System.ArgumentNullException("app");                
            }

            Path = app.Path;
            // Uses the root virtual directory; an application without a "/" directory makes this
            // throw.
            PhysicalPath = app.VirtualDirectories["/"].PhysicalPath;
            EnabledProtocols = app.EnabledProtocols;
            // A null state from the server is mapped to NoConnection, so State always holds a
            // value.
            State = IISManager.GetApplicationState(PhysicalPath) ?? IISObjectState.NoConnection;
        }        
        #endregion
    }    
}
