// Joined into C1.WPF.ColorPicker from 165_C1WPFExtended/src/Office2007ColorTheme.cs (namespace C1.WPF.Extended, in
// C1.WPF.Extended.4, another assembly): the colour picker names it in its own namespace.
namespace C1.WPF.ColorPicker
{
	/// <summary>
	/// Defines the possible Office 2007 color themes.
	/// </summary>
	public enum Office2007ColorTheme
	{
		/// <summary>
		/// The standard color theme.
		/// </summary>
		Standard,

		/// <summary>
		/// The highlight color theme.
		/// </summary>
		Highlight,

		/// <summary>
		/// The Office color theme.
		/// </summary>
		Office,

		/// <summary>
		/// The GrayScale color theme.
		/// </summary>
		GrayScale,

		/// <summary>
		/// The Apex color theme.
		/// </summary>
		Apex,

		/// <summary>
		/// The Aspect color theme.
		/// </summary>
		Aspect,

		/// <summary>
		/// The Civic color theme.
		/// </summary>
		Civic,

		/// <summary>
		/// The Concourse color theme.
		/// </summary>
		Concourse,

		/// <summary>
		/// The Equity color theme.
		/// </summary>
		Equity,

		/// <summary>
		/// The Flow color theme.
		/// </summary>
		Flow,

		/// <summary>
		/// The Foundry color theme.
		/// </summary>
		Foundry,

		/// <summary>
		/// The Median color theme.
		/// </summary>
		Median,

		/// <summary>
		/// The Metro color theme.
		/// </summary>
		Metro,

		/// <summary>
		/// The Module color theme.
		/// </summary>
		Module,

		/// <summary>
		/// The Opulent color theme.
		/// </summary>
		Opulent,

		/// <summary>
		/// The Oriel color theme.
		/// </summary>
		Oriel,

		/// <summary>
		/// The Origin color theme.
		/// </summary>
		Origin,

		/// <summary>
		/// The Paper color theme.
		/// </summary>
		Paper,

		/// <summary>
		/// The Solstice color theme.
		/// </summary>
		Solstice,

		/// <summary>
		/// The Technic color theme.
		/// </summary>
		Technic,

		/// <summary>
		/// The Trek color theme.
		/// </summary>
		Trek,

		/// <summary>
		/// The Urban color theme.
		/// </summary>
		Urban,

		/// <summary>
		/// The Verve color theme.
		/// </summary>
		Verve
	}
}
