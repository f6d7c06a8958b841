// Written from its callers (the map control C1Maps, its tiles layer, the layers collection): no UWP part holds it
// (551_C1SilverlightMaps holds the Silverlight one). A layer that the map shows in its layers panel.
using System;

namespace C1.Xaml.Maps
{
	/// <summary>
	/// Maps layer interface.
	/// </summary>
	public interface IMapLayer : IDisposable
	{
		/// <summary>
		/// The maps control that this layer is attached to.
		/// </summary>
		C1Maps ParentMaps { get; set; }
	}
}
