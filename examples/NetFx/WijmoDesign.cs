using System;
using System.Configuration;
using System.IO;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.Design;

namespace Examples
{
    /// <summary>
    /// 357_C1WebWijmoControlsDesign (C1.Web.Wijmo.Controls.Design.4): what the Wijmo controls' designer does when a
    /// control is dropped on a page: it registers the controls' resource handler (WijmoControlsResource.axd) in the
    /// site's web.config, for IIS 6 and IIS 7, once. A web.config in a temporary folder plays the site; the helper is
    /// called as C1ControlDesinger.Initialize calls it (Mono's web ControlDesigner itself is not implemented).
    /// </summary>
    public static class WijmoDesign
    {
        class Site : IWebApplication
        {
            public string ConfigPath;
            public Configuration OpenWebConfiguration(bool isReadOnly)
            {
                return ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = ConfigPath }, ConfigurationUserLevel.None);
            }
            public IProjectItem GetProjectItemFromUrl(string appRelativeUrl) { return null; }
            public IProjectItem RootProjectItem { get { return null; } }
            public object GetService(Type serviceType) { return null; }
        }

        public static void Run(string[] args)
        {
            string dir = Path.Combine(Path.GetTempPath(), "wijmodesign" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var site = new Site { ConfigPath = Path.Combine(dir, "web.config") };
                File.WriteAllText(site.ConfigPath, "<?xml version=\"1.0\"?>\n<configuration>\n</configuration>\n");
                new C1ControlDesignerHelper(site).RegisterHandlesForResources();
                new C1ControlDesignerHelper(site).RegisterHandlesForResources();
                Console.WriteLine(File.ReadAllText(site.ConfigPath));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
