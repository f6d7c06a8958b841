/*
 * Lists three license states, each given an explicit integer value so the numbers stay fixed if
 * members are reordered.
 */
using C1.Util.Licensing;
using System.Windows;

namespace C1.Util.Licensing
{
    internal enum LicenseStatus
    {
        Valid = 0,
        Expired = 1,
        Unlicensed = 2
    }
}
