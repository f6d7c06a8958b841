using System.Windows;

namespace C1.WPF.OutlookBar
{
	/// <summary>
	/// Represents the state of the <see cref="C1OutlookItem"/>, how it would be presented in the <see cref="C1OutlookBar"/> control.
	/// </summary>
	enum OutlookItemState
	{
		/// <summary>
		/// Indicates that the item is displayed in the expanded form.
		/// </summary>
		Expanded,
		/// <summary>
		/// Indicates that the item is displayed in the collapsed form.
		/// </summary>
		Collapsed,
		/// <summary>
		/// Indicates that the item is displayed in the overflow area as a small button using specified <see cref="C1OutlookItem.Icon"/>.
		/// </summary>
		Overflow
	}

	/// <summary>
	/// Specifies the layout where the bar is docked.
	/// </summary>
	public enum C1HorizontalDock : int
	{
		/// <summary>
		/// Indicates that the bar is docked to the left side of the client area.
		/// </summary>
		Left,
		/// <summary>
		/// Indicates that the bar is docked to the right side of the client area.
		/// </summary>
		Right
	}
}
