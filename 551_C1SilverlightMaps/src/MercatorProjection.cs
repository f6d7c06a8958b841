// Written from its caller, the map control (C1Maps), which projects with it by default: no XAML maps part holds it
// (251_C1's FlexMap projection, over other point types, does the same sums). Longitude and latitude in degrees (X, Y)
// become the projected plane; with the map's scales 1/(2 pi), -1/(2 pi) and offsets 0.5 the world fills 0..1.
// Built by the Silverlight/WPF maps and, over WinRT's Point, by the UWP maps (300_C1XamlMaps).
using System;
#if WINDOWS_UWP
using Windows.Foundation;

namespace C1.Xaml.Maps
#else
using System.Windows;

namespace C1.Silverlight.Maps
#endif
{
	/// <summary>
	/// The Mercator projection.
	/// </summary>
	public class MercatorProjection : IMapProjection
	{
		readonly double _scaleX, _scaleY, _offsetX, _offsetY;

		/// <summary>
		/// Creates a Mercator projection with the given scales and offsets.
		/// </summary>
		public MercatorProjection(double scaleX, double scaleY, double offsetX, double offsetY)
		{
			_scaleX = scaleX;
			_scaleY = scaleY;
			_offsetX = offsetX;
			_offsetY = offsetY;
		}

		/// <summary>
		/// Projects a longitude and latitude (degrees) to the plane; latitudes are held within the map's limits.
		/// </summary>
		public Point Project(Point longLat)
		{
			var t = Math.Sin(Math.Max(C1Maps.MinLatValue, Math.Min(longLat.Y, C1Maps.MaxLatValue)) * Geometry.DegreesToRadians);
			return new Point(longLat.X * Geometry.DegreesToRadians * _scaleX + _offsetX, 0.5 * Math.Log((1 + t) / (1 - t)) * _scaleY + _offsetY);
		}

		/// <summary>
		/// Gives the longitude and latitude (degrees) of a point of the plane.
		/// </summary>
		public Point Unproject(Point point)
		{
			return new Point((point.X - _offsetX) / _scaleX / Geometry.DegreesToRadians, Math.Atan(Math.Sinh((point.Y - _offsetY) / _scaleY)) / Geometry.DegreesToRadians);
		}
	}

	/// <summary>
	/// Angle constants of the map's sums (written from their callers).
	/// </summary>
	internal static class Geometry
	{
		internal const double DegreesToRadians = Math.PI / 180;
	}
}
