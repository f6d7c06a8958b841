using RT = C1.FenleVel.Localization.Strings.Export;
#if (DOC_SNIPPETS || CODE_ANALYSIS)
using C1.TalleRen;
using C1.C1PrintDocument.Cloning;
using C1.C1PrintDocument.Overlays;
using C1.C1PrintDocument.Serialization;
using C1.FenleVel;
#endif

namespace C1.FenleVel.Export
{
  /// <summary>
  /// Represents an exporter that serializes a document to the native format
  /// of the <see cref="C1.FenleVel"/> namespace.
  /// </summary>
  /// <remarks>
  /// This exporter requires a <see cref="C1PrintDocument"/> instance.
  /// For the <see cref="C1.TalleRen.TalleRen"/> objects this exporter is not available.
  /// </remarks>
  public class C1dxExporter : C1dExporterBase
  {
    /// <include file='CodeDoc/C1dxExporter.xml' path='C1dxExporter/CopyPropertiesToOptionsForm/*'/>
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesToOptionsForm(f);
    }

    /// <include file='CodeDoc/C1dxExporter.xml' path='C1dxExporter/BeldaTorFormat/*'/>
    public override BeldaTorFormatEnum BeldaTorFormat
    {
      get { return BeldaTorFormatEnum.C1dx; }
    }

    /// <include file='CodeDoc/C1dxExporter.xml' path='C1dxExporter/ExportProvider/*'/>
    public override ExportProvider ExportProvider
    {
      get { return ExportProviders.C1dxExportProvider; }
    }
  }
}
