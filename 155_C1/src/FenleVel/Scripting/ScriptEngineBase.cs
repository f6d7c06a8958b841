/*
 * Engines derive from this base. Its Calculate and Execute reject empty scripts and scripts the
 * subclass reports as failed before delegating to the subclass. Format expands a template by
 * evaluating each expression found between the document's open and close tag strings, copying all
 * other text. The document's escape string marks delimiters that are meant literally.
 */
using System;
using System.Text;

using C1.FenleVel;

using C1.FenleVel.DataBinding;

namespace C1.FenleVel.Scripting {
	internal abstract class ScriptEngineBase {
		protected abstract bool InternalCalculate(string expressionText, IScriptContext context, out object value, out DependenciesEnum dependencies);

		protected abstract void InternalExecute(string script, IScriptContext context);

		/// <summary>
		/// Nothing is added unless the document sets AddWarningsWhenErrorInScript.
		/// </summary>
		protected internal void AddWarning(C1PrintDocument doc, IDocumentLocation documentLocation, string script, string errorMessage)
		{
			if (!doc.AddWarningsWhenErrorInScript)
				return;
			doc.AddWarning(GenerateErrorEnum.Scripting, documentLocation, 
				string.Format(C1.FenleVel.Localization.Strings.Script.Errors.InvalidExpression2, script, errorMessage));
		}

		protected virtual bool IsScriptWrong(string expression, IScriptContext context) {
			return false;
		}

		internal IScriptContext CurrentScriptContext
		{
			get
			{
				return _currentScriptContext;
			}
			set
			{
				_currentScriptContext = value;
			}
		}
		IScriptContext _currentScriptContext;

		public virtual void Initialize(C1PrintDocument document) {
		}

		public virtual void ClearTemporaryInfo() {
		}

		/// <summary>
		/// Thrown when a page-dependent value is read with no page available. TalleRenScriptEngine
		/// treats it as a failed calculation without recording the script as wrong.
		/// </summary>
		internal class PageNotAvailableException : Exception {
			public PageNotAvailableException() {
			}
		}

		internal class DataBindingNotAvailableException : Exception
		{
			public DataBindingNotAvailableException()
			{
			}
		}

		internal class UsageInfoNotAvailableException : Exception {
			public UsageInfoNotAvailableException() {
			}
		}

		/// <summary>
		/// Null or empty text, or a script already known to fail, returns false with no value and
		/// no dependencies.
		/// </summary>
		public bool Calculate(string expressionText, IScriptContext context, out object value, out DependenciesEnum dependencies)
		{
			if (expressionText == null || expressionText.Length == 0)
			{
				value = null;
				dependencies = DependenciesEnum.None;
				return false;
			}

			if (IsScriptWrong(expressionText, context))
			{
				value = null;
				dependencies = DependenciesEnum.None;
				return false;
			}

			return InternalCalculate(expressionText, context, out value, out dependencies);
		}

		/// <summary>
		/// Ordinal test that subString occurs in s at index si. The length check keeps the loop
		/// inside s.
		/// </summary>
		bool Compare(string s, string subString, int si) {
			if (si + subString.Length > s.Length)
				return false;
			int n = 0;
			for (; n < subString.Length && s[si] == subString[n]; n++, si++);
			return n >= subString.Length;
		}

		public string Format(string format, IScriptContext context, bool substituteValues) {
			string formatted;
			DependenciesEnum dependencies;
			bool hasExpressions;
			Format(format, context, substituteValues, out formatted, out dependencies, out hasExpressions);
			return formatted;
		}

		/// <summary>
		/// Returns true only if every expression evaluated. The dependencies of all expressions are
		/// ORed together, and hasExpressions becomes true once any closer is matched.
		/// </summary>
		public bool Format(string format, IScriptContext context, bool substituteValues, out string formattedString, out DependenciesEnum dependencies, out bool hasExpressions) {
			dependencies = DependenciesEnum.None;
			hasExpressions = false;
			string tagOpenParen = context.Document.TagOpenParen;
			string tagCloseParen = context.Document.TagCloseParen;
			string tagEscapeString = context.Document.TagEscapeString;
			bool allSuccesfull = true;

			int i = 0;
			System.Text.StringBuilder sb = new StringBuilder(format.Length);
			while (i < format.Length)
			{
				if (Compare(format, tagOpenParen, i))
				{
					i += tagOpenParen.Length;
					int start = i;
					// n counts nested openers so only the matching closer ends the expression. For
					// example, with "[" and "]", "a[x[y]z]b" yields the expression "x[y]z". When
					// the open and close strings are equal, nesting is not tracked.
					int n = 0;
					bool found = false;
					while (i < format.Length)
					{
						if (Compare(format, tagOpenParen, i) && tagOpenParen != tagCloseParen)
						{
							i += tagOpenParen.Length;
							n++;
						}
						else if (Compare(format, tagCloseParen, i))
						{
							i += tagCloseParen.Length;
							if (n == 0)
							{
								hasExpressions = true;
								object value;
								DependenciesEnum subDependencies;
								string expression = format.Substring(start, i - start - tagCloseParen.Length);

								if (Calculate(expression, context, out value, out subDependencies))
									sb.Append(value == null ? string.Empty : value.ToString());
								else
								{
									allSuccesfull = false;
									// On failure, if substituteValues is set and the expression
									// depends on generated info, the returned value or "???" is
									// written. Otherwise the original text is kept with its
									// delimiters, e.g. "[x[y]z]".
									if (substituteValues && (subDependencies & DependenciesEnum.DependsOnGeneratedInfo) != 0)
										sb.Append(value == null ? "???" : value.ToString());
									else
										sb.Append(format.Substring(start - tagOpenParen.Length, i - start + tagOpenParen.Length));
								}
								dependencies |= subDependencies;

								found = true;
								break;
							}
							n--;
						}
						else
							i++;
					}
					// With no closer found, the opener and the rest of the string are copied
					// unchanged.
					if (!found)
						sb.Append(format.Substring(start - tagOpenParen.Length, i - start + tagOpenParen.Length));
				}
				else if (Compare(format, tagEscapeString, i))
				{
					// An escape before an opener, a closer or another escape emits that string
					// literally and skips both. Before anything else, the escape itself is copied.
					if (Compare(format, tagOpenParen, i + tagEscapeString.Length))
					{
						sb.Append(tagOpenParen);
						i += tagEscapeString.Length + tagOpenParen.Length;
					}
					else if (Compare(format, tagCloseParen, i + tagEscapeString.Length))
					{
						sb.Append(tagCloseParen);
						i += tagEscapeString.Length + tagCloseParen.Length;

					}
					else if (Compare(format, tagEscapeString, i + tagEscapeString.Length))
					{
						sb.Append(tagEscapeString);
						i += tagEscapeString.Length + tagEscapeString.Length;
					}
					else
					{
						sb.Append(tagEscapeString);
						i += tagEscapeString.Length;
					}
				}
				else
				{
					sb.Append(format[i]);
					i++;
				}
			}
			formattedString = sb.ToString();
			return allSuccesfull;
		}

		/// <summary>
		/// Uses the same guards as Calculate.
		/// </summary>
		public void Execute(string script, IScriptContext context) {
			if (script == null || script.Length <= 0)
				return;
			if (IsScriptWrong(script, context))
				return;
			InternalExecute(script, context);
		}
	}
}
