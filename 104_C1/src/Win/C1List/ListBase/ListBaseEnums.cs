using System;

namespace C1.Win.C1List.ListBase
{
	/// <summary>
	/// Result of opening a file.
	/// </summary>
	internal enum FileOpenResult
	{
		/// <summary>
		/// The file was opened.
		/// </summary>
		Success				 = 0,
		/// <summary>
		/// The file was not found.
		/// </summary>
		CanNotFindFile		 = 1,
		/// <summary>
		/// The file could not be opened.
		/// </summary>
		CanNotOpenFile		 = 2
	}

	/// <summary>
	/// Area of the list a popup menu belongs to.
	/// </summary>
	internal enum PopupEnum
	{
		None				 = 0,
		ColHeader			 = 1,
		RecSel				 = 2,
		ColFooter			 = 3,
		Cell				 = 4
	}

	/// <summary>
	/// Kinds of stored values.
	/// </summary>
	internal enum ValueType
	{
		/// <summary>
		/// Values are explicit, 0 to 9. Inside this namespace the name ValueType hides
		/// System.ValueType, so qualify the system type when it is meant.
		/// </summary>
		vShort				 = 0,
		vInt				 = 1,
		vLong				 = 2,
		vBool				 = 3,
		vSingle				 = 4,
		vDouble				 = 5,
		vByte				 = 6,
		vChar				 = 7,
		vBytes				 = 8,
		vChars				 = 9
	}
}
