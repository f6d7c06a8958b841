/*
 * Draws a set of vector map items (shapes and placemarks) over a C1Maps control by rendering them
 * into one of two oversized swap-chain panels on a background task, then bringing the finished
 * panel to the front. Map center and zoom changes go through Invalidate and Update, which shift or
 * scale the shown bitmap for small moves and zoom animations, or queue a VectorTile request
 * through FullRepaint. A 10 ms DispatcherTimer then runs ReallyDraw, which renders only the newest
 * request. Items come from Children directly, from ItemsSource (optionally through ItemTemplate),
 * or from a KML, KMZ or GeoRSS file named by UriSource, and BeginUpdate/EndUpdate batch changes
 * into a single repaint. Pointer, tap and manipulation events on the inner canvas are hit-tested
 * against Children and forwarded to the item found, and a tooltip follows hovered items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Windows.Foundation;
using Windows.Storage;
using Windows.UI;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using C1.Xaml.Maps.Utility;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using C1.UWP.Parsers.Compression;
using System.Runtime.CompilerServices;

namespace C1.Xaml.Maps
{
    /// <summary>
    /// Makes the bitmap zoom seamlessly.
    /// </summary>
    [ContentPropertyAttribute(Name = "Children")]
    [StyleTypedProperty(Property = "ItemStyle", StyleTargetType = typeof(C1VectorItemBase))]
    public partial class C1VectorLayer: Control, IMapLayer,IDisposable
    {
        /// <summary>
        /// True while the layer is treated as disposed; drawing, rendering and collection handlers
        /// return early, and Loaded clears it and re-subscribes.
        /// </summary>
        private bool _disposed = false;
        /// <summary>
        /// UriSource value that Loaded re-assigns when the layer comes back from the disposed
        /// state.
        /// </summary>
        private Uri _uriSourceCache;
        /// <summary>
        /// On a load after the layer was marked disposed, re-subscribes to Children changes and
        /// re-assigns UriSource from the cached value so the file can be read again; the property
        /// callback only runs when the assigned value differs from the current one. Every load ends
        /// with Invalidate, which does nothing until the template canvas and a sized parent map
        /// exist.
        /// </summary>
        private void C1VectorLayer_Loaded(object sender, RoutedEventArgs e)
        {
            if (_disposed)
            {
                _disposed = false;
                if (_children != null)
                    _children.CollectionChanged += _children_CollectionChanged;
                UriSource = _uriSourceCache;
            }
            Invalidate();
        }

        /// <summary>
        /// Unloading calls Dispose; Loaded checks _disposed to restore the subscription and
        /// UriSource when the layer returns to the tree.
        /// </summary>
        private void C1VectorLayer_UnLoaded(object sender, RoutedEventArgs e)
        {
            Dispose();
        }
#region dependency properties
        /// <summary>
        /// The template used to generate each item shown in VectorLayer.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the style applied to a System.Windows.Controls.ContentPresenter that contains an item of an C1VectorItemBase.
        /// It is used when generating items from a C1VectorItemBase is used.
        /// The Style applies to the generated container (typically a ContentPresenter) hosting the item as its content.
        /// </summary>
        public Style ItemStyle
        {
            get { return (Style)GetValue(ItemStyleProperty); }
            set { SetValue(ItemStyleProperty, value); }
        }

        /// <summary>
        /// Gets ItemsSource.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Changing it clears Children and asynchronously loads a KMZ, KML or GeoRSS file from the
        /// resource; the outcome is reported through UriSourceLoaded or UriSourceFailed.
        /// </summary>
        public Uri UriSource
        {
            get { return (Uri)GetValue(UriSourceProperty); }
            set { SetValue(UriSourceProperty, value); }
        }
        /// <summary>
        /// Raised when any step of a UriSource load throws, from resolving the resource to parsing
        /// it; the exception is passed in ErrorException.
        /// </summary>
        public event EventHandler<UriSourceFailedEventArgs> UriSourceFailed;
        /// <summary>
        /// Raised after a UriSource stream has been read, including when it was empty or yielded no
        /// items; a null stream does not raise it.
        /// </summary>
        public event EventHandler UriSourceLoaded;
        private void OnUriSourceFailed(Exception e)
        {
            if (UriSourceFailed != null)
                UriSourceFailed(this, new UriSourceFailedEventArgs(e));
        }
        private void OnUriSourceLoaded()
        {
            if (UriSourceLoaded != null)
                UriSourceLoaded(this, EventArgs.Empty);
        }
        /// <summary>
        /// Carries the exception that stopped a UriSource load.
        /// </summary>
        public class UriSourceFailedEventArgs : EventArgs
        {
            public Exception ErrorException { get; private set; }
            public UriSourceFailedEventArgs(Exception error)
            {
                ErrorException = error;
            }
        }

#endregion

        /// <summary>
        /// Fixed offset removed by GeoToScreen when the map's projection is not Mercator;
        /// subtracting the negative constant shifts every screen point right and down by 1168.
        /// </summary>
        internal const double offsetX = -1168;
        internal const double offsetY = -1168;
        /// <summary>
        /// Offsets of the most recent DrawTile call, kept static so they are shared by every layer
        /// instance; the pointer-move handler subtracts them to place the tooltip in the same
        /// coordinates the shapes were drawn in.
        /// </summary>
        internal static float DeltaX;
        internal static float DeltaY;
        
        #region private properties
        /// <summary>
        /// Size of each swap-chain panel: the map size times _calculatedScreenNumber.
        /// </summary>
        private Windows.Foundation.Size _defaultSize;
        /// <summary>
        /// Index (0 or 1) of the panel the next render draws into; ReallyDraw flips it after a
        /// render that emptied the request list.
        /// </summary>
        private int _availablePanelIndex;
        /// <summary>
        /// Two panels used as a double buffer: one is shown while the other is drawn.
        /// </summary>
        private IList<C1SwapChainPanel> _panels;
        /// <summary>
        /// Inner canvas inside the template panel; it holds both swap-chain panels and the tooltip
        /// container, and receives every pointer and manipulation event.
        /// </summary>
        private Canvas _canvas;
        /// <summary>
        /// Render-transform offset that centers the oversized panel over the map view: half of the
        /// map size minus the panel size, so it is negative.
        /// </summary>
        private double _initialDetalX;
        private double _initialDetalY;
        /// <summary>
        /// _previousCenter and _previousZoom describe the last tile requested by FullRepaint,
        /// unlike _cache, which describes the tile currently shown.
        /// </summary>
        private Point _previousCenter;
        private double _previousZoom;
        /// <summary>
        /// One-shot timer: each FullRepaint restarts it, so ReallyDraw runs 10 ms after the latest
        /// request.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Pending render requests, newest at index 0; used from the UI thread and from the render
        /// task, and PushRequest, PopRequest and the trimming after a render lock the list.
        /// </summary>
        private IList<VectorTile> _requests;
        /// <summary>
        /// True once the last render finished or was discarded; ReallyDraw starts a new render only
        /// then, and GetVectorItem skips hit testing while it is false.
        /// </summary>
        private bool _loadCompleted;
        /// <summary>
        /// Set after a render when no requests remained; the next ReallyDraw then switches to the
        /// other panel.
        /// </summary>
        private bool _lastRequest;
        /// <summary>
        /// _firstUpdate records whether _cache has been seeded from the map; _updateFonts records
        /// whether the one-time label update and OnLoaded pass over Children has run.
        /// </summary>
        private bool _firstUpdate;
        private bool _updateFonts;
        /// <summary>
        /// Defaults; InitialPanels picks _calculatedScreenNumber (panel size in map widths and
        /// heights) and _calculatedMovedScrrenNumber (how many map widths or heights the view may
        /// move before a redraw) from the map area.
        /// </summary>
        private const int DEFAULT_SCREENNUMBER = 5;
        private const double DEFAULT_MOVEDSCREENNUMBER = 1.5;
        private int _calculatedScreenNumber;
        private double _calculatedMovedScrrenNumber;
        /// <summary>
        /// Item that received the last press or manipulation start; later manipulation events fall
        /// back to it when the pointer leaves every item, and pointer release clears it.
        /// </summary>
        private C1VectorItemBase _pressedItem;
        /// <summary>
        /// Token source passed to the render task; created lazily on the first Render.
        /// </summary>
        private CancellationTokenSource _tokenSource ;
        private ToolTip _toolTip;
        private Canvas _toolTipContainer;
        /// <summary>
        /// False by default and while GetVectorItem walks Children; ReallyDraw renders only when it
        /// is true.
        /// </summary>
        private bool _isHit;

        /// <summary>
        /// Snapshot of one render request: the center and zoom to draw, the screen shift between
        /// the shown bitmap and the new center at request time, and the zoom scale relative to the
        /// shown bitmap.
        /// </summary>
        private class VectorTile
        {
            public Point Center { get; set; }
            public double Zoom { get; set; }
            public double DeltaX { get; set; }
            public double DeltaY { get; set; }
            public double Scale { get; set; }
        }
        #endregion
        /// <summary>
        /// Vector items drawn by this layer; additions and removals go through
        /// _children_CollectionChanged.
        /// </summary>
        private ObservableCollection<C1VectorItemBase> _children;
        /// <summary>
        /// Template part named Canvas; its transformation moves or scales the whole drawn bitmap.
        /// </summary>
        private C1VectorPanel _cnv;
        /// <summary>
        /// Projection used as the point converter when the map uses MercatorProjection; Render
        /// initialises it from the map before each draw.
        /// </summary>
        private ProjectionFast _proj;
        private double _minSize;
        /// <summary>
        /// Bounds of labels already accepted in the current render, used by DrawTile to drop
        /// overlapping labels when LabelVisibility is Hidden.
        /// </summary>
        private List<Windows.Foundation.Rect> _labels;
        /// <summary>
        /// Static clip rectangle shared by all layers; Render resets its width and height to the
        /// panel size before each draw and keeps its origin.
        /// </summary>
        internal static Windows.Foundation.Rect ClipRect = new Windows.Foundation.Rect(-3832, -3832, 10000, 10000);
        /// <summary>
        /// Forces the next Update to queue a redraw even if the view moved less than the threshold;
        /// FullRepaint clears it when it queues one.
        /// </summary>
        private bool fullRepaint;
        private LabelVisibility _lvis;
        /// <summary>
        /// Set by Invalidate and cleared by Update once it has acted on the change.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Center and zoom of the bitmap currently shown; Update measures the map's movement
        /// against it.
        /// </summary>
        private MapState _cache;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; Invalidate does nothing while it is above zero.
        /// </summary>
        private int _updateCount;
        private bool hasLabels;
        private C1Maps _map;

        /// <summary>
        /// Gets Children.
        /// </summary>
        public ObservableCollection<C1VectorItemBase> Children
        {
            get { return _children; }
        }

        /// <summary>
        /// Gets or sets whether the labels will be displayed on the map.
        /// </summary>
        public LabelVisibility LabelVisibility
        {
            get { return _lvis; }
            set
            {
                // Which placemarks survive the overlap test depends on this mode, so a change
                // forces a full redraw.
                _lvis = value;
                fullRepaint = true;
                Invalidate();
            }
        }
        /// <summary>
        /// Gets or sets the minimum size to superimpose the vector to combine with zoom level.The vector will only be 
        /// rendered if its size is no less than this value.
        /// </summary>
        public double MinSize
        {
            get { return _minSize; }
            set
            {
                // Render squares this value (minsz2) before passing it to IsVisible; any change
                // forces a full redraw.
                _minSize = value;
                fullRepaint = true;
                Invalidate();
            }
        }
        /// <summary>
        /// Calls nest: each BeginUpdate needs a matching EndUpdate, and the repaint, plus any
        /// deferred ItemsSource rebuild, happens when the count returns to zero.
        /// </summary>
        public void BeginUpdate()
        {
            UpdateCount++;
        }
        public void EndUpdate()
        {
            UpdateCount--;
        }
        /// <summary>
        /// Empties the previous template canvas before looking up the new one, then requires a
        /// C1VectorPanel named Canvas in the template and throws otherwise.
        /// </summary>
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (_cnv != null)
                _cnv.Children.Clear();
            _cnv = GetTemplateChild("Canvas") as C1VectorPanel;
            if (_cnv == null)
            {
                throw new Exception("Layout canvas is not found in the template");
            }
            Invalidate();
        }
        /// <summary>
        /// Explicit IMapLayer implementation forwarding to ParentMaps, which only stores the map
        /// reference.
        /// </summary>
        C1Maps IMapLayer.ParentMaps
        {
            get { return ParentMaps; }
            set { ParentMaps = value; }
        }
        internal C1Maps ParentMaps
        {
            get { return _map; }
            set { _map = value; }
        }
        /// <summary>
        /// Sets fullRepaint so the next Update queues a redraw regardless of how far the view
        /// moved.
        /// </summary>
        private void _map_TargetZoomChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            fullRepaint = true;
            Invalidate();
        }
        /// <summary>
        /// A resized map needs new panel sizes and centering, so every size change forces a full
        /// redraw.
        /// </summary>
        private void _map_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateFull();
        }
        private void _map_Loaded(object sender, RoutedEventArgs e)
        {
            Invalidate();
        }
        private void _map_CenterChanged(object sender, PropertyChangedEventArgs<Point> e)
        {
            // Center and zoom changes only invalidate; Update decides between shifting, scaling or
            // redrawing.
            Invalidate();
        }
        private void _map_ZoomChanged(object sender, PropertyChangedEventArgs<double> e)
        {
            Invalidate();
        }

        /// <summary>
        /// Ignored after dispose. New items get a back-reference to this layer and placemarks
        /// refresh their automatic label; removed items lose the reference. Any change sets
        /// fullRepaint before the final Invalidate.
        /// </summary>
        private void _children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_disposed)
                return;
            fullRepaint = true;
            if (e.NewItems != null)
            {
                foreach (C1VectorItemBase item in e.NewItems)
                {
                    if (item != null)
                    {
                        item._vl = this;
                        if (item is C1VectorPlacemark)
                            (item as C1VectorPlacemark).UpdateAutoLabel();
                        
                        // ItemStyle is applied only when the item has no local Style, so an
                        // explicit style on an item wins; a TargetType that does not accept the
                        // item's type leaves the item unstyled.
                        if (item.ReadLocalValue(FrameworkElement.StyleProperty) == DependencyProperty.UnsetValue
                            && ItemStyle != null && ItemStyle.TargetType != null
                            && ItemStyle.TargetType.GetTypeInfo().IsAssignableFrom(item.GetType().GetTypeInfo()))
                            item.Style = ItemStyle;
                    }
                }
            }
            if (e.OldItems != null)
            {
                foreach (C1VectorItemBase item in e.OldItems)
                {
                    if (item != null)
                    {
                        item._vl = null;
                        if (_cnv != null)
                        {
                            C1VectorPlacemark ph = item as C1VectorPlacemark;
                            // A removed placemark with a label template has its label element
                            // taken off the panel, and that panel is re-arranged.
                            if (ph != null && ph._labelTemplate != null && _panels != null)
                            {                                
                                // Only the panel at _availablePanelIndex is searched for the label
                                // element.
                                C1SwapChainPanel panel = _panels[_availablePanelIndex];
                                if (panel!= null && panel.Children.Contains(ph.LabelUI))
                                {
                                    panel.Children.Remove(ph.LabelUI);
                                    panel.InvalidateArrange();
                                }
                            }
                        }
                    }
                }
            }
            Invalidate();
        }
        /// <summary>
        /// Counter to allow update to BeginUpdate and EndUpdate only once
        /// </summary>
        private int UpdateCount
        {
            get
            {
                return _updateCount;
            }
            // Dropping to zero or below resets the count to zero, so surplus EndUpdate calls
            // cannot make it negative. A rebuild deferred by UpdateCollection runs first with the
            // count held at 1, so the Invalidate calls raised by Children changes during the
            // rebuild are skipped, and one Invalidate follows. Example: Begin, Begin gives 2; End
            // gives 1 with no repaint; the next End repaints once.
            set
            {
                if (value <= 0)
                {
                    if (_needUpdateCollection)
                    {
                        _updateCount = 1;
                        PerformUpdateCollection(ItemsSource, ItemTemplate);
                        _needUpdateCollection = false;
                        fullRepaint = true;
                    }
                    _updateCount = 0;
                    Invalidate();
                }
                else
                    _updateCount = value;
            }
        }
        /// <summary>
        /// Seeds _cache from the map on the first call. When dirty, it measures in pixels how far
        /// the map center moved on screen since the shown bitmap (previous minus current). Once
        /// zooming has settled, it queues a redraw through FullRepaint if the zoom changed,
        /// fullRepaint is set or the shift is beyond the threshold, and otherwise just shifts the
        /// bitmap; during a zoom animation it scales the bitmap instead.
        /// </summary>
        void Update()
        {
            if (_disposed)
                return;
            if (!_firstUpdate)
            {
                _cache.Center = _map.Center;
                _cache.Zoom = _map.Zoom;
                _firstUpdate = true;
            }
            if (dirty)
            {
                IList<UIElement> list = _cnv.Children;
                double newZoom = _map.Zoom;
                Point cur = _map.GeographicToScreen(_map.Center);
                Point prev = _map.GeographicToScreen(_cache.Center);
                // Example: with a move factor of 1.5 and an 800-pixel-wide map, a horizontal shift
                // above 1200 pixels queues a redraw, while a 300-pixel pan only calls
                // SetTransformation with a 300-pixel offset.
                double transformX = prev.X - cur.X;
                double transformY = prev.Y - cur.Y;

                // If camara has stopped move, and zooming has completed, update bitmap to center most, then re-draw graphics
                if ((newZoom == _map.TargetZoom || !_map.Zooming))
                {
                    Point newCenter = _map.Center;
                    if (newZoom != _cache.Zoom || fullRepaint ||
                        Math.Abs(transformX) > _calculatedMovedScrrenNumber * _map.ActualWidth ||
                        Math.Abs(transformY) > _calculatedMovedScrrenNumber * _map.ActualHeight)
                    {
                        FullRepaint(transformX, transformY, newZoom, newCenter);
                    }
                    else
                        _cnv.SetTransformation(1, 1, transformX, transformY);
                }
                else // when responsing to mousewheel or zoom in, show "zooming" effect
                {
                    // clear the labels
                    if (hasLabels)
                    {
                        // While the zoom animates, every child of _cnv that is not a
                        // C1VectorItemBase is treated as a label and removed.
                        List<UIElement> labels = new List<UIElement>();
                        foreach (UIElement element in _cnv.Children)
                        {
                            if (!(element is C1VectorItemBase))
                                labels.Add(element);
                        }
                        foreach (UIElement element in labels)
                            _cnv.Children.Remove(element);
                        hasLabels = false;
                    }

                    // Each zoom level doubles the scale: from a cached zoom of 3 to an animated
                    // zoom of 4.5 the scale is 2^1.5, about 2.83.
                    double scale = Math.Pow(2, (double)newZoom) / Math.Pow(2, (double)_cache.Zoom);
                    //hide the panel to show the snapshot image 
                    if (_panels != null)
                    {
                        // Collapses the drawn elements inside both panels during the animation;
                        // Render makes the shown panel's elements visible again when a new bitmap
                        // is presented.
                        foreach (var panel in _panels)
                        {
                            foreach (UIElement element in panel.Children)
                                element.Visibility = Visibility.Collapsed;
                        }
                    }
                    // BitmapCache is set only around the scale change and removed right after it.
                    _cnv.CacheMode = new BitmapCache();
                    _cnv.SetTransformation(scale, scale, transformX, transformY);
                    _cnv.CacheMode = null;
                }
                dirty = false;
            }
        }
        /// <summary>
        /// Inclusive overlap test: rectangles that only touch at an edge count as intersecting, so
        /// X=0, Width=10 and X=10, Width=5 overlap.
        /// </summary>
        private static bool Intersect(Rect r1, Rect r2)
        {
            return r1.X <= r2.X + r2.Width &&
                 r1.X + r1.Width >= r2.X &&
                 r1.Y <= r2.Y + r2.Height &&
                 r1.Y + r1.Height >= r2.Y;
        }

        /// <summary>
        /// Converter for non-Mercator projections: the map's screen point shifted by the offset
        /// constants, so screen (100, 50) becomes (1268, 1218).
        /// </summary>
        Point GeoToScreen(Point pt)
        {
            pt = _map.GeographicToScreen(pt);
            return new Point(pt.X - offsetX, pt.Y - offsetY);
        }

        /// <summary>
        /// Converts the map's longitude and latitude limits with pc and normalises the corners with
        /// Min and Abs, so the rectangle has a positive size even when the converter flips the Y
        /// axis.
        /// </summary>
        private Rect GetLongLatRange(double zoom, PointConverter pc)
        {
            double minlat = _map.MinLat;
            double maxlat = _map.MaxLat;
            double minlong = _map.MinLong;
            double maxlong = _map.MaxLong;

            Point pt1 = new Point(minlong, minlat);
            Point pt2 = new Point(maxlong, maxlat);
            return new Rect()
            {
                X = Math.Min(pc(pt1).X, pc(pt2).X),
                Y = Math.Min(pc(pt1).Y, pc(pt2).Y),
                Width = Math.Abs(pc(pt1).X - pc(pt2).X),
                Height = Math.Abs(pc(pt1).Y - pc(pt2).Y)
            };
        }
        /// <summary>
        /// Null-tolerant wrappers around the panel's BeginDraw and EndDraw, which bracket all
        /// DrawTile calls of one render.
        /// </summary>
        private void BeginDraw(C1SwapChainPanel panel)
        {
            if (panel != null)
                panel.BeginDraw();
        }
        private void EndDraw(C1SwapChainPanel panel)
        {
            if (panel != null)
                panel.EndDraw();
        }
        /// <summary>
        /// Inserts at the front, so index 0 is always the newest request; does nothing until
        /// InitialPanels creates the list.
        /// </summary>
        private void PushRequest(VectorTile tile)
        {
            if (_requests == null)
                return;
            lock (_requests)
                _requests.Insert(0, tile);

        }
        /// <summary>
        /// Returns the newest request without removing it; Render removes it, together with every
        /// older one, once drawing finishes.
        /// </summary>
        private VectorTile PopRequest()
        {
            if (_requests == null)
                return null;
            lock (_requests)
            {
                if (_requests.Count == 0)
                    return null;
                return _requests[0];
            }
        }
        /// <summary>
        /// Draws one item into the panel at the given offset. It records the offset in the static
        /// DeltaX and DeltaY, gives placemarks the panel list, lets the item recompute its shape
        /// with pc, and draws only if IsVisible accepts it for the squared minimum size and the
        /// zoom. Items that are not placemarks are drawn directly; placemarks follow
        /// LabelVisibility.
        /// </summary>
        private void DrawTile(C1VectorItemBase vector, double zoom, PointConverter pc, double offsetX, double offsetY, double minsz2, C1SwapChainPanel panel)
        {
            if (_disposed)
                return;
            C1VectorLayer.DeltaX = (float)offsetX;
            C1VectorLayer.DeltaY = (float) offsetY;
            
            if (vector is C1VectorPlacemark) // set panels for labels
            {
                (vector as C1VectorPlacemark).SetPanels(_panels);
            }
            vector.UpdateShape(pc, panel);
            if (vector.IsVisible(minsz2, zoom))
            {
                C1VectorPlacemark ph = vector as C1VectorPlacemark;
                // Placemarks are drawn only in the Visible and Hidden modes; any other
                // LabelVisibility value skips them without changing IsShow.
                if (ph != null)
                {
                    // Visible: every visible placemark is drawn and, when it has a label template,
                    // its label is shown.
                    if (_lvis == LabelVisibility.Visible)
                    {
                        vector.DrawShape((float)offsetX, (float)offsetY);
                        if (ph._labelTemplate != null)
                            ph.IsShow = true;
                    }
                    else if (_lvis == LabelVisibility.Hidden)
                    {
                        // Hidden: first come, first placed, in Children order; a placemark whose
                        // label bounds overlap an accepted label is not drawn and its label is
                        // hidden. Example: labels at (0,0,50,20) and (40,10,50,20) overlap in a
                        // 10×10 area, so only the first is kept.
                        Rect labelRect = ph.LabelBounds;
                        bool found = false;
                        int N = _labels.Count;
                        for (int i = 0; i < N; i++)
                        {
                            Rect r = _labels[i];
                            r.Intersect(labelRect);
                            if (!r.IsEmpty)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            _labels.Add(labelRect);
                            vector.DrawShape((float)offsetX, (float)offsetY);
                            if (ph._labelTemplate != null)
                                ph.IsShow = true;
                        }
                        else
                        {
                            ph.IsShow = false;
                        }
                    }
                }
                else
                    vector.DrawShape((float)offsetX, (float)offsetY);
            }

        }
        //when stop panning or zooming , re-draw  tiles
        private bool _needUpdateCollection;
        /// <summary>
        /// Timer tick that starts at most one render. It stops the timer, takes the newest request,
        /// and renders only if the previous render has finished and no hit test is running;
        /// otherwise the request stays queued. After a render that emptied the queue, it switches
        /// to the other panel, and it recomputes panel size and centering if the map size changed.
        /// </summary>
        void ReallyDraw(object sender, object e)
        {
            if (_disposed)
                return;
            _timer.Stop();
            VectorTile request = PopRequest();
            
            if (request == null)                return;

            if (_loadCompleted && _isHit)
            {
                if (_lastRequest)
                    _availablePanelIndex = (_availablePanelIndex + 1) % 2;
                _loadCompleted = false;
                _lastRequest = false;
                // Example: an 800×600 map with 4 screens gives 3200×2400 panels and centering
                // offsets of 0.5×(800−3200) = −1200 and 0.5×(600−2400) = −900.
                if ((_defaultSize.Width != _map.ActualWidth * _calculatedScreenNumber) ||
                    (_defaultSize.Height != _map.ActualHeight * _calculatedScreenNumber))
                {
                    _defaultSize = new Windows.Foundation.Size((int)_map.ActualWidth * _calculatedScreenNumber,
                        (int)_map.ActualHeight * _calculatedScreenNumber);
                    _initialDetalX = 0.5 * (_map.ActualWidth - _defaultSize.Width);
                    _initialDetalY = 0.5 * (_map.ActualHeight - _defaultSize.Height);
                }
                Render(_availablePanelIndex, request);
            }
        }

        /// <summary>
        /// Returns the first item in Children whose Hit accepts the geographic point under screen
        /// point p, or null. While _loadCompleted is false it skips hit testing and returns null.
        /// _isHit is false only during the loop, which keeps ReallyDraw from starting a render
        /// meanwhile.
        /// </summary>
        private C1VectorItemBase GetVectorItem(Point p)
        {
            if (!_loadCompleted)
            {
                _isHit = true;
                return null;
            }
            _isHit = false;
            Point geoPoint = _map.ScreenToGeographic(p);
            //for now, just iterate all the item
            foreach (C1VectorItemBase item in Children)
            {
                if (item != null && item.Hit(geoPoint))
                {
                    _isHit = true;
                    return item;
                }
            }
            _isHit = true;
            return null;
        }
        #region Tooltip events processing

        /// <summary>
        /// On first use, creates the tooltip container on _canvas and a tooltip attached to it, and
        /// opens the tooltip at once; both last until ReleaseToolTip.
        /// </summary>
        private void InitialToolTip()
        {
            if (_toolTipContainer == null)
            {
                _toolTipContainer = new Canvas();
                if (!_canvas.Children.Contains(_toolTipContainer))
                    _canvas.Children.Add(_toolTipContainer);
            }

            if (_toolTip == null)
            {
                _toolTip = new ToolTip();
                ToolTipService.SetToolTip(_toolTipContainer, _toolTip);
                _toolTip.VerticalOffset = 0;
                _toolTip.HorizontalOffset = 0;
                _toolTip.IsOpen = true;
            }
        }

        /// <summary>
        /// Closes and discards both, so the next hover builds a fresh tooltip.
        /// </summary>
        private void ReleaseToolTip()
        {
            if (_toolTip != null)
            {
                _toolTip.IsOpen = false;
                _toolTip = null;
            }
            if (_toolTipContainer != null)
            {
                _toolTipContainer.RemoveFromParent();
                _toolTipContainer = null;
            }
        }

        /// <summary>
        /// Routes the inner canvas's pointer, tap and manipulation events to the handlers below,
        /// which hit-test and forward them to vector items; scale and translation manipulation are
        /// enabled.
        /// </summary>
        private void AttachEvents()
        {
            if (_canvas != null)
            {
                _canvas.DoubleTapped += OnCanvasDoubleTapped;
                _canvas.RightTapped += OnCanvasRightTapped;
                _canvas.PointerPressed += OnCanvasPointerPressed;
                _canvas.PointerReleased += OnCanvasPointerReleased;
                _canvas.PointerMoved += OnCanvasPointerMoved;
                _canvas.PointerExited += OnCanvasPointerExited;
                _canvas.ManipulationStarted += OnCanvasManipulationStarted;
                _canvas.ManipulationDelta += OnCanvasManipulationDelta;
                _canvas.ManipulationCompleted += OnCanvasManipulationCompleted;
                _canvas.ManipulationStarting += OnCanvasManipulationStarting;
                _canvas.ManipulationInertiaStarting += OnCanvasManipulationInertialStarting;
                _canvas.ManipulationMode = ManipulationModes.Scale | ManipulationModes.TranslateY |
                                           ManipulationModes.TranslateX;
            }
        }

        /// <summary>
        /// Deceleration is in device-independent pixels per squared millisecond; this value sets
        /// how quickly a flick slows down.
        /// </summary>
        private void OnCanvasManipulationInertialStarting(object sender, ManipulationInertiaStartingRoutedEventArgs e)
        {
            e.TranslationBehavior.DesiredDeceleration = 5e-3; 
        }

        private void OnCanvasManipulationStarting(object sender, ManipulationStartingRoutedEventArgs e)
        {
            // Translation inertia is added only when the map has InertialScrolling turned on.
            e.Mode = _map.InertialScrolling
                ? ManipulationModes.Scale | ManipulationModes.TranslateInertia | ManipulationModes.TranslateX |
                  ManipulationModes.TranslateY
                : ManipulationModes.Scale | ManipulationModes.TranslateY | ManipulationModes.TranslateX;
        }

        /// <summary>
        /// Manipulation positions are relative to e.Container, so they are transformed to map
        /// coordinates before hit testing. A miss leaves _pressedItem unchanged and the event is
        /// not forwarded.
        /// </summary>
        private void OnCanvasManipulationStarted(object sender, ManipulationStartedRoutedEventArgs e)
        {
            //get pressed item
            Point p = e.Container.C1TransformToVisual(_map).TransformPoint(e.Position); // use restore point to get relative point
            C1VectorItemBase item = GetVectorItem(p);
            if (item == null)
                return;
            _pressedItem = item;
            item.OnManipulationStarted(e);
        }

        /// <summary>
        /// If the pointer has left every item, the delta still goes to _pressedItem, so a drag that
        /// started on an item keeps reaching it.
        /// </summary>
        private void OnCanvasManipulationDelta(object sender, ManipulationDeltaRoutedEventArgs e)
        {
            //get pressed item
            Point p = e.Container.C1TransformToVisual(_map).TransformPoint(e.Position); // use restore point to get relative point
            C1VectorItemBase item = GetVectorItem(p);
            if (item == null)
                item = _pressedItem;
            if (item == null)
                return;
            item.OnManipulationDelta(e);
        }

        /// <summary>
        /// Same fallback as the delta handler; _pressedItem is not cleared here but on pointer
        /// release.
        /// </summary>
        private void OnCanvasManipulationCompleted(object sender, ManipulationCompletedRoutedEventArgs e)
        {
            //get pressed item
            Point p = e.Container.C1TransformToVisual(_map).TransformPoint(e.Position); // use restore point to get relative point
            C1VectorItemBase item = GetVectorItem(p);
            if (item == null)
                item = _pressedItem;
            if (item == null)
                return;
            item.OnManipulationCompleted(e);
        }

        /// <summary>
        /// Forwards a cancel only to an item under the pointer.
        /// </summary>
        private void OnCanvasPointerCanceled(object sender, PointerRoutedEventArgs e)
        {
            var item = GetVectorItem(e.GetCurrentPoint(_map).Position);
            if (item != null)
            {
                item.OnPointerCanceled(e);
            }
                
        }
        /// <summary>
        /// The release goes to the item that was pressed, wherever the pointer is now; then capture
        /// is released, _pressedItem cleared and the tooltip closed.
        /// </summary>
        private void OnCanvasPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            (sender as Canvas).ReleasePointerCapture(e.Pointer);
            //get pressed item
            C1VectorItemBase item = _pressedItem; 
            if(item!=null)
                item.OnPointerReleased(e);
            _pressedItem = null;
            ReleaseToolTip();
        }

        private void OnCanvasPointerExited(object sender, PointerRoutedEventArgs e)
        {
            ReleaseToolTip();
        }

        /// <summary>
        /// Hit-tests the hovered item, forwards the move, and shows the item's ToolTipService
        /// tooltip unless the map is zooming. The container is placed at the pointer's position
        /// projected with _proj, minus the last draw offset, which are the coordinates the shapes
        /// were drawn in. Moving off every item closes the tooltip; an item without a tooltip
        /// leaves the current one as it is.
        /// </summary>
        private void OnCanvasPointerMoved(object sender, PointerRoutedEventArgs e)
        {
            var pt = e.GetCurrentPoint(_map).Position;
            var item = GetVectorItem(pt);
            Point geoPoint = _map.ScreenToGeographic(pt);
            geoPoint = new PointConverter(_proj.Project).Invoke(geoPoint);
            if (item != null)
            {
                item.OnPointerMoved(e);
                //ignore tooltip when mousewhell
                if (_map.Zooming)
                    return;
                var obj = ToolTipService.GetToolTip(item);
                if (obj != null)
                {
                    InitialToolTip();

                    _toolTip.Content = obj;
                    if (_toolTipContainer != null)
                    {
                        _toolTipContainer.SetValue(Canvas.LeftProperty, geoPoint.X - C1VectorLayer.DeltaX);
                        _toolTipContainer.SetValue(Canvas.TopProperty, geoPoint.Y - C1VectorLayer.DeltaY);
                    }
                }
            }
            else
            {
                ReleaseToolTip();
            }
        }

        /// <summary>
        /// Capturing the pointer lets the release handler run on this canvas, and clear
        /// _pressedItem, even when the release happens outside it.
        /// </summary>
        private void OnCanvasPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            var item = GetVectorItem(e.GetCurrentPoint(_map).Position);
            if (item == null)
                return;
            _pressedItem = item;
            item.OnPointerPressed(e);
            (sender as Canvas).CapturePointer(e.Pointer);
        }

        private void OnCanvasDoubleTapped(object sender, DoubleTappedRoutedEventArgs e)
        {
            var item = GetVectorItem(e.GetPosition(_map));
            if (item != null)
            {
                item.OnDoubleTapped(e);
            }
        }
        private void OnCanvasRightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            var item = GetVectorItem(e.GetPosition(_map));
            if (item != null)
            {
                item.OnRightTapped(e);
            }
        }

        /// <summary>
        /// Records the hit item as _pressedItem before forwarding the tap.
        /// </summary>
        private void OnCanvasTapped(object sender, TappedRoutedEventArgs e)
        {
            var item = GetVectorItem(e.GetPosition(_map));
            if (item == null)
                return;
            _pressedItem = item;
            item.OnTapped(e);
        }

        #endregion
        /// <summary>
        /// Lazily creates the request list, inner canvas and two panels, chooses the panel size
        /// from the map area, and creates the stopped 10 ms render timer. Larger maps get fewer
        /// screens per panel: w×h×5 above 6,000,000 gives 2 screens and a move factor of 0.5, above
        /// 4,000,000 gives 3 and 1, above 2,000,000 gives 4 and 1.5, otherwise 5 and 1.5. Example:
        /// 1920×1080 gives 10,368,000, so the panels are 3840×2160.
        /// </summary>
        private void InitialPanels()
        {
            double w = _map.ActualWidth;
            double h = _map.ActualHeight;
            if (_requests == null)
                _requests = new List<VectorTile>();
            if (_canvas == null)
                _canvas = new Canvas();
            if (_panels == null)
                _panels = new List<C1SwapChainPanel>();
            if (!_cnv.Children.Contains(_canvas))
                _cnv.Children.Add(_canvas);
            
            double defaultSize = w * h * DEFAULT_SCREENNUMBER;
            if (defaultSize > 6000000)
            {
                _calculatedScreenNumber = 2;
                _calculatedMovedScrrenNumber = 0.5;
            } else if (defaultSize > 4000000)
            {
                _calculatedScreenNumber = 3;
                _calculatedMovedScrrenNumber = 1;
            }
            else if (defaultSize > 2000000)
            {
                _calculatedScreenNumber = 4;
                _calculatedMovedScrrenNumber = DEFAULT_MOVEDSCREENNUMBER;
            }
            else
            {
                _calculatedScreenNumber = 5;
                _calculatedMovedScrrenNumber = DEFAULT_MOVEDSCREENNUMBER;
            }
            _defaultSize = new Windows.Foundation.Size(_calculatedScreenNumber * w, _calculatedScreenNumber * h);

            for (int i = 0; i < 2; i++)
            {
                C1SwapChainPanel panel = null;
                // Each panel starts with a 1×1 swap chain, collapsed at the back; Render resizes
                // the chosen panel to _defaultSize before drawing.
                panel = new C1SwapChainPanel(1, 1);
                panel.Width = _defaultSize.Width;
                panel.Height = _defaultSize.Height;
                panel.SetValue(Canvas.LeftProperty, 0);
                panel.SetValue(Canvas.TopProperty, 0);
                panel.Visibility = Visibility.Collapsed;
                panel.SetValue(Canvas.ZIndexProperty, 0);
                _panels.Add(panel);
            }
            
            AttachEvents();
            // Negative offsets that center the oversized panel on the view; a 3840-pixel panel on
            // a 1920-pixel map gives −960.
            _initialDetalX = 0.5 * (w - _defaultSize.Width);
            _initialDetalY = 0.5 * (h - _defaultSize.Height);

            if (_timer == null)
            {
                _timer = new DispatcherTimer();
                _timer.Interval = new TimeSpan(0, 0, 0, 0, 10); //10ms
                _timer.Tick += ReallyDraw;
                _timer.Stop(); 
            }
        }

        /// <summary>
        /// Re-positions the label elements of shown placemarks; Render runs it on the UI thread
        /// after each draw.
        /// </summary>
        private void ReArrangeLabel()
        {
            if (_disposed)
                return;
            foreach (C1VectorItemBase item in Children)
            {
                C1VectorPlacemark ph = item as C1VectorPlacemark;
                if (ph != null && ph.IsShow)
                    ph.ArrangeElement();
            }
        }

        /// <summary>
        /// Draws a request tile into the panel at availableIndex. A tile whose zoom no longer
        /// matches the map, or that is not the newest request, is discarded and the layer is marked
        /// ready for the next one. The converter is the Mercator projection or GeoToScreen. Drawing
        /// runs on a background task; afterwards older requests are trimmed and, if none remain,
        /// the UI thread shows the panel, otherwise the timer restarts for the newer request.
        /// </summary>
        private void Render(int availableIndex, VectorTile tile)
        {
            if (_disposed)
                return;
            double zoom = _map.Zoom;
            double minsz2 = _minSize * _minSize;
            IList<C1VectorItemBase> list = Children;
            C1SwapChainPanel panel = _panels[availableIndex];
            var pc = new PointConverter(_proj.Project);
            double deltaX;
            double deltaY;
            if (tile != null)
            {
                if (tile.Zoom != zoom || _requests.IndexOf(tile) != 0)
                {
                    _loadCompleted = true;
                    return;
                }
                zoom = tile.Zoom;
            }
            if (_map.Projection is MercatorProjection)
                _proj.Init(_map);
            else
                pc = new PointConverter(GeoToScreen);
            
            // Example: with 5 screens on an 800×600 map, a center converting to (5000, 3000) gives
            // deltaX = 5000 − 2.5×800 = 3000 and deltaY = 3000 − 2.5×600 = 1500, half a panel less
            // than the converted center.
            deltaX = pc(tile.Center).X - (_calculatedScreenNumber / 2.0) * _map.ActualWidth;
            deltaY = pc(tile.Center).Y - (_calculatedScreenNumber / 2.0) * _map.ActualHeight;
            panel.Children.Clear();
            panel.Visibility = Visibility.Collapsed;
            if (_tokenSource == null)
                _tokenSource = new CancellationTokenSource();

            // ClipRect is static, so this resize applies to every layer instance.
            ClipRect.Width = _defaultSize.Width;
            ClipRect.Height = _defaultSize.Height;
            // Runs once per layer: refreshes placemark labels and calls OnLoaded on every item
            // before the first draw.
            if (!_updateFonts)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    C1VectorPlacemark ph = list[i] as C1VectorPlacemark;
                    if (ph != null)
                    {
                        ph.UpdateLabel();
                    }
                    list[i].OnLoaded(new RoutedEventArgs());
                }
                _updateFonts = true;
            }
            // Everything inside runs off the UI thread except the two dispatcher callbacks.
            Task.Run(async () =>
            {
                // Label overlap tracking starts fresh for each render.
                _labels.Clear();
                panel.Resize((int)_defaultSize.Width, (int)_defaultSize.Height);
                BeginDraw(panel);
                for (int i = 0; i < list.Count; i++)
                    DrawTile(list[i], zoom, pc, deltaX, deltaY, minsz2, panel);
                EndDraw(panel);
                
                //call arrangeelement to adjust label's position
                await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                {
                    ReArrangeLabel();
                });
                // Marking the load complete lets ReallyDraw and hit testing proceed again.
                _loadCompleted = true;
                _previousZoom = tile.Zoom;
                if (tile != null)
                {
                    lock (_requests)
                    {
                        // Removes this tile and every older request behind it; newer ones inserted
                        // at the front in the meantime are kept.
                        int index = _requests.IndexOf(tile);
                        if (index != -1)
                        {
                            for (int i = _requests.Count - 1; i >= index; i--)
                                _requests.RemoveAt(i);
                        }
                    }
                }
                await Dispatcher.RunAsync(CoreDispatcherPriority.Normal, () =>
                {
                        
                    if (_disposed)
                        return;
                    // Only the latest bitmap is shown: if newer requests arrived, this panel stays
                    // hidden and the timer fires again to draw them.
                    if (_requests.Count == 0)
                    {
                        if (!_canvas.Children.Contains(panel))
                        {
                            _canvas.Children.Add(panel);
                        }
                        // The finished panel goes to the front, and the other panel is hidden and
                        // shrunk to 1×1, so only one panel is at full size at a time.
                        panel.Visibility = Visibility.Visible;
                        panel.SetValue(Canvas.ZIndexProperty, 1);
                        if (_panels != null)
                        {
                            _panels[(availableIndex + 1) % 2].Visibility = Visibility.Collapsed;
                            _panels[(availableIndex + 1) % 2].SetValue(Canvas.ZIndexProperty, 0);
                            _panels[(availableIndex + 1) % 2].Resize(1, 1);
                        }
                        // canvas centerd position is original center point
                        // need to reposition this canvas
                        TranslateTransform preTransform = _cnv.GetTranslation();
                        // Subtracts the shift recorded at request time from the canvas
                        // translation, since the panel was drawn for the new center; what remains
                        // is the movement made after the request.
                        double translateX = 0;
                        double translateY = 0;
                        if (preTransform != null)
                        {
                            translateX = preTransform.X - tile.DeltaX;
                            translateY = preTransform.Y - tile.DeltaY;
                        }
                        // remove transformation of bitmap image
                        foreach (UIElement element in panel.Children)
                            element.Visibility = Visibility.Visible;
                        _cnv.SetTransformation(1, 1, translateX, translateY);
                        _canvas.RenderTransform = new TranslateTransform()
                        {
                            X = _initialDetalX,
                            Y = _initialDetalY
                        };
                        // _cache now describes the shown bitmap, so later Updates measure movement
                        // against this tile's center and zoom.
                        if (tile != null)
                        {
                            _cache.Center = tile.Center;
                            _cache.Zoom = tile.Zoom;
                        }
                        else
                        {
                            _cache.Center = _map.Center;
                            _cache.Zoom = _map.Zoom;
                        }
                    }
                    else
                    {
                        if (_timer != null)
                            _timer.Start();
                    }
                });
                // Tells ReallyDraw to switch to the other panel before the next render when this
                // one became the shown bitmap.
                if (_requests.Count == 0)
                    _lastRequest = true;
                else
                    _lastRequest = false;
            }, _tokenSource.Token);
        }

        /// <summary>
        /// Queues a redraw or adjusts the current transform. It compares the map center with the
        /// last requested center, not the shown one: beyond the move threshold, at a zoom other
        /// than the last requested one, or with fullRepaint set, it pushes a new VectorTile and
        /// restarts the timer, so rapid calls collapse into one render 10 ms after the last call.
        /// Otherwise, at the same zoom, it keeps the current scale and applies deltaX and deltaY.
        /// </summary>
        private void FullRepaint(double deltaX, double deltaY, double zoom, Point center)
        {
            if (_panels == null)
                InitialPanels();
            // compute transformation
            double scale = Math.Pow(2, zoom) / Math.Pow(2, (double)_cache.Zoom);

            Point cur = _map.GeographicToScreen(_map.Center);
            Point prev = _map.GeographicToScreen(_previousCenter);
            //make sure the new graphic responds to the current center when moving plot
            if (Math.Abs(prev.X - cur.X) > _calculatedMovedScrrenNumber * _map.ActualWidth || 
                    Math.Abs(prev.Y - cur.Y) > _calculatedMovedScrrenNumber * _map.ActualHeight ||
                    _previousZoom != zoom || fullRepaint)
            {
                fullRepaint = false;
                _previousCenter = center;
                _previousZoom = zoom;
                // re-draw tile bitmap to match the new map size
                VectorTile tile = new VectorTile()
                {
                    Zoom = zoom,
                    Center = center,
                    DeltaX = deltaX,
                    DeltaY = deltaY,
                    Scale = scale,
                };
                PushRequest(tile);
                _timer.Stop();
                _timer.Start(); 
            }
                
            else // update the transformation to fit the new graphic's boundary
            {
                if (_previousZoom == zoom)
                {
                    var originalTransform = _cnv.GetScaleTransform();
                    _cnv.SetTransformation(originalTransform.ScaleX,originalTransform.ScaleY,
                                                            deltaX, deltaY);                
                }
            }
        }

        /// <summary>
        /// Does nothing before the template canvas and parent map exist, while the map has no
        /// width, or inside BeginUpdate/EndUpdate; otherwise it marks the layer dirty and updates
        /// at once.
        /// </summary>
        internal void Invalidate()
        {
            if (_cnv!= null && _map != null && _map.ActualWidth > 0 && _updateCount == 0)
            {
                dirty = true;
                Update();
            }
        }
        /// <summary>
        /// Forces the next Update to queue a redraw regardless of movement.
        /// </summary>
        internal void InvalidateFull()
        {
            fullRepaint = true;
            Invalidate();
        }

        /// <summary>
        /// Rebuilds Children from items. A sequence of C1VectorItemBase is added as it is and the
        /// template is ignored; any other sequence needs ItemTemplate, loaded once per item with
        /// the item as DataContext. Without a template such a sequence leaves Children empty, and
        /// null items also just clears it.
        /// </summary>
        private void PerformUpdateCollection(IEnumerable items, DataTemplate itemTemplate)
        {
            Children.Clear();
            if(items != null)
            {
                var coll = items as IEnumerable<C1VectorItemBase>;
                if(coll != null)
                {
                    foreach(var item in coll) { 
                        Children.Add(item);
                    }
                }
                else
                {
                    var template = itemTemplate;
                    if (template != null)
                    {
                        // The first instance is loaded before the loop, so a template of the wrong
                        // type throws ArgumentException even when items is empty; that instance is
                        // then used for the first item.
                        var vector = template.LoadContent() as C1VectorItemBase;
                        if (vector == null)
                            throw new System.ArgumentException("The ItemTemplate must define C1VectorItemBase object");
                        
                        bool first = true;
                        foreach(var item in items)
                        {
                            if (first)
                                first = false;
                            else
                                vector = template.LoadContent() as C1VectorItemBase;
                            vector.DataContext = (object)item;
                            Children.Add(vector);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inside an update block it only records that a rebuild is needed, and the final EndUpdate
        /// performs it once. Otherwise it wraps the rebuild in BeginUpdate/EndUpdate, so the many
        /// CollectionChanged repaints collapse into one.
        /// </summary>
        private void UpdateCollection(IEnumerable items, DataTemplate itemTemplate)
        {
            // When updating the collection, another update must be avoided to decrease the update frequency
            if (UpdateCount > 0)
            {
                _needUpdateCollection = true;
                return;
            }
            // To avoid performing update twice, use UpdateCount to block the other update actions
            BeginUpdate();
            PerformUpdateCollection(items, itemTemplate);
            EndUpdate();
        }
        /// <summary>
        /// Skipped in the designer. Clears Children, then asynchronously resolves the URI with
        /// ResourceLoader, opens the file and parses it; any exception from these steps, parse
        /// errors included, raises UriSourceFailed instead of propagating. A null UriSource just
        /// leaves the layer empty.
        /// </summary>
        private async static void OnUriSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            if (PlatformIndependent.IsInDesignMode(obj))
                return;
            C1VectorLayer layer = (C1VectorLayer)obj;
            layer.Children.Clear();

            if (layer.UriSource != null)
            {
                try
                {
                    StorageFile file = await ResourceLoader.GetResourceAsync(layer.UriSource);
                    using (var stream = await file.OpenStreamForReadAsync())
                    {
                        layer.ReadFromStream(stream);
                    }
                }
                catch (Exception ex)
                {
                    layer.OnUriSourceFailed(ex);
                }
            }
        }

        /// <summary>
        /// Reads the whole stream as text to detect the format: text starting with PK, the ZIP
        /// signature, is a KMZ archive and is read again from position 0 as binary, which needs a
        /// seekable stream; XML whose root is named kml in any letter case goes to KmlReader;
        /// anything else is treated as GeoRSS. XElement.Parse throws on text that is not XML. Items
        /// are added inside BeginUpdate/EndUpdate, giving one repaint.
        /// </summary>
        private void ReadFromStream(Stream stream)
        {
            if (stream == null)
                return;
            string txt = null;
                

            using (var sr = new StreamReader(stream))
            {
                txt = sr.ReadToEnd();

                if (!string.IsNullOrEmpty(txt))
                {
                    List<C1VectorItemBase> vectors = null;
                    //first checking if the file's kmz file or not
                    if (txt.StartsWith("PK", StringComparison.OrdinalIgnoreCase))
                    {
                        stream.Position = 0;
                        vectors = KmzReader.Read(stream);

                    }
                    else if (XElement.Parse(txt).Name.LocalName.ToLower().Equals("kml"))
                    {
                        vectors = KmlReader.Read(txt);
                    }
                    else //not kml
                        vectors = GeoRssReader.Read(txt);

                    if (vectors != null)
                    {
                        BeginUpdate();
                        foreach (var item in vectors)
                        {
                            Children.Add(item);
                        }
                        EndUpdate();
                    }
                }
            }
            OnUriSourceLoaded();
        }

        /// <summary>
        /// Ignored once disposed. Rebuilds Children from the new source and moves the
        /// CollectionChanged subscription from the old source to the new one.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var layer = (C1VectorLayer)obj;
            if (layer._disposed)
                return;
            layer.UpdateCollection(args.NewValue as IEnumerable, layer.ItemTemplate);
            if (args.OldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)args.OldValue).CollectionChanged -= layer.C1VectorLayer_CollectionChanged; 
            if(args.NewValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)args.NewValue).CollectionChanged += layer.C1VectorLayer_CollectionChanged;
        }

        /// <summary>
        /// Every source change, whatever its kind, triggers a full rebuild rather than an
        /// incremental update.
        /// </summary>
        private void C1VectorLayer_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateCollection(ItemsSource, ItemTemplate);
        }

        /// <summary>
        /// OnUpdatePropertyChanged Changed handler
        /// </summary>
        private static void OnItemTemplateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // A new template rebuilds every item from the current ItemsSource.
            var layer = (C1VectorLayer)obj;
            layer.UpdateCollection(layer.ItemsSource, args.NewValue as DataTemplate);
        }
        /// <summary>
        /// Replaces the style only on items still using the previous ItemStyle, compared by
        /// reference, so styles set on single items are kept. A null new style, or one whose
        /// TargetType does not accept the item, leaves such items on the old style. A full repaint
        /// follows.
        /// </summary>
        private static void OnItemStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            C1VectorLayer layer = (C1VectorLayer)obj;
            var children = layer.Children;
            int N = children.Count;
            for (int i = 0; i < N; i++)
            {
                C1VectorItemBase item = layer.Children[i];
                // Set the style if the current Style is equal to the OldValue,
                // and the Style must be matched with the type of item
                if (item.Style == args.OldValue)
                {
                    Style newStyle = (Style)args.NewValue;
                    if (newStyle != null && newStyle.TargetType != null
                        && newStyle.TargetType.GetTypeInfo().IsAssignableFrom(item.GetType().GetTypeInfo()))
                        item.Style = newStyle;
                }
            }
            layer.InvalidateFull();
        }

#region private fields
        /// <summary>
        /// Dependency property registrations; each change callback above rebuilds, restyles or
        /// reloads the items.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate",
            typeof(DataTemplate),
            typeof(C1VectorLayer),
            new PropertyMetadata(null, OnItemTemplateChanged));

        public static readonly DependencyProperty ItemStyleProperty =
            DependencyProperty.Register(
                "ItemStyle",
                typeof(Style),
                typeof(C1VectorLayer),
                new PropertyMetadata(null, OnItemStyleChanged));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource",
            typeof(IEnumerable),
            typeof(C1VectorLayer),
            new PropertyMetadata(null, OnItemsSourceChanged));

        public static readonly DependencyProperty UriSourceProperty =
            DependencyProperty.Register("UriSource",
                typeof(Uri),
                typeof(C1VectorLayer),
                new PropertyMetadata(null, OnUriSourceChanged));
        #endregion
        /// <summary>
        /// Center and zoom that a bitmap was drawn for.
        /// </summary>
        private struct MapState
        {
            public double Zoom;
            public Point Center;
        }
    }
}
