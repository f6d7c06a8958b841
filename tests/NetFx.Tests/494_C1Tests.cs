using System.Resources;
using C1.WPF.OutlookBar;
using Xunit;

namespace NetFx.Tests
{
    // C1.WPF.OutlookBar: the overflow menu's strings. C1_Silverlight_OutlookBar reads them through C1.WPF.4's Common<R>
    // (it needs PresentationFramework, absent on Mono); Common<R> builds the manager from the class's namespace with
    // Silverlight read as WPF, then the class name with dots for underscores, in the bar's assembly.
    public class C1OutlookBarTests
    {
        [Fact]
        public void OverflowMenuStringsStandWhereCommonLooksThemUp()
        {
            var ns = typeof(C1.Silverlight.OutlookBar.Resources.C1_Silverlight_OutlookBar).Namespace.Replace("Silverlight", "WPF");
            // read as the manager reads the neutral resources (a ResourceManager asks Mono for the assembly's attributes,
            // and its ThemeInfo needs PresentationFramework)
            using (var rm = new ResourceSet(typeof(C1HorizontalDock).Assembly.GetManifestResourceStream(ns + ".C1.Silverlight.OutlookBar.resources")))
            {
                Assert.Equal("Show More Buttons", rm.GetString("ShowMoreButtonsContent"));
                Assert.Equal("Show Fewer Buttons", rm.GetString("ShowFewerButtonsContent"));
            }
        }
    }
}
