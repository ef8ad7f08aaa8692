/*
 * Default ILicenseHandler in which every member throws NotImplementedException; all members are
 * virtual, so a subclass overrides just the operations it supports, and a call reaching any it
 * left alone fails at run time.
 */
using System;
using System.Collections.Generic;

namespace SeeCommon.Handlers
{
    public class BaseLicenseHandler : ILicenseHandler
    {
        public virtual int BorrowLicenses(string requestXml, out Dictionary<string, string> exitCodesMap)
        {
            throw new NotImplementedException();
        }

        public virtual int GetModuleInfo(int moduleId, out string moduleXml)
        {
            throw new NotImplementedException();
        }

        public virtual int GetModulesInfo(out string modulesXml)
        {
            throw new NotImplementedException();
        }

        public virtual int GetStatus(out string statusXml)
        {
            throw new NotImplementedException();
        }

        public virtual int Refresh(out string modulesXml)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Differs from the string Refresh only in its out parameter type, so the caller's argument
        /// decides which overload runs.
        /// </summary>
        public virtual int Refresh(out Dictionary<string, string> resultXmlMap)
        {
            throw new NotImplementedException();
        }

        public virtual int ReturnLicenses(string requestXml, out Dictionary<string, string> exitCodesMap)
        {
            throw new NotImplementedException();
        }

        public virtual string TranslateErrorCode(int errorCode)
        {
            throw new NotImplementedException();
        }
    }
}
