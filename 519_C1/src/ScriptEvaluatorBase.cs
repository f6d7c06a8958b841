/*
 * Expands script tags inside text and runs scripts against a script context. EvaluateTemplate
 * scans for the document's open-tag, close-tag and escape strings and hands each tag's inner
 * expression to TryEvaluate. It then appends the value, an error text or the original tag text.
 * TryEvaluate and ExecuteScript skip empty input and anything the subclass reports through
 * HasCachedValue, and otherwise defer to the abstract TryResolveValue and AssignValue.
 */
using System;
using System.Text;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.FenleVel.Scripting;

abstract class ScriptEvaluatorBase
{

   internal IScriptContext ScriptContext
   {
      get; set;
   }

   protected abstract bool TryResolveValue(string text, IScriptContext context, out object result, out ScriptResultFlags flags);

   protected abstract void AssignValue(string script, IScriptContext context);

   /// <summary>
   /// Adds a Scripting warning built from source and expr, but only when the document's
   /// AddWarningsWhenErrorInScript is set.
   /// </summary>
   protected internal void WarnInvalidExpression(C1PrintDocument document, IDocumentLocation location, string source, string expr)
   {
      if (!document.AddWarningsWhenErrorInScript)
         return;
      document.AddWarning(GenerateErrorEnum.Scripting, location,
          string.Format(Strings.Script.Errors.InvalidExpression2, source, expr));
   }

   virtual public void Initialize(C1PrintDocument document) { }

   virtual public void Reset()
   {
   }

   virtual protected bool HasCachedValue(string text, IScriptContext context)
   {
      return false;
   }

   /// <summary>
   /// Returns false with a null result and no flags for null or empty text, and for text that
   /// HasCachedValue reports. Only other text reaches the subclass, so a cached entry stops
   /// evaluation entirely.
   /// </summary>
   public bool TryEvaluate(string text, IScriptContext part, out object result, out ScriptResultFlags exp)
   {
      if (text == null || text.Length == 0)
      {
         result = null;
         exp = ScriptResultFlags.None;
         return false;
      }

      if (HasCachedValue(text, part))
      {
         result = null;
         exp = ScriptResultFlags.None;
         return false;
      }

      return TryResolveValue(text, part, out result, out exp);
   }

   /// <summary>
   /// Compares pattern with text character by character from position, without making a substring.
   /// Returns false when the pattern would run past the end of text.
   /// </summary>
   bool MatchesAt(string text, string pattern, int position)
   {
      if (position + pattern.Length > text.Length)
         return false;
      int index = 0;
      while (index < pattern.Length && text[position] == pattern[index])
      {
         ++index; ++position;
      }
      return index >= pattern.Length;
   }

   public string EvaluateText(string text, IScriptContext context, bool showErrors)
   {
      string result;
      ScriptResultFlags flags;
      bool hasTags;
      EvaluateTemplate(text, context, showErrors, out result, out flags, out hasTags);
      return result;
   }

   /// <summary>
   /// Returns false if any tag fails, but result is still built in full. Nested open tags raise
   /// depth so the matching close tag is found. Example with [ and ] as the tag strings: "a[x[1]]b"
   /// evaluates "x[1]" as one expression. When the open and close strings are equal, nesting is not
   /// tracked and the first close ends the tag.
   /// </summary>
   public bool EvaluateTemplate(string text, IScriptContext context, bool showErrors, out string result, out ScriptResultFlags flags, out bool hasTags)
   {
      flags = ScriptResultFlags.None;
      hasTags = false;
      string openParen = context.Document.TagOpenParen;
      string closeParen = context.Document.TagCloseParen;
      string escape = context.Document.TagEscapeString;
      bool success = true;

      int pos = 0;
      StringBuilder sb = new StringBuilder(text.Length);

      while (pos < text.Length)
      {
         if (MatchesAt(text, openParen, pos)) //look for tags
         {
            pos += openParen.Length;
            int tagStart = pos;

            //look for end tags
            int depth = 0;
            bool closed = false;
            while (pos < text.Length)
            {
               if (MatchesAt(text, openParen, pos) && openParen != closeParen)
               {
                  pos += openParen.Length;
                  ++depth;
               }
               else if (MatchesAt(text, closeParen, pos))
               {
                  pos += closeParen.Length;
                  if (depth == 0)
                  {
                     hasTags = true;
                     object value;
                     ScriptResultFlags valueFlags;
                     string expression = text.Substring(tagStart, pos - tagStart - closeParen.Length);
                     if (TryEvaluate(expression, context, out value, out valueFlags))
                     {
                        sb.Append(value == null ? string.Empty : value.ToString());
                     }
                     else
                     {
                        success = false;
                        // On failure the value, or "???" when it is null, is shown only if
                        // showErrors is set and the flags include Error. Otherwise the tag is
                        // copied back unchanged, with both delimiters.
                        if (showErrors && ((valueFlags & ScriptResultFlags.Error) != 0))
                        {
                           sb.Append(value == null ? "???" : value.ToString());
                        }
                        else
                        {
                           sb.Append(text.Substring(tagStart - openParen.Length, pos - tagStart + openParen.Length));
                        }
                     }
                     flags |= valueFlags;
                     closed = true;

                     break;
                  }
                  --depth;
               }
               else
               {
                  ++pos;
               }
            }
            // An unclosed tag is copied unchanged through to the end of text; nothing is evaluated
            // and success is not changed.
            if (!closed)
            {
               sb.Append(text.Substring(tagStart - openParen.Length, pos - tagStart + openParen.Length));
            }
         }

         else if (MatchesAt(text, escape, pos)) //look for escape string
         {
            // An escape string directly before an open tag, close tag or another escape emits that
            // string literally. Example with escape \ and tags [ ]: "\[" gives "[" and "\\" gives
            // "\". A lone escape is kept as is.
            if (MatchesAt(text, openParen, pos + escape.Length)) //first character after escape string is open tag           
            {
               sb.Append(openParen);   //copy it to the result            
               pos += escape.Length + openParen.Length;    //then skip
            }
            else if (MatchesAt(text, closeParen, pos + escape.Length))    //first character after escape string is end tag
            {
               sb.Append(closeParen);   //copy it to the result                          
               pos += escape.Length + closeParen.Length;    //then skip
            }
            else if (MatchesAt(text, escape, pos + escape.Length))    //two escape string
            {
               sb.Append(escape);   //copy one to the result            
               pos += escape.Length + escape.Length;    //then skip two
            }
            else //it's unaffected escape's string
            {
               sb.Append(escape);         //copy it to the result
               pos += escape.Length;   //then skip it
            }
         }
         else
         {
            sb.Append(text[pos]);
            ++pos;
         }
      }
      result = sb.ToString();
      return success;
   }

   /// <summary>
   /// Runs a script only for its side effects. Empty scripts, and scripts that HasCachedValue
   /// reports, are skipped without error.
   /// </summary>
   public void ExecuteScript(string script, IScriptContext context)
   {
      if (script == null || script.Length <= 0)
         return;
      if (HasCachedValue(script, context))
         return;
      AssignValue(script, context);
   }

   /// <summary>
   /// This exception type and the two below add no members; only their type tells them apart.
   /// </summary>
   internal class ExpressionException : Exception
   {
   }

   internal class TagLookupException : Exception
   {
   }

   internal class ScriptRunException : Exception
   {
   }

}
