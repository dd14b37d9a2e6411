/*
 * What the wizards and engines ask of a module's licence; CLicenseValidator implements it.
 */
using System.Collections.Generic;

namespace CCommonClass
{
    public interface ILicenseValidator
    {
        bool CheckForExpiry(ref string rstrErr);
        bool CheckForDemo(ref string rstrErr);
        bool AddMembers(List<string> lstrMembers, ref string rstrErr);
    }
}
