/*
 * Holds the constant assembly title and description text, and a three-state license status of
 * valid, expired or unlicensed.
 */
using SmartAssembly.Attributes;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security;
using System.ComponentModel;

namespace C1.Util.Licensing
{
    /// <summary>
    /// These attributes keep the type out of IntelliSense and property grids.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.GaldaZo";
        public const string Desc = "Input for .NET";
    }

    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed,
    }
}
