/*
 * Checks API rights against SAC rights using two shared documents. Methods lists rights per method
 * and per argument value, and Rights gives one user's roles with their right ids. The first test
 * initialises the rights check with both documents and queries it, and the second loads the rights
 * document alone into SACUserRightsHolder. Right 11 links the two: the user holds it, and it
 * grants OpenProject and GetAttributes with Type Wire.
 */
using System;
using SeeCommon.SACTools;
using SeeCommon.SeeAPIRightCheck;
using Xunit;

namespace SeeCommon.Jobs.Tests
{
    /// <summary>
    /// API rights job: the methods definition and the user's SAC rights are validated against their
    /// schemas, then each method (or method with argument value) is allowed when one of its SAC
    /// rights is among the user's.
    /// </summary>
    public class RightsTests
    {
        /// <summary>
        /// OpenProject lists two rights and passes through 11 alone; DeleteProject and the Cable
        /// argument list only rights the user lacks.
        /// </summary>
        internal const string Methods =
            "<ELVOTOR_API_AUTHORIZATION>" +
            "<MethodGeneral Name=\"OpenProject\"><Sac Right=\"10\" /><Sac Right=\"11\" /></MethodGeneral>" +
            "<MethodGeneral Name=\"DeleteProject\"><Sac Right=\"99\" /></MethodGeneral>" +
            "<MethodDetailed Name=\"GetAttributes\">" +
            "<Argument Name=\"Type\" Value=\"Wire\"><Sac Right=\"11\" /></Argument>" +
            "<Argument Name=\"Type\" Value=\"Cable\"><Sac Right=\"98\" /></Argument>" +
            "</MethodDetailed></ELVOTOR_API_AUTHORIZATION>";

        /// <summary>
        /// The user's rights are spread over two roles, 11 under one and 12 under the other, and
        /// the checks below allow both.
        /// </summary>
        internal const string Rights =
            "<ELVOTOR_SAC_USER_RIGHT_ROLE_DEFINITION>" +
            "<User Name=\"jdoe\" License_Group_Name=\"Designers\">" +
            "<User_Role Role_Name=\"Designer\"><User_Right Id=\"11\" Label=\"Edit\" /></User_Role>" +
            "<User_Role Role_Name=\"Viewer\"><User_Right Id=\"12\" Label=\"View\" /></User_Role>" +
            "</User></ELVOTOR_SAC_USER_RIGHT_ROLE_DEFINITION>";

        [Fact]
        public void ApiRightCheck_QueriesMethodsAgainstTheUsersRights()
        {
            var check = new SeeAPIRightCheckImpl();
            check.Init(Methods, Rights);

            // The method name matches without regard to case: openproject finds OpenProject.
            Assert.True(check.Query("openproject"));
            Assert.False(check.Query("DeleteProject"));
            Assert.True(check.Query("GetAttributes", "Type", "Wire"));
            Assert.False(check.Query("GetAttributes", "Type", "Cable"));
            // A method that is not listed is refused rather than raising an error.
            Assert.False(check.Query("Unknown"));
            // Roles come back in document order.
            Assert.Equal(new[] { "Designer", "Viewer" }, check.GetRoles().ToArray());

            // A rights document outside its schema is refused before anything is loaded.
            Assert.ThrowsAny<Exception>(() => check.Init(Methods, "<ELVOTOR_SAC_USER_RIGHT_ROLE_DEFINITION><User /></ELVOTOR_SAC_USER_RIGHT_ROLE_DEFINITION>"));
        }

        [Fact]
        public void SacUserRightsHolder_ReadsUserAndRights_AndRefusesInvalidContent()
        {
            var holder = new SACUserRightsHolder();
            // Before Initialize no right is allowed.
            Assert.False(holder.IsAllowed(11));
            Assert.True(holder.Initialize(Rights));
            Assert.Equal("jdoe", holder.UserName);
            Assert.Equal("Designers", holder.LicenseGroupName);
            Assert.True(holder.IsAllowed(12));
            Assert.False(holder.IsAllowed(10));

            // A non-numeric right id makes Initialize return false instead of throwing; this
            // document also places the right directly under User, outside any role.
            Assert.False(new SACUserRightsHolder().Initialize("<ELVOTOR_SAC_USER_RIGHT_ROLE_DEFINITION><User Name=\"x\" License_Group_Name=\"g\"><User_Right Id=\"abc\" Label=\"L\" /></User></ELVOTOR_SAC_USER_RIGHT_ROLE_DEFINITION>"));
        }
    }
}
