/*
 * Wraps an OCMD dictionary, which ties content visibility to a set of optional content groups
 * under a visibility policy. Both constructors keep the owning document, whose parser turns the
 * OCGs entry into group objects each time Groups is read.
 */
using System;
using System.Collections.Generic;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Layers
{
  /// <summary>
  /// Represents an optional content membership dictionary.
  /// </summary>
  internal class OptionalContentMembership : PdfDictWrapperObject, IResourceProperties, IPdfIndirectSerializableObject, 
    IOptionalContentIdentifier
  {
    internal const string cp_Type = "Type";
    internal const string cp_OCGs = "OCGs";
    internal const string cp_P = "P";
    internal const string cp_VE = "VE";

    internal const string c_Type = "OCMD";

    /// <summary>
    /// Value reported by VisibilityPolicy when the dictionary has no P entry.
    /// </summary>
    internal const OptionalContentMembershipVisibilityPolicy c_DefP = OptionalContentMembershipVisibilityPolicy.AnyOn;

    /// <summary>
    /// Needed because Groups parses the OCGs entry through this document's parser.
    /// </summary>
    internal readonly GcPdfDocument mi_Doc;

    internal OptionalContentMembership(GcPdfDocument doc, IPdfDictHolder dict)
      : base(dict)
    {
      mi_Doc = doc;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public OptionalContentMembership(GcPdfDocument doc) : this(doc, new PdfDictObject(PdfObjID.Empty, new PdfDict()))
    {
      // Marks a new dictionary as OCMD so OptionalContentIdentifierParser recognizes it when the
      // document is read back.
      mi_Dict.SetName(cp_Type, c_Type);
    }

    /// <summary>
    /// Gets the collection of groups.
    /// </summary>
    public IList<OptionalContentGroup> Groups => PdfWrapperUtils.CreateCollectionWrapper<OptionalContentGroupList,
      OptionalContentGroup, IPdfDictHolder>(mi_Doc.Parser, mi_Dict,
      cp_OCGs, () => new OptionalContentGroupList(), OptionalContentGroup.Parser.Instance);

    /// <summary>
    /// A name specifying the visibility policy for the content group.
    /// </summary>
    // We don't support the VE entry.
    public PdfEnum<OptionalContentMembershipVisibilityPolicy> VisibilityPolicy
    {
      get { return mi_Dict.GetPdfEnum(cp_P, c_DefP); }
      set
      {
        // Skipping equal values keeps OnChanged from firing when nothing changed.
        if (VisibilityPolicy == value)
          return;
        mi_Dict.SetPdfEnum(cp_P, value, c_DefP);
        OnChanged();
      }
    }

    internal class Parser : PdfObjParser<OptionalContentMembership, IPdfDictHolder>
    {
      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out OptionalContentMembership obj)
      {
        // Passes the parser's document so a parsed membership can resolve its groups.
        obj = new OptionalContentMembership(parser.Doc, value);
        return true;
      }

      public static readonly Parser Instance = new Parser();
    }
  }
}
