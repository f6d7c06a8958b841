/*
 * Turns an inline style string such as "color: red; width:10px" into a table of property names and
 * trimmed values. Callers can then read, set and remove entries, and ToString writes them back.
 * Keys are lowercased on every access, so lookups ignore case.
 */
using System;
using System.Collections;
using System.Text;

namespace Presentation.Win.Xhtml
{
	/// <summary>
	/// Parses and rebuilds the content of an inline style attribute.
	/// </summary>
	internal class StyleAttributeParser
	{
		private Hashtable values;

		public StyleAttributeParser(string style)
		{
			values = new Hashtable();
			if (string.IsNullOrEmpty(style))
				return;
			foreach (string declaration in style.Split(new char[] { ';' }))
				ParseDeclaration(declaration);
		}

		public string GetValue(string key)
		{
			return (string)values[key.ToLowerInvariant()];
		}

		public void SetValue(string key, string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				RemoveKey(key.ToLowerInvariant());
				return;
			}
			values[key.ToLowerInvariant()] = value;
		}

		public void ParseDeclaration(string declaration)
		{
			if (string.IsNullOrEmpty(declaration))
				return;
			// Splitting only at the first colon keeps colons inside values. For example,
			// "background:url(a:b)" gives key "background" and value "url(a:b)". Text with no
			// colon is ignored.
			string[] parts = declaration.Split(new char[] { ':' }, 2);
			if (parts.Length != 2)
				return;
			string key = parts[0].ToLowerInvariant().Trim();
			string value = parts[1].Trim();
			if (string.IsNullOrEmpty(key))
			{
				RemoveKey(key);
				return;
			}
			// A later declaration of the same property overwrites the earlier one.
			values[key] = value;
		}

		public bool ContainsKey(string key)
		{
			return values.ContainsKey(key.ToLowerInvariant());
		}

		public void RemoveKey(string key)
		{
			if (ContainsKey(key))
				values.Remove(key.ToLowerInvariant());
		}

		public ICollection GetKeys()
		{
			return values.Keys;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Hashtable order is not defined, so the output order may differ from the input. Empty
			// values are skipped, and each declaration ends with ';'.
			foreach (DictionaryEntry entry in values)
			{
				if (!string.IsNullOrEmpty((string)entry.Value))
					sb.Append(string.Concat((string)entry.Key, ":", (string)entry.Value, ";"));
			}
			return sb.ToString();
		}
	}
}
