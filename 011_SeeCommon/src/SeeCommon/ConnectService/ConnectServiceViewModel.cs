/*
 * View model for a service-address dialog. It restores the last address when the view loads and
 * accepts only absolute https URIs. On connect it saves the address to user settings and closes
 * the hosting window with a true result.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using SeeCommon.Mvvm.Services;
using System;
using System.ComponentModel;
using System.IO;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;


namespace SeeCommon.ConnectService
{
	public class ConnectServiceViewModel : IDataErrorInfo
	{
        /// <summary>
        /// Use this instead of new: the POCO proxy adds change notification to ServiceUrl and turns
        /// Connect/CanConnect into a command.
        /// </summary>
        public static ConnectServiceViewModel Create()
		{
			return ViewModelSource.Create<ConnectServiceViewModel>( () => new ConnectServiceViewModel() );
        }

        
        /// <summary>
        /// The body returns null; the service is available only when the POCO proxy supplies it,
        /// which is why Connect checks for null.
        /// </summary>
        public virtual ISeeCurrentWindowService CurrentWindowService { get { return null; } }

        public virtual string ServiceUrl { get; set; }

        // Implementation of IDataErrorInfo
        public string Error { get; set; }

        // Address validation
        public string this[string columnName]
        {
            get
            {
                string result = null;

                // An empty field gets no error text, but Connect still stays disabled through
                // CanConnect.
                if ( columnName == "ServiceUrl" && !string.IsNullOrEmpty( ServiceUrl ) )
                {
                    if ( !this.CanConnect() )
                    {
                        result = Properties.Resources.ConnectServiceDialogViewModel_InvalidAddress;
                    }
                }

                return result;
            }
        }


        public void ControlLoaded()
        {
            this.ServiceUrl = Properties.Settings.Default.ConnectServiceViewModel_LastAddress;
        }


        // Commands
        public void Connect()
        {
            Properties.Settings.Default.ConnectServiceViewModel_LastAddress = this.ServiceUrl;
            Properties.Settings.Default.Save();

            if ( CurrentWindowService != null )
            {
                CurrentWindowService.Close( true );
            }
        }

        public bool CanConnect()
        {
            return Uri.IsWellFormedUriString( ServiceUrl, UriKind.Absolute ) && new Uri( ServiceUrl ).Scheme == Uri.UriSchemeHttps;
        }
	}
}
