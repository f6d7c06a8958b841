using System;
using Microsoft.LightSwitch.BaseServices.ResourceService.ResourceProvider;
using Microsoft.LightSwitch.BaseServices.ResourceService;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

namespace C1.LightSwitch.Olap.Resources
{
    // C1RowPlaceholderImageProvider: Extends IResourceProvider, part of the managed Extensibility Library, which is responsible for locating and 
    //                    retrieving a resource by ID and returning the resource to the resource service
    //
    // Resources: "/C1.LightSwitch.Olap.Client.Design;component/Resources/ControlImages/C1RowPlaceholder.png" refers to C1RowPlaceholder.png in 
    //                 C1.LightSwitch.Olap (VSIX)/Client.Design/Resources/ControlImages/C1RowPlaceholder.png.
    [Export(typeof(IResourceProvider))]
    [ResourceProvider("C1.LightSwitch.Olap.C1RowPlaceholder")]
    class C1RowPlaceholderImageProvider : IResourceProvider
    {
        /// <summary>
        /// Both arguments are ignored; each call builds a new bitmap from the embedded placeholder
        /// image.
        /// </summary>
        public object GetResource(string resourceId, System.Globalization.CultureInfo cultureInfo)
        {
            // The path must match the assembly name and the Resources/ControlImages folder, or the
            // image loads blank.
            return new BitmapImage(new Uri("/C1.LightSwitch.Olap.Client.Design;component/Resources/ControlImages/C1RowPlaceholder.png", UriKind.Relative));
        }
    }
}
