/*
 * Exported through MEF for the status resource id. GetResource returns a new BitmapImage on every
 * call, whatever id or culture is passed, loaded from a relative URI to a PNG in the design
 * assembly.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Schedule.Resources
{
    [Export(typeof(IResourceProvider))]
    [ResourceProvider("C1.LightSwitch.Schedule.C1Status")]
    internal class C1StatusImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri(@"/C1.LightSwitch.Schedule.Client.Design;component/Resources/ControlImages/C1Status.png", UriKind.Relative));
        }
    }
}
