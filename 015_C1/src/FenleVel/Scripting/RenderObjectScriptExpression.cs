/*
 * Evaluates tags and expressions for render objects, which have no page. Every page access
 * therefore fails, while data-binding access succeeds only when a binding is found. Compiled
 * script objects accumulate dependency flags as the expression touches Page, Aggregates or
 * DataBinding, and later evaluations check these flags to skip expressions that cannot succeed.
 * ExpandTags replaces each delimited tag, merges the dependency flags into its output and reports
 * whether every tag evaluated.
 */
using System;
using System.ComponentModel;
using System.Text;

namespace C1.FenleVel.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RenderObjectScriptExpression : DocObjectScriptExpression<RenderObject>
	{
		#region overrides
		protected override Type GetScriptObjectType()
		{
			return typeof(ScriptObject);
		}

		#region internal
		internal bool TryCalculate(string text, RenderObject context, out object value, out ScriptDependency m)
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
				// A render object has no page, so any page-dependent tag fails here and m reports
				// the page dependency.
				if (tag.DependsOnPage)
				{
					m = ScriptDependency.Page;
					return false;
				}
				else
				{
					value = tag.GetPageValue(null);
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


		/// <summary>
		/// Returns true only when every tag evaluated. tagged tells whether tag delimiters were
		/// found, and m is the union of the dependencies reported by each tag.
		/// </summary>
		internal bool ExpandTags(string text, RenderObject context, out string result, out ScriptDependency m, out bool tagged)
		{
			m = ScriptDependency.None;

			string to = context.Document.TagOpenParen;
			string tc = context.Document.TagCloseParen;
			int start = text.IndexOf(to);
			if (start == -1)
			{
				result = text;
				tagged = false;
				return true;
			}

			int end = text.LastIndexOf(tc);
			if (end == -1 || end <= start + to.Length)
			{
				result = text;
				tagged = false;
				return true;
			}

			tagged = true;
			bool bOk = true;

			StringBuilder sb = new StringBuilder(text.Substring(0, start));
			ScriptDependency rm;

			for (int pos = start; pos < end; )
			{
				int posEnd = text.IndexOf(tc, pos + to.Length, end - pos - to.Length);
				if (posEnd == -1)
					posEnd = end;

				object value;
				if (TryCalculate(text.Substring(pos + to.Length, posEnd - pos - to.Length),
					context, out value,
					out rm))
				{
					sb.Append(value == null ? string.Empty : value.ToString());
				}
				else
				{
					// A failed tag keeps its original text, including both delimiters, and marks
					// the whole expansion as incomplete.
					bOk = false;
					sb.Append(text.Substring(pos, posEnd - pos + tc.Length));
				}

				// TryCalculate always assigns rm, so merging here is valid for both outcomes.
				m |= rm;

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

			result = sb.ToString();
			return bOk;
		}
		#endregion internal methods

		#endregion overrides

		public new abstract class ScriptObject : DocObjectScriptExpression<RenderObject>.ScriptObject
		{
			/// <summary>
			/// Starts with Initial so that the first Calculate always runs the expression and
			/// discovers which members it uses.
			/// </summary>
			private ScriptDependency m_m = ScriptDependency.Initial;

			private class PageAccessException : Exception
			{
			}

			private class DataBindingUnavailableException : Exception
			{
			}

			#region overrides
			protected override bool Calculate(out object value)
			{
				value = null;
				// Later runs rely on the recorded flags. A page dependency never succeeds, because
				// Page always throws, and a data-binding dependency fails while no binding can be
				// found.
				if ((m_m & ScriptDependency.Initial) == 0)
				{
					// not the first calculation: check the dependencies
					if ((m_m & ScriptDependency.Page) != 0)
						return false;

					if ((m_m & ScriptDependency.DataBinding) != 0)
					{
						if (Context.FindDataBinding() == null)
							return false;
					}
				}

				m_m &= ~(ScriptDependency.Initial);
				try
				{
					value = GetExpressionValue();
					return true;
				}
				catch (PageAccessException)
				{
					return false;
				}
				catch (DataBindingUnavailableException)
				{
					return false;
				}
			}
				
			#endregion overrides

			#region protected properties
			protected override C1PrintDocument Document
			{
				get { return Context.Document; }
			}

			protected override RenderObject RenderObject
			{
				get { return Context; }
			}

			protected override C1Page Page
			{
				get 
				{
					m_m |= ScriptDependency.Page;
					// Always throws, because a render object has no page; the flag it sets lets
					// later calls skip evaluation.
					throw new PageAccessException();
				}
			}

			protected C1.FenleVel.DataBinding.AggregateCollection Aggregates
			{
				get 
				{
					m_m |= ScriptDependency.Aggregates;
					return Context.Document.DataSchema.Aggregates;
				}
			}

			protected DataBinding.C1DataBinding DataBinding 
			{
				get 
				{ 
					m_m |= ScriptDependency.DataBinding;
					// The exception thrown here is caught in Calculate and turned into a false
					// result.
					DataBinding.C1DataBinding db = Context.FindDataBinding();
					if (db == null)
						throw new DataBindingUnavailableException();

					return db; 
				}
			}

			protected C1.FenleVel.DataBinding.FieldCollection Fields
			{
				get
				{ 
					// Goes through DataBinding, so it records the DataBinding dependency and
					// throws when no binding exists.
					return DataBinding.Fields;
				}
			}

			protected int RowNumber
			{
				get
				{
					return DataBinding.RowNumber;
				}
			}
			#endregion protected properties

			internal ScriptDependency Dependencies
			{
				get
				{
					return m_m;
				}
			}

		} // ScriptObject

		[Flags]
		internal enum ScriptDependency
		{
			None = 0,									// un linked
			Initial = 0x0001,
			Page = 0x0002,								// Page -> permanent fault
			DataBinding = 0x0004,						// data binding -> temp fault
			Aggregates = 0x0008,						// aggregates
			Data = DataBinding | Aggregates,
		}
	}
}
