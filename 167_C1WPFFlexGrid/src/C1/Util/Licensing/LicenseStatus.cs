/*
 * Defines three internal license states: valid, expired or unlicensed.
 */
#region LicensingProvider

namespace C1.Util.Licensing
{
    internal enum LicenseStatus { Valid, Expired, Unlicensed };

}
#endregion
