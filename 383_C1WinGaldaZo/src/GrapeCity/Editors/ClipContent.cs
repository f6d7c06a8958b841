using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies whether to include literal part of an edit mask when text is cut or copied to the Clipboard.
	/// </summary>
	[Serializable]
	internal enum ClipContent
	{
		/// <summary>
		/// If the MaskFull property is false then the literal part of an edit mask that consists of consecutive literals with optional space characters only will be included except for the one at the end.
		/// If the MaskFull property is true then the literal part of an edit mask including the one at the end will be included.
		/// </summary>
		IncludeLiterals,
		/// <summary>
		/// Literal part of an edit mask will not be included.
		/// </summary>
		ExcludeLiterals
	}
	#endregion
}
