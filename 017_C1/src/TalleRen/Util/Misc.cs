using System;
using System.Drawing;
using System.IO;
using System.Text;
using C1.TalleRen.Design;

namespace C1.TalleRen.Util
{
	
	/// <summary>
	/// Miscellaneous utility methods.
	/// </summary>
	internal class Misc
	{
		// characters that require brackets (point is funny because it's allowed in identifiers...)
		static private char[] _needBrackets = new char[] {' ','.'};

		// characters that disable brackets
		static private char[] _noBrackets = new char[] { '[', ']', '(', ')', '+', '-', '*', '/', ',' };

		//---------------------------------------------------------
		// Internal static members

		internal static void WriteGDITag(Graphics g, string tagText, Rectangle rc)
		{
			const uint DESIGNTIME_EMFSIGNATURE = 0x88880001;

			MemoryStream strm = new MemoryStream();
			BinaryWriter w = new BinaryWriter(strm);

			w.Write(DESIGNTIME_EMFSIGNATURE);
			w.Write(rc.X);
			w.Write(rc.Y);
			w.Write(rc.Right);
			w.Write(rc.Bottom);
			// The payload is the marker, the rectangle edges as Int32 values, the character count,
			// then the UTF-16 text. The count is in characters, not bytes.
			w.Write((uint)tagText.Length);
			w.Write(Encoding.Unicode.GetBytes(tagText));
			w.Close();
			
			// tag the metafile
			g.AddMetafileComment(strm.ToArray());
		}

		// override of above, without the tag rectangle
		internal static void WriteGDITag(Graphics g, string tagText)
		{
			const uint DESIGNTIME_EMFSIGNATURE = 0x88880004;

			MemoryStream strm = new MemoryStream();
			BinaryWriter w = new BinaryWriter(strm);

			w.Write(DESIGNTIME_EMFSIGNATURE);
			w.Write((uint)tagText.Length);
			w.Write(Encoding.Unicode.GetBytes(tagText));
			w.Close();
			
			// tag the metafile
			g.AddMetafileComment(strm.ToArray());
		}


		/// <summary>
		/// Adds brackets to a string that is to be used as an identifier, if needed and allowed.
		/// </summary>
		/// <returns>The bracked string.</returns>
		/// <param name="s">String to add brackets.</param>
		internal static string Bracket(string s)
		{
			// Only names with a space or dot get brackets. Names that also contain an operator,
			// comma, bracket or parenthesis are returned unchanged, since they are treated as
			// expressions.
			if (s.IndexOfAny(_needBrackets) < 0)
				return s;
			if (s.IndexOfAny(_noBrackets) > -1)
				return s;
			return "[" + s + "]";
		}
		/// <summary>
		/// Determines whether two strings are equal, ignoring bracket differences.
		/// </summary>
		/// <param name="s1">First string to compare.</param>
		/// <param name="s2">Second string to compare.</param>
		/// <returns>True if the strings are equal.</returns>
		internal static bool BracketEqual(string s1, string s2)
		{
			bool b1 = s1 != null && s1.Length > 0 && s1[0] == '[';
			bool b2 = s2 != null && s2.Length > 0 && s2[0] == '[';

			if (b1 != b2)
			{
				// Brackets are added only when exactly one side already has them. Comparison then
				// ignores case in the invariant culture, and two nulls compare equal.
				if (!b1 && s1 != null) s1 = Bracket(s1);
				if (!b2 && s2 != null) s2 = Bracket(s2);
			}

			return string.Compare(s1, s2, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
		}
		/// <summary>
		/// Removes brackets from a string that is to be used as an identifier, if any.
		/// </summary>
		/// <param name="s">String to remove brackets.</param>
		/// <returns>The unbracked string.</returns>
		internal static string Unbracket(string s)
		{
			if (s != null
				&& s.StartsWith("[") && s.EndsWith("]"))
				return s.Substring(1, s.Length - 2);
			return s;
		}
		/// <summary>
		/// Removes quotes from a string that encloses a string, for example a literal.
		/// </summary>
		/// <param name="s">String to remove quotes.</param>
		/// <returns>The unquoted string.</returns>
		internal static string Unquote(string s)
		{
			// Double quotes, single quotes and # delimiters are stripped only when the same
			// character both opens and closes a string of at least two characters.
			if (s != null
				&& s.Length >= 2
				&& ((s.StartsWith(@"""") && s.EndsWith(@""""))
				|| (s.StartsWith(@"'") && s.EndsWith(@"'"))
				|| (s.StartsWith(@"#") && s.EndsWith(@"#"))))
				return s.Substring(1, s.Length - 2);
			return s;
		}
	}
}
