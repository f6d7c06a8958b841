/*
 * Registered through MEF as the provider for the categories resource id. Whatever id or culture is
 * passed, GetResource builds a fresh BitmapImage from a relative URI to a PNG in the design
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
    [ResourceProvider("C1.LightSwitch.Schedule.C1Categories")]
    internal class C1CategoriesImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri(@"/C1.LightSwitch.Schedule.Client.Design;component/Resources/ControlImages/C1Categories.png", UriKind.Relative));
        }
    }
}
