/*
 * Holds three license states; Valid is 0, so the enum's default value is Valid.
 */
namespace C1.Util.Licensing
{
  internal enum LicenseStatus
  {
    Valid = 0,
    Expired,
    Unlicensed
  }
}
