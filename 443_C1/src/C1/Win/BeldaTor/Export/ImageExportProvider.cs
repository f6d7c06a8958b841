namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// Base class for image export providers.
    /// </summary>
    public abstract class ImageExportProvider : ExportProvider
    {
    }
}
