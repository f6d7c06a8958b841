#nullable enable

using GrapeCity.Documents.Common;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf.Layers
{
  /// <summary>
  /// OptionalContentGroup is a dictionary representing an optional content group.
  /// An optional content group is a dictionary whose Type value is OCG.
  /// The group dictionary contains one required entry: the name of the group, used when presenting
  /// the group to the user. This dictionary may also be included in a content stream
  /// wrapped in an optional content group (OC) tag, provided that the OCGs or OCMDs that specify
  /// the visibility of the OCG at the time of viewing don't refer to that OCG.
  /// </summary>
  internal class OptionalContentGroup : PdfDictWrapperObject, IOwnedObject, IResourceProperties, IPdfIndirectSerializableObject,
    IOptionalContentIdentifier
  {
    internal const string cp_Type = "Type";
    internal const string cp_Name = "Name";
    internal const string cp_Intent = "Intent";
    internal const string cp_Usage = "Usage";

    internal const string c_Type = "OCG";

    private OptionalContentGroupCollection? _owner = null;

    internal OptionalContentGroup(IPdfDictHolder dict)
      : base(dict)
    {
    }

    /// <summary>
    /// A new group gets a fresh indirect dictionary with an empty id. Its Type is set to OCG so
    /// that OptionalContentIdentifierParser recognises it when it is read back.
    /// </summary>
    public OptionalContentGroup() : this(new PdfDictObject(PdfObjID.Empty, new PdfDict()))
    {
      mi_Dict.SetName(cp_Type, c_Type);
    }

    /// <summary>
    /// Gets the document containing the OCG.
    /// </summary>
    public GcPdfDocument Doc => _owner?.Doc!;

    /// <summary>
    /// The name of the group that is used when presenting the OCG to a user.
    /// </summary>
    public string? Name
    {
      get => mi_Dict.GetString(cp_Name);
      // Name is stored only through SetNonEmptyString, so empty and null names are handled by that
      // helper rather than written as given.
      set => mi_Dict.SetNonEmptyString(cp_Name, value);
    }

    /// <summary>
    /// The intent(s) of the OCG.
    /// </summary>
    public string[]? Intent
    {
      get => mi_Dict.GetNameArray(cp_Intent);
      set => mi_Dict.SetNameArray(cp_Intent, value);
    }

    /// <summary>
    /// Gets or sets the "Usage" entry.
    /// </summary>
    public OptionalContentUsage? Usage
    {
      // The Usage wrapper is built from the Usage entry each time it is read.
      get => PdfWrapperUtils.CreateWrapper<OptionalContentUsage, OptionalContentUsage, IPdfDictHolder>(Doc?.Parser, mi_Dict,
        cp_Usage, () => new OptionalContentUsage(),
        OptionalContentUsage.Parser.Instance);
      // Unlike the enum setters, this stores the value and raises OnChanged even when nothing
      // differs.
      set
      {
        mi_Dict.SetValue(cp_Usage, value);
        OnChanged();
      }
    }

    #region IOwnedObject

    object? IOwnedObject.Owner
    {
      get => _owner;
      // A null owner is accepted. Anything other than an OptionalContentGroupCollection throws
      // InvalidCastException.
      set => _owner = (OptionalContentGroupCollection)value!;
    }

    #endregion

    internal class Parser : PdfObjParser<OptionalContentGroup, IPdfDictHolder>
    {
      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out OptionalContentGroup obj)
      {
        obj = new OptionalContentGroup(value);
        return true;
      }

      public static readonly Parser Instance = new Parser();
    }
  }
}
