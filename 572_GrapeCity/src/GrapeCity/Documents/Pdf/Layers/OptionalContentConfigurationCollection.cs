#nullable enable

using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Layers
{
  /// <summary>
  /// A collection of OCConfiguration objects.
  /// </summary>
  internal class OptionalContentConfigurationCollection : OwnedCollection<OptionalContentConfiguration>, IOptionalContentConfigurationOwner
  {
    /// <summary>
    /// The owner is fixed at construction. Owner and Doc cast base.Owner and assume it is still an
    /// OptionalContentProperties.
    /// </summary>
    internal OptionalContentConfigurationCollection(OptionalContentProperties owner)
    {
      base.Owner = owner;
    }

    /// <summary>
    /// Gets the source OptionalContentProperties object.
    /// </summary>
    public new OptionalContentProperties Owner => (OptionalContentProperties)base.Owner!;

    /// <summary>
    /// Gets the source PDF document.
    /// </summary>
    public GcPdfDocument Doc => Owner.Doc;

    #region IOptionalContentConfigurationOwner

    /// <summary>
    /// Configurations in this collection get their OptionalContent, and through it their Doc, from
    /// here.
    /// </summary>
    OptionalContentProperties? IOptionalContentConfigurationOwner.OptionalContent => Owner;

    #endregion
  }
}
