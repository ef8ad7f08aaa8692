using System;
using System.Collections.Generic;

namespace SeeCommon.SeeLogSettingsCtrl
{
    /// <summary>
    /// Class containing all log levels and corresponding values
    /// </summary>
    public class LogLevelData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogLevelData"/> class.
        /// </summary>
        /// <param name="A_Name">Name of the log level</param>
        /// <param name="A_Value">Value of the log level</param>
        public LogLevelData(string A_Name, ElogLevel A_Value)
        {
            // Name is the localized text shown to the user; Value is what gets saved.
            this.Name = A_Name;
            this.Value = A_Value;
        }

        /// <summary>
        /// Gets or sets Log name (readable for user)
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the log Value (defined in ElogLevel)
        /// </summary>
        public ElogLevel Value { get; set; }
    }

    /// <summary>
    /// Class containing all file rotation available
    /// </summary>
    public class LogFileRotation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogFileRotation"/> class.
        /// </summary>
        /// <param name="A_Name">Name of the file rotation</param>
        /// <param name="A_Value">Value of the file rotation (defined in ElogRotation)</param>
        public LogFileRotation(string A_Name, ElogRotation A_Value)
        {
            this.Name = A_Name;
            this.Value = A_Value;
        }

        /// <summary>
        /// Gets or sets the name of the rotation
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value of the rotation
        /// </summary>
        public ElogRotation Value { get; set; }
    }

    /// <summary>
    /// Class to inherit for all targets
    /// </summary>
    public abstract class BaseTarget : NotifyPropertyChangedImpl
    {
        /// <summary>
        /// When inherited this function checks if current object has field all correct according the Type
        /// </summary>
        /// <returns>true if is correct</returns>
        public abstract bool IsCorrect();
    }

    /// <summary>
    /// Class to represent a target that contains several other targets
    /// </summary>
    public class ComplexTarget : BaseTarget
    {
        /// <summary>
        /// List of Children targets
        /// </summary>
        private List<BaseTarget> _Targets;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComplexTarget"/> class.
        /// </summary>
        public ComplexTarget()
        {
            // Created up front so the parser can add children right away.
            this.Targets = new List<BaseTarget>();
        }

        /// <summary>
        /// Gets the Target name
        /// </summary>
        public string Name
        {
            get
            {
                // non translatable
                return "ComplexTarget";
            }
        }

        /// <summary>
        /// Check if the current element is correct + subtargets
        /// </summary>
        /// <returns>true id object is correct</returns>
        public override bool IsCorrect()
        {
            bool returnValue = true;
               // Stops at the first invalid child; a complex target with no children counts as
               // correct.
               foreach (BaseTarget target in this.Targets)
               {
                returnValue = target.IsCorrect();
                if (!returnValue)
                {
                    break;
                }
               }

            return returnValue;
        }

        /// <summary>
        /// Gets or sets list of sub Targets
        /// </summary>
        public List<BaseTarget> Targets
        {
            get
            {
                return this._Targets;
            }

            set
            {
                this._Targets = value;
                this.NotifyPropertyChanged("Targets");
            }
        }
    }

    /// <summary>
    /// Class to manage "No log" options
    /// </summary>
    class NoTargget : BaseTarget
    {
        /// <summary>
        /// Gets the name of the no target
        /// </summary>
        public string Name
        {
            get
            {
                // Taken from the resources, so the name shown follows the UI language.
                return Properties.Resources.LogConfig_DoNotLog;
            }
        }

        /// <summary>
        /// Check if the current element is correct
        /// </summary>
        /// <returns>always true</returns>
        public override bool IsCorrect()
        {
            // Always valid, so CheckSettings then depends only on the application name and
            // version.
            return true;
        }
    }
}
