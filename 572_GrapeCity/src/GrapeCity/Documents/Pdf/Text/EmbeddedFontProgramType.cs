namespace GrapeCity.Documents.Pdf.Text
{
    /// <summary>
    /// Represents the embedded font program type.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Fonts best practices topic in .NET API User's Guide.</para>
    /// </remarks>
    internal enum EmbeddedFontProgramType
    {
        /// <summary>
        /// Represents the 'Type1' font program type.
        /// </summary>
        Type1,

        /// <summary>
        /// Represents the 'TrueType' font program type.
        /// </summary>
        TrueType,

        /// <summary>
        /// Represents the 'Type1C' font program type.
        /// </summary>
        Type1C,

        /// <summary>
        /// Represents the 'CID-keyed CFF' font program type.
        /// </summary>
        CIDFontType0C,

        /// <summary>
        /// Represents the 'OpenType' font program type.
        /// </summary>
        OpenType
    }
}
