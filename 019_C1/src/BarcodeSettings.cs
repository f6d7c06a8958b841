/// <summary>
/// Spacing settings whose GetDefaultSpacing override supplies DefaultModuleWidth, 6.25.
/// </summary>
internal class BarcodeSettings : SpacingSettings
{
    internal const float DefaultModuleWidth = 6.25f;

    protected override float GetDefaultSpacing()
    {
        return BarcodeSettings.DefaultModuleWidth;
    }
}
