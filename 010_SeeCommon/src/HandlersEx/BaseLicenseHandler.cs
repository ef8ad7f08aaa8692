/*
 * ILicenseHandler base whose members, including GetBasicStatus, all throw NotImplementedException
 * until overridden; each is virtual and can be replaced on its own, and a call to one left alone
 * fails at run time.
 */
using System;
using System.Collections.Generic;

namespace SeeCommon.HandlersEx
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

        /// <summary>
        /// Has the same shape as GetStatus, an int result with XML through an out string, and
        /// likewise no working default.
        /// </summary>
        public virtual int GetBasicStatus(out string statusXml)
        {
            throw new NotImplementedException();
        }

        public virtual int Refresh(out string modulesXml)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Differs from the string overload only in its out parameter type, which settles the
        /// choice at the call site.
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
