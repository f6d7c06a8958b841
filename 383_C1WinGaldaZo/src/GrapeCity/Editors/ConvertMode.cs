using System;

namespace C1.Win.GaldaZo.GrapeCity.Editors
{
	#region ConvertMode enum

	/// <summary>
	/// Specifies the conversion process to use when Japanese editing.
	/// </summary>
	[Serializable]
	internal enum ConvertMode
	{
		/// <summary>
		/// Do not use candidate window
		/// </summary>
		NoCandidate,
		/// <summary>
		/// Display modal candidate window
		/// </summary>
		ShowCandidate,
		/// <summary>
		/// Select the first item in candidate list.
		/// </summary>
		FirstInCandidate
	}
	#endregion
}
