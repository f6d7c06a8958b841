/*
 * Defines three license states: valid, expired and unlicensed.
 */
namespace C1.Util.Licensing
{
    #region license status
    internal enum LicenseStatus
    {
        Valid,
        Expired,
        Unlicensed
    };
    #endregion
}
