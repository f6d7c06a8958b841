/*
 * License states numbered from zero, so a default value is Unknown and Runtime is 7.
 */
namespace C1.Win
{
    internal enum LicenseState
    {
        Unknown,
        Licensed,
        Evaluation,
        Expired,
        Invalid,
        NotFound,
        Design,
        Runtime
    }
}
