namespace C1.Web.Dalveno.ExportService.WebBrowserExport.DrawImage
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Class provides the functionality to render image for WebBrowser control.
    /// </summary>
    internal class ControlRenderer : IRenderer
    {
        /// <summary>Render WebBrowerControl, draw image.</summary>
        /// <param name="webBrowser">WebBrowser to render.</param>
        /// <param name="image">Result image.</param>
        public void Render(WebBrowser webBrowser, Bitmap image)
        {
            using (Graphics g = webBrowser.CreateGraphics())
            {
                // The control is drawn at its own size, not the bitmap's, so only the part of the
                // image that the control covers is written.
                webBrowser.DrawToBitmap(image, new Rectangle(webBrowser.Location.X, webBrowser.Location.Y, webBrowser.Width, webBrowser.Height));
            }
        }
    }
}
