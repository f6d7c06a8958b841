/*
 * Serializes a report to text. MakeFilter is replaced entirely, so the choice between the classic
 * and the newer filter comes from this exporter's own UseTextFilterClassic rather than the
 * report's compatibility options, and SinglePage turns paging off. FileFormat still reports Text
 * or TextSinglePage for the options form, which also carries the filter choice.
 */
using System.ComponentModel;
using RT = C1.FenleVel.Localization.Strings.Export;
using System.Drawing.Imaging;
using System;
using C1.TalleRen;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Serializes a report to a text file format.
  /// </summary>
  public class TalleRenTextExporter : TalleRenExporter
  {
    /// <summary>
    /// Creates a <see cref="TalleRenTextExporter"/> instance.
    /// </summary>
    public TalleRenTextExporter() : base(FileFormatEnum.Text)
    {
    }

    /// <include file='CodeDoc/TalleRenTextExporter.xml' path='TalleRenTextExporter/MakeFilter/*'/>
    protected override ExportFilter MakeFilter(string fileName)
    {
      ExportFilter filter;
      // For example, UseTextFilterClassic false with SinglePage true gives a TextFilter with Paged
      // set to false.
      if (_useTextFilterClassic)
      {
        filter = new TextFilterClassic(fileName);
        ((TextFilterClassic)filter).Paged = !_singlePage;
      }
      else
      {
        filter = new TextFilter(fileName);
        ((TextFilter)filter).Paged = !_singlePage;
      }
      return filter;
    }

    /// <include file='CodeDoc/TalleRenTextExporter.xml' path='TalleRenTextExporter/FileFormat/*'/>
    public override FileFormatEnum FileFormat
    {
      get 
      {
        // This value feeds the options form; the filter itself is built from the fields, and
        // ExportProvider still resolves through the base format Text.
        if (SinglePage)
          return FileFormatEnum.TextSinglePage;
        return FileFormatEnum.Text;
      }
    }

    private bool _singlePage;

    /// <include file='CodeDoc/TalleRenTextExporter.xml' path='TalleRenTextExporter/SinglePage/*'/>
    public bool SinglePage
    {
        get { return _singlePage; }
        set { _singlePage = value; }
    }

    /// <summary>
    /// Defaults to false, so the newer TextFilter is used unless this is set.
    /// </summary>
    private bool _useTextFilterClassic;

    /// <include file='CodeDoc/TalleRenTextExporter.xml' path='TalleRenTextExporter/UseTextFilterClassic/*'/>
    public bool UseTextFilterClassic
    {
        get { return _useTextFilterClassic; }
        set { _useTextFilterClassic = value; }
    }

    /// <include file='CodeDoc/TalleRenTextExporter.xml' path='TalleRenTextExporter/CopyPropertiesToOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesToOptionsForm(f);
      ((ReportTextOptionsForm)f).UseTextFilterClassic = UseTextFilterClassic;
      ((ReportTextOptionsForm)f).FileFormat = FileFormat;
    }

    /// <include file='CodeDoc/TalleRenTextExporter.xml' path='TalleRenTextExporter/CopyPropertiesFromOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesFromOptionsForm(f);
      // The filter choice is copied before the switch, so it is kept even when an unexpected
      // format makes the switch throw.
      UseTextFilterClassic = ((ReportTextOptionsForm)f).UseTextFilterClassic;
      switch (((ReportTextOptionsForm)f).FileFormat)
      {
        case FileFormatEnum.Text:
          SinglePage = false;
          break;
        case FileFormatEnum.TextSinglePage:
          SinglePage = true;
          break;
        default:
          throw new InvalidOperationException();
      }
    }
  }
}
