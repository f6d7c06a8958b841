namespace C1.Util.Licensing
{
    /// <summary>
    /// Defines constants containing the current <see cref="VerString" />
    /// of the assembly.
    /// </summary>
    static class VersionConst
    {
        /// <summary>
        /// The full version string of the assembly.
        /// </summary>
        internal const string VersionStr = VerString;
        /// <summary>
        /// Joined with _build to form VerString; _build carries its own leading dot, so this part
        /// must not end with one, e.g. "4.8" + ".20223.584".
        /// </summary>
        private const string _majorMinor = "4.8";
        /// <summary>
        /// Keep the leading dot here, since VerString concatenates without a separator.
        /// </summary>
        private const string _build = ".20223.584";

        /// <summary>
        /// A string representing the version of the assembly.
        /// </summary>
        internal const string VerString = _majorMinor + _build;
    }
}
