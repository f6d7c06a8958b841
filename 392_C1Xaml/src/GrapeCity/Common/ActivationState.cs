/*
 * Six license states: no license, an invalid one, or a product or trial license that is active or
 * expired.
 */
namespace GrapeCity.Common
{
    internal enum ActivationState
    {
        NoLicense,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired,
    }
}
