// Written from its caller, the WPF tiles layer (C1MapTilesLayer), which draws the map's tiles through it: no WPF part
// holds it (the UWP copies draw through Direct2D). It shows the tiles of a C1MultiScaleTileSource for the viewport it
// is given (ViewportOrigin and ViewportWidth in the 0..1 units the map projects to): the tiles of the level nearest
// the zoom, scaled to it, each one's image downloaded by the platform and, with FadeInTiles, faded in. Built by the
// WPF maps and by the UWP maps (300_C1XamlMaps), whose tiles layer draws through it as well.
using System;
using System.Collections.Generic;
using System.Linq;
#if WINDOWS_UWP
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Maps
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace C1.WPF.Maps
#endif
{
	/// <summary>
	/// Displays a multi-scale tile source at the viewport's zoom.
	/// </summary>
	public class C1MultiScaleImage : Canvas, IDisposable
	{
		readonly Dictionary<Tuple<int, int, int>, Image> _images = new Dictionary<Tuple<int, int, int>, Image>();
		readonly HashSet<Image> _downloading = new HashSet<Image>();
		int _updating;
		bool _disposed;

		/// <summary>
		/// Creates a multi-scale image.
		/// </summary>
		public C1MultiScaleImage()
		{
#if WINDOWS_UWP
			SizeChanged += (s, e) => Clip = new RectangleGeometry { Rect = new Rect(0, 0, ActualWidth, ActualHeight) };
#else
			ClipToBounds = true;
#endif
			SizeChanged += (s, e) => Redraw();
		}

		/// <summary>
		/// The panel of the tiles, which turns with the map.
		/// </summary>
		internal Canvas _elementRoot { get { return this; } }

		public static readonly DependencyProperty ViewportOriginProperty = DependencyProperty.Register("ViewportOrigin",
			typeof(Point), typeof(C1MultiScaleImage), new PropertyMetadata(new Point(), (d, e) => ((C1MultiScaleImage)d).Redraw()));

		/// <summary>
		/// Gets or sets the top left corner of the viewport, in the image's 0..1 units.
		/// </summary>
		public Point ViewportOrigin
		{
			get { return (Point)GetValue(ViewportOriginProperty); }
			set { SetValue(ViewportOriginProperty, value); }
		}

		public static readonly DependencyProperty ViewportWidthProperty = DependencyProperty.Register("ViewportWidth",
			typeof(double), typeof(C1MultiScaleImage), new PropertyMetadata(1.0, (d, e) => ((C1MultiScaleImage)d).Redraw()));

		/// <summary>
		/// Gets or sets the width of the viewport, in the image's 0..1 units.
		/// </summary>
		public double ViewportWidth
		{
			get { return (double)GetValue(ViewportWidthProperty); }
			set { SetValue(ViewportWidthProperty, value); }
		}

		public static readonly DependencyProperty SourceProperty = DependencyProperty.Register("Source",
			typeof(C1MultiScaleTileSource), typeof(C1MultiScaleImage), new PropertyMetadata(null, (d, e) => ((C1MultiScaleImage)d).OnSourceChanged()));

		/// <summary>
		/// Gets or sets the tile source.
		/// </summary>
		public C1MultiScaleTileSource Source
		{
			get { return (C1MultiScaleTileSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether tiles fade in once downloaded.
		/// </summary>
		public bool FadeInTiles { get; set; }

		/// <summary>
		/// Gives, for a zoom level, the pixel rectangle outside which no tile is asked for (null: no limit).
		/// </summary>
		internal Func<double, Rect> GetLongLatRange { get; set; }

		/// <summary>
		/// Occurs when tiles are asked for or arrive, with the number still downloading.
		/// </summary>
		public event EventHandler<TilesLoadProgressEventArgs> TilesLoadProgress;

		/// <summary>
		/// Holds the redraw until the matching EndUpdate.
		/// </summary>
		public void BeginUpdate()
		{
			_updating++;
		}

		/// <summary>
		/// Ends a BeginUpdate; the last one redraws.
		/// </summary>
		public void EndUpdate()
		{
			if (_updating > 0 && --_updating == 0)
				Redraw();
		}

		void OnSourceChanged()
		{
			_images.Clear();
			_downloading.Clear();
			Children.Clear();
			Redraw();
		}

		void Redraw()
		{
			if (_disposed || _updating > 0 || Source == null || ActualWidth == 0)
				return;
			var tiles = MultiScaleTiles.GetVisible(ViewportOrigin, ViewportWidth, ActualWidth, ActualHeight, Source.TileWidth, Source.TileHeight);
			foreach (var key in _images.Keys.Where(k => !tiles.ContainsKey(k)).ToList())
			{
				Children.Remove(_images[key]);
				_downloading.Remove(_images[key]);
				_images.Remove(key);
			}
			foreach (var tile in tiles)
			{
				Image image;
				if (!_images.TryGetValue(tile.Key, out image))
				{
					var uri = InRange(tile.Key) ? Source.InternalGetTileLayers(tile.Key.Item1 + 9, tile.Key.Item2, tile.Key.Item3) : null;
					if (uri == null)
						continue;
					image = CreateImage(uri);
					_images.Add(tile.Key, image);
					Children.Add(image);
				}
				SetLeft(image, tile.Value.X);
				SetTop(image, tile.Value.Y);
				image.Width = tile.Value.Width;
				image.Height = tile.Value.Height;
			}
			OnTilesLoadProgress();
		}

		// A tile is asked for when its pixels meet the range the map allows at the tile's level.
		bool InRange(Tuple<int, int, int> tile)
		{
			if (GetLongLatRange == null)
				return true;
			var range = GetLongLatRange(tile.Item1);
			var bounds = new Rect(tile.Item2 * Source.TileWidth, tile.Item3 * Source.TileHeight, Source.TileWidth, Source.TileHeight);
			return bounds.Left <= range.Right && range.Left <= bounds.Right && bounds.Top <= range.Bottom && range.Top <= bounds.Bottom;
		}

		// The image shows when its bitmap has come (faded in with FadeInTiles); until then, or if it fails, it counts
		// among the tiles still loading.
		Image CreateImage(Uri uri)
		{
			var bitmap = new BitmapImage(uri);
			var image = new Image { Source = bitmap, Stretch = Stretch.Fill, Opacity = 0 };
			_downloading.Add(image);
			Action shown = () =>
			{
				_downloading.Remove(image);
				var fade = new DoubleAnimation { From = 0, To = 1, Duration = TimeSpan.FromSeconds(FadeInTiles ? 0.5 : 0) };
#if WINDOWS_UWP
				var story = new Storyboard { Children = { fade } };
				Storyboard.SetTarget(fade, image);
				Storyboard.SetTargetProperty(fade, "Opacity");
				story.Begin();
#else
				image.BeginAnimation(UIElement.OpacityProperty, fade);
#endif
				OnTilesLoadProgress();
			};
#if WINDOWS_UWP
			bitmap.ImageOpened += (s, e) => shown();
			bitmap.ImageFailed += (s, e) => { _downloading.Remove(image); OnTilesLoadProgress(); };
#else
			if (!bitmap.IsDownloading)
				shown();
			bitmap.DownloadCompleted += (s, e) => shown();
			bitmap.DownloadFailed += (s, e) => { _downloading.Remove(image); OnTilesLoadProgress(); };
#endif
			return image;
		}

		void OnTilesLoadProgress()
		{
			if (TilesLoadProgress != null && !_disposed)
				TilesLoadProgress(this, new TilesLoadProgressEventArgs(_downloading.Count));
		}

		/// <summary>
		/// Drops the tiles; the image draws no more.
		/// </summary>
		public void Dispose()
		{
			_disposed = true;
			_images.Clear();
			_downloading.Clear();
			Children.Clear();
		}
	}

	/// <summary>
	/// The tiles a viewport shows: the level nearest its zoom (2^(level+1) tiles across; level 0 shows 512 pixels at
	/// zoom 0) and each tile's place on the screen, scaled from that level to the zoom.
	/// </summary>
	internal static class MultiScaleTiles
	{
		internal static Dictionary<Tuple<int, int, int>, Rect> GetVisible(Point origin, double viewportWidth, double width, double height, int tileWidth, int tileHeight)
		{
			var zoom = Math.Log(width / (tileWidth * 2 * viewportWidth), 2);
			var level = Math.Max(0, (int)Math.Round(zoom));
			var scale = Math.Pow(2, zoom - level);
			var count = 1 << (level + 1);
			// the viewport's corner in the level's pixels
			double left = origin.X * tileWidth * count, top = origin.Y * tileHeight * count;
			var result = new Dictionary<Tuple<int, int, int>, Rect>();
			for (var x = Math.Max(0, (int)Math.Floor(left / tileWidth)); x < count && x * tileWidth < left + width / scale; x++)
				for (var y = Math.Max(0, (int)Math.Floor(top / tileHeight)); y < count && y * tileHeight < top + height / scale; y++)
					result.Add(Tuple.Create(level, x, y), new Rect((x * tileWidth - left) * scale, (y * tileHeight - top) * scale, tileWidth * scale, tileHeight * scale));
			return result;
		}
	}
}
