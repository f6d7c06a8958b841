namespace GrapeCity.Documents.Pdf.AcroForms
{
    /// <summary>
    /// Specifies the type of form field in a PDF document.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Form Fields chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="FormFieldBase"/>
    internal enum FieldType
    {
        /// <summary>
        /// Specifies that the <see cref="FormFieldBase"/> object represents a button field.
        /// </summary>
        Btn,

        /// <summary>
        /// Specifies that the <see cref="FormFieldBase"/> object represents a text field.
        /// </summary>
        Tx,

        /// <summary>
        /// Specifies that the <see cref="FormFieldBase"/> object represents a choice field.
        /// </summary>
        Ch,

        /// <summary>
        /// Specifies that the <see cref="FormFieldBase"/> object represents a signature field.
        /// </summary>
        Sig,
    }

    /// <summary>
    /// Specifies types of locked fields.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Digital Signature chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="SignatureLockedFields"/>
    internal enum SignatureLockedFieldsType
    {
        /// <summary>
        /// Specifies that all form fields should be locked.
        /// </summary>
        All,

        /// <summary>
        /// Specifies that only fields specified in the <see cref="SignatureLockedFields"/> object should be locked.
        /// </summary>
        SpecifiedOnly,

        /// <summary>
        /// Specifies that all form fields except specified in the <see cref="SignatureLockedFields"/> object should be locked.
        /// </summary>
        AllButSpecified,
    }
}
