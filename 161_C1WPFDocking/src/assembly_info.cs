using System.Reflection;
using System.Runtime.CompilerServices;
[assembly: System.Reflection.AssemblyCompanyAttribute("GrapeCity")]
[assembly: System.Reflection.AssemblyCopyrightAttribute("Copyright ©  2020")]
[assembly: System.Reflection.AssemblyProductAttribute("VelteNor WPF")]
[assembly: System.Reflection.AssemblyTrademarkAttribute("")]
[assembly: System.Runtime.InteropServices.ComVisibleAttribute(false)]
[assembly: System.Runtime.InteropServices.TypeLibVersionAttribute(2, 3)]
[assembly: System.Windows.ThemeInfoAttribute(System.Windows.ResourceDictionaryLocation.None, System.Windows.ResourceDictionaryLocation.SourceAssembly)]
[assembly: AssemblyFileVersion("6.0.20232.531")]
[assembly: AssemblyDescriptionAttribute("")]
[assembly: AssemblyTitleAttribute("C1.WPF.Docking")]
[assembly: AssemblyVersionAttribute("6.0.20231.528")]
// The XAML namespace that the programs' XAML names the dock control, groups, tab controls and items in.
[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.veltenor.com/winfx/2006/xaml", "C1.WPF.Docking")]
