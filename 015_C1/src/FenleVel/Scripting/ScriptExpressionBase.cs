/*
 * Turns expression text into a VB class, compiled in memory, that derives from the script object
 * type chosen by the subclass and returns the expression from an overridden GetExpressionValue.
 * Compiled objects are kept in a list and reused when both the text and the scripting options
 * match. Each object is evaluated by setting its context for the duration of one Calculate call,
 * under a lock on that object.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using C1.FenleVel.DataBinding;
using System.Reflection;

namespace C1.FenleVel.Scripting
{
	/// <summary>
	/// Base class for script expression calculation.
	/// Compiles the expression to a dynamically created class which derives from the script object type
	/// and caches the created script objects by expression text and scripting options.
	/// </summary> 
	public abstract class ScriptExpressionBase<TContext> where TContext : IScriptContext
	{
		/// <summary>
		/// This cache is shared by all contexts, and access to it is guarded by locking the list.
		/// </summary>
		List<ScriptObjectBase> m_Objects = new List<ScriptObjectBase>();

		const string c_Namespace = "C1.FenleVel.Scripting.Temp";
		const string c_ClassName = "ScriptExpression";

		#region protected methods

		/// <summary>
		/// Returns base type of generated type.
		/// </summary>
		/// <returns></returns>
		protected abstract Type GetScriptObjectType();
		/// <summary>
		/// Customize generated type.
		/// </summary>
		/// <returns></returns>
		protected virtual void CustomizeScriptObject(CodeTypeDeclaration ctd)
		{
		}

		protected virtual ScriptObjectBase FindScriptObject(TContext context, string expressionText)
		{
			ScriptingOptions scriptingOptions = context.Document.ScriptingOptions;
			foreach (ScriptObjectBase so in Objects)
			{
				// The text comparison is exact, so expressions that differ only in whitespace or
				// case are compiled separately.
				if (so.ExpressionText == expressionText
					&& CompareScriptingOptions(so, scriptingOptions))
					return so;
			}

			return null;
		}

		protected virtual ScriptObjectBase CreateScriptObject(TContext context, string expressionText)
		{
			ScriptingOptions scriptingOptions = context.Document.ScriptingOptions;

			CodeCompileUnit compileUnit = new CodeCompileUnit();

			// compile unit description
			// reference assemblies
			compileUnit.ReferencedAssemblies.Add( Assembly.GetExecutingAssembly().Location );
			foreach (string asm in scriptingOptions.ExternalAssemblies)
				compileUnit.ReferencedAssemblies.Add(asm);

			// namespace declaration
			CodeNamespace namespaceExpr = new CodeNamespace(c_Namespace);				// namespace
			compileUnit.Namespaces.Add(namespaceExpr);
			foreach (string imp in scriptingOptions.Namespaces)
				namespaceExpr.Imports.Add(new CodeNamespaceImport(imp));				// add imports

			// script object declaration
			CodeTypeDeclaration scriptObjectExpr = new CodeTypeDeclaration(c_ClassName);
			scriptObjectExpr.Attributes = MemberAttributes.Public;
			scriptObjectExpr.IsClass	= true;
			scriptObjectExpr.BaseTypes.Add(GetScriptObjectType());
			namespaceExpr.Types.Add(scriptObjectExpr);


			CodeMemberMethod methodExpr = new CodeMemberMethod();	// GetExpressionValue method
			scriptObjectExpr.Members.Add(methodExpr);
			methodExpr.Name = "GetExpressionValue";
			methodExpr.ReturnType = new CodeTypeReference(typeof(object));
			methodExpr.Attributes = 
				MemberAttributes.Family |
				MemberAttributes.Override;

			// return
			CodeMethodReturnStatement retExpr = new CodeMethodReturnStatement();
			methodExpr.Statements.Add(retExpr);
			// The expression text is inserted verbatim as a VB snippet, so it must be a valid VB
			// expression; for example, the text 1 + 2 yields a method returning 1 + 2.
			retExpr.Expression = new CodeSnippetExpression(expressionText);

			CustomizeScriptObject(scriptObjectExpr);

			CompilerParameters cp = new CompilerParameters();	// compiler parameters
			cp.GenerateInMemory = true;
			cp.GenerateExecutable = false;
			cp.IncludeDebugInformation = false;

			CodeDomProvider c = new Microsoft.VisualBasic.VBCodeProvider();

			CompilerResults cr = c.CompileAssemblyFromDom(cp, compileUnit);

			// Any compile error makes this method return null, which callers treat as an
			// uncalculable expression, and nothing is cached.
			if (cr.Errors.HasErrors)
				return null;

			ScriptObjectBase scriptObject = (ScriptObjectBase) 
				Activator.CreateInstance(cr.CompiledAssembly.GetType(c_Namespace + "." + c_ClassName));

			scriptObject.ExpressionText = expressionText;
			// The options are stored as arrays so later lookups can compare them with the
			// document's current scripting options.
			scriptObject.Namespaces = Utils.StringCollectionToArray(scriptingOptions.Namespaces);
			scriptObject.ExternalAssemblies = Utils.StringCollectionToArray(scriptingOptions.ExternalAssemblies);

			return scriptObject;
		}

		/// <summary>
		/// Compiles if nessesary expression text and returns the script object.
		/// </summary>
		/// <returns>Returns null if compiles with errors.</returns>
		protected ScriptObjectBase GetScriptObject(TContext context, string expressionText)
		{
			ScriptObjectBase scriptObject = null;

			// Only the lookup and the later insert are locked; compilation runs outside the lock.
			lock (Objects)
			{
				scriptObject = FindScriptObject(context, expressionText);
				if (scriptObject != null)
					return scriptObject;
			}

			// Whitespace-only text is rejected after the cache lookup and before any compilation.
			if (expressionText.Trim().Length == 0)
				return null;

			// create new
			scriptObject = CreateScriptObject(context, expressionText);
			if (scriptObject == null)
				return null;

			lock (Objects)
			{
				Objects.Add(scriptObject);
			}

			return scriptObject;
		} // GetScriptObject

		protected static bool CompareScriptingOptions(ScriptObjectBase so, ScriptingOptions scriptingOptions)
		{
			// Both the referenced assemblies and the imported namespaces are built into the
			// compiled code, so an object is reusable only when both match.
			return Utils.CompareStringCollectionAndArray(scriptingOptions.ExternalAssemblies, so.ExternalAssemblies)
				&& Utils.CompareStringCollectionAndArray(scriptingOptions.Namespaces, so.Namespaces);
		}

		protected List<ScriptObjectBase> Objects 
		{
			get { return m_Objects; }
		}
		#endregion protected methods

		#region ExpressionBase.ICalculator Members

		internal bool TryGetValue(string text, TContext context, out object value)
		{
			if (text == null || text.Length == 0)
			{
				value = null;
				return false;
			}

			ScriptObjectBase scriptObject = GetScriptObject(context, text);
			if (scriptObject == null)
			{
				value = null;
				return false;
			}

			// Unlike the subclasses' TryCalculate, this path checks no tags and reports no
			// dependencies.
			return scriptObject.Evaluate(context, out value);
		}

		#endregion ExpressionBase.ICalculator Members

		public abstract class ScriptObjectBase
		{
			TContext m_Context;
			string m_ExpressionText;
			string[] m_Namespaces;
			string[] m_ExternalAssemblies;

			#region protected methods
			protected abstract object GetExpressionValue();
			/// <summary>
			/// The default calculation always succeeds; subclasses override it to refuse evaluation
			/// or to catch their own exceptions.
			/// </summary>
			protected virtual bool Calculate(out object value)
			{
				value = GetExpressionValue();
				return true;
			}
			#endregion protected methods

			#region internal
			internal bool Evaluate(TContext context, out object value)
			{
				value = null;
				// Locking serializes evaluations of one object, because the context is held in a
				// field shared by all callers.
				lock (this)
				{
					m_Context = context;
					try
					{
						return Calculate(out value);
					}
					finally
					{
						// Resetting the context after each call means Context, and every member
						// derived from it, is usable only inside Calculate.
						m_Context = default(TContext);
					}
				}
			}

			internal string ExpressionText
			{
				get { return m_ExpressionText; }
				set { m_ExpressionText = value; }
			}

			internal string[] Namespaces
			{
				get { return m_Namespaces; }
				set { m_Namespaces = value; }
			}

			internal string[] ExternalAssemblies
			{
				get { return m_ExternalAssemblies; }
				set { m_ExternalAssemblies = value; }
			}

			internal TContext Context
			{
				get { return this.m_Context; }
			}

			#endregion internal methods
		}
	}
}
