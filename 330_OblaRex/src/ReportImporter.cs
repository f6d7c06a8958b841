/*
 * Converts a Crystal report definition, read through the ReportSourceBase it is given, into a
 * BraneLia report built from FlexReport fields. ImportReport runs the steps in a fixed order: page
 * layout, then the SQL data source, then groups and parameters, then bands with their subsections
 * and objects, and last the box objects and group percentage totals. The box objects need the
 * finished subsection list. An alias-to-table map is shared between SetDataSource, which fills it,
 * and GetFieldName, which reads it when writing the order by clause. Data source problems are
 * reported through WarnMultiTableSource. Apart from the unsupported-provider warning, each of them
 * ends SetDataSource before a record source is assigned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using TalleRen;
using C1.Win.FlexReport;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.ReportAppServer.ReportDefModel;
using CrystalDecisions.Shared;
using ISCRDataDefinition = CrystalDecisions.ReportAppServer.DataDefModel.ISCRDataDefinition;
using ISCRReportDefinition = CrystalDecisions.ReportAppServer.ReportDefModel.ISCRReportDefinition;
using PageMargins = CrystalDecisions.ReportAppServer.ReportDefModel.PageMargins;
using PrintOptions = CrystalDecisions.ReportAppServer.ReportDefModel.PrintOptions;
using SectionFormat = CrystalDecisions.ReportAppServer.ReportDefModel.SectionFormat;
using ConnectionInfo = CrystalDecisions.ReportAppServer.DataDefModel.ConnectionInfo;
using TableLink = CrystalDecisions.ReportAppServer.DataDefModel.TableLink;
using Group = TalleRen.Group;
using Section = TalleRen.Section;
using Layout = TalleRen.Layout;
using DataSource = TalleRen.DataSource;
using ParameterType = BeldaTor.ParameterType;


internal class ReportImporter
{
  /// <summary>
  /// Keys looked up in a table's connection attribute bag. The QE_ pair applies to connections of
  /// the CRQE kind and the plain pair to every other kind, as chosen in GetServerName and
  /// GetDatabaseName.
  /// </summary>
  const string SERVER_NAME_PROPERTY = "Server Name";
  const string SERVER_NAME_XTREME_PROPERTY = "QE_ServerDescription";
  const string DATABASE_NAME_PROPERTY = "Database Name";
  const string DATABASE_NAME_XTREME_PROPERTY = "QE_DatabaseName";

  /// <summary>
  /// Holds the Crystal definitions being read, and collects results: the filter's report list, the
  /// formula cache, warnings and the UseQualifiedNames flag all live on it.
  /// </summary>
  readonly ReportSourceBase _import;
  /// <summary>
  /// Maps each table alias to its table name, so sort fields written as alias.field come out as
  /// [table].[field]. SetDataSource fills it and GetFieldName reads it. Add throws on a repeated
  /// alias.
  /// </summary>
  Dictionary<string, string> _aliasToTable;

  public ReportImporter(ReportSourceBase import)
  {
    _import = import;
    _aliasToTable = new Dictionary<string, string>();
  }

  /// <summary>
  /// Order matters here. SetGroups must run before the group loop below, which reads
  /// report.Groups[i] by the same index as the data definition's groups. SetReportObjects runs last
  /// because it walks the subsections that SetBands creates.
  /// </summary>
  public void ImportReport(BraneLia report)
  {
    // add the new report to imported reports list
    _import.Filter.Reports.Add(report);

    // setup report name
    report.ReportName = _import.SourceName;
    // Example: a source with summary title "Sales" gets ReportName "Sales"; with a null or empty
    // title it keeps the source name.
    string title = _import.SummaryInfo.Title;
    if (!string.IsNullOrEmpty(title))
      report.ReportName = title;

    // Page layout is read only for a main report, and both layout methods also return early for
    // subreports.
    if (!_import.IsSubreport)
    {
      // MissingMethodException is raised when a member that SetLayout calls is absent from the
      // loaded engine assembly. SetLayout2 then reads the same settings through
      // _import.Report.PrintOptions instead.
      try
      {
        // really .Net version of Crystal Reports engine
        SetLayout(report);
      }
      catch (MissingMethodException)
      {
        // not really .Net version of Crystal Reports engine
        SetLayout2(report);
      }
    }

    ISCRReportDefinition r = _import.ReportDefinition;
    ISCRDataDefinition d = _import.DataDefinition;

    // build report bands
    SetDataSource(report);
    // SetGroups creates report groups in data definition order, which the group loop below depends
    // on.
    SetGroups(report);
    SetParameters(report);
    SetBands(r.ReportHeaderArea, report.Sections.Header);
    SetBands(r.ReportFooterArea, report.Sections.Footer);
    // Page header and footer bands are filled only for a main report.
    if (!_import.IsSubreport)
    {
      SetBands(r.PageHeaderArea, report.Sections.PageHeader);
      SetBands(r.PageFooterArea, report.Sections.PageFooter);
    }
    SetBands(r.DetailArea, report.Sections.Detail);

    // Group i of the data definition maps to report.Groups[i], GroupHeaderArea[i] and
    // GroupFooterArea[i], so all three must hold at least groupCount items.
    int groupCount = d.Groups.Count;
    for (int i = 0; i < groupCount; i++)
    {
      Group g = report.Groups[i];
      ISCRArea gha = r.GroupHeaderArea[i];
      SetBands(gha, g.SectionHeader);
      ISCRArea gfa = r.GroupFooterArea[i];
      SetBands(gfa, g.SectionFooter);

      // setup KeepGroupTogether property
      ISCRGroupAreaFormat format = gha.Format as ISCRGroupAreaFormat;
      // Only a header area whose format is a group area format can request keep-together; any
      // other format leaves KeepTogether as the group already has it.
      if (format != null && format.EnableKeepGroupTogether)
        g.KeepTogether = KeepTogetherEnum.KeepWholeGroup;
    }

    // add objects as FlexReport fields
    SetReportObjects(report);
  }

  /// <summary>
  /// Copies page width, orientation, margins and paper size from the client document's print
  /// options. Width and margins are copied as returned; orientation and paper size go through
  /// ReportConverter. Returns early for a subreport or when there is no client document.
  /// </summary>
  private void SetLayout(BraneLia report)
  {
    if (_import.IsSubreport || _import.ClientDocument == null)
      return;

    PrintOptions p = _import.ClientDocument.PrintOutputController.GetPrintOptions();
    Layout l = report.Layout;
    l.Width = p.PageContentWidth;
    l.Orientation = ReportConverter.ToOrientation(p.PaperOrientation);
    PageMargins m = p.PageMargins;
    l.MarginLeft = m.Left;
    l.MarginTop = m.Top;
    l.MarginRight = m.Right;
    l.MarginBottom = m.Bottom;
    l.PaperSize = ReportConverter.ToC1PaperSize(p.PaperSize);
  }

  /// <summary>
  /// Reads the same layout values from the engine report object, whose margin members are named
  /// leftMargin and so on, using the shared orientation and paper size converters. Returns early
  /// for a subreport or a null report.
  /// </summary>
  private void SetLayout2(BraneLia report)
  {
    if (_import.IsSubreport || _import.Report == null)
      return;

    CrystalDecisions.CrystalReports.Engine.PrintOptions p = _import.Report.PrintOptions;
    Layout l = report.Layout;
    l.Width = p.PageContentWidth;
    l.Orientation = ReportConverter.ToSharedOrientation(p.PaperOrientation);
    CrystalDecisions.Shared.PageMargins m = p.PageMargins;
    l.MarginLeft = m.leftMargin;
    l.MarginTop = m.topMargin;
    l.MarginRight = m.rightMargin;
    l.MarginBottom = m.bottomMargin;
    l.PaperSize = ReportConverter.ToSharedC1PaperSize(p.PaperSize);
  }

  /// <summary>
  /// Adds one report group per data definition group, in order. The group expression is the
  /// condition field's formula as translated by the source, and the group name is the condition
  /// field's name plus " Group"; for example, "Country" gives "Country Group".
  /// </summary>
  private void SetGroups(BraneLia report)
  {
    ISCRDataDefinition d = _import.DataDefinition;
    foreach (ISCRGroup dGroup in d.Groups)
    {
      // setup an initial sorting
      ISCRField field = dGroup.ConditionField;
      string exprGroup = _import.TranslateFormula(field.FormulaForm);
      // The direction comes from the first sort whose field name equals the condition field's
      // name. With no such sort, FirstOrDefault yields the default SortEnum value.
      SortEnum sort = d.Sorts
        .Cast<ISCRSort>()
        .Where(sortField => sortField.SortField.Name == field.Name)
        .Select(sortField => ReportConverter.ToSortEnum(sortField.Direction))
        .FirstOrDefault();

      // add new group
      Group g = report.Groups.Add(dGroup.ConditionField.Name + " Group", exprGroup, sort);

      // specified groups case (this case is distinct from the other cases because does not allow other
      // inclusions/exclusions and the names expected are associated with filters not with union of fields)
      ISCRSpecifiedGroupOptions sgo = dGroup.Options as ISCRSpecifiedGroupOptions;
      // Only specified-value grouping gets extra handling; with any other option type the group
      // stays as created above.
      if (sgo != null)
      {
        AddSpecifiedGroups(report, g, sgo, field);
      }
    }
  }

  // create a global VBNet function to return the value for the group by expression for each filter
  // and another function to return the same for group footer (label)
  private void AddSpecifiedGroups(BraneLia report, Group group, ISCRSpecifiedGroupOptions sgOptions, ISCRField g)
  {
    // check filters
    int valueFilterCount = sgOptions.SpecifiedValueFilters.Count;
    // With no filters, the group keeps the expression and sort set by SetGroups.
    if (valueFilterCount == 0)
      return;

    // resources names and code body
    string groupHeaderName = group.SectionHeader.Name + "_Global";
    // Two VB-style functions are built side by side. The index function returns the position of
    // the first matching filter, and the label function maps that position back to the filter's
    // name. Example with filters "Low" (f0) and "High" (f1) on header "GH1":
    // GH1_Global_GroupValue() returns 0 when f0 holds, else 1 when f1 holds.
    // GH1_Global_GroupName() returns "Low" for 0 and "High" for 1.
    StringBuilder codeGroupIndex = new StringBuilder();
    StringBuilder codeGroupLabel = new StringBuilder();
    // The leading blank lines keep each function on lines of its own once appended after existing
    // GlobalScripts text.
    codeGroupIndex.AppendLine();
    codeGroupLabel.AppendLine();
    string globalIndexMethod = groupHeaderName + "_GroupValue";
    string globalLabelMethod = groupHeaderName + "_GroupName";

    // start methods bodies
    codeGroupIndex.AppendLine(string.Format("Function {0}()", globalIndexMethod));
    codeGroupLabel.AppendLine(string.Format("Function {0}()", globalLabelMethod));

    // generated methods mixed in if-then-else blocks
    for (int i = 0; i < valueFilterCount; i++)
    {
      ISCRFilter filter = sgOptions.SpecifiedValueFilters[i];
      // Each filter is turned into an expression by a new PlainFormatter over the same source.
      string filterExpr = new PlainFormatter(_import).BuildFormula(filter);

      // The first filter opens the If chain and each later one adds an ElseIf. A record matching
      // several filters therefore gets the lowest index.
      if (i == 0)
      {
        codeGroupIndex.AppendLine(string.Format("  If {0} Then", filterExpr));
        codeGroupLabel.AppendLine(string.Format("  If {0}()={1} Then", globalIndexMethod, i));
      }
      else
      {
        codeGroupIndex.AppendLine(string.Format("  ElseIf {0} Then", filterExpr));
        codeGroupLabel.AppendLine(string.Format("  ElseIf {0}()={1} Then", globalIndexMethod, i));
      }

      codeGroupIndex.AppendLine(string.Format("    {0}={1}", globalIndexMethod, i));
      // The filter's Name is placed between quotes exactly as written.
      codeGroupLabel.AppendLine(string.Format("    {0}=\"{1}\"", globalLabelMethod, filter.Name));
    }

    // build footprint
    codeGroupIndex.AppendLine("  EndIf");
    codeGroupIndex.AppendLine("End Function");
    codeGroupLabel.AppendLine("  EndIf");
    codeGroupLabel.AppendLine("End Function");

    // update report with new global scripts
    report.GlobalScripts += codeGroupIndex.ToString();
    report.GlobalScripts += codeGroupLabel.ToString();

    // group and sort ascending by the generated group index
    group.GroupBy = globalIndexMethod + "()";
    group.Sort = SortEnum.Ascending;
    group.SortExpression = globalIndexMethod + "()";

    // keep the mapping between group and label method
    _import.FormulaCache.Add(g.Name, globalLabelMethod + "()");
  }

  /// <summary>
  /// Creates one ReportParameter per parameter field, copying the multi-value flag, the description
  /// as prompt, and the name. Currency and number types map to Float. All signed and unsigned 8, 16
  /// and 32 bit kinds map to Integer. Any type not listed falls back to String.
  /// </summary>
  private void SetParameters(BraneLia report)
  {
    // build a parameter list
    foreach (ISCRParameterField crParam in _import.DataDefinition.ParameterFields)
    {

      var repParm = new ReportParameter();
      repParm.MultiValue = crParam.AllowMultiValue;
      repParm.Prompt = crParam.Description;

      repParm.Name = crParam.Name;

      switch (crParam.Type)
      {
        case CrFieldValueTypeEnum.crFieldValueTypeBooleanField:
          repParm.DataType = ParameterType.Boolean;
          break;
        case CrFieldValueTypeEnum.crFieldValueTypeCurrencyField:
          repParm.DataType = ParameterType.Float;
          break;
        case CrFieldValueTypeEnum.crFieldValueTypeDateField:
          repParm.DataType = ParameterType.Date;
          break;
        case CrFieldValueTypeEnum.crFieldValueTypeDateTimeField:
          repParm.DataType = ParameterType.DateTime;
          break;
        case CrFieldValueTypeEnum.crFieldValueTypeInt8sField:
        case CrFieldValueTypeEnum.crFieldValueTypeInt8uField:
        case CrFieldValueTypeEnum.crFieldValueTypeInt16sField:
        case CrFieldValueTypeEnum.crFieldValueTypeInt16uField:
        case CrFieldValueTypeEnum.crFieldValueTypeInt32sField:
        case CrFieldValueTypeEnum.crFieldValueTypeInt32uField:
          repParm.DataType = ParameterType.Integer;
          break;
        case CrFieldValueTypeEnum.crFieldValueTypeNumberField:
          repParm.DataType = ParameterType.Float;
          break;
        case CrFieldValueTypeEnum.crFieldValueTypeTimeField:
          repParm.DataType = ParameterType.Time;
          break;
        case CrFieldValueTypeEnum.crFieldValueTypeStringField:
          repParm.DataType = ParameterType.String;
          break;
        default:
          repParm.DataType = ParameterType.String;
          break;
      }

      // Only discrete default values with a non-null Value become allowed values; other kinds are
      // skipped. The label is the description, or the value's text when the description is null.
      // An empty description is kept, since ?? replaces only null.
      foreach (object defaultValue in crParam.DefaultValues)
      {
        ISCRParameterFieldDiscreteValue leaf2 = defaultValue as ISCRParameterFieldDiscreteValue;
        if (leaf2 != null)
        {
          if (leaf2.Value != null)
          {
            repParm.AllowedValuesDefinition.Values.Add(new ReportLabeledValue(leaf2.Value,
              (leaf2.Description ?? (leaf2.Value).ToString())));
          }
        }
      }
      
      report.Parameters.Add(repParm);
    }
  }

  /// <summary>
  /// Runs after every band is filled, because box placement needs the full subsection list that
  /// SetBands produced.
  /// </summary>
  private void SetReportObjects(BraneLia report)
  {
    AddGroupTotals(report);
    AddSortedBoxArea(report);
  }

  /// <summary>
  /// For each key in FieldsByTable (main reports only), adds a hidden calculated field to the
  /// report footer whose text is the key. It then turns every field listed under that key into a
  /// percentage of it. Example: a listed field with text "Sum(Amount)" becomes
  /// "Sum(Amount)/GrandTotalField_&lt;suffix&gt;.Value" with format "Percent".
  /// </summary>
  private void AddGroupTotals(BraneLia report)
  {
    if (_import.IsSubreport || _import.FieldsByTable == null)
      return;

    foreach (string groupLabelIndex in _import.FieldsByTable.Keys)
    {
      // A fresh GUID with its hyphens replaced by underscores gives each total field a unique name
      // made only of hex digits and underscores.
      string suffix = Guid.NewGuid().ToString().Replace('-', '_');

      C1.Win.FlexReport.Field totalField = new C1.Win.FlexReport.Field();
      totalField.Name = "GrandTotalField_" + suffix;
      totalField.Text = groupLabelIndex;
      totalField.Calculated = true;
      totalField.Visible = false;
      report.Sections.Footer.Fields.Add(totalField);

      foreach (C1.Win.FlexReport.Field field in _import.FieldsByTable[groupLabelIndex])
      {
        field.Text = field.Text + "/" + totalField.Name + ".Value";
        field.Format = "Percent";
      }
    }
  }

  private void AddSortedBoxArea(BraneLia report)
  {
    // Nothing is placed when the source holds no box objects.
    if (_import.ReportObjects == null || _import.ReportObjects.Count == 0)
      return;

    // prepare a record list
    List<SubSection> ssList = BuildSubSectionList(report);

    // process box objects in sorted order
    foreach (ISCRBoxObject cso in _import.ReportObjects)
    {
      // Boxes are handled in the order the source lists them. A box whose start and end
      // subsections fail ValidBound is skipped.
      if (!ValidBound(cso, ssList))
        continue;

      AddObjectToBox(cso, ssList); ;
    }
  }

  /// <summary>
  /// Accepts a box whose start and end subsections belong to the same section. It also accepts one
  /// that starts in any of the four group header types and ends in the section whose type value is
  /// exactly one higher. Example: a box starting under GroupHeader2 is kept only if its end
  /// section's type equals GroupHeader2 plus one. Both names are expected to be present in ssList.
  /// </summary>
  private static bool ValidBound(ISCRBoxObject cso, List<SubSection> ssList)
  {
    ISCRBoxObject csObject = cso;
    Section ps = ssList.Find(subsection => subsection.Name == csObject.SectionName).ParentSection;
    Section pe = ssList.Find(subsection => subsection.Name == csObject.EndSectionName).ParentSection;
    
    // same sub-section
    if (ps == pe)
      return true;

    // group header with the box ending in the matching group footer
    return (ps.Type == SectionTypeEnum.GroupHeader1 
        || ps.Type == SectionTypeEnum.GroupHeader2
        || ps.Type == SectionTypeEnum.GroupHeader3 
        || ps.Type == SectionTypeEnum.GroupHeader4)
        && (int)pe.Type == (int)ps.Type + 1;
  }

  // build a list of subsections by crystal band type
  private static List<SubSection> BuildSubSectionList(BraneLia report)
  {
    // The order follows the printed nesting: report header, page header, group headers outer to
    // inner, detail, group footers inner to outer, report footer, page footer. Example with groups
    // G0 and G1: G0 header, G1 header, detail, G1 footer, G0 footer. AddObjectToBox relies on this
    // order to reach the subsections between a box's start and end.
    List<SubSection> list = new List<SubSection>();

    // upper region (crystal subsections)
    foreach (SubSection ss in report.Sections.Header.SubSections)
      list.Add(ss);
    foreach (SubSection ss in report.Sections.PageHeader.SubSections)
      list.Add(ss);
    int count = report.Groups.Count;
    for (int idx = 0; idx < count; idx++)
    {
      foreach (SubSection ss in report.Groups[idx].SectionHeader.SubSections)
        list.Add(ss);
    }
    foreach (SubSection ss in report.Sections.Detail.SubSections)
      list.Add(ss);

    // use unsort to get sections from inside to out (from lowest section to the highest section)
    for (int idx = count - 1; idx >= 0; idx--)
    {
      foreach (SubSection ss in report.Groups[idx].SectionFooter.SubSections)
        list.Add(ss);
    }

    // lower region (crystal subsections)
    foreach (SubSection ss in report.Sections.Footer.SubSections)
      list.Add(ss);
    foreach (SubSection ss in report.Sections.PageFooter.SubSections)
      list.Add(ss);

    return list;
  }

  /// <summary>
  /// Walks ssList in order. The subsection named as the box's start only sets start. Every later
  /// subsection gets its own field from a new BoxFieldBuilder. The walk stops after the subsection
  /// named as the box's end.
  /// </summary>
  private void AddObjectToBox(ISCRBoxObject csObject, List<SubSection> ssList)
  {
    bool start = false;
    foreach (SubSection ss in ssList)
    {
      if (csObject.SectionName == ss.Name)
        start = true;
      else
      {
        bool end = csObject.EndSectionName == ss.Name;

        if (start)
        {
          BoxFieldBuilder sbo = new BoxFieldBuilder(_import, csObject);
          FieldBase field = sbo.CreateField();
          ss.Fields.Add(field);
          sbo.ApplyObjectFormat(ss, field);
        }

        if (end)
          break;
      }
    }
  }

  /// <summary>
  /// Applies area-level format to a band, then maps the area's sections onto the band's subsections
  /// one to one. A null area leaves the band untouched.
  /// </summary>
  private void SetBands(ISCRArea mainArea, Section reportBand)
  {
    ISCRArea area = mainArea;
    if (area == null)
      return;

    ISCRAreaFormat areaFormat = area.Format;

    // handle common section band settings with crystal report section
    reportBand.SplitBehavior = areaFormat.EnableKeepTogether ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;
    // The band is hidden when the area is suppressed or hidden for drill-down.
    reportBand.Visible = (!areaFormat.EnableSuppress) && (!areaFormat.EnableHideForDrillDown);
    reportBand.Repeat = true;
    // With both flags the band breaks before and after. "After" alone is ignored on the report
    // footer, and "before" alone on the report header, leaving ForcePageBreak as it was. Example:
    // a report header area with only NewPageBefore gets no break set here.
    if (areaFormat.EnableNewPageAfter && areaFormat.EnableNewPageBefore)
      reportBand.ForcePageBreak = ForcePageBreakEnum.BeforeAndAfter;
    else if (areaFormat.EnableNewPageAfter && reportBand.Type != SectionTypeEnum.Footer)
      reportBand.ForcePageBreak = ForcePageBreakEnum.After;
    else if (areaFormat.EnableNewPageBefore && reportBand.Type != SectionTypeEnum.Header)
      reportBand.ForcePageBreak = ForcePageBreakEnum.Before;

    // add crystal report sections
    int i = 0;
    foreach (ISCRSection section in area.Sections)
    {
      // Existing subsections are reused by position and new ones are added past the end, so
      // section i always lands in subsection i. Extra existing subsections are left as they are.
      SubSection ss = reportBand.SubSections.Count > i ? reportBand.SubSections[i] : reportBand.SubSections.Add();
      i++;
      CreateSubSection(section, ss);
    }
  }

  /// <summary>
  /// Copies name, height, visibility, keep-together, print-at-bottom, background and page breaks
  /// from a section. It then converts each report object through ReportObjectFactory and adds the
  /// resulting field.
  /// </summary>
  private void CreateSubSection(ISCRSection csSection, SubSection ss)
  {
    // name
    ss.Name = csSection.Name;

    // height
    ss.Height = csSection.Height;

    // format
    SectionFormat sf = csSection.Format;
    ss.Visible = !sf.EnableSuppress;
    // Suppress-if-blank becomes a subsection that can shrink; its visibility is not changed by
    // this flag.
    if (sf.EnableSuppressIfBlank)
      ss.AutoHeight = AutoSizeBehavior.CanShrink;

    // keep together
    ss.SplitBehavior = sf.EnableKeepTogether ? SplitBehavior.KeepTogether : SplitBehavior.SplitIfNeeded;

    // print at page bottom
    ss.PrintAtPageBottom = sf.EnablePrintAtBottomOfPage;

    // background color
    Color bc = ReportConverter.ToColor(sf.BackgroundColor);
    // White counts as no color, so the subsection keeps its current back color. The ARGB
    // comparison includes alpha.
    if (bc.ToArgb() != Color.White.ToArgb())
      ss.BackColor = bc;

    // force page break
    if (sf.EnableNewPageAfter && sf.EnableNewPageBefore)
      ss.ForcePageBreak = ForcePageBreakEnum.BeforeAndAfter;
    else if (sf.EnableNewPageAfter)
      ss.ForcePageBreak = ForcePageBreakEnum.After;
    else if (sf.EnableNewPageBefore)
      ss.ForcePageBreak = ForcePageBreakEnum.Before;

    // handle objects
    foreach (ISCRReportObject csObject in csSection.ReportObjects)
    {
      // The factory picks the converter for each object. ApplyObjectFormat runs only after the
      // field is in ss.Fields.
      ReportObjectConverter rObj = ReportObjectFactory.Create(_import, csObject);
      FieldBase field = rObj.CreateField();
      ss.Fields.Add(field);
      rObj.ApplyObjectFormat(ss, field);
    }
  }

  /// <summary>
  /// Builds the connection and the SQL record source of the first data source. Every table must
  /// share table 0's server and database. The from clause is then either a comma list of tables (no
  /// links) or one nested join expression grown link by link.
  /// </summary>
  private void SetDataSource(BraneLia report)
  {
    // setup datasource
    ISCRDatabase db = _import.Database;
    // A report without tables gets no data source settings at all.
    if (db.Tables.Count <= 0)
      return;

    // allTables marks the tables that take part in a join (true) so the rest can be appended
    // afterwards. usedFields holds, per alias, the link fields that must be selected even if the
    // report never uses them. The Add calls throw on a repeated table name or alias.
    Dictionary<string, bool> allTables = new Dictionary<string, bool>();
    Dictionary<string, List<string>> usedFields = new Dictionary<string, List<string>>();

    ConnectionInfo mainConn = db.Tables[0].ConnectionInfo;
    allTables.Add(db.Tables[0].Name, false);
    _aliasToTable.Add(db.Tables[0].Alias, db.Tables[0].Name);

    // Starts at 1 because table 0 supplies the reference connection. Table 0 is added to
    // allTables and _aliasToTable before the loop.
    for (int i = 1; i < db.Tables.Count; i++)
    {
      ISCRTable table = db.Tables[i];
      ConnectionInfo ci = table.ConnectionInfo;
      allTables.Add(table.Name, false);
      _aliasToTable.Add(table.Alias, table.Name);

      // At the first table whose server or database differs, the connection is still set from
      // table 0 and a warning is raised, but no record source is built. Tables after that one are
      // not added to allTables or _aliasToTable.
      if (!IsValidConnectionInfo(mainConn, ci))
      {
        InitDataSource(mainConn, report);
        _import.WarnMultiTableSource("Report's data source cannot be imported automatically because tables reference different data sources.");
        return;
      }
    }

    // sure the datasource
    InitDataSource(mainConn, report);

    ISCRDataDefinition crData = _import.DataDefinition;
    // FormatSortOrder reads _aliasToTable, which holds every table at this point.
    string orderBy = FormatSortOrder(crData.Sorts);

    // With more than one table, each selected column is qualified by its table and renamed to
    // alias_field, keeping column names distinct.
    _import.UseQualifiedNames = db.Tables.Count > 1;

    StringBuilder fields = new StringBuilder();
    StringBuilder tables = new StringBuilder();

    if (db.TableLinks.Count <= 0)
    {
      // no joins
      foreach (ISCRTable table in db.Tables)
      {
        if (table.DataFields.Count > 0)
        {
          tables.Append(string.Format("[{0}], ", table.Name));
          foreach (ISCRField field in table.DataFields)
          {
            // Only fields the report uses are selected. Example with Orders (alias O) and Items
            // (alias I): "[Orders].[Id] as [O_Id], [Items].[Qty] as [I_Qty]". With one table the
            // same field is just "[Id]".
            if (field.UseCount > 0)
            {
              string fieldName = _import.UseQualifiedNames
                ? string.Format("[{0}].[{1}] as [{2}_{3}], ", table.Name, field.Name, table.Alias, field.Name)
                : string.Format("[{0}], ", field.Name);

              fields.Append(fieldName);
            }
          }
        }
      }

      // fail if no tables or fields
      if (fields.Length <= 0 || tables.Length <= 0)
      {
        // A null message is passed here, as it is in every later failure.
        _import.WarnMultiTableSource(null);
        return;
      }

      // clean and associate query
      fields.Remove(fields.Length - 2, 2);
      tables.Remove(tables.Length - 2, 2);
      // When there is an order by text, it starts with its own line break.
      report.DataSources[0].RecordSource = string.Format("select {0}\r\nfrom {1}{2}", fields, tables, orderBy);
    }
    else
    {
      // joins
      List<Dictionary<string, StringBuilder>> pairJoins = new List<Dictionary<string, StringBuilder>>();

      // pairJoins holds groups of joined tables. Every table in a group maps to the same
      // StringBuilder, which holds that group's join expression so far. Each link either extends
      // one group, starts a new one, or merges two.
      foreach (TableLink tableLink in db.TableLinks)
      {
        // A link must pair source and target fields one to one and have at least one pair.
        if (tableLink.TargetFieldNames.Count != tableLink.SourceFieldNames.Count || tableLink.TargetFieldNames.Count <= 0)
        {
          _import.WarnMultiTableSource(null);
          return;
        }

        // Link key fields are recorded so they are selected even when their UseCount is zero.
        UseField(usedFields, tableLink.SourceTableAlias, tableLink.SourceFieldNames);
        UseField(usedFields, tableLink.TargetTableAlias, tableLink.TargetFieldNames);

        // move link fields from one table to another
        string sourceTable = db.Tables.FindTableByAlias(tableLink.SourceTableAlias).Name;
        allTables[sourceTable] = true;
        string targetTable = db.Tables.FindTableByAlias(tableLink.TargetTableAlias).Name;
        allTables[targetTable] = true;

        // search same references
        StringBuilder sourceInfo = null;
        StringBuilder targetInfo = null;
        int sourceSub = -1;
        int targetSub = -1;
        // Finds the first group holding each end of the link. The -1 checks stop a later miss from
        // resetting a found builder to null through TryGetValue's out argument.
        for (int i = 0; i < pairJoins.Count; i++)
        {
          Dictionary<string, StringBuilder> joins = pairJoins[i];

          if (sourceSub == -1 && joins.TryGetValue(sourceTable, out sourceInfo))
            sourceSub = i;
          if (targetSub == -1 && joins.TryGetValue(targetTable, out targetInfo))
            targetSub = i;
        }

        // update dict
        if (sourceInfo != null && targetInfo == null)
        {
          // check equal indexes
          if (!AppendJoinInformation(sourceInfo, new StringBuilder("[" + targetTable + "]"), tableLink, db))
            return;

          // Source already grouped: its shared builder is wrapped as "(old inner join [target] on
          // ...)", and the target joins the same group.
          pairJoins[sourceSub].Add(targetTable, sourceInfo);
        }
        else if (sourceInfo == null && targetInfo != null)
        {
          // check equal indexes
          StringBuilder join = new StringBuilder("[" + sourceTable + "]");
          if (!AppendJoinInformation(join, targetInfo, tableLink, db))
            return;
          // Target already grouped: the new text must start with the source table, so it is built
          // in a fresh builder and then copied into the shared one. Every table of the group keeps
          // pointing at the updated expression.
          targetInfo.Clear().Append(join.ToString());

          pairJoins[targetSub].Add(sourceTable, targetInfo);
        }
        else if (sourceInfo == null) // targetInfo == null
        {
          // Neither end grouped: a new group starts with both tables mapped to one builder.
          // Example: linking Orders.CustId to Customers.Id gives "([Orders] inner join [Customers]
          // on [Orders].[CustId] = [Customers].[Id])".
          StringBuilder join = new StringBuilder("[" + sourceTable + "]");
          if (!AppendJoinInformation(join, new StringBuilder("[" + targetTable + "]"), tableLink, db))
            return;
          Dictionary<string, StringBuilder> newPair = new Dictionary<string, StringBuilder>
                                                        {
                                                          {sourceTable, join},
                                                          {targetTable, join}
                                                        };
          pairJoins.Add(newPair);
        }
        else if (sourceInfo != targetInfo) // sourceInfo != null && targetInfo != null
        {
          // check equal indexes
          if (!AppendJoinInformation(sourceInfo, targetInfo, tableLink, db))
            return;

          // Ends in two different groups: the target group's expression is appended to the
          // source's, and the target group is removed from pairJoins.
          pairJoins.RemoveAt(targetSub);
        }
        else
        {
          // error
          _import.WarnMultiTableSource(null);
          // Reached when both ends already share one builder, such as a second link between tables
          // that are already joined.
          return;
        }
      }

      // this restriction come from left-handed processing order
      // example with valid joins A B:C strange join but valid because can be rewriten as A:C B
      if (pairJoins.Count != 1 || pairJoins[0].Count == 0)
      {
        // error
        _import.WarnMultiTableSource(null);
        return;
      }

      // In join mode every column is qualified and renamed. A field is selected if the report uses
      // it or a link names it.
      foreach (ISCRTable table in db.Tables)
      {
        List<string> usedFieldList;
        usedFields.TryGetValue(table.Alias, out usedFieldList);

        foreach (ISCRField field in table.DataFields)
        {
          if (field.UseCount > 0 || (usedFieldList != null && usedFieldList.Contains(field.Name)))
            fields.Append(string.Format("[{0}].[{1}] as [{2}_{3}], ", table.Name, field.Name, table.Alias, field.Name));
        }
      }

      if (fields.Length <= 0)
      {
        _import.WarnMultiTableSource(null);
        return;
      }

      fields.Remove(fields.Length - 2, 2);

      // the first one is valid target (ISCRTable.Alias replaced by ISCRTable.Name)
      StringBuilder joiners = pairJoins[0].Values.FirstOrDefault();
      // All tables in the single remaining group share one builder, so any of its values holds the
      // full join expression.
      if (joiners == null || joiners.Length <= 0)
      {
        _import.WarnMultiTableSource(null);
        return;
      }

      // remove extra parentheses for top level join expression
      joiners.Remove(0, 1);
      // The last AppendJoinInformation call wrapped the whole expression in parentheses, and these
      // two removals take the outer pair off. Example: links A–B then B–C give "(([A] inner join
      // [B] on …) inner join [C] on …)", trimmed to "([A] inner join [B] on …) inner join [C] on
      // …".
      joiners.Remove(joiners.Length - 1, 1);

      // append the rest of tables
      StringBuilder restOfTables = new StringBuilder();
      // Tables never named in a link are added after the joins, comma-separated, such as "… inner
      // join [C] on …, [D]".
      foreach (string allTable in allTables.Keys)
      {
        if (!allTables[allTable])
          restOfTables.Append(string.Format("[{0}], ", allTable));
      }

      if (restOfTables.Length > 0)
      {
        joiners.Append(", ");
        joiners.Append(restOfTables.Remove(restOfTables.Length - 2, 2));
      }

      // query
      report.DataSources[0].RecordSource = string.Format("select {0}\r\nfrom {1}{2}", fields, joiners, orderBy);
    }
  }

  /// <summary>
  /// Appends a link's field names to the alias's list, creating the list on first use. Repeated
  /// names are kept, which does not affect the later Contains check.
  /// </summary>
  private void UseField(Dictionary<string, List<string>> usedFields, string tableAlias, ISCRStrings fields)
  {
    List<string> fieldList;
    if (!usedFields.TryGetValue(tableAlias, out fieldList))
    {
      fieldList = new List<string>();
      usedFields.Add(tableAlias, fieldList);
    }
    fieldList.AddRange(fields.Cast<string>());
  }

  /// <summary>
  /// Two connections match when their server names and their database names are equal, ignoring
  /// case. Missing attributes read as empty strings, so two connections lacking the same attribute
  /// still match.
  /// </summary>
  private bool IsValidConnectionInfo(ISCRConnectionInfo mci, ISCRConnectionInfo ci)
  {
    return string.Equals(GetServerName(mci), GetServerName(ci), StringComparison.OrdinalIgnoreCase)
      && string.Equals(GetDatabaseName(mci), GetDatabaseName(ci), StringComparison.OrdinalIgnoreCase);
  }

  /// <summary>
  /// CRQE connections keep the server and database under the QE_ keys; every other kind uses the
  /// plain keys.
  /// </summary>
  private static string GetServerName(ISCRConnectionInfo ci)
  {
    return ci.Kind != CrConnectionInfoKindEnum.crConnectionInfoKindCRQE
      ? GetPropertyValue(ci.Attributes, SERVER_NAME_PROPERTY)
      : GetPropertyValue(ci.Attributes, SERVER_NAME_XTREME_PROPERTY);
  }

  private static string GetDatabaseName(ISCRConnectionInfo ci)
  {
    return ci.Kind != CrConnectionInfoKindEnum.crConnectionInfoKindCRQE
      ? GetPropertyValue(ci.Attributes, DATABASE_NAME_PROPERTY)
      : GetPropertyValue(ci.Attributes, DATABASE_NAME_XTREME_PROPERTY);
  }

  /// <summary>
  /// Returns an empty string when the key is absent or its value is null, so callers never receive
  /// null.
  /// </summary>
  private static string GetPropertyValue(ISCRPropertyBag propertyBag, string propertyName)
  {
    if (!propertyBag.Contains(propertyName))
      return "";

    Object val = propertyBag[propertyName];
    return val != null ? val.ToString() : "";
  }

  /// <summary>
  /// Sets the first data source's provider and connection string. A server name containing "xtreme"
  /// in any case is first replaced by the sample database path. A name ending in ".mdb" gives an
  /// OLE DB Jet string built from the server name alone. Otherwise server and database must both be
  /// non-empty to build a SQLOLEDB string. If either is empty, a warning is raised and the data
  /// source is left as is.
  /// </summary>
  private void InitDataSource(ISCRConnectionInfo ci, BraneLia report)
  {
    string serverName = GetServerName(ci);

    // Special case for XtremeSortDemoTest.rpt (XtremeSort standard sample demo application / demo application generated by File / SaveAs)
    if (serverName.ToLower().Contains("xtreme"))
      serverName = ReportConverter.SampleDatabasePath;

    if (serverName.ToLower().EndsWith(".mdb"))
    {
      // data source from an access database
      DataSource ds = report.DataSources[0];
      ds.DataProvider = DataProvider.OLEDB;
      ds.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + serverName;
    }
    else
    {
      // data source from SqlOleDb
      string databaseName = GetDatabaseName(ci);

      if (!string.IsNullOrEmpty(serverName) && !string.IsNullOrEmpty(databaseName))
      {
        // connection info (http://www.connectionstrings.com/?carrier=sqlserver)
        string connect = string.Format("Provider=SQLOLEDB.1;Data Source={0};Initial Catalog={1};", serverName, databaseName);

        // A user name adds a SQL login, with the password appended only when non-empty. Without a
        // user name, the string asks for integrated security.
        if (!string.IsNullOrEmpty(ci.UserName))
        {
          connect += string.Format("Persist Security Info=True;User ID={0};", ci.UserName);
          if (!string.IsNullOrEmpty(ci.Password))
            connect += string.Format("Password={0};", ci.Password);
        }
        else
        {
          connect += "Integrated Security=SSPI;";
        }

        // update datasource
        DataSource ds = report.DataSources[0];
        ds.ConnectionString = connect;
        ds.DataProvider = DataProvider.MSSQL;
      }
      else
      {
        _import.WarnMultiTableSource(string.Format("Report uses unsupported data source.\r\nServer=[{0}]\r\nDatabaseName=[{1}]", serverName, databaseName));
      }
    }
  }

  /// <summary>
  /// Builds an order by suffix from sorts on database fields only; other field kinds are skipped.
  /// Example: Orders.Date descending then Customers.Name ascending give a line break followed by
  /// "order by [Orders].[Date] desc, [Customers].[Name]". With no database sorts the result is an
  /// empty string.
  /// </summary>
  private string FormatSortOrder(ISCRSorts crSorts)
  {
    StringBuilder sb = new StringBuilder();

    // convert from Crystal SortField to DataList OrderBy
    for (int i = 0; i < crSorts.Count; i++)
    {
      ISCRSort cs = crSorts[i];
      ISCRField crSortField = cs.SortField;
      if (crSortField.Kind == CrFieldKindEnum.crFieldKindDBField)
      {
        string name = GetFieldName(crSortField);
        sb.Append(cs.Direction == CrSortDirectionEnum.crSortDirectionDescendingOrder ? string.Format("{0} desc, ", name) : string.Format("{0}, ", name));
      }
    }

    if (sb.Length > 0)
    {
      // The prefix is inserted and the trailing ", " removed only when at least one sort was
      // written.
      sb.Insert(0, "\r\norder by ");
      sb.Remove(sb.Length - 2, 2);
    }

    // return order condition
    return sb.ToString();
  }

  /// <summary>
  /// Splits the field's long name on '.'. With exactly two parts, the first is mapped from alias to
  /// table name, or kept when unknown, giving "[table].[field]". Any other part count returns the
  /// bare field name. Example: "O.Date" with alias O for Orders gives "[Orders].[Date]".
  /// </summary>
  private string GetFieldName(ISCRField field)
  {
    string[] parts = field.get_LongName(CeLocale.ceLocaleUserDefault).Split('.');
    if (parts.Length != 2)
      return field.Name;

    // get right table
    string source = parts[0];
    string tableName;
    if (!_aliasToTable.TryGetValue(source, out tableName))
      tableName = source;

    // build expression
    return string.Format("[{0}].[{1}]", tableName, parts[1]);
  }

  /// <summary>
  /// Appends the join keyword, the joiner text, " on " and the conditions to mainJoiner, then wraps
  /// the whole builder in parentheses, so repeated calls nest left to right. Equal, outer and
  /// advance links all become inner joins. An unsupported type warns and returns false with
  /// mainJoiner unchanged. Table names in the conditions come from the link's aliases, not from
  /// which builder holds which side.
  /// </summary>
  private bool AppendJoinInformation(StringBuilder mainJoiner, StringBuilder joiner, ISCRTableLink tableLink, ISCRDatabase db)
  {
    // build join
    switch (tableLink.JoinType)
    {
      case CrTableJoinTypeEnum.crTableJoinTypeEqualJoin:
      case CrTableJoinTypeEnum.crTableJoinTypeOuterJoin:
      case CrTableJoinTypeEnum.crTableJoinTypeAdvance:
        mainJoiner.Append(" inner join ");
        break;

      case CrTableJoinTypeEnum.crTableJoinTypeLeftOuterJoin:
        mainJoiner.Append(" left outer join ");
        break;

      case CrTableJoinTypeEnum.crTableJoinTypeRightOuterJoin:
        mainJoiner.Append(" right outer join ");
        break;

      default:
        // error (unsupported join type)
        _import.WarnMultiTableSource(null);
        return false;
    }

    mainJoiner.Append(joiner);
    mainJoiner.Append(" on ");

    // get references
    ISCRTable targetTable = db.Tables.FindTableByAlias(tableLink.TargetTableAlias);
    ISCRTable sourceTable = db.Tables.FindTableByAlias(tableLink.SourceTableAlias);

    // build first join condition
    mainJoiner.Append(string.Format(
      "[{0}].[{1}] = [{2}].[{3}]",
      sourceTable.Name,
      tableLink.SourceFieldNames[0],
      targetTable.Name,
      tableLink.TargetFieldNames[0]
      ));

    // build more conditions for multiple fields case
    for (int i = 1; i < tableLink.TargetFieldNames.Count; i++)
    {
      mainJoiner.Append(string.Format(
        "and [{0}].[{1}] = [{2}].[{3}]",
        sourceTable.Name,
        tableLink.SourceFieldNames[i],
        targetTable.Name,
        tableLink.TargetFieldNames[i]
        ));
    }

    // enclose join condition in parentheses
    mainJoiner.Insert(0, '(');
    mainJoiner.Append(')');

    return true;
  }
}
