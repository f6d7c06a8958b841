namespace GrapeCity.Documents.Pdf.Graphics.Patterns
{
    /// <summary>
    /// Values equal the pattern type codes stored in the file.
    /// </summary>
    internal enum PatternType
    {
        /// <summary>
        /// Tiling pattern
        /// </summary>
        Tiling = 1,

        /// <summary>
        /// Shading pattern
        /// </summary>
        Shading = 2
    }

    /// <summary>
    /// Determines how patterns are tiled.
    /// </summary>
    internal enum TilingType
    {
        /// <summary>
        /// Constant spacing.
        /// </summary>
        ConstantSpacing = 1,

        /// <summary>
        /// No distortion.
        /// </summary>
        Nodistortion = 2,

        /// <summary>
        /// Faster tiling.
        /// </summary>
        FasterTiling = 3
    }
}
