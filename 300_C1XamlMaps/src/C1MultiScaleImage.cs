/*
 * Displays a map-like image built from square tiles that a C1MultiScaleTileSource supplies, with
 * continuous zoom and pan driven by ViewportOrigin and ViewportWidth. Each whole zoom level is a
 * Layer that draws its tiles into one of two large C1SurfaceImageSource bitmaps, so at most two
 * levels are on screen and a newly shown level takes over the bitmap an older one used. A change
 * of view goes through Redraw, which either renders at once or rescales the existing layers and
 * defers the work to a 10 ms one-shot timer; ReallyRedraw then picks the layer, queues the tiles
 * around the view and transforms the layers into place. Tile requests are stamped with a
 * generation number, at most eight are in flight, and each finished download is drawn into the
 * layer's bitmap and remembered so it can be erased when the bitmap is reused or re-centred.
 * BeginUpdate and EndUpdate suspend these redraws and run one on the final EndUpdate.
 */
using C1.Util.Licensing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Animation;
using Windows.Web.Http;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// Represents an image container that supports continuously zooming and panning.
    /// </summary>
    [TemplatePart(Name = C1MultiScaleImage.RootElementName, Type = typeof(Canvas))]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    public partial class C1MultiScaleImage : Control
    {
        #region Fields
        /// <summary>
        /// Pixel size of each of the two surface bitmaps; stays Size.Empty until InitialImages
        /// runs, and RenderLayer creates no layer canvas before then.
        /// </summary>
        private Size _defaultSize;
        /// <summary>
        /// Size of the area around the view whose tiles are fetched; also sets how far the view may
        /// move before RenderLayer fetches again.
        /// </summary>
        private Size _defaultUpdateBoundsSize;
        /// <summary>
        /// The two shared surface bitmaps and the Image element showing each; layers borrow them in
        /// turn.
        /// </summary>
        private Dictionary<C1SurfaceImageSource, Image> _images;
        /// <summary>
        /// Rectangles already drawn into each surface, kept so ClearImageContent can erase exactly
        /// those areas.
        /// </summary>
        private Dictionary<C1SurfaceImageSource, List<Rect>> _updatedBounds;
        /// <summary>
        /// Index (0 or 1) of the surface the next new layer takes; RenderLayer toggles it.
        /// </summary>
        private int _availableImageIndex;
        /// <summary>
        /// Zoom and origin seen by the previous Redraw, used to tell a pure pan from a zoom change.
        /// </summary>
        private double _oldZoom;
        private Point _oldOrigin;
        private bool _disposed;
        /// <summary>
        /// One-shot timer that defers ReallyRedraw while the zoom is changing.
        /// </summary>
        private DispatcherTimer _timer;
        private const string BLANKIMAGE = "BlankImage.png";
        /// <summary>
        /// Tiles waiting to be requested, and tiles whose download is in flight.
        /// </summary>
        private List<Tile> _requestQueue;
        private List<Tile> _pendingRequests;
        /// <summary>
        /// Layers indexed by their whole zoom level; GetLayer fills gaps.
        /// </summary>
        private List<Layer> _layers;
        /// <summary>
        /// Incremented on each UpdateNeeds pass; queued tiles not stamped with the current value
        /// are dropped by UpdateRequests.
        /// </summary>
        private int _generation;
        private const int _maxPendingRequests = 8;
        /// <summary>
        /// Remaining-tile count last reported, so TilesLoadProgress fires only when it changes.
        /// </summary>
        private int _lastTilesRemaining;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; property changes skip redrawing while it is above
        /// zero.
        /// </summary>
        private int _updating;
        /// <summary>
        /// Optional callback that maps a layer zoom to the pixel rectangle holding data; null
        /// treats every tile as in range.
        /// </summary>
        private Func<double, Rect> _getLongLatRange;
        internal bool _isLoaded;
        internal Canvas _elementRoot;
        internal const string RootElementName = "Root";
        #endregion Fields

        #region Ctors
        /// <summary>
        /// Registers the dependency properties; ViewportWidth defaults to 1.0, showing the full
        /// image width.
        /// </summary>
        static C1MultiScaleImage()
        {
            ViewportOriginProperty = DependencyProperty.Register("ViewportOrigin", typeof(Point), typeof(C1MultiScaleImage), new PropertyMetadata(null, OnViewportOriginPropertyChanged));
            ViewportWidthProperty = DependencyProperty.Register("ViewportWidth", typeof(double), typeof(C1MultiScaleImage), new PropertyMetadata(1.0, OnViewportWidthPropertyChanged));
            SourceProperty = DependencyProperty.Register("Source", typeof(C1MultiScaleTileSource), typeof(C1MultiScaleImage), new PropertyMetadata(null, OnSourcePropertyChanged));

            IsMouseOverProperty = DependencyProperty.Register("IsMouseOver", typeof(bool), typeof(C1MultiScaleImage), new PropertyMetadata(null, OnIsMouseOverPropertyChanged));
            ForceMouseOverProperty = DependencyProperty.Register("ForceMouseOver", typeof(bool), typeof(C1MultiScaleImage), new PropertyMetadata(null, OnForceMouseOverPropertyChanged));
        }

        /// <summary>
        /// Registers the license and sets up the redraw timer; the timer stops itself on each tick,
        /// so every Start yields at most one ReallyRedraw.
        /// </summary>
        private void SetCustomDefaultValues()
        {
            LicenseHelper.License(typeof(C1MultiScaleImage), this);
            _defaultSize = Size.Empty;
            _defaultUpdateBoundsSize = Size.Empty;
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            _timer.Tick += (s, e) =>
            {
                _timer.Stop();
                ReallyRedraw();
            };
        }

        private void InitialImages()
        {
            if(_defaultUpdateBoundsSize.IsEmpty && Source !=null)
            {
                // The fetched area is at least twice the control size and at least two tiles wider
                // and taller than it. Example: 1000×600 with 256-pixel tiles gives max(2000, 1512)
                // by max(1200, 1112) = 2000×1200, so each surface is 5000×3000.
                _defaultUpdateBoundsSize = new Size(Math.Max(2 * ActualWidth, Source.TileWidth * 2 + ActualWidth), Math.Max(2 * ActualHeight, Source.TileHeight * 2 + ActualHeight));
                _defaultSize = new Size(2.5 * _defaultUpdateBoundsSize.Width, 2.5 * _defaultUpdateBoundsSize.Height);
                _oldZoom = Zoom;
                // Exactly two surfaces are created and keyed identically in both dictionaries;
                // ClearImageContent relies on every surface having an entry in _updatedBounds.
                for (int i = 0; i < 2; i++)
                {
                    C1SurfaceImageSource image = new C1SurfaceImageSource((int)Math.Round(_defaultSize.Width), (int)Math.Round(_defaultSize.Height), false);
                    _images.Add(image, new Image { Source = image.ImageSource });
                    _updatedBounds.Add(image, new List<Rect>());
                }
            }
        }

        /// <summary>
        /// Wraps the surface allocation in an update block so the closing EndUpdate triggers the
        /// first Redraw.
        /// </summary>
        private void C1MultiScaleImage_Loaded(object sender, RoutedEventArgs e)
        {
            BeginUpdate();
            InitialImages();
            EndUpdate();
        }

        /// <summary>
        /// Creates a new instance of <see cref="C1MultiScaleImage"/>.
        /// </summary>
        public C1MultiScaleImage()
        {
            _images = new Dictionary<C1SurfaceImageSource, Image>(2);
            _updatedBounds = new Dictionary<C1SurfaceImageSource, List<Rect>>(2);
            // Sentinel far from any real origin, so the first Redraw counts as a move.
            _oldOrigin = new Point(int.MinValue, int.MinValue);
            _requestQueue = new List<Tile>();
            _pendingRequests = new List<Tile>();
            _layers = new List<Layer>();
            _throwIsMouseOverChanged = true;

            // Styles and templates
            DefaultStyleKey = typeof(C1MultiScaleImage);
            // Disabling the control also clears IsMouseOver, so the visual state becomes Disabled
            // and not MouseOver after re-enabling.
            this.IsEnabledChanged += new DependencyPropertyChangedEventHandler(delegate (object s, DependencyPropertyChangedEventArgs a)
            {
                if (!IsEnabled)
                {
                    IsMouseOver = false;
                }
                ChangeVisualStateCommon(true);
            });
            SetCustomDefaultValues();
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when one or more tiles have loaded for the current view.
        /// </summary>
        public event EventHandler<TilesLoadProgressEventArgs> TilesLoadProgress;

        /// <summary>
        /// The remaining count is queued plus in-flight tiles; it is reported only when it differs
        /// from the last report.
        /// </summary>
        private void OnTilesLoadProgress()
        {
            int remaining = _requestQueue.Count + _pendingRequests.Count;
            if (TilesLoadProgress != null && remaining != _lastTilesRemaining)
            {
                TilesLoadProgress(this, new TilesLoadProgressEventArgs(remaining));
            }
            _lastTilesRemaining = remaining;
        }
        #endregion Events

        #region Public methods

        /// <summary>
        /// Signals the start of update.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls nest; each one must be matched by an EndUpdate before redrawing resumes.
            _updating++;
        }

        /// <summary>
        /// Signals the end of update and performs last update.
        /// </summary>
        public void EndUpdate()
        {
            // Redraws when the count falls to zero and clamps unmatched calls back to zero.
            // Example: two BeginUpdate calls and one EndUpdate leave the count at 1, so nothing is
            // redrawn yet.
            if (--_updating <1)
            {
                _updating = 0;
                Redraw();
            }
        }
        #endregion

        #region ViewportOrigin

        /// <summary>
        /// Gets or sets position of the image inside viewport. Value represents just a scaled size image.
        /// </summary>
        public Point ViewportOrigin
        {
            get { return (Point)GetValue(ViewportOriginProperty); }
            set { SetValue(ViewportOriginProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ViewportOrigin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportOriginProperty;

        private static void OnViewportOriginPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1MultiScaleImage;
            Point old = (Point)e.OldValue;
            c.OnViewportOriginChanged(old);
        }

        /// <summary>
        /// Inside an update block the change is only recorded; the final EndUpdate redraws with the
        /// latest values.
        /// </summary>
        private void OnViewportOriginChanged(Point old)
        {
            if (_updating > 0)
            {
                return;
            }
            Redraw();
        }
        #endregion ViewportOrigin

        #region ViewportWidth

        /// <summary>
        /// Gets or sets part displayed of the contented image.
        /// 0 represents unscaled image, 1 is the default full scale image.
        /// </summary>
        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            set { SetValue(ViewportWidthProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="ViewportWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportWidthProperty;

        private static void OnViewportWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1MultiScaleImage;
            double old = (double)e.OldValue;
            c.OnViewportWidthChanged(old);
        }

        private void OnViewportWidthChanged(double old)
        {
            if (_updating > 0)
            {
                return;
            }
            Redraw();
        }
        #endregion ViewportWidth

        #region Source

        /// <summary>
        /// Gets or sets a <see cref="C1MultiScaleTileSource"/> that represents the underlying collection of 
        /// displayed tiles.
        /// </summary>
        public C1MultiScaleTileSource Source
        {
            get { return (C1MultiScaleTileSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty;

        private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1MultiScaleImage;
            var old = (C1MultiScaleTileSource)e.OldValue;
            c.OnSourceChanged(old);
        }

        /// <summary>
        /// Discards every layer, canvas, queued and pending tile, and erases the drawn surface
        /// areas, so tiles of the previous source never show. A Source set inside an update block
        /// skips this teardown; EndUpdate then only redraws.
        /// </summary>
        private void OnSourceChanged(C1MultiScaleTileSource old)
        {
            if (_updating > 0)
            {
                return;
            }
            _requestQueue.Clear();
            _pendingRequests.Clear();
            foreach (Layer layer in _layers)
            {
                if (layer.Canvas != null)
                {
                    layer.Canvas.Children.Clear();
                    if (_elementRoot != null)
                    {
                        _elementRoot.Children.Remove(layer.Canvas);
                    }
                    layer.Canvas = null;
                }
                // ClearImageContent returns at once for a layer that holds no surface.
                ClearImageContent(layer.SurfaceImageSource);
                layer.SurfaceImageSource = null;
            }
            _layers.Clear();
            Redraw();
        }

        #endregion Source

        #region Private methods

        /// <summary>
        /// Top-left corner of the view in pixels at the current fractional zoom. Both axes scale by
        /// ActualWidth because viewport values are fractions of the image width. Example:
        /// ViewportOrigin (0.25, 0.1), ActualWidth 1000, ViewportWidth 0.5 gives (500, 200).
        /// </summary>
        private Point Origin
        {
            get
            {
                return new Point(ViewportOrigin.X * ActualWidth / ViewportWidth, ViewportOrigin.Y * ActualWidth / ViewportWidth);
            }
        }

        /// <summary>
        /// Viewport height in the same width-relative units as ViewportWidth; returns 0 before the
        /// control has a width.
        /// </summary>
        private double ViewportHeight
        {
            get
            {
                if (ActualWidth <= 0)
                {
                    return 0;
                }
                return ViewportWidth * ActualHeight / ActualWidth;
            }
        }

        /// <summary>
        /// Fractional zoom level, log2 of the control width over twice the tile width times
        /// ViewportWidth. Example: width 1024, 256-pixel tiles and ViewportWidth 1 give log2(2) =
        /// 1; ViewportWidth 0.5 gives 2. Throws if Source is null.
        /// </summary>
        private double Zoom
        {
            get
            {
                return Math.Log(ActualWidth / (Source.TileWidth * 2 * ViewportWidth), 2);
            }
        }

        private void Redraw()
        {
            if (_disposed)
            {
                return;
            }
            // Nothing can be drawn before the template root exists, a source is set and the
            // control has a width.
            if (_elementRoot == null || Source == null || ActualWidth == 0)
            {
                return;
            }
            double newZoom = Zoom;
            Point newOrigin = Origin;
            // A pan at constant zoom renders immediately; a zoom change or no movement only
            // rescales the current layers and restarts the timer, so rapid zoom steps collapse
            // into one ReallyRedraw.
            if (Math.Abs(_oldZoom - Zoom) < 0.0001 && Distance(_oldOrigin, Origin) > 0.001)
            {
                _timer.Stop();
                ReallyRedraw();
            }
            else
            {
                TransformLayers();
                _timer.Stop();
                _timer.Start();
            }
            _oldZoom = newZoom;
            _oldOrigin = newOrigin;
        }

        /// <summary>
        /// Order matters: RenderLayer may take a surface away from another layer, CleanLayers then
        /// detaches the layer left empty, and TransformLayers positions whatever remains.
        /// </summary>
        private void ReallyRedraw()
        {
            if (_disposed)
            {
               return;
            }
            RenderLayer();
            CleanLayers();
            TransformLayers();
        }

        /// <summary>
        /// A layer whose canvas has no children either had its Image taken by a newer layer or
        /// never received one; its tiles are reset and its canvas and surface are detached.
        /// </summary>
        private void CleanLayers()
        {
            foreach (Layer layer in _layers.Where(l => l.Canvas != null).ToList())
            {
                if (layer.Canvas.Children.Count == 0)
                {
                    layer.Reset();
                    _elementRoot.Children.Remove(layer.Canvas);
                    layer.SurfaceImageSource = null;
                    layer.Canvas = null;
                }
            }
        }

        /// <summary>
        /// Scales each shown layer from its own zoom to the current one and places it by
        /// GetCanvasOffset.
        /// </summary>
        private void TransformLayers()
        {
            foreach (Layer layer in _layers.Where(l => l.Canvas != null))
            {
                Canvas elem = layer.Canvas;
                // Example: at Zoom 1.3 a zoom-1 layer is scaled by 2^0.3 ≈ 1.23 and a zoom-2 layer
                // by 2^-0.7 ≈ 0.62.
                double transformChange = Math.Pow(2, Zoom - layer.Zoom);

                elem.RenderTransform = new TransformGroup
                {
                    Children = 
                    {
                        new ScaleTransform {ScaleX = transformChange, ScaleY = transformChange}
                    }
                };
                int index = 0;
                // The layer matching the rounded zoom gets ZIndex 1 so it covers the coarser or
                // finer layer being replaced.
                if (layer.Zoom == (int)Math.Round(Zoom))
                    index = 1;
                Canvas.SetZIndex(elem, index);
                Point offset = GetCanvasOffset(layer);
                Canvas.SetLeft(elem, offset.X);
                Canvas.SetTop(elem, offset.Y);
            }
        }

        /// <summary>
        /// Callback that CheckTileInRange uses to limit which tiles get a URI.
        /// </summary>
        internal Func<double, Rect> GetLongLatRange
        {
            get
            {
                return _getLongLatRange;
            }
            set
            {
                _getLongLatRange = value;
            }
        }

        /// <summary>
        /// Marks a tile in range when its pixel span at the layer's zoom overlaps the rectangle
        /// returned for that zoom on both axes; a tile out of range is still queued but
        /// UpdateRequests asks for it with no URI.
        /// </summary>
        private void CheckTileInRange(Tile tile, Func<double, Rect> getLongLatRange)
        {
            if (getLongLatRange == null)
            {
                tile.IsInRange = true;
                return;
            }

            int x = tile.Coord.X * Source.TileWidth;
            int y = tile.Coord.Y * Source.TileHeight;
            int z = tile.Layer.Zoom;
            Rect bounds = getLongLatRange(z);

            // Horizontal test: the tile starts left of the rectangle and reaches its left edge, or
            // starts inside it.
            if ((x <= bounds.X && x + Source.TileWidth >= bounds.X) || (x >= bounds.X && x <= bounds.Right))
                if ((y <= bounds.Y && y + Source.TileWidth >= bounds.Y) || (y >= bounds.Y && y <= bounds.Bottom))
                    tile.IsInRange = true;
                else
                    tile.IsInRange = false;
            else
                tile.IsInRange = false;

            return;
        }

        /// <summary>
        /// Dispose C1MultiScaleImage Content at any time you want to stop using it.
        /// Once C1MultiScaleImage has been disposed it shouldn't be used.
        /// Dispose can be called any amount of times without any problem.
        /// </summary>
        internal void Dispose()
        {
            // Setting this flag first stops Redraw, ReallyRedraw and any download still completing
            // from touching the released surfaces.
            _disposed = true;
            if (_timer != null)
            {
                _timer.Stop();
            }
            _defaultUpdateBoundsSize = Size.Empty;
            for(int i = 0; i < _images.Values.Count; i++)
            {
                Image img = _images.Values.ElementAt(i);
                img.Source = null;
                img.RemoveFromParent();
                _images.Keys.ElementAt(i).Dispose();
                _updatedBounds.Keys.ElementAt(i).Dispose();
            }
            foreach(Layer layer in _layers)
            {
                if(layer.Canvas !=null)
                {
                    layer.Canvas.Children.Clear();
                    layer.Canvas = null;
                }
                if(layer.SurfaceImageSource !=null)
                {
                    layer.SurfaceImageSource.Dispose();
                    layer.SurfaceImageSource = null;
                }
                layer.Reset();
            }
            if (_elementRoot != null)
            {
                _elementRoot.Children.Clear();
            }
            _layers.Clear();
            _images.Clear();
            _updatedBounds.Clear();
            _pendingRequests.Clear();
            _requestQueue.Clear();
            _availableImageIndex = 0;
        }
        
        /// <summary>
        /// Position of a layer's canvas on screen: its surface origin scaled to the current zoom,
        /// minus the view origin.
        /// </summary>
        private Point GetCanvasOffset(Layer layer)
        {
            double transformChange = Math.Pow(2, Zoom - layer.Zoom);
            return new Point(layer.BaseOrigin.X * transformChange - Origin.X, layer.BaseOrigin.Y * transformChange - Origin.Y);
        }

        /// <summary>
        /// Decides whether the surface window must be re-centred: the view plus one tile of margin
        /// runs past the surface's right or bottom edge while the layer extends further, or comes
        /// within one tile of the left or top edge while the surface does not start at the layer's
        /// edge.
        /// </summary>
        private bool NeedResize(Layer layer)
        {
            bool resize = false;
            Point offset = GetCanvasOffset(layer);
            // Pixel size of the whole layer; example: zoom 2 gives 512 × 4 = 2048.
            double layerSize = 512 * Math.Pow(2.0, layer.Zoom);
            double width = Source.TileWidth;
            double height = Source.TileHeight;

            // -offset is the view's position inside the surface in layer pixels, valid while the
            // layer is shown at its own zoom.
            if (-offset.X + ActualWidth + width > _defaultSize.Width)
                if (layer.BaseOrigin.X + _defaultSize.Width < layerSize)
                    resize = true;
            if (-offset.Y + ActualHeight + height > _defaultSize.Height)
                if (layer.BaseOrigin.Y + _defaultSize.Height < layerSize)
                    resize = true;

            if (-offset.X < width && layer.BaseOrigin.X > 0)
                resize = true;
            if (-offset.Y < height && layer.BaseOrigin.Y > 0)
                resize = true;

            return resize;
        }

        /// <summary>
        /// Stamps the tile with the current generation so UpdateRequests keeps it, and queues it
        /// only once and only when not already requested or answered.
        /// </summary>
        private void RenderTile(Tile tile)
        {
            tile.Generation = _generation;

            if (tile.Status == Status.None || tile.Status == Status.Cleared)
            {
                if (!_requestQueue.Contains(tile))
                {
                    _requestQueue.Add(tile);
                }
            }
        }

        /// <summary>
        /// Queues every tile of the layer that touches bounds, then starts downloads and reports
        /// progress.
        /// </summary>
        private void UpdateNeeds(Layer layer, Rect bounds)
        {
            if (_elementRoot == null || Source == null || ActualWidth == 0 || layer == null)
            {
                return;
            }
            _generation++;
            int tileWidth = Source.TileWidth;
            int tileHeight = Source.TileHeight;
            Point min = new Point(bounds.Left, bounds.Top);
            // Each axis of a layer at zoom z holds 2^(z+1) tiles; example: zoom 2 has 8 tiles
            // across.
            int maxExtent = (int)Math.Pow(2, layer.Zoom + 1);
            // Negative bounds are clamped to tile 0, so the loop starts at the layer edge.
            int minTileX = (int)Math.Max(Math.Floor(min.X / tileWidth), 0);
            int minTileY = (int)Math.Max(Math.Floor(min.Y / tileHeight), 0);

            // Visits floor(bounds.Width / tileWidth) + 1 columns starting at minTileX, stopping at
            // the layer edge. Example: width 1000 and 256-pixel tiles step i through 0, 256, 512
            // and 768, giving four columns.
            for (double i = 0; i <= bounds.Width && minTileX < maxExtent; minTileX++)
            {
                int y = minTileY;
                for (double j = 0; j <= bounds.Height && y < maxExtent; y++)
                {
                    Tile tile = layer.GetTile(minTileX, y);
                    CheckTileInRange(tile, _getLongLatRange);
                    RenderTile(tile);

                    j += tileHeight;
                }
                i += tileWidth;
            }
            UpdateRequests();
            OnTilesLoadProgress();
        }

        /// <summary>
        /// Fills the free download slots from the queue and is called again when a download
        /// finishes, so up to eight requests stay in flight while tiles remain.
        /// </summary>
        private void UpdateRequests()
        {
            if (Source == null)
            {
                return;
            }

            // Remove Outdated Requests
            _requestQueue = _requestQueue.Where(t => t.Generation == _generation).ToList();

            // Fire new Requests
            while (_pendingRequests.Count < _maxPendingRequests && _requestQueue.Count > 0)
            {
                // PopRequest removes the best tile from the queue and returns it.
                Tile tile = PopRequest();
                _pendingRequests.Add(tile);

                int tileWidth = Source.TileWidth;
                int tileHeight = Source.TileHeight;
                // Tile position inside the layer's surface, measured from the surface's rounded
                // origin.
                int left = (int)(tile.Coord.X * tileWidth - Math.Round(tile.Layer.BaseOrigin.X));
                int top = (int)(tile.Coord.Y * tileHeight - Math.Round(tile.Layer.BaseOrigin.Y));
                Rect bounds = new Rect(left, top, tileWidth, tileHeight);

                Uri uri = null;
                // Tiles out of range keep a null URI, for which GetStreamFromUriAsync returns
                // null.
                if (tile.IsInRange)
                {
                    uri = Source.InternalGetTileLayers(tile.Layer.Zoom + 9, tile.Coord.X, tile.Coord.Y);
                }

                // Check if the bounds are what we expect, finish if not
                if (bounds.Left < 0 || bounds.Top < 0 || bounds.Right > _defaultSize.Width || bounds.Bottom > _defaultSize.Height)
                {
                    // A tile that would land outside the surface is dropped without a request.
                    _pendingRequests.Remove(tile);
                    UpdateRequests();
                    continue;
                }

                // The completion handler runs after the download; by then the tile may have been
                // cleared from the pending list or the control disposed.
                GetStreamFromUriAsync(uri).AsAsyncOperation().Completed = new Windows.Foundation.AsyncOperationCompletedHandler<Stream>((op, progress) =>
                {
                    if (_disposed)
                    {
                        return;
                    }

                    // Reset first so a failed or discarded download leaves the tile eligible for
                    // RenderTile again.
                    tile.Status = Status.None;
                    // A faulted or cancelled download frees its slot without starting another
                    // request.
                    if (progress != Windows.Foundation.AsyncStatus.Completed)
                    {
                        if (_pendingRequests.Contains(tile))
                        {
                            _pendingRequests.Remove(tile);
                        }
                        return;
                    }
                    // ClearImageContent empties the pending list when a surface is cleared or
                    // reused, so a late result for such a tile is discarded.
                    if (!_pendingRequests.Contains(tile))
                        return;
                    Stream stream = op.GetResults();
                    if (tile.Layer.SurfaceImageSource != null)
                    {
                        try
                        {
                            // The drawn rectangle is recorded so ClearImageContent can erase it
                            // later; any drawing error is ignored and the tile still leaves the
                            // pending list.
                            tile.Status = Status.Responsed;
                            tile.Layer.SurfaceImageSource.DrawImage(bounds, stream);
                            _updatedBounds[tile.Layer.SurfaceImageSource].Add(bounds);
                        }
                        catch { }
                    }
                    _pendingRequests.Remove(tile);
                    tile = null;
                    // Frees this slot and immediately refills it from the queue.
                    UpdateRequests();
                    if (stream != null)
                    {
                        stream.Dispose();
                        stream = null;
                    }
                });
            }
        }

        /// <summary>
        /// Picks the queued tile whose layer zoom is closest to the current zoom; among tiles of
        /// the same layer it picks the one nearest the view centre, then removes it from the queue.
        /// </summary>
        private Tile PopRequest()
        {
            int nearestIdx = 0;
            Tile nearestTile = _requestQueue[0];
            // View centre in width-relative units, matching Tile.Center.
            Point viewCenter = new Point(ViewportOrigin.X + ViewportWidth / 2, ViewportOrigin.Y + ViewportHeight / 2);
            double nearestDistance = Distance(nearestTile.Center, viewCenter);
            double desiredZoom = Zoom;
            for (int i = 1; i < _requestQueue.Count; i++)
            {
                Tile testTile = _requestQueue[i];
                double testDistance = Distance(testTile.Center, viewCenter);
                if ((Math.Abs(testTile.Layer.Zoom - desiredZoom) < Math.Abs(nearestTile.Layer.Zoom - desiredZoom)) ||
                    ((testTile.Layer.Zoom == nearestTile.Layer.Zoom) && testDistance < nearestDistance))
                {
                    nearestTile = testTile;
                    nearestDistance = testDistance;
                    nearestIdx = i;
                }
            }
            _requestQueue.RemoveAt(nearestIdx);
            return nearestTile;
        }

        /// <summary>
        /// Manhattan distance, which is enough for ranking tiles by nearness.
        /// </summary>
        private double Distance(Point point1, Point point2)
        {
            return Math.Abs(point1.X - point2.X) + Math.Abs(point1.Y - point2.Y);
        }

        /// <summary>
        /// Creates missing layers up to the requested zoom, each labelled with its index. Example:
        /// with no layers, GetLayer(2) creates zoom 0, 1 and 2.
        /// </summary>
        private Layer GetLayer(int zoom)
        {
            while (_layers.Count < zoom + 1)
                _layers.Add(new Layer(_layers.Count));
            return _layers[zoom];
        }

        /// <summary>
        /// Asynchronously gets a <see cref="Stream"/> from the given URI.
        /// </summary>
        private async Task<Stream> GetStreamFromUriAsync(Uri uri)
        {
            // Returns null for a null URI or after disposal; callers pass the result to the
            // surface as is.
            if (_disposed || uri == null)
                return null;

            Stream result = null;
            // URIs without a host are read locally; only the ms-appx:/ scheme is handled, other
            // hostless URIs yield null.
            if (string.IsNullOrEmpty(uri.Host))
            {
                try
                {
                    string tileUri = uri.OriginalString;
                    if (tileUri.StartsWith("ms-appx:/"))
                    {
                        StorageFile Logo = await ResourceLoader.GetLocalResourceAsync(tileUri.Replace("ms-appx:/", ""));
                        if (Logo != null)
                        {
                            IRandomAccessStream local = await Logo.OpenAsync(Windows.Storage.FileAccessMode.Read);
                            result = local.AsStream();
                        }
                        else
                        {
                            // When the local file is missing, the embedded BlankImage.png resource
                            // named after the assembly is returned.
                            Assembly asm = typeof(C1MultiScaleImage).GetTypeInfo().Assembly;
                            AssemblyName asmName = new AssemblyName(asm.FullName);
                            string uriString = string.Format("{0}.Resources.{1}", asmName.Name, BLANKIMAGE);
                            result = asm.GetManifestResourceStream(uriString);
                        }
                    }
                }
                catch (Exception)
                {
                    result = null;
                }
            }
            else
            {
                // The whole response body is copied into a MemoryStream. An exception here faults
                // the task, which the completion handler in UpdateRequests sees as not Completed.
                HttpClient client = new HttpClient();
                var buffer = await client.GetBufferAsync(uri);
                byte[] content = new byte[buffer.Length];
                Windows.Storage.Streams.DataReader.FromBuffer(buffer).ReadBytes(content);
                result = new MemoryStream(content);
            }
            return result;
        }

        /// <summary>
        /// Chooses the layer for the rounded zoom, never below 0, gives it a surface if it lacks
        /// one, re-centres the surface when needed, and fetches tiles only when the view has moved
        /// far enough.
        /// </summary>
        private void RenderLayer()
        {
            int zoom = (int)Math.Round(Math.Max(Zoom, 0));
            Layer layer = GetLayer(zoom);
            // New layers get a canvas only after InitialImages has sized the surfaces.
            if (layer.Canvas == null && !_defaultSize.Equals(Size.Empty))
            {
                layer.Canvas = new Canvas();
                // Without surfaces the layer keeps an empty canvas, which CleanLayers removes in
                // the same ReallyRedraw.
                if (_images.Keys.Count - 1 < _availableImageIndex)
                    return;
                layer.SurfaceImageSource = _images.Keys.ElementAt(_availableImageIndex);
                Image img = _images[layer.SurfaceImageSource];
                // The surface is still shown by another layer; taking its Image leaves that
                // layer's canvas empty so CleanLayers detaches it, and the old drawing is erased.
                if (img.Parent != null)
                {
                    ((img.Parent as Canvas).Children).Remove(img);
                    ClearImageContent(layer.SurfaceImageSource);
                }
                layer.Canvas.Children.Add(img);
                _elementRoot.Children.Add(layer.Canvas);
                // Alternates between the two surfaces, so the two most recently shown zoom levels
                // can be visible together.
                _availableImageIndex = (_availableImageIndex + 1) % 2;
                CalculateBaseOrigin(layer);
            }
            // Re-centring drops the layer's tiles and erases the surface, so every tile is fetched
            // again around the new origin.
            if (NeedResize(layer))
            {
                layer.Reset();
                ClearImageContent(layer.SurfaceImageSource);
                CalculateBaseOrigin(layer);
            }

            // View origin rescaled from the fractional zoom to this layer's whole zoom; example:
            // Zoom 1.3 rounds to 1 and scales by 2^-0.3 ≈ 0.81.
            double transformChange = Math.Pow(2, zoom - Zoom);
            Point currentOrigin = new Point(Origin.X * transformChange, Origin.Y * transformChange);

            // The sentinel means nothing has been fetched for this layer yet.
            if (layer.OldOrigin != new Point(int.MinValue, int.MinValue))
            {
                // Movement within 40 percent of the spare fetch margin around the last fetch skips
                // refetching. Example: 2000-pixel fetch width on a 1000-pixel control allows 400
                // pixels each way, while the last fetch covered 500 pixels beyond each side.
                Rect limit = new Rect(layer.OldOrigin.X - 0.4 * (_defaultUpdateBoundsSize.Width - ActualWidth), layer.OldOrigin.Y - 0.4 * (_defaultUpdateBoundsSize.Height - ActualHeight), 0.8 * Math.Max(0, _defaultUpdateBoundsSize.Width- ActualWidth), 0.8 * Math.Max(0, _defaultUpdateBoundsSize.Height- ActualHeight));
                if(limit.Contains(currentOrigin))
                {
                    return;
                }
            }

            // Remembers where this fetch was centred for the next hysteresis check.
            layer.OldOrigin = currentOrigin;
            Rect bounds = new Rect();
            if (!_defaultUpdateBoundsSize.IsEmpty)
            {
                // Fetch area is centred on the view, reaching half the spare margin beyond each
                // edge.
                bounds = new Rect(currentOrigin.X - 0.5 * (_defaultUpdateBoundsSize.Width - ActualWidth), currentOrigin.Y - 0.5 * (_defaultUpdateBoundsSize.Height - ActualHeight), _defaultUpdateBoundsSize.Width, _defaultUpdateBoundsSize.Height);
            }
            UpdateNeeds(layer, bounds);
        }

        /// <summary>
        /// Erases every rectangle drawn into the surface and empties both request lists, so
        /// downloads still in flight are discarded on completion. The surface must be one created
        /// by InitialImages, or the dictionary lookup throws.
        /// </summary>
        private void ClearImageContent(C1SurfaceImageSource surfaceImageSource)
        {
            if (surfaceImageSource == null)
            {
                return;
            }
            List<Rect> _updatedRects = _updatedBounds[surfaceImageSource];
            foreach (Rect bounds in _updatedRects.ToList())
            {
                surfaceImageSource.Clear(bounds);
                _updatedRects.Remove(bounds);
            }
            _requestQueue.Clear();
            _pendingRequests.Clear();
        }

        /// <summary>
        /// Places the surface window over the layer, centred on the view and clamped to the layer's
        /// pixel extent, rounded to whole pixels.
        /// </summary>
        private void CalculateBaseOrigin(Layer layer)
        {
            double layerSize = 512 * Math.Pow(2.0, layer.Zoom);
            // A surface covering the whole layer keeps its current origin, which is (0, 0) for a
            // new layer.
            if (_defaultSize.Width >= layerSize && _defaultSize.Height > layerSize)
            {
                return;
            }
            double transformChange = Math.Pow(2, (layer.Zoom - Zoom));
            // View origin at this layer's zoom minus half the surface's spare size gives a centred
            // window.
            double transformedLeft = Origin.X * transformChange - (_defaultSize.Width - ActualWidth) / 2.0;
            double transformedTop = Origin.Y * transformChange - (_defaultSize.Height - ActualHeight) / 2.0;

            // Example: layer size 4096, surface height 3000, control 600, view top 2000 gives 2000
            // - 1200 = 800; 800 + 3000 stays inside, so 800 is kept.
            if (transformedLeft + _defaultSize.Width > (layerSize))
                transformedLeft = (layerSize - _defaultSize.Width);
            else if (transformedLeft < 0.0)
                transformedLeft = 0;
            if (transformedTop + _defaultSize.Height > (layerSize))
                transformedTop = (layerSize - _defaultSize.Height);
            else if (transformedTop < 0.0)
                transformedTop = 0;
            // An axis where the surface is at least as large as the layer always starts at 0.
            if (_defaultSize.Width >= layerSize)
                transformedLeft = 0;
            if (_defaultSize.Height >= layerSize)
                transformedTop = 0;
            layer.BaseOrigin = new Point(Math.Round(transformedLeft), Math.Round(transformedTop));
        }

        /// <summary>
        /// Modulo that gives a non-negative result for non-negative x; negative x is returned
        /// unchanged. Example: Remainder(7, 3) = 1.
        /// </summary>
        private static double Remainder(double x, double y)
        {
            if (x < 0)
            {
                return x;
            }
            else
            {
                return x - Math.Floor(x / y) * y;
            }
        }

        #endregion Private methods

        /// <summary>
        /// Tile column and row within a layer; used as a dictionary key through the default
        /// field-wise struct equality.
        /// </summary>
        struct Coord
        {
            public int X;
            public int Y;
            public Coord(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// One tile of a layer, with its queue generation, range flag and load status.
        /// </summary>
        class Tile
        {
            public Coord Coord { get; private set; }
            public Layer Layer { get; private set; }
            public Point Center { get; private set; }
            /// <summary>
            /// Generation of the last UpdateNeeds pass that wanted this tile.
            /// </summary>
            public int Generation;
            public bool IsInRange;

            private DispatcherTimer _timer = new DispatcherTimer();
            private Status _status;

            /// <summary>
            /// Setting Requested starts a 2-second timer that returns the status to None unless a
            /// response arrives first; setting Responsed stops that timer.
            /// </summary>
            public Status Status
            {
                get { return _status; }

                set
                {
                    _status = value;
                    if (value == Status.Requested)
                    {
                        _timer = new DispatcherTimer();
                        _timer.Interval = new TimeSpan(0, 0, 2);
                        _timer.Tick += (s, e) =>
                        {
                            if (_timer == null)
                            {
                                return;
                            }
                            _timer.Stop();
                            _timer = null;
                            if (_status != Status.Responsed)
                            {
                                _status = Status.None;
                            }
                        };
                        _timer.Start();
                    }
                    else if (value == Status.Responsed)
                    {
                        if (_timer != null)
                        {
                            _timer.Stop();
                            _timer = null;
                        }
                    }
                }
            }

            public Tile(Layer layer, Coord coord)
            {
                Coord = coord;
                Layer = layer;
                // Centre in width-relative units: a zoom-z layer splits the unit width into
                // 2^(z+1) tiles. Example: zoom 0, tile (1, 0) gives (0.75, 0.25).
                double scale = Math.Pow(0.5, (layer.Zoom + 1));
                Center = new Point((coord.X + 0.5) * scale, (coord.Y + 0.5) * scale);
            }
            private void Timer_Tick(object sender, object e)
            {
                if(_timer == null)
                {
                    return;
                }
                _timer.Stop();
                _timer = null; 
                if(_status != Status.Responsed)
                {
                    _status = Status.None;
                }
            }
        }

        /// <summary>
        /// Tiles and placement for one whole zoom level, drawn into a borrowed surface inside its
        /// own canvas.
        /// </summary>
        class Layer
        {
            /// <summary>
            /// Tiles are created on first use by GetTile and kept until Reset.
            /// </summary>
            public Dictionary<Coord, Tile> Tiles = new Dictionary<Coord, Tile>();
            public Canvas Canvas;
            public C1SurfaceImageSource SurfaceImageSource;
            public int Zoom { get; private set; }
            public Point BaseOrigin;
            /// <summary>
            /// Origin of the last tile fetch; the sentinel forces the next RenderLayer to fetch.
            /// </summary>
            public Point OldOrigin = new Point(int.MinValue, int.MinValue);

            public Layer(int zoom)
            {
                Zoom = zoom;
            }
            public Tile GetTile(int x, int y)
            {
                Tile tile;
                Coord coord = new Coord(x, y);
                if (!Tiles.TryGetValue(coord, out tile))
                {
                    tile = new Tile(this, coord);
                    Tiles.Add(coord, tile);
                }
                return tile;
            }
            /// <summary>
            /// Forgets all tiles and the last fetch origin, so the next RenderLayer queues every
            /// visible tile again.
            /// </summary>
            public void Reset()
            {
                Tiles.Clear();
                OldOrigin = new Point(int.MinValue, int.MinValue);
            }
        }

        /// <summary>
        /// RenderTile only queues tiles in None or Cleared.
        /// </summary>
        enum Status
        {
            None,
            Cleared,
            Requested,
            Responsed
        }

        #region IsMouseOver
        /// <summary>
        /// Identifies the <see cref="IsMouseOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty;

        /// <summary>
        /// Gets a value indicating whether the mouse pointer is over this control.
        /// </summary>
        public bool IsMouseOver
        {
            get
            {
                return (bool)GetValue(IsMouseOverProperty);
            }

            internal set
            {
                SetValue(IsMouseOverProperty, value);
            }
        }

        /// <summary>
        /// Raises IsMouseOverChanged only while _throwIsMouseOverChanged is set, and always
        /// refreshes the visual state.
        /// </summary>
        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as C1MultiScaleImage;
            if (control.IsMouseOverChanged != null && control._throwIsMouseOverChanged)
            {
                control.IsMouseOverChanged(control, new PropertyChangedEventArgs<bool>
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            }
            control.ChangeVisualStateCommon(true);
        }

        #endregion IsMouseOver

        #region ForceMouseOver
        /// <summary>
        /// Identifies the <see cref="ForceMouseOver"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty;

        /// <summary>
        /// Gets or sets a value whether the mouse is 'on' this control.
        /// </summary>
        internal bool ForceMouseOver
        {
            get
            {
                return (bool)GetValue(ForceMouseOverProperty);
            }
            set
            {
                SetValue(ForceMouseOverProperty, value);
            }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as C1MultiScaleImage).ChangeVisualStateCommon(true);
        }
        #endregion ForceMouseOver

        /// <summary>
        /// Disabled wins over everything; otherwise MouseOver is shown when the pointer is over the
        /// control or ForceMouseOver is set, and Normal when neither is.
        /// </summary>
        protected void ChangeVisualStateCommon(bool useTransitions)
        {
            if (IsEnabled)
            {
                if (!IsMouseOver && !ForceMouseOver)
                {
                    VisualStateHelper.GoToState(this, "Normal", useTransitions);
                    return;
                }

                VisualStateHelper.GoToState(this, "MouseOver", useTransitions);
                return;
            }
            VisualStateHelper.GoToState(this, "Disabled", useTransitions);
        }

        #region Template
        /// <summary>
        /// Builds the visual tree for the C1MultiScaleImage.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            // Collects template part errors; a missing or wrongly typed Root canvas throws outside
            // design mode, and without a template the method just returns unloaded.
            String errors = string.Empty;

            base.OnApplyTemplate();
            _isLoaded = true;

            // Get and verify children ...
            _elementRoot = GetTemplateChild<Canvas>(RootElementName, true, ref errors);

            // Initialize the parts
            if (_elementRoot != null)
            {
                InitializeRootPart();
            }

            // Any error marks the control as not loaded, so the visual state is not initialised.
            if (!string.IsNullOrEmpty(errors))
            {
                _isLoaded = false;
                if (Template == null)
                {
                    return;
                }

                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to C1MultiScaleImage.\nDetails: {0}", errors));
                }
            }
            else
            {
                // Call this to initialize the visual states
                ChangeVisualStateCommon(false);
            }
        }

        /// <summary>
        /// Looks up a named part and appends a message to errors when it is missing and required or
        /// has the wrong type; returns null in either case.
        /// </summary>
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {

            DependencyObject child = base.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        /// <summary>
        /// Same check for an entry in the root's resource dictionary.
        /// </summary>
        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object child = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, child, required, ref errors);
            return child as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {

            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion Template

        #region Windows UI Addition
        /// <summary>
        /// While true, IsMouseOver changes raise IsMouseOverChanged; the constructor sets it.
        /// </summary>
        private bool _throwIsMouseOverChanged;

        /// <summary>
        /// Occurs when the IsMouseOver property value changes.
        /// </summary>
        public event System.EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        #endregion

        #region Other members

        /// <summary>
        /// Same one-shot behaviour as the timer handler set up in SetCustomDefaultValues.
        /// </summary>
        private void OnRedrawTimerTick(object s, object e)
        {
            _timer.Stop();
            ReallyRedraw();
        }

        /// <summary>
        /// Allocates the surfaces and closes an update block, which redraws once the count reaches
        /// zero.
        /// </summary>
        private void InitialImagesAndEndUpdate()
        {
            InitialImages();
            EndUpdate();
        }

        /// <summary>
        /// Same steps as the IsEnabledChanged handler attached in the constructor.
        /// </summary>
        private void OnIsEnabledChangedHandler(object s, DependencyPropertyChangedEventArgs a)
        {
            if (!IsEnabled)
            {
                IsMouseOver = false;
            }
            ChangeVisualStateCommon(true);
        }
        #endregion

    }
}
