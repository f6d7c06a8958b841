/*
 * Wraps an optional content usage dictionary and its CreatorInfo, Export, Print and View
 * subdictionaries, each through a nested wrapper class with its own parser. The nested wrappers
 * read a single name, string or state entry. On set, they write the entry and call OnChanged only
 * when the new value differs from the current one. The outer class resolves each subdictionary
 * from its own dictionary through PdfWrapperUtils, using the parser it was built with, which is
 * null when it is constructed without arguments. OptionalContentProperties reads and writes the
 * View, Print and Export states through these wrappers and resets a subdictionary by assigning
 * null to it.
 */
using System.Text;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Pdf.Parser;

namespace GrapeCity.Documents.Pdf.Layers
{
internal class OptionalContentUsage : PdfDictWrapperObject
{
  internal const string cp_CreatorInfo = "CreatorInfo";
  public class CreatorInfoDef : PdfDictWrapperObject
  {
    internal CreatorInfoDef(IPdfDictHolder dict)
      : base(dict)
    {

    }

    public CreatorInfoDef()
      : this(new PdfDict())
    {

    }

    internal const string cp_Creator = "Creator";
    public string Creator
    {
      get
      {
        return mi_Dict.GetString(cp_Creator);
      }
      set
      {
        if (Creator == value)
          return;
        mi_Dict.SetNonEmptyString(cp_Creator, value);
        OnChanged();
      }
    }

    internal const string cp_Subtype = "Subtype";
    public string Subtype
    {
      get
      {
        return mi_Dict.GetName(cp_Subtype);
      }
      set
      {
        if (Subtype == value)
          return;
        mi_Dict.SetNameNotEmpty(cp_Subtype, value);
        OnChanged();
      }
    }

    /// <summary>
    /// Each TryParse in this file wraps the parsed dictionary directly and always reports success;
    /// Instance is the shared parser that gets passed to PdfWrapperUtils.
    /// </summary>
    internal class Parser : PdfObjParser<CreatorInfoDef, IPdfDictHolder>
    {
      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out CreatorInfoDef obj)
      {
        obj = new CreatorInfoDef(value);
        return true;
      }

      public static readonly Parser Instance = new Parser();
    }
  }

  internal const string cp_Export = "Export";
  public class ExportDef : PdfDictWrapperObject
  {
    internal ExportDef(IPdfDictHolder dict)
      : base(dict)
    {

    }

    public ExportDef()
      : this(new PdfDict())
    {

    }

    internal const string cp_ExportState = "ExportState";
    /// <summary>
    /// Null when the ExportState entry is absent, which OptionalContentProperties reads as the
    /// export default.
    /// </summary>
    public PdfEnum<LayerContentState>? ExportState
    {
      get
      {
        return mi_Dict.GetPdfEnum<LayerContentState>(cp_ExportState);
      }
      set
      {
        if (ExportState == value)
          return;
        mi_Dict.SetPdfEnum<LayerContentState>(cp_ExportState, value);
        OnChanged();
      }
    }

    internal class Parser : PdfObjParser<ExportDef, IPdfDictHolder>
    {
      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out ExportDef obj)
      {
        obj = new ExportDef(value);
        return true;
      }

      public static readonly Parser Instance = new Parser();
    }
  }

  internal const string cp_Print = "Print";
  public class PrintDef : PdfDictWrapperObject
  {
    internal PrintDef(IPdfDictHolder dict)
      : base(dict)
    {

    }

    public PrintDef()
      : this(new PdfDict())
    {

    }

    internal const string cp_Subtype = "Subtype";
    public string Subtype
    {
      get
      {
        return mi_Dict.GetName(cp_Subtype);
      }
      set
      {
        if (Subtype == value)
          return;
        mi_Dict.SetNameNotEmpty(cp_Subtype, value);
        OnChanged();
      }
    }

    internal const string cp_PrintState = "PrintState";
    /// <summary>
    /// Null when the PrintState entry is absent, which OptionalContentProperties reads as
    /// PrintIfVisible.
    /// </summary>
    public PdfEnum<LayerContentState>? PrintState
    {
      get
      {
        return mi_Dict.GetPdfEnum<LayerContentState>(cp_PrintState);
      }
      set
      {
        if (PrintState == value)
          return;
        mi_Dict.SetPdfEnum<LayerContentState>(cp_PrintState, value);
        OnChanged();
      }
    }

    internal class Parser : PdfObjParser<PrintDef, IPdfDictHolder>
    {
      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out PrintDef obj)
      {
        obj = new PrintDef(value);
        return true;
      }

      public static readonly Parser Instance = new Parser();
    }
  }

  internal const string cp_View = "View";
  public class ViewDef : PdfDictWrapperObject
  {
    internal ViewDef(IPdfDictHolder dict)
      : base(dict)
    {

    }

    public ViewDef()
      : this(new PdfDict())
    {

    }

    internal const string cp_ViewState = "ViewState";
    /// <summary>
    /// Null when the ViewState entry is absent, which OptionalContentProperties reads as
    /// VisibleWhenOn.
    /// </summary>
    public PdfEnum<LayerContentState>? ViewState
    {
      get
      {
        return mi_Dict.GetPdfEnum<LayerContentState>(cp_ViewState);
      }
      set
      {
        if (ViewState == value)
          return;
        mi_Dict.SetPdfEnum<LayerContentState>(cp_ViewState, value);
        OnChanged();
      }
    }

    internal class Parser : PdfObjParser<ViewDef, IPdfDictHolder>
    {
      protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out ViewDef obj)
      {
        obj = new ViewDef(value);
        return true;
      }

      public static readonly Parser Instance = new Parser();
    }
  }

  internal class Parser : PdfObjParser<OptionalContentUsage, IPdfDictHolder>
  {
    protected override bool TryParse(PdfParser parser, IPdfDictHolder value, out OptionalContentUsage obj)
    {
      obj = new OptionalContentUsage(parser, value);
      return true;
    }

    public static readonly Parser Instance = new Parser();
  }

/// <summary>
/// Parser used to resolve the subdictionaries; it is null for usage dictionaries built with the
/// parameterless constructor.
/// </summary>
internal readonly PdfParser mi_Parser;
  internal OptionalContentUsage(PdfParser parser, IPdfDictHolder dict)
    : base(dict)
  {
    mi_Parser = parser;
  }

  public OptionalContentUsage()
    : this(null, new PdfDict())
  {

  }

  /// <summary>
  /// Read only: CreatorInfo has no setter, unlike Export, Print and View.
  /// </summary>
  public CreatorInfoDef CreatorInfo
  {
    get
    {
      return PdfWrapperUtils.CreateWrapper(
        mi_Parser, mi_Dict, cp_CreatorInfo,
        () => new CreatorInfoDef(),
        CreatorInfoDef.Parser.Instance);
    }
  }

  public ExportDef Export
  {
    get
    {
      return PdfWrapperUtils.CreateWrapper(
        mi_Parser, mi_Dict, cp_Export,
        () => new ExportDef(),
        ExportDef.Parser.Instance);
    }
    // Stores the value without comparing it to the current one, so OnChanged is raised on every
    // assignment. OptionalContentProperties assigns null here to reset a layer's export state to
    // Default.
    set
    {
      mi_Dict.SetValue(cp_Export, value);
      OnChanged();
    }
  }

  public PrintDef Print
  {
    get
    {
      return PdfWrapperUtils.CreateWrapper(
        mi_Parser, mi_Dict, cp_Print,
        () => new PrintDef(),
        PrintDef.Parser.Instance);
    }
    // As with Export, there is no equality check, and assigning null is how the print state is
    // reset to Default.
    set
    {
      mi_Dict.SetValue(cp_Print, value);
      OnChanged();
    }
  }

  public ViewDef View
  {
    get
    {
      return PdfWrapperUtils.CreateWrapper(
        mi_Parser, mi_Dict, cp_View,
        () => new ViewDef(),
        ViewDef.Parser.Instance);
    }
    // As with Export, there is no equality check, and assigning null is how the initial view state
    // is reset to Default.
    set
    {
      mi_Dict.SetValue(cp_View, value);
      OnChanged();
    }
  }
}
}
