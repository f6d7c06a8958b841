/*
 * Exported through MEF as the resource provider for the named rich text box control, it returns a
 * new BitmapImage of the same packed PNG on every call, whatever the resource id or culture.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.LightSwitch.BaseServices.ResourceService;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace C1.LightSwitch.RichTextBox.Resources
{
	[Export(typeof(IResourceProvider))]
    [ResourceProvider("C1.LightSwitch.RichTextBox.C1RichTextBox")]
	internal class C1RichTextBoxImageProvider : IResourceProvider
	{
		public object GetResource(string resourceId, CultureInfo cultureInfo)
		{
			return new BitmapImage(new Uri("/C1.LightSwitch.RichTextBox.Client.Design;component/Resources/ControlImages/C1RichTextBox.png", UriKind.Relative));
		}
    }
}
