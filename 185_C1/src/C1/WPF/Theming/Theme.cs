// Written from its callers (C1Theme): no part holds the theme element that C1Theme derives from. It loads the
// merged resource dictionary that C1Theme hands it as a XAML stream and keeps it as its first merged dictionary,
// which C1Theme.GetCurrentThemeResources reads back; what it hosts as content takes those resources.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace C1.WPF.Theming
{
	///<summary>A content control that carries a resource dictionary loaded from XAML.</summary>
	public abstract class Theme : ContentControl
	{
		///<summary>Creates the theme from the XAML of a resource dictionary.</summary>
		///<param name="stream">The XAML of the resource dictionary.</param>
		protected Theme(Stream stream)
		{
			Resources.MergedDictionaries.Add((ResourceDictionary)XamlReader.Load(stream));
		}
	}
}
