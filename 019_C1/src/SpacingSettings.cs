/// <summary>
/// Barcode model settings holding one Spacing value, initialized in the constructor from the
/// overridable GetDefaultSpacing, which returns 3.125 here.
/// </summary>
class SpacingSettings : BarcodeModel
{
    internal const float DefaultSpacing = 3.125f;

    float _spacing = DefaultSpacing;

    public SpacingSettings()
    {
        _spacing = GetDefaultSpacing();
    }

    protected virtual float GetDefaultSpacing()
    {
        return DefaultSpacing;
    }

    public float Spacing
    {
        get { return _spacing; }
        set { _spacing = value; }
    }
}
