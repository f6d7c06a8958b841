using System;

namespace C1.Win.C1List.Designer
{
	/// <summary>
	/// Type of selected object
	/// </summary>
	internal enum FocusedType
	{
		/// <summary>
		/// No explicit values, so Caption is 0 and GridArea is 2.
		/// </summary>
		Caption,
		Column,
		GridArea
	}
}
