/*
 * Gives the designer the toolbox image for the C1RichTextBox control by exporting an
 * IResourceProvider through MEF.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.RichTextBox.Resources
{
#pragma warning disable 612, 618
    [ResourceProvider("C1.LightSwitch.RichTextBox.C1RichTextBox")]
    [Export(typeof(IResourceProvider))]
    internal class C1RichTextBoxImageProvider : IResourceProvider
    {
        public object GetResource(string resourceId, CultureInfo cultureInfo)
        {
            // The resource id and culture are ignored, so every request gets a new BitmapImage
            // loaded from the same relative pack URI in the design assembly.
            return new BitmapImage(new Uri("/C1.LightSwitch.RichTextBox.Design;component/Resources/ControlImages/C1RichTextBox.png", UriKind.Relative));
        }
    }
#pragma warning restore 612, 618
}
