using System.Drawing.Imaging;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Base class for raster images providers (png/jpeg/etc).
    /// </summary>
    public abstract class RasterImageExportProvider : ExportProvider
    {
        /// <summary>
        /// Gets the type of the options form associated with this provider.
        /// </summary>
        public override System.Type OptionsFormClass => typeof(RasterImageOptionsForm);
    }
}
