/*
 * Wraps a Crystal report, or one of its subreports, behind a single base type that exposes the RAS
 * summary, database, data-definition and report-definition objects. The base type also translates
 * Crystal expressions into bracketed field references. TranslateFormula and GetValueType follow
 * the same order of checks: GroupName calls, the brace-prefixed special fields, plain brace
 * references, and then the ReportConverter field-name and summary helpers. ClientReportSource
 * reads everything from the top-level report's client document. SubreportSource reads from a
 * subreport client document and takes its Filter and MajorVersion from the parent source. Failed
 * translations return marker text instead of throwing, and that text ends up in the imported
 * expression.
 */
using System;
using System.Collections.Generic;
using C1.Win.FlexReport;
using C1.Win.OblaRex;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using System.Text.RegularExpressions;

/// <summary>
/// Derived classes supply the Crystal objects and field lookup. Filter must be non-null before
/// either Warn method is called, because both add to Filter.Messages.
/// </summary>
internal abstract class ReportSourceBase
{
    protected ReportSourceBase(CrystalFilter filter, string sourceName, short localeId)
    {
        this.Filter = filter;
        this.SourceName = sourceName;
        this.LocaleId = localeId;
    }

    #region Overwrite by derived classes
    public abstract ReportDocument Report { get; }
    public abstract ISCDReportClientDocument ClientDocument { get; }
    public abstract ISCRSummaryInfo SummaryInfo { get; }
    public abstract ISCRDatabase Database { get; }
    public abstract ISCRDataDefinition DataDefinition { get; }
    public abstract ISCRReportDefinition ReportDefinition { get; }
    public abstract int MajorVersion { get; }
    public abstract bool IsSubreport { get; }
    protected abstract ISCRField FindField(string fieldNameWithoutSurroundingBrace);
    #endregion

    #region Properties
    public CrystalFilter Filter { get; set; }
    /// <summary>
    /// Chooses the output of FormatFieldReferences: false keeps only the column name, and true
    /// joins the table and column with an underscore.
    /// </summary>
    public bool UseQualifiedNames { get; set; }
    public string SourceName { get; private set; }
    public short LocaleId { get; private set; }

    #region Fields &  Items
    private readonly Dictionary<string, List<C1.Win.FlexReport.Field>> dicFields = new Dictionary<string, List<C1.Win.FlexReport.Field>>();
    public Dictionary<string, List<C1.Win.FlexReport.Field>> FieldsByTable
    {
        get { return this.dicFields; }
    }


    private readonly List<ISCRReportObject> reportObjects = new List<ISCRReportObject>();
    public List<ISCRReportObject> ReportObjects
    {
        get { return this.reportObjects; }
    }

    /// <summary>
    /// Maps a field name to its already translated text. Inside this class it is only read, in the
    /// GroupName branch, where a hit skips re-translating the condition field.
    /// </summary>
    private readonly Dictionary<string, string> dicDoneFormulaFields = new Dictionary<string, string>();
    public Dictionary<string, string> FormulaCache
    {
        get { return this.dicDoneFormulaFields; }
    }
    #endregion
    #endregion


    #region Methods

    /// <summary>
    /// A null or empty reason is replaced by a generic explanation, so the warning always names a
    /// cause.
    /// </summary>
    public void WarnMultiTableSource(string reason)
    {
        if (string.IsNullOrEmpty(reason))
        {
            reason = "Report's data source cannot be imported automatically because it has complex data structure which currently is unsupported.";
        }
        this.Filter.Messages.Add(ImportMessageType.Warning, string.Format("This report uses a multi-table data source.\r\n{0}\r\nAfter importing it, remember to set the DataSource.RecordSource property to the appropriate SQL statement.", reason));
    }

    /// <summary>
    /// The message text names MissingMethodException, so the argument is expected to be that
    /// exception. ex must be non-null because ex.ToString() is called unconditionally.
    /// </summary>
    public void WarnVersionMismatch(Exception ex)
    {
        string s = string.Format("The converter is compiled with RAS version {0} (file version {1}), the running RAS version is {2} (file version {3}). \r\nThe MissingMethodException is thrown as following:\r\n{4}", ReportConverter.MinimumAssemblyVersion, ReportConverter.ReferenceAssemblyVersion, ReportConverter.LoadedAssemblyVersion, ReportConverter.LoadedAssemblyFileVersion, ex.ToString());

        this.Filter.Messages.Add(ImportMessageType.Warning, s);
    }

    public string TranslateFormula(string str)
    {
        if (str == null)
        {
            return "";
        }

        ISCRDataDefinition dd = this.DataDefinition;

        str = str.Trim();

        #region Special formula kinds
        // 1. GroupName ({Table.ColumnToBeGrouped}): resolve the condition field of the matching group
        Match match = regexGroupName.Match(str);
        if (match.Success)
        {
            ISCRField fldBeGrouped;
            if (TryToFindConditionCrystalField(str, out fldBeGrouped))
            {
                string val;
                // A cached translation for the condition field takes priority over translating it
                // again. Otherwise the call recurses on the field's formula form, such as
                // "{Orders.Region}", which the plain-brace branch turns into "[Region]".
                if (this.dicDoneFormulaFields.TryGetValue(fldBeGrouped.Name, out val))
                {
                    return val;
                }

                return this.TranslateFormula(fldBeGrouped.FormulaForm);
            }

            return "** failed to parse " + str;
        }

        // 2. formula field ({@FormulaFieldName}): use the text of the formula
        if (str.StartsWith("{@") && str.EndsWith("}"))
        {
            try
            {
                // Strips the two-character prefix and the closing brace, so "{@Total}" becomes
                // "Total". Any exception while finding or indexing the field is turned into a "**
                // failed to parse" result carrying this bare name.
                str = str.Substring(2, str.Length - 3);

                int index = dd.FormulaFields.Find(str, CrFieldDisplayNameTypeEnum.crFieldDisplayNameName, CeLocale.ceLocaleUserDefault);
                var fld = dd.FormulaFields[index] as FormulaField;
                if (fld != null)
                {
                    return this.FormatFieldReferences(fld.Text);
                }
            }
            catch
            {
                return "** failed to parse " + str;
            }
        }

        // 2.5. running total field ({#RunningTotalField}): use the summarized field
        if (str.StartsWith("{#") && str.EndsWith("}"))
        {
            try
            {
                str = str.Substring(2, str.Length - 3);

                int index = dd.RunningTotalFields.Find(str, CrFieldDisplayNameTypeEnum.crFieldDisplayNameName, CeLocale.ceLocaleUserDefault);
                var fld = dd.RunningTotalFields[index] as RunningTotalField;
                if (fld != null)
                {
                    // A running total is replaced by the expression it summarizes, so the output
                    // refers to the underlying field and not to the running total itself.
                    return this.TranslateFormula(fld.SummarizedField.FormulaForm);
                }
            }
            catch
            {
                return "** failed to parse " + str;
            }
        }


        // 3. Parameter Field ({?PFieldName})
        if (str.StartsWith("{?") && str.EndsWith("}"))
        {
            try
            {
                str = str.Substring(2, str.Length - 3);

                int index = dd.ParameterFields.Find(str, CrFieldDisplayNameTypeEnum.crFieldDisplayNameName, CeLocale.ceLocaleUserDefault);
                var fld = dd.ParameterFields[index] as ParameterField;
                if (fld != null)
                {
                    return "[" + str + "]";
                }
            }
            catch
            {
                return "** failed to parse " + str;
            }
        }

        // 4. SQL expression field ({%ExpressionFieldName})
        if (str.StartsWith("{%") && str.EndsWith("}"))
        {
            // SQL expression fields are not translated. The marker text is returned so the
            // unresolved reference stays visible in the output.
            return "Untranslated SQLExpressionField: " + str;
        }

        #endregion



        #region Standard Crystal formula

        // 5. a standard CrystalFormula
        if (str.StartsWith("{") && str.EndsWith("}"))
        {
            return this.FormatFieldReferences(str);
        }

        string mapped;
        // Text without surrounding braces is tried first as a known field name, then as a summary,
        // and otherwise gets a final reference-formatting pass.
        if (ReportConverter.TryGetFieldName(str, out mapped))
        {
            return mapped;
        }

        string mapped2;
        if (ReportConverter.TryConvertSummary(this, str, out mapped2))
        {
            return mapped2;
        }

        return FormatFieldReferences(str);
        #endregion
    }

    public string FormatFieldReferences(string logic)
    {
        if (string.IsNullOrEmpty(logic))
        {
            return string.Empty;
        }

        if (this.UseQualifiedNames == false)
        {
            return Regex.Replace(logic, @"\{[^.]+\.([^\}]+)\}", "[$1]");
        }

        return Regex.Replace(logic, @"\{([^.]+)\.([^\}]+)\}", "[$1_$2]");
    }

    /// <summary>
    /// Case-insensitive, and anchored only at the start. Group 1 takes everything from the first
    /// "{" after "GroupName(" to the last "})" because the match is greedy.
    /// </summary>
    private static readonly Regex regexGroupName = new Regex(@"(?:\A\s*GroupName\s*\(\s*\{)(.*)(?:\}\s*\))", RegexOptions.IgnoreCase);


    /// <summary>
    /// Compares the text inside the GroupName braces exactly, and case-sensitively, with each
    /// group's condition-field long name. On false, condField may still hold the last group
    /// checked, so callers must ignore it. Any exception, including a string that does not match
    /// the regex, yields false.
    /// </summary>
    private bool TryToFindConditionCrystalField(string crystalExpression, out ISCRField condField)
    {
        condField = null;
        try
        {
            crystalExpression = regexGroupName.Matches(crystalExpression)[0].Groups[1].Value;

            var dd = this.DataDefinition;
            for (int i = 0; i < dd.Groups.Count; i++)
            {
                condField = dd.Groups[i].ConditionField;
                if (condField.get_LongName(CeLocale.ceLocaleUserDefault).Equals(crystalExpression))
                    return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    #endregion


    /// <summary>
    /// Mirrors TranslateFormula's dispatch but returns a Crystal value type, with
    /// crFieldValueTypeUnknown whenever nothing resolves. A GroupName call takes the type of its
    /// condition field's formula form. Braced text is normalized by
    /// ReportConverter.NormalizeBraceGroup and then looked up with FindField.
    /// </summary>
    public CrFieldValueTypeEnum GetValueType(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return CrFieldValueTypeEnum.crFieldValueTypeUnknown; // 255
        }

        value = value.Trim();
        CrFieldValueTypeEnum type;
        string str, aggregator;

        if (regexGroupName.IsMatch(value))
        {
            ISCRField condField;
            if (this.TryToFindConditionCrystalField(value, out condField))
            {
                return this.GetValueType(condField.FormulaForm);
            }

            return CrFieldValueTypeEnum.crFieldValueTypeUnknown; // 255
        }

        if (value.StartsWith("{") && value.EndsWith("}"))
        {
            value = ReportConverter.NormalizeBraceGroup(value);

            var fld = this.FindField(value);
            if (fld != null)
            {
                return fld.Type;
            }

            return CrFieldValueTypeEnum.crFieldValueTypeUnknown; // 255
        }

        if (ReportConverter.TryGetFieldValueType(value, out type))
        {
            return type;
        }

        if (ReportConverter.TryParseSummary(value, out aggregator, out str))
        {
            // Count always yields a number type, whatever it counts. Any other aggregator recurses
            // on its argument, so a Sum over a currency field returns that field's type.
            if (aggregator == "Count")
            {
                return CrFieldValueTypeEnum.crFieldValueTypeNumberField;
            }

            return GetValueType(str);
        }

        return CrFieldValueTypeEnum.crFieldValueTypeUnknown; // 255
    }
}

#region ClientReportSource

/// <summary>
/// Source for a top-level report. Each property reads through the client document's controllers on
/// every access rather than caching the result.
/// </summary>
internal class ClientReportSource : ReportSourceBase
{
    private readonly ReportDocument _report;
    private readonly ISCDReportClientDocument _reportClientDoc;
    private readonly int _majorVersion;

    #region override

    public ClientReportSource(CrystalFilter filter, string sourceName, short localeId, ReportDocument reportDoc)
            : base(filter, sourceName, localeId)
    {
        this._report = reportDoc;
        this._reportClientDoc = this._report.ReportClientDocument;

        try
        {
            // If reading the version throws, the exception is swallowed and MajorVersion stays at
            // its default of 0.
            this._majorVersion = this._report.ReportClientDocument.MajorVersion;
        }
        catch
        {
            // ignored
        }
    }

    public override int MajorVersion
    {
        get { return this._majorVersion; }
    }

    public override ReportDocument Report
    {
        get
        {
            return this._report;
        }
    }
    public override ISCDReportClientDocument ClientDocument
    {
        get
        {
            return this._reportClientDoc;
        }
    }
    public override ISCRSummaryInfo SummaryInfo
    {
        get
        {
            return this._reportClientDoc.SummaryInfo;
        }
    }
    public override ISCRDatabase Database
    {
        get
        {
            return this._reportClientDoc.DatabaseController.Database;
        }
    }
    public override ISCRDataDefinition DataDefinition
    {
        get
        {
            return this._reportClientDoc.DataDefController.DataDefinition;
        }
    }
    public override ISCRReportDefinition ReportDefinition
    {
        get
        {
            return this._reportClientDoc.ReportDefController.ReportDefinition;
        }
    }


    public override bool IsSubreport
    {
        get
        {
            return false;
        }
    }
    protected override ISCRField FindField(string fieldNameWithoutSurroundingBrace)
    {
        if (fieldNameWithoutSurroundingBrace == null)
        {
            return null;
        }

        return this._reportClientDoc.DataDefController.FindFieldByFormulaForm(fieldNameWithoutSurroundingBrace);
    }
    #endregion
}
#endregion


#region SUBREPORTS

/// <summary>
/// Source for a subreport. ClientDocument is always null, so code that needs it must check
/// IsSubreport first. MajorVersion is forwarded to the parent source.
/// </summary>
internal class SubreportSource : ReportSourceBase
{
    private readonly ReportSourceBase _parentLibrary;

    private readonly ReportDocument _report;

    private readonly ISCRSubreportClientDocument clientSubReportDoc;


    #region override

    public SubreportSource(ReportSourceBase parentLibrary, string sourceName, short localeId, ReportDocument report, ISCRSubreportClientDocument clientSubReportDoc)
        : base(parentLibrary.Filter, sourceName, localeId)
    {
        this._parentLibrary = parentLibrary;
        this._report = report;
        this.clientSubReportDoc = clientSubReportDoc;
    }

    public override int MajorVersion
    {
        get { return this._parentLibrary.MajorVersion; }
    }

    public override ReportDocument Report
    {
        get
        {
            return this._report;
        }
    }
    public override ISCDReportClientDocument ClientDocument
    {
        get
        {
            return null;
        }
    }
    public override ISCRSummaryInfo SummaryInfo
    {
        get
        {
            return this.clientSubReportDoc.Document.SummaryInfo;
        }
    }
    public override ISCRDatabase Database
    {
        get
        {
            return this.clientSubReportDoc.DatabaseController.Database;
        }
    }
    public override ISCRDataDefinition DataDefinition
    {
        get
        {
            return this.clientSubReportDoc.DataDefController.DataDefinition;
        }
    }
    public override ISCRReportDefinition ReportDefinition
    {
        get
        {
            return this.clientSubReportDoc.ReportDefController.ReportDefinition;
        }
    }

    public override bool IsSubreport
    {
        get
        {
            return true;
        }
    }
    protected override ISCRField FindField(string fieldNameWithoutSurroundingBrace)
    {
        if (fieldNameWithoutSurroundingBrace == null)
        {
            return null;
        }
        return this.clientSubReportDoc.DataDefController.FindFieldByFormulaForm(fieldNameWithoutSurroundingBrace);
    }
    #endregion
}

#endregion
