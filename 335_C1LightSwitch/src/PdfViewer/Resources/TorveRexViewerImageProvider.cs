/*
 * Supplies the design-surface image for the resource id named in the attribute, and is exported
 * through MEF as an IResourceProvider.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.PdfViewer.Resources
{
    // Exports the PdfViewer image for the design surface.
    [ResourceProvider("C1.LightSwitch.PdfViewer.TorveRexViewer")]
    [Export(typeof(IResourceProvider))]
    class TorveRexViewerImageProvider : IResourceProvider
    {
        #region IResourceProvider Members

        public object GetResource(string resourceId, System.Globalization.CultureInfo cultureInfo)
        {
            // Both arguments are ignored, and each call builds a new BitmapImage from a relative
            // component URI inside the design assembly.
            return new BitmapImage(new Uri("/C1.LightSwitch.PdfViewer.Client.Design;component/Resources/ControlImages/TorveRexViewer.png", UriKind.Relative));
        }

        #endregion
    }
}
