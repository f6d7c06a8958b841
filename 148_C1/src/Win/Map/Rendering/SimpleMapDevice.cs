/*
 * Renders tiles synchronously for a Graphics supplied at construction, with no cache. Each tile is
 * downloaded on every call unless ShowEmptyTile is set, and the embedded blank image stands in
 * when no data arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.FlexMap;
using System.Drawing;
using System.IO;

namespace C1.Win.Map.Rendering
{
  internal class SimpleMapDevice : MapDeviceBase
  {
    private readonly C1Map _map;

    public SimpleMapDevice(C1Map map, Graphics g)
    {
      _map = map;
      this.Graphics = g;
    }

    /// <summary>
    /// Merging composes all tiles into one bitmap offset by the union's top-left corner, then
    /// copies it to Graphics in a single call.
    /// </summary>
    public override void RenderTiles(IList<TileItem> tiles)
    {
      if (MergeTiles)
      {
        System.Drawing.Rectangle tilesBounds = RenderingUtils.GetBounds(tiles.Select(t => RenderingUtils.RoundRect(t.Bounds)));
        using (Bitmap tilesImage = new Bitmap(tilesBounds.Width, tilesBounds.Height))
        {
          using (Graphics tilesGraphics = Graphics.FromImage(tilesImage))
          {
            tilesGraphics.TranslateTransform(-tilesBounds.Left, -tilesBounds.Top);
            foreach (TileItem tile in tiles)
            {
              RenderTile(tilesGraphics, tile);
            }
            Graphics.DrawImageUnscaled(tilesImage, tilesBounds.Location);
          }
        }
      }
      else
      {
        foreach (TileItem tile in tiles)
        {
          RenderTile(Graphics, tile);
        }
      }
    }

    private void RenderTile(Graphics g, TileItem tile)
    {
      Exception ex;

      Stream dataStream = ShowEmptyTile ? null : WebRequestHelper.DownloadData(tile.Uri, _map.TileLayer.Timeout,  true, _map.Proxy, out ex);
      if (dataStream == null)
      {
        // If the blank resource is missing as well, the tile is left undrawn.
        dataStream = this.GetType().Assembly.GetManifestResourceStream("C1.Win.Map.BlankImage.png"); 
      }
      if (dataStream == null)
        return;

      // An image that cannot be decoded or drawn leaves only that tile undrawn, and the other
      // tiles are still drawn.
      try
      {
        using (Image tileImage = Image.FromStream(dataStream))
        g.DrawImage(tileImage, RenderingUtils.RoundRect(tile.Bounds),
          new System.Drawing.Rectangle(0, 0, tileImage.Width, tileImage.Height), GraphicsUnit.Pixel);
      }
      catch (Exception)
      {
      }
    }
  }
}
