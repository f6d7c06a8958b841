/*
 * Caches tile images in one Layer per zoom level, each holding tiles keyed by column and row, and
 * downloads missing tiles through a task factory limited to 5 concurrent tasks. The cache reads
 * and the asynchronous completion step take _sync. StartNewJob records the current zoom and
 * cancels the previous token, so queued downloads that haven't started are dropped. A download
 * finishing for the current zoom trims the cache and runs the success or failed callback; one for
 * another zoom only stores its image. A failed download is remembered as cached with no image and
 * retried only after 60 seconds.
 */
using C1.FlexMap;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace C1.Win.Map.Rendering
{
	internal class TileManager
	{
		/// <summary>
		/// Used as a dictionary key, relying on the struct's default value equality of X and Y.
		/// </summary>
		private struct Coord
		{
			public int X { get; private set; }
			public int Y { get; private set; }

			public Coord(int x, int y)
				: this()
			{
				X = x;
				Y = y;
			}
		}

		private class Tile
		{
			private bool _disposed;

			public Tile(Layer layer, Coord coord)
			{
				Coord = coord;
				Layer = layer;
			}

			public Coord Coord { get; private set; }
			public Layer Layer { get; private set; }

			public Image Image { get; set; }
			public DateTime CacheTime { get; set; }
			public bool IsInRange { get; set; }
			public bool IsCached { get; set; }
			public bool IsFetching { get; set; }
			public bool IsDisposed
			{
				get
				{
					return _disposed;
				}
			}

			public void Dispose()
			{
				if (!_disposed)
				{
					_disposed = true;
					if (Image != null)
					{
						Image.Dispose();
						Image = null;
					}
				}
			}
		}

		private class Layer
		{
			private bool _disposed;
			public IDictionary<Coord, Tile> Tiles = new Dictionary<Coord, Tile>();

			public Layer(int zoom)
			{
				Zoom = zoom;
			}

			public int Zoom { get; private set; }

			/// <summary>
			/// A miss creates and stores an empty Tile, so even lookups for absent images add
			/// entries to the cache.
			/// </summary>
			public Tile GetTile(int x, int y)
			{
				Coord coord = new Coord(x, y);
				Tile tile;
				if (!Tiles.TryGetValue(coord, out tile))
				{
					tile = new Tile(this, coord);
					Tiles.Add(coord, tile);
				}

				return tile;
			}

			public void ClearTiles()
			{
				foreach(var item in Tiles)
				{
					item.Value.Dispose();
				}
				Tiles.Clear();
			}

			public void Dispose()
			{
				if (!_disposed)
				{
					_disposed = true;
					foreach (var item in Tiles)
					{
						item.Value.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// DumpCache starts trimming once the total across all layers reaches this; it aims to get
		/// below half of it.
		/// </summary>
		private const int MaxCacheCount = 1000;
		private const int MaxConcurrencyLevel = 5;
		private const int MaxNullCacheTime = 60 * 1000;
		private readonly object _sync = new object();
		private int _currentZoom;
		private readonly List<Layer> _layers = new List<Layer>();
		private readonly TaskFactory _taskFactory;
		private CancellationTokenSource _cts;
		private bool _disposed;
		private WebProxy _proxy;

		public TileManager(WebProxy proxy)
		{
			_taskFactory = new TaskFactory(new LimitedConcurrencyLevelTaskScheduler(MaxConcurrencyLevel));
			_proxy = proxy;
		}

		public void ClearCache()
		{
			lock (_sync)
			{
				// Cancelling first keeps queued downloads from starting; tasks already running
				// check Tile.IsDisposed before using their result.
				StartNewJob(_currentZoom);
				foreach (var layer in _layers)
				{
					layer.Dispose();
				}
				_layers.Clear();
			}
		}

		/// <summary>
		/// Clears whole layers in pairs, from the farthest from currentZoom inward, checking the
		/// total after each pair and stopping below 500. Example: 6 layers, current zoom 2:
		/// preClearCount is max(2,3)=3, so it clears layer 5 (index -1 skipped), then 0 and 4, then
		/// 1 and 3. If the total is still 500 or more, the current layer keeps only tiles within
		/// sqrt(500)/2 ≈ 11.18 of (currentX, currentY) on each axis.
		/// </summary>
		private void DumpCache(int currentZoom, int currentX, int currentY)
		{
			int count = GetTileCount();
			if (count < MaxCacheCount)
				return;

			int maxCount = MaxCacheCount * 5 / 10;
			int preClearCount = Math.Max(currentZoom, _layers.Count - 1 - currentZoom);
			int minZoomIndex = currentZoom - preClearCount;
			int maxZoomIndex = currentZoom + preClearCount;
			for (; minZoomIndex < currentZoom || maxZoomIndex > currentZoom; minZoomIndex++, maxZoomIndex--)
			{
				if (minZoomIndex >= 0)
				{
					Layer lowerLayer = _layers[minZoomIndex];
					lowerLayer.ClearTiles();
				}
				if (maxZoomIndex < _layers.Count)
				{
					Layer hisherLayer = _layers[maxZoomIndex];
					hisherLayer.ClearTiles();
				}
				count = GetTileCount();
				if (count < maxCount)
					return;
			}

			Layer currentLayer = _layers[currentZoom];
			double offset = Math.Sqrt(maxCount) / 2d;
			double targetMinX = currentX - offset;
			double targetMaxX = currentX + offset;
			double targetMinY = currentY - offset;
			double targetMaxY = currentY + offset;
			var clearList = currentLayer.Tiles.Select(tile => tile.Key).Where(coord => coord.X < targetMinX || coord.X > targetMaxX || coord.Y < targetMinY || coord.Y > targetMaxY).ToArray();
			foreach (var coord in clearList)
			{
				currentLayer.Tiles.Remove(coord);
			}
		}

		private int GetTileCount()
		{
			return _layers.Sum(layer => layer.Tiles.Count);
		}

		/// <summary>
		/// Layers are appended with Zoom equal to their index, so _layers[i] always holds zoom i.
		/// </summary>
		private Layer GetLayer(int zoom)
		{
			while(_layers.Count < zoom + 1)
			{
				_layers.Add(new Layer(_layers.Count));
			}

			return _layers[zoom];
		}

		public void Dispose()
		{
			if (_disposed)
				return;

			_disposed = true;
			_cts.Dispose();
			foreach (var layer in _layers)
			{
				layer.Dispose();
			}
			_layers.Clear();
		}

		public void StartNewJob(int zoom)
		{
			_currentZoom = zoom;
			if(_cts != null)
				_cts.Cancel();
			_cts = new CancellationTokenSource();
		}

		/// <summary>
		/// The cached image wins; otherwise the TileItem's own Image is used when it is an Image.
		/// </summary>
		public bool TryGetImage(TileItem tile, out Image image)
		{
			lock (_sync)
			{
				Layer layer = GetLayer(tile.ZoomLevel);
				Tile tileCache = layer.GetTile(tile.Col, tile.Row);
				if (tileCache.Image != null)
				{
					image = tileCache.Image;
					return true;
				}

				if (tile.Image != null && tile.Image is Image)
				{
					image = (Image)tile.Image;
					return true;
				}
			}
			image = null;
			return false;
		}

		/// <summary>
		/// Each step up a zoom level halves column and row, since one tile covers a 2×2 block at
		/// the next level. Example: (5,3) at zoom 3 checks (2,1) at 2, (1,0) at 1, (0,0) at 0. On a
		/// hit, zoom is the level found; otherwise it ends at -1.
		/// </summary>
		public bool TryGetUpperImage(TileItem tile, out Image image, out int zoom)
		{
			int x = tile.Col;
			int y = tile.Row;
			zoom = tile.ZoomLevel - 1;
			lock (_sync)
			{
				for (; zoom >= 0; zoom--)
				{
					x = x / 2;
					y = y / 2;
					Layer layer = GetLayer(zoom);
					Tile tileCache = layer.GetTile(x, y);
					if (tileCache.Image != null)
					{
						image = tileCache.Image;
						return true;
					}
				}
			}

			image = null;
			return false;
		}

		/// <summary>
		/// Synchronous variant: stores the decoded image in the cache unless the tile was disposed,
		/// and returns null on download or decode failure.
		/// </summary>
		public Image GetImage(TileItem tile, int timeout)
		{
			Layer layer = GetLayer(tile.ZoomLevel);
			Tile tileCache = layer.GetTile(tile.Col, tile.Row);

			Exception ex;
			Stream stream = WebRequestHelper.DownloadData(tile.Uri, timeout, true, _proxy, out ex);
			Image result = null;
			if (!tileCache.IsDisposed && stream != null && ex == null)
			{
				try
				{
					result = Image.FromStream(stream);
					tileCache.Image = result;
					return result;
				}
				catch (Exception)
				{
					return null;
				}
			}
			return null;
		}

		public void GetImageAsync(TileItem tile, int timeout, Action<TileItem, Image> success, Action<TileItem, Exception> failed)
		{
			Layer layer;
			Tile tileCache;
			lock (_sync)
			{
				layer = GetLayer(tile.ZoomLevel);
				tileCache = layer.GetTile(tile.Col, tile.Row);
			}
			// Skips a tile whose download is in progress, or one already fetched, unless that
			// fetch produced no image more than MaxNullCacheTime ms ago.
			if (tileCache.IsFetching)
				return;
			if (tileCache.IsCached)
			{
				if (tileCache.Image != null)
					return;
				if ((DateTime.Now - tileCache.CacheTime).TotalMilliseconds > MaxNullCacheTime)
				{
					tileCache.IsCached = false;
				}
				else
					return;
			}
			_taskFactory.StartNew(() =>
			{
				tileCache.IsFetching = true;
				Exception ex;
				Stream stream = WebRequestHelper.DownloadData(tile.Uri, timeout, true, _proxy, out ex);
				Image result = null;
				if (!tileCache.IsDisposed && stream != null && ex == null)
				{
					try
					{
						result = Image.FromStream(stream);
					}
					catch (Exception streamEx)
					{
						ex = streamEx;
					}
				}

				lock (_sync)
				{
					// A result for a zoom other than the current one is stored, or disposed if its
					// tile was disposed, with no trimming and no callbacks.
					if (tile.ZoomLevel != _currentZoom)
					{
						if (tileCache.IsDisposed)
						{
							if (result != null)
								result.Dispose();
						}
						else
						{
							tileCache.Image = result;
						}
					}
					else
					{
						// Trimming happens before this tile is stored, and both callbacks run
						// while _sync is held.
						DumpCache(tile.ZoomLevel, tile.Col, tile.Row);

						tileCache.Image = result;
						tileCache.CacheTime = DateTime.Now;

						if (result == null)
						{
							failed(tile, ex);
						}
						else
						{
							success(tile, result);
						}
					}

					// A failed attempt also counts as cached, which makes GetImageAsync wait out
					// the 60-second window before retrying.
					tileCache.IsCached = true;
					tileCache.IsFetching = false;
				}

			}, _cts.Token);
		}
	}
}
