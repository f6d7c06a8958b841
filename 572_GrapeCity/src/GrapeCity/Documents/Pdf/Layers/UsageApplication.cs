/*
 * Wraps a usage application dictionary that ties a list of optional content groups to an event
 * name and a category array. Categories are compared as sets through AreCategoriesSame, both by
 * the Category setter and by UsageApplicationList lookups.
 */
using System;
using System.Linq;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Layers
{
internal class UsageApplication : PdfDictWrapperObject
{
  /// <summary>
  /// Null when built without arguments; it is passed to the Groups lookup.
  /// </summary>
  internal readonly PdfParser mi_Parser;
  internal UsageApplication(PdfParser parser, IPdfDictHolder dict)
    : base(dict)
  {
    mi_Parser = parser;
  }

  public UsageApplication()
    : this(null, new PdfDict())
  {

  }

  internal class Parser : PdfObjParser<UsageApplication, IPdfDictHolder>
  {
    protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out UsageApplication obj)
    {
      obj = new UsageApplication(parser, value);
      return true;
    }

    public static readonly Parser Instance = new Parser();
  }

  /// <summary>
  /// Set comparison: null and empty arrays are equal, and an empty array never matches a non-empty
  /// one. Otherwise each element must occur in the other array, so order and repeats are ignored;
  /// for example {View, Print} equals {Print, View}, and {View} equals {View, View}.
  /// </summary>
  internal static bool AreCategoriesSame(string[] v1, string[] v2)
  {
    var len1 = v1?.Length ?? 0;
    var len2 = v2?.Length ?? 0;
    if (len1 == 0 != (len2 == 0))
      return false;
    if (len1 == 0)
      return true;
    foreach (var a in v1)
    {
      if (!v2.Contains(a))
        return false;
    }
    foreach (var a in v2)
    {
      if (!v1.Contains(a))
        return false;
    }
    return true;
  }

  internal const string cp_Event = "Event";
  public string Event
  {
    get
    {
      return mi_Dict.GetName(cp_Event);
    }
    set
    {
      if (Event == value)
        return;
      mi_Dict.SetNameNotEmpty(cp_Event, value);
      OnChanged();
    }
  }

  internal const string cp_OCGs = "OCGs";
  public OptionalContentGroupList Groups
  {
    get
    {
      return PdfWrapperUtils.CreateCollectionWrapper(
        mi_Parser, mi_Dict, cp_OCGs,
        () => new OptionalContentGroupList(),
        OptionalContentGroup.Parser.Instance);
    }
  }

  internal const string cp_Category = "Category";
  public string[] Category
  {
    get
    {
      return mi_Dict.GetNameArray(cp_Category, inheritable: true);
    }
    set
    {
      // Skips the write and OnChanged when the new categories form the same set as the current
      // ones.
      if (AreCategoriesSame(Category, value))
        return;
      mi_Dict.SetNameArray(cp_Category, value);
      OnChanged();
    }
  }
}
}
