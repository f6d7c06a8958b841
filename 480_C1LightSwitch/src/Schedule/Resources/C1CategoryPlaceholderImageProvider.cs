/*
 * Exported through MEF under the category placeholder resource id. GetResource disregards its id
 * and culture arguments and returns a new BitmapImage per call, loaded from a relative URI to a
 * PNG in the design assembly.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Schedule.Resources
{
    [Export(typeof(IResourceProvider))]
    [ResourceProvider("C1.LightSwitch.Schedule.C1CategoryPlaceholder")]
    internal class C1CategoryPlaceholderImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri(@"/C1.LightSwitch.Schedule.Client.Design;component/Resources/ControlImages/C1CategoryPlaceholder.png", UriKind.Relative));
        }
    }
}
