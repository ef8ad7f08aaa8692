/*
 * Releases or takes software licenses for the item selected in a protection settings view model
 * and returns the refreshed license list. Each method chooses internet or local settings by the
 * selected item's runtime type, runs its action, then queries the list with the same flag and
 * settings, all under a wait cursor.
 */
using WaitCursor = SeeCommon.ProtectionConfigControl.WaitCursor;
namespace SeeCommon.ProtectionConfigurationControl
{
    public class ManageLicEvents
    {
        private ProtectionSettingsViewModel _model;

        public ManageLicEvents(ProtectionSettingsViewModel model)
        {
            _model = model;
        }

        public string Release()
        {
            using (new WaitCursor())
            {
                
                string softList;
                // Exact runtime type match: any other type, subclasses included, takes the local
                // branch, and a null SelectedItem throws here.
                if (_model.SelectedItem.GetType() == _model.xmlSet.softNet.GetType())
                {
                    // The flag is false for the internet settings and true for the local settings,
                    // the same in both calls.
                    _model.Events.ReleaseSoftwareLicenses(false, _model.xmlSet.SOFT_INTERNET_SETTINGS);
                    _model.Events.GetSoftwareLicensesList(false, _model.xmlSet.SOFT_INTERNET_SETTINGS, out softList);
                }
                else
                {
                    _model.Events.ReleaseSoftwareLicenses(true, _model.xmlSet.SOFT_LOCAL_SETTINGS);
                    _model.Events.GetSoftwareLicensesList(true, _model.xmlSet.SOFT_LOCAL_SETTINGS, out softList);
                }
                return softList;
            }
            

        }


        public string Take()
        {
            using (new WaitCursor())
            {
                
                string softList;
                if (_model.SelectedItem.GetType() == _model.xmlSet.softNet.GetType())
                {
                    _model.Events.TakeSoftwareLicenses(false, _model.xmlSet.SOFT_INTERNET_SETTINGS);
                    _model.Events.GetSoftwareLicensesList(false, _model.xmlSet.SOFT_INTERNET_SETTINGS, out softList);
                }
                else
                {
                    _model.Events.TakeSoftwareLicenses(true, _model.xmlSet.SOFT_LOCAL_SETTINGS);
                    _model.Events.GetSoftwareLicensesList(true, _model.xmlSet.SOFT_LOCAL_SETTINGS, out softList);
                }
                // softList is assigned by whichever branch ran.
                return softList;
            }

        }
    }
}
