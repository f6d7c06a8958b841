using System;
using Microsoft.LightSwitch.BaseServices.ResourceService.ResourceProvider;
using Microsoft.LightSwitch.BaseServices.ResourceService;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

namespace C1.LightSwitch.Olap.Resources
{
    // C1OlapPageImageProvider: Extends IResourceProvider, part of the managed Extensibility Library, which is responsible for locating and 
    //                    retrieving a resource by ID and returning the resource to the resource service
    //
    // Resources: "/C1.LightSwitch.Olap.Client.Design;component/Resources/ControlImages/C1OlapPage.png" refers to C1OlapPage.png in 
    //                 C1.LightSwitch.Olap (VSIX)/Client.Design/Resources/ControlImages/C1OlapPage.png.
    [Export(typeof(IResourceProvider))]
    [ResourceProvider("C1.LightSwitch.Olap.C1OlapPage")]
    class C1OlapPageImageProvider : IResourceProvider
    {
        /// <summary>
        /// Both arguments are ignored; the same image comes back for every id and culture.
        /// </summary>
        public object GetResource(string resourceId, System.Globalization.CultureInfo cultureInfo)
        {
            // The relative pack-style URI resolves only if the image is compiled into this
            // assembly as a Resource.
            return new BitmapImage(new Uri("/C1.LightSwitch.Olap.Client.Design;component/Resources/ControlImages/C1OlapPage.png", UriKind.Relative));
        }
    }
}
