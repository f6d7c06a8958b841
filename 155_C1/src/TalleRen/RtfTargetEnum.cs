namespace C1.TalleRen
{
    /// <summary>
    /// Determines the encoding of generated RTF document.
    /// </summary>
    public enum RtfTargetEnum
    {
        /// <summary>
        /// The generated RTF document can be loaded in every Windows application that
        /// supports the RTF file format.
        /// </summary>
        Portable,

        /// <summary>
        /// The generated RTF uses all features of Microsoft Word RTF file format.
        /// This option takes full advantage of the properties and methods defined for
        /// the C1.TalleRen.RtfDoc class.
        /// </summary>
        MSWord
    }
}
