/*
 * Exported through MEF under the resource placeholder resource id. GetResource disregards the
 * requested id and culture and builds a new BitmapImage per call from a relative URI to a PNG in
 * the design assembly.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Schedule.Resources
{
    [Export(typeof(IResourceProvider))]
    [ResourceProvider("C1.LightSwitch.Schedule.C1ResourcePlaceholder")]
    internal class C1ResourcePlaceholderImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri(@"/C1.LightSwitch.Schedule.Client.Design;component/Resources/ControlImages/C1ResourcePlaceholder.png", UriKind.Relative));
        }
    }
}
