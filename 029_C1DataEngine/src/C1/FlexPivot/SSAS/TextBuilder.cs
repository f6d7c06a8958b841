using System;
using System.Text;
using System.Globalization;

namespace C1.FlexPivot.SSAS {
	/// <summary>
	/// Provides simplified methods for building textual sequence parts.
	/// Useful for building expressions.
	/// Exposes efficient implicit conversion to string.
	/// </summary>

	sealed class TextBuilder {
		private readonly StringBuilder _text = new StringBuilder();

		/// <summary>
		/// Gets the underlying text.
		/// </summary>
		/// <returns>
		/// A string value that represents the text.
		/// </returns>
		public override string ToString() {
			return _text.ToString();
		}

		/// <summary>
		/// Gets the length of the underlying text.
		/// </summary>
		public int Length {
			get { return _text.Length; }
		}

		/// <summary>
		/// Determines whether the contents of this instance is the empty string ("").
		/// </summary>
		public bool IsEmpty {
			get { return _text.Length == 0; }
		}

		/// <summary>
		/// Appends text to a underlying string of text after inserting delimiter between, when needed.
		/// </summary>
		/// <param name="separator">Delimiter to insert at beginning of text. If appending to empty string, no delimiter is inserted.</param>
		/// <param name="parts">Text parts to append. Appends text exactly as passed. No need to include delimiter in text parts.</param>
		public TextBuilder JoinToList(string separator, params string[] parts) {
			// The separator is inserted after the parts are appended, so it is added only when the
			// list was non-empty before and the new parts added text.
			int positionOfInsert = _text.Length;
			foreach (string part in parts) { _text.Append(part); }
			// If mid list append, insert the separator.
			if (positionOfInsert > 0 && positionOfInsert < _text.Length) { _text.Insert(positionOfInsert, separator); }
			return this;
		}

		/// <summary>
		/// Appends text to a underlying string of text after inserting delimiter between, when needed.
		/// </summary>
		/// <param name="item">Item to append.</param>
		public TextBuilder JoinToList(string item) {
			JoinToList(",", item);
			return this;
		}

		/// <summary>
		/// Appends text to a string of text after inserting delimiter between, when needed.
		/// </summary>
		/// <param name="list">Target string to append text to.</param>
		/// <param name="item">Text to append.</param>
		/// <returns>String of text after text is appended.</returns>
		/// <remarks>
		/// This method uses a comma as the delimiter.
		/// </remarks>
		public static string AppendToList(string list, string item) {
			// An empty item leaves the list unchanged, so no stray comma is added.
			if (item.Length != 0) {
				StringBuilder builder = new StringBuilder();
				builder.Append(list);
				if (list.Length != 0) { builder.Append(','); }
				builder.Append(item);
				return builder.ToString();
			}
			else {
				return list;
			}
		}

		/// <summary>
		/// Appends text to a string of text after inserting delimiter between, when needed.
		/// </summary>
		/// <param name="list">Target string to append text to.</param>
		/// <param name="item">Text to append.</param>
		/// <param name="separator">Delimiter to insert at beginning of text. If appending to empty string, no delimiter is inserted.</param>
		/// <returns>String of text after text is appended.</returns>
		public static string AppendToList(string list, string item, string separator) {
			if (item.Length != 0) {
				StringBuilder builder = new StringBuilder();
				builder.Append(list);
				if (list.Length != 0) { builder.Append(separator); }
				builder.Append(item);
				return builder.ToString();
			}
			else {
				return list;
			}
		}

		/// <summary>
		/// Appends text to a underlying string of text.
		/// </summary>
		/// <param name="items">Items to append. Does not delimit them.</param>
		public TextBuilder Append(params string[] items) {
			foreach (string text in items) { _text.Append(text); }
			return this;
		}

		/// <summary>
		/// Appends text with formatting to a underlying string of text.
		/// </summary>
		/// <param name="format">Format string. Uses format string conventions that apply to standard framework types.</param>
		/// <param name="args">Arguments to fill into format expression.</param>
		public TextBuilder AppendFormat(string format, params object[] args) {
			// Invariant culture keeps numbers and dates in formatted query text independent of the
			// user's locale.
			return Append(string.Format(CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Concatenates text as passed.
		/// </summary>
		/// <param name="items">Text parts to join. No delimiters are inserted.</param>
		/// <returns>
		/// The joined string of text.
		/// </returns>
		public static string Concatenate(params string[] items) {
			StringBuilder textBuilder = new StringBuilder();
			foreach (string item in items) { textBuilder.Append(item); }
			return textBuilder.ToString();
		}

		/// <summary>
		/// Appends text to a underlying string of text.
		/// Inserts delimiter as needed to denote item boundaries.
		/// </summary>
		/// <param name="separator">
		/// Value to use to delimit items.
		/// </param>
		/// <param name="items">
		/// Items to append. Each will be separated with a delimiter.
		/// </param>
		/// <returns>
		/// A reference to <c>this</c>.
		/// </returns>
		public TextBuilder AppendList(char separator, params string[] items) {
			bool isFirstItem = true;
			foreach (string item in items) {
				// Empty items are skipped entirely, so "a","","b" with ',' gives "a,b".
				if (item.Length != 0) {
					if (!isFirstItem) { _text.Append(separator); }
					_text.Append(item);
					isFirstItem = false;
				}
			}
			return this;
		}

		public TextBuilder AppendList(params string[] items) {
			bool isFirstItem = true;
			foreach (string item in items) {
				if (item.Length != 0) {
					if (!isFirstItem) { _text.Append(","); }
					_text.Append(item);
					isFirstItem = false;
				}
			}
			return this;
		}

		/// <summary>
		/// Builds a list from the specified non-empty string items putting a comma between them.
		/// </summary>
		/// <param name="items">Items to build list from. Ignores empty string items.</param>
		public static string BuildList(params string[] items) {
			StringBuilder list = new StringBuilder();
			bool firstItem = true;
			foreach (string item in items) {
				if (item.Length != 0) {
					if (!firstItem) { list.Append(','); }
					list.Append(item);
					firstItem = false;
				}
			}

			return list.ToString();
		}

		/// <summary>
		/// Builds a list of non-empty string items, and if not empty wraps it in the specified prefix and suffix.
		/// </summary>
		/// <param name="prefix">String to place before list, if list is not empty.</param>
		/// <param name="suffix">String to place after list, if list is not empty.</param>
		/// <param name="items">Items to put into list. Empty string items are skipped.</param>
		/// <returns>
		/// A reference to <c>this</c>.
		/// </returns>
		public TextBuilder AppendWrappedList(string prefix, string suffix, params string[] items) {
			// The prefix goes in at the position where this list began, not at the start of the
			// whole text.
			int positionOfPrefix = _text.Length;
			int count = 0;
			foreach (string item in items) {
				if (item.Length != 0) {
					if (count > 0) { _text.Append(','); }
					_text.Append(item);
					count++;
				}
			}
			// Nothing at all is written, not even the prefix or suffix, when every item is empty.
			if (count > 0) {
				_text.Insert(positionOfPrefix, prefix);
				_text.Append(suffix);
			}
			return this;
		}

		/// <summary>
		/// Builds a list from the specified non-empty string items putting a comma between them and wrapping the entire list in the specified prefix and suffix.
		/// </summary>
		/// <param name="prefix">String to place before list, if list is not empty.</param>
		/// <param name="sufix">String to place after list, if list is not empty.</param>
		/// <param name="items">Items to build list from. Items that are an empty string are skipped.</param>
		public static string BuildWrappedList(string prefix, string sufix, params string[] items) {
			StringBuilder list = new StringBuilder();
			int count = 0;
			foreach (string item in items) {
				if (item.Length != 0) {
					if (count > 0) { list.Append(','); }
					list.Append(item);
					count++;
				}
			}

			if (count > 0) {
				list.Insert(0, prefix);
				list.Append(sufix);
			}

			return list.ToString();
		}

		/// <summary>
		/// Wraps the existing text in the specified prefix and suffix if not empty.
		/// </summary>
		/// <param name="prefix">String to place before text.</param>
		/// <param name="suffix">String to place after text.</param>
		/// <returns>
		/// A reference to <c>this</c>.
		/// </returns>
		public TextBuilder Wrap(string prefix, string suffix) {
			// Empty text stays empty, which callers rely on to leave out missing clauses.
			if (_text.Length > 0) {
				_text.Insert(0, prefix);
				_text.Append(suffix);
			}
			return this;
		}

		/// <summary>
		/// Surrounds the specified text with the specified <paramref name="prefix"/> and <paramref name="suffix"/> strings
		/// if the text is not an empty string.
		/// </summary>
		/// <param name="prefix">The prefix.</param>
		/// <param name="text">The text.</param>
		/// <param name="suffix">The suffix.</param>
		public static string Wrap(string prefix, string text, string suffix) {
			// Prefix and suffix are dropped for empty text, so Wrap("(", "", ")") gives "".
			if (text.Length == 0) {
				return string.Empty;
			}
			return prefix + text + suffix;
		}

		/// <summary>
		/// Escapes a provided string to treat it as a valid string literal by surrounding it with quotes and by doubling
		/// the quote characters inside it.
		/// </summary>
		/// <param name="text">
		/// The string to be escaped. If <c>null</c>, <c>null</c> is returned.
		/// </param>
		/// <param name="quoteChar">The string literal quote character.</param>
		/// <returns>
		/// The corresponding string literal (including escapes).
		/// </returns>
		/// <remarks>
		/// This method doubles any quote characters in the string.
		/// </remarks>
		public static string Enquote(string text, string quoteChar) {
			if (text == null) {
				return null;
			}
			else {
				// Doubles the quote inside the text, so ab"c with " gives "ab""c".
				return quoteChar + text.Replace(quoteChar, quoteChar + quoteChar) + quoteChar;
			}
		}

		/// <summary>
		/// Converts a <see cref="TextBuilder"/> to the <see cref="string"/> with the text in it.
		/// </summary>
		/// <param name="textBuilder">the <see cref="TextBuilder"/>.</param>
		/// <returns>The string containing text.</returns>
		public static implicit operator string(TextBuilder textBuilder) {
			// Lets a TextBuilder be returned or passed wherever a string is expected; a null
			// builder throws here.
			return textBuilder.ToString();
		}
	}
}
