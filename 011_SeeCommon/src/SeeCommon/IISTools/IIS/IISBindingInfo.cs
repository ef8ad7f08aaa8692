using Microsoft.Web.Administration;

namespace SeeCommon.IISTools.IIS
{
    /// <summary>
    /// Model class for a web site binding
    /// </summary>
    public class IISBindingInfo
    {
        /// <summary>
        /// Protocol of the binding (http, https, ...)
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        /// Binding information in the form address:port:host
        /// </summary>
        public string Information { get; set; }

        #region Constructor(s)
        /// <summary>
        /// Default constructor
        /// </summary>
        public IISBindingInfo()
        {

        }

        /// <summary>
        /// Initializes object based on the IIS object
        /// </summary>
        /// <param name="binding">IIS binding object</param>
        /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="binding"/> is null</exception>
        public IISBindingInfo(Binding binding)
        {
            if (binding == null)
            {
                throw new System.ArgumentNullException("binding");
            }

            // Values are copied at construction and do not follow later changes to the server
            // binding.
            Protocol = binding.Protocol;
            // Kept raw in the address:port:host form that the URL computation splits on its
            // colons.
            Information = binding.BindingInformation;
        }
        #endregion
    }
}
