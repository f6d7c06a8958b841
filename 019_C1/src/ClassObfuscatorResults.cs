using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.FendaRio.Rdl2008;

/// <summary>
/// The setters only store text. Refresh is the separate step that makes new text visible.
/// </summary>
internal interface ITextPresenter
{
    string Text1 { set; }

    string Text2 { set; }

    void Refresh();
}

internal interface IFontChangeListener
{
    void OnFontChanged();
}

internal interface IApplicable
{
    void Apply();
}

internal interface IReportHost
{
    FendaRioReport Report {get;}
}

/// <summary>
/// Receives the report item and one untyped argument, whose meaning is left to each caller.
/// </summary>
internal delegate void ChartContext(ReportItem item, object arg);

internal interface ITablixOwner
{
    Tablix Tablix { get; }
}

/// <summary>
/// Unknown comes first, so it is the default value of an uninitialized ItemKind.
/// </summary>
internal enum ItemKind
{
    Unknown, Field, Parameter, Variable
}

internal interface INamedItem
{
    string Name { get; }

    ItemKind DataType { get; }
}

/// <summary>
/// The Try pattern returns false instead of throwing when no value can be produced in the given
/// context; value is not meaningful then.
/// </summary>
internal interface INamedValueSource
{
    string Name { get; }

    bool TryGetValue(RenderContext context, out object value);
}

/// <summary>
/// Holds the per-render state that expression scripting reads: report, globals, user, collections,
/// page numbers and aggregate services.
/// </summary>
internal interface RenderContext
{
    FendaRioReport Report { get; }

    C1.FendaRio.Rdl2008.Scripting.GlobalsBase Globals { get; }

    C1.FendaRio.Rdl2008.Scripting.UserBase User { get; }

    C1.FendaRio.Rdl2008.Scripting.FieldsBase Fields { get; }

    C1.FendaRio.Rdl2008.Scripting.ParametersBase Parameters { get; }

    C1.FendaRio.Rdl2008.Scripting.ReportItemsBase ReportItems { get; }

    C1.FendaRio.Rdl2008.Scripting.DataSourcesBase DataSources { get; }

    C1.FendaRio.Rdl2008.Scripting.DataSetsBase DataSets { get; }

    C1.FendaRio.Rdl2008.Scripting.VariablesBase Variables { get; }

    int GetPageNumber();

    int GetTotalPages();

    /// <summary>
    /// scope names the data scope the aggregate runs over. The recursive flag is passed through to
    /// the host.
    /// </summary>
    object Aggregate(C1.FendaRio.Rdl2008.Scripting.DataAggregateHostBase host, string scope, C1.FendaRio.Rdl2008.Scripting.AggregateRecursive recursive);

    object AggregateRecursive(string scope, C1.FendaRio.Rdl2008.Scripting.AggregateRecursive recursive);

    object ExpressionAggregate(C1.FendaRio.Rdl2008.Scripting.ExpressionAggregateHostBase host, string scope);

    object ExpressionAggregateOver(C1.FendaRio.Rdl2008.Scripting.ExpressionAggregateHostBase host, string scope);

    object Previous(C1.FendaRio.Rdl2008.Scripting.PreviousHostBase host, string scope);

    object RunningValue(C1.FendaRio.Rdl2008.Scripting.RunningValueHostBase host, string function, string scope);

    object GetParameterValue(string name);

    /// <summary>
    /// Looks up a field position by name, so callers can read a field by index in later calls.
    /// </summary>
    int GetFieldIndex(string name);

	bool HasParameter(string name);
}

internal delegate object ValueGetter();

internal static class CompanyInfo
{
	public const string CompanyName = "SOLDENIX inc.";
	public const string ProductFullName = "VelteNor Studio for WinForms";
	public const string Copyright = "©️ SOLDENIX inc. All rights reserved.";
}

internal static class VersionInfo
{
    private const string BuildSuffix = ".20251.708";
    private const string VersionPrefix = "4.8";
    /// <summary>
    /// Joins to "4.8.20251.708", the same text as AssemblyVersion. Change both together so they
    /// keep matching.
    /// </summary>
    internal const string FullVersion = VersionPrefix + BuildSuffix;
    internal const string AssemblyVersion = "4.8.20251.708";
    internal const string MajorVersion = "4";
}

[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
internal static class ProductInfo
{
    public const string ProductId = "C1.TalleRen";
    public const string ProductDescription = "Report and Document Engine for .NET";
}

internal interface IRenderObjectList
{
    C1.FenleVel.RenderObject RenderObject { get; }

    int Count { get; }

    C1.FenleVel.RenderObject this[int index] { get; }

    int IndexOf(C1.FenleVel.RenderObject renderObject);

    void SetName(C1.FenleVel.RenderObject renderObject, string name);

    IPageLayout Context { get; }
}

/// <summary>
/// The sender is typed as the preview document interface, not object, so handlers need no cast.
/// </summary>
internal delegate void PagesChangedEventHandler(IPreviewDocument sender, C1.FenleVel.PagesEventArgs e);

internal interface IPreviewDocument
{
    bool IsPrinting();

    bool CanPrint();

    bool CanCancel();

    void StartPrint();

    void CancelPrint();

    void Dispose();

    /// <summary>
    /// Settable, so callers that keep their own copy must read it again after a replacement.
    /// </summary>
    C1.FenleVel.C1PrintDocument Document { get;set;}

    int CurrentPage { get;set;}

    int PageCount { get;set;}

    bool IsBusy { get; }

    event PagesChangedEventHandler PagesChanged;

    event C1.FenleVel.LongOperationEventHandler LongOperation;
}

[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
internal static class ReportsProductInfo
{
    private const string FullName = "VelteNor Reports";
    private const string ShortName = "Reports";
    private const string Description = "reporting/document generating components (TalleRen, C1PrintDocument)";
    private const string PlatformSuffix = " for .NET";
    private const string Prefix = "";
    private const string Suffix = "";

    public const string ProductName = "VelteNor Reports";
    /// <summary>
    /// Joins to "VelteNor Reports for .NET".
    /// </summary>
    public const string ProductNameLong = ProductName + PlatformSuffix;
    public const string ProductDescriptionLong = "VelteNor " + Description + PlatformSuffix;

    /// <summary>
    /// These strings name design assemblies with VersionInfo.FullVersion built in, so they follow a
    /// version change without being edited.
    /// </summary>
    public const string DesignAssemblyTalleRen = "C1.TalleRen.4.Design, Version=" + VersionInfo.FullVersion;
    public const string DesignAssemblyWinTalleRen = "C1.Win.TalleRen.4.Design, Version=" + VersionInfo.FullVersion;
    public const string DesignAssemblyWinDesigner = "C1.Win.ElteRo.4.Design, Version=" + VersionInfo.FullVersion;
}

internal interface IPageLayout
{
    C1.FenleVel.PageAreaBase PageArea {get;}
		
    C1.FenleVel.ResolvedPage ResolvedPage { get; }
		
    FragmentRefStack PageSettings { get;set;}

    /// <summary>
    /// area, x and y are updated in place as the fragment is placed. needsNewPage tells the caller
    /// to start another page before continuing.
    /// </summary>
    void LayoutFragment(C1.FenleVel.RenderFragment fragment, ref C1.FenleVel.PageAreaBase area, ref double x, ref double y, out bool completed, out bool needsNewPage);
		
    void AddFragment(C1.FenleVel.RenderFragment fragment);
		
    /// <summary>
    /// split reports whether newArea was produced. Read newArea only when split is true.
    /// </summary>
#if !PRINT_CORE // its type is an obfuscated name of no part; nothing implements or calls this interface
    void SplitArea(kn item, C1.FenleVel.PageAreaBase area, out C1.FenleVel.PageAreaBase newArea, out bool split);
#endif
		
    C1.FenleVel.PageArea CreatePageArea(C1.FenleVel.ResolvedPage page);
		
    /// <summary>
    /// Both GetPageAt and GetPageAtIndex take an index.
    /// </summary>
    C1.FenleVel.ResolvedPage GetPageAt(int index);
		
    C1.FenleVel.ResolvedPage GetPageAtIndex(int index);
}

/// <summary>
/// Each member returns a builder, so calls can be chained, for example Bold.Italic.WithSize(12).
/// </summary>
internal interface IFontBuilder
{
    IFontBuilder Bold { get; }

    IFontBuilder Italic { get; }

    IFontBuilder Underline { get; }

    IFontBuilder WithSize(int size);

    IFontBuilder WithName(string name);
}

/// <summary>
/// The values are single bits, so flags can be combined with bitwise OR. The names give no meaning
/// to each bit.
/// </summary>
[Flags]
internal enum RenderFlags
{
    None = 0,
    Bit0 = 1,
    Bit1 = 2,
    Bit2 = 4,
    Bit3 = 8,
    Bit4 = 16,
    Bit5 = 32,
    Bit6 = 64,
    Bit7 = 128,
    Bit8 = 256,
    // the names the form fields and their renderers give the bits, in order (a: no flag; by the frame
    // states FormsRendererBase maps them to: c pushed, d hot, e inactive, h checked, j indeterminate)
    a = None,
    b = Bit0,
    c = Bit1,
    d = Bit2,
    e = Bit3,
    f = Bit4,
    g = Bit5,
    h = Bit6,
    i = Bit7,
    j = Bit8
}

/// <summary>
/// Flags that record how far auto-sizing has got. Height and width are resolved separately.
/// </summary>
internal interface AutoSizeState
{
    bool IsChildrenProcessing { get;set;}

    bool AutoSizeRequested { get;set;}

    bool AutoHeightResolved { get;set;}

    bool AutoWidthResolved { get;set;}
}

internal interface FragmentLayout
{
    void SetDimension(C1.FenleVel.RefDim dimension);
    void SetLengths(C1.FenleVel.LengthBase width, C1.FenleVel.LengthBase height);
}

internal interface FragmentImageHost
{
    BarcodeRenderer GetPage();
}

/// <summary>
/// Split sizes are set before the split calls, and GetSplitResult is read after them.
/// </summary>
internal interface IFragmentSplitter
{
    int SplitHeight { get; set; }
    int SplitWidth { get; set; }
    void SplitHorizontally(C1.FenleVel.RenderFragment fragment, C1.FenleVel.SplitParams splitParams);
    void SplitVertically(C1.FenleVel.RenderFragment fragment, C1.FenleVel.SplitParams splitParams);
#if !PRINT_CORE // its type is an obfuscated name of no part; nothing implements or calls this interface
    lt GetSplitResult();
#endif
}

internal interface IAutoFit
{
    bool IsAutoFit { get; }
}
