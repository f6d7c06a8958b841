/*
 * Finds the first FROM outside quotes that has whitespace on both sides, then splits the name
 * after it on dots, unwrapping [..], ".." and '..' quoted parts. The same quote scanner jumps over
 * quoted spans during the search and unwraps each name part. Only whitespace may follow the name.
 */
using C1.C1DataExtender;
using System.Text;
using System.Collections.Generic;

internal static partial class SqlTextParser
{
	private static readonly string[,] QuotePairs = 
	{
		{ "[", "]" },	// [...]
		{ "\"", "\"" },	// "..."
		{ "'", "'" },	// '...'
	};

	
	/// <summary>
	/// Returns the parts of the qualified table name that follows the FROM keyword.
	/// <example>
	/// For "SELECT * FROM dbo.[t1]" the parts are { "dbo", "t1" }.
	/// </example>
	/// </summary>
	/// <param name="sql">SQL statement.</param>
	/// <param name="tableNames">Parts of the table name.</param>
	/// <returns><b>true</b> in case of success; <b>false</b> otherwise.</returns>
	public static bool TryParseFromTables(string sql, out string[] tableNames)
	{
		tableNames = null;
		//-----------------------------------------------------------------
		if (StringHelper.c(sql))
			return false;

		
		// begin of FROM
		int fromPosition = -1;
		int pos, length;
		for (pos = 0; pos < sql.Length; pos++)
		{
			if (TryGetSkipUntilQuotePosition(sql, pos, out length))
			{
				// Jumps to the last character of the closing quote, and the loop increment resumes
				// just after it. An unclosed quote sets pos to sql.Length, which ends the scan.
				pos = length;
				continue;
			}

			if (TryGetFromKeywordPosition(sql, pos, out length))
			{
				// length is the index of the space after FROM, so the name search starts one
				// character later.
				fromPosition = length + 1;
				break;
			}
		}

		// check the SQL statement syntax
		if (fromPosition < 0)
			return false; // not found
		//-----------------------------------------------------------------
		string[] names;
		if (!TryGetTableNames(sql, fromPosition, out pos, out names))
			//-----------------------------------------------------------------
			return false;
		tableNames = names;


		// OPTIONAL: after-FROM part, it should be space(s) or nothing
		if (pos < sql.Length)
		{
			// Only whitespace may follow the name: in "SELECT * FROM t WHERE x=1" the W after the
			// space makes this return false, though tableNames is already set.
			int b = IdentifierHelper.SkipWhitespace(sql, pos);
			if (b < sql.Length)
				return false;
		}


		return true; // success
	}

	
	private static bool TryGetSkipUntilQuotePosition(string sql, int pos, out int end)
	{
		string sw = null;
		return TryGetSkipUntilQuotePosition(sql, pos, out end, out sw);
	}

	private static bool TryGetSkipUntilQuotePosition(string sql, int pos, out int end, out string quotedText)
	{
		// end stays at sql.Length when no closing quote is found, and true is still returned with
		// the text up to the end.
		end = sql.Length;
		quotedText = null;

		// OPTIONAL: check for syntax
		string closeQuote = null;
		int i;
		for (i = 0; i < QuotePairs.GetLength(0); ++i)
		{
			if (TryIsValidPosition(sql, pos, QuotePairs[i, 0], false))
			{
				closeQuote = QuotePairs[i, 1];
				pos += QuotePairs[i, 0].Length;
				break;
			}
		}
		if (closeQuote == null)
			return false;

		
		// search for a closing quote character
		StringBuilder buffer = new StringBuilder();
		for (i = pos; i < sql.Length; ++i)
		{
			if (TryIsValidPosition(sql, i, closeQuote, false))
			{
				// end is the index of the closing quote's last character: for "[t1]" at 0 the
				// opener moves pos to 1, ']' is found at 3, end is 3 and quotedText is "t1".
				end = i + closeQuote.Length - 1;
				break;
			}
			//-------------------------------------------
			buffer.Append(sql[i]);
		}

		quotedText = buffer.ToString();
		return true;
	}

	private static bool TryGetFromKeywordPosition(string sql, int pos, out int end)
	{
		end = pos;
		// The character at pos must pass IsSpace, so FROM at index 0 never matches.
		if (!IdentifierHelper.IsSpace(sql[pos]))
			return false;

		string s = "FROM";
		pos++;
		if (!TryIsValidPosition(sql, pos, s, true))
			return false;

		pos += s.Length;
		if (pos < sql.Length && IdentifierHelper.IsSpace(sql[pos]))
		{
			end = pos;
			return true;
		}

		return false;
	}

	private static bool TryGetTableNames(string sql, int pos, out int end, out string[] tableNames)
	{
		end = -1;
		tableNames = null;

		if (pos >= sql.Length)
			return false;

		pos = IdentifierHelper.SkipWhitespace(sql, pos);
		if (pos >= sql.Length)
			return false;

		  //-----------------------------------

		List<string> fullNames = new List<string>();
		StringBuilder sb = new StringBuilder();

		int i = pos;
		while (true)
		{

			// A part ends at a dot, at whitespace or at the end of text. Whitespace and the end of
			// text also finish the whole name, so sql[i] is never read at sql.Length.
			bool end1 = (i == sql.Length);
			if (!end1)
				end1 = IdentifierHelper.IsSpace(sql[i]);

			bool separator = end1;
			if (!separator)
				separator = sql[i] == '.';

			if (separator)
			{
				fullNames.Add(sb.ToString());
				if (end1)
					break;
				//---------------------
				sb = new StringBuilder();
			}
			else
				sb.Append(sql[i]);

			++i;
		}
		end = i;


		//---------------


		tableNames = new string[fullNames.Count];
		for (int j = 0; j < tableNames.Length; ++j)
		{
			string fullName = fullNames[j];
			//----------------
			string tableName;
			int k;
			if (TryGetSkipUntilQuotePosition(fullName, 0, out k, out tableName))
			{
				// The unwrapped text is accepted only when the closing quote is the part's last
				// character: "[t1]" gives k 3, equal to length minus one. An unclosed "[t1" leaves
				// k at 3, not 2, and fails.
				if (k == (fullName.Length - 1))
					tableNames[j] = tableName; // yes, quoted with [...], or '...', or "..."
				else
					return false; // something follows after the closing quote
			}
			else
			{
				tableNames[j] = fullName;
			}
		}


		return true;
	}
	
	private static bool TryIsValidPosition(string sql, int pos, string s, bool ignoreCase)
	{
		if (pos >= sql.Length)
			return false;
		if ((sql.Length - pos) < s.Length)
			return false;
		// Compares exactly s.Length characters at pos; the length checks above keep string.Compare
		// within bounds.
		int i = string.Compare(sql, pos, s, 0, s.Length, ignoreCase);
		return i == 0;
	}
}
