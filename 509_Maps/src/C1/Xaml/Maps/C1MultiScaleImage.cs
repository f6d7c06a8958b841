/*
 * Displays a large tiled image, such as a map, by downloading tiles into two off-screen drawing
 * surfaces and placing them on the root canvas. Changes to ViewportOrigin, ViewportWidth or Source
 * go through Redraw. When panning at a fixed zoom, Redraw renders at once; otherwise it rescales
 * the existing layers and defers the real redraw with a 10 ms timer. ReallyRedraw picks the layer
 * for the rounded zoom, recenters its surface if needed and queues the tiles around the view.
 * UpdateRequests downloads at most eight of them at a time, nearest zoom and center first, and
 * draws each result into the layer's surface. Layers take the two surfaces in turn, and a layer
 * that loses its surface is dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using Windows.Web.Http;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// Defines a multi-scale image optimized to display large images. 
    /// </summary>
    [TemplateVisualState(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "Disabled", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplatePart(Name = RootElementName, Type = typeof(Canvas))]
    public partial class C1MultiScaleImage : Control
    {
        /// <summary>
        /// Name of the embedded image returned when a local ms-appx tile yields no file;
        /// GetStreamFromUriAsync prefixes it with the assembly name and "Resources".
        /// </summary>
        private const string BLANKIMAGE = "BlankImage.png";
        /// <summary>
        /// Cap on concurrent tile downloads; UpdateRequests starts a new one only while fewer than
        /// this many are pending.
        /// </summary>
        private const int _maxPendingRequests = 8;        
        internal const string RootElementName = "Root";
        /// <summary>
        /// Pixel size of each drawing surface, 2.5 times _defaultUpdateBoundsSize; it stays Empty
        /// until InitialImages runs, and RenderLayer creates no layer canvas while it is Empty.
        /// </summary>
        private Size _defaultSize;
        /// <summary>
        /// Size of the area, centered on the viewport, whose tiles are requested for a layer; Empty
        /// until InitialImages runs, and reset to Empty by Dispose.
        /// </summary>
        private Size _defaultUpdateBoundsSize;
        /// <summary>
        /// The two drawing surfaces, each with the Image that shows it; layers borrow them in turn
        /// through _availableImageIndex.
        /// </summary>
        private Dictionary<C1SurfaceImageSource, Image> _images;
        /// <summary>
        /// Rectangles drawn into each surface, kept so ClearImageContent can erase exactly those
        /// areas.
        /// </summary>
        private Dictionary<C1SurfaceImageSource, List<Rect>> _updatedBounds;
        /// <summary>
        /// Which of the two surfaces the next new layer takes; it alternates between 0 and 1.
        /// </summary>
        private int _availableImageIndex;
        /// <summary>
        /// Zoom and pixel origin at the last Redraw, compared with the current values to tell a pan
        /// from a zoom; the origin starts at int.MinValue so the first distance is large.
        /// </summary>
        private double _oldZoom;
        private Point _oldOrigin;
        private bool _disposed;
        /// <summary>
        /// Debounce timer: each Redraw that is not a pan restarts it, and its tick runs
        /// ReallyRedraw.
        /// </summary>
        private DispatcherTimer _timer;

        /// <summary>
        /// Tiles waiting to be downloaded; only those stamped with the current _generation survive
        /// UpdateRequests.
        /// </summary>
        private List<Tile> _requestQueue;
        /// <summary>
        /// Tiles whose download is in flight; a completion whose tile is no longer here is ignored.
        /// </summary>
        private List<Tile> _pendingRequests;
        /// <summary>
        /// Layers indexed by zoom level, so _layers[n].Zoom equals n.
        /// </summary>
        private List<Layer> _layers;
        /// <summary>
        /// Incremented by each UpdateNeeds pass and stamped on every tile that pass visits.
        /// </summary>
        private int _generation;
        /// <summary>
        /// Remaining count last reported, so TilesLoadProgress fires only when it changes.
        /// </summary>
        private int _lastTilesRemaining;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; property changes do not redraw while it is above
        /// zero.
        /// </summary>
        private int _updating;
        /// <summary>
        /// Optional function giving, for a layer zoom, the pixel rectangle whose tiles are
        /// downloaded; when null every tile counts as in range.
        /// </summary>
        private Func<double, Rect> _getLongLatRange;
        #region Properties

        #region ViewportOrigin

        /// <summary>
        /// Identifies the <see cref="ViewportOrigin"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportOriginProperty =
            DependencyProperty.Register(
                "ViewportOrigin",
                typeof(Point),
                typeof(C1MultiScaleImage),
                new PropertyMetadata(null, OnViewportOriginPropertyChanged));

        /// <summary>
        /// Gets or sets point that specifies the coordinates of the multi-scale image. The value of the View.Origin point is normalized and represented in logical pixels. 
        /// </summary>
        public Point ViewportOrigin
        {
            get { return (Point)GetValue(ViewportOriginProperty); }
            set { SetValue(ViewportOriginProperty, value); }
        }

        private static void OnViewportOriginPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1MultiScaleImage;
            var oldValue = (Point)e.OldValue;
            c.OnViewportOriginChanged(oldValue);
        }

        #endregion

        #region ViewportWidth

        /// <summary>
        /// Identifies the <see cref="ViewportWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ViewportWidthProperty =
            DependencyProperty.Register(
                "ViewportWidth",
                typeof(double),
                typeof(C1MultiScaleImage),
                new PropertyMetadata(1.0, OnViewportWidthPropertyChanged));

        /// <summary>
        /// Gets or sets the width of the multi-scale image. The width is normalized and represented in logical pixels.
        /// </summary>
        public double ViewportWidth
        {
            get { return (double)GetValue(ViewportWidthProperty); }
            set { SetValue(ViewportWidthProperty, value); }
        }

        private static void OnViewportWidthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1MultiScaleImage;
            var oldValue = (double)e.OldValue;
            c.OnViewportWidthChanged(oldValue);
        }

        #endregion

        #region Source

        /// <summary>
        /// Identifies the <see cref="Source"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(
                "Source",
                typeof(C1MultiScaleTileSource),
                typeof(C1MultiScaleImage),
                new PropertyMetadata(null, OnSourcePropertyChanged));

        /// <summary>
        /// Gets or sets the definition for the multi-scale image tiles. 
        /// </summary>
        public C1MultiScaleTileSource Source
        {
            get { return (C1MultiScaleTileSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        private static void OnSourcePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var c = d as C1MultiScaleImage;
            var oldValue = (C1MultiScaleTileSource)e.OldValue;
            c.OnSourceChanged(oldValue);
        }

        #endregion

        #region IsMouseOver

        ///<summary>
        /// Identifies the <see cref="IsMouseOver"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsMouseOverProperty = DependencyProperty.Register(
            "IsMouseOver", typeof(bool), typeof(C1MultiScaleImage), new PropertyMetadata(null, OnIsMouseOverPropertyChanged));

        /// <summary>
        /// Gate for IsMouseOverChanged; when false the event is not raised, but the visual state is
        /// still refreshed.
        /// </summary>
        private bool _throwIsMouseOverChanged = true;

        /// <summary>
        /// Gets a value indicating whether the mouse pointer is over the control.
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

        ///<summary>
        /// Occurs when the <see cref="IsMouseOver"/> property value is changed.
        ///</summary>
        public event EventHandler<PropertyChangedEventArgs<bool>> IsMouseOverChanged;

        private static void OnIsMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctl = d as C1MultiScaleImage;
            if (ctl.IsMouseOverChanged != null && ctl._throwIsMouseOverChanged)
            {
                ctl.IsMouseOverChanged(ctl, new PropertyChangedEventArgs<bool>()
                {
                    OldValue = (bool)e.OldValue,
                    NewValue = (bool)e.NewValue
                });
            }
            ctl.ChangeVisualStateCommon(true);
        }

        #endregion

        #region ForceMouseOver

        /// <summary>
        /// Internal flag that keeps the control out of the Normal state even when the pointer is
        /// not over it; see ChangeVisualStateCommon.
        /// </summary>
        internal static readonly DependencyProperty ForceMouseOverProperty =
            DependencyProperty.Register(
                "ForceMouseOver",
                typeof(bool),
                typeof(C1MultiScaleImage),
                new PropertyMetadata(null, OnForceMouseOverPropertyChanged));

        internal bool ForceMouseOver
        {
            get { return (bool)GetValue(ForceMouseOverProperty); }
            set { SetValue(ForceMouseOverProperty, value); }
        }

        private static void OnForceMouseOverPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctm = d as C1MultiScaleImage;
            ctm.ChangeVisualStateCommon(true);
        }

        #endregion

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1.Xaml.Maps.C1MultiScaleImage"/> class.
        /// </summary>
        public C1MultiScaleImage()
        {
            _images = new Dictionary<C1SurfaceImageSource, Image>(2);
            _updatedBounds = new Dictionary<C1SurfaceImageSource, List<Rect>>(2);
            _oldOrigin = new Point(int.MinValue, int.MinValue);
            _requestQueue = new List<Tile>();
            _pendingRequests = new List<Tile>();
            _layers = new List<Layer>();

            DefaultStyleKey = typeof(C1MultiScaleImage);
            // Disabling clears the mouse-over flag so the control does not keep the MouseOver
            // state after it is enabled again.
            IsEnabledChanged += (s, a) =>
            {
                if (!IsEnabled)
                {
                    IsMouseOver = false;
                }
                ChangeVisualStateCommon(true);
            };

            SetCustomDefaultValues();
        }
        #endregion Сonstructor

        private void SetCustomDefaultValues()
        {
            _defaultSize = Size.Empty;
            _defaultUpdateBoundsSize = Size.Empty;

            // The tick stops the timer before redrawing, so a burst of Redraw calls ends in one
            // ReallyRedraw 10 ms after the last of them.
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 10);
            _timer.Tick += (s, e) =>
            {
                _timer.Stop();
                ReallyRedraw();
            };
        }

        /// <summary>
        /// Runs only while the update size is Empty and a Source is set. The update area is the
        /// larger of twice the view and the view plus two tiles on each axis, and each surface is
        /// 2.5 times that. Example: an 800×600 view with 256-pixel tiles gives update bounds
        /// 1600×1200 and surfaces 4000×3000. Two surfaces are created, each with a matching Image
        /// and an empty list of drawn rectangles.
        /// </summary>
        private void InitialImages()
        {
            if (_defaultUpdateBoundsSize.IsEmpty && Source != null)
            {
                _defaultUpdateBoundsSize = new Size(
                   Math.Max(2 * ActualWidth, Source.TileWidth * 2 + ActualWidth),
                   Math.Max(2 * ActualHeight, Source.TileHeight * 2 + ActualHeight));
                _defaultSize = new Size(2.5 * _defaultUpdateBoundsSize.Width, 2.5 * _defaultUpdateBoundsSize.Height);
                _oldZoom = Zoom;

                for (int i = 0; i < 2; i++)
                {
                    var surfaceImage = new C1SurfaceImageSource((int)Math.Round(_defaultSize.Width), (int)Math.Round(_defaultSize.Height), false);
                    _images.Add(surfaceImage, new Image() { Source = surfaceImage.ImageSource });
                    _updatedBounds.Add(surfaceImage, new List<Rect>());
                }
            }
        }

        /// <summary>
        /// Wrapping InitialImages in an update makes the closing EndUpdate issue one Redraw after
        /// the surfaces exist.
        /// </summary>
        private void C1MultiScaleImage_Loaded(object sender, RoutedEventArgs e)
        {
           BeginUpdate();
           InitialImages();
           EndUpdate();
        }

        /// <summary>
        /// Occurs when the requested tiles are being loaded.
        /// </summary>
        public event EventHandler<TilesLoadProgressEventArgs> TilesLoadProgress;

        /// <summary>
        /// Remaining work is the queued plus the in-flight tiles; the value is stored even when the
        /// event has no handlers.
        /// </summary>
        private void OnTilesLoadProgress()
        {
            var tilesRemaining = _requestQueue.Count + _pendingRequests.Count;
            if (TilesLoadProgress != null &&
                tilesRemaining != _lastTilesRemaining)
            {
                TilesLoadProgress(this, new TilesLoadProgressEventArgs(tilesRemaining));
            }
            _lastTilesRemaining = tilesRemaining;
        }

        /// <summary>
        ///  Starts an update of the control layout.
        /// </summary>
        public void BeginUpdate()
        {
            _updating++;
        }

        /// <summary>
        /// Ends an update of the control layout and redraws the image.
        /// </summary>
        public void EndUpdate()
        {
            // Only the outermost EndUpdate redraws; an unmatched call drops the counter below one,
            // so it is reset to zero and also redraws.
            if (--_updating < 1)
            {
                _updating = 0;
                Redraw();
            }
        }

        private void OnViewportOriginChanged(Point old)
        {
            if (_updating > 0)
            {
                return;
            }
            Redraw();
        }

        private void OnViewportWidthChanged(double old)
        {
            if (_updating > 0)
            {
                return;
            }
            Redraw();
        }

        /// <summary>
        /// Drops every layer: its canvas is emptied and detached, its surface is erased and
        /// unassigned, and both queues are emptied so tiles of the old source are not drawn. The
        /// two surfaces in _images stay for reuse. A change made between BeginUpdate and EndUpdate
        /// skips this clearing, since EndUpdate only redraws.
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
                ClearImageContent(layer.SurfaceImageSource);
                layer.SurfaceImageSource = null;
            }
            _layers.Clear();

            Redraw();
        }

        /// <summary>
        /// Viewport origin in pixels at the current zoom. Both axes use ActualWidth / ViewportWidth
        /// because the normalized units follow the width. Example: ViewportOrigin (0.25, 0.1),
        /// ActualWidth 800 and ViewportWidth 0.5 give (400, 160).
        /// </summary>
        private Point Origin
        {
            get
            {
                var vo = ViewportOrigin;
                return new Point(vo.X * ActualWidth / ViewportWidth, ViewportOrigin.Y * ActualWidth / ViewportWidth);
            }
        }

        /// <summary>
        /// Normalized height that matches the control's aspect ratio; it is 0 before layout, while
        /// ActualWidth is 0.
        /// </summary>
        private double ViewportHeight
        {
            get { return ActualWidth > 0 ? ViewportWidth * ActualHeight / ActualWidth : 0; }
        }

        /// <summary>
        /// Continuous zoom level: log2 of the control width over two tiles times ViewportWidth.
        /// Example: ActualWidth 1024, TileWidth 256 and ViewportWidth 0.5 give log2(4) = 2.
        /// Requires Source to be set.
        /// </summary>
        private double Zoom
        {
            get { return Math.Log(ActualWidth / (Source.TileWidth * 2 * ViewportWidth), 2); }
        }

        /// <summary>
        /// With the zoom unchanged and the origin moved (a pan), tiles are rendered at once so they
        /// arrive while dragging. In every other case the existing layers are only rescaled and
        /// moved, and the timer is restarted so tile work waits until changes stop for 10 ms.
        /// </summary>
        private void Redraw()
        {
            if (_disposed)
            {
                return;
            }
            if (_elementRoot == null || Source == null || ActualWidth == 0)
            {
                return;
            }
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
            // Recorded after either branch so the next call compares against this call's view.
            _oldZoom = Zoom;
            _oldOrigin = Origin;
        }

        private void ReallyRedraw()
        {
            if (_disposed)
            {
                return;
            }
            // Order matters: RenderLayer may take a surface away from another layer, CleanLayers
            // then removes layers left without an Image, and TransformLayers positions what
            // remains.
            RenderLayer();
            CleanLayers();
            TransformLayers();
        }

        /// <summary>
        /// A layer's canvas becomes empty when RenderLayer moves its Image to a newer layer; such a
        /// layer loses its tiles, canvas and surface but stays in _layers for reuse.
        /// </summary>
        private void CleanLayers()
        {
            var destroyedLayers = _layers.Where(l => l.Canvas != null).ToList();
            foreach (Layer layer in destroyedLayers)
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
        /// Each layer was drawn at its integer zoom, so its canvas is scaled by 2^(Zoom − layer
        /// zoom) about its top-left corner and then placed with GetCanvasOffset. The layer for the
        /// rounded zoom gets ZIndex 1, so it covers any other layer still shown.
        /// </summary>
        private void TransformLayers()
        {
            var createdLayers = _layers.Where(l => l.Canvas != null);
            foreach (Layer layer in createdLayers)
            {
                var canvas = layer.Canvas;
                var scale = Math.Pow(2, Zoom - layer.Zoom);

                canvas.RenderTransform = new TransformGroup
                {
                    Children =
                    {
                        new ScaleTransform { ScaleX = scale, ScaleY = scale }
                    }
                };

                var zindex = 0;
                if (layer.Zoom == (int)Math.Round(Zoom))
                {
                    zindex = 1;
                }
                Canvas.SetZIndex(canvas, zindex);
                var offset = GetCanvasOffset(layer);
                Canvas.SetLeft(canvas, offset.X);
                Canvas.SetTop(canvas, offset.Y);


            }
        }

        internal Func<double, Rect> GetLongLatRange
        {
            get { return _getLongLatRange; }
            set
            {
                _getLongLatRange = value;
            }
        }

        /// <summary>
        /// A tile is in range when its pixel position at its layer zoom falls on or overlaps the
        /// rectangle from getLongLatRange on both axes: it starts before an edge and reaches it, or
        /// starts inside the rectangle. Out-of-range tiles are still queued, but UpdateRequests
        /// gives them no URI.
        /// </summary>
        private void CheckTileInRange(Tile tile, Func<double, Rect> getLongLatRange)
        {
            if (getLongLatRange == null)
            {
                tile.IsInRange = true;
                return;
            }
            int tileXPos = tile.Coord.X * Source.TileWidth;
            int tileYPos = tile.Coord.Y * Source.TileHeight;
            int zoom = tile.Layer.Zoom;

            Rect longLatRange = getLongLatRange(zoom);

            if ((tileXPos <= longLatRange.X && tileXPos + Source.TileWidth >= longLatRange.X) || (tileXPos >= longLatRange.X && tileXPos <= longLatRange.Right))
                if ((tileYPos <= longLatRange.Y && tileYPos + Source.TileWidth >= longLatRange.Y) || (tileYPos >= longLatRange.Y &&  tileYPos <= longLatRange.Bottom))
                {
                    tile.IsInRange = true;
                    return;
                }

            tile.IsInRange = false;
        }

        /// <summary>
        /// Sets _disposed first so timer ticks, download completions and later Redraw calls return
        /// early. It then releases the surfaces and their Images, every layer, the root's children
        /// and both queues.
        /// </summary>
        internal void Dispose()
        {
            _disposed = true;
            if (_timer != null)
            {
                _timer.Stop();
            }
            _defaultUpdateBoundsSize = Size.Empty;
            for (int i = 0; i < _images.Values.Count; i++)
            {
                Image img = _images.Values.ElementAt(i);
                img.Source = null;
                img.RemoveFromParent();
                img = null;

                C1SurfaceImageSource surfaceImageSource = _images.Keys.ElementAt(i);
                surfaceImageSource.Dispose();
                surfaceImageSource = null;

                C1SurfaceImageSource updatedBound = _updatedBounds.Keys.ElementAt(i);
                updatedBound.Dispose();
                updatedBound = null;
            }
            foreach (Layer layer in _layers)
            {
                if (layer.Canvas != null)
                {
                    layer.Canvas.Children.Clear();
                    layer.Canvas = null;
                }
                if (layer.SurfaceImageSource != null)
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
        /// Canvas position for a layer: its BaseOrigin scaled to the current zoom, minus the pixel
        /// origin. Example: Zoom 3.5 and layer zoom 3 give a scale of about 1.414, so BaseOrigin
        /// (1000, 0) and Origin (2000, 500) give about (−586, −500).
        /// </summary>
        private Point GetCanvasOffset(Layer layer)
        {
            double scale = Math.Pow(2, Zoom - layer.Zoom);
            return new Point(layer.BaseOrigin.X * scale - Origin.X, layer.BaseOrigin.Y * scale - Origin.Y);
        }

        /// <summary>
        /// -pos is the viewport's distance from the surface's top-left corner. The result is true
        /// when the view plus one tile of margin passes the right or bottom of the surface, while
        /// the surface does not yet reach the layer size of 512·2^zoom pixels. It is also true
        /// within one tile of the left or top while BaseOrigin on that axis is above zero.
        /// </summary>
        private bool NeedResize(Layer layer)
        {
            bool needResize = false;
            var pos = GetCanvasOffset(layer);
            var maxSize = 512.0 * Math.Pow(2, layer.Zoom);
            var tileWidth = Source.TileWidth;
            var tileHeight = Source.TileHeight;
            if (-pos.X + ActualWidth + tileWidth > _defaultSize.Width && layer.BaseOrigin.X + _defaultSize.Width < maxSize)
            {
                needResize = true;
            }
            if (-pos.Y + ActualHeight + tileHeight > _defaultSize.Height && layer.BaseOrigin.Y + _defaultSize.Height < maxSize)
            {
                needResize = true;
            }
            if (-pos.X < tileWidth && layer.BaseOrigin.X > 0)
            {
                needResize = true;
            }
            if (-pos.Y < tileHeight && layer.BaseOrigin.Y > 0)
            {
                needResize = true;
            }
            return needResize;
        }

        /// <summary>
        /// Stamps the current generation even on tiles it does not queue, so they survive
        /// UpdateRequests' filter. Only None or Cleared tiles not already queued are added.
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
        /// Walks the tile grid covering bounds, which are in layer pixels. It starts at the tile
        /// holding the top-left corner, clamped to 0, and stops at the grid size of 2^(zoom+1)
        /// tiles per axis. Example: bounds 1000 wide with 256-pixel tiles visit offsets 0, 256, 512
        /// and 768, so four columns. The new generation lets UpdateRequests drop queued tiles from
        /// earlier passes that this pass did not visit.
        /// </summary>
        private void UpdateNeeds(Layer layer, Rect bounds)
        {
            if (_elementRoot == null || Source == null || ActualWidth == 0 || layer == null)
            {
                return;
            }

            _generation++;

            var tileWidth = Source.TileWidth;
            var tileHeight = Source.TileHeight;
            var point = new Point(bounds.Left, bounds.Top);
            var pow = (int)Math.Pow(2, layer.Zoom + 1);
            var left = (int)Math.Max(Math.Floor(point.X / tileWidth), 0);
            var firstTop = (int)Math.Max(Math.Floor(point.Y / tileHeight), 0);

            // We need to check how many tiles high and wide the user's screen is.
            for (double width = 0; width <= bounds.Width && left < pow; left++)
            {
                var top = firstTop;
                for (double height = 0; height <= bounds.Height && top < pow; top++)
                {
                    var tile = layer.GetTile(left, top);
                    CheckTileInRange(tile, _getLongLatRange);
                    RenderTile(tile);
                    height += tileHeight;
                }
                width += tileWidth;
            }

            UpdateRequests();
            OnTilesLoadProgress();
        }

        /// <summary>
        /// Refills the pending list up to eight downloads. Each tile's rectangle is moved from
        /// layer pixels to surface pixels by subtracting BaseOrigin. Each successful completion
        /// frees its slot and calls this method again, which keeps downloads flowing.
        /// </summary>
        private void UpdateRequests()
        {
            if (Source == null)
            {
                return;
            }

            // Drops tiles stamped by an earlier UpdateNeeds pass.
            _requestQueue = _requestQueue.Where(t => t.Generation == _generation).ToList();

            while (_pendingRequests.Count < _maxPendingRequests && _requestQueue.Count > 0)
            {
                var tile = PopRequest();
                _pendingRequests.Add(tile);

                var tileWidth = Source.TileWidth;
                var tileHeight = Source.TileHeight;

                var tileLeft = (int)(tile.Coord.X * tileWidth - Math.Round(tile.Layer.BaseOrigin.X));
                var tileTop = (int)(tile.Coord.Y * tileHeight - Math.Round(tile.Layer.BaseOrigin.Y));
                var bounds = new Rect(tileLeft, tileTop, tileWidth, tileHeight);

                // Out-of-range tiles keep a null URI, which makes GetStreamFromUriAsync return a
                // null stream; in-range tiles are requested with the layer zoom plus 9.
                Uri uri = null;
                if (tile.IsInRange)
                {
                    uri = Source.InternalGetTileLayers(tile.Layer.Zoom + 9, tile.Coord.X, tile.Coord.Y);
                }

                // A tile that does not fit inside the surface is not downloaded; the recursive
                // call and this loop both keep popping from the same queue.
                if (bounds.Left < 0 || bounds.Top < 0 || bounds.Right > _defaultSize.Width || bounds.Bottom > _defaultSize.Height)
                {
                    _pendingRequests.Remove(tile);
                    UpdateRequests();
                    continue;
                }
                var ioOp = GetStreamFromUriAsync(uri).AsAsyncOperation<Stream>();
                // tile and bounds are declared inside the loop, so each callback captures its own
                // values. A failed or cancelled download only frees its pending slot and does not
                // call UpdateRequests.
                ioOp.Completed = (op, progress) =>
                {
                    if (_disposed)
                    {
                        return;
                    }

                    tile.Status = Status.None;

                    if (progress != AsyncStatus.Completed)
                    {
                        if (_pendingRequests.Contains(tile))
                        {
                            _pendingRequests.Remove(tile);
                        }
                        return;
                    }

                    // ClearImageContent and a Source change empty the pending list, so a late
                    // result for a discarded tile is dropped here instead of being drawn onto a
                    // surface that was erased or reused.
                    if (!_pendingRequests.Contains(tile))
                    {
                        return;
                    }
                    var result = op.GetResults();

                    // Status is set before drawing, so a tile whose DrawImage throws is still
                    // Responsed and is not queued again by RenderTile, and its rectangle is not
                    // recorded.
                    if (tile.Layer.SurfaceImageSource != null)
                    {
                        try
                        {
                            tile.Status = Status.Responsed;
                            tile.Layer.SurfaceImageSource.DrawImage(bounds, result);
                            _updatedBounds[tile.Layer.SurfaceImageSource].Add(bounds);
                        }
                        catch { }
                    }
                    _pendingRequests.Remove(tile);
                    tile = null;
                    // Refills the queue before disposing the stream; result is null for
                    // out-of-range tiles.
                    UpdateRequests();
                    if (result != null)
                    {
                        result.Dispose();
                        result = null;
                    }
                };
            }
        }

        /// <summary>
        /// Linear scan for the next tile. A candidate wins if its layer zoom is closer to the
        /// current Zoom, or if it is on the same layer as the best so far and its center is closer
        /// to the viewport center in normalized units. The winner is removed from the queue.
        /// </summary>
        private Tile PopRequest()
        {
            var index = 0;
            var request = _requestQueue[0];

            var zoom = Zoom;
            var center = new Point(ViewportOrigin.X + ViewportWidth / 2, ViewportOrigin.Y + ViewportHeight / 2);
            var distance = Distance(request.Center, center);
            for (var i = 1; i < _requestQueue.Count; i++)
            {
                var r = _requestQueue[i];
                var rd = Distance(r.Center, center);
                if (Math.Abs(r.Layer.Zoom - zoom) < Math.Abs(request.Layer.Zoom - zoom) || (r.Layer.Zoom == request.Layer.Zoom && rd < distance))
                {
                    request = r;
                    distance = rd;
                    index = i;
                }
            }
            _requestQueue.RemoveAt(index);

            return request;
        }

        /// <summary>
        /// Manhattan distance: the sum of the absolute X and Y differences.
        /// </summary>
        private double Distance(Point point1, Point point2)
        {
            return Math.Abs(point1.X - point2.X) + Math.Abs(point1.Y - point2.Y);
        }

        /// <summary>
        /// Grows the list so the index equals the zoom; asking for zoom 3 on an empty list creates
        /// layers 0 to 3.
        /// </summary>
        private Layer GetLayer(int zoom)
        {
            while (_layers.Count < zoom + 1)
            {
                _layers.Add(new Layer(_layers.Count));
            }
            return _layers[zoom];
        }

        /// <summary>
        /// Resolves a tile URI to a stream, or null when the control is disposed, the URI is null
        /// or a local load fails. A URI without a host is read only when it starts with ms-appx:/:
        /// the prefix is removed, the rest is looked up through ResourceLoader, and the embedded
        /// blank image is used when no file comes back. Other URIs are downloaded with HttpClient
        /// into a MemoryStream. Errors there are not caught, so they fault the task, and the
        /// completion handler in UpdateRequests treats that as a failed request.
        /// </summary>
        private async Task<Stream> GetStreamFromUriAsync(Uri uri)
        {
            if (_disposed || uri == null)
            {
                return null;
            }

            Stream stream = null;
            if (String.IsNullOrEmpty(uri.Host))
            {
                try
                {
                    string publicPath = uri.OriginalString;
                    if (publicPath.StartsWith("ms-appx:/"))
                    {
                        string resourceFileName = publicPath.Replace("ms-appx:/", "");
                        var file = await ResourceLoader.GetLocalResourceAsync(resourceFileName);
                        if (file != null)
                        {
                            var iRas = await file.OpenAsync(FileAccessMode.Read);
                            stream = iRas.AsStream();
                        }
                        else
                        {
                            // The manifest name is "<assembly name>.Resources.BlankImage.png".
                            var assembly = typeof(C1MultiScaleImage).GetTypeInfo().Assembly;
                            var name = new AssemblyName(assembly.FullName).Name;
                            var resourceName = string.Format("{0}.Resources.{1}", name, BLANKIMAGE);
                            stream = assembly.GetManifestResourceStream(resourceName);
                        }
                    }
                }
                catch (Exception)
                {
                    stream = null;
                }
            }
            else
            {               
                HttpClient httpClient = new HttpClient();
                var buf = await httpClient.GetBufferAsync(uri);
                var temBuffer = buf;
                byte[] buffer2 = new byte[temBuffer.Length];
                DataReader.FromBuffer(temBuffer).ReadBytes(buffer2);
                stream = new MemoryStream(buffer2);
            }
            return stream;
        }
        #region Layer and Tile Classes

        /// <summary>
        /// Works on the layer for the rounded, non-negative zoom. A layer without a canvas takes
        /// the next of the two surfaces. If that surface's Image is still on another layer's
        /// canvas, it is detached and its content erased, which leaves the other layer empty for
        /// CleanLayers.
        /// </summary>
        private void RenderLayer()
        {
            int zoom = (int)Math.Round(Math.Max(Zoom, 0));
            var layer = GetLayer(zoom);
            if (layer.Canvas == null && !_defaultSize.Equals(Size.Empty))
            {
                layer.Canvas = new Canvas();
                // No surface exists yet, or none remains after Dispose; the new canvas is left
                // without an Image and is not added to the root.
                if ((_images.Keys.Count - 1) < _availableImageIndex)
                {
                    return;
                }
                layer.SurfaceImageSource = _images.Keys.ElementAt(_availableImageIndex);
                var image = _images[layer.SurfaceImageSource];
                if (image.Parent != null)
                {
                    (image.Parent as Canvas).Children.Remove(image);
                    ClearImageContent(layer.SurfaceImageSource);
                }

                layer.Canvas.Children.Add(image);
                _elementRoot.Children.Add(layer.Canvas);
                _availableImageIndex = (_availableImageIndex + 1) % 2;

                CalculateBaseOrigin(layer);
            }

            // When the view nears the surface edge, the surface is moved over the layer: tiles are
            // forgotten, the surface is erased and BaseOrigin is recomputed around the current
            // view.
            if (NeedResize(layer))
            {
                layer.Reset();
                ClearImageContent(layer.SurfaceImageSource);
                CalculateBaseOrigin(layer);
            }

            // Origin converted from current-zoom pixels to this layer's pixels.
            var scale = Math.Pow(2, zoom - Zoom);
            var convertedOrigin = new Point(Origin.X * scale, Origin.Y * scale);
            // Skips new requests while the view stays within ±40% of the spare update area around
            // the last request's origin. Example: an 800-pixel view with update width 1600 leaves
            // 800 spare, so a horizontal pan of under 320 layer pixels requests nothing.
            if (layer.OldOrigin != new Point(int.MinValue, int.MinValue))
            {
                var bounds = new Rect(
                   layer.OldOrigin.X - 0.4 * (_defaultUpdateBoundsSize.Width - ActualWidth),
                   layer.OldOrigin.Y - 0.4 * (_defaultUpdateBoundsSize.Height - ActualHeight),
                   0.8 * (_defaultUpdateBoundsSize.Width - ActualWidth),
                   0.8 * (_defaultUpdateBoundsSize.Height - ActualHeight));
                if (bounds.Contains(convertedOrigin))
                {
                    return;
                }
            }
            layer.OldOrigin = convertedOrigin;

            // The request area is the update size centered on the view: with update width 1600 and
            // view width 800 it starts 400 pixels left of the origin. While the sizes are Empty,
            // the empty rect makes UpdateNeeds visit only tile (0, 0).
            Rect rect = new Rect();
            if (!_defaultUpdateBoundsSize.IsEmpty)
            {
                rect = new Rect(
                    convertedOrigin.X - 0.5 * (_defaultUpdateBoundsSize.Width - ActualWidth),
                    convertedOrigin.Y - 0.5 * (_defaultUpdateBoundsSize.Height - ActualHeight),
                    _defaultUpdateBoundsSize.Width, _defaultUpdateBoundsSize.Height);

            }

            UpdateNeeds(layer, rect);
        }

        /// <summary>
        /// Requires a surface from _updatedBounds. Erases every recorded rectangle and forgets it,
        /// then empties both request lists so in-flight downloads are ignored on completion.
        /// </summary>
        private void ClearImageContent(C1SurfaceImageSource surfaceImageSource)
        {
            if (surfaceImageSource == null) return;
            var bounds = _updatedBounds[surfaceImageSource];
            var rectangles = bounds.ToList();
            foreach (var rect in rectangles)
            {
                surfaceImageSource.Clear(rect);
                bounds.Remove(rect);
            }
            _requestQueue.Clear();
            _pendingRequests.Clear();
        }

        /// <summary>
        /// Places the surface over the layer so the view sits in its middle, clamped to the layer's
        /// 512·2^zoom pixel extent; any axis where the surface is at least as large as the layer is
        /// pinned to 0. Example: layer zoom 4 (8192 px), surface width 4000, view width 800 and
        /// origin 6000 give 6000 − 1600 = 4400, clamped to 8192 − 4000 = 4192. When the surface is
        /// at least as wide and strictly taller than the layer, BaseOrigin is left unchanged.
        /// </summary>
        private void CalculateBaseOrigin(Layer layer)
        {
            var layerSize = 512.0 * Math.Pow(2, layer.Zoom);
            if (_defaultSize.Width >= layerSize && _defaultSize.Height > layerSize)
                return;

            var scale = Math.Pow(2, layer.Zoom - Zoom);
            var x = Origin.X * scale - (_defaultSize.Width - ActualWidth) / 2;
            var y = Origin.Y * scale - (_defaultSize.Height - ActualHeight) / 2;
            if (x + _defaultSize.Width > layerSize)
            {
                x = layerSize - _defaultSize.Width;
            }
            else if (x < 0)
            {
                x = 0;
            }
            if (y + _defaultSize.Height > layerSize)
            {
                y = layerSize - _defaultSize.Height;
            }
            else if (y < 0)
            {
                y = 0;
            }
            if (_defaultSize.Width >= layerSize)
            {
                x = 0;
            }
            if (_defaultSize.Height >= layerSize)
            {
                y = 0;
            }

            layer.BaseOrigin = new Point(Math.Round(x), Math.Round(y));
        }

        /// <summary>
        /// Non-negative x is reduced modulo y, so Remainder(700, 256) is 188; negative x is
        /// returned unchanged.
        /// </summary>
        private static double Remainder(double x, double y)
        {
            return x < 0 ? x : x - Math.Floor(x / y) * y;
        }

        /// <summary>
        /// Download state of a tile; RenderTile queues only None and Cleared tiles.
        /// </summary>
        private enum Status
        {
            None,
            Cleared,
            Requested,
            Responsed
        }

        /// <summary>
        /// One tile of a layer, identified by column and row. Center is in normalized units where a
        /// layer spans 2^(zoom+1) tiles across the unit width; tile (1, 0) at zoom 0 has center
        /// (0.75, 0.25).
        /// </summary>
        private class Tile
        {
            private DispatcherTimer _timer = new DispatcherTimer();
            public Tile(Layer layer, Coord coord)
            {
                Coord = coord;
                Layer = layer;
                var pow = Math.Pow(0.5, layer.Zoom + 1);
                Center = new Point((coord.X + 0.5) * pow, (coord.Y + 0.5) * pow);
            }
            public int Generation;
            public Coord Coord { get; private set; }
            public Layer Layer { get; private set; }
            public Point Center { get; private set; }
            private Status _status;
            public bool IsInRange;
            /// <summary>
            /// Setting Requested starts a two-second timer that resets the status to None unless
            /// Responsed is set first; setting Responsed stops that timer.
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
                            };
                        };
                        _timer.Start();
                    }
                    else if (value == Status.Responsed)
                    {
                        if (_timer != null)
                        {
                            _timer.Stop();
                            _timer = null;
                        };

                    }
                }

            }
        }

        /// <summary>
        /// Per-zoom cache of tiles, plus the canvas and surface that show them; BaseOrigin is the
        /// layer-pixel position of the surface's top-left corner.
        /// </summary>
        private class Layer
        {
            public Layer(int zoom)
            {
                Zoom = zoom;
            }
            public int Zoom { get; private set; }
            public Canvas Canvas;
            public C1SurfaceImageSource SurfaceImageSource;
            public Dictionary<Coord, Tile> Tiles = new Dictionary<Coord, Tile>();
            public Point BaseOrigin;
            /// <summary>
            /// The int.MinValue sentinel means no request pass has run, so the next RenderLayer
            /// always requests tiles.
            /// </summary>
            public Point OldOrigin = new Point(int.MinValue, int.MinValue);

            public Tile GetTile(int x, int y)
            {
                var coord = new Coord(x, y);
                Tile tile;
                if (!Tiles.TryGetValue(coord, out tile))
                {
                    tile = new Tile(this, coord);
                    Tiles.Add(coord, tile);
                }
                return tile;
            }

            /// <summary>
            /// Forgets all tiles, so they are recreated with status None, and restores the
            /// OldOrigin sentinel so the next RenderLayer requests again.
            /// </summary>
            public void Reset()
            {
                Tiles.Clear();
                OldOrigin = new Point(int.MinValue, int.MinValue);
            }
        }

        /// <summary>
        /// Key for Layer.Tiles; default struct equality compares X and Y, so equal coordinates find
        /// the same tile.
        /// </summary>
        private struct Coord
        {
            public int X, Y;

            public Coord(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        #endregion




    }
}
