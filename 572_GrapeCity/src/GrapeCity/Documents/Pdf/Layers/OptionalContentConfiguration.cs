#nullable enable

using System.Collections.Generic;
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Graphics;

namespace GrapeCity.Documents.Pdf.Layers
{
  /// <summary>
  /// Represents an OCConfiguration dictionary.
  /// </summary>
  internal class OptionalContentConfiguration : PdfDictWrapperObject, IOwnedObject
  {
    private IOptionalContentConfigurationOwner? _owner;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="dict">A dictionary.</param>
    internal OptionalContentConfiguration(IPdfDictHolder dict)
      : base(dict)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public OptionalContentConfiguration() : this(new PdfDict())
    {
    }

    /// <summary>
    /// Parses the content of the "Order" array.
    /// </summary>
    private OptionalContentOrderCollection? ParseOrder()
    {
      // Resolves one Order item. References are dereferenced first so the type checks below see
      // the target object. Strings are label entries and are kept unchanged; dictionaries are
      // wrapped as groups.
      object? ParseItem(PdfParser parser, object? obj)
      {
        if (obj is PdfRef r)
        {
          // A reference that cannot be resolved yields a null item instead of failing the whole
          // Order array.
          if (!r.TryGetValue(out obj))
            return null;
        }

        if (obj is PdfString)
          return obj;

        if (obj is IPdfDictHolder dh)
        {
          return OptionalContentGroup.Parser.Instance.Parse<OptionalContentGroup>(parser, dh);
        }

        // Nested arrays go through this same item rule, so sublists can contain labels, groups and
        // further arrays.
        if (obj is IPdfArrayHolder ah)
        {
          var list = new List<object?>();
          PdfWrapperUtils.ParseArray<object?>(parser, ah, list, (pp, arrObj) => ParseItem(pp, arrObj), true);
          return list;
        }

        return obj;
      }

      // This runs on every read of Order. The collection is built from the Order entry by
      // CreateCollectionWrapper.
      return PdfWrapperUtils.CreateCollectionWrapper<OptionalContentOrderCollection, object?>(Doc.Parser, mi_Dict,
        cp_Order, () => new OptionalContentOrderCollection(), ParseItem);
    }

    #region internals

    internal IOptionalContentConfigurationOwner? Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    #endregion

    internal const string cp_Name = "Name";
    internal const string cp_Creator = "Creator";
    internal const string cp_BaseState = "BaseState";
    internal const string cp_ON = "ON";
    internal const string cp_OFF = "OFF";
    internal const string cp_Intent = "Intent";
    internal const string cp_AS = "AS";
    internal const string cp_Order = "Order";
    internal const string cp_ListMode = "ListMode";
    internal const string cp_RBGroups = "RBGroups";
    internal const string cp_Locked = "Locked";

    /// <summary>
    /// The value reported when the ListMode entry is absent.
    /// </summary>
    internal const LayersListMode c_DefListMode = LayersListMode.AllPages;

    /// <summary>
    /// Gets the OptionalContentProperties object that owns the configuration.
    /// </summary>
    public OptionalContentProperties? OptionalContent => _owner?.OptionalContent;

    /// <summary>
    /// Gets the source PDF document.
    /// </summary>
    public GcPdfDocument? Doc => OptionalContent?.Doc;

    /// <summary>
    /// Gets an array specifying a suggested content ordering.
    /// </summary>
    public OptionalContentOrderCollection? Order => ParseOrder();

    /// <summary>
    /// A collection of OCGs that should be locked, to prevent users from toggling their states.
    /// </summary>
    public OptionalContentGroupList Locked =>
      PdfWrapperUtils.CreateCollectionWrapper<OptionalContentGroupList, OptionalContentGroup, IPdfDictHolder>(Doc.Parser, mi_Dict,
        cp_Locked,
        () => new OptionalContentGroupList(),
        OptionalContentGroup.Parser.Instance);

    /// <summary>
    /// Gets an array of OCGs that should be initially visible in writing applications.
    /// </summary>
    public OptionalContentGroupList ON => PdfWrapperUtils.CreateCollectionWrapper<OptionalContentGroupList, OptionalContentGroup, IPdfDictHolder>(Doc.Parser, mi_Dict, cp_ON,
      () => new OptionalContentGroupList(), OptionalContentGroup.Parser.Instance);

    /// <summary>
    /// Gets an array of OCGs that should be initially hidden in writing applications.
    /// </summary>
    public OptionalContentGroupList OFF => PdfWrapperUtils.CreateCollectionWrapper<OptionalContentGroupList, OptionalContentGroup, IPdfDictHolder>(Doc.Parser, mi_Dict,
      cp_OFF, () => new OptionalContentGroupList(), OptionalContentGroup.Parser.Instance);

    /// <summary>
    /// Gets or sets a value specifying how the ordering of optional content group objects
    /// should be presented to the user in writing applications.
    /// </summary>
    public PdfEnum<LayersListMode> ListMode
    {
      get { return mi_Dict.GetPdfEnum(cp_ListMode, c_DefListMode); }
      set
      {
        // Setting the current value returns early, so OnChanged fires only when the value actually
        // changes.
        if (ListMode == value)
          return;
        mi_Dict.SetPdfEnum(cp_ListMode, value, c_DefListMode);
        OnChanged();
      }
    }

    /// <summary>
    /// Gets a collection of UsageApplication dictionaries.
    /// </summary>
    public UsageApplicationList UsageApplications => PdfWrapperUtils.CreateCollectionWrapper<UsageApplicationList, UsageApplication, IPdfDictHolder>(Doc.Parser, mi_Dict,
      cp_AS, () => new UsageApplicationList(), UsageApplication.Parser.Instance);

    #region IOwnedObject

    object? IOwnedObject.Owner
    {
      get => Owner;
      // A null owner is accepted. An owner of any other type throws InvalidCastException.
      set => Owner = (IOptionalContentConfigurationOwner)value!;
    }

    #endregion

    /// <summary>
    /// Wraps any dictionary without checking its Type, so parsing always succeeds.
    /// </summary>
    internal class Parser : PdfObjParser<OptionalContentConfiguration, IPdfDictHolder>
    {
      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out OptionalContentConfiguration obj)
      {
        obj = new OptionalContentConfiguration(value);
        return true;
      }

      public static readonly Parser Instance = new Parser();
    }
  }

  /// <summary>
  /// A collection that represents the "Order" entry in the Optional Content configuration dictionary.
  /// Derived from a list, since it can contain nested lists.
  /// </summary>
  internal class OptionalContentOrderCollection : List<object?>
  {
   
  }
}
