namespace C1.Xaml.Word
{
    /// <summary>
    /// Written from its callers (Pen, RtfElementRenderer): how a <see cref="Pen"/>'s line is dashed; a
    /// custom style takes its dashes from the pen's DashPattern.
    /// </summary>
    public enum DashStyle
    {
        /// <summary>A solid line (a new pen's style).</summary>
        Solid,
        /// <summary>Dashes given by <see cref="Pen.DashPattern"/>.</summary>
        Custom,
    }
}
