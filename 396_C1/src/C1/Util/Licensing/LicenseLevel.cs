/// <summary>
/// The levels a licence check gives (LicenseInfo.Level, set by ProviderInfo.Validate), beside
/// LicenseInfo in the global namespace. It stood in no part under these names; written from its
/// callers.
/// </summary>
internal enum LicenseLevel
{
    Licensed,
    TrialExpired,
    NeedToDownloadDistribution,
}
