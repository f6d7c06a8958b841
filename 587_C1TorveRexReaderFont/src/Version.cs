namespace C1.TorveRex.Reader.Font
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Defines the version with minor and major
    /// </summary>
    internal struct Version
    {
        /// <summary>
        /// These are set only by the constructor and have no setters, so a Version never changes.
        /// default(Version) is 0.0.
        /// </summary>
        private ushort _MajorVersion;
        private ushort _MinorVersion;

        /// <summary>
        /// Version structure
        /// </summary>
        /// <param name="major">Major version</param>
        /// <param name="minor">Minor version</param>
        public Version(ushort major, ushort minor)
        {
            _MajorVersion = major;
            _MinorVersion = minor;
        }

        /// <summary>
        /// Major version
        /// </summary>
        public ushort MajorVersion
        {
            get { return _MajorVersion; }
        }

        /// <summary>
        /// String representation for Version
        /// </summary>
        /// <returns>A string of the form "major.minor"</returns>
        public override string ToString()
        {
            // Parts are printed without padding. For example, (1,5) gives "1.5" and (1,50) gives
            // "1.50".
            return MajorVersion.ToString() + "." + MinorVersion.ToString();
        }

        /// <summary>
        /// Minor version
        /// </summary>
        public ushort MinorVersion
        {
            get { return _MinorVersion; }
        }
    }
}
