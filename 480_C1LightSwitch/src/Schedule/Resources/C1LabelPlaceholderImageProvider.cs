/*
 * Exported through MEF under the label placeholder resource id. GetResource ignores its id and
 * culture arguments and returns a new BitmapImage on every call, pointing at a PNG in the design
 * assembly through a relative URI.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Schedule.Resources
{
    [Export(typeof(IResourceProvider))]
    [ResourceProvider("C1.LightSwitch.Schedule.C1LabelPlaceholder")]
    internal class C1LabelPlaceholderImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri(@"/C1.LightSwitch.Schedule.Client.Design;component/Resources/ControlImages/C1LabelPlaceholder.png", UriKind.Relative));
        }
    }
}
