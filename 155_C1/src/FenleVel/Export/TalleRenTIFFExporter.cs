using System.ComponentModel;
using C1.TalleRen;

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Serializes a report to a Tagged Image File file format.
  /// </summary>
  public class TalleRenTIFFExporter : TalleRenExporter
  {
    /// <summary>
    /// Output is monochrome unless the option is cleared.
    /// </summary>
    private bool _monochrome = true;

    /// <summary>
    /// Creates a <see cref="TalleRenTIFFExporter"/> instance.
    /// </summary>
    public TalleRenTIFFExporter():base(FileFormatEnum.TIFF)
    {
    }

    /// <include file='CodeDoc/TalleRenTIFFExporter.xml' path='TalleRenTIFFExporter/Monochrome/*'/>
    public bool Monochrome
    {
        get { return _monochrome; }
        set { _monochrome = value; }
    }

    /// <include file='CodeDoc/TalleRenTIFFExporter.xml' path='TalleRenTIFFExporter/CopyPropertiesToOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      // The base copies run first, then the TIFF-specific value.
      base.CopyPropertiesToOptionsForm(f);
      ((ReportTIFFOptionsForm)f).Monochrome = Monochrome;
    }

    /// <include file='CodeDoc/TalleRenTIFFExporter.xml' path='TalleRenTIFFExporter/CopyPropertiesFromOptionsForm/*'/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesFromOptionsForm(f);
      // Fails if the form is not a ReportTIFFOptionsForm.
      Monochrome = ((ReportTIFFOptionsForm)f).Monochrome;
    }

    /// <include file='CodeDoc/TalleRenTIFFExporter.xml' path='TalleRenTIFFExporter/MakeFilter/*'/>
    protected override C1.TalleRen.ExportFilter MakeFilter(string fileName)
    {
      // The cast requires FileFormat to map to TIFF; another mapping would throw here.
      TiffFilter filter = (TiffFilter)base.MakeFilter(fileName);
      filter.Monochrome = this.Monochrome;
      return filter;
    }
  }
}
