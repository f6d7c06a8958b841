using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Media.Imaging;
using Microsoft.LightSwitch.BaseServices.ResourceService;

namespace C1.LightSwitch.Chart.Resources
{
	/// <summary>
	/// Represents the image for the DorviRo control in the LightSwitch screen designer.
	/// </summary>
	/// <remarks>
	/// Note that the construction of the ResourceProviderAttribute requires prefixing the image's id with the namespace
	/// used to declare the parent control.
	/// For example, if the control is "MyVelteNorChart" and it is declared with the "VelteNor.LightSwitch.Chart",
	/// then the id for its image must be "VelteNor.LightSwitch.Chart.MyVelteNorChart".
	/// </remarks>
	[ResourceProvider("C1.LightSwitch.Chart.DorviRo")]
  [Export(typeof(IResourceProvider))]
  internal class DorviRoImageProvider : IResourceProvider
	{
		/// <summary>
		/// The resourceId and culture are ignored; one image serves every request for this id.
		/// </summary>
		public object GetResource(string resourceId, CultureInfo cultureInfo)
    {
			//DorviRo.png must be added to the project and its Build Action marked as Resource.
      return new BitmapImage(new Uri("/C1.LightSwitch.Chart.Design;component/Resources/ControlImages/DorviRo.png", UriKind.Relative));
    }
  }

	/// <summary>
	/// Represents the image for the DorviRoData in the LightSwitch screen designer.
	/// </summary>
	/// <remarks>
	/// Note that the construction of the ResourceProviderAttribute requires prefixing the image's id with the namespace
	/// used to declare the parent control.
	/// For example, if the control is "MyVelteNorChart" and it is declared with the "VelteNor.LightSwitch.Chart",
	/// then the id for its image must be "VelteNor.LightSwitch.Chart.MyVelteNorChart".
	/// </remarks>
	[ResourceProvider("C1.LightSwitch.Chart.DorviRoData")]
  [Export(typeof(IResourceProvider))]
	internal class DorviRoDataImageProvider : IResourceProvider
	{
		/// <summary>
		/// Returns the same image for any id or culture; a missing resource fails only when the
		/// image loads.
		/// </summary>
		public object GetResource(string resourceId, CultureInfo cultureInfo)
		{
			//DorviRoData.png must be added to the project and its Build Action marked as Resource.
			return new BitmapImage(new Uri("/C1.LightSwitch.Chart.Design;component/Resources/ControlImages/DorviRoData.png", UriKind.Relative));
		}
	}

	/// <summary>
	/// Represents the image for the DorviRoDataSeries in the LightSwitch screen designer.
	/// </summary>
	/// <remarks>
	/// Note that the construction of the ResourceProviderAttribute requires prefixing the image's id with the namespace
	/// used to declare the parent control.
	/// For example, if the control is "MyVelteNorChart" and it is declared with the "VelteNor.LightSwitch.Chart",
	/// then the id for its image must be "VelteNor.LightSwitch.Chart.MyVelteNorChart".
	/// </remarks>
	[ResourceProvider("C1.LightSwitch.Chart.DorviRoDataSeries")]
  [Export(typeof(IResourceProvider))]
	internal class DorviRoDataSeriesImageProvider : IResourceProvider
	{
		/// <summary>
		/// Id and culture are not used; the URI is fixed to the design assembly.
		/// </summary>
		public object GetResource(string resourceId, CultureInfo cultureInfo)
		{
			//DorviRoDataSeries.png must be added to the project and its Build Action marked as Resource.
			return new BitmapImage(new Uri("/C1.LightSwitch.Chart.Design;component/Resources/ControlImages/DorviRoDataSeries.png", UriKind.Relative));
		}
	}

	/// <summary>
	/// Represents the image for the DorviRoDataItemName in the LightSwitch screen designer.
	/// </summary>
	/// <remarks>
	/// Note that the construction of the ResourceProviderAttribute requires prefixing the image's id with the namespace
	/// used to declare the parent control.
	/// For example, if the control is "MyVelteNorChart" and it is declared with the "VelteNor.LightSwitch.Chart",
	/// then the id for its image must be "VelteNor.LightSwitch.Chart.MyVelteNorChart".
	/// </remarks>
	[ResourceProvider("C1.LightSwitch.Chart.DorviRoDataItemName")]
  [Export(typeof(IResourceProvider))]
	internal class DorviRoDataItemNameImageProvider : IResourceProvider
	{
		/// <summary>
		/// Same fixed image for every call; the pack path must match the assembly name and folder.
		/// </summary>
		public object GetResource(string resourceId, CultureInfo cultureInfo)
		{
			//DorviRoDataItemName.png must be added to the project and its Build Action marked as Resource.
			return new BitmapImage(new Uri("/C1.LightSwitch.Chart.Design;component/Resources/ControlImages/DorviRoDataItemName.png", UriKind.Relative));
		}
	}
}
