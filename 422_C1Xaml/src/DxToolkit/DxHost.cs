/*
 * Owns the DirectX objects a XAML control draws with, in two groups. The first group holds the
 * Direct2D, WIC and DirectWrite factories plus the text rendering params, none of which depend on
 * a GPU device. The second is a Direct3D, DXGI and Direct2D device chain with its drawing context,
 * built on top of the first. Each group has its own DxResources collection and matching DxStyleSet
 * cleanup, and device loss, suspend and resume rebuild only the device group. A worker task can
 * run a separate device chain on the same driver type, calling OnDoWork until it is told to stop.
 * Tap and right-tap gestures go to whichever provider currently holds capture.
 */
using System;
using System.Threading.Tasks;

using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Input;

using C1.Util.DX;
using C1.Util.DX.DirectWrite;
using C1.Util.DX.Direct2D;
using C1.Util.DX.Direct3D11;
using C1.Util.DX.DXGI;
using C1.Util.DX.WIC;

using DXGI = C1.Util.DX.DXGI;
using DirectWrite = C1.Util.DX.DirectWrite;
using Device = C1.Util.DX.Direct3D11.Device;
using DeviceContext = C1.Util.DX.Direct3D11.DeviceContext;
using Device1 = C1.Util.DX.Direct2D.Device1;
using Device2 = C1.Util.DX.Direct3D11.Device2;
using DeviceContext1 = C1.Util.DX.Direct2D.DeviceContext1;
using Factory1 = C1.Util.DX.DirectWrite.Factory1;
using Factory2 = C1.Util.DX.Direct2D.Factory2;
using FactoryType = C1.Util.DX.Direct2D.FactoryType;

namespace C1.Xaml.DxToolkit
{
    internal abstract partial class DxHost : IDisposable
    {
        private Control _control;
        private IDxProxy _proxy;
        /// <summary>
        /// Last pointer position relative to Control; the DxPointerEventArgs routed-pointer
        /// constructor writes it for every event it builds.
        /// </summary>
        private Point _lastPosition;
        /// <summary>
        /// Receives recognized taps and right-taps; while null, gestures are dropped by the
        /// handlers below.
        /// </summary>
        private DxProvider _captureProvider;
        private DxStyleSet _styleSet;
        /// <summary>
        /// Per-instance key under which SolidBrush is stored in _deviceResources.
        /// </summary>
        private int _solidBrushID = NativeResources.GetID();
        private GestureRecognizer _recognizer;

        /// <summary>
        /// Task running ExtraLoop; non-null from EnsureExtraThreadRunning until StopExtraThread has
        /// waited for it.
        /// </summary>
        private Task _extraTask;
        /// <summary>
        /// Volatile because the caller's thread sets it while the worker polls it between OnDoWork
        /// calls.
        /// </summary>
        private volatile bool _finishExtraThread;
        /// <summary>
        /// True from EnsureExtraThreadRunning until ExtraLoop exits, so a second worker is not
        /// started while one runs.
        /// </summary>
        private volatile bool _extraWorking;
        /// <summary>
        /// Worker-only device chain, created and disposed inside ExtraLoop, separate from the UI
        /// devices below.
        /// </summary>
        private Device _d3dExtraDevice;
        private DXGI.Device _dxgiExtraDevice;
        private C1.Util.DX.Direct2D.Device _d2dExtraDevice;
        private C1.Util.DX.Direct2D.DeviceContext _d2dExtraContext;
        private C1.Util.DX.Direct2D.Factory2 _d2dExtraFactory;

        /// <summary>
        /// Device-independent group; _wicFactory doubles as the "created" flag for the whole group.
        /// </summary>
        private C1.Util.DX.Direct2D.Factory2 _d2dFactory;
        private ImagingFactory2 _wicFactory;
        private Factory1 _dwFactory;
        private DxResources _independentResources;
        private RenderingParams _renderingParams;

        /// <summary>
        /// Driver type that CreateDeviceResources ended up using; CreateExtraResources creates the
        /// worker device with the same type.
        /// </summary>
        private DriverType _d3dDriverType;
        /// <summary>
        /// _d2dContext doubles as the "created" flag for the device group.
        /// </summary>
        private DeviceContext1 _d2dContext;
        private Device2 _d3dDevice;
        private DXGI.Device _dxgiDevice;
        private C1.Util.DX.Direct2D.Device1 _d2dDevice;
        private DxResources _deviceResources;

        internal abstract void SubscribeToRendering();

        /// <summary>
        /// Order matters: the resource collections and style set exist before anything is created,
        /// and independent resources come first because CreateDeviceResources reads _d2dFactory and
        /// _renderingParams.
        /// </summary>
        internal DxHost(Control control, IDxProxy proxy)
        {
            _control = control;
            _proxy = proxy;
            _styleSet = new DxStyleSet(this);
            _independentResources = new DxResources(this);
            _deviceResources = new DxResources(this);
            CreateDeviceIndependentResources();
            CreateDeviceResources();

            _recognizer = new GestureRecognizer();
            // Only taps and right-taps are recognized; the handlers forward them to the capture
            // provider.
            _recognizer.GestureSettings = GestureSettings.Tap | GestureSettings.RightTap;
            _recognizer.ShowGestureFeedback = true;
            _recognizer.Tapped += Recognizer_Tapped;
            _recognizer.RightTapped += Recognizer_RightTapped;
        }

        internal Control Control
        {
            get { return _control; }
        }

        internal IDxProxy Proxy
        {
            get { return _proxy; }
        }

        internal DxStyleSet StyleSet
        {
            get { return _styleSet; }
        }

        internal C1.Util.DX.Direct2D.Factory2 D2DFactory
        {
            get { return _d2dFactory; }
        }

        internal DxResources IndependentResources
        {
            get { return _independentResources; }
        }

        internal bool IndependentResourcesCreated
        {
            // Tested through _wicFactory, which DiscardDeviceIndependentResources nulls last.
            get { return _wicFactory != null; }
        }

        internal ImagingFactory2 WICFactory
        {
            get { return _wicFactory; }
        }

        internal Factory1 DWFactory
        {
            get { return _dwFactory; }
        }

        internal Device2 D3DDevice
        {
            get { return _d3dDevice; }
        }

        internal DXGI.Device DXGIDevice
        {
            get { return _dxgiDevice; }
        }

        internal C1.Util.DX.Direct2D.Device1 D2DDevice
        {
            get { return _d2dDevice; }
        }

        internal DeviceContext1 DeviceContext
        {
            get { return _d2dContext; }
        }

        internal DXGI.Device DXGIExtraDevice
        {
            get { return _dxgiExtraDevice; }
        }

        internal C1.Util.DX.Direct2D.Device D2DExtraDevice
        {
            get { return _d2dExtraDevice; }
        }

        internal C1.Util.DX.Direct2D.DeviceContext D2DExtraContext
        {
            get { return _d2dExtraContext; }
        }

        internal C1.Util.DX.Direct2D.Factory2 D2DExtraFactory
        {
            get { return _d2dExtraFactory; }
        }

        internal DxResources DeviceResources
        {
            get { return _deviceResources; }
        }

        internal bool DeviceResourcesCreated
        {
            get { return _d2dContext != null; }
        }

        //Common resources
        internal SolidColorBrush SolidBrush
        {
            get {
                // The lambda builds a black brush on the current DeviceContext; because it lives
                // in _deviceResources, DiscardDeviceResources drops it with DiscardAll along with
                // the devices.
                return (SolidColorBrush)_deviceResources.Get(ref _solidBrushID,
                    (host) => host.DeviceContext.CreateSolidColorBrush(ColorF.Black));
            }
        }

        internal GestureRecognizer Recognizer
        {
            get { return _recognizer; }
        }

        internal Point LastPosition
        {
            get { return _lastPosition; }
            set { _lastPosition = value; }
        }

        internal void HandleDeviceLost()
        {
            // Rebuilds only when devices exist; if they were already discarded, for example after
            // suspension, nothing is recreated here.
            if (_d2dContext != null)
            {
                DiscardDeviceResources();
                CreateDeviceResources();
            }
        }

        internal void HandleSuspending(bool discardDeviceResources)
        {
            if (_d2dContext != null)
            {
                // Trim is reached through the DXGI Device3 interface; the using block disposes
                // only that queried wrapper, not _dxgiDevice.
                using (var d3dDevice3 = _dxgiDevice.QueryInterface<DXGI.Device3>())
                    d3dDevice3.Trim();
                // Without the flag, the devices survive suspension and are only trimmed.
                if (discardDeviceResources)
                    DiscardDeviceResources();
            }
        }

        internal void HandleResuming(bool resumeDeviceResources)
        {
            // Pairs with HandleSuspending: pass true when devices were discarded;
            // CreateDeviceResources does nothing if they still exist.
            if (resumeDeviceResources)
                CreateDeviceResources();
        }

        internal void SetCaptureProvider(DxProvider provider)
        {
            _captureProvider = provider;
        }

        private void Recognizer_Tapped(GestureRecognizer sender, TappedEventArgs e)
        {
            // With no provider set, the null-conditional call skips the gesture.
            _captureProvider?.HandleRecognizerTapped(e);
        }

        private void Recognizer_RightTapped(GestureRecognizer sender, RightTappedEventArgs e)
        {
            _captureProvider?.HandleRecognizerRightTapped(e);
        }

        internal virtual void CreateDeviceIndependentResources()
        {
            if (_wicFactory == null)
            {
                // Multithreaded factory type, so the factory may be used from more than one
                // thread.
                _d2dFactory = Factory2.Create(FactoryType.MultiThreaded);
                _wicFactory = ImagingFactory2.Create();
                _dwFactory = Factory1.Create(DirectWrite.FactoryType.Shared);
                // Default params are created only to copy their gamma, contrast, ClearType level
                // and pixel geometry. The kept params differ only by forcing ClearTypeGridFit, and
                // the temporary is disposed right after.
                var renderingParams = RenderingParams.Create(_dwFactory);
                _renderingParams = RenderingParams.Create(_dwFactory, renderingParams.Gamma,
                                                          renderingParams.EnhancedContrast,
                                                          renderingParams.ClearTypeLevel,
                                                          renderingParams.PixelGeometry,
                                                          RenderingMode.ClearTypeGridFit);
                renderingParams.Dispose();
            }
        }

        internal virtual void DiscardDeviceIndependentResources()
        {
            if (_wicFactory != null)
            {
                // Cached objects and style resources are discarded before the factories are
                // disposed.
                _independentResources.DiscardAll();
                _styleSet.DiscardDeviceIndependentResources();

                DXUtil.Dispose(ref _d2dFactory);
                DXUtil.Dispose(ref _dwFactory);
                DXUtil.Dispose(ref _renderingParams);

                // _wicFactory is released last and nulled explicitly because
                // IndependentResourcesCreated and the guard above test it.
                _wicFactory.Dispose();
                _wicFactory = null;
            }
        }

        internal virtual void CreateDeviceResources()
        {
            if (_d2dContext == null)
            {
                FeatureLevel featureLevel;
                DeviceContext d3dDeviceContext = null;
                // Wrapper starting with a zero pointer, handed to CreateDevice to receive the new
                // device and disposed once the needed interfaces are queried.
                Device d3dDevice = new Device(IntPtr.Zero);
                var hresult = HResult.Ok;
                // Two attempts: p = 0 tries a hardware driver and p = 1 falls back to WARP. The
                // loop stops at the first result other than the commented code, so any other
                // hardware failure is not retried.
                for (int p = 0; p <= 1; p++)
                {
                    _d3dDriverType = (p == 0) ? DriverType.Hardware : DriverType.Warp;
                    hresult = D3D11.CreateDevice(null, _d3dDriverType, IntPtr.Zero,
                        DeviceCreationFlags.BgraSupport, null, 0, 7, d3dDevice,
                        out featureLevel, out d3dDeviceContext);
                    if (hresult.Code != -2005270524) //HW device can not be created
                        break;
                }
                // Only the last attempt's result is checked; when it passes, _d3dDriverType holds
                // the driver that worked.
                hresult.CheckError();
                _d3dDevice = d3dDevice.QueryInterface<Device2>();
                _dxgiDevice = d3dDevice.QueryInterface<DXGI.Device>();
                // The temporary device and its immediate context are disposed; the interfaces
                // queried above are what the host keeps.
                d3dDevice.Dispose();
                d3dDeviceContext.Dispose();
                _d2dDevice = Device1.Create(_d2dFactory, _dxgiDevice);
                _d2dContext = _d2dDevice.CreateDeviceContext1(DeviceContextOptions.None);
                // Text on this context uses the ClearTypeGridFit params from
                // CreateDeviceIndependentResources, and drawing coordinates are in pixels rather
                // than device-independent units.
                _d2dContext.SetTextRenderingParams(_renderingParams);
                _d2dContext.SetUnitMode(UnitMode.Pixels);
            }
        }

        internal virtual void DiscardDeviceResources()
        {
            if (_d2dContext != null)
            {
                // Cached device objects, including SolidBrush, and style device resources are
                // dropped before the devices are disposed.
                _deviceResources.DiscardAll();
                _styleSet.DiscardDeviceResources();

                DXUtil.Dispose(ref _d3dDevice);
                DXUtil.Dispose(ref _dxgiDevice);
                DXUtil.Dispose(ref _d2dDevice);
                // _d2dContext is nulled last because DeviceResourcesCreated and the guards in the
                // device methods test it.
                _d2dContext.Dispose();
                _d2dContext = null;
            }
        }

        internal void EnsureExtraThreadRunning()
        {
            // Starts a worker only when none is running. Both flags are set before Task.Run, so an
            // immediate second call already sees _extraWorking as true.
            if (!_extraWorking)
            {
                _finishExtraThread = false;
                _extraWorking = true;
                _extraTask = Task.Run(() => ExtraLoop());
            }
        }

        internal void StopExtraThread()
        {
            if (_extraTask != null)
            {
                _finishExtraThread = true;
                // Blocks the caller until ExtraLoop returns; GetResult rethrows an exception
                // thrown in the task.
                _extraTask.GetAwaiter().GetResult();
                _extraTask = null;
            }
        }

        private void ExtraLoop()
        {
            // A stop requested before the task gets here skips creating the worker devices
            // altogether.
            if (!_finishExtraThread)
            {
                CreateExtraResources();
                try
                {
                    // Calls OnDoWork repeatedly while it returns true and no stop is requested;
                    // with the base OnDoWork returning false, it runs once.
                    do { } while (!_finishExtraThread && OnDoWork());
                }
                finally
                {
                    // Inside finally, the completion hook runs and the worker devices are freed
                    // even if OnDoWork throws.
                    OnRunWorkerCompleted();
                    DiscardExtraResources();
                }
            }
            // Cleared last, so EnsureExtraThreadRunning can start a new worker afterwards.
            _extraWorking = false;
        }

        /// <summary>
        /// Override to do one unit of worker-thread work; return true to be called again.
        /// </summary>
        protected virtual bool OnDoWork()
        {
            return false;
        }

        protected virtual void OnRunWorkerCompleted()
        {
        }

        /// <summary>
        /// Runs on the worker thread. Builds a separate device chain with the driver type the UI
        /// device ended up with and its own Direct2D factory; the immediate context is not kept.
        /// </summary>
        private void CreateExtraResources()
        {
            FeatureLevel featureLevel;
            DeviceContext d3dDeviceContext = null;
            _d3dExtraDevice = new Device(IntPtr.Zero);
            D3D11.CreateDevice(null, _d3dDriverType, IntPtr.Zero,
                DeviceCreationFlags.BgraSupport, null, 0, 7, _d3dExtraDevice,
                out featureLevel, out d3dDeviceContext).CheckError();
            _dxgiExtraDevice = _d3dExtraDevice.QueryInterface<DXGI.Device1>();
            d3dDeviceContext.Dispose();
            _d2dExtraFactory = Factory2.Create(FactoryType.MultiThreaded);
            _d2dExtraDevice = _d2dExtraFactory.CreateDevice(_dxgiExtraDevice);
            _d2dExtraContext = _d2dExtraDevice.CreateDeviceContext(DeviceContextOptions.None);
        }

        private void DiscardExtraResources()
        {
            // The context is released before its device, and the Direct2D factory last.
            DXUtil.Dispose(ref _d2dExtraContext);
            DXUtil.Dispose(ref _d2dExtraDevice);
            DXUtil.Dispose(ref _d3dExtraDevice);
            DXUtil.Dispose(ref _dxgiExtraDevice);
            DXUtil.Dispose(ref _d2dExtraFactory);
        }
    }
}
