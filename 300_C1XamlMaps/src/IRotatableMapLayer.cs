// Written from its caller (the tiles layer C1MapTilesLayer implements it): no part holds it. A layer whose
// elements turn with the map (C1Maps.Rotate).
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.Maps
{
	/// <summary>
	/// A map layer whose elements follow the map's rotation.
	/// </summary>
	public interface IRotatableMapLayer : IMapLayer
	{
		/// <summary>
		/// Gets the elements that turn with the map.
		/// </summary>
		IEnumerable<UIElement> GetRotatableElements();
	}
}
