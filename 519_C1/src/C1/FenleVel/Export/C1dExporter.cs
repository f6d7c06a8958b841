/*
 * Exporter for the C1d format: it fixes the format enum value to C1d, returns the shared C1d
 * provider and inherits everything else from C1dExporterBase.
 */
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Xml;
using System.Windows.Forms;

using C1.FenleVel.Localization;
using C1.FenleVel.Export;

using xml = System.Xml;

namespace C1.FenleVel.Export
{
  public class C1dExporter : C1dExporterBase
  {
    /// <summary>
    /// Only forwards to the base class.
    /// </summary>
    protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
    {
      base.CopyPropertiesToOptionsForm(f);
    }

    public override BeldaTorFormatEnum BeldaTorFormat
    {
      get { return BeldaTorFormatEnum.C1d; }
    }

    public override ExportProvider ExportProvider
    {
      get { return ExportProviders.C1dExportProvider; }
    }
  }
}
