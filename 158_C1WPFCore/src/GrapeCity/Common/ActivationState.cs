namespace GrapeCity.Common
{
    /// <summary>
    /// The license or trial state. NoLicense is 0, which is the default value.
    /// </summary>
    internal enum ActivationState
    {
        NoLicense = 0,
        InvalidLicense,
        ProductActivated,
        ProductExpired,
        TrialActivated,
        TrialExpired
    }
}
