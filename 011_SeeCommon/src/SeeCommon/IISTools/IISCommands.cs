/*
 * Declares the routed commands shared by the IIS service views. Each static field is one
 * RoutedCommand instance, created once per process with no name or key gestures. Controls use
 * these fields as their Command, and WPF routes execution to a CommandBinding for the same
 * instance found up the element tree. A handler must therefore bind the exact field declared here;
 * a new RoutedCommand would never match.
 */
using System.Windows.Input;

namespace SeeCommon.IISTools
{
    public static class IISCommands
    {
        public static readonly RoutedCommand CreateService = new RoutedCommand();
        public static readonly RoutedCommand AddIISApplication = new RoutedCommand();
        public static readonly RoutedCommand DeleteService = new RoutedCommand();
        public static readonly RoutedCommand StartApplication = new RoutedCommand();
        public static readonly RoutedCommand StopApplication = new RoutedCommand();
        public static readonly RoutedCommand RecycleApplication = new RoutedCommand();
        public static readonly RoutedCommand RefreshGrid = new RoutedCommand();
        public static readonly RoutedCommand RunIISManager = new RoutedCommand();
        public static readonly RoutedCommand CopyServiceAddress = new RoutedCommand();
        public static readonly RoutedCommand OpenInBrowser = new RoutedCommand();
        public static readonly RoutedCommand UpdateAllServices = new RoutedCommand();
        public static readonly RoutedCommand RepairAllServices = new RoutedCommand();
        public static readonly RoutedCommand UpdateService = new RoutedCommand();
        public static readonly RoutedCommand RepairService = new RoutedCommand();
    }
}
