/*
 * Three license states numbered 0 to 2; Evaluation is the default.
 */
namespace C1.Util.Licensing
{
  internal enum LicenseState
  {
    Evaluation = 0,
    Licensed = 1,
    Expired = 2,
  }
}
