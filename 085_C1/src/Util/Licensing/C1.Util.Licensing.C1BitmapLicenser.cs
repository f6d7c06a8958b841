/*
 * Declares the licensing states: unlicensed, licensed and expired.
 */
namespace C1.Util.Licensing {
  internal enum LicenseState : int {
    Unlicensed = 0,
    Licensed = 1,
    Expired = 2
  }
}
