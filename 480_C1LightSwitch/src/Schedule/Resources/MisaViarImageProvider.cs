/*
 * Registered through MEF for the MisaViar resource id. GetResource ignores the requested id and
 * culture and returns a fresh BitmapImage each call from a relative URI to a PNG in the design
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
    [ResourceProvider("C1.LightSwitch.Schedule.MisaViar")]
    internal class MisaViarImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri(@"/C1.LightSwitch.Schedule.Client.Design;component/Resources/ControlImages/MisaViar.png", UriKind.Relative));
        }
    }
}
