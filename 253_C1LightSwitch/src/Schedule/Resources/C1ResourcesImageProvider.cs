/*
 * Exported resource provider for the C1Resources id. It builds a new BitmapImage from a single
 * relative PNG URI for each request, regardless of the id or culture given.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Schedule.Resources
{
    [ResourceProvider("C1.LightSwitch.Schedule.C1Resources")]
    [Export(typeof(IResourceProvider))]
    internal class C1ResourcesImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri("/C1.LightSwitch.Schedule.Design;component/Resources/ControlImages/C1Resources.png", UriKind.Relative));
        }
    }
}
