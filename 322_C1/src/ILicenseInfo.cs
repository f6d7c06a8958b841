/// <summary>
/// License validity and a theme reader; the derived interface adds a settable key.
/// </summary>
internal interface ILicenseInfo
{
    bool IsValid { get; }

    ThemeReader Reader { get; }
}

internal interface ILicenseKeyInfo : ILicenseInfo
{
    string Key { get; set; }
}
