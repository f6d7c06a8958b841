/*
 * Hosts the Direct2D drawing for a flex viewer pane. It holds a content provider and a list of
 * page-set providers, and passes device-resource changes and style changes on to each of them.
 * Thumbnails are drawn on a worker thread: page holders are queued under a static lock, and each
 * OnDoWork call draws one of them with a separate graphics object built on the extra devices. A
 * 300 ms DispatcherTimer on the UI thread then turns a volatile flag into thumbnail-changed
 * notifications. Layout runs from CompositionTarget.Rendering until a frame leaves no provider
 * needing layout. PaperSize and the PageSetProvider members hold paper and per-provider view
 * state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Windows.Foundation;
using Windows.Graphics.Printing;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Util.DX.Direct2D;
using C1.Xaml;
using C1.Xaml.Document;
using C1.Xaml.Document.Util;
using C1.Xaml.DxToolkit;
using C1.Xaml.FlexViewer;

namespace C1.Xaml.FlexViewer
{
    internal class PageSetHost : DxHost
    {
        /// <summary>
        /// Laid out alone in continuous mode, and disposed apart from _providers in Dispose.
        /// </summary>
        private PageSetProvider _contentProvider;
        private ObservableCollection<PageSetProvider> _providers;
        private ObservableCollection<C1PageHolder> _pageHolders;
        private C1DXGraphics _graphics;
        /// <summary>
        /// Volatile because OnDoWork sets it on the worker thread while the timer tick reads and
        /// clears it on the UI thread.
        /// </summary>
        private volatile bool _invalidateThumbPanel;
        // thumbnail preview drawing (multi-thread)
        private static object _extraSync = new object();
        /// <summary>
        /// Created lazily by the first OnDoWork call from the extra device and factory, and
        /// disposed in OnRunWorkerCompleted.
        /// </summary>
        private C1DXGraphics _thumbExtraGraphics;
        private Queue<C1PageHolder> _thumbsToDraw;
        /// <summary>
        /// Holds the page indices that are queued or still being drawn. An index is removed only
        /// after its thumbnail is drawn, so a page cannot be queued twice, even while it is being
        /// drawn.
        /// </summary>
        private HashSet<int> _thumbIndices;
        private DispatcherTimer _timer;
        /// <summary>
        /// Guards against adding the Rendering handler twice or removing it when it was never
        /// added.
        /// </summary>
        private bool _subscribedToRendering;

        /// <summary>
        /// The timer starts here and keeps ticking every 300 ms until Dispose.
        /// InitThumbAsyncDrawing attaches its Tick handler.
        /// </summary>
        internal PageSetHost(Control control, IDxProxy proxy)
            : base(control, proxy)
        {
            _providers = new ObservableCollection<PageSetProvider>();
            StyleSet.Changed += (s, e) => HandleStyleSetChanged(e.ChangeAction);
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 0, 0, 300);
            _timer.Start();
            InitThumbAsyncDrawing();
        }

        /// <summary>
        /// Providers are disposed before the content provider. Setting _providers to null makes a
        /// later Dispose call skip this whole block.
        /// </summary>
        public override void Dispose()
        {
            _timer.Stop();

            if (_providers != null)
            {
                ClearAndDisposeProviders();
                if (_contentProvider != null)
                {
                    _contentProvider.Dispose();
                    _contentProvider = null;
                }
                UnsubscribeFromRendering();
                _providers = null;
            }

            base.Dispose();
        }

        internal PageSetProvider ContentProvider
        {
            get
            {
                return _contentProvider;
            }
            set
            {
                _contentProvider = value;
            }
        }

        internal ObservableCollection<C1PageHolder> PageHolders
        {
            get
            {
                return _pageHolders;
            }
            set
            {
                _pageHolders = value;
            }
        }

        internal ObservableCollection<PageSetProvider> Providers
        {
            get
            {
                return _providers;
            }
        }


        internal C1DXGraphics Graphics
        {
            get
            {
                return _graphics;
            }
        }

        /// <summary>
        /// Does nothing unless WICFactory exists. Providers discard their resources before the base
        /// class does.
        /// </summary>
        internal override void DiscardDeviceIndependentResources()
        {
            if (WICFactory != null)
            {
                if (_contentProvider != null)
                {
                    _contentProvider.DiscardDeviceIndependentResources();
                }
                if (_providers != null)
                {
                    var count = _providers.Count;
                    for (var i = 0; i < count; i++)
                    {
                        _providers[i].DiscardDeviceIndependentResources();
                    }
                }
                base.DiscardDeviceIndependentResources();
            }
        }

        internal override void CreateDeviceResources()
        {
            // The base call runs first so that DeviceContext and the devices exist before
            // _graphics is built from them.
            base.CreateDeviceResources();
            // _graphics is built once per device. DiscardDeviceResources sets it back to null so a
            // new device gets a new one.
            if (_graphics == null && DeviceContext != null)
            {
                _graphics = new C1DXGraphics((DeviceContext)this.DeviceContext, this.D2DDevice, this.DXGIDevice, this.D2DFactory, this.WICFactory, this.DWFactory);
                if (_providers != null)
                {
                    if (_contentProvider != null)
                    {
                        _contentProvider.UpdateDXGIDevice(this.DXGIDevice);
                    }
                    var count = _providers.Count;
                    for (var i = 0; i < count; i++)
                    {
                        _providers[i].UpdateDXGIDevice(this.DXGIDevice);
                    }
                }
                // Thumbnails are marked changed so they are redrawn against the new device.
                NotifyThumbnailsChanged();
                // This handler is removed in DiscardDeviceResources, so each device-resource cycle
                // adds and removes it once.
                CompositionTarget.SurfaceContentsLost += CompositionTarget_SurfaceContentsLost;
            }
        }

        internal override void DiscardDeviceResources()
        {
            if (_graphics != null)
            {
                CompositionTarget.SurfaceContentsLost -= CompositionTarget_SurfaceContentsLost;
                // Thumbnails are cleared, which also empties the queue and stops the worker,
                // before providers and _graphics release their device resources.
                ClearThumbnails();
                if (_contentProvider != null)
                {
                    _contentProvider.DiscardDeviceResources();
                }
                if (_providers != null)
                {
                    var count = _providers.Count;
                    for (var i = 0; i < count; i++)
                    {
                        _providers[i].DiscardDeviceResources();
                    }
                }
                _graphics.Dispose();
                _graphics = null;
            }
            // Runs even when _graphics is null, so the base class still discards its resources.
            base.DiscardDeviceResources();
        }

        private void CompositionTarget_SurfaceContentsLost(object sender, object e)
        {
            HandleDeviceLost();
        }

        internal void ClearThumbnails()
        {
            // The field is read once into a local so the loop uses one collection even if
            // PageHolders is replaced.
            var phs = _pageHolders;
            if (phs != null)
            {
                ClearThumbsToDraw();
                var count = phs.Count;
                for (var i = 0; i < count; i++)
                {
                    phs[i].ClearThumbnail();
                }
            }
        }

        internal void NotifyThumbnailsChanged()
        {
            var phs = _pageHolders;
            if (phs != null)
            {
                var count = phs.Count;
                for (var i = 0; i < count; i++)
                {
                    phs[i].NotifyThumbnailChanged();
                }
            }
        }

        /// <summary>
        /// Disposes from the last provider to the first, then empties the list.
        /// </summary>
        internal void ClearAndDisposeProviders()
        {
            var provs = _providers;
            for (int i = provs.Count - 1; i >= 0; i--)
            {
                provs[i].Dispose();
            }
            provs.Clear();
        }

        internal void HandleStyleSetChanged(DxStyleChangeAction action)
        {
            if (_contentProvider != null)
            {
                _contentProvider.HandleStyleSetChanged(action);
            }
            var count = _providers.Count;
            for (var i = 0; i < count; i++)
            {
                var provider = _providers[i];
                provider.HandleStyleSetChanged(action);
            }
        }
        // thumbnail preview drawing (multi-thread)

        internal C1DXGraphics ThumbExtraGraphics
        {
            get
            {
                return _thumbExtraGraphics;
            }
        }

        private void InitThumbAsyncDrawing()
        {
            _thumbsToDraw = new Queue<C1PageHolder>();
            _thumbIndices = new HashSet<int>();
            DispatcherTimer timer = _timer;
            timer.Tick += Timer_CheckThumbInvalidate;
        }

        /// <summary>
        /// Runs on the UI thread. The flag is reset before notifying, so a thumbnail finished
        /// during the notification sets it again and is picked up on the next tick.
        /// </summary>
        private void Timer_CheckThumbInvalidate(object sender, object e)
        {
            if (_invalidateThumbPanel)
            {
                _invalidateThumbPanel = false;
                NotifyThumbnailsChanged();
            }
        }

        internal void ClearThumbsToDraw()
        {
            // The queue and the index set are cleared together under the lock so they stay in
            // step.
            lock (_extraSync)
            {
                _thumbsToDraw.Clear();
                _thumbIndices.Clear();
            }
            // The worker is stopped outside the lock. Resetting the flag drops any pending
            // notification for thumbnails that are now cleared.
            StopExtraThread();
            _invalidateThumbPanel = false;
        }

        /// <summary>
        /// Example: enqueuing page 3 twice adds it once. The second call still sees count 1, so it
        /// only makes sure the worker is running.
        /// </summary>
        internal void EnqueueThumbToDraw(C1PageHolder ph)
        {
            int count = 0;
            lock (_extraSync)
            {
                var index = ph.PageIndex;
                if (!_thumbIndices.Contains(index))
                {
                    _thumbsToDraw.Enqueue(ph);
                    _thumbIndices.Add(index);
                }
                count = _thumbsToDraw.Count;
            }
            // This also holds when the holder was skipped as a duplicate, as long as other pages
            // are still waiting.
            if (count > 0)
            {
                EnsureExtraThreadRunning();
            }
        }

        /// <summary>
        /// Draws at most one thumbnail per call and returns false once the queue is empty. The lock
        /// covers only the queue and set operations, never the drawing itself.
        /// </summary>
        protected override bool OnDoWork()
        {
            C1PageHolder ph = null;
            lock (_extraSync)
            {
                if (_thumbsToDraw.Count > 0)
                {
                    ph = _thumbsToDraw.Dequeue();
                }
            }
            if (ph == null)
            {
                return false;
            }
            if (_thumbExtraGraphics == null)
            {
                _thumbExtraGraphics = new C1DXGraphics(null, this.D2DExtraDevice, this.DXGIExtraDevice, this.D2DExtraFactory, this.WICFactory, this.DWFactory);
            }
            // Drawn outside the lock, so the UI thread can keep enqueuing while this runs.
            ph.UpdateThumbImage();
            lock (_extraSync)
            {
                // The index is removed only after drawing, which lets the same page be queued
                // again for a later redraw.
                _thumbIndices.Remove(ph.PageIndex);
            }
            // Tells the UI-thread timer to notify the page holders on its next tick.
            _invalidateThumbPanel = true;
            return true;
        }

        /// <summary>
        /// Releases the worker-thread graphics. The next OnDoWork call creates them again.
        /// </summary>
        protected override void OnRunWorkerCompleted()
        {
            if (_thumbExtraGraphics != null)
            {
                _thumbExtraGraphics.Dispose();
                _thumbExtraGraphics = null;
            }
        }

        // rendering
        internal override void SubscribeToRendering()
        {
            if (!_subscribedToRendering)
            {
                CompositionTarget.Rendering += CompositionTarget_Rendering;
                _subscribedToRendering = true;
            }
        }

        internal void UnsubscribeFromRendering()
        {
            if (_subscribedToRendering)
            {
                CompositionTarget.Rendering -= CompositionTarget_Rendering;
                _subscribedToRendering = false;
            }
        }

        /// <summary>
        /// Runs once per frame while subscribed. In continuous mode only the content provider is
        /// laid out. Otherwise each provider with a presenter that needs layout is laid out.
        /// </summary>
        private void CompositionTarget_Rendering(object sender, object e)
        {
            var layoutChanged = false;

            var pane = (C1FlexViewerPane)Control;
            if (!pane.Initialized)
            {
                // Returns without unsubscribing, so the check repeats every frame until the pane
                // is initialized.
                return;
            }
            if (pane.Continuous)
            {
                var provider = _contentProvider;
                if (provider != null && provider.NeedLayout)
                {
                    provider.PerformLayout(false);
                    // If NeedLayout is still true after PerformLayout(false), the handler stays
                    // subscribed and tries again on the next frame.
                    layoutChanged |= provider.NeedLayout;
                }
            }
            else
            {
                var providerCount = _providers.Count;
                for (var i = 0; i < providerCount; i++)
                {
                    var provider = _providers[i];
                    if (provider.Presenter != null && provider.NeedLayout)
                    {
                        provider.PerformLayout(false);
                        layoutChanged |= provider.NeedLayout;
                    }
                }
            }

            // The handler unsubscribes itself once a frame finishes with no provider needing
            // layout. SubscribeToRendering must be called to lay out again.
            if (!layoutChanged)
            {
                UnsubscribeFromRendering();
            }
        }
    }

    /// <summary>
    /// Pairs a print media size with a width, a height and a display caption.
    /// </summary>
    internal class PaperSize
    {
        internal PrintMediaSize MediaSize;
        internal double Width;
        internal double Height;
        internal string Caption;

        internal PaperSize(PrintMediaSize mediaSize, double width, double height, string caption)
        {
            this.MediaSize = mediaSize;
            this.Width = width;
            this.Height = height;
            this.Caption = caption;
        }
    }

    internal partial class PageSetProvider : DxProvider
    {
        internal int ItemIndex
        {
            get; set;
        }

        internal PagesPresenter Presenter
        { get; set; }

        internal int ViewMaxPage
        { get; set; }

        internal int ViewPageCount
        { get; set; }

        /// <summary>
        /// Defaults to -1 until a view page is set.
        /// </summary>
        internal int ViewMinPage
        { get; set; } = -1;

        /// <summary>
        /// Defaults to WholePage zoom, with both zoom values starting at 1.0.
        /// </summary>
        internal FlexViewerZoomMode ZoomMode
        { get; set; } = FlexViewerZoomMode.WholePage;

        internal float LastZoom
        { get; set; } = 1.0f;

        internal float ViewZoom
        { get; set; } = 1.0f;

        internal bool HasHScroll
        { get; set; }

        internal bool HasVScroll
        { get; set; }

        internal float HScrollOffset
        { get; set; }

        internal float VScrollOffset
        { get; set; }

        internal float ViewportWidth
        { get; set; }

        internal float ViewportHeight
        { get; set; }

        internal float MaxOffsetX
        { get; set; }

        internal float MaxOffsetY
        { get; set; }

        internal PageSetProvider(DxHost host, Control targetControl) : base(host, targetControl)
        {
        }

        /// <summary>
        /// Unbinds the presenter, if one is present, before the base class releases resources.
        /// </summary>
        override public void Dispose()
        {
            Presenter?.Unbind();
            base.Dispose();
        }

        /// <summary>
        /// The cast throws InvalidCastException if the host's control is not a C1FlexViewerPane.
        /// </summary>
        public C1FlexViewerPane Pane
        {
            get
            {
                return (C1FlexViewerPane)Host.Control;
            }
        }
    }
}
