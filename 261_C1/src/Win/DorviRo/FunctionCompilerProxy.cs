/*
 * Gives access to a FunctionCompiler through the Processor member of its AppDomainProxy base,
 * switching caching on at construction so compiled functions come back as key strings. The
 * parameterless constructor passes true where the other constructor passes isolated. Compile
 * requests go to the compiler's int overload.
 */
using System.Collections;
namespace C1.Win.DorviRo
{
	#region ** class FunctionCompilerProxy

	internal class FunctionCompilerProxy : AppDomainProxy<FunctionCompiler>
	{
		#region ** constructor
		public FunctionCompilerProxy()
			: base(null, true)
		{
			if (Processor != null)
			{
				Processor.SetCacheEnabled(true);
			}
		}

		public FunctionCompilerProxy(bool isolated)
			: base(null, isolated)
		{
			if (Processor != null)
			{
				Processor.SetCacheEnabled(true);
			}
		}

		#endregion ** constructor

		#region ** public members

		public object CompileFunction(FunctionCodeLanguageEnum language, FunctionCodeTypeEnum codeType, string code, string argumentName, System.Collections.ArrayList errors, string errorPrefix, bool isolated)
		{
			if (Processor != null)
			{
				int languageValue = (int)language;
				int codeTypeValue = (int)codeType;
				return Processor.CompileFunction(languageValue, codeTypeValue, code, argumentName, errors, errorPrefix, isolated);
			}
			return null;
		}

		[global::System.Runtime.CompilerServices.SpecialName]
		public string[] GetCompileErrors()
		{
			if (Processor == null)
			{
				return null;
			}
			return Processor.GetCompileErrors();
		}

		public double Evaluate(object function, double x)
		{
			// These assume Processor is set, whereas the compile methods return null when it is
			// not.
			return Processor.Evaluate(function, x);
		}

		public double[] EvaluateSeries(object function, double[] xValues)
		{
			return Processor.EvaluateSeries(function, xValues);
		}

		#endregion
	}

	#endregion ** class FunctionCompilerProxy
}
