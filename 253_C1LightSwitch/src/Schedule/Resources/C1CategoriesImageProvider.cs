/*
 * MEF-exported resource provider for the C1Categories id. Every GetResource call builds a new
 * BitmapImage from the same relative PNG URI, whatever id or culture is passed.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Schedule.Resources
{
    [ResourceProvider("C1.LightSwitch.Schedule.C1Categories")]
    [Export(typeof(IResourceProvider))]
    internal class C1CategoriesImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            return new BitmapImage(new Uri("/C1.LightSwitch.Schedule.Design;component/Resources/ControlImages/C1Categories.png", UriKind.Relative));
        }
    }
}
