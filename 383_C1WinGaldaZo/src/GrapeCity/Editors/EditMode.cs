using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region enums

	/// <summary>
	/// Specifies the EditMode in which the EditMaskDataBase type class object operates. For example, the ValidMask property works for FixedInsert mode only. 
	/// </summary>
	[Serializable]
	internal enum EditMode
	{
		/// <summary>
		/// Insert mode.
		/// </summary>
		Insert,
		/// <summary>
		/// Overwrite mode.
		/// </summary>
		Overwrite,
		/// <summary>
		/// FixedInsert mode.
		/// </summary>
		FixedInsert,
		/// <summary>
		/// FixedOverwrite mode.
		/// </summary>
		FixedOverwrite
	}
	#endregion
}
