using System.Globalization;


namespace Win.LandeRo.LandeRoBase
{
	/// <summary>
	/// Class is required for search word in dictionary.
	/// </summary>
	internal sealed class WordComparer
	{
		#region Private Fields

		private static CompareInfo m_Invariant = CultureInfo.InvariantCulture.CompareInfo;

		#endregion

		#region Methods

		/// <summary>
		/// Both arguments must be strings; any other type throws on the cast.
		/// </summary>
		public static int CompareWords(object X, object Y)
		{
			// The comparison ignores case and uses string sort, and the dictionary index and file
			// are searched in this same order, so changing these options breaks lookups.
			return m_Invariant.Compare(
				(string)X, (string)Y, CompareOptions.IgnoreCase | CompareOptions.StringSort);
		}

		#endregion
	}
}
