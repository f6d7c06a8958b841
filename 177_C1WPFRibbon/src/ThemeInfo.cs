// The controls' default styles stand in this assembly's Themes/generic.xaml.
using System.Windows;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
// The XAML namespace that the programs' XAML names the ribbon's tools in (<c1:C1ButtonTool Label="..."/>).
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.veltenor.com/winfx/2006/xaml", "C1.WPF.Ribbon")]
