/*
 * Resolves script tags and runs scripts by choosing a handler from the kind of context object. Tag
 * text is first looked up among the document's system tags, then its user tags. Failing that, the
 * context type selects an expression evaluator, and a paragraph wrapper is first replaced by its
 * owner. Each warned name is recorded per cache key, so a name is warned about once and, through
 * HasCachedValue, is not evaluated again until Reset.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using C1.FenleVel.DataBinding;
using C1.FenleVel.Scripting;
using C1.FenleVel.Scripting.NetScript;

class ScriptTagEvaluator : ScriptEvaluatorBase
{
   /// <summary>
   /// Maps each cache key to the names already warned about; the values are unused nulls. The map
   /// is created on the first warning.
   /// </summary>
   Dictionary<object, Dictionary<string, object>> warnedNames;

   /// <summary>
   /// Static lists filled by the static constructor. aggregateChars holds each distinct character
   /// of the aggregate names in first-seen order: "Sum" adds S, u, m, then "Avg" adds A, v, g.
   /// </summary>
   internal static List<string> aggregateNames;
   internal static string aggregateChars;

   static ScriptTagEvaluator()
   {
      aggregateNames = new List<string>();
      aggregateNames.Add("Sum");
      aggregateNames.Add("Avg");
      aggregateNames.Add("Count");
      aggregateNames.Add("Min");
      aggregateNames.Add("Max");
      aggregateNames.Add("CountDistinct");
      aggregateNames.Add("First");
      aggregateNames.Add("Last");
      aggregateNames.Add("Var");
      aggregateNames.Add("VarP");
      aggregateNames.Add("StDev");
      aggregateNames.Add("StDevP");
      aggregateNames.Add("Previous");
      aggregateChars = "";
      foreach (string name in aggregateNames)
         for (int i = 0; i < name.Length; ++i)
         {
            char ch = name[i];
            if (aggregateChars.IndexOf(ch) == -1)
               aggregateChars += ch.ToString();
         }
   }

   /// <summary>
   /// All render objects, fragments and paragraph wrappers share one key, the RenderObject type, so
   /// a name warned for any of them is skipped for all. Any other context is its own key.
   /// </summary>
   object GetCacheKey(IScriptContext context)
   {
      if (context is RenderObject || context is RenderFragment || context is ParagraphObject.ScriptContextWrapper)
         return typeof(RenderObject);
      return context;
   }

   /// <summary>
   /// Records name under the context's key and issues the warning only the first time; later calls
   /// with the same name and key do nothing.
   /// </summary>
   internal void RegisterWarning(string name, IScriptContext context, string source)
   {
      if (warnedNames == null)
         warnedNames = new Dictionary<object, Dictionary<string, object>>();
      object key = GetCacheKey(context);
      Dictionary<string, object> names;
      if (!warnedNames.TryGetValue(key, out names))
      {
         names = new Dictionary<string, object>();
         warnedNames.Add(key, names);
      }
      if (!names.ContainsKey(name))
      {
         names.Add(name, null);
         WarnInvalidExpression(context.Document, context as IDocumentLocation, name, source);
      }
   }

   /// <summary>
   /// Clears the warned names, so names skipped earlier are evaluated again.
   /// </summary>
   public override void Reset()
   {
      base.Reset();
      if (warnedNames != null)
         warnedNames.Clear();
   }

   /// <summary>
   /// True when text was already warned about under the context's key. The base class then returns
   /// no value for it, or does not run it.
   /// </summary>
   protected override bool HasCachedValue(string text, IScriptContext context)
   {
      if (warnedNames == null || warnedNames.Count <= 0)
         return false;
      object key = GetCacheKey(context);
      Dictionary<string, object> names;
      return warnedNames.TryGetValue(key, out names) && names.ContainsKey(text);
   }

   /// <summary>
   /// The tag lookup comes first, so a tag with the same text as an expression takes precedence.
   /// The type checks run in the order shown, and the first match handles the text. A context that
   /// matches none gets false, a null result and no flags.
   /// </summary>
   protected override bool TryResolveValue(string text, IScriptContext part, out object result, out ScriptResultFlags type)
   {
      TagBase tag = part.Document.SystemTags[text];
      if (tag == null)
         tag = part.Document.Tags[text];
      if (tag != null)
         return tag.GetValue(part, out result, out type);

      // A paragraph wrapper is replaced by its owner, so the checks below use the owner's type.
      ParagraphObject.ScriptContextWrapper paragraphContext = part as ParagraphObject.ScriptContextWrapper;
      if (paragraphContext != null)
         part = paragraphContext.Owner;
      RenderObject renderObject = part as RenderObject;
      if (renderObject != null)
         return RenderObjectExpression.Instance.TryEvaluate(this, text, renderObject, out result, out type);

      RenderFragment fragment = part as RenderFragment;
      if (fragment != null)
         return RenderFragmentExpression.Instance.TryEvaluate(this, text, fragment, out result, out type);

      C1DataBinding binding = part as C1DataBinding;
      if (binding != null)
         return DataBindingExpression.Instance.TryEvaluate(this, text, binding, out result, out type);

      IDBDataHandler dataHandler = part as IDBDataHandler;
      if (dataHandler != null)
         return DataSetFieldExpression.Instance.TryEvaluate(this, text, dataHandler, out result, out type);

      C1PrintDocument document = part as C1PrintDocument;
      if (document != null)
         return DocumentExpression.Instance.TryEvaluate(this, text, document, out result, out type);

      TableVector vector = part as TableVector;
      if (vector != null)
         return TableVectorExpression.Instance.TryEvaluate(this, text, vector, out result, out type);

      TableCell cell = part as TableCell;
      if (cell != null)
      {
         return TableCellExpression.Instance.TryEvaluate(this, text, cell, out result, out type);
      }

      TableVectorGroup group = part as TableVectorGroup;
      if (group != null)
      {
         return TableVectorGroupExpression.Instance.TryEvaluate(this, text, group, out result, out type);
      }

      UserCellGroup userGroup = part as UserCellGroup;
      if (userGroup != null)
      {
         return UserCellGroupExpression.Instance.TryEvaluate(this, text, userGroup, out result, out type);
      }

      result = null;
      type = ScriptResultFlags.None;
      return false;
   }

   /// <summary>
   /// Scripts run only for document, render object or render fragment contexts, checked in that
   /// order; any other context is ignored without error.
   /// </summary>
   protected override void AssignValue(string script, IScriptContext context)
   {
      C1PrintDocument document = context as C1PrintDocument;
      if (document != null)
      {
         DocumentScript.Instance.Run(this, script, document);
         return;
      }

      RenderObject renderObject = context as RenderObject;
      if (renderObject != null)
      {
         RenderObjectScript.Instance.Run(this, script, renderObject);
         return;
      }

      RenderFragment fragment = context as RenderFragment;
      if (fragment != null)
      {
         RenderFragmentScript.Instance.Run(this, script, fragment);
         return;
      }
   }
}
