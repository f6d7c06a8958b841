namespace C1.WPF
{
	using System.Text.RegularExpressions;
	using SmartAssembly.Attributes;

	[DoNotObfuscateType]
	static class RegexEx
	{
		/// <summary>
		/// {0} receives the query. The lookarounds make it begin and end at a whitespace boundary
		/// or the string edge, so only whole space-separated words match. Regex metacharacters in
		/// the query take effect unless it is escaped first.
		/// </summary>
		public const string REGEX_CONTAINS_PATTERN = @"(?:(?<=^|\s)(?=\S)|(?<=\S|^)(?=\s)){0}(?:(?<=\S)(?=\s|$)|(?<=\s)(?=\S|$))";
		/// <summary>
		/// The RegEx pattern to match with <see cref="System.String.Format(System.String, object[])"/> to use with CollectionView.Filter when specified filter mode is StartsWith. 
		/// It makes the filter only return those items with the exact prefix string match(e.g. filter for "Germany" will return "Germany" but not "German").
		/// </summary>
		public const string REGEX_STARTSWITH_PATTERN = @"^(\b{0}\b)";
		/// <summary>
		/// The RegEx pattern to match with <see cref="System.String.Format(System.String, object[])"/> to use with CollectionView.Filter when specified filter mode is EndsWith. 
		/// It makes the filter only return those items with the exact postfix string match( e.g. filter for "Germany" will return "Italy and Germany" but not "Switzerland"). 
		/// </summary>
		public const string REGEX_ENDSWITH_PATTERN = @"(\b{0}(\b|.))$";

		/// <summary>
		/// Returns true only when a match equals query exactly (ordinal, case-sensitive).
		/// </summary>
		public static bool IsMatchWord(MatchCollection matches, string query)
		{
			bool isMatched = false;
			foreach (Match match in matches)
			{
				if (match.Value.Equals(query))
					return true;
			}
			return isMatched;
		}
	}
}
