/*
 * Renders map tiles for the interactive control using a cache and background downloads.
 * RenderTiles draws each tile from the TileManager cache, or a scaled-up part of a cached coarser
 * tile, or an embedded blank image. It then requests every tile that was not cached, and each
 * completed download raises TileLoad so the control can redraw. The class also supplies polyline
 * widths from the control's styles and marker-accurate placemark hit testing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using C1.FlexMap;
using C1.Win.Interop;
using System.Linq;
using RectangleF = System.Drawing.RectangleF;

namespace C1.Win.Map.Rendering
{

  internal class NormalMapDevice : MapDeviceBase
  {
    private readonly C1Map _map;
    private readonly TileManager _tileManager;

    public NormalMapDevice(C1Map map)
    {
      _map = map;
      _tileManager = new TileManager(_map.Proxy);
    }

    /// <summary>
    /// Raised with a null sender once per finished tile download.
    /// </summary>
    public event EventHandler<EventArgs> TileLoad;

    private void OnTileLoaded()
    {
      if (TileLoad != null)
        TileLoad(null, EventArgs.Empty);
    }

    public override void ClearTileCache()
    {
      _tileManager.ClearCache();
    }

    public override void RenderTiles(IList<TileItem> tiles)
    {
      // Empty input starts no job; otherwise the job's zoom level is taken from the first tile.
      if (tiles.Count == 0)
        return;
      _tileManager.StartNewJob(tiles[0].ZoomLevel);
      List<TileItem> tilesToDownload = new List<TileItem>();

      // Merging draws all tiles into one off-screen bitmap shifted by the union's top-left corner,
      // then copies it to the target in one call.
      if (MergeTiles)
      {
        System.Drawing.Rectangle tilesBounds = RenderingUtils.GetBounds( tiles.Select(t => RenderingUtils.RoundRect(t.Bounds)));
        using (Bitmap tilesImage = new Bitmap(tilesBounds.Width, tilesBounds.Height))
        {
          using (Graphics tilesGraphics = Graphics.FromImage(tilesImage))
          {
            tilesGraphics.TranslateTransform(-tilesBounds.Left, -tilesBounds.Top);
            foreach (TileItem tile in tiles)
            {
              bool downloadRequired = RenderTile(tilesGraphics, tile);
              if (downloadRequired) tilesToDownload.Add(tile);
            }
            Graphics.DrawImageUnscaled(tilesImage, tilesBounds.Location);
          }
        }
      }
      else
      {
        foreach (TileItem tile in tiles)
        {
          bool downloadRequired = RenderTile(Graphics, tile);
          if (downloadRequired) tilesToDownload.Add(tile);
        }
      }

      // Downloads start only after every tile is drawn, so a pass always shows the fallback
      // content first.
      foreach (var tile in tilesToDownload)
      {
        _tileManager.GetImageAsync( tile, _map.TileLayer.Timeout,
          (t, img)=>OnTileLoaded(),
          (t, ex) => {  });
      }
    }

    /// <summary>
    /// Returns true when the tile is not cached at its own zoom level and must be requested.
    /// </summary>
    private bool RenderTile(Graphics g, TileItem tile)
    {
      System.Drawing.Rectangle tileBounds = RenderingUtils.RoundRect(tile.Bounds);
      System.Drawing.Rectangle cropBounds = new System.Drawing.Rectangle(0, 0, 256, 256);
      Image image;
      bool requested = false;
      if (_tileManager.TryGetImage(tile, out image) && image != null)
      {
        cropBounds = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
      }
      else
      {
        requested = true;
        int nLevel;
        if (_tileManager.TryGetUpperImage(tile, out image, out nLevel) && image != null)
        {
          // Crops the matching part of a coarser cached tile. Zoom 5 over level 3 gives diff 4,
          // and column 13 gives 13 % 4 = 1, so with a 256-pixel image the source is x 64 with
          // width 64.
          int diff = (int)Math.Pow(2, tile.ZoomLevel - nLevel);
          int col = tile.Col % diff;
          int row = tile.Row % diff;

          float tmpW = (float)image.Width / diff;
          float tmpH = (float)image.Height / diff;
          float tmpLeft = tmpW * col;
          float tmpTop = tmpH * row;
          
          cropBounds = RenderingUtils.RoundRect((C1.Win.Interop.Rect)new RectangleF(tmpLeft, tmpTop, tmpW, tmpH));
        }
        else
        {
          using (Stream stream = this.GetType().Assembly.GetManifestResourceStream("C1.Win.Map.BlankImage.png"))
          {
            if (stream != null)
            {
              using (Image blankImage = Image.FromStream(stream))
              {
                g.DrawImage(blankImage, tileBounds, new System.Drawing.Rectangle(0, 0, blankImage.Width, blankImage.Height), GraphicsUnit.Pixel);
              }
              // The blank image is already drawn here, so image is cleared to skip the draw below.
              image = null;
            }
          }
        }
      }

      if (image != null) 
        g.DrawImage(image, tileBounds, cropBounds, GraphicsUnit.Pixel);

      return requested;
    }

    /// <summary>
    /// Uses the stroke width of the control's polyline stored in Tag, falling back to the base
    /// result when Tag holds anything else.
    /// </summary>
    public override double GetPolylineWidth(C1.FlexMap.VectorPolyline polyline)
    {
      var vectorPolyline = polyline.Tag as VectorPolyline;
      if (vectorPolyline == null)
        return base.GetPolylineWidth(polyline);
      return vectorPolyline.Style.Stroke.Width;
    }

    /// <summary>
    /// A placemark without a marker shape never hits. Otherwise each point's shape bounds are
    /// checked first, and only then MarkerUtils tests the actual marker using the placemark's style
    /// or DefaultStyle.
    /// </summary>
    public override bool HitTestPlacemark(C1.FlexMap.VectorPlacemark flexPlacemark, Interop.Point point)
    {
      if (flexPlacemark.Marker.MarkerShape == C1.FlexMap.MarkerShape.None)
        return false;
      Style style = (flexPlacemark.Style as Style) ?? this.DefaultStyle;

      foreach (var point1 in flexPlacemark.Points)
      {
        C1.Win.Interop.Rect rect = point1.ShapeBounds;
        if (rect.Contains(point))
        {
          if (MarkerUtils.IsVisible(Graphics, flexPlacemark.Marker, style, rect.ToRectangleF(), point.ToPointF()))
            return true;
        }
      }
      return false;
    }
  }
}
