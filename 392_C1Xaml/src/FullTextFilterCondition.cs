using System.Collections.Generic;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;

namespace C1.Xaml
{
	/// <summary>
	/// Provides description of the full-text search conditions.
	/// </summary>
	public class FullTextFilterCondition
	{
		/// <summary>
		/// Specifies whether case matters while filtering.
		/// </summary>
		public bool MatchCase { get; set; }
		/// <summary>
		/// Specifies whether whole word should match the search text.
		/// </summary>
		public bool MatchWholeWord { get; set; }
		/// <summary>
		/// Specifies whether spaces in the search text should be treated as the "AND" operator (default is yes).
		/// </summary>
		public bool TreatSpacesAsAndOperator { get; set; } = true;
		/// <summary>
		/// Gets or sets binding paths to search properties in. Default value for this property is null.
		/// </summary>
		public List<string> BindingPaths { get; set; }
	}
}
