using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("SeePanelThermalDissipation")]
[assembly: AssemblyDescription("Intial release")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Zenravo Asia Plant1")]
[assembly: AssemblyProduct("SeePanelThermalDissipation")]
[assembly: AssemblyCopyright("Copyright ©  2023 Brarevo Valdatra")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("8.29.1.1")]
[assembly: AssemblyFileVersion("8.29.1.1")]
[assembly: AssemblyBuildTime("2025/11/29 09:43:47")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]
namespace System.Reflection {

    [AttributeUsage(AttributeTargets.Assembly)]

    internal class AssemblyBuildTime : Attribute {
        private string _bulidTime;

        public AssemblyBuildTime(string BuildTime) {
            _bulidTime = BuildTime;
        }
        public string BuildTime {
            get {
                return _bulidTime;
            }
        }
    }
}
