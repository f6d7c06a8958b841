using System;
using System.ComponentModel;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Represents the method that handles adding a record in the navigator.
	/// </summary>
	public delegate void NavigatorAddingEventHandler(object sender, NavigatorAddingEventArgs e);

	/// <summary>
	/// Represents the method that handles the event before a navigator action.
	/// </summary>
	public delegate void NavigatorBeforeActionEventHandler(object sender, NavigatorBeforeActionEventArgs e);

	/// <summary>
	/// Represents the method that handles a navigator button click.
	/// </summary>
	public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);

	/// <summary>
	/// Represents the method that handles deleting a record in the navigator.
	/// </summary>
	public delegate void NavigatorDeletingEventHandler(object sender, NavigatorDeletingEventArgs e);

	/// <summary>
	/// Represents the method that handles editing a record in the navigator.
	/// </summary>
	public delegate void NavigatorEditingEventHandler(object sender, NavigatorEditingEventArgs e);

	/// <summary>
	/// Represents the method that handles a navigator error.
	/// </summary>
	public delegate void NavigatorErrorEventHandler(object sender, NavigatorErrorEventArgs e);

	/// <summary>
	/// Specifies a navigator button.
	/// </summary>
	public enum NavigatorButtonEnum
	{
		/// <summary>
		/// First.
		/// </summary>
		First = 0,
		/// <summary>
		/// Previous.
		/// </summary>
		Previous = 1,
		/// <summary>
		/// Next.
		/// </summary>
		Next = 2,
		/// <summary>
		/// Last.
		/// </summary>
		Last = 3,
		/// <summary>
		/// Add.
		/// </summary>
		Add = 4,
		/// <summary>
		/// Delete.
		/// </summary>
		Delete = 5,
		/// <summary>
		/// Edit.
		/// </summary>
		Edit = 6,
		/// <summary>
		/// Apply.
		/// </summary>
		Apply = 7,
		/// <summary>
		/// Cancel.
		/// </summary>
		Cancel = 8,
		/// <summary>
		/// Update.
		/// </summary>
		Update = 9,
		/// <summary>
		/// Refresh.
		/// </summary>
		Refresh = 10,
		/// <summary>
		/// Position.
		/// </summary>
		Position = 11
	}

	/// <summary>
	/// Specifies the set of navigator buttons.
	/// </summary>
	[Flags]
	[TypeConverter(typeof(NavigatorButtonConverter))]
	public enum NavigatorButtonFlags
	{
		/// <summary>
		/// No buttons.
		/// </summary>
		None = 0,
		/// <summary>
		/// First.
		/// </summary>
		First = 1,
		/// <summary>
		/// Previous.
		/// </summary>
		Previous = 2,
		/// <summary>
		/// Next.
		/// </summary>
		Next = 4,
		/// <summary>
		/// Last.
		/// </summary>
		Last = 8,
		/// <summary>
		/// Add.
		/// </summary>
		Add = 16,
		/// <summary>
		/// Delete.
		/// </summary>
		Delete = 32,
		/// <summary>
		/// Edit.
		/// </summary>
		Edit = 64,
		/// <summary>
		/// Apply.
		/// </summary>
		Apply = 128,
		/// <summary>
		/// Cancel.
		/// </summary>
		Cancel = 256,
		/// <summary>
		/// Update.
		/// </summary>
		Update = 512,
		/// <summary>
		/// Refresh.
		/// </summary>
		Refresh = 1024,
		/// <summary>
		/// The navigation buttons.
		/// </summary>
		Navigation = First | Previous | Next | Last,
		/// <summary>
		/// All buttons.
		/// </summary>
		All = First | Previous | Next | Last | Add | Delete | Edit | Apply | Cancel | Update | Refresh
	}

	/// <summary>
	/// Specifies the style of navigator buttons.
	/// </summary>
	public enum NavigatorButtonStyleEnum
	{
		/// <summary>
		/// Flat buttons.
		/// </summary>
		Flat = 0,
		/// <summary>
		/// Standard buttons.
		/// </summary>
		Standard = 1
	}

	/// <summary>
	/// Specifies where the text of navigator buttons is placed.
	/// </summary>
	public enum NavigatorButtonTextAlignEnum
	{
		/// <summary>
		/// Right of the image.
		/// </summary>
		Right = 0,
		/// <summary>
		/// Under the image.
		/// </summary>
		Underneath = 1
	}

	/// <summary>
	/// Specifies the vertical alignment of the navigator.
	/// </summary>
	public enum NavigatorVerticalAlignEnum
	{
		/// <summary>
		/// Align to the top.
		/// </summary>
		Top = 0,
		/// <summary>
		/// Align to the middle.
		/// </summary>
		Middle = 1,
		/// <summary>
		/// Align to the bottom.
		/// </summary>
		Bottom = 2
	}
}
