namespace DorviRo
{
    /// <summary>
    /// Defines flags indicating what attribute of <see cref="IPieSeries"/> elements can be modified
    /// during animation.
    /// </summary>
    [System.Flags]
    public enum SliceAttribute
    {
        /// <summary>
        /// No attributes are changed during animation.
        /// </summary>
        None = 0x000,
        /// <summary>
        /// Radius (and inner radius) of the series are changed during animation.
        /// </summary>
        Radius = 0x001,
        /// <summary>
        /// Sweep angle of the series is changed during animation.
        /// </summary>
        Sweep = 0x002,
        /// <summary>
        /// Start and end angles of the series are changed during animation.
        /// </summary>
        Angle = 0x004
    }

}
