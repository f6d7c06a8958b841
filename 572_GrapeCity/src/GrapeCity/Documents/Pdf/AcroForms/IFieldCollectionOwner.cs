/*
 * Gives the owner of a field collection access to its GcPdfDocument, and hides the type from
 * editor browsing.
 */
using System.ComponentModel;

namespace GrapeCity.Documents.Pdf.AcroForms
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal interface IFieldCollectionOwner
    {
        GcPdfDocument Doc { get; }
    }
}
