namespace GrapeCity.Documents.Pdf.Security
{
    /// <summary>
    /// Specifies possible printing permissions for PDF document.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Encrypting PDF documents topic in .NET API User's Guide.</para>
    /// </remarks>
    internal enum PrintingPermissions
    {
        /// <summary>
        /// Enable printing
        /// </summary>
        Enabled = 0,
        /// <summary>
        /// Disable printing
        /// </summary>
        Disabled,
        /// <summary>
        /// Printing is only enabled for low resolutions.
        /// </summary>
        LowResolution,
    }

    /// <summary>
    /// Specifies possible copy content permissions for PDF file security.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Encrypting PDF documents topic in .NET API User's Guide.</para>
    /// </remarks>
    internal enum CopyContentPermissions
    {
        /// <summary>
        /// Enables copy permissions.
        /// </summary>
        Enabled = 0,
        /// <summary>
        /// Disables copy permissions.
        /// </summary>
        Disabled
    }

    /// <summary>
    /// Represents an access type of <see cref="GcPdfDocument"/> when the document is loaded.
    /// </summary>
    internal enum AccessType
    {
        /// <summary>
        /// Represents that invalid password is provided for accessing the <see cref="GcPdfDocument"/>.
        /// </summary>
        InvalidPassword = 0,
        /// <summary>
        /// Represents the <see cref="GcPdfDocument"/> is accessed as a user.
        /// </summary>
        User = 1,
        /// <summary>
        /// Represents the <see cref="GcPdfDocument"/> is accessed as an owner.
        /// </summary>
        Owner = 2,
    }
}
