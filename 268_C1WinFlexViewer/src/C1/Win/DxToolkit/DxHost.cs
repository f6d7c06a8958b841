// Written from its callers (the pane's halves, C1PageHolder, the pane's Style; no Windows Forms part holds it): the
// DirectX side of the element toolkit's host control, over the net48 C1.Util.DX of stubs/C1UtilDX, which draws
// through System.Drawing: the factories (Direct2D, DirectWrite, WIC, and the extra ones a worker thread draws with),
// the device context of the paint in progress (over the paint's Graphics), a solid brush to share, the cache of
// device-independent resources, the bitmaps of the toolkit's embedded resources; the scroll viewer's background.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using D2DBitmap = C1.Util.DX.Direct2D.Bitmap;

namespace C1.Win.DxToolkit
{
    internal partial interface IDxHostControl
    {
        C1.Util.DX.Direct2D.Factory D2DFactory { get; }

        C1.Util.DX.DirectWrite.Factory DWFactory { get; }

        C1.Util.DX.WIC.ImagingFactory2 WICFactory { get; }

        /// <summary>The device context of the paint in progress.</summary>
        DeviceContext DeviceContext { get; }

        /// <summary>A brush for any colour (SetColor before use), of the paint in progress.</summary>
        SolidColorBrush SolidBrush { get; }

        /// <summary>The device and factory a worker thread draws with (its own, apart from the paint's).</summary>
        C1.Util.DX.Direct2D.Device D2DExtraDevice { get; }

        C1.Util.DX.Direct2D.Factory D2DExtraFactory { get; }

        /// <summary>The host's cache of device-independent resources.</summary>
        DxResources IndependentResources { get; }

        /// <summary>A bitmap of the toolkit's embedded resources (a name such as "Glyphs.X.png").</summary>
        D2DBitmap LoadBitmap(string resourceName, Guid containerFormat);
    }

    public partial class DxControl
    {
        private C1.Util.DX.Direct2D.Factory _d2dFactory, _d2dExtraFactory;
        private C1.Util.DX.DirectWrite.Factory _dwFactory;
        private C1.Util.DX.WIC.ImagingFactory2 _wicFactory;
        private C1.Util.DX.Direct2D.Device _d2dExtraDevice;
        private DeviceContext _deviceContext;
        private SolidColorBrush _solidBrush;
        private DxResources _independentResources;

        C1.Util.DX.Direct2D.Factory IDxHostControl.D2DFactory
        {
            get { return _d2dFactory ?? (_d2dFactory = new C1.Util.DX.Direct2D.Factory()); }
        }

        C1.Util.DX.DirectWrite.Factory IDxHostControl.DWFactory
        {
            get { return _dwFactory ?? (_dwFactory = new C1.Util.DX.DirectWrite.Factory()); }
        }

        C1.Util.DX.WIC.ImagingFactory2 IDxHostControl.WICFactory
        {
            get { return _wicFactory ?? (_wicFactory = new C1.Util.DX.WIC.ImagingFactory2()); }
        }

        DeviceContext IDxHostControl.DeviceContext
        {
            get { return _deviceContext; }
        }

        SolidColorBrush IDxHostControl.SolidBrush
        {
            get
            {
                if (_solidBrush == null && _deviceContext != null)
                    _solidBrush = _deviceContext.CreateSolidColorBrush(ColorF.Black);
                return _solidBrush;
            }
        }

        C1.Util.DX.Direct2D.Device IDxHostControl.D2DExtraDevice
        {
            get
            {
                if (_d2dExtraDevice == null)
                    _d2dExtraDevice = new C1.Util.DX.Direct2D.Device(((IDxHostControl)this).D2DExtraFactory);
                return _d2dExtraDevice;
            }
        }

        C1.Util.DX.Direct2D.Factory IDxHostControl.D2DExtraFactory
        {
            get { return _d2dExtraFactory ?? (_d2dExtraFactory = new C1.Util.DX.Direct2D.Factory()); }
        }

        DxResources IDxHostControl.IndependentResources
        {
            get { return _independentResources ?? (_independentResources = new DxResources()); }
        }

        D2DBitmap IDxHostControl.LoadBitmap(string resourceName, Guid containerFormat)
        {
            Stream s = DxResources.GetStream(resourceName);
            if (s == null)
                throw new ArgumentException("No such resource: " + resourceName, "resourceName");
            using (s)
            using (var bmp = new System.Drawing.Bitmap(s))
                return new D2DBitmap(new System.Drawing.Bitmap(bmp));
        }

        // the paint's device context over its Graphics, with a fresh shared brush
        partial void BeginRender(Graphics g)
        {
            _deviceContext = new DeviceContext(g);
        }

        partial void EndRender()
        {
            if (_solidBrush != null)
            {
                _solidBrush.Dispose();
                _solidBrush = null;
            }
            if (_deviceContext != null)
            {
                _deviceContext.Dispose();
                _deviceContext = null;
            }
        }

        // the DirectX objects go with the control
        partial void DisposeDx()
        {
            EndRender();
            if (_independentResources != null)
                _independentResources.DiscardAll();
            IDisposable[] all = { _d2dExtraDevice, _d2dExtraFactory, _d2dFactory, _dwFactory, _wicFactory };
            foreach (IDisposable d in all)
                if (d != null)
                    d.Dispose();
            _d2dExtraDevice = null;
            _d2dExtraFactory = _d2dFactory = null;
            _dwFactory = null;
            _wicFactory = null;
        }
    }

    /// <summary>The toolkit's resources: the host's cache of device-independent objects (kept by key until
    /// discarded) and the streams of the resources embedded in the assembly.</summary>
    internal class DxResources
    {
        private readonly Dictionary<object, object> _items = new Dictionary<object, object>();

        /// <summary>The object kept under the key, made by create the first time.</summary>
        internal object Get(object key, Func<object> create)
        {
            object item;
            lock (_items)
            {
                if (!_items.TryGetValue(key, out item))
                {
                    item = create();
                    _items[key] = item;
                }
            }
            return item;
        }

        internal int Count
        {
            get { lock (_items) return _items.Count; }
        }

        /// <summary>Disposes every kept object and empties the cache.</summary>
        internal void DiscardAll()
        {
            lock (_items)
            {
                foreach (object item in _items.Values)
                {
                    IDisposable d = item as IDisposable;
                    if (d != null)
                        d.Dispose();
                }
                _items.Clear();
            }
        }

        /// <summary>The stream of the embedded resource whose name ends with the given one (".Cursors.x.cur"), or
        /// null when the assembly has none.</summary>
        internal static Stream GetStream(string name)
        {
            var asm = typeof(DxResources).Assembly;
            foreach (string n in asm.GetManifestResourceNames())
                if (n == name || n.EndsWith("." + name, StringComparison.OrdinalIgnoreCase))
                    return asm.GetManifestResourceStream(n);
            return null;
        }
    }

    internal partial class DxScrollViewer
    {
        private ColorF _backColor;

        /// <summary>The colour the viewer's area is filled with (transparent: none).</summary>
        public ColorF BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    Invalidate();
                }
            }
        }

        partial void RenderBackgroundCore(float offsetX, float offsetY, RectF clipRect)
        {
            IDxHostControl hc = HostControl;
            if (_backColor.A <= 0f || hc == null || hc.DeviceContext == null)
                return;
            RectF r = Bounds;
            r.Offset(offsetX, offsetY);
            r.IntersectFast(ref clipRect);
            if (!r.HasSpace)
                return;
            SolidColorBrush brush = hc.SolidBrush;
            brush.SetColor(_backColor);
            hc.DeviceContext.FillRectangle(r, brush);
        }
    }
}
