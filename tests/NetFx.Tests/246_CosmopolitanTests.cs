using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using C1.WPF.Theming;
using Xunit;

namespace NetFx.Tests
{
    // The WPF themes on Mono: a theme is a WPF control (PresentationFramework, which Mono lacks), so no theme is made
    // here; the merge of the resource dictionaries that every theme is built from runs without it.
    public class CosmopolitanThemeTests
    {
        static readonly XNamespace P = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        static XDocument Dict(string body)
        {
            return XDocument.Parse("<ResourceDictionary xmlns='" + P.NamespaceName + "' xmlns:x='" + X.NamespaceName +
                "' xmlns:local='clr-namespace:My.Controls'>" + body + "</ResourceDictionary>");
        }

        static string[] Keys(XDocument doc)
        {
            return doc.Root.Elements().Select(e => (string)e.Attribute(X + "Key") ?? (string)e.Attribute("TargetType")).ToArray();
        }

        [Fact]
        public void ThemeMergesOverTheGenericsReplacingTheirResources()
        {
            // the theme's dictionary, under the name C1Theme reads for "Cosmopolitan"
            var asm = Assembly.Load("C1.WPF.Theming.Cosmopolitan.4");
            XDocument theme;
            using (var s = asm.GetManifestResourceStream("C1.WPF.Theming.Cosmopolitan.Cosmopolitan.xaml"))
                theme = XDocument.Load(s);

            var generics = new ThemingSession();
            generics.Add(Dict("<SolidColorBrush x:Key='Back' Color='White'/><Style TargetType='local:Box'/>"), "C1.WPF.4", "C1.WPF.4");
            var sess = new ThemingSession();
            sess.Add(generics.MergedDocument, "C1Theme.MergedC1Assemblies", "");
            sess.Add(theme, asm.FullName, "C1.WPF.Theming.Cosmopolitan.4");
            sess.Add(Dict("<SolidColorBrush x:Key='Back' Color='Black'/><Style TargetType='{x:Type local:Box}'/>"), "Overrides", "C1.WPF.4");

            var merged = sess.MergedDocument;
            Assert.Empty(sess.Errors);
            Assert.Equal(P + "ResourceDictionary", merged.Root.Name);
            Assert.Equal(new[] { "Back", "{x:Type local:Box}" }, Keys(merged));
            Assert.Equal("Black", (string)merged.Root.Element(P + "SolidColorBrush").Attribute("Color"));
            // the style's type is found in the assembly of the dictionary that declared it
            var style = merged.Root.Element(P + "Style");
            Assert.Equal("clr-namespace:My.Controls;assembly=C1.WPF.4", style.GetNamespaceOfPrefix("local").NamespaceName);
        }

        [Fact]
        public void ResourcesComeAfterTheResourcesTheyReferTo()
        {
            var sess = new MergeSession();
            sess.Add(Dict("<Style x:Key='A'><Setter Property='Background' Value='{StaticResource B}'/></Style><Color x:Key='C'>Red</Color>"), "one", "");
            sess.Add(Dict("<SolidColorBrush x:Key='B' Color='{StaticResource C}'/>" +
                "<ResourceDictionary.MergedDictionaries><ResourceDictionary Source='x.xaml'/></ResourceDictionary.MergedDictionaries>"), "two", "");

            var merged = sess.MergedDocument;
            Assert.Empty(sess.Errors);
            Assert.Equal(new[] { null, "C", "B", "A" }, Keys(merged));
            Assert.Equal("x.xaml", (string)merged.Root.Element(P + "ResourceDictionary.MergedDictionaries").Element(P + "ResourceDictionary").Attribute("Source"));
        }

        [Fact]
        public void BadDocumentsKeylessResourcesAndCyclesAreReported()
        {
            var sess = new MergeSession();
            sess.Add(XDocument.Parse("<Window xmlns='" + P.NamespaceName + "'/>"), "notadict", "");
            sess.Add(Dict("<SolidColorBrush Color='Red'/>" +
                "<SolidColorBrush x:Key='A' Color='{StaticResource B}'/><SolidColorBrush x:Key='B' Color='{StaticResource A}'/>"), "cycle", "");

            Assert.Equal(new[] { "A", "B" }, Keys(sess.MergedDocument));
            Assert.Equal(3, sess.Errors.Count);
            Assert.Contains("notadict", sess.Errors[0]);
            Assert.Contains("cycle: a SolidColorBrush has no key", sess.Errors[1]);
            Assert.Contains("cycle", sess.Errors[2]);
        }
    }
}
