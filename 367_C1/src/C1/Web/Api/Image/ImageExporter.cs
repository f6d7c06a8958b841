/*
 * Renders a control to an image. It writes generated HTML to a temp file in the web resources
 * folder, loads the file in PhantomJS, screenshots the page and crops the screenshot to the
 * element with id "control". The crop is stamped with evaluation info when licensing requires it,
 * then saved to the output stream in the format of the source type. The resources folder path is
 * static and shared by all instances, and it is prepared on first use or whenever the folder no
 * longer exists.
 */
using C1.Util.Licensing;
using C1.Web.Api.WebDriver;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;

namespace C1.Web.Api.Image
{
    /// <summary>
    /// Class that provide capture image from specified control.
    /// </summary>
    public class ImageExporter : IExporter<ImageExportSource>, IExporter
    {
        #region Fields

        private const string controlId = "control";
        private readonly bool _needRenderEvalInfo;
        /// <summary>
        /// This field is shared across instances, and ExportAsync resets it when it is empty or its
        /// directory is missing.
        /// </summary>
        private static string _webResourcesPath;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Create instance of <see cref="ImageExporter"/>.
        /// </summary>
        public ImageExporter()
            : base()
        {
            // The evaluation-stamp decision is made once per instance, at construction.
            this._needRenderEvalInfo = LicenseHelper.NeedRenderEvalInfo<LicenseDetector>();
        }

        #endregion Constructor

        #region Method

        private string GetTempFilePath()
        {
            return Path.Combine(_webResourcesPath, string.Format("{0}.html", Path.GetRandomFileName()));
        }
        private async Task CreateFileAsync(string path, string contents)
        {
            using (var stream = File.Create(path))
            using (var writer = new StreamWriter(stream))
            {
                await writer.WriteAsync(contents);
            }
        }
        private static bool TryDeleteFile(string path)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Waits 100 ms and always returns true, so capture goes ahead after a fixed delay.
        /// </summary>
        private async Task<bool> ResourcesReady(PhantomJSDriver driver)
        {
            await Task.Delay(100);
            return true;
        }

        /// <summary>
		/// Export the image of the control to output stream.
		/// </summary>
		/// <param name="exportSource">Instance of <see cref="ImageExportSource"/>.</param>
		/// <param name="outputStream">Instance of <see cref="Stream"/> where the image should be exported.</param>
        public async Task ExportAsync(ImageExportSource exportSource, Stream outputStream)
        {
            if (string.IsNullOrEmpty(_webResourcesPath) || !Directory.Exists(_webResourcesPath))
            {
                _webResourcesPath = WebResources.PrepareResources();
            }

            var tempFilePath = GetTempFilePath();
            var html = ImageCaptureSourceGenerator.ToHtml(exportSource);

            try
            {
                await CreateFileAsync(tempFilePath, html);
                using (PhantomJSDriver driver = new PhantomJSDriver())
                {
                    // The local temp path is converted to a file URI for the browser.
                    driver.Navigate().GoToUrl(new System.Uri(tempFilePath).AbsoluteUri);
                    if (await ResourcesReady(driver))
                    {
                        dynamic element = driver.FindElement(By.CssSelector(string.Format("#{0}", controlId)));
                        dynamic screenshot = driver.TakeScreenshot().AsByteArray;
                        using (var memStream = new System.IO.MemoryStream(screenshot))
                        using (var bitmap = new Bitmap(memStream))
                        {
                            // The element's location and size define the crop in screenshot
                            // coordinates; for example, an element at (10,20) sized 300x200 keeps
                            // only that region.
                            Rectangle cropArea = new Rectangle(element.Location, element.Size);
                            using (Bitmap croppedImage = bitmap.Clone(cropArea, bitmap.PixelFormat))
                            {
                                DrawEvalInfo(croppedImage);
                                // ToImageFormat chooses the encoding from the requested export
                                // type.
                                croppedImage.Save(outputStream, exportSource.Type.ToImageFormat());
                            }
                        }
                    }
                }
            }
            finally
            {
                // The temp HTML is removed even when rendering throws, and TryDeleteFile swallows
                // deletion errors.
                TryDeleteFile(tempFilePath);
            }
        }

        private void DrawEvalInfo(Bitmap image)
        {
            if (!_needRenderEvalInfo)
                return;

            LicenseHelper.DrawEvalInfo(image);
        }

        #endregion Method

        #region IExporter interface

        /// <summary>
        /// This is the non-generic entry point; a source that is not an ImageExportSource throws
        /// InvalidCastException.
        /// </summary>
        Task IExporter.ExportAsync(object exportSource, Stream outputStream)
        {
            return this.ExportAsync((ImageExportSource)exportSource, outputStream);
        }

        #endregion IExporter interface
    }
}
