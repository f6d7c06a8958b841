/*
 * Compiles user-written C# or VB source for a function of one double into an in-memory assembly
 * with CodeDOM, and evaluates it. A reusable compile unit declares public class
 * UserFunction.Calculator with a public double Calculate method. CompileFunction fills in its
 * parameter and body, or replaces the whole unit with the caller's source, then compiles and
 * creates a Calculator. With caching on, the instance stays in a dictionary and the caller gets a
 * key string, which Evaluate and EvaluateSeries resolve. As a MarshalByRefObject sponsoring its
 * own lease, it can serve calls from another application domain.
 */
using System;
using System.Runtime.Remoting.Lifetime;
using System.Collections.Generic;

namespace C1.Win.DorviRo
{
	#region ** class FunctionCompiler

	internal class FunctionCompiler : MarshalByRefObject, ISponsor
	{
		#region ** fields
		/// <summary>
		/// When true, compiled instances are kept in cachedInstances and callers receive their key
		/// strings instead.
		/// </summary>
		private bool cacheEnabled;
		private Dictionary<string, Object> cachedInstances;
		/// <summary>
		/// Result of the latest provider call, read later by GetCompileErrors.
		/// </summary>
		private System.CodeDom.Compiler.CompilerResults compilerResults;
		/// <summary>
		/// These four form one CodeDOM tree, linked once by InitializeCodeDom and edited in place
		/// by each Function or ExpressionBody compile.
		/// </summary>
		private System.CodeDom.CodeCompileUnit compileUnit = new System.CodeDom.CodeCompileUnit();
		private System.CodeDom.CodeNamespace codeNamespace = new System.CodeDom.CodeNamespace("UserFunction");
		private System.CodeDom.CodeMemberMethod calculateMethod = new System.CodeDom.CodeMemberMethod();
		private System.CodeDom.CodeTypeDeclaration calculatorType = new System.CodeDom.CodeTypeDeclaration("Calculator");
		/// <summary>
		/// Created on first use by the getters below and reused afterwards.
		/// </summary>
		private System.CodeDom.Compiler.CodeDomProvider csharpProvider;
		private System.CodeDom.Compiler.CodeDomProvider vbProvider;
		#endregion
		#region ** constructor

		public FunctionCompiler()
		{
			this.InitializeCodeDom();
		}

		#endregion ** constructor
		[global::System.Runtime.CompilerServices.SpecialName]
		private System.CodeDom.Compiler.CodeDomProvider GetCSharpProvider()
		{
			if (this.csharpProvider == null)
			{
				this.csharpProvider = new Microsoft.CSharp.CSharpCodeProvider();
			}
			return this.csharpProvider;
		}
	
		[global::System.Runtime.CompilerServices.SpecialName]
		private System.CodeDom.Compiler.CodeDomProvider GetVBProvider()
		{
			if (this.vbProvider == null)
			{
				this.vbProvider = new Microsoft.VisualBasic.VBCodeProvider();
			}
			return this.vbProvider;
		}

		#region ** Initial internal CodeDom

		/// <summary>
		/// Parameters, statements and base types are not set here; each compile adds them.
		/// </summary>
		private void InitializeCodeDom()
		{
			compileUnit.Namespaces.Add(codeNamespace);
			codeNamespace.Imports.Add(new System.CodeDom.CodeNamespaceImport("System"));
			codeNamespace.Types.Add(calculatorType);

			calculateMethod.ReturnType = new System.CodeDom.CodeTypeReference(typeof(double));

			calculatorType.TypeAttributes = System.Reflection.TypeAttributes.Public;
			calculatorType.Members.Add(calculateMethod);

			calculateMethod.Attributes = System.CodeDom.MemberAttributes.Public;
			calculateMethod.Name = "Calculate";
	
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public bool GetCacheEnabled()
		{
			return cacheEnabled;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public void SetCacheEnabled(bool enabled)
		{
			cacheEnabled = enabled;
		}
		#endregion

		#region ** override ISponsor.Renewal

		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand,
			Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
		public override object InitializeLifetimeService()
		{
			// Sets a five-minute initial lease and registers this object as its own sponsor, so
			// the lease manager calls Renewal before collecting it. The lease can only be changed
			// while it is still in its initial state.
			ILease lease = (ILease)base.InitializeLifetimeService();
			if (lease.CurrentState == LeaseState.Initial)
			{
				lease.InitialLeaseTime = TimeSpan.FromMinutes(5.0);
				lease.SponsorshipTimeout = TimeSpan.FromSeconds(2.0);
				lease.Register(this, lease.SponsorshipTimeout);
			}
			return lease;
		}


		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand,
			Flags = System.Security.Permissions.SecurityPermissionFlag.Infrastructure)]
		TimeSpan ISponsor.Renewal(ILease lease)
		{
			// Each renewal extends the lease by the 2-second sponsorship timeout, so the object
			// stays alive for as long as it keeps answering.
			return lease.SponsorshipTimeout;
		}

		#endregion ** ISponsor.Renewal

		#region ** public members

		/// <summary>
		/// Takes language and code type as ints and converts them back to the enums.
		/// </summary>
		public object CompileFunction(int language, int codeType, string code, string argumentName, System.Collections.ArrayList errors, string errorPrefix, bool isolated)
		{
			FunctionCodeLanguageEnum codeLanguage = (FunctionCodeLanguageEnum)(Enum.ToObject(typeof(FunctionCodeLanguageEnum), language));
			FunctionCodeTypeEnum functionCodeType = (FunctionCodeTypeEnum)(Enum.ToObject(typeof(FunctionCodeTypeEnum), codeType));
			return this.CompileFunction(codeLanguage, functionCodeType, code, argumentName, errors, errorPrefix, isolated);
		}

		public object CompileFunction(FunctionCodeLanguageEnum language, FunctionCodeTypeEnum codeType, string code, string argumentName, System.Collections.ArrayList errors, string errorPrefix, bool isolated)
		{
			// Any language other than CSharp is compiled as VB.
			System.CodeDom.Compiler.CodeDomProvider provider = ((language == FunctionCodeLanguageEnum.CSharp) ? this.GetCSharpProvider() : this.GetVBProvider());
			// The type declaration is shared, so its base types are reset on every call. Outside
			// isolation, Calculator implements this assembly's ISimpleFunction so that Evaluate
			// can call it without reflection.
			calculatorType.BaseTypes.Clear();
			if (!isolated)
			{
				if (language == FunctionCodeLanguageEnum.CSharp)
				{
					calculatorType.BaseTypes.Add(typeof(ISimpleFunction));
				}
				else
				{
					calculatorType.BaseTypes.Add(typeof(object));
					calculatorType.BaseTypes.Add(typeof(ISimpleFunction));
				}
			}
			System.CodeDom.CodeCompileUnit unit = this.compileUnit;
			switch (codeType)
			{
				case FunctionCodeTypeEnum.Function:
				case FunctionCodeTypeEnum.ExpressionBody:
				{
					// Clearing removes what the previous compile added. The parameter takes
					// argumentName so the user code can use its own name for x. ExpressionBody
					// code is wrapped in a return, e.g. "x * x" becomes "return x * x;" in C#,
					// while Function code is the whole method body.
					calculateMethod.Statements.Clear();
					calculateMethod.Parameters.Clear();
					calculateMethod.Parameters.Add(new System.CodeDom.CodeParameterDeclarationExpression(typeof(double), argumentName));
					calculateMethod.ImplementationTypes.Clear();
					string body;
					if (language == FunctionCodeLanguageEnum.CSharp)
					{
						body = ((codeType == FunctionCodeTypeEnum.ExpressionBody) ? ("return " + code + ";") : code);
					}
					else
					{
						if (!isolated)
						{
							// VB needs the method itself marked as implementing the interface
							// member, not only the class.
							calculateMethod.ImplementationTypes.Add(typeof(ISimpleFunction));
						}
						body = ((codeType == FunctionCodeTypeEnum.ExpressionBody) ? ("return " + code) : code);
					}
					calculateMethod.Statements.Add(new System.CodeDom.CodeExpressionStatement(new System.CodeDom.CodeSnippetExpression(body)));
					break;
				}
				// The caller's text is the whole compilation unit and the shared tree is not used,
				// so the text must declare UserFunction.Calculator itself. Isolated code gets its
				// own UserFunction.ISimpleFunction declaration prepended, because this assembly is
				// not referenced then. Otherwise a using or Imports of C1.Win.DorviRo is
				// prepended.
				case FunctionCodeTypeEnum.Unit:
					if (language == FunctionCodeLanguageEnum.CSharp)
					{
						if (isolated)
						{
							unit = new System.CodeDom.CodeSnippetCompileUnit(
								"namespace UserFunction{ public interface ISimpleFunction{double Calculate( double x);}}" +
									code);
						}
						else
						{
							unit = new System.CodeDom.CodeSnippetCompileUnit("using C1.Win.DorviRo;\n" + code);
						}
					}
					else
					{
						if (isolated)
						{
							unit =
								new System.CodeDom.CodeSnippetCompileUnit(
									"Namespace UserFunction" +
									"\nInterface ISimpleFunction" +
									"\nFunction Calculate(x as double) as double" +
									"\nEnd Interface" +
									"\nEnd Namespace" +
									"\n" + code);
						}
						else
						{
							unit = new System.CodeDom.CodeSnippetCompileUnit("imports C1.Win.DorviRo\n" + code);
						}
					}
					break;
			}
			// Outside isolation, this assembly's file is referenced as well, so ISimpleFunction
			// resolves.
			System.CodeDom.Compiler.CompilerParameters parameters = ((isolated)
				? new System.CodeDom.Compiler.CompilerParameters(new string[]{"mscorlib.dll"})
				: new System.CodeDom.Compiler.CompilerParameters(new string[]{
					"mscorlib.dll",
					System.Reflection.Assembly.GetExecutingAssembly().Location
				}));
			parameters.GenerateInMemory = true;
			try
			{
				// Any exception from the compiler returns null without adding anything to errors.
				if (provider != null) this.compilerResults = provider.CompileAssemblyFromDom(parameters, unit);
			}
			catch
			{
				return null;
			}
			if (this.compilerResults == null)
			{
				return null;
			}
			object result;
			// Any entry in Errors fails the compile, and that collection holds warnings as well as
			// errors. Each entry is copied to errors as "prefix text".
			if (this.compilerResults.Errors.Count > 0)
			{
				int errorCount = this.compilerResults.Errors.Count;
				if (errors != null)
				{
					for (int index = 0; index < errorCount; index++)
					{
						errors.Add(string.Format("{0} {1}", errorPrefix, this.compilerResults.Errors[index].ErrorText));
					}
				}
				return null;
			}
			else
			{
				// CreateInstance gives null when the compiled code has no UserFunction.Calculator.
				result = this.compilerResults.CompiledAssembly.CreateInstance("UserFunction.Calculator");
				if (this.cacheEnabled && result != null)
				{
					if (this.cachedInstances == null)
					{
						this.cachedInstances = new Dictionary<string, Object>();
					}
					// Each compile gets a fresh GUID key, so repeated compiles of the same code
					// add separate entries.
					string key = System.Guid.NewGuid().ToString();
					this.cachedInstances.Add(key, result);
					result = key;
				}
			}
			return result;
		}
		[global::System.Runtime.CompilerServices.SpecialName]
		public string[] GetCompileErrors()
		{
			// Reads the stored results, so a CompileFunction call that got results from the
			// provider must come first. Entries are listed without a prefix.
			int errorCount = this.compilerResults.Errors.Count;
			string[] messages = new string[errorCount];
			for (int index = 0; index < errorCount; index++)
			{
				messages[index] = this.compilerResults.Errors[index].ErrorText;
			}
			return messages;
		}

		public double Evaluate(object function, double x)
		{
			// An unknown key returns NaN. Instances of this assembly's ISimpleFunction are called
			// directly. Others, such as isolated ones with their own interface, are called through
			// reflection on a public Calculate, and NaN is returned if there is none.
			double result = (double.NaN);
			string key = function as string;
			if (key != null && cachedInstances != null)
			{
				if (cachedInstances.ContainsKey(key))
				{
					function = cachedInstances[key];
				}
				else
				{
					return result;
				}
			}
			ISimpleFunction simpleFunction = function as ISimpleFunction;
			if (simpleFunction != null)
			{
				result = simpleFunction.Calculate(x);
			}
			else
			{
				System.Reflection.MethodInfo method = function.GetType().GetMethod("Calculate");
				if (method != null)
				{
					object[] arguments = new object[]{x};
					result = (double)method.Invoke(function, arguments);
				}
			}
			return result;
		}

		public double[] EvaluateSeries(object function, double[] xValues)
		{
			// Resolves keys as Evaluate does; null or empty input and unknown keys return null. If
			// no Calculate method is found, the array comes back all zeros. Reflection looks the
			// method up once for the whole series.
			double[] results = null;
			if (xValues == null || xValues.Length == 0)
			{
				return results;
			}
			string key = function as string;
			if (key != null && cachedInstances != null)
			{
				if (cachedInstances.ContainsKey(key))
				{
					function = cachedInstances[key];
				}
				else
				{
					return results;
				}
			}
			ISimpleFunction simpleFunction = function as ISimpleFunction;
			results = new double[xValues.Length];
			if (simpleFunction != null)
			{
				for (int index = 0; index < xValues.Length; index++)
				{
					results[index] = simpleFunction.Calculate(xValues[index]);
				}
			}
			else
			{
				System.Reflection.MethodInfo method = function.GetType().GetMethod("Calculate");
				if (method != null)
				{
					for (int index = 0; index < xValues.Length; index++)
					{
						object[] arguments = new object[]{xValues[index]};
						results[index] = (double)method.Invoke(function, arguments);
					}
				}
			}
			return results;
		}

		#endregion
	}

	#endregion ** class FunctionCompiler
}
