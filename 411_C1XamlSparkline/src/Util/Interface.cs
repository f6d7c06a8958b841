using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml.Sparkline.Util
{
	/// <summary>
	/// Defines a property of the type that the class supports the theme context. 
	/// </summary>
	public interface IThemeContextSupport
	{
		void SetContext(IThemeSupport context);
		IThemeSupport GetContext();
	}
	/// <summary>
	/// Defines a class that has a function to call theme items.
	/// </summary>
	public interface IThemeSupport
	{
		/// <summary>
		/// Both lookups take a theme item name as the key.
		/// </summary>
		Color GetThemeColor(string themeName);
		FontFamily GetThemeFont(string themeName);
	}
}
