// Stand-in for the device platform of Xamarin.Forms (what Forms.Init of a platform renderer assembly sets up):
// no phone or renderer runs here, so the main thread is the caller's, timers run on the thread pool and a view's
// native size is measured from its text alone.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace XamarinFormsPlatform
{
    public class PlatformServices : IPlatformServices
    {
        static readonly object _lock = new object();
        static bool _done;

        /// <summary>
        /// Sets up the platform once: Device.PlatformServices, Device.Info and the system resources.
        /// </summary>
        public static void Init()
        {
            lock (_lock)
            {
                if (_done)
                    return;
                Device.PlatformServices = new PlatformServices();
                Device.Info = new DeviceInfo();
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                _done = true;
            }
        }

        /// <summary>
        /// Does a renderer's part for an element tree (a page and its views, and those added later): marks each
        /// visual element as shown on the platform, so that layouts measure and place their children.
        /// </summary>
        public static void Show(Element root)
        {
            Init();
            if (root is VisualElement ve)
                ve.IsPlatformEnabled = true;
            foreach (var e in root.Descendants())
                if (e is VisualElement v)
                    v.IsPlatformEnabled = true;
            root.DescendantAdded += (s, e) =>
            {
                if (e.Element is VisualElement v)
                    v.IsPlatformEnabled = true;
            };
        }

        public bool IsInvokeRequired => false;

        public string RuntimePlatform => "Test";

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new ThreadTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            Task.FromResult<Stream>(File.OpenRead(uri.LocalPath));

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) { }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
        }

        public void QuitApplication() { }

        /// <summary>
        /// The size a native control would take: text at 0.6 of the font size a character and 1.2 a line, else nothing.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            switch (view)
            {
                case Label l: text = l.Text; fontSize = l.FontSize; break;
                case Button b: text = b.Text; fontSize = b.FontSize; break;
                case Entry e: text = e.Text ?? e.Placeholder ?? ""; fontSize = e.FontSize; break;
            }
            if (text == null)
                return new SizeRequest(Size.Zero);
            var size = new Size(text.Length * fontSize * 0.6, fontSize * 1.2);
            return new SizeRequest(size);
        }

        class ThreadTicker : Ticker
        {
            Timer _timer;

            protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 0, 16);

            protected override void DisableTimer() => _timer?.Dispose();
        }

        class DeviceInfo : Xamarin.Forms.Internals.DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);

            public override Size ScaledScreenSize => new Size(360, 640);

            public override double ScalingFactor => 3;
        }
    }

    /// <summary>
    /// The platform's system resources (the named styles): an empty dictionary.
    /// </summary>
    public class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
