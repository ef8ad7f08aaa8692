using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using SeeCommon.IISTools.DeleteServiceDlg;
using Xunit;

namespace SeeCommon.Tests
{
    /// <summary>
    /// The delete-service dialog's view model as the dialog gets it: made by ViewModelSource, its
    /// virtual properties notify and call their On...Changed rules, and OnOK is a command whose
    /// CanExecute follows CanOnOK.
    /// </summary>
    public class ViewModelTests
    {
        [Fact]
        public void DeleteServiceViewModel_PocoProxy_AppliesChangeRulesAndCommandState()
        {
            DeleteServiceViewModel vm = DeleteServiceViewModel.Create(true, true, true);
            var changed = new List<string>();
            ((INotifyPropertyChanged)vm).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            ICommand ok = (ICommand)vm.GetType().GetProperty("OnOKCommand").GetValue(vm);
            int canExecuteChanged = 0;
            ok.CanExecuteChanged += (s, e) => canExecuteChanged++;

            // Unticking the web application also unticks the folder (OnDeleteWebAppChanged).
            vm.DeleteWebApp = false;
            Assert.False(vm.DeleteFolder);
            Assert.Contains("DeleteWebApp", changed);
            Assert.Contains("DeleteFolder", changed);
            Assert.False(ok.CanExecute(null));
            Assert.True(canExecuteChanged > 0);

            // Ticking the folder again ticks the web application, since it is enabled.
            vm.DeleteFolder = true;
            Assert.True(vm.DeleteWebApp);
            Assert.True(ok.CanExecute(null));

            // Setting the same value again raises nothing.
            changed.Clear();
            vm.DeleteFolder = true;
            Assert.Empty(changed);
        }
    }
}
