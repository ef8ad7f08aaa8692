// Stand-in for SEE_AC_ServicesLib, the host's access-control (SAC) COM service. It is a sign-in
// service: this stand-in signs nobody in. Every login gives no session and the code NotLoggedIn
// (-100); user lists, tokens and rights exports give nothing with the same code.
using System;

namespace SEE_AC_ServicesLib
{
    public interface ISAC_Subject
    {
        string Name { get; }
        string EncryptedPassword { get; }
        bool isAdministrator();
        SAC_Subjects ParentSubjectsList { get; }
    }

    public interface SAC_Subject : ISAC_Subject
    {
    }

    public interface SAC_Subjects
    {
        long GetCount();
        SAC_Subject GetSubjectByIndex(int index);
    }

    public interface SAC_ListOfUsers
    {
        int Count { get; }
        int GetIndexByName(string name);
        string GetDescriptionByIndex(int index);
        string GetEMailAddressByIndex(int index);
        string GetCommunicatorByIndex(int index);
    }

    public interface ISAC_Session
    {
        ISAC_Subject User { get; }
        void Export_RolesRigths_CurrentUser_Product(out int errorCode, out string xml);
        void ShowUserManagement(out int errorCode);
    }

    public interface ISAC_Controller
    {
        ISAC_Session LoginNoGuiEx(string registryAppName, string appName, int appRightsVersion, string userName, string userPassword, string language, out int errorCode);
        ISAC_Session LoginEx2(string registryAppName, string appName, int appRightsVersion, string userNameHint, string language, int parentWindow, out int errorCode);
        ISAC_Session LoginEx(string registryAppName, string appName, int appRightsVersion, string userNameHint, string language, int parentWindow, out int errorCode);
        SAC_ListOfUsers GetListOfUsers(string appName, int appRightsVersion, out int errorCode);
        void GetTokenAccess(string companyName, string userName, string encryptedPassword, out int errorCode, out string token);
        void Export_RolesRigths_User_Product(string appName, int appRightsVersion, string language, string userName, string userPassword, string user, out int errorCode, out string xml);
    }

    public class SAC_Controller : ISAC_Controller
    {
        public const int NotLoggedIn = -100;

        public ISAC_Session LoginNoGuiEx(string registryAppName, string appName, int appRightsVersion, string userName, string userPassword, string language, out int errorCode)
        {
            errorCode = NotLoggedIn;
            return null;
        }

        public ISAC_Session LoginEx2(string registryAppName, string appName, int appRightsVersion, string userNameHint, string language, int parentWindow, out int errorCode)
        {
            errorCode = NotLoggedIn;
            return null;
        }

        public ISAC_Session LoginEx(string registryAppName, string appName, int appRightsVersion, string userNameHint, string language, int parentWindow, out int errorCode)
        {
            errorCode = NotLoggedIn;
            return null;
        }

        public SAC_ListOfUsers GetListOfUsers(string appName, int appRightsVersion, out int errorCode)
        {
            errorCode = NotLoggedIn;
            return null;
        }

        public void GetTokenAccess(string companyName, string userName, string encryptedPassword, out int errorCode, out string token)
        {
            errorCode = NotLoggedIn;
            token = string.Empty;
        }

        public void Export_RolesRigths_User_Product(string appName, int appRightsVersion, string language, string userName, string userPassword, string user, out int errorCode, out string xml)
        {
            errorCode = NotLoggedIn;
            xml = string.Empty;
        }
    }
}
