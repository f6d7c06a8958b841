/*
 * Draws map tiles from a TileLoader cache, starting a download for each tile not yet cached. A
 * missing tile is filled in for now with the matching part of a cached tile from a lower zoom
 * level, or with an embedded blank image. Each completed download raises TileLoaded so the owner
 * can redraw. It also supplies polyline widths from tagged source items and hit-tests placemark
 * markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using C1.Win.Map;

internal class TileMapDevice : MapDeviceBase
{
	private readonly C1Map _c1Map;
	private readonly TileLoader _tileLoader;
	/// <summary>
	/// Raised with a null sender when a download finishes.
	/// </summary>
	public event EventHandler<EventArgs> TileLoaded;

	public TileMapDevice(C1Map c1Map)
	{
		_c1Map = c1Map;
		_tileLoader = new TileLoader(_c1Map.Proxy);
	}

	private void RaiseTileLoaded()
	{
		if (TileLoaded != null)
			TileLoaded(null, EventArgs.Empty);
	}

	public override void CancelPending()
	{
		// Cancelling pending work resets the loader's cache.
		_tileLoader.ResetCache();
	}

	#region IMapTileDevice

	public override void RenderTiles(IList<C1.FlexMap.TileItem> tiles)
	{
		if (tiles.Count == 0)
			return;

		// Update Cache's ZoomLevel.
		_tileLoader.SetZoomLevel(tiles[0].ZoomLevel);

		var downloadTargets = new List<C1.FlexMap.TileItem>();
		if (UseOffscreenBuffer)
		{
			// The bitmap covers the union of all tile rectangles. The translation maps tile
			// coordinates into it, and the image is drawn back once at that union's location.
			var bounds = StyleHelper.ToRectangle(tiles.Select(t => StyleHelper.ToBounds(t.Bounds)));
			using (var image = new Bitmap(bounds.Width, bounds.Height))
			using (var graphics = System.Drawing.Graphics.FromImage(image))
			{
				graphics.TranslateTransform(-bounds.Left, -bounds.Top);
				foreach (var tile in tiles)
				{
					if (DrawTile(graphics, tile))
						downloadTargets.Add(tile);
				}
				Canvas.DrawImageUnscaled(image, bounds.Location);
			}
		}
		else
		{
			foreach (var tile in tiles)
			{
				if (DrawTile(Canvas, tile))
					downloadTargets.Add(tile);
			}
		}

		// ダウンロードが必要なタイルはダウンロードを開始
		foreach (var tile in downloadTargets)
		{
			_tileLoader.StartDownloadTile(
				tile,
				_c1Map.TileLayer.Timeout,
				(t, img) => RaiseTileLoaded(),
				(t, ex) => { });
		}
	}

	/// <summary>
	/// Draws the best available image for the tile and returns true when the tile itself is not
	/// cached and needs downloading.
	/// </summary>
	private bool DrawTile(System.Drawing.Graphics g, C1.FlexMap.TileItem tile)
	{
		var bounds = StyleHelper.ToBounds(tile.Bounds);
		var srcBounds = new Rectangle(0, 0, 256, 256);
		var download = false;
		Image image;
		// 対象のタイルのキャッシュがある場合
		if (_tileLoader.GetTileImage(tile, out image) && image != null)
		{
			// 描画
			srcBounds = new Rectangle(0, 0, image.Width, image.Height);
		}
		// キャッシュがない場合
		else
		{
			// ロード中の処理としてダウンロードして更新通知
			download = true;
			int imageZ;
			// 複数タイル（ズームアウト）の部分描画として、大きいタイルから、部分矩形を作る
			if (_tileLoader.GetNonBlankTileImage(tile, out image, out imageZ)
				&& image != null)
			{
				// 過去のタイル(ズームアウト状態)から部分描画
				var factor = (int)Math.Pow(2, tile.ZoomLevel - imageZ);
				var xIdx = tile.Col % factor;
				var yIdx = tile.Row % factor;
				var partWidth = (float)image.Width / (float)factor;
				var partHeight = (float)image.Height / (float)factor;
				var x = partWidth * xIdx;
				var y = partHeight * yIdx;
				srcBounds = StyleHelper.ToBounds((C1.Win.Interop.Rect)new RectangleF(x, y, partWidth, partHeight));
			}
			else
			{
				// ダウンロード中の描画なので一時的に空白タイルにする
				var stream = GetType().Assembly.GetManifestResourceStream("C1.Win.Map.BlankImage.png");
				if (stream != null)
				{
					image = Image.FromStream(stream);
					srcBounds = new Rectangle(0, 0, image.Width, image.Height);
				}
			}
		}
		if (image != null)
			g.DrawImage(image, bounds, srcBounds, GraphicsUnit.Pixel);
		return download;
	}

	#endregion

	public override double GetPolylineWidth(C1.FlexMap.VectorPolyline polyline)
	{
		// Uses the stroke width of the C1.Win.Map.VectorPolyline stored in Tag; any other Tag
		// falls back to the base width of 1.0.
		var style = polyline.Tag as C1.Win.Map.VectorPolyline;
		if (style == null)
			return base.GetPolylineWidth(polyline);
		return style.Style.Stroke.Width;
	}

	public override bool HitTestPlacemark(C1.FlexMap.VectorPlacemark placemark, C1.Win.Interop.Point point)
	{
		if (placemark.Marker.MarkerShape == C1.FlexMap.MarkerShape.None)
			return false;
		var style = placemark.Style as C1.Win.Map.Style ?? defaultStyle;
		// A cheap bounds check runs before MarkerRenderer's exact test, and the first point that
		// passes both returns true.
		foreach (var p in placemark.Points)
		{
			var bounds = p.ShapeBounds;
			if (!bounds.Contains(point))
				continue;
			if (MarkerRenderer.HitTest(Canvas, placemark.Marker, style, bounds.ToRectangleF(), point.ToPointF()))
				return true;
		}
		return false;
	}
}
