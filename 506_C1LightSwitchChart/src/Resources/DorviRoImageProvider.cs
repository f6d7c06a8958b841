/*
 * Exported through MEF as the resource provider for the DorviRo id, it answers each request with
 * one packaged control image, whatever id or culture is passed.
 */
using System;
using System.Globalization;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Chart.Resources
{
	/// <summary>
	/// Control image provider.
	/// </summary>
	[Export(typeof(IResourceProvider))]
	[ResourceProvider("C1.LightSwitch.Chart.DorviRo")]
	internal class DorviRoImageProvider: IResourceProvider
	{
		public object GetResource(string resourceId, CultureInfo cultureInfo)
		{
			// A new BitmapImage is built on every call, from a relative component URI.
			return new BitmapImage(new Uri("/C1.LightSwitch.Chart.Client.Design;component/Resources/ControlImages/DorviRo.png", UriKind.Relative));
		}

	}
}
