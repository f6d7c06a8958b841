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
        TrialExpired,
        // the states that the licence data (359_C1WebMvc's LicenseData) and the beta licence dialog set, which
        // this list lacked
        TrialOnline,
        EvaluationLicense
    }
}
