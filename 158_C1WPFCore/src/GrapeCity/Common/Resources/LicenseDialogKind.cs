/*
 * Kinds of license dialog from informational to warning to error, with Info as zero.
 */
namespace GrapeCity.Common.Resources
{
    internal enum LicenseDialogKind
    {
        Info = 0,
        Warning,
        Error
    }
}
