/*
 * Declares Init, which takes methods XML and rights XML, and Query, which checks a name,
 * optionally narrowed by one argument and its value. GetRoles lists roles.
 */
using System.Collections.Generic;
using SeeCommon.SeeAPIRightCheck;

namespace SeeCommon.SeeAPIRightCheck
{
    public interface ISeeAPIRightCheck
    {
        void Init(string methodsXML, string rightsXML);
        bool Query(string name);
        bool Query(string name, string argument, string argument_value);
        List<string> GetRoles();
    }
}
