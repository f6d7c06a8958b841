/*
 * Structure-tree contracts: a serializable element that can reach its StructTreeRoot, and content
 * items whose two structure-parent keys are nullable ints.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Structure
{
    internal interface IStructElement : GrapeCity.Documents.Pdf.Writer.IPdfIndirectSerializableObject
    {
        StructTreeRoot GetStructTreeRoot();
    }

    internal interface IContentItem
    {
        int? StructParent { get; set; }

        int? StructParents { set; get; }
    }
}
