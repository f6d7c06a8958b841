using System;

namespace C1.Win.GaldaZo.Enums
{
	/// <summary>
	/// Specifies the items shown in the data navigator.
	/// </summary>
	[Flags]
	public enum InputNavigatorItems
	{
		/// <summary>
		/// No items.
		/// </summary>
		None = 0,
		/// <summary>
		/// The move first button.
		/// </summary>
		MoveFirstButton = 1,
		/// <summary>
		/// The move previous button.
		/// </summary>
		MovePreviousButton = 2,
		/// <summary>
		/// The position input box.
		/// </summary>
		PositionInputBox = 4,
		/// <summary>
		/// The count label.
		/// </summary>
		CountLabel = 8,
		/// <summary>
		/// The move next button.
		/// </summary>
		MoveNextButton = 16,
		/// <summary>
		/// The move last button.
		/// </summary>
		MoveLastButton = 32,
		/// <summary>
		/// The add new button.
		/// </summary>
		AddNewButton = 64,
		/// <summary>
		/// The delete button.
		/// </summary>
		DeleteButton = 128,
		/// <summary>
		/// The apply button.
		/// </summary>
		ApplyButton = 256,
		/// <summary>
		/// The cancel button.
		/// </summary>
		CancelButton = 512,
		/// <summary>
		/// All items.
		/// </summary>
		All = MoveFirstButton | MovePreviousButton | PositionInputBox | CountLabel | MoveNextButton | MoveLastButton | AddNewButton | DeleteButton | ApplyButton | CancelButton
	}
}
