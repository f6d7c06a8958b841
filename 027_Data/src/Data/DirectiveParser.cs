/*
 * Reads names, argument lists and sort columns from directive text, turns strings into
 * identifiers, and builds unique names. The static readers take the text and an index by reference
 * and move the index to where reading stopped, so calls can be chained with SkipWhitespace.
 * CreateUniqueName checks a candidate against a list and then lets NameRequested subscribers
 * accept or reject it, retrying with numeric suffixes.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Web.UI.Design.WebControls;
using System.Data.SqlClient;
using C1.Data.InternalImpl;
using System.Web.UI.WebControls;
using System.Globalization;
using ADODB;

namespace C1.Data
{
	/// <summary>
	/// Utilities class contains common methods.
	/// </summary>
	internal class DirectiveParser
	{
		internal const string Prefix = "C1.";
		internal const string NameKey = "Name";
		
		private object info; 

		/// <summary>
		/// Gets a valid code identifier for use in CodeDom expressions from a string. 
		/// </summary>
		/// <param name="value">Original name.</param>
		/// <param name="checkValidCodeName">Check whether the name is a valid code identifier
		/// and replace invalid characters with a underline character</param>
		/// <param name="existedNames"></param>
		/// <param name="info">Additional information for checking whether the name is existed</param>
		/// <returns></returns>
		internal string CreateUniqueName(string value, bool checkValidCodeName, ArrayList existedNames, object info)
		{
			// Kept so each NameRequested round can hand it on as DataEventArgs.Value.
			this.info = info;
			string tmp = null;
			int i;
			char c;
			if (checkValidCodeName)
			{
				for (i = 0; i < value.Length; i++)
				{
					c = value[i];
					// Because && binds tighter, this reads as (first char not a valid start) or
					// (any char not a valid part); tmp stays null until the first bad character,
					// then takes the prefix before it, so "1a b" becomes "_a_b".
					if (i == 0 && !IsIdentifierStart(c) || !IsIdentifierPart(c))
					{
						if (tmp == null)
							tmp = i == 0 ? "" : value.Substring(0, i);

						tmp += "_";
					}
					else
					{
						if (tmp != null)
							tmp += c;
					}
				}
			}

			if (tmp == null)
				tmp = value;

			if (tmp.Length == 0)
				tmp = "Unnamed";

			value = tmp;

			bool flag = true;
			int iNewIndex = 0;
			// Each round rejects a name matching any entry in existedNames, ignoring case;
			// otherwise handlers decide.
			while(flag)
			{
				flag = false;

				bool bDuplicated = false;

				// Check conflicting name in the existedNames collection to avoid duplicated code names
				if (existedNames != null)
				{
					foreach(string n in existedNames)
					{
						if (String.Compare(n, value, true, CultureInfo.InvariantCulture) == 0)
							flag = true;
					}
				}

				if (!flag && this.NameRequested != null)
				{
					DataEventArgs naea = new DataEventArgs(value, this.info, (iNewIndex == 0));
					this.NameRequested(this, naea);
					flag = !naea.Accepted;

					if (flag && iNewIndex == 0)
					{
						// Only before any suffix is added may a handler replace the name; a
						// case-insensitively different proposal is retried as is, without a
						// number.
						bDuplicated = (String.Compare(value, naea.Name, true, CultureInfo.InvariantCulture) != 0);
						value = naea.Name;
					}
				}

				// The counter goes onto the cleaned base name, so "Orders" becomes "Orders1", then
				// "Orders2", never "Orders12".
				if (flag && !bDuplicated)
					value = tmp + (++iNewIndex).ToString(CultureInfo.InvariantCulture);
			}
			return value;
		}

		internal static string ReadName(string text, ref int index)
		{
			string str = "";
			int n = index;
			// Inside brackets "\]" yields "]" and the closing bracket is skipped; for "[a\]b] x"
			// at 0 the result is "a]b" with index 6.
			bool bracket = text[index] == '[';
			if (bracket) index++;
			bool end = false;
			while(!end && index < text.Length)
			{
				char c = text[index];
				if (bracket)
				{
					if (c == '\\' && index < text.Length - 1 && text[index + 1] == ']')
						goto stepAhead;
					else if (c == ']' && index > n && text[index - 1] != '\\')						
					{
						end = true;						
						goto stepAhead;
					}
				}
				// Without brackets reading stops at the first non-identifier character, leaving
				// index on it.
				if (!bracket && !IsIdentifierPart(c)) break;
				str += c; 
stepAhead: 
				index++;
			}
			return str;
		}

		internal static string ReadArgumentList(string text, ref int index)
		{
			if (text == null || text.Length == 0) return "";
			// Expects index on an opening parenthesis; for "f(a,(b))" at 1 it returns "(a,(b)" and
			// leaves index on the final ')'.
			string sub = text.Substring(index);
			int deep = 0;
			for(int i = index+1; i < text.Length; i++)
			{
				if (text[i] == '(') 
					deep ++;
				else if (text[i] == ')' && deep > 0) 
					deep --;
				else if (text[i] == ')' && deep == 0)
				{
					string res = text.Substring(index, i - index);
					index = i;
					return res;
				}
			}
			// With no matching ')' it returns empty and index is unchanged.
			return "";
		}
	
		internal static string ReadColumnName(string text, ref int index, out bool desc)
		{
			desc = false;
			string str = "";
			int n = index;
			bool bracket = text[index] == '[';
			if (bracket) index++;
			int start = -1;
			bool last = true;
			bool end = false;
			while(!end && index < text.Length)
			{
				char c = text[index];
				if (bracket)
				{
					if (c == '\\' && index < text.Length - 1 && text[index + 1] == ']')
						goto stepAhead;
					else 
						if (c == ']' && index > n && text[index - 1] != '\\')						
					{
						end = true;						
						goto stepAhead;
					}
				}
				bool white = IsWhiteSpace(c); 
				bool ch = IsIdentifierPart(c);
				if (!bracket && !ch && !white) break; 
				if (ch)
				{
					// start marks where the latest word begins, so after the loop it points at the
					// last word.
					if (last) start = index;
				}
				last = white;
				str += c; 
stepAhead: 
				index++;
			}
			string m = "";
			if (!bracket)
			{
				// A last word is taken as the sort keyword only when it is not the first word;
				// "Name DESC" gives m "DESC".
				if (n != start)
					m = text.Substring(start, index - start).Trim();
			}
			else
				if(end)
			{
				// For a bracketed name the keyword is the identifier after ']', and index moves
				// past it.
				index = SkipWhitespace(text, index);
				while(index < text.Length && IsIdentifierPart(text[index]))
				{
					m += text[index];
					index++;
				}
			}
			desc = (String.Compare(m, "DESC", true) == 0);
			bool asc = !desc && (String.Compare(m, "ASC", true) == 0);
			str = str.Trim();
			if(desc || asc)
			{
				// Only unbracketed text holds the keyword inside str, so "Name DESC" is trimmed to
				// "Name".
				if(!bracket)
					str = str.Substring(0, str.Length - m.Length).Trim();
			}
 			return str;
		}

		internal static int SkipWhitespace(string text, int index)
		{
			if (index < 0 || index >= text.Length) return index;
			int i = index;
			for (; i < text.Length && IsWhiteSpace(text[i]); i++) ;
			return i;
		}

		internal static bool IsIdentifierStart(char c)
		{
			return Char.IsLetter(c) || c == '_';
		}

		internal static bool IsIdentifierPart(char c)
		{
			return Char.IsLetterOrDigit(c) || c == '_';
		}

		internal static bool IsWhiteSpace(char c)
		{
			return Char.IsWhiteSpace(c);
		}

		internal static void WrapIfNotIdentifier(ref string name, string start, string end, bool SingleWord)
		{			
			// Names already holding the opening delimiter or a dot are left as is.
			if (name.IndexOf(start) != -1) return;

			if (name.IndexOf('.') != -1) return;

			// SingleWord forces wrapping; otherwise only non-identifiers are wrapped, as "Order
			// Details" to "[Order Details]" with bracket delimiters.
			bool wd = !SingleWord;
			if(wd)
			{
				for (int i = 0; i < name.Length; i++)
				{
					if (i == 0 && !IsIdentifierStart(name[0]) || !IsIdentifierPart(name[i]))
					{
						wd = false;
						break;
					}
				}
			}
			if(!wd)
				name = start + name + end;
		}

		internal static string ToIdentifier(string value)
		{
			string tmp = "";
			for (int i = 0; i < value.Length; i++)
			{
				bool ch = IsIdentifierPart(value[i]);
				if (!ch) 
				{
					// A leading bad character is dropped and later ones become '_', so " 1 a"
					// gives "1_a"; digits may lead.
					if (i > 0)
						tmp += '_';
					continue;
				}
				tmp += value[i];
			}
			if (tmp.Length == 0) tmp = CommonConst.StrAliasPrefix;
			return tmp;
		}

		internal static string Unquote(string value)
		{
			string res = value;
			if (res.Length >= 2)
			{
				char c = value[0];
				// Quotes are removed only when both ends hold the same quote character.
				if ((c == '\'') || (c == '\"'))
					if (c == value[value.Length - 1])
						res = value.Substring(1, value.Length - 2);
			}
			return res;
		}

		internal static NameValueCollection ParseSettings(string name)
		{
			NameValueCollection nvc = new NameValueCollection();

			try
			{
				if (name != null)
				{
					string[] nvs = name.Split(new char[] {','});
					// The first comma segment, trimmed, is always stored under Name; every segment
					// with exactly one '=' also adds a pair, so "Orders, Sort='Id'" gives
					// Name=Orders and Sort=Id.
					nvc.Add(NameKey, nvs[0].Trim());

					for (int i = 0; i < nvs.Length; i++)
					{
						string[] sn = nvs[i].Split(new char[] {'='});
						if (sn.Length == 2)
							nvc.Add(sn[0].Trim(), DirectiveParser.Unquote(sn[1].Trim()));
					}
				}
			}
			catch
			{
			}

			return nvc;
		}

		#region Events

		/// <summary>
		/// Raised by CreateUniqueName for a candidate that no existedNames entry matches.
		/// </summary>
		internal event DataEventHandler NameRequested;

		#endregion

		
	}
}
