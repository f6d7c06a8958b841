// Stand-in for Silverlight's Application.Host (System.Windows.Interop.SilverlightHost), the plug-in that hosts the
// application, which WPF lacks. No plug-in loads these programs here, so the host has no package address (Source).
using System.Windows.Interop;

namespace System.Windows.Interop
{
    /// <summary>The plug-in that hosts the application.</summary>
    public class SilverlightHost
    {
        /// <summary>The address of the application's package; none here, no plug-in loaded it.</summary>
        public Uri Source
        {
            get { return null; }
        }
    }
}

namespace System.Windows
{
    /// <summary>The Silverlight members of the application.</summary>
    public static class ApplicationHostEx
    {
        private static readonly SilverlightHost host = new SilverlightHost();

        extension(Application application)
        {
            /// <summary>The plug-in that hosts the application.</summary>
            public SilverlightHost Host => host;
        }
    }
}
