/*
 * Evaluates expressions and runs scripts for print-document objects, choosing a handler by the
 * runtime type of the script context. A calculation first looks for a tag named by the whole
 * expression text and falls back to the per-type handlers only when none matches. Failing scripts
 * are remembered per context key so the base class can skip them, and ClearTemporaryInfo forgets
 * them.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting.NetScript;

namespace C1.FenleVel.Scripting {
	internal class NetScriptEngine : ScriptEngineBase {
        /// <summary>
        /// s_AggChars ends up holding each distinct character of the aggregate names once, in
        /// first-seen order. For example "Sum" then "Avg" gives "SumAvg", and "Count" then adds
        /// only "C", "o", "n" and "t".
        /// </summary>
        static NetScriptEngine() {
			s_Aggregates = new List<string>();
			s_Aggregates.Add("Sum");
			s_Aggregates.Add("Avg");
			s_Aggregates.Add("Count");
			s_Aggregates.Add("Min");
			s_Aggregates.Add("Max");
            s_Aggregates.Add("CountDistinct");
			s_Aggregates.Add("First");
			s_Aggregates.Add("Last");
			s_Aggregates.Add("Var");
			s_Aggregates.Add("VarP");
			s_Aggregates.Add("StDev");
			s_Aggregates.Add("StDevP");
			s_Aggregates.Add("Previous");

            s_AggChars = "";
            foreach (string s in s_Aggregates)
                for (int i = 0; i < s.Length; i++)
                {
                    char c = s[i];
                    if (s_AggChars.IndexOf(c) == -1)
                        s_AggChars += c.ToString();
                }
		}

		/// <summary>
		/// Render objects, render fragments and paragraph script contexts share the key
		/// typeof(RenderObject), so a script recorded as wrong in one counts as wrong in all of
		/// them. Any other context is its own key.
		/// </summary>
		private object GetKeyByScriptContext(IScriptContext context)
		{
			if (context is RenderObject || context is RenderFragment ||
				context is ParagraphObject.ScriptContext) return typeof(RenderObject);
			return context;
		}

		/// <summary>
		/// A repeat report of the same script under the same key returns early, so the warning is
		/// added once.
		/// </summary>
		internal void AddWrongScript(string script, IScriptContext context, string errorMessage)
		{
			if (_wrongScripts == null)
				_wrongScripts = new Dictionary<object, Dictionary<string, object>>();

			object key = GetKeyByScriptContext(context);
			Dictionary<string, object> wscripts;
			if (!_wrongScripts.TryGetValue(key, out wscripts))
			{
				wscripts = new Dictionary<string, object>();
				_wrongScripts.Add(key, wscripts);
			}

			if (wscripts.ContainsKey(script))
				return;

			wscripts.Add(script, null);
			AddWarning(context.Document, context as IDocumentLocation, script, errorMessage);
		}

		public override void ClearTemporaryInfo() {
			base.ClearTemporaryInfo();
			if (_wrongScripts != null)
				_wrongScripts.Clear();
		}

		/// <summary>
		/// The base Calculate and Execute skip a script when this returns true.
		/// </summary>
		protected override bool IsScriptWrong(string script, IScriptContext context) {
			if (_wrongScripts == null || _wrongScripts.Count <= 0)
				return false;
			object key = GetKeyByScriptContext(context);
			Dictionary<string, object> wscripts;
			return _wrongScripts.TryGetValue(key, out wscripts) && wscripts.ContainsKey(script);
		}

		/// <summary>
		/// Maps each context key to the failed scripts, using the inner dictionary as a set with
		/// null values. It is created on the first failure.
		/// </summary>
		Dictionary<object, Dictionary<string, object>> _wrongScripts;

		internal static List<string> s_Aggregates;
        internal static string s_AggChars;
 
		/// <summary>
		/// A system tag wins over a user tag of the same name, and the tag supplies its own value
		/// and dependencies.
		/// </summary>
		protected override bool InternalCalculate(string expressionText, IScriptContext context, out object value, out DependenciesEnum dependencies) {
			var taggedDocument = context.Document;
			TagBase tag = taggedDocument.SystemTags[expressionText];
			if (tag == null)
				tag = taggedDocument.Tags[expressionText];
			if (tag != null)
				return tag.GetValue(context, out value, out dependencies);

			// A paragraph script context is replaced by the context it wraps, so it is dispatched
			// like that inner object.
			ParagraphObject.ScriptContext poscontext = context as ParagraphObject.ScriptContext;
			if (poscontext != null)
				context = poscontext.Context;
			// The first matching type test picks the handler, so the order of these checks decides
			// for a context of several types.
			RenderObject ro = context as RenderObject;
			if (ro != null)
				return RenderObjectExpression.Instance.Calculate(this, expressionText, ro, out value, out dependencies);
			RenderFragment rf = context as RenderFragment;
			if (rf != null)
				return RenderFragmentExpression.Instance.Calculate(this, expressionText, rf, out value, out dependencies);

			C1DataBinding db = context as C1DataBinding;
			if (db != null)
				return DataBindingExpression.Instance.Calculate(this, expressionText, db, out value, out dependencies);

			IDBDataHandler dataHandler = context as IDBDataHandler;
			if (dataHandler != null)
				return DataSetFieldExpression.Instance.Calculate(this, expressionText, dataHandler, out value, out dependencies);

			C1PrintDocument pxdoc = context as C1PrintDocument;
			if (pxdoc != null)
				return DocumentExpression.Instance.Calculate(this, expressionText, pxdoc, out value, out dependencies);

			TableVector tv = context as TableVector;
			if (tv != null)
				return TableVectorExpression.Instance.Calculate(this, expressionText, tv, out value, out dependencies);

			TableCell tc = context as TableCell;
			if (tc != null)
				return TableCellExpression.Instance.Calculate(this, expressionText, tc, out value, out dependencies);

			TableVectorGroup tvg = context as TableVectorGroup;
			if (tvg != null)
				return TableVectorGroupExpression.Instance.Calculate(this, expressionText, tvg, out value, out dependencies);

			UserCellGroup ucg = context as UserCellGroup;
			if (ucg != null)
				return UserCellGroupExpression.Instance.Calculate(this, expressionText, ucg, out value, out dependencies);

			// No handler exists for this context type, so the calculation fails with no value.
			value = null;
			dependencies = DependenciesEnum.None;
			return false;
		}

		/// <summary>
		/// Only documents, render objects and render fragments run scripts; any other context
		/// ignores the script silently.
		/// </summary>
		protected override void InternalExecute(string script, IScriptContext context) {
			C1PrintDocument pxdoc = context as C1PrintDocument;
			if (pxdoc != null)
			{
				DocumentScript.Instance.Execute(this, script, pxdoc);
				return;
			}
			RenderObject ro = context as RenderObject;
			if (ro != null)
			{
				RenderObjectScript.Instance.Execute(this, script, ro);
				return;
			}
			RenderFragment rof = context as RenderFragment;
			if (rof != null)
				RenderFragmentScript.Instance.Execute(this, script, rof);
		}
	}
}
