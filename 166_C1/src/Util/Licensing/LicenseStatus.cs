/*
 * Lists the results a license check can report, with Valid as zero.
 */
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace C1.Util.Licensing
{
    enum LicenseStatus
    {
        Valid = 0,
        Expired,
        Unlicensed
    }
}
