using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SeeCommon.DatabaseCreation.Models.Abstract;
using SeeCommon.DatabaseCreation.ViewModels;
using SeeCommon.SeeMessageBox;
using SeeCommon.SeeMessageBox.Mvvm;
using SeeCommon.IISTools.DeleteServiceDlg;
using Xunit;

namespace SeeCommon.Tests
{
    /// <summary>
    /// The delete-service dialog's view model as the dialog gets it: made by ViewModelSource, its
    /// virtual properties notify and call their On...Changed rules, and OnOK is a command whose
    /// CanExecute follows CanOnOK. The create-database view model over the generator it is given.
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

        /// <summary>A server on which the database already exists; once disposed it can't connect.</summary>
        private class ExistingDbServer : IDbRemoteGenerator
        {
            public int Checks;
            public bool Disposed;
            public void Connect(string connectionString) { if (Disposed) throw new ObjectDisposedException("ExistingDbServer"); }
            public bool IsDatabaseAlreadyExist(string databaseName) { Checks++; return true; }
            public Task CreateEmptyDatabaseAsync(string databaseName) { return Task.FromResult(0); }
            public void Close() { }
            public void Dispose() { Disposed = true; }
            public void CreateUser(string userName) { }
            public void CreateUserSqlAuth(string userName, string password) { }
            public void SetOwner(string ownerName, string databaseName) { }
            public void CreateLogin(string ownerName) { }
            public void CreateLoginSqlAuth(string ownerName, string password) { }
        }

        private class MessageBoxes : ISeeMessageBoxService
        {
            public List<string> Shown = new List<string>();
            public int Show(string message, string caption, MessageBoxButton button, EIconType icon, uint defaultButtonIdx = 0) { Shown.Add(message); return 1; }
        }

        /// <summary>
        /// The user clicks Create, is told the database exists, and clicks Create again: the
        /// generator the view model was given still works.
        /// </summary>
        [Fact]
        public void CreateDatabaseViewModel_SecondCreate_ReachesTheServerAgain()
        {
            WpfEnumShim.Install();
            CreateTwice();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreateTwice()
        {
            var server = new ExistingDbServer();
            var boxes = new MessageBoxes();
            CreateDatabaseViewModel vm = CreateDatabaseViewModel.Create("App", server);
            vm.RegisterService(boxes);
            vm.ConnectionString = "Data Source=srv;Integrated Security=True";
            vm.DatabaseName = "Plant";

            vm.Create();
            vm.Create();
            Assert.Equal(2, server.Checks);
            Assert.Equal(2, boxes.Shown.Count);
            Assert.Equal(boxes.Shown[0], boxes.Shown[1]);
            Assert.False(server.Disposed);
        }
    }
}
