using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using SeeCommon.SeeMessageBox;
using System.ComponentModel.DataAnnotations;


namespace SeeCommon.SeeLogSettingsCtrl
{
    /// <summary>
    /// Class to inherit for all classes that contain a PropertyChanged interface
    /// </summary>
    public class NotifyPropertyChangedImpl : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs the value of a property has been changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handle the OnPropertyChanged and call the event 
        /// </summary>
        /// <param name="propertyName">Name of the property for which the event is raised</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Nothing is raised when no handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// ViewModel for configuration of SeeLogWrapper
    /// </summary>
    public class SeeLogConfigViewModel : NotifyPropertyChangedImpl
    {
        /// <summary>
        /// version of the wished XSD
        /// </summary>
        private string _XSDVersion;

        /// <summary>
        /// Name of current application
        /// </summary>
        private string _ApplicationName;

        /// <summary>
        /// verion of current application
        /// </summary>
        private string _ApplicationVersion;

        /// <summary>
        /// List of list containing names and values of additional attributes for "Application" XML element
        /// </summary>
        private List<Tuple<string, string>> _ApplicationAdditionalAttributes;

        /// <summary>
        /// Current selected target
        /// </summary>
        private BaseTarget _SelectedItem;

        /// <summary>
        /// Property indicating whether the second option of Log File Rotation is selected
        /// </summary>
        private bool _IsSecondSelected = false;

        /// <summary>
        /// Property indicating whether the third option of Log File Rotation is selected
        /// </summary>
        private bool _IsThirdSelected = false;

        /// <summary>
        /// Current invisible target
        /// </summary>
        private BaseTarget _CurrentTarget;

        /// <summary>
        /// Allow execution of "LoadDefaultsCommand"
        /// </summary>
        private bool _CanExecute;

        /// <summary>
        /// Available targets
        /// </summary>
        private List<BaseTarget> _AvailableTargets;

        /// <summary>
        /// Log Levels
        /// </summary>
        private List<LogLevelData> _LogLevels;

        /// <summary>
        /// Log File Rotations
        /// </summary>
        private List<LogFileRotation> _LogFileRotation;

        /// <summary>
        /// File Roratation Log Level
        /// </summary>
        private ElogRotation _SelectedLogFileRotation;

        /// <summary>
        /// Initializes a new instance of the <see cref="SeeLogConfigViewModel"/> class.
        /// </summary>
        public SeeLogConfigViewModel()
        {
            // Order matters: index 0 must stay the "no target" entry, because the parser falls
            // back to AvailableTargets[0] when the file names no target. The subscriptions below
            // also address the entries by position.
            this.AvailableTargets = new List<BaseTarget>()
            {
                new NoTargget(),
                new XmlTarget(),
                new SysLogTarget(),
                new EventLogTarget()
            };

            // No target
            this.AvailableTargets[0].PropertyChanged += this.SeeLogConfigViewModel_PropertyChanged;

            // XML Target
            this.AvailableTargets[1].PropertyChanged += this.SeeLogConfigViewModel_PropertyChanged;

            // Syslog target
            this.AvailableTargets[2].PropertyChanged += this.SeeLogConfigViewModel_PropertyChanged;

            // Event log target
            this.AvailableTargets[3].PropertyChanged += this.SeeLogConfigViewModel_PropertyChanged;

            // Fill log Levels
            this.LogLevels = new List<LogLevelData>()
            {
                new LogLevelData(Properties.Resources.LogConfig_Fatal, ElogLevel.eFatal),
                new LogLevelData(Properties.Resources.LogConfig_Error, ElogLevel.eError),
                new LogLevelData(Properties.Resources.LogConfig_Warning, ElogLevel.eWarning),
                new LogLevelData(Properties.Resources.LogConfig_Information, ElogLevel.eInformation),
                new LogLevelData(Properties.Resources.LogConfig_Debug, ElogLevel.eDebug),
                new LogLevelData(Properties.Resources.LogConfig_Trace, ElogLevel.eTrace),
            };

            //Fill Log File rotations
            this.LogFileRotation = new List<LogFileRotation>()
            {
                new LogFileRotation(Properties.Resources.LogConfig_Rotation_Disable, ElogRotation.Disable),
                new LogFileRotation(Properties.Resources.LogConfig_Rotation_Size, ElogRotation.BySize),
                new LogFileRotation(Properties.Resources.LogConfig_Rotation_Days, ElogRotation.ByDays),
            };

            // Initialize the ApplicationAdditionalAttributes with a new empty list
            this.ApplicationAdditionalAttributes = new List<Tuple<string, string>>();

            // define the load defaults command as a delegate command
            this.LoadDefaultsCommand = new DelegateCommand(param => this.LoadDefaults(param), param => this.CanExecuteLoadDefaults());

            // allow the default load command
            this.CanExecute = true;
        }

        /// <summary>
        /// Inform the view a property has been changed
        /// </summary>
        /// <param name="sender">Object sending the message</param>
        /// <param name="e">Argument associated with the change</param>
        public void SeeLogConfigViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The property name is forwarded unchanged, so a target property sharing a name with a
            // view model property also signals the view model property.
            this.NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Interpret XML string to put values in the model
        /// </summary>
        /// <param name="A_ConfXml">configuration in xml format</param>
        /// <returns>boolean</returns>
        public bool SetData(string A_ConfXml)
        {
            // Returns false, with the model left untouched, for empty XML, a missing target list
            // or XML that fails the schema.
            bool returnValue = SeeLogConfParser.FillModel(A_ConfXml, this);
            // The rotation radio flags follow the loaded file only when the current target is an
            // XmlTarget; for a complex target SelectedLogFileRotation keeps its previous value.
            XmlTarget xmlTarget = this.CurrentTarget as XmlTarget;
            if (xmlTarget != null)
            {
                this.SelectedLogFileRotation = xmlTarget.Rotation;
            }

            return returnValue;
        }

        /// <summary>
        /// Generate an XML string from model values
        /// </summary>
        /// <returns>xml string</returns>
        public string GetData()
        {
            // The file rotation written comes from SelectedLogFileRotation, not from the XmlTarget
            // itself.
            return SeeLogConfParser.CreateXml(this);
        }

        /// <summary>
        /// Check if all "required" elements are filled
        /// </summary>
        /// <returns>true if is correct</returns>
        public bool CheckSettings()
        {
            // Checks stop at the first failure; a name or version made only of whitespace counts
            // as missing.
            bool checkResult = true;

            // Check if mandatories fields are correctly filled
            // ApplicationName
            checkResult = !string.IsNullOrWhiteSpace(this.ApplicationName);

            // ApplicationVersion
            if (checkResult)
            {
                checkResult = !string.IsNullOrWhiteSpace(this.ApplicationVersion);
            }

            // CurrentTarget is dereferenced here, so it must have been set through SetData or
            // SelectedItem before this is called.
            if (checkResult)
            {
                // CheckCurrentTarget
                checkResult = this.CurrentTarget.IsCorrect();
            }

            return checkResult;
        }

        /// <summary>
        /// Gets or sets the version of XSD folloeing the configuration
        /// </summary>
        public string XSDVersion
        {
            get
            {
                return this._XSDVersion;
            }

            set
            {
                this._XSDVersion = value;
                this.NotifyPropertyChanged("XSDVersion");
            }
        }

        /// <summary>
        /// Gets or sets the name of the current application
        /// </summary>
        public string ApplicationName
        {
            get
            {
                return this._ApplicationName;
            }

            set
            {
                this._ApplicationName = value;
                this.NotifyPropertyChanged("ApplicationName");
            }
        }

        /// <summary>
        /// Gets or sets the version of the current application
        /// </summary>
        public string ApplicationVersion
        {
            get
            {
                return this._ApplicationVersion;
            }

            set
            {
                this._ApplicationVersion = value;
                this.NotifyPropertyChanged("ApplicationVersion");
            }
        }

        /// <summary>
        /// Gets or sets the Application other additional attributes
        /// </summary>
        public List<Tuple<string, string>> ApplicationAdditionalAttributes
        {
            get
            {
                return this._ApplicationAdditionalAttributes;
            }

            set
            {
                this._ApplicationAdditionalAttributes = value;
                this.NotifyPropertyChanged("ApplicationAdditionalAttributes");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the current target is not complex
        /// </summary>
        public bool IsNotComplex
        {
            get
            {
                // A null current target also counts as not complex.
                return !(this.CurrentTarget is ComplexTarget);
            }
        }

        /// <summary>
        /// Gets or sets the selected Target
        /// </summary>
        public BaseTarget SelectedItem
        {
            get
            {
                return this._SelectedItem;
            }

            set
            {
                // Selecting an entry in the list also makes it the target that GetData saves. The
                // parser can set a complex CurrentTarget without touching SelectedItem, so the two
                // may differ.
                this._SelectedItem = value;
                this.NotifyPropertyChanged("SelectedItem");
                this.CurrentTarget = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the second option is selected for "Log File Rotation" property
        /// </summary>
        public bool IsSecondSelected
        {
            get
            {
                return this._IsSecondSelected;
            }

            set
            {
                // Events are raised only on a real change, so the rotation switch below can
                // reassign both flags without redundant notifications.
                if (value != this._IsSecondSelected)
                {
                    this._IsSecondSelected = value;
                    this.NotifyPropertyChanged("IsSecondSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the third option is selected for "Log File Rotation" property
        /// </summary>
        public bool IsThirdSelected
        {
            get
            {
                return this._IsThirdSelected;
            }

            set
            {
                if (value != this._IsThirdSelected)
                {
                    this._IsThirdSelected = value;
                    this.NotifyPropertyChanged("IsThirdSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Current target (invisible)
        /// </summary>
        public BaseTarget CurrentTarget
        {
            get
            {
                return this._CurrentTarget;
            }

            set
            {
                bool update = false;
                // IsNotComplex is raised only when the value moves between a complex and a
                // non-complex target, in either direction.
                if ((this._CurrentTarget is ComplexTarget && !(value is ComplexTarget))
                    || (!(this._CurrentTarget is ComplexTarget) && value is ComplexTarget))
                {
                    update = true;
                }

                this._CurrentTarget = value;
                this.NotifyPropertyChanged("CurrentTarget");
                if (update)
                {
                    this.NotifyPropertyChanged("IsNotComplex");
                }
            }
        }

        /// <summary>
        /// Gets or sets the command to allow losding default configuration
        /// </summary>
        public DelegateCommand LoadDefaultsCommand { get; set; }

        /// <summary>
        /// Load default settings
        /// </summary>
        /// <param name="Param">owner window of the confirmation message</param>
        public void LoadDefaults(object Param)
        {
            // Param may be null or something other than a Window; the confirmation then shows with
            // no owner and an empty title.
            Window thisWindow = Param as Window;
            string titleWindow = string.Empty;
            if (thisWindow != null)
            {
                titleWindow = thisWindow.Title;
            }

            MessageBoxResult result = (MessageBoxResult)SeeMessageBoxHelper.Show(
                thisWindow,
                Properties.Resources.LogConfig_LoadDefaultsConfirm,
                titleWindow,
                MessageBoxButton.YesNoCancel,
                EIconType.eIconQuestion,
                0u);

            // Only Yes acts; No and Cancel leave everything unchanged. "Defaults" means selecting
            // the first XmlTarget in the list with the values that instance already holds, which
            // after SetData are the loaded ones; the rotation is not reset.
            if (result == MessageBoxResult.Yes)
            {
                foreach (BaseTarget target in this.AvailableTargets)
                {
                    if (target is XmlTarget)
                    {
                        this.SelectedItem = target;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether get or sets defaut values
        /// </summary>
        public bool CanExecute
        {
            get
            {
                return this._CanExecute;
            }

            set
            {
                // Re-query is requested on every assignment, even when the value has not changed.
                this._CanExecute = value;
                this.LoadDefaultsCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Check if LoadDefaultsCommand can be executed
        /// </summary>
        /// <returns>true if the command can be executed</returns>
        public bool CanExecuteLoadDefaults()
        {
            return this.CanExecute;
        }

        /// <summary>
        /// Gets or sets the list of available targets
        /// </summary>
        public List<BaseTarget> AvailableTargets
        {
            get
            {
                return this._AvailableTargets;
            }

            set
            {
                this._AvailableTargets = value;
                this.NotifyPropertyChanged("AvailableTargets");
            }
        }

        /// <summary>
        /// Gets or sets the list of available log Levels
        /// </summary>
        public List<LogLevelData> LogLevels
        {
            get
            {
                return this._LogLevels;
            }

            set
            {
                this._LogLevels = value;
                this.NotifyPropertyChanged("LogLevels");
            }
        }

        /// <summary>
        /// Gets or sets the list of File rotation types
        /// </summary>
        public List<LogFileRotation> LogFileRotation
        {
            get
            {
                return this._LogFileRotation;
            }

            set
            {
                this._LogFileRotation = value;
                this.NotifyPropertyChanged("LogFileRotation");
            }
        }

        /// <summary>
        /// Gets or sets the selected type of file rotation
        /// </summary>
        public ElogRotation SelectedLogFileRotation
        {
            get
            {
                return this._SelectedLogFileRotation;
            }

            set
            {
                this._SelectedLogFileRotation = value;
                // Maps the rotation to the two radio flags: BySize sets the second flag, ByDays
                // sets the third, and Disable or any other value clears both.
                switch (this.SelectedLogFileRotation)
                {
                    case ElogRotation.BySize:
                        this.IsSecondSelected = true;
                        this.IsThirdSelected = false;
                        break;

                    case ElogRotation.ByDays:
                        this.IsThirdSelected = true;
                        this.IsSecondSelected = false;
                        break;

                    default:
                        this.IsSecondSelected = false;
                        this.IsThirdSelected = false;
                        break;
                }

                // Raised only after both flags are updated, so listeners reading the flags see
                // values that match the new rotation.
                this.NotifyPropertyChanged("SelectedLogFileRotation");
            }
        }
    }

    /// <summary>
    /// class used to make a command associated with a button
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// read only predicate object used to know if command can be executed
        /// </summary>
        private readonly System.Predicate<object> _canExecute;

        /// <summary>
        /// read only Action object executed by the command
        /// </summary>
        private readonly System.Action<object> _execute;

        /// <summary>
        /// List of events associated to command execution
        /// </summary>
        private EventHandler _canExecuteChanged;

        /// <summary>
        /// event to inform the ability to execute has changed
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Handlers are kept here instead of being hooked to CommandManager.RequerySuggested,
            // so WPF queries CanExecute again only when RaiseCanExecuteChanged is called.
            add
            {
                this._canExecuteChanged += value;
            }

            remove
            {
                this._canExecuteChanged -= value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">Action to execute</param>
        public DelegateCommand(System.Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="execute">Action to execute</param>
        /// <param name="canExecute">Action to check if can execute</param>
        public DelegateCommand(System.Action<object> execute, System.Predicate<object> canExecute)
        {
            this._execute = execute;
            this._canExecute = canExecute;
        }

        /// <summary>
        /// attached method to CanExecute command callback
        /// </summary>
        /// <param name="parameter">command parameter</param>
        /// <returns>true if action can be executed</returns>
        public bool CanExecute(object parameter)
        {
            // Without a predicate the command can always execute.
            if (this._canExecute == null)
            {
                return true;
            }

            return this._canExecute(parameter);
        }

        /// <summary>
        /// command to executing an action
        /// </summary>
        /// <param name="parameter">command parameter given to the action</param>
        public void Execute(object parameter)
        {
            this._execute(parameter);
        }

        /// <summary>
        /// associated a RaiseCanExexutedChanged action to CanExecuteChanged event
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (this._canExecuteChanged != null)
            {
                this._canExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
