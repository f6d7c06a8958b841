internal partial class RadialMenuControl
{
    #region Members

    /// <summary>
    /// Snapshot of one animation step: outer radius, first-sector angle and item ring width.
    /// </summary>
    private class AnimationFrame
    {
        public int Radius { get; set; }
        public float StartAngle { get; set; }
        public int Width { get; set; }
    }

    #endregion //Members
}
