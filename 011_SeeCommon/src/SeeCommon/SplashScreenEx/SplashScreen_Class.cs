/*
 * Holds the display settings for three text items on the splash screen: version, build and
 * message. Each item has text, font size, X and Y position, a color kept as a string, and font
 * family, style and weight. Each setter stores the value in its backing field and then raises
 * PropertyChanged with the property's name, so bindings on a window using this object as
 * DataContext refresh per property. No setter compares old and new values or validates input, and
 * nothing is initialised, so strings and FontFamily start null and sizes and positions start at 0
 * until a caller sets them.
 */
#region .declarations
using System.Windows;
using System.Windows.Media;
namespace SeeCommon.SplashScreenEx
{
	/// <summary>
	/// When an instance is set as SplashScreen.Value, changes to its properties reach the screen
	/// through PropertyChanged, not through that dependency property's change callback, which fires
	/// only when Value itself is replaced.
	/// </summary>
	public class SplashScreen_Class : System.ComponentModel.INotifyPropertyChanged
	{
		#region .init_instance
		//****************************************
		//** instance.init()
		//****************************************
		public SplashScreen_Class()
		{

		}
		#endregion

		#region .INotifyPropertyChanged
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			// Reading the event into a local first means a handler removed between the null check
			// and the call cannot cause a null reference.
			var tmpEvent = this.PropertyChanged;
			if (tmpEvent != null)
				tmpEvent(this, new System.ComponentModel.PropertyChangedEventArgs(name));
		}
		#endregion

		#region .property

		#region .property(version)
		//**********************************************************************
		//** Property           		versionText
		//**********************************************************************
		string _versionText;
		/// <summary>
		/// The string passed to OnPropertyChanged must match the property name exactly, including
		/// the lower-case first letter, or listeners bound to it will not refresh.
		/// </summary>
		public string versionText
		{
			get { return _versionText; }
			set 
			{ 
				_versionText = value;
				OnPropertyChanged("versionText");
			}
		}
		//**********************************************************************
		//** Property           		versionFontSize
		//**********************************************************************
		double _versionFontSize;
		/// <summary>
		/// Setting 12 twice raises two notifications, since there is no equality check.
		/// </summary>
		public double versionFontSize
		{
			get { return _versionFontSize; }
			set 
			{
				_versionFontSize = value;
				OnPropertyChanged("versionFontSize");
			}
		}
		//**********************************************************************
		//** Property           		versionPosX
		//**********************************************************************
		double _versionPosX;
		/// <summary>
		/// Position values are stored as given; negative or NaN values are not rejected here.
		/// </summary>
		public double versionPosX
		{
			get { return _versionPosX; }
			set 
			{ 
				_versionPosX = value;
				OnPropertyChanged("versionPosX");
			}
		}
		//**********************************************************************
		//** Property           		versionPosY
		//**********************************************************************
		double _versionPosY;
		public double versionPosY
		{
			get { return _versionPosY; }
			set 
			{ 
				_versionPosY = value;
				OnPropertyChanged("versionPosY");
			}
		}
		//**********************************************************************
		//** Property           		versionColor
		//**********************************************************************
		string _versionColor;
		/// <summary>
		/// Kept as a string, not a Brush; this class does no parsing, so an invalid color text is
		/// stored unchanged.
		/// </summary>
		public string versionColor
		{
			get { return _versionColor; }
			set 
			{ 
				_versionColor = value;
				OnPropertyChanged("versionColor");
			}
		}

		/// <summary>
		/// Null until set; the class assigns no default font family.
		/// </summary>
		FontFamily _versionFamily;
		public FontFamily versionFamily
		{
			get { return _versionFamily; }
			set
			{
				_versionFamily = value;
				OnPropertyChanged("versionFamily");
			}
		}
		/// <summary>
		/// FontStyle and FontWeight are structs, so these start at their default values rather than
		/// null.
		/// </summary>
		FontStyle _versionStyle;
		public FontStyle versionStyle
		{
			get { return _versionStyle; }
			set
			{
				_versionStyle = value;
				OnPropertyChanged("versionStyle");
			}
		}
		FontWeight _versionWeight;
		public FontWeight versionWeight
		{
			get { return _versionWeight; }
			set
			{
				_versionWeight = value;
				OnPropertyChanged("versionWeight");
			}
		}
		#endregion
		#region .property(build)
		//**********************************************************************
		//** Property           		buildText
		//**********************************************************************
		string _buildText;
		/// <summary>
		/// The build group mirrors the version group member for member, with its own backing fields
		/// and notification names.
		/// </summary>
		public string buildText
		{
			get { return _buildText; }
			set 
			{ 
				_buildText = value;
				OnPropertyChanged("buildText");
			}
		}
		//**********************************************************************
		//** Property           		buildFontSize
		//**********************************************************************
		double _buildFontSize;
		public double buildFontSize
		{
			get { return _buildFontSize; }
			set 
			{ 
				_buildFontSize = value;
				OnPropertyChanged("buildFontSize");
			}
		}
		//**********************************************************************
		//** Property           		buildPosX
		//**********************************************************************
		double _buildPosX;
		/// <summary>
		/// Changing X and then Y raises two separate notifications, so a listener can see an
		/// intermediate position between them.
		/// </summary>
		public double buildPosX
		{
			get { return _buildPosX; }
			set 
			{ 
				_buildPosX = value;
				OnPropertyChanged("buildPosX");
			}
		}
		//**********************************************************************
		//** Property           		buildPosY
		//**********************************************************************
		double _buildPosY;
		public double buildPosY
		{
			get { return _buildPosY; }
			set 
			{ 
				_buildPosY = value;
				OnPropertyChanged("buildPosY");
			}
		}
        //**********************************************************************
        //** Property           		buildColor
        //**********************************************************************
		string _buildColor;
		/// <summary>
		/// Null until set, like the other color strings.
		/// </summary>
		public string buildColor
		{
			get { return _buildColor; }
			set 
			{ 
				_buildColor = value;
				OnPropertyChanged("buildColor");
			}
		}

        FontFamily _buildFamily;
        public FontFamily buildFamily
		{
			get { return _buildFamily; }
			set
			{
				_buildFamily = value;
				OnPropertyChanged("buildFamily");
			}
		}
        FontStyle _buildStyle;
        public FontStyle buildStyle
		{
			get { return _buildStyle; }
			set
			{
				_buildStyle = value;
				OnPropertyChanged("buildStyle");
			}
		}
        FontWeight _buildWeight;
        public FontWeight buildWeight
		{
			get { return _buildWeight; }
			set
			{
				_buildWeight = value;
				OnPropertyChanged("buildWeight");
			}
		}
		#endregion
		#region .property(message)
		//**********************************************************************
        //** Property           		messageText
		//**********************************************************************
		string _messageText;
		/// <summary>
		/// The message group is the third copy of the same pattern; a new property here needs its
		/// own field, getter and named notification to be picked up by bindings.
		/// </summary>
		public string messageText
		{
			get { return _messageText; }
			set 
			{ 
				_messageText = value;
				OnPropertyChanged("messageText");
			}
		}
		//**********************************************************************
        //** Property           		messageFontSize
		//**********************************************************************
		double _messageFontSize;
		public double messageFontSize
		{
			get { return _messageFontSize; }
			set 
			{ 
				_messageFontSize = value;
				OnPropertyChanged("messageFontSize");
			}
		}
		//**********************************************************************
		//** Property           		messagePosX
		//**********************************************************************
		double _messagePosX;
		/// <summary>
		/// Only the field is written; nothing keeps message positions within the window's bounds.
		/// </summary>
		public double messagePosX
		{
			get { return _messagePosX; }
			set 
			{ 
				_messagePosX = value;
				OnPropertyChanged("messagePosX");
			}
		}
		//**********************************************************************
		//** Property           		messagePosY
		//**********************************************************************
		double _messagePosY;
		public double messagePosY
		{
			get { return _messagePosY; }
			set 
			{ 
				_messagePosY = value;
				OnPropertyChanged("messagePosY");
			}
		}
		//**********************************************************************
		//** Property           		messageColor
		//**********************************************************************
		string _messageColor;
		public string messageColor
		{
			get { return _messageColor; }
			set 
			{ 
				_messageColor = value;
				OnPropertyChanged("messageColor");
			}
		}

        FontFamily _messageFamily;
        public FontFamily messageFamily
		{
			get { return _messageFamily; }
			set
			{
				_messageFamily = value;
				OnPropertyChanged("messageFamily");
			}
		}
        FontStyle _messageStyle;
        public FontStyle messageStyle
		{
			get { return _messageStyle; }
			set
			{
				_messageStyle = value;
				OnPropertyChanged("messageStyle");
			}
		}
        FontWeight _messageWeight;
        /// <summary>
        /// Last property of the message group; adding a fourth text item means repeating all eight
        /// properties with new names.
        /// </summary>
        public FontWeight messageWeight
		{
			get { return _messageWeight; }
			set
			{
				_messageWeight = value;
				OnPropertyChanged("messageWeight");
			}
		}
		#endregion

		#endregion

	}
}
#endregion
