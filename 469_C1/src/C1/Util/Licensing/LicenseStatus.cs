/*
 * Defines three states a license check can report: valid, expired or unlicensed.
 */
using System.Security;
using System.Security.Permissions;
using System.Windows.Controls;
using Microsoft.Win32;

// ReSharper disable once CheckNamespace
namespace C1.Util.Licensing
{
    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed
    }
}
