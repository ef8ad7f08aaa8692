/*
 * Holds proxy settings as plain values with two rules: turning the proxy off also turns
 * authentication off, and Port only ever stores a string that starts with digits or parses as an
 * integer.
 */
namespace SeeCommon.ProxySettingsDlg
{
	public class ProxySettings
	{
		/// <summary>
		/// Seng port must be numeric only
		/// </summary>
		private string _port = "80";

		private bool _useproxy;
		private bool _useauth;
		private bool _excludeaddr;
		private string _address;
		private string _uname;
		private string _pass;
		private string _excludedaddr;

		public bool UseProxy
		{
			get { return _useproxy; }

			set
			{
				_useproxy = value;
				// Only a false value reaches UseAuth, so enabling the proxy keeps the previous
				// authentication choice.
				if (!value) UseAuth = value; 
			}
		}
		public bool UseAuth
		{

			get { return _useauth; }
			set
			{

				_useauth = value;

			}

		}
		public bool ExcludeAddr
		{

			get { return _excludeaddr; }
			set
			{

				_excludeaddr = value;
			}
		}

		public string Address
		{
			get { return _address; }
			set	{_address = value;	}
		}

		public string Port
		{
			get { return _port; }
			set
			{
				int result=0;
				if(int.TryParse(value,out result))
				{
					_port = value;
				}
				else
				{ 
					// Unparsable input keeps its leading digits only, e.g. "8080/tcp" becomes
					// "8080", and "x80" becomes an empty string.
					string firstpart=string.Empty;
					var c = value;
					foreach (var ch in c)
					{
						if(char.IsDigit(ch))
							firstpart += ch;
						else
							break;
					}
					_port = firstpart;
				}
			}
		}

		public string UserName
		{
			get { return _uname; }
			set { _uname = value;}
		}

		public string Password
		{
			get { return _pass; }
			set	{	_pass = value;		}
		}

		public string ExcludedAddresses
		{
			get { return _excludedaddr; }
			set { _excludedaddr = value; }
		}

	}
}
