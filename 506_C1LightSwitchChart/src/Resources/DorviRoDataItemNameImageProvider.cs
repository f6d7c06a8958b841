/*
 * Serves the control image for the DorviRoDataItemName resource id via an MEF export; resourceId
 * and cultureInfo are ignored, so every culture gets the same picture.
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
	[ResourceProvider("C1.LightSwitch.Chart.DorviRoDataItemName")]
	internal class DorviRoDataItemNameImageProvider: IResourceProvider
	{
		public object GetResource(string resourceId, CultureInfo cultureInfo)
		{
			// The relative component URI points into the Client.Design assembly, so the PNG must
			// be built into it.
			return new BitmapImage(new Uri("/C1.LightSwitch.Chart.Client.Design;component/Resources/ControlImages/DorviRoDataItemName.png", UriKind.Relative));
		}

	}
}
