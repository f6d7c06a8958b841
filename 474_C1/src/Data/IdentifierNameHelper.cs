/*
 * Name utilities for identifiers and SQL-like text. MakeUniqueName is the stateful part. It stores
 * the caller's context and consults a multicast UniqueNameHandler, registered through
 * AddUniqueNameHandler and RemoveUniqueNameHandler, passing each candidate in a
 * UniqueNameEventArgs. The static readers scan text from a position passed by reference and move
 * it past what they consumed. The remaining helpers quote, sanitize and unquote names and split
 * alias lists. All character tests go through IsIdentifierStart, IsIdentifierPart and
 * IsWhitespace.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

namespace C1.Data
{
	/// <summary>
	/// Builds unique identifier names and parses names out of SQL-like text.
	/// </summary>
	internal class IdentifierNameHelper
	{
		internal const string VendorPrefix = "C1.";
		internal const string NameKey = "Name";

		private object _context;
		private UniqueNameHandler _uniqueNameHandler;

		/// <summary>
		/// With sanitize set, each character that can't appear in an identifier, or an invalid
		/// first character, becomes "_", so "1st name" gives "_st_name". baseName stays null until
		/// the first replacement, so a valid name is used as given. An empty result becomes
		/// "Unnamed". A candidate is taken if it matches any entry in existingNames ignoring case,
		/// or if a handler refuses it; the next try is then "Order1", "Order2" and so on.
		/// </summary>
		internal string MakeUniqueName(string name, bool sanitize, ArrayList existingNames, object context)
		{
			_context = context;
			string baseName = null;
			if (sanitize)
			{
				for (int i = 0; i < name.Length; i++)
				{
					char ch = name[i];
					if (i == 0 && !IsIdentifierStart(ch) || !IsIdentifierPart(ch))
					{
						if (baseName == null)
						{
							baseName = i == 0 ? "" : name.Substring(0, i);
						}
						baseName += "_";
					}
					else if (baseName != null)
					{
						baseName += ch;
					}
				}
			}
			if (baseName == null)
			{
				baseName = name;
			}
			if (baseName.Length == 0)
			{
				baseName = "Unnamed";
			}
			name = baseName;

			bool taken = true;
			int counter = 0;
			while (taken)
			{
				taken = false;
				bool renamedByHandler = false;
				if (existingNames != null)
				{
					foreach (string existing in existingNames)
					{
						if (string.Compare(existing, name, true, CultureInfo.InvariantCulture) == 0)
						{
							taken = true;
						}
					}
				}
				// Handlers run only when existingNames had no match. While counter is still 0, a
				// refusing handler may supply a different name. If that name differs ignoring
				// case, it becomes the next candidate, again with counter 0 and isFirstAttempt
				// true. Once a counter suffix is in use, names supplied by a handler are ignored.
				if (!taken && _uniqueNameHandler != null)
				{
					UniqueNameEventArgs args = new UniqueNameEventArgs(name, _context, counter == 0);
					_uniqueNameHandler(this, args);
					taken = !args.GetAccepted();
					if (taken && counter == 0)
					{
						renamedByHandler = string.Compare(name, args.GetName(), true, CultureInfo.InvariantCulture) != 0;
						name = args.GetName();
					}
				}
				if (taken && !renamedByHandler)
				{
					counter++;
					// The suffix is always appended to baseName, never to a name a handler
					// supplied.
					name = baseName + counter.ToString(CultureInfo.InvariantCulture);
				}
			}
			return name;
		}

		/// <summary>
		/// Reads a name starting at pos, which must be inside text. If text[pos] is "[", everything
		/// up to the closing "]" is taken, with a backslash before "]" marking a literal bracket
		/// and being dropped; pos ends just past the "]". Otherwise identifier characters are read
		/// and pos stops on the first other character. For example, "[a\]b] x" returns "a]b".
		/// </summary>
		internal static string ReadBracketedName(string text, ref int pos)
		{
			string result = "";
			int start = pos;
			bool bracketed = text[pos] == '[';
			if (bracketed)
			{
				pos++;
			}
			bool closed = false;
			while (!closed && pos < text.Length)
			{
				char ch = text[pos];
				bool skip = false;
				if (bracketed)
				{
					if (ch == '\\' && pos < text.Length - 1 && text[pos + 1] == ']')
					{
						skip = true;
					}
					else if (ch == ']' && pos > start && text[pos - 1] != '\\')
					{
						closed = true;
						skip = true;
					}
				}
				if (!skip)
				{
					if (!bracketed && !IsIdentifierPart(ch))
					{
						break;
					}
					result += ch;
				}
				pos++;
			}
			return result;
		}

		internal static string ReadArgumentList(string text, ref int pos)
		{
			if (text == null || text.Length == 0)
			{
				return "";
			}
			// Nested parentheses are counted. With text "f(a(b),c)" and pos 1, the result is
			// "(a(b),c" and pos ends at 8.
			int depth = 0;
			// Scans from just after pos, which is expected to point at "(". The returned text
			// includes the opening "(" but not the matching ")", and pos is left on ")". If no ")"
			// is found, the result is empty and pos is unchanged.
			for (int i = pos + 1; i < text.Length; i++)
			{
				if (text[i] == '(')
				{
					depth++;
				}
				else if (text[i] == ')' && depth > 0)
				{
					depth--;
				}
				else if (text[i] == ')' && depth == 0)
				{
					string result = text.Substring(pos, i - pos);
					pos = i;
					return result;
				}
			}
			return "";
		}

		/// <summary>
		/// Works like ReadBracketedName, but an unbracketed item may contain spaces, and a trailing
		/// ASC or DESC word is split off. For example, "Name DESC, Id" returns "Name" with
		/// descending true and pos on the comma. For a bracketed item, the word after "]" is read
		/// as the direction and consumed, and the bracket contents are returned whole.
		/// </summary>
		internal static string ReadOrderByItem(string text, ref int pos, out bool descending)
		{
			descending = false;
			string result = "";
			int start = pos;
			bool bracketed = text[pos] == '[';
			if (bracketed)
			{
				pos++;
			}
			int lastWordStart = -1;
			bool afterSpace = true;
			bool closed = false;
			while (!closed && pos < text.Length)
			{
				char ch = text[pos];
				bool skip = false;
				if (bracketed)
				{
					if (ch == '\\' && pos < text.Length - 1 && text[pos + 1] == ']')
					{
						skip = true;
					}
					else if (ch == ']' && pos > start && text[pos - 1] != '\\')
					{
						closed = true;
						skip = true;
					}
				}
				if (!skip)
				{
					bool isSpace = IsWhitespace(ch);
					bool isPart = IsIdentifierPart(ch);
					if (!bracketed && !isPart && !isSpace)
					{
						break;
					}
					if (isPart && afterSpace)
					{
						lastWordStart = pos;
					}
					afterSpace = isSpace;
					result += ch;
				}
				pos++;
			}

			string direction = "";
			if (bracketed)
			{
				if (closed)
				{
					pos = SkipWhitespace(text, pos);
					while (pos < text.Length && IsIdentifierPart(text[pos]))
					{
						direction += text[pos];
						pos++;
					}
				}
			}
			else if (start != lastWordStart)
			{
				direction = text.Substring(lastWordStart, pos - lastWordStart).Trim();
			}

			descending = string.Compare(direction, "DESC", true) == 0;
			bool ascending = !descending && string.Compare(direction, "ASC", true) == 0;
			result = result.Trim();
			if (descending || ascending)
			{
				if (!bracketed)
				{
					result = result.Substring(0, result.Length - direction.Length).Trim();
				}
			}
			return result;
		}

		/// <summary>
		/// A position outside the text is returned as given. Otherwise the result is the index of
		/// the first non-whitespace character, or text.Length if there is none.
		/// </summary>
		internal static int SkipWhitespace(string text, int pos)
		{
			if (pos < 0 || pos >= text.Length)
			{
				return pos;
			}
			int i = pos;
			while (i < text.Length && IsWhitespace(text[i]))
			{
				i++;
			}
			return i;
		}

		internal static bool IsIdentifierStart(char ch)
		{
			return char.IsLetter(ch) || ch == '_';
		}

		internal static bool IsIdentifierPart(char ch)
		{
			return char.IsLetterOrDigit(ch) || ch == '_';
		}

		internal static bool IsWhitespace(char ch)
		{
			return char.IsWhiteSpace(ch);
		}

		/// <summary>
		/// Names that already contain openQuote or a dot are left alone, so "dbo.Orders" is never
		/// wrapped. Any other name is quoted when force is set or it isn't a plain identifier;
		/// "Order Details" with "[" and "]" becomes "[Order Details]". An empty name is wrapped
		/// only when forced.
		/// </summary>
		internal static void WrapIdentifier(ref string name, string openQuote, string closeQuote, bool force)
		{
			if (name.IndexOf(openQuote) != -1 || name.IndexOf('.') != -1)
			{
				return;
			}
			bool plain = !force;
			if (plain)
			{
				for (int i = 0; i < name.Length; i++)
				{
					if (i == 0 && !IsIdentifierStart(name[0]) || !IsIdentifierPart(name[i]))
					{
						plain = false;
						break;
					}
				}
			}
			if (!plain)
			{
				name = openQuote + name + closeQuote;
			}
		}

		/// <summary>
		/// Non-identifier characters become "_", except at index 0, where they are dropped, so "
		/// a-b" gives "a_b". An empty result falls back to CommonConst.StrAliasPrefix.
		/// </summary>
		internal static string SanitizeName(string name)
		{
			string result = "";
			for (int i = 0; i < name.Length; i++)
			{
				if (!IsIdentifierPart(name[i]))
				{
					if (i > 0)
					{
						result += '_';
					}
				}
				else
				{
					result += name[i];
				}
			}
			if (result.Length == 0)
			{
				result = CommonConst.StrAliasPrefix;
			}
			return result;
		}

		/// <summary>
		/// Strips one matching pair of single or double quotes, so "'abc'" gives abc. Text with
		/// mismatched quotes, or shorter than two characters, is returned unchanged.
		/// </summary>
		internal static string UnquoteText(string text)
		{
			string result = text;
			if (result.Length >= 2)
			{
				char quote = text[0];
				if (quote == '\'' || quote == '"')
				{
					if (quote == text[text.Length - 1])
					{
						result = text.Substring(1, text.Length - 2);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The first comma-separated part is stored under NameKey. Every part that splits into
		/// exactly two pieces on "=" adds a key and a value with its quotes removed. For example,
		/// "Orders, Alias='O'" gives Name=Orders and Alias=O. Null text yields an empty collection,
		/// and an exception keeps whatever was added before it.
		/// </summary>
		internal static NameValueCollection ParseAliasList(string text)
		{
			NameValueCollection result = new NameValueCollection();
			try
			{
				if (text != null)
				{
					string[] parts = text.Split(',');
					result.Add(NameKey, parts[0].Trim());
					for (int i = 0; i < parts.Length; i++)
					{
						string[] pair = parts[i].Split('=');
						if (pair.Length == 2)
						{
							result.Add(pair[0].Trim(), UnquoteText(pair[1].Trim()));
						}
					}
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// Handlers combine into one multicast delegate that shares a single args object.
		/// MakeUniqueName reads the accepted flag and the name after all handlers have run, so a
		/// later handler can override an earlier one.
		/// </summary>
		internal void AddUniqueNameHandler(UniqueNameHandler handler)
		{
			_uniqueNameHandler += handler;
		}

		internal void RemoveUniqueNameHandler(UniqueNameHandler handler)
		{
			_uniqueNameHandler -= handler;
		}
	}
}
