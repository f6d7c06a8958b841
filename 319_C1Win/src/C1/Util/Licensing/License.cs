#if !WPF
using System.Windows.Forms;
#endif
using System.ComponentModel;

namespace C1.Util.Licensing
{
    /*helper: stores constants in one place*/
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    internal static class AssemblyNames
    {
        public const string Title = "C1.Win.NormeRel";
        public const string Desc = "Editor for .NET";
    }

    internal static class VersionConst
    {
        internal const string VerString = "4.5.20202.451";
        internal const string VersionStr = "4.5.20202.451";
        const string _rd = ".20202.451";
        const string _dateFormat = "4.5";
    }

    /*this enumeration describes the license statuses*/
    internal enum LicenseStatus
    {
        Valid, Expired, Unlicensed
    }
}
