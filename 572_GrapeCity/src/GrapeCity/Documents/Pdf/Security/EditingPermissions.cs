using System;

namespace GrapeCity.Documents.Pdf.Security
{
    /// <summary>
    /// Specifies possible editing permissions for PDF document.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Encrypting PDF documents topic in .NET API User's Guide.</para>
    /// </remarks>
    [Flags]
    internal enum EditingPermissions
    {
        /// <summary>
        /// Enables all editing permission.
        /// </summary>
        Enabled = CreateModifyFormFields | CreateModifyAnnotationsFillFieldValues | FillFieldValues | AssembleDocument,

        /// <summary>
        /// Disables all editing permission.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// Enable/disable ability to create/modify a *Form field*.
        /// </summary>
        CreateModifyFormFields = 0x1,
        /// <summary>
        /// Enable/disable ability to create/modify an *Annotation* or fill an interactive *Form field*.
        /// </summary>
        CreateModifyAnnotationsFillFieldValues = 0x2,
        /// <summary>
        /// Enable/disable ability to fill an interactive *Form field*.
        /// </summary>
        FillFieldValues = 0x4,
        /// <summary>
        /// Enable/disable ability to assemble document.
        /// </summary>
        AssembleDocument = 1 << 3
    }
}
