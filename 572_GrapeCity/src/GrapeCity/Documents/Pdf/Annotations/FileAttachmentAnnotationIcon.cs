using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Annotations
{
    /// <summary>
    /// Specifies the <see cref="FileAttachmentAnnotation"/> icon.
    /// </summary>
    internal enum FileAttachmentAnnotationIcon {
        /// <summary>
        /// The icon names are written to the file, so they must keep this spelling.
        /// </summary>
        Paperclip,
        PushPin,
        Tag,
        Graph
    } 
}
