/*
 * Converts Crystal Reports report-application-server objects, enumerations and format settings
 * into Talleren equivalents through static helpers, and probes the machine for the report server
 * assemblies and a sample Access database. The static constructor fills two lookup tables, one for
 * well-known special fields and one for summary function names, which the field and summary
 * helpers read. Assembly detection and the database path are computed on the first read of their
 * properties and cached in static fields. Field formatting flows from GetFieldFormat into the
 * date, time, date-time and numeric builders, which produce .NET format strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using CrystalDecisions.Shared;
using TalleRen;
using C1.Win.Interop;

/// <summary>
/// Helper members for converting Crystal Reports objects, styles and formats
/// to their Talleren equivalents.
/// </summary>
internal class ReportConverter
{
  #region consts

  /// <summary>
  /// Full assembly identities are tried first when probing; each one pins an exact assembly version
  /// and public key token.
  /// </summary>
  private const string DOTNET_CRConnection = "CrystalDecisions.ReportAppServer.ClientDoc, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";
  private const string DOTNET_CRControllers = "CrystalDecisions.ReportAppServer.Controllers, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";
  private const string DOTNET_CRDataDefModel = "CrystalDecisions.ReportAppServer.DataDefModel, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";
  private const string DOTNET_CRReportDefModel = "CrystalDecisions.ReportAppServer.ReportDefModel, Version=13.0.4000.0, Culture=neutral, PublicKeyToken=692FBEA5521E1304";

  /// <summary>
  /// Simple names are used as a fallback when loading by full identity throws an IOException.
  /// </summary>
  private const string DOTNET_CRConnectionPartialName = "CrystalDecisions.ReportAppServer.ClientDoc";
  private const string DOTNET_CRControllersPartialName = "CrystalDecisions.ReportAppServer.Controllers";
  private const string DOTNET_CRDataDefModelPartialName = "CrystalDecisions.ReportAppServer.DataDefModel";
  private const string DOTNET_CRReportDefModelPartialName = "CrystalDecisions.ReportAppServer.ReportDefModel";

  /// <summary>
  /// Lowest report server assembly version accepted by detection, set in the static constructor to
  /// 13.0.2000.0.
  /// </summary>
  public static readonly Version MinimumAssemblyVersion;
  public static readonly Version ReferenceAssemblyVersion;

  static ReportConverter()
  {
    MinimumAssemblyVersion = new Version(13, 0, 2000, 0);
    ReferenceAssemblyVersion = new Version(13, 0, 14, 1720);

    //https://msdn.microsoft.com/en-us/library/ms157320.aspx
    _WellKnownFieldsMap = new Dictionary<string, System.Tuple<string, CrFieldValueTypeEnum>>();
    // Maps a special-field name to a Talleren expression plus the Crystal value type it yields,
    // e.g. PageNumber becomes [Page] typed as a number; PrintDate and PrintTime share Now() and
    // differ only by type.
    _WellKnownFieldsMap.Add("ReportTitle", System.Tuple.Create("Report.ReportName", CrFieldValueTypeEnum.crFieldValueTypeStringField));
    _WellKnownFieldsMap.Add("PrintDate", System.Tuple.Create("Now()", CrFieldValueTypeEnum.crFieldValueTypeDateField));
    _WellKnownFieldsMap.Add("PrintTime", System.Tuple.Create("Now()", CrFieldValueTypeEnum.crFieldValueTypeTimeField));
    _WellKnownFieldsMap.Add("PageNumber", System.Tuple.Create("[Page]", CrFieldValueTypeEnum.crFieldValueTypeNumberField));
    _WellKnownFieldsMap.Add("PageCount", System.Tuple.Create("[Pages]", CrFieldValueTypeEnum.crFieldValueTypeNumberField));

    // Maps Crystal summary function names to Talleren aggregate names; keys are matched as
    // prefixes of a summary formula, and PercentOfSum converts to the same Sum as Sum.
    _FunctionsCrToC1 = new Dictionary<string, string>();
    _FunctionsCrToC1.Add("Sum", "Sum");
    _FunctionsCrToC1.Add("Count", "Count");
    _FunctionsCrToC1.Add("Average", "Avg");
    _FunctionsCrToC1.Add("Minimum", "Min");
    _FunctionsCrToC1.Add("Maximum", "Max");
    _FunctionsCrToC1.Add("PopVariance", "VarP");
    _FunctionsCrToC1.Add("SampleVariance", "Var");
    _FunctionsCrToC1.Add("PopStandardDeviation", "StDevP");
    _FunctionsCrToC1.Add("SampleStandardDeviation", "StDev");
    _FunctionsCrToC1.Add("PercentOfSum", "Sum");
  }
  #endregion

  #region Detecting .NET assembly with RO (Report Object) Model
  /// <summary>
  /// Tri-state cache: null until detection has run, then true only if all four assemblies loaded
  /// and the version check passed.
  /// </summary>
  private static bool? _hasRequiredDotNetAssemblies;
  /// <summary>
  /// Filled during detection from the ClientDoc assembly; stays null if that assembly could not be
  /// loaded.
  /// </summary>
  public static Version LoadedAssemblyVersion;
  public static string LoadedAssemblyFileVersion;

  public static bool IsReportAppServerAvailable
  {
    get
    {
      // Detection runs on the first read; later reads return the cached result.
      if (!_hasRequiredDotNetAssemblies.HasValue)
        detectRequeiredDotNetAssemblies();
      return _hasRequiredDotNetAssemblies.HasValue && _hasRequiredDotNetAssemblies.Value;
    }
  }

  private static void detectRequeiredDotNetAssemblies()
  {
    if (_hasRequiredDotNetAssemblies.HasValue)
      return;

    System.Reflection.Assembly assemblyConnection = null;
    System.Reflection.Assembly assemblyController = null;
    System.Reflection.Assembly assemblyDataDef = null;
    System.Reflection.Assembly assemblyReportDef = null;
    try
    {
      // FileNotFoundException and FileLoadException both derive from IOException, so a missing or
      // mismatched version falls through to loading by simple name, which reloads all four
      // assemblies even if some already succeeded.
      try
      {
        assemblyConnection = Assembly.Load(DOTNET_CRConnection);
        assemblyController = Assembly.Load(DOTNET_CRControllers);
        assemblyDataDef = Assembly.Load(DOTNET_CRDataDefModel);
        assemblyReportDef = Assembly.Load(DOTNET_CRReportDefModel);
      }
      catch (System.IO.IOException)
      {
        assemblyConnection = Assembly.Load(DOTNET_CRConnectionPartialName);
        assemblyController = Assembly.Load(DOTNET_CRControllersPartialName);
        assemblyDataDef = Assembly.Load(DOTNET_CRDataDefModelPartialName);
        assemblyReportDef = Assembly.Load(DOTNET_CRReportDefModelPartialName);
      }
    }
    catch (BadImageFormatException) { }
    catch (System.IO.IOException) { }

    // Loads happen in order, so an exception stops the chain and every later variable stays null.
    bool hasAllAssemblies = (assemblyConnection != null)
      && (assemblyController != null) && (assemblyDataDef != null)
      && (assemblyReportDef != null);

    if (assemblyConnection != null)
    {
      LoadedAssemblyVersion = assemblyConnection.GetName().Version;
      // Reading the file version may fail; a failure leaves LoadedAssemblyFileVersion unchanged
      // while the assembly still counts as loaded.
      try
      {
        LoadedAssemblyFileVersion = FileVersionInfo.GetVersionInfo(assemblyConnection.Location).FileVersion;
      }
      catch
      {
      }
    }
    // Only the ClientDoc assembly's version is compared, e.g. 13.0.4000.0 passes the 13.0.2000.0
    // minimum.
    bool hasRequiredVersion = (assemblyConnection != null) && (LoadedAssemblyVersion >= ReportConverter.MinimumAssemblyVersion);

    _hasRequiredDotNetAssemblies = hasAllAssemblies && hasRequiredVersion;
  }
  #endregion

  #region Detecting location of the XTREME MS Access DB 
  static string _databaseFilePath;
  public static string SampleDatabasePath
  {
    get
    {
      // The detector assigns a non-null default before it searches, so detection runs at most
      // once.
      if (_databaseFilePath != null)
        return _databaseFilePath;
      detectDatabaseFile();
      return _databaseFilePath;
    }
  }

  private static void detectDatabaseFile()
  {
    string mainPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
    // This default is kept when no search location below contains the database.
    _databaseFilePath = @"c:\Program Files\Microsoft Visual Studio .NET\Crystal Reports\Samples\Database\xtreme.mdb";
    // Candidate folders relative to Program Files, searched in list order; the first match wins.
    List<string> SampleReportsPaths = new List<string>();
    SampleReportsPaths.Add(@"\Microsoft Visual Studio 11.0\Crystal Reports\Samples");
    SampleReportsPaths.Add(@"\Microsoft Visual Studio 10.0\Crystal Reports\Samples");
    SampleReportsPaths.Add(@"\Microsoft Visual Studio 9.0\Crystal Reports\Samples");
    SampleReportsPaths.Add(@"\Microsoft Visual Studio 8\Crystal Reports\Samples");
    SampleReportsPaths.Add(@"\Business Objects\Common\3.5\Samples");
    SampleReportsPaths.Add(@"\Business Objects\Crystal Reports 11\Samples");
    SampleReportsPaths.Add(@"\Crystal Decisions\Crystal Reports 10\Samples");
    SampleReportsPaths.Add(@"\Crystal Decisions\Crystal Reports 9\Samples");

    string dbName;
    foreach (string path in SampleReportsPaths)
    {
      if (!Directory.Exists(mainPath + path))
        continue;
      string loc = mainPath + path;
      // Only immediate subfolders of each samples folder are checked, as in
      // <samples>\<sub>\Databases\xtreme.mdb; the samples folder itself is not.
      foreach (string locPath in Directory.GetDirectories(loc))
      {
        dbName = locPath + @"\Databases\xtreme.mdb";
        if (File.Exists(dbName))
        {
          _databaseFilePath = dbName;
          return;
        }
      }
    }
    // Last fixed location, checked after every listed folder misses.
    dbName = mainPath + @"\Microsoft Visual Studio .NET\Crystal Reports\Samples\Databases\xtreme.mdb";
    if (File.Exists(dbName))
      _databaseFilePath = dbName;
  }
  #endregion

  #region Helper methods for converting

  /// <summary>
  /// Returns the position of rpto among all objects in its section, found by enumerating the
  /// section's ReportObjects with Equals. If rpto is not found, the result is the object count, one
  /// past the last valid index.
  /// </summary>
  public static short GetObjectIndex(ReportSourceBase source, ISCRReportObject rpto)
  {
    ReportObjects rpobjs = source.ReportDefinition.FindSectionByName(rpto.SectionName).ReportObjects;

    short i = 0;
    foreach (ISCRReportObject r in rpobjs)
    { 
      if (r.Equals(rpto))
        return i;
      i++;        
    }

    return i;
  }

  /// <summary>
  /// Walks the same section list, but the counter advances only past subreport objects, so the
  /// result is the number of subreports before rpto; e.g. text, subreport, field, rpto gives 1. If
  /// rpto is not found, it returns the total subreport count.
  /// </summary>
  public static short GetVisibleObjectIndex(ReportSourceBase source, ISCRReportObject rpto)
  {
    ReportObjects rpobjs = source.ReportDefinition.FindSectionByName(rpto.SectionName).ReportObjects;
    
    short i = 0;
    foreach (ISCRReportObject r in rpobjs)
    {
      if (r.Equals(rpto))
        return i;
      if (r.Kind == CrReportObjectKindEnum.crReportObjectKindSubreport)
        i++;
    }

    return i;
  }

  #region Colors, Alignment, Border, Paper Size and other equivalents
  public static Color ToColor(uint crColor)
  {
    // All bits set is treated as a system colour and mapped to transparent; other values go
    // through ColorTranslator.FromOle, which reads red from the lowest byte.
    if (crColor == 0xffffffff) //system color
      return C1.Win.Interop.C1Colors.Transparent;
    return System.Drawing.ColorTranslator.FromOle((int)crColor);
  }

  /// <summary>
  /// Single and double lines both map to a solid style, and GetLineWeight gives double lines the
  /// heavier weight instead. Unlisted styles become NoLine.
  /// </summary>
  public static BeldaTor.DashStyle ToDashStyle(CrLineStyleEnum crLineStyle)
  {
    switch (crLineStyle)
    {
      case CrLineStyleEnum.crLineStyleDot:
        return BeldaTor.DashStyle.Dot;
      case CrLineStyleEnum.crLineStyleDash:
        return BeldaTor.DashStyle.Dash;
      case CrLineStyleEnum.crLineStyleNoLine:
        return BeldaTor.DashStyle.NoLine;
      case CrLineStyleEnum.crLineStyleSingle:
      case CrLineStyleEnum.crLineStyleDouble:
        return BeldaTor.DashStyle.Solid;
      default:
        return BeldaTor.DashStyle.NoLine;
    }

  }

  /// <summary>
  /// Each explicit alignment maps to its top-anchored variant, and decimal alignment becomes right.
  /// Anything else maps to General.
  /// </summary>
  public static FieldAlignEnum ToFieldAlign(CrAlignmentEnum crAlign)
  {
    switch (crAlign)
    {
      case CrAlignmentEnum.crAlignmentRight:
      case CrAlignmentEnum.crAlignmentDecimal:
        return FieldAlignEnum.RightTop;
      case CrAlignmentEnum.crAlignmentHorizontalCenter:
        return FieldAlignEnum.CenterTop;
      case CrAlignmentEnum.crAlignmentJustified:
        return FieldAlignEnum.JustTop;
      case CrAlignmentEnum.crAlignmentLeft:
        return FieldAlignEnum.LeftTop;
      default:
        return FieldAlignEnum.General;
    }
  }

  /// <summary>
  /// Portrait and landscape map directly; any other value becomes Auto.
  /// </summary>
  public static OrientationEnum ToOrientation(CrPaperOrientationEnum crOrientation)
  {
    switch (crOrientation)
    {
      case CrPaperOrientationEnum.crPaperOrientationPortrait:
        return OrientationEnum.Portrait;
      case CrPaperOrientationEnum.crPaperOrientationLandscape:
        return OrientationEnum.Landscape;
      default:
        return OrientationEnum.Auto;
    }
  }

  /// <summary>
  /// Same mapping as ToOrientation, for the PaperOrientation enum from CrystalDecisions.Shared.
  /// </summary>
  public static OrientationEnum ToSharedOrientation(PaperOrientation crOrientation)
  {
    switch (crOrientation)
    {
      case PaperOrientation.Portrait:
        return OrientationEnum.Portrait;
      case PaperOrientation.Landscape:
        return OrientationEnum.Landscape;
      default:
        return OrientationEnum.Auto;
    }
  }

  /// <summary>
  /// Matches by name: drops the first 16 characters of the enum name and parses the rest
  /// case-insensitively as a C1PaperSize. Names of 16 characters or fewer give Custom, and a rest
  /// that does not parse gives Letter.
  /// </summary>
  public static BeldaTor.C1PaperSize ToC1PaperSize(CrPaperSizeEnum crPaperSize)
  {
    var result = crPaperSize.ToString();
    if (result.Length <= 16)
      return BeldaTor.C1PaperSize.Custom;
    BeldaTor.C1PaperSize c1pSize;
    if (!Enum.TryParse(result.Substring(16), true, out c1pSize))
      c1pSize = BeldaTor.C1PaperSize.Letter;
    return c1pSize;
  }

  /// <summary>
  /// Same name-based mapping as ToC1PaperSize, but with a 5-character prefix dropped and no Custom
  /// case.
  /// </summary>
  public static BeldaTor.C1PaperSize ToSharedC1PaperSize(PaperSize crPaperSize)
  {
    var result = crPaperSize.ToString();
    BeldaTor.C1PaperSize c1pSize;
    if (!Enum.TryParse(result.Substring(5), true, out c1pSize))
      c1pSize = BeldaTor.C1PaperSize.Letter;
    return c1pSize;
  }

  #endregion

  /// <summary>
  /// Top-N is treated as ascending and bottom-N as descending; only the direction is kept, not the
  /// N limit.
  /// </summary>
  public static SortEnum ToSortEnum(CrSortDirectionEnum crSortDirection)
  {
    switch (crSortDirection)
    {
      case CrSortDirectionEnum.crAscendingOrder:
      case CrSortDirectionEnum.crTopNOrder:
        return SortEnum.Ascending;
      case CrSortDirectionEnum.crDescendingOrder:
      case CrSortDirectionEnum.crBottomNOrder:
        return TalleRen.SortEnum.Descending;
      default:
        return TalleRen.SortEnum.NoSort;
    }
  }

  static readonly IDictionary<string, Tuple<string, CrFieldValueTypeEnum>> _WellKnownFieldsMap;
  /// <summary>
  /// Exact, case-sensitive lookup in the well-known field table, e.g. PageCount yields [Pages].
  /// Unknown names give null and false.
  /// </summary>
  public static bool TryGetFieldName(string wkFieldName, out string c1expression)
  {
    Tuple<string, CrFieldValueTypeEnum> expr;
    if (_WellKnownFieldsMap.TryGetValue(wkFieldName, out expr))
    {
      c1expression = expr.Item1;
      return true;
    }
    c1expression = null;
    return false; ;
  }

  /// <summary>
  /// Works like TryGetFieldName on the same table; unknown names give crFieldValueTypeUnknownField.
  /// </summary>
  public static bool TryGetFieldValueType(string wkFieldName, out CrFieldValueTypeEnum valueTypeEnum)
  {
    Tuple<string, CrFieldValueTypeEnum> expr;
    if (_WellKnownFieldsMap.TryGetValue(wkFieldName, out expr))
    {
      valueTypeEnum = expr.Item2;
      return true;
    }
    valueTypeEnum = CrFieldValueTypeEnum.crFieldValueTypeUnknownField;
    return false; ;
  }

  static readonly IDictionary<string, string> _FunctionsCrToC1;
  /// <summary>
  /// Finds a table key that prefixes the formula and keeps only the first argument, the text after
  /// '(' up to the first ',' or ')'. It translates that through context.TranslateFormula and wraps
  /// it in the mapped aggregate. E.g. Average({Orders.Amount}, {Customer.Name}) keeps
  /// {Orders.Amount} and returns Avg(&lt;translated&gt;). Prefix matching is case-sensitive; a
  /// formula matching no key is returned unchanged with false.
  /// </summary>
  public static bool TryConvertSummary(ReportSourceBase context, string formula, out string c1exp)
  {
    foreach (var cr in _FunctionsCrToC1.Keys)
    {
      if (formula.StartsWith(cr))
      {
        int p = formula.IndexOf('(');
        if (p > -1)
          formula = formula.Substring(p + 1);
        p = formula.IndexOf(',');
        if (p > -1)
          formula = formula.Substring(0, p);
        p = formula.IndexOf(')');
        if (p > -1)
          formula = formula.Substring(0, p);
        formula = context.TranslateFormula(formula);
        c1exp = string.Format("{0}({1})", _FunctionsCrToC1[cr], formula);
        return true;
      }
    }
    c1exp = formula;
    return false; ;
  }

  /// <summary>
  /// Extracts the argument the same way as TryConvertSummary, without translation. cr receives the
  /// matched Crystal function name and c1exp the raw first argument, e.g. Sum({a}, {b}) gives cr
  /// Sum and c1exp {a}.
  /// </summary>
  public static bool TryParseSummary(string formula, out string cr, out string c1exp)
  {
    foreach (var c1 in _FunctionsCrToC1.Keys)
    {
      if (formula.StartsWith(c1))
      {
        int p = formula.IndexOf('(');
        if (p > -1)
          formula = formula.Substring(p + 1);
        p = formula.IndexOf(',');
        if (p > -1)
          formula = formula.Substring(0, p);
        p = formula.IndexOf(')');
        if (p > -1)
          formula = formula.Substring(0, p);

        cr = c1;
        c1exp = formula;
        return true;
      }
    }
    cr = null;
    c1exp = formula;
    return false; ;
  }

  /// <summary>
  /// Keeps only the first comma-separated item inside a braced group, e.g. {Orders.Amount, x}
  /// becomes {Orders.Amount}. Null returns an empty string, and text that does not both start with
  /// { and end with } is returned as is.
  /// </summary>
  public static string NormalizeBraceGroup(string source)
  {
    if (source == null)
      return "";

    if (source.StartsWith("{") && source.EndsWith("}"))
    {
      source = source.Substring(1, source.Length - 2);
      int i = source.IndexOf(',');
      if (i > -1)
        source = source.Substring(0, i);
      source = "{" + source + "}";
    }
    return source;
  }

  /// <summary>
  /// The returned weights are in the Talleren's line-width units. Double lines get 30, twice the
  /// 15 used for other visible styles, so they stand out even though they are drawn as a single
  /// solid line.
  /// </summary>
  public static int GetLineWeight(CrLineStyleEnum crLineStyle)
  {
    switch (crLineStyle)
    {
      case CrLineStyleEnum.crLineStyleNoLine:
        return 0;
      case CrLineStyleEnum.crLineStyleDouble:
        return 30;
      default:
        return 15;
    }
  }

  /// <summary>
  /// Picks the format builder by value type. Integer, number, currency, memo, bitmap, icon, picture
  /// and OLE types all go to BuildNumericFormat; an exception there is caught and logged to the
  /// console, leaving an empty format. Other types get an empty string, meaning no format.
  /// </summary>
  public static string GetFieldFormat(CrFieldValueTypeEnum valueType, ISCRFieldFormat fieldFormat)
  {
    string _formatString = "";
    switch (valueType)
    {
      case CrFieldValueTypeEnum.crFieldValueTypeDateField:
        _formatString = ReportConverter.BuildDateFormat(fieldFormat.DateFormat);
        break;
      case CrFieldValueTypeEnum.crFieldValueTypeTimeField:
        _formatString = ReportConverter.BuildTimeFormat(fieldFormat.TimeFormat);
        break;
      case CrFieldValueTypeEnum.crFieldValueTypeDateTimeField:
        _formatString = ReportConverter.BuildDateTimeFormat(fieldFormat.DateTimeFormat, fieldFormat.DateFormat, fieldFormat.TimeFormat);
        break;
      case CrFieldValueTypeEnum.crFieldValueTypeInt8sField:
      case CrFieldValueTypeEnum.crFieldValueTypeInt8uField:
      case CrFieldValueTypeEnum.crFieldValueTypeInt16sField:
      case CrFieldValueTypeEnum.crFieldValueTypeInt16uField:
      case CrFieldValueTypeEnum.crFieldValueTypeInt32sField:
      case CrFieldValueTypeEnum.crFieldValueTypeInt32uField:
      case CrFieldValueTypeEnum.crFieldValueTypeNumberField:
      case CrFieldValueTypeEnum.crFieldValueTypeCurrencyField:
      case CrFieldValueTypeEnum.crFieldValueTypeTransientMemoField:
      case CrFieldValueTypeEnum.crFieldValueTypeBitmapField:
      case CrFieldValueTypeEnum.crFieldValueTypeIconField:
      case CrFieldValueTypeEnum.crFieldValueTypePictureField:
      case CrFieldValueTypeEnum.crFieldValueTypeOleField:
        try { _formatString = ReportConverter.BuildNumericFormat(fieldFormat.NumericFormat); }
        catch { Console.WriteLine("not currency..."); }
        break;
      default:
        //no need to throw exceptions for columns, if we can't determine string type,
        //pass it without format string
        break;
    }
    return _formatString;
  }
  #region Format string resolving

  /// <summary>
  /// Builds a .NET time format from hour, minute and second tokens joined by their separators, and
  /// removes a trailing separator when the next part is absent. E.g. 12-hour, h, mm, no seconds,
  /// ':' separators: 'h:' + 'mm:', the trailing ':' is stripped to 'h:mm', and AM/PM after the time
  /// gives 'h:mmtt'.
  /// </summary>
  public static string BuildTimeFormat(ISCRTimeFieldFormat format)
  {
    string retval = string.Empty;
    string hh = string.Empty, mm = string.Empty, ss = string.Empty, ap = string.Empty;
    switch (format.HourFormat)
    {
      case CrHourFormatEnum.crHFHH:
        hh = "hh";
        break;
      case CrHourFormatEnum.crHFH:
        hh = "h";
        break;
    }
    switch (format.MinuteFormat)
    {
      case CrMinuteFormatEnum.crMFmm:
        mm = "mm";
        break;
      case CrMinuteFormatEnum.crMFm:
        mm = "m";
        break;
    }
    switch (format.SecondFormat)
    {
      case CrSecondFormatEnum.crSFss:
        ss = "ss";
        break;
      case CrSecondFormatEnum.crSFs:
        ss = "s";
        break;
    }

    // In .NET patterns lowercase h is the 12-hour clock and uppercase H the 24-hour clock.
    hh = format.TimeBase == CrTimeBaseEnum.crTimeBase12Hour ? hh.ToLower() : hh.ToUpper();

    //now add only relevant part
    bool hrExist = format.HourFormat != CrHourFormatEnum.crHFNone;
    bool minExist = format.MinuteFormat != CrMinuteFormatEnum.crMFNone;
    bool secExist = format.SecondFormat != CrSecondFormatEnum.crSFNone;
    // With an hour and seconds but no minutes, the hour-minute separator stays before the seconds,
    // e.g. 'H:ss'.
    if (hrExist)
    {
      retval += hh + format.HourMinuteSeparator;
      if (minExist)
      {
        retval += mm + format.MinuteSecondSeparator;
        if (secExist)
          retval += ss;
        else if (format.MinuteSecondSeparator.Length > 0)
          retval = retval.Remove(retval.Length - format.MinuteSecondSeparator.Length);
      }
      else if (secExist)
        retval += ss;
      else if (format.HourMinuteSeparator.Length > 0)
        retval = retval.Remove(retval.Length - format.HourMinuteSeparator.Length);
    }
    else if (minExist)
    {
      retval += mm + format.MinuteSecondSeparator;
      if (secExist)
        retval += ss;
      else if (format.MinuteSecondSeparator.Length > 0)
        retval = retval.Remove(retval.Length - format.MinuteSecondSeparator.Length);
    }
    else if (secExist)
      retval += ss;

    // The tt designator is attached with no space, before or after the time depending on
    // AMPMFormat, and is added for a 12-hour base even when no time part is present.
    if (format.TimeBase == CrTimeBaseEnum.crTimeBase12Hour)
      retval = format.AMPMFormat == CrAMPMFormatEnum.crAfterTimeAMPM ? retval + "tt" : "tt" + retval;

    return retval;
  }

  /// <summary>
  /// Builds a .NET date format: month, day and year tokens ordered by DateOrder and joined with
  /// JoinDateParts, wrapped in the prefix and suffix separators, then the optional day-of-week
  /// token. E.g. MDY with MM, dd, yyyy and '/' gives MM/dd/yyyy; a long day name before it with
  /// separator ', ' gives dddd, MM/dd/yyyy.
  /// </summary>
  public static string BuildDateFormat(ISCRDateFieldFormat format)
  {

    string mm = string.Empty;
    switch (format.MonthFormat)
    {
      case CrMonthFormatEnum.crMFNumeric:
        mm = "M";
        break;
      case CrMonthFormatEnum.crMFNumericWithLeadingZero:
        mm += "MM";
        break;
      case CrMonthFormatEnum.crMFShortMonth:
        mm = "MMM";
        break;
      case CrMonthFormatEnum.crMFLongMonth:
        mm = "MMMM";
        break;
    }


    string dd = string.Empty;
    switch (format.DayFormat)
    {
      case CrDayFormatEnum.crNumericDayWithoutLeadingZero:
        dd = "d";
        break;
      case CrDayFormatEnum.crNumericDayWithLeadingZero:
        dd = "dd";
        break;
    }

    string yy = string.Empty;
    switch (format.YearFormat)
    {
      case CrYearFormatEnum.crTwoDigitYear:
        yy = "yy";
        break;
      case CrYearFormatEnum.crFourDigitYear:
        yy = "yyyy";
        break;
    }

    string strDate = string.Empty;
    // An unlisted order leaves the date part empty, so the result can hold only the day of week.
    switch (format.DateOrder)
    {
      case CrDateOrderEnum.crMDYOrder:
        strDate = format.DatePrefixSeparator
                  + JoinDateParts(format.DateFirstSeparator, format.DateSecondSeparator, mm, dd, yy)
          + format.DateSuffixSeparator;
        break;
      case CrDateOrderEnum.crDMYOrder:
        strDate = format.DatePrefixSeparator + JoinDateParts(format.DateFirstSeparator, format.DateSecondSeparator, dd, mm, yy) + format.DateSuffixSeparator;
        break;
      case CrDateOrderEnum.crYMDOrder:
        strDate = format.DatePrefixSeparator + JoinDateParts(format.DateFirstSeparator, format.DateSecondSeparator, yy, mm, dd) + format.DateSuffixSeparator;
        break;
    }

    //handle day-of-week
    string strDayOfWeek = string.Empty;
    switch (format.DayOfWeekType)
    {
      case CrDayOfWeekTypeEnum.crDOWShortDay:
        strDayOfWeek = "ddd";
        break;
      case CrDayOfWeekTypeEnum.crDOWLongDay:
        strDayOfWeek = "dddd";
        break;
    }
    //paste day of week
    string retStr = strDate;
    // The day-of-week separator is inserted only when a day of week is shown.
    if (format.DayOfWeekType != CrDayOfWeekTypeEnum.crDOWNone)
    {
      if (format.DayOfWeekPosition == CrDayOfWeekPositionEnum.crDOWBeforeDate)
        retStr = strDayOfWeek + format.DayOfWeekSeparator + strDate;
      else
        retStr = strDate + format.DayOfWeekSeparator + strDayOfWeek;
    }

    return retStr;
  }

  /// <summary>
  /// Joins up to three parts, adding separator1 after the first part only if a later part exists
  /// and separator2 only between the second and third. Empty parts are skipped: ("/", "-", "MM",
  /// "", "yyyy") gives MM/yyyy, and ("/", "-", "", "dd", "yyyy") gives dd-yyyy.
  /// </summary>
  public static string JoinDateParts(string separator1, string separator2, string str1, string str2, string str3)
  {
    bool hasFirst = !string.IsNullOrEmpty(str1);
    bool hasSecond = !string.IsNullOrEmpty(str2);
    bool hasThird = !string.IsNullOrEmpty(str3);
    StringBuilder sb = new StringBuilder();

    if (hasFirst)
    {
      sb.Append(str1);
      if (hasSecond || hasThird)
        sb.Append(separator1);
    }
    if (hasSecond)
    {
      sb.Append(str2);
      if (hasThird)
        sb.Append(separator2);
    }

    if (hasThird)
      sb.Append(str3);

    return sb.ToString();
  }

  /// <summary>
  /// Combines the date and time builders in DateTimeOrder. Combined orders place DateTimeSeparator
  /// and then one space between the parts, e.g. a ',' separator gives 'MM/dd/yyyy, h:mmtt'. Unknown
  /// orders fall back to date then time.
  /// </summary>
  public static string BuildDateTimeFormat(ISCRDateTimeFieldFormat dateTimeFormat, ISCRDateFieldFormat dateFormat, ISCRTimeFieldFormat timeFormat)
  {

    switch (dateTimeFormat.DateTimeOrder)
    {
      case CrDateTimeOrderEnum.crDateTimeOrderDateOnly:
        return ReportConverter.BuildDateFormat(dateFormat);
      case CrDateTimeOrderEnum.crDateTimeOrderDateTime:
        return
          string.Format("{0}{1} {2}", ReportConverter.BuildDateFormat(dateFormat), dateTimeFormat.DateTimeSeparator, ReportConverter.BuildTimeFormat(timeFormat));
      case CrDateTimeOrderEnum.crDateTimeOrderTimeOnly:
        return ReportConverter.BuildTimeFormat(timeFormat);
      case CrDateTimeOrderEnum.crDateTimeOrderTimeDate:
        return
          string.Format("{0}{1} {2}", ReportConverter.BuildTimeFormat(timeFormat), dateTimeFormat.DateTimeSeparator, ReportConverter.BuildDateFormat(dateFormat));
      default:
        return
          string.Format("{0}{1} {2}", ReportConverter.BuildDateFormat(dateFormat), dateTimeFormat.DateTimeSeparator, ReportConverter.BuildTimeFormat(timeFormat));
    }
  }

  public static string BuildNumericFormat(ISCRNumericFieldFormat numericFormat)
  {
    // Any currency symbol goes straight to the standard .NET currency format, e.g. two decimals
    // give C2, so the lead-zero and negative settings are not applied.
    if (numericFormat.CurrencySymbolFormat != CrCurrencySymbolTypeEnum.crCSNoSymbol)
      return "C" + numericFormat.NDecimalPlaces.ToString();
    // #,##0 forces a zero before the decimal point, while #,### leaves it blank for values below
    // one.
    string strPattern = numericFormat.EnableUseLeadZero ? "#,##0" : "#,###";
    // The result is a two-section positive;negative custom format, e.g. lead zero, 2 decimals and
    // brackets give #,##0.00;(#,##0.00).
    if (numericFormat.NDecimalPlaces > 0)
      strPattern = strPattern + "." + new string('0', numericFormat.NDecimalPlaces);
    string neg = string.Empty;
    switch (numericFormat.NegativeFormat)
    {
      case CrNegativeTypeEnum.crBracketed:
        neg = string.Format("({0})", strPattern);
        break;
      case CrNegativeTypeEnum.crMinusPrefix:
        neg = string.Format("-{0}", strPattern);
        break;
      // The negative section repeats the pattern without a sign, and in .NET custom formats an
      // explicit negative section replaces the default minus, so negatives print unsigned.
      case CrNegativeTypeEnum.crNoNegativeFormat:
        neg = strPattern;
        break;
      case CrNegativeTypeEnum.crTrailingMinus:
        neg = string.Format("{0}-", strPattern);
        break;
    }
    return string.Format("{0};{1}", strPattern, neg);
  }

  #endregion

  /// <summary>
  /// Combines the style flags into a GDI+ font sized in points. A weight above 400, the normal
  /// weight, also makes the font bold even when the Bold flag is clear. The charset is narrowed to
  /// a byte.
  /// </summary>
  public static Font ToFont(ISCRFont crFont)
  {
    System.Drawing.FontStyle style = FontStyle.Regular;
    if (crFont.Bold)
      style |= FontStyle.Bold;
    if (crFont.Italic)
      style |= FontStyle.Italic;
    if (crFont.Strikethrough)
      style |= FontStyle.Strikeout;
    if (crFont.Underline)
      style |= FontStyle.Underline;
    if (crFont.Weight > 400)
      style |= FontStyle.Bold;

    return new Font(crFont.Name, (float)crFont.Size, style, GraphicsUnit.Point, (byte)crFont.Charset);
  }
  /// <summary>
  /// Copies the same properties onto an existing holder instead of creating a Font, and ignores a
  /// null holder. Bold is set from the flag first and then forced true by a weight above 400, so
  /// that override must stay after the flag assignment.
  /// </summary>
  public static void ApplyFont(ISCRFont crFont, TalleRen.FontHolder holder)
  {
    if (holder == null)
      return;
    holder.Bold = crFont.Bold;
    holder.Italic = crFont.Italic;
    holder.Strikethrough = crFont.Strikethrough;
    holder.Underline = crFont.Underline;

    if (crFont.Weight > 400)
      holder.Bold = true;

    holder.Name = crFont.Name;
    holder.Size = (float)crFont.Size;
    holder.GdiCharSet = (byte)crFont.Charset;
  }

  #endregion
}
