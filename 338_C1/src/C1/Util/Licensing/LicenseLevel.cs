namespace C1.Util.Licensing {
    /// <summary>
    /// License level.
    /// </summary>
    internal enum LicenseLevel { 
        /// <summary>
        /// Levels are ordered from most limited to fullest access.
        /// </summary>
        Trial,
        Standard,
        Full,
    }
}
