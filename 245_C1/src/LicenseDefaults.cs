/// <summary>
/// Holds shared licensing defaults: four license-check instances in a fixed order and Trial as the
/// default license kind.
/// </summary>
internal static class LicenseDefaults
{
    public static readonly LicenseCheck[] Providers = new LicenseCheck[4]
    {
        new DefaultLicenseCheck(),
        new ServerLicenseCheck(),
        new OfflineLicenseCheck(),
        new LocalLicenseCheck()
    };

    public static readonly LicenseKind DefaultMode = LicenseKind.Trial;
}
