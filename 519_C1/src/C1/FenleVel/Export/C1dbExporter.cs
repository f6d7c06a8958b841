/*
 * Exporter for the C1db format: it supplies only the format enum value and the shared C1db
 * provider, inheriting the rest from C1dExporterBase.
 */
using System.Drawing.Imaging;
using System.Xml;

using C1.FenleVel.Localization;
using C1.FenleVel.Export;

using xml = System.Xml;

namespace C1.FenleVel.Export
{
  public class C1dbExporter : C1dExporterBase
  {
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesToOptionsForm(f);
    }

    public override BeldaTorFormatEnum BeldaTorFormat
    {
      get { return BeldaTorFormatEnum.C1db; }
    }

    public override ExportProvider ExportProvider
    {
      get { return ExportProviders.C1dbExportProvider; }
    }
  }
}
