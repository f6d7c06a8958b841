#nullable enable

using GrapeCity.Documents.Common;

namespace GrapeCity.Documents.Pdf.Layers
{
  /// <summary>
  /// A collection of OptionalContentGroup objects.
  /// </summary>
  internal class OptionalContentGroupCollection : OwnedCollection<OptionalContentGroup>
  {
    internal OptionalContentGroupCollection(OptionalContentProperties owner)
    {
      base.Owner = owner;
    }

    /// <summary>
    /// Gets the source OptionalContentProperties object.
    /// </summary>
    public new OptionalContentProperties Owner => (OptionalContentProperties)base.Owner!;

    /// <summary>
    /// Gets the source document.
    /// </summary>
    public GcPdfDocument Doc => Owner.Doc;

    /// <summary>
    /// Returns the first group whose Name matches exactly, case-sensitively, or null if none does.
    /// Because string.Compare treats two nulls as equal, a null fieldName matches a group with no
    /// name.
    /// </summary>
    public OptionalContentGroup? FindByName(string fieldName)
    {
      foreach (var f in this)
        if (string.Compare(f.Name, fieldName, false) == 0)
          return f;
      return null;
    }
  }

  /// <summary>
  /// OptionalContentGroup list.
  /// </summary>
  internal class OptionalContentGroupList : ObservableCollectionEx<OptionalContentGroup>
  {
    /// <summary>
    /// Uses the same exact, case-sensitive, first-match rule as
    /// OptionalContentGroupCollection.FindByName.
    /// </summary>
    public OptionalContentGroup? FindByName(string fieldName)
    {
      foreach (var f in this)
        if (string.Compare(f.Name, fieldName, false) == 0)
          return f;
      return null;
    }
  }
}
