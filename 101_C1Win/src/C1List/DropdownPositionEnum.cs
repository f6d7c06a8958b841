namespace C1.Win.C1List
{
	/// <summary>
	/// Defines an enumeration that specifies the position of the drop-down window relative to the text box control. 
	/// </summary>
	public enum DropdownPositionEnum
	{
		/// <summary>
		/// Specifies that the drop-down window is to be positioned relative to the text box control in default mode. 
		/// </summary>
		DefaultPosition = 0,
		/// <summary>
		/// Specifies the drop-down window is to be positioned below and to the right of the text box control.
		/// </summary>
		RightDown = 1,
		/// <summary>
		///  Specifies the drop-down window is to be positioned above and to the right of the text box control.
		/// </summary>
		RightUp = 2,

		/// <summary>
		/// Specifies the drop-down window is to be positioned below and to the left of the text box control.
		/// </summary>
		LeftDown = 3,

		/// <summary>
		/// Specifies the drop-down window is to be positioned above and to the left of the text box control.
		/// </summary>
		LeftUp = 4,
		
	};
}
