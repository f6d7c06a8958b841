/*
 * Lets any holder of optional content properties expose them through one property.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Layers
{
    internal interface IOptionalContentConfigurationOwner
    {
        OptionalContentProperties OptionalContent { get; }
    }
}
