/*
 * Builds and parses the identifiers used in names, sort expressions and option strings.
 * GenerateUniqueName sanitizes a proposed name, then appends numbers until neither the exclusion
 * list nor the registered name-request handlers reject it; handlers are added and removed through
 * AddNameRequestHandler and RemoveNameRequestHandler and get a UniqueNameEventArgs for each
 * candidate. The static readers take a string and a position passed by ref, consume one token and
 * leave the position where scanning stopped, so a caller such as KeyIndex.SetSort can loop over a
 * list.
 */
using System;
using System.Collections;
using System.Globalization;

namespace C1.Data
{
	internal class IdentifierHelper
	{
		/// <summary>
		/// The source is kept in a field and handed to each handler as the event's Value.
		/// </summary>
		internal string GenerateUniqueName(string name, bool defValue, ArrayList exclude, object source)
		{
			this.source = source;
			string reason  = null;

			// First replace all invalid characters in the user input:
			if (defValue) 
			{
				// When defValue is set, each character that cannot appear at its position becomes
				// '_'; reason stays null until the first replacement, so a valid name is used
				// unchanged. E.g. "1st name" becomes "_st_name".
				for (int ii=0; ii<name.Length; ii++) 
				{
					char c = name[ii];
					if ((ii == 0 && !IsIdentifierStart(c)) || !IsIdentifierPart(c)) 
					{
						if (reason == null) 
						{
							reason = ii == 0 ? "" : name.Substring(0, ii);
						}
						reason += '_';
					} 
					else if (reason != null) 
					{
						reason += c;
					}
				}
			}

			// Replacing empty
			if (reason == null) 
			{
				reason = name;
			}
			// An empty result, sanitized or not, becomes "Unnamed".
			if (reason.Length == 0) 
			{
				reason = "Unnamed";
			}

			// Fix to valid value
			name = reason;

			// And if exclude the name has been specified, ensure that it is unique:
			bool repeat = true;

			int uniqueIndex = 0;

			// Each pass tests the current candidate; reason keeps the base name, so numbers are
			// appended to it and never to an earlier numbered candidate. E.g. base "Orders" with
			// exclude {"orders", "Orders1"} yields "Orders2", since the comparison ignores case.
			while (repeat) 
			{
				repeat = false;

				bool forceNumber = false;

				if (exclude != null) 
				{
					foreach (string n in exclude) 
					{
						if (string.Compare(n, name, true, CultureInfo.InvariantCulture) == 0) 
						{
							repeat = true;
						}
					}
				}
				// Handlers are asked only when the exclusion list let the name pass; a handler
				// rejects by clearing Accepted.
				if (!repeat && schemaChecker != null) 
				{
					UniqueNameEventArgs e = new UniqueNameEventArgs(name, this.source, uniqueIndex == 0);
					schemaChecker(this, e);
					repeat = !e.Accepted;

					// force numer identifier for name to unique (only first time)
					if (repeat && uniqueIndex == 0) 
					{
						// On the first rejection a handler may propose another name; if it differs
						// ignoring case, that name is tested as is on the next pass instead of
						// getting a number. Later numbering still builds on reason.
						forceNumber = string.Compare(name, e.Name, true, CultureInfo.InvariantCulture) != 0;
						name = e.Name;
					}
				}
				if (repeat && !forceNumber) 
				{
					name = reason + (++uniqueIndex).ToString(CultureInfo.InvariantCulture);
				}
			}
			return name;
		}

		internal static string ReadIdentifier(string s, ref int pos) 
		{
			string tokenString = "";
			int startPos = pos;

			// A leading '[' starts an escaped name that may hold any characters; inside it \]
			// yields a literal ']', and the first unescaped ']' ends the scan, e.g. [a\]b] reads
			// as a]b with pos after the bracket. Unbracketed, the scan stops on the first
			// non-identifier character.
			bool escapeName = (s[pos] == '[');
			if (escapeName) pos++;

			bool finishScan = false;
			while (!finishScan && pos < s.Length) 
			{
				char c = s[pos];
				bool skip = false;

				if (escapeName) 
				{ 
					if ((c == '\\' && pos < s.Length-1 && s[pos+1] == ']'))
						skip = true;
					else if (c == ']' && pos > startPos && s[pos-1] != '\\') 
					{		
						finishScan = true;
						skip = true;
					}
				}

				if (!skip)
				{
					if ((escapeName == false) && (IsIdentifierPart(c) == false))
						break;

					tokenString += c;
				}

				pos++;
			}
			return tokenString;
		}

		internal static string ReadArgumentList(string expression, ref int pos) 
		{
			// pos is expected on the opening character; nested parentheses are counted and the
			// scan stops at the ')' closing it. The result runs from pos up to that ')', including
			// the character at pos, and pos is left on the ')'. E.g. f(a,(b)) with pos 1 returns
			// (a,(b) and sets pos to 7. With no closing ')' the result is empty and pos is
			// unchanged.
			if (expression == null || expression.Length == 0)
				return "";

			// Remember end of params
			int brackets = 0;
			for (int i = pos+1; i < expression.Length; i++) 
			{
				// if found open brackets, increase counter (for inner brackets)
				if (expression[i] == '(') 
				{
					brackets++; continue;
				}
				// if found close brackets and count of previus inner
				// brakets is greater 0, than decrease counter
				if (expression[i] == ')' && brackets > 0) 
				{
					brackets--; continue;
				}
				// if found close brackets and all inner brakets is
				// closed, than is end od param, exit
				if (expression[i] == ')' && brackets == 0) 
				{
					string sret = expression.Substring(pos, i-pos);
					pos = i; 
					return sret;
				}
			}
			return "";
		}

		internal static string ReadSortExpression(string s, ref int pos, out bool desc) 
		{
			desc = false;
			string tokenString = "";
			int startPos = pos;

			// Reads one sort item: a column name, bracketed or not, optionally followed by ASC or
			// DESC, stopping at any other character such as a comma.
			bool escapeName = (s[pos] == '[');
			if (escapeName) pos++;

			// Tracks where the most recent word began, so the last word can be tested as a
			// direction keyword.
			int lastCharacterPos = -1;
			bool lastCharacterWhite = true;

			bool finishScan = false;
			while (!finishScan && pos < s.Length) 
			{
				char c = s[pos];
				bool skip = false;

				if (escapeName) 
				{ 
					if ((c == '\\' && pos < s.Length-1 && s[pos+1] == ']'))
						skip = true;
					else if (c == ']' && pos > startPos && s[pos-1] != '\\') 
					{
						finishScan = true;
						skip = true;
					}
				}

				if (!skip)
				{
					bool isWhite = IsBlank(c);
					bool isRest = IsIdentifierPart(c);

					if (!escapeName && !isRest && !isWhite)
						break;

					if (isRest) 
					{
						if (lastCharacterWhite) lastCharacterPos = pos;
					} 

					lastCharacterWhite = isWhite;

					tokenString += c;
				}
				pos++;
			}
			string token = "";
			// For a bracketed name the direction word follows the closing bracket, e.g. [Order
			// Date] desc gives Order Date with desc set.
			if (escapeName) 
			{
				if (finishScan) 
				{
					pos = SkipWhitespace(s, pos);
					while (pos < s.Length && IsIdentifierPart(s[pos])) 
					{
						token += s[pos];
						pos++;
					}
				}

			} 
			else if (startPos != lastCharacterPos) 
			{
				// A one-word unbracketed item has no direction; otherwise the last word is the
				// candidate. E.g. Name DESC, Id gives token DESC, so Name is returned with desc
				// true and pos left on the comma.
				token = s.Substring(lastCharacterPos, pos-lastCharacterPos).Trim();
			}
			// Keywords match regardless of case; any other trailing word stays part of the
			// returned name.
			desc = (string.Compare(token, "DESC", true) == 0);

			bool asc = (!desc && string.Compare(token, "ASC", true) == 0);

			tokenString = tokenString.Trim();
			if (desc || asc) 
			{
				if (!escapeName) 
				{
					tokenString = tokenString.Substring(0, tokenString.Length-token.Length).Trim();
				}
			}
			return tokenString;
		}

		internal static int SkipWhitespace(string s, int pos) 
		{
			// An out-of-range position comes back unchanged; otherwise the result is the first
			// non-whitespace index, or the length of s.
			if (pos < 0 || pos >=s.Length) 
				return pos;

			int ret = pos; 
			while (ret < s.Length && IsBlank(s[ret])) 
				ret++;

			return ret;
		}

		internal static bool IsIdentifierStart(char c) 
		{
			return char.IsLetter(c) || c == '_';
		}

		internal static bool IsIdentifierPart(char c) 
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}
		internal static bool IsBlank(char c) 
		{
			return char.IsWhiteSpace(c);
		}
		internal static void QuoteIfNeeded(ref string name, string leftBracket,string rightBracket, bool forceBracket) 
		{
			// A name that already contains the left bracket, or contains a dot, is returned
			// unchanged, even with forceBracket.
			if (name.IndexOf(leftBracket) != -1) 
			{
				// is already quoted by callee.
				return;
			}
			if (name.IndexOf('.') != -1) 
			{
				return;
			}
            
			// quick scan if all are valid identifier
			bool ok = !forceBracket;
			// forceBracket always wraps; without it only a name that is not a valid identifier is
			// wrapped, e.g. Order Date becomes [Order Date] with brackets [ and ].
			if (ok) 
			{
				for (int i=0; i<name.Length; i++) 
				{
					if ((i == 0 && !IsIdentifierStart(name[0])) || !IsIdentifierPart(name[i])) 
					{
						ok = false; break;
					}
				}
			}
			// quote only not a valid identifier
			if (!ok) 
			{
				name = leftBracket + name + rightBracket;
			}
            
		}

		internal static string ToIdentifier(string name) 
		{
			string sRet = "";
			// Invalid characters become '_' except at index 0, where they are dropped; a leading
			// digit is kept. E.g. #My Col becomes My_Col, and a name with no valid characters
			// becomes the alias prefix.
			for (int n=0; n < name.Length; n++)
			{
				bool ok = IsIdentifierPart(name[n]);
				if (ok == false)
				{
					if (n > 0) sRet += '_';
				}
				else
				{
					sRet += name[n];
				}
			}
			if (sRet.Length == 0) sRet = CommonConst.StrAliasPrefix;
   
			return sRet;
		}

		internal static string Unquote(string s) 
		{
			string sRet = s;
			if (sRet.Length >= 2) 
			{
				char t = s[0];
				// Only a matching pair of single or double quotes at both ends is removed: 'abc'
				// becomes abc, while a string opened with ' and closed with " is left as is.
				if ((t == '\'' || t == '"') && t == s[s.Length-1]) 
				{
					sRet = s.Substring(1, s.Length-2);
				}
			}
			return sRet;
		}

		internal static System.Collections.Specialized.NameValueCollection ParseOptions(string s) 
		{
			System.Collections.Specialized.NameValueCollection nameValues = new System.Collections.Specialized.NameValueCollection();
			try 
			{
				if (s != null) 
				{
					// The first comma-separated segment, trimmed, is stored under Name; every
					// segment with exactly one '=' is also added as a key and unquoted value. E.g.
					// Orders, Alias='O' gives Name=Orders and Alias=O. Null input returns an empty
					// collection, and an exception keeps whatever was added before it.
					string[] aliases = s.Split(new char[] {','});
					nameValues.Add("Name", aliases[0].Trim());
					for (int i=0; i<aliases.Length; i++) 
					{
						string[] nameValue = aliases[i].Split(new char[] {'='});
						if (nameValue.Length == 2) 
						{
							nameValues.Add(nameValue[0].Trim(), Unquote(nameValue[1].Trim())); 
						}
					}
				}
			}
			catch {}
			return nameValues;
		}

		private object source;
		/// <summary>
		/// Multicast delegate of name-request handlers; all of them receive the same event args, so
		/// each sees changes made by earlier ones.
		/// </summary>
		private ItemChangedEventHandler schemaChecker;

		internal const string NamePrefix = "C1.";
		/// <summary>
		/// Matches the key under which ParseOptions stores the first segment.
		/// </summary>
		internal const string NameKey = "Name";

		internal void AddNameRequestHandler(ItemChangedEventHandler value)
		{
			schemaChecker = (ItemChangedEventHandler)System.Delegate.Combine(schemaChecker, value);
		}

		internal void RemoveNameRequestHandler(ItemChangedEventHandler value)
		{
			schemaChecker = (ItemChangedEventHandler)System.Delegate.Remove(schemaChecker, value);
		}
	}
}
