using System.Reflection;
using System.Xml.Linq;
using C1.WPF.Theming;
using Xunit;

namespace NetFx.Tests
{
    // The Silverlight RainierOrange theme on Mono: the theme is a WPF control (PresentationFramework, which Mono
    // lacks), so it is not made here; its dictionary, found under the name C1.WPF.4's engine reads for
    // "RainierOrange", goes through the engine's merge as the theme's constructor sends it.
    public class RainierOrangeThemeTests
    {
        [Fact]
        public void ThemeDictionaryIsFoundAndMergesOverTheGenerics()
        {
            var asm = Assembly.Load("C1.Silverlight.Theming.RainierOrange");
            XDocument theme;
            using (var s = asm.GetManifestResourceStream("C1.WPF.Theming.RainierOrange.RainierOrange.xaml"))
            {
                Assert.NotNull(s);
                theme = XDocument.Load(s);
            }

            XNamespace p = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            var generics = XDocument.Parse("<ResourceDictionary xmlns='" + p.NamespaceName +
                "' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'><SolidColorBrush x:Key='Back' Color='Orange'/></ResourceDictionary>");
            var sess = new ThemingSession();
            sess.Add(generics, "C1Theme.MergedC1Assemblies", "");
            sess.Add(theme, asm.FullName, "C1.Silverlight.Theming.RainierOrange");

            Assert.Empty(sess.Errors);
            Assert.Equal("Orange", (string)sess.MergedDocument.Root.Element(p + "SolidColorBrush").Attribute("Color"));
        }
    }
}
