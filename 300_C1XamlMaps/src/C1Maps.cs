// Written from their callers, which no UWP part holds: the defaults the map's constructor applies last
// (SetCustomDefaultValues, as the Silverlight/WPF map of 551_C1SilverlightMaps sets them: the Mercator projection
// of the world onto 0..1, the aerial source, the drag, zoom and tap helpers, the keys and the move timer; the helpers
// and handlers that unloading releases come back on the next load), and the rotation that the tiles layer applies
// when it loads (Rotate, Angle): the elements of the rotatable layers turn about their middle.
using System;
using System.Linq;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Maps
{
	public partial class C1Maps
	{
		private void SetCustomDefaultValues()
		{
			Projection = new MercatorProjection(1 / (2 * Math.PI), -1 / (2 * Math.PI), 0.5, 0.5);
			Center = new Point();
			IsTabStop = true;
			Source = new VirtualEarthAerialSource();
			AttachEvents();
			// the middle of the control anchors keyboard and TargetZoom zooming
			_zoomPoint = new Point(0.5, 0.5);
			BeginMoving();
			Loaded += OnLoaded;
		}

		private void AttachEvents()
		{
			InitialZoomHelper();
			InitialDragHelper();
			InitialTapHelper();
			KeyDown += OnKeyDown;
			KeyUp += OnKeyUp;
			PointerPressed += OnPointerPressed;
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			if (_dispose)
			{
				_dispose = false;
				AttachEvents();
				SizeChanged += OnSizeChanged;
				InitializeLayersPart();
				InitializeTilesPart();
			}
		}

		/// <summary>
		/// Gets the angle, in degrees, by which the rotatable layers are turned.
		/// </summary>
		internal double Angle { get; private set; }

		/// <summary>
		/// Turns the rotatable layers (the tiles and any IRotatableMapLayer) by delta more than angle.
		/// </summary>
		internal void Rotate(double delta, double angle)
		{
			Angle = angle + delta;
			foreach (var layer in new IMapLayer[] { _elementTiles }.Concat(_layers))
			{
				var rotatable = layer as IRotatableMapLayer;
				if (rotatable == null)
					continue;
				foreach (var element in rotatable.GetRotatableElements())
				{
					element.RenderTransformOrigin = new Point(0.5, 0.5);
					element.RenderTransform = new RotateTransform { Angle = Angle };
				}
			}
		}
	}
}
