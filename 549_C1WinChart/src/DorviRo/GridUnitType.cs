namespace DorviRo
{
    /// <summary>
    /// The unit of a GridLength: sized to its content, a fixed number of pixels, or a share of the space left.
    /// </summary>
    public enum GridUnitType
    {
        Auto,
        Pixel,
        Star
    }
}
