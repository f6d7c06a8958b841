using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// Specifies the style of an annotation border.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Annotations chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="AnnotationBase.BorderStyle"/>
    internal enum BorderStyle
    {
        /// <summary>
        /// No border found.
        /// </summary>
        None,

        /// <summary>
        /// A solid rectangle surrounding the annotation.
        /// </summary>
        Solid,

        /// <summary>
        /// A dashed rectangle surrounding the annotation. The dash pattern may be specified by the <see cref="BorderStyleInfo.DashPattern"/> property.
        /// </summary>
        Dashed,

        /// <summary>
        /// A simulated embossed rectangle that appears to be raised above the surface of the page.
        /// </summary>
        Beveled,

        /// <summary>
        /// A simulated engraved rectangle that appears to be recessed below the surface of the page.
        /// </summary>
        Inset,

        /// <summary>
        /// A single line along the bottom of the annotation rectangle.
        /// </summary>
        Underline,

        /// <summary>
        /// Unknown style.
        /// </summary>
        Unknown
    }

    /// <summary>
    /// Specifies types of annotation references.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Annotations chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="ReferenceAnnotation.ReferenceType"/>
    internal enum AnnotationReferenceType
    {
        /// <summary>
        /// If this annotation is associated to another, this annotation shall be the same as the other one.
        /// </summary>
        Reply,

        /// <summary>
        /// Used to group annotations into a single conceptual annotation.
        /// </summary>
        Group
    }
}
