/*
 * Exports through MEF a resource provider for the BrateTraRow resource id. Every call builds a new
 * BitmapImage of BrateTraRow.png from the Client.Design assembly, whatever id or culture is
 * passed.
 */
namespace C1.LightSwitch.FlexGrid.Resources
{
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.Windows.Media.Imaging;

    using Microsoft.LightSwitch.BaseServices.ResourceService;
    
    [ResourceProvider("C1.LightSwitch.FlexGrid.BrateTraRow")]
    [Export(typeof(IResourceProvider))]
    internal class BrateTraRowImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri("/C1.LightSwitch.FlexGrid.Client.Design;component/Resources/ControlImages/BrateTraRow.png", UriKind.Relative));
        }
    }
}
