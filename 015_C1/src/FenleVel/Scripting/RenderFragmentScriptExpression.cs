/*
 * Evaluates tags and expressions for render fragments, which may not have a page assigned yet.
 * Built-in and then user-defined tags are looked up before any compilation. Any other text is
 * compiled into a cached script object whose Page accessor records a page dependency and throws
 * when no page exists. ExpandTags replaces each delimited tag in a string, writing a placeholder
 * wherever a value must wait for a page.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace C1.FenleVel.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderFragmentScriptExpression : DocObjectScriptExpression<RenderFragment>
	{
		#region overrides
		protected override Type GetScriptObjectType()
		{
			return typeof(ScriptObject);
		}

		#region internal

		internal bool TryCalculate(string text, RenderFragment context, out object value, out ScriptDependency m)
		{
			m = ScriptDependency.None;
			value = null;
			if (text == null || text.Length == 0)
				return false;

			TagBase tag = C1PrintDocument.GetBuiltInTag(text);
			if (tag == null)
			{
				// no builtin tag: finding user defined
				tag = context.Document.Tags[text];
			}

			if (tag != null)
			{
				// A page-dependent tag cannot be evaluated before the fragment is on a page, so m
				// tells the caller that the failure is page-related.
				if (tag.DependsOnPage && context.Page == null)
				{
					m = ScriptDependency.Page;
					value = null;
					return false;
				}
				else
				{
					value = tag.GetPageValue(context.Page);
					return true;
				}
			}

			// compile text and get script object
			ScriptObject scriptObject = (ScriptObject) GetScriptObject(context, text);
			if (scriptObject == null)
				return false;

			// calculate
			lock (scriptObject)
			{
				bool ret = scriptObject.Evaluate(context, out value);
				m = scriptObject.Dependencies;
				return ret;
			}
		}

		internal string ExpandTags(string text, RenderFragment context)
		{
			string to = context.Document.TagOpenParen;
			string tc = context.Document.TagCloseParen;
			int start = text.IndexOf(to);
			if (start == -1)
				return text;

			int end = text.LastIndexOf(tc);
			if (end == -1 || end <= start + to.Length)
				return text;

			StringBuilder sb = new StringBuilder(text.Substring(0, start));
			ScriptDependency m;

			// Worked example, using "[" and "]" as the delimiters: for "a[x]b[y]c", start is 1 and
			// end is 7. "x" is evaluated and "b" is copied. The search for a closing delimiter
			// after "[y" then finds none before end, so posEnd becomes end and "y" is evaluated.
			// The loop stops, and "c" is appended after the final delimiter.
			for (int pos = start; pos < end; )
			{
				int posEnd = text.IndexOf(tc, pos + to.Length, end - pos - to.Length);
				if (posEnd == -1)
					posEnd = end;

				object value;
				if (TryCalculate(text.Substring(pos + to.Length, posEnd - pos - to.Length),
					context, out value,
					out m))
				{
					sb.Append(value == null ? string.Empty : value.ToString());
				}
				else if ((m & ScriptDependency.Page) != 0)
				{
					// Writes a placeholder for a value that needs a page not yet assigned.
					sb.Append("XXX");
				}
				else
				{
					// Tag text that cannot be evaluated is copied unchanged, including both
					// delimiters.
					sb.Append(text.Substring(pos, posEnd - pos + tc.Length));
				}

				if (posEnd == end)
					break;
				
				int newPos = text.IndexOf(to, posEnd + tc.Length, end - posEnd - tc.Length);
				if (newPos == -1)
				{
					sb.Append(text.Substring(posEnd + tc.Length, end - posEnd));
					break;
				}
				else
				{
					sb.Append(text.Substring(posEnd + tc.Length, newPos - posEnd - tc.Length));
					pos = newPos;
				}
			}

			sb.Append(text.Substring(end + tc.Length));
			return sb.ToString();
		}
		#endregion internal
		#endregion

		#region script object
		public new abstract class ScriptObject : DocObjectScriptExpression<RenderFragment>.ScriptObject
		{
			private ScriptDependency m_m;

			private class PageUnavailableException : Exception
			{
				public PageUnavailableException()
					: base()
				{
				}
			}

			#region overrides
			protected override bool Calculate(out object value)
			{
				value = null;
				// Once the Initial flag is clear, a recorded page dependency with no page
				// available returns false without running the expression.
				if ((m_m & ScriptDependency.Initial) == 0 && (m_m & ScriptDependency.Page) != 0 && Context.Page == null)
					return false;

				m_m &= ~ScriptDependency.Initial;
				try
				{
					value = GetExpressionValue();
					return true;
				}
				catch (PageUnavailableException)
				{
					return false;
				}
			}
			#endregion override

			#region protected properties

			protected override C1PrintDocument Document
			{
				get { return Context.Document; }
			}


			protected override C1Page Page
			{
				get 
				{
					// The dependency is recorded before throwing, so the caller learns that the
					// failure was page-related.
					m_m |= ScriptDependency.Page;
					if (Context.Page == null)
						throw new PageUnavailableException();

					return Context.Page; 
				}
			}

			protected override RenderObject RenderObject
			{
				get
				{
					return Context.RenderObject;
				}
			}
			#endregion

			internal ScriptDependency Dependencies
			{
				get
				{
					return m_m;
				}
			}
		} // ScriptObject
		#endregion script object

		[Flags]
		internal enum ScriptDependency
		{
			None = 0,
			Initial = 0x0001,
			Page = 0x0002,
		}
	}
}
