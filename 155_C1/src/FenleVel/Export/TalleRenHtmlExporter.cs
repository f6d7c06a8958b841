/*
 * Serializes a report to HTML, with three flags that select the HTML variant. FileFormat reduces
 * the flags to one format by a fixed priority, and the base MakeFilter switches on that format.
 * The options form exchanges only that single format value, and reading it back resets every flag
 * so that only the chosen variant stays set.
 */
using System.ComponentModel;
using RT = C1.FenleVel.Localization.Strings.Export;
using System.Drawing.Imaging;
using System;
using C1.TalleRen;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Serializes a report to an HTML file format.
  /// </summary>
  public class TalleRenHtmlExporter : TalleRenExporter
  {
    /// <summary>
    /// Creates a <see cref="TalleRenHtmlExporter"/> instance.
    /// </summary>
    public TalleRenHtmlExporter() : base(FileFormatEnum.HTML)
    {
    }

    /// <include file='CodeDoc/TalleRenHtmlExporter.xml' path='TalleRenHtmlExporter/FileFormat/*'/>
    public override FileFormatEnum FileFormat
    {
      get 
      {
        // Priority is TableBased, then Paged, then DrillDown; for example, TableBased and Paged
        // both true give HTMLTableBased, and Paged is ignored.
        if (TableBased) 
          return FileFormatEnum.HTMLTableBased;
        if (Paged)
          return FileFormatEnum.HTMLPaged;
        if (DrillDown)
            return FileFormatEnum.HTMLDrillDown;
        return FileFormatEnum.HTML;
      }
    }

    /// <summary>
    /// All three flags start false, so a new exporter produces plain HTML.
    /// </summary>
    private bool _tableBased;
    private bool _paged;
    private bool _drillDown;

    /// <include file='CodeDoc/TalleRenHtmlExporter.xml' path='TalleRenHtmlExporter/TableBased/*'/>
    public bool TableBased
    {
        get { return _tableBased; }
        set { _tableBased = value; }
    }

    /// <include file='CodeDoc/TalleRenHtmlExporter.xml' path='TalleRenHtmlExporter/Paged/*'/>
    public bool Paged
    {
        get { return _paged; }
        set { _paged = value; }
    }

    /// <include file='CodeDoc/TalleRenHtmlExporter.xml' path='TalleRenHtmlExporter/DrillDown/*'/>
    public bool DrillDown
    {
        get { return _drillDown; }
        set { _drillDown = value; }
    }

    /// <include file='CodeDoc/TalleRenHtmlExporter.xml' path='TalleRenHtmlExporter/CopyPropertiesToOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      // The form receives the derived format, so conflicting flags show up as the single winning
      // variant.
      base.CopyPropertiesToOptionsForm(f);
      ((ReportHtmlOptionsForm)f).FileFormat = FileFormat;
    }

    /// <include file='CodeDoc/TalleRenHtmlExporter.xml' path='TalleRenHtmlExporter/CopyPropertiesFromOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesFromOptionsForm(f);
      // Each case sets all three flags, because a leftover higher-priority flag would otherwise
      // override the choice; any other format throws after the base copy has already run.
      switch (((ReportHtmlOptionsForm)f).FileFormat)
      {
        case FileFormatEnum.HTMLTableBased:
          TableBased = true;
          Paged = DrillDown = false;
          break;
        case FileFormatEnum.HTMLPaged:
          Paged = true;
          DrillDown = TableBased = false;
          break;
        case FileFormatEnum.HTMLDrillDown:
          TableBased = Paged = false;
          DrillDown = true;
          break;
        case FileFormatEnum.HTML:
          TableBased = Paged = DrillDown = false;
          break;
        default:
          throw new InvalidOperationException();
      }
    }
  }
}
