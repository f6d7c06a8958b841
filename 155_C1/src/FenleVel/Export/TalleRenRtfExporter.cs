/*
 * Serializes a report to RTF, where AbsolutePositioning switches the format between RTF and
 * RTFLabels. The base MakeFilter then builds an RtfFilter or an RtfLabelFilter from that format.
 * The options form exchanges the format value rather than the flag.
 */
using System.ComponentModel;
using RT = C1.FenleVel.Localization.Strings.Export;
using System.Drawing.Imaging;
using System;
using C1.TalleRen;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Serializes a report to an RTF file format.
  /// </summary>
  public class TalleRenRtfExporter : TalleRenExporter
  {
    /// <summary>
    /// Creates a new <see cref="TalleRenRtfExporter"/> instance.
    /// </summary>
    public TalleRenRtfExporter() : base(FileFormatEnum.RTF)
    {
    }

    /// <include file='CodeDoc/TalleRenRtfExporter.xml' path='TalleRenRtfExporter/FileFormat/*'/>
    public override FileFormatEnum FileFormat
    {
      get 
      {
        // For example, AbsolutePositioning set to true gives RTFLabels, and the base MakeFilter
        // builds an RtfLabelFilter.
        if (AbsolutePositioning)
          return FileFormatEnum.RTFLabels;
        return FileFormatEnum.RTF;
      }
    }

    private bool _absolute;

    /// <include file='CodeDoc/TalleRenRtfExporter.xml' path='TalleRenRtfExporter/AbsolutePositioning/*'/>
    public bool AbsolutePositioning
    {
        get { return _absolute; }
        set { _absolute = value; }
    }

    /// <include file='CodeDoc/TalleRenRtfExporter.xml' path='TalleRenRtfExporter/CopyPropertiesToOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesToOptionsForm(f);
      ((ReportRtfOptionsForm)f).FileFormat = FileFormat;
    }

    /// <include file='CodeDoc/TalleRenRtfExporter.xml' path='TalleRenRtfExporter/CopyPropertiesFromOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesFromOptionsForm(f);
      // Only the two RTF formats map back to the flag; any other value throws after the base
      // properties are already copied.
      switch (((ReportRtfOptionsForm)f).FileFormat)
      {
        case FileFormatEnum.RTF:
          AbsolutePositioning = false;
          break;
        case FileFormatEnum.RTFLabels:
          AbsolutePositioning = true;
          break;
        default:
          throw new InvalidOperationException();
      }
    }
  }
}
