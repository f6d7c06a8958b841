// Stand-in for Silverlight's XamlReader.Load(string), which WPF's XamlReader names Parse: builds the object
// tree that the XAML text describes.
namespace System.Windows.Markup
{
    /// <summary>The Silverlight members of the XAML reader.</summary>
    public static class XamlReaderEx
    {
        extension(XamlReader)
        {
            /// <summary>Reads the XAML text and returns the root of the objects it creates.</summary>
            public static object Load(string xaml) => XamlReader.Parse(xaml);
        }
    }
}
