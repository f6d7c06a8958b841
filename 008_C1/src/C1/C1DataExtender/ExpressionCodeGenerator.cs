// Written for 008_C1 from its callers (RowExpressionEvaluator, DataExpressionCodeGenerator, RowExpression,
// ColumnExpression3, RowExpressionEvaluator2, C1ExpressionDef, VDLExprFuncImpl): they stand in no part.
// An expression's text is a method body in a CodeDOM language (the expression builder emits C# such as
// "return Row[\"Qty\"] ...;"); it is compiled once into a class derived from the evaluator's implementation
// type (an ExpressionImplBase) whose Eval runs that body, and evaluated through that instance.
namespace C1.C1DataExtender
{
	using System;
	using System.CodeDom;
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;

	internal abstract class ExpressionCodeGenerator
	{
		private const string ClassName = "ExpressionImpl";

		[ThreadStatic]
		private static Stack<LocaleContext> _contextStack;

		private readonly CompilerSettings _settings;
		private string _language = "";
		private string _text = "";
		private ExpressionImplBase _impl;

		protected ExpressionCodeGenerator(CompilerSettings settings)
		{
			_settings = settings;
		}

		/// <summary>The culture contexts of the evaluations running on this thread, innermost on top.</summary>
		public static Stack<LocaleContext> GetContextStack()
		{
			if (_contextStack == null)
				_contextStack = new Stack<LocaleContext>();
			return _contextStack;
		}

		/// <summary>The function tables the expression's operands resolve against.</summary>
		internal CompilerSettings GetSettings()
		{
			return _settings;
		}

		public string GetLanguage()
		{
			return _language;
		}

		public void SetLanguage(string language)
		{
			language = NullHelper.Normalize(language);
			if (_language != language)
			{
				_language = language;
				_impl = null;
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				value = NullHelper.Normalize(value);
				if (_text != value)
				{
					_text = value;
					_impl = null;
				}
			}
		}

		public void SetExpression(string text)
		{
			this.Text = text;
		}

		/// <summary>The abstract class the compiled expression derives from.</summary>
		protected abstract Type GetImplementationType();

		/// <summary>The compiled expression, compiled on first use after the text or language changed.</summary>
		internal ExpressionImplBase Impl
		{
			get { return this.GetInstance(); }
		}

		public ExpressionImplBase GetInstance()
		{
			if (_impl == null)
				_impl = this.Compile();
			return _impl;
		}

		public object Evaluate()
		{
			return this.GetInstance().Eval();
		}

		/// <summary>Makes the compiler parameters and the namespace the expression class is generated in.</summary>
		protected internal virtual EvaluatorState CreateGenerationContext()
		{
			EvaluatorState state = new EvaluatorState();
			Type implType = this.GetImplementationType();
			CompilerParameters parameters = state.GetCompilerParameters();
			parameters.GenerateInMemory = true;
			parameters.GenerateExecutable = false;
			parameters.ReferencedAssemblies.Add("System.dll");
			parameters.ReferencedAssemblies.Add(implType.Assembly.Location);
			state.GetCodeNamespace().Imports.Add(new CodeNamespaceImport("System"));
			return state;
		}

		private ExpressionImplBase Compile()
		{
			if (NullHelper.IsNullOrEmptyTrimmed(_language))
				throw new InvalidOperationException("The expression has no language.");
			if (!CodeDomProvider.IsDefinedLanguage(_language))
				throw new NotSupportedException("Unknown expression language: " + _language);

			EvaluatorState state = this.CreateGenerationContext();
			Type implType = this.GetImplementationType();

			CodeTypeDeclaration type = new CodeTypeDeclaration(ClassName);
			type.IsClass = true;
			type.TypeAttributes = System.Reflection.TypeAttributes.Public;
			type.BaseTypes.Add(new CodeTypeReference(implType));
			CodeMemberMethod eval = new CodeMemberMethod();
			eval.Name = "Eval";
			eval.Attributes = MemberAttributes.Public | MemberAttributes.Override;
			eval.ReturnType = new CodeTypeReference(typeof(object));
			eval.Statements.Add(new CodeSnippetStatement(_text));
			type.Members.Add(eval);

			CodeNamespace ns = state.GetCodeNamespace();
			ns.Types.Add(type);
			CodeCompileUnit unit = new CodeCompileUnit();
			unit.Namespaces.Add(ns);

			using (CodeDomProvider provider = CodeDomProvider.CreateProvider(_language))
			{
				CompilerResults results = provider.CompileAssemblyFromDom(state.GetCompilerParameters(), unit);
				if (results.Errors.HasErrors)
				{
					StringBuilder message = new StringBuilder();
					foreach (CompilerError error in results.Errors)
					{
						if (!error.IsWarning)
							message.AppendLine(error.ErrorText);
					}
					throw new InvalidOperationException(message.ToString().Trim());
				}
				return (ExpressionImplBase)results.CompiledAssembly.CreateInstance(ns.Name + "." + ClassName);
			}
		}

		/// <summary>What one compilation of an expression is made with.</summary>
		protected internal class EvaluatorState
		{
			private readonly CompilerParameters _parameters = new CompilerParameters();
			private readonly CodeNamespace _namespace = new CodeNamespace("C1.C1DataExtender.Generated");

			public CompilerParameters GetCompilerParameters()
			{
				return _parameters;
			}

			public CodeNamespace GetCodeNamespace()
			{
				return _namespace;
			}
		}
	}

	/// <summary>The culture and case rule an expression is evaluated under (LIKE reads them).</summary>
	internal class LocaleContext
	{
		private readonly CultureInfo _culture;
		private readonly bool _ignoreCase;

		public LocaleContext(CultureInfo culture, bool ignoreCase)
		{
			_culture = culture ?? CultureInfo.CurrentCulture;
			_ignoreCase = ignoreCase;
		}

		public CultureInfo GetCulture()
		{
			return _culture;
		}

		public bool IsCaseSensitive()
		{
			return !_ignoreCase;
		}
	}
}
