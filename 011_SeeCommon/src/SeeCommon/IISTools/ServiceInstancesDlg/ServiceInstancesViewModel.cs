/*
 * View model for a dialog that either shows a note about the common IIS pool or asks the user to
 * pick instances, depending on a mode fixed at construction. It is built through Create, whose
 * DevExpress POCO proxy makes the virtual properties notify on change. The proxy also turns OnOK
 * into a command guarded by CanOnOK, and calls OnSelectedInstancesChanged whenever
 * SelectedInstances is set.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using DevExpress.Mvvm.POCO;
using SeeCommon.Mvvm.Services;
using SeeCommon.Properties;

namespace SeeCommon.IISTools.ServiceInstancesDlg
{
    public class ServiceInstancesViewModel
    {
        public static ServiceInstancesViewModel Create(bool isInSelectMode = false)
        {
            return ViewModelSource.Create(() => new ServiceInstancesViewModel(isInSelectMode));
        }

        public ServiceInstancesViewModel(bool isInSelectMode)
        {
            IsInSelectMode = isInSelectMode;

            if (isInSelectMode)
            {
                Message = Resources.Message_SelectInstances;
            }
            else
            {
                Message = Resources.Message_CommonIISPool;
            }
        }


        public virtual ISeeCurrentWindowService CurrentWindowService => null;

        public virtual string Message { get; set; }

        public virtual IList<string> InstancesList { get; set; }

        public virtual IList<object> SelectedInstances { get; set; }

        public void OnSelectedInstancesChanged()
        {
            // Makes the OK command re-query CanOnOK, so the button becomes enabled as soon as a
            // selection exists.
            this.RaiseCanExecuteChanged(t => t.OnOK());
        }

        public virtual bool IsInSelectMode { get; set; }
       
        public void OnOK()
        {
            if (CurrentWindowService != null)
                CurrentWindowService.Close(true);
        }

        
        /// <summary>
        /// Outside select mode OK is always allowed; in select mode a null or empty selection
        /// disables it.
        /// </summary>
        public bool CanOnOK()
        {
            if (!IsInSelectMode) return true;

            if (SelectedInstances != null && SelectedInstances.Count > 0)
            {
                return true;
            }

            return false;
        }
    }
}
