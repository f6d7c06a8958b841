/*
 * Paints map tiles onto the canvas, either directly or through one offscreen bitmap that covers
 * the union of all tile bounds. Each tile image is downloaded unless ForceRedraw is set, and an
 * embedded blank image is used when there is no stream.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using C1.FlexMap;
using C1.Win.Map;

internal class TileRenderer : MapDeviceBase
{
	private readonly C1Map map;

	public TileRenderer(C1Map map, Graphics graphics)
	{
		this.map = map;
		Canvas = graphics;
	}

	public override void RenderTiles(IList<TileItem> tiles)
	{
		if (UseOffscreenBuffer)
		{
			Rectangle rectangle = StyleHelper.Union(tiles.Select((TileItem t) => StyleHelper.ToRectangle(t.Bounds)));
			using Bitmap image = new Bitmap(rectangle.Width, rectangle.Height);
			using Graphics graphics = Graphics.FromImage(image);
			// The shift lets DrawTile keep using canvas coordinates: a union starting at (256,
			// 512) puts a tile at that point at bitmap (0, 0).
			graphics.TranslateTransform(-rectangle.Left, -rectangle.Top);
			foreach (TileItem item in tiles)
			{
				DrawTile(graphics, item);
			}
			Canvas.DrawImageUnscaled(image, rectangle.Location);
			return;
		}
		foreach (TileItem item2 in tiles)
		{
			DrawTile(Canvas, item2);
		}
	}

	private void DrawTile(Graphics graphics, TileItem tile)
	{
		Stream stream = (ForceRedraw ? null : TileDownloader.Download(tile.Uri, map.TileLayer.Timeout, honorUserNetworkSettings: true, map.Proxy, out var _));
		if (stream == null)
		{
			stream = GetType().Assembly.GetManifestResourceStream("C1.Win.Map.BlankImage.png");
		}
		if (stream == null)
		{
			return;
		}
		try
		{
			using Image image = Image.FromStream(stream);
			// The whole source image is scaled into the tile's bounds. A tile whose stream cannot
			// be decoded is left undrawn.
			graphics.DrawImage(image, StyleHelper.ToRectangle(tile.Bounds), new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
		}
		catch (Exception)
		{
		}
	}
}
