/*
 * Checks the licence and protection side in three tests. The first reads status XML and
 * module-list XML through the shared XmlSerializer and checks how module fields turn into display
 * text. The second has RequestHandler write borrow, take and return requests for a bundle plus one
 * module, then sort an answer into a fixed-modules tab. The third builds the manage-licences view
 * model over a handler that refuses everything and checks the error text, the settings save on
 * close and the cursor flag. ModulesXml is shared by the first two tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SeeCommon.Handlers;
using SeeCommon.ManageModulesDialog;
using SeeCommon.ManageModulesDialog.Tabs;
using SeeCommon.ProtectionCommon;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// Licence and protection job: the protection XML the licence handler answers with is read
    /// (status, keys, modules, bundle), requests are written for borrow/take/return, and the
    /// dialogs' view models over the host's licence handler (a licence server that refuses) show
    /// the refusal.
    /// </summary>
    public class ProtectionTests
    {
        /// <summary>
        /// Keeps only the flag the view model sets, so the test can check that it was turned off
        /// again.
        /// </summary>
        class RecordingCursor : ICursorHandler
        {
            public bool WaitingCursor { get; set; }
        }

        /// <summary>
        /// One bundle and three modules, each hitting its own case: Base with all-zero expiry,
        /// Cabinet with month 13 and a borrow period, and Odd, which is not present and has a type
        /// outside the known ones.
        /// </summary>
        const string ModulesXml =
            "<ELVOTOR_PROTECTION_MODULES_LIST>" +
            "<BUNDLE Id=\"500\" Name=\"Bundle A\" Present=\"1\" Type=\"0\" />" +
            "<MODULES>" +
            "<MODULE Id=\"0\" Name=\"Base\" Present=\"1\" Level=\"2\" Type=\"0\" ExpirationYear=\"0\" ExpirationMonth=\"0\" ExpirationDay=\"0\" />" +
            "<MODULE Id=\"7\" Name=\"Cabinet\" Present=\"1\" Type=\"2\" ExpirationYear=\"2030\" ExpirationMonth=\"13\" ExpirationDay=\"1\" BorrowFeature=\"Yes\" BorrowFeaturePeriod=\"7\" />" +
            "<MODULE Id=\"9\" Name=\"Odd\" Present=\"0\" Type=\"9\" />" +
            "</MODULES></ELVOTOR_PROTECTION_MODULES_LIST>";

        [Fact]
        public void ProtectionXml_ReadsStatusKeysModulesAndBundle()
        {
            var serializer = new XmlSerializer();
            Status status = serializer.Deserialize<Status>(
                "<ELVOTOR_PROTECTION_STATUS><GENERAL BundleProfileId=\"3\" BundleProfileName=\"Office\" ApplicationId=\"APP\" />" +
                "<KEYS><KEY KeyIdentifier=\"K-1\" KeyTypeDescription=\"Network\" KeyVersion=\"5\" /><KEY KeyIdentifier=\"K-2\" /></KEYS></ELVOTOR_PROTECTION_STATUS>");
            Assert.Equal(3, status.GeneralInfo.BundleProfileId);
            Assert.Equal("Office", status.GeneralInfo.BundleProfileName);
            Assert.Equal(2, status.Keys.List.Count);
            // MainKey is expected to be the first KEY listed; the second key carries only its
            // identifier.
            Assert.Equal("K-1", status.MainKey.KeyIdentifier);

            ModulesList list = serializer.Deserialize<ModulesList>(ModulesXml);
            Assert.Equal("Bundle A", list.Bundle.Name);
            Assert.True(list.Bundle.IsBundle);
            Module[] modules = list.Modules.List.ToArray();
            Assert.Equal(new[] { "Base", "Cabinet", "Odd" }, modules.Select(m => m.Name));
            // Zero expiry fields read as permanent, and Level 2 maps to the LicenseLvl_3 text.
            Assert.Equal(Properties.Resources.Protection_Permanent, modules[0].GetExpirationDate());
            Assert.Equal(Properties.Resources.Security_ProtectionKey_LicenseLvl_3, modules[0].GetLevel());
            // Month 13 cannot form a date, so the expiry shows as not available; a module without
            // Level gets the full-level text.
            Assert.Equal(Properties.Resources.Protection_NotAvailable, modules[1].GetExpirationDate());
            Assert.Equal(Properties.Resources.Security_ProtectionKey_LicenseLvl_Full, modules[1].GetLevel());
            Assert.Equal(ModuleType.Floating, modules[1].Type);
            Assert.Equal("7", modules[1].BorrowingFeaturePeriod);
            // Present 0 reads as false, and Type 9 falls to Unknown.
            Assert.False(modules[2].Present);
            Assert.Equal(ModuleType.Unknown, modules[2].Type);
        }

        [Fact]
        public void RequestHandler_WritesRequests_AndSortsTheAnswerIntoTabs()
        {
            var handler = new RequestHandler();
            ModulesList list = new XmlSerializer().Deserialize<ModulesList>(ModulesXml);
            // The bundle comes first and the floating module second; the written request keeps
            // that order.
            var chosen = new List<Module> { list.Bundle, list.Modules.List[1] };

            XElement borrow = XElement.Parse(handler.PrepareBorrowRequest(chosen, new DateTime(2024, 3, 5, 9, 7, 0)));
            Assert.Equal("ELVOTOR_PROTECTION_BORROW_MODULES", borrow.Name.LocalName);
            XElement time = borrow.Element("BORROW_TIME");
            // Time parts are written as plain numbers without zero padding, so month and minute
            // read 3 and 7, not 03 and 07.
            Assert.Equal("2024-3-5-9-7", string.Join("-", new[] { "Year", "Month", "Day", "Hour", "Min" }.Select(a => (string)time.Attribute(a))));
            XElement[] requested = borrow.Element("MODULES").Elements("MODULE").ToArray();
            // Only the bundle gets IsBundle=1; an ordinary module gets no IsBundle attribute at
            // all, rather than 0.
            Assert.Equal("1", (string)requested[0].Attribute("IsBundle"));
            Assert.Null(requested[1].Attribute("IsBundle"));
            Assert.Equal("7", (string)requested[1].Attribute("Id"));

            // Only the root names of the take and return requests are checked here.
            Assert.Equal("ELVOTOR_PROTECTION_TAKE_MODULES", XElement.Parse(handler.PrepareTakeRequest(chosen)).Name.LocalName);
            Assert.Equal("ELVOTOR_PROTECTION_RETURN_MODULES", XElement.Parse(handler.PrepareReleaseRequest(chosen)).Name.LocalName);

            // HandleResponse fills the tab from the whole answer; a Fixed tab ends up with the
            // bundle first and then Base, leaving out Cabinet and Odd.
            var fixedTab = new FixedModulesTabViewModel("") { Type = ModuleTabType.Fixed };
            handler.HandleResponse(ModulesXml, fixedTab);
            Assert.Equal(new[] { "Bundle A", "Base" }, fixedTab.ModulesCollection.Select(m => m.Name));
        }

        [Fact]
        public void ViewModels_ShowTheLicenceServersRefusal()
        {
            var server = new RefusingLicenceServer();

            // The WPF wait cursor cannot run here: a cursor handler that only records is handed in.
            var cursor = new RecordingCursor();
            // The refusing server is passed twice because it serves as both the licence handler
            // and the settings store.
            var manage = new ManageLicensesViewModel(server, server, new RequestHandler(), cursor, new SeeCommon.ManageModulesDialog.Factory.ViewModelFactory());
            // Loaded triggers one refresh; TranslateErrorCode turns its refusal code into text,
            // which follows the dialog's own refresh error text after a newline.
            manage.Loaded();
            Assert.True(manage.IsErrorMsgVisible);
            Assert.Equal(Properties.Resources.ManageLicensesDlg_RefreshError + "\n" + RefusingLicenceServer.RefusedText, manage.ErrorMsg);
            // Closing saves the window settings once, and the cursor flag is false again after the
            // request.
            manage.Closed();
            Assert.Equal(1, server.Saves);
            Assert.False(cursor.WaitingCursor);

            // The protection info control's rows carry WPF images (DataRow.Icon), so its view model
            // cannot be made here; the manage dialog's refresh is the one licence request shown.
            Assert.Equal(1, server.Requests);
        }
    }
}
