// The function table of the expression language, which stands in no part: written from its callers.
// NullCheckFunctionsBase, VdlLikeFunctions and AdoLikeFunctions register their functions through e();
// FunctionCallSymbol.ResolveOperandType picks one by name and argument types; ExpressionBuilder emits
// the call of the resolved function's C# implementation.
using System;
using System.Collections.Generic;

namespace C1.C1DataExtender
{
	public abstract class CompilerSettings
	{
		readonly List<FunctionDefinition> functions = new List<FunctionDefinition>();

		/// <summary>The registered functions, in the order they were added.</summary>
		internal List<FunctionDefinition> e()
		{
			return functions;
		}

		/// <summary>The settings of the view definition language.</summary>
		public static CompilerSettings GetDefault()
		{
			return VdlLikeFunctions.Instance();
		}

		/// <summary>
		/// The first function registered under the name (in any case) whose parameters take the
		/// argument types; an argument of unknown (null) type fits any parameter. Null when none fits.
		/// </summary>
		internal FunctionDefinition ResolveFunction(string name, Type[] argTypes)
		{
			foreach (FunctionDefinition f in functions)
			{
				if (string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase) && f.Accepts(argTypes))
					return f;
			}
			return null;
		}
	}

	/// <summary>A function of the expression language: its name, parameter and result types, and the C# method that implements it.</summary>
	internal class FunctionDefinition
	{
		readonly Type[] parameterTypes;
		readonly Type resultType;
		readonly string csImpl;

		public FunctionDefinition(string name, Type[] parameterTypes, Type resultType, string csImpl)
		{
			Name = name;
			this.parameterTypes = parameterTypes;
			this.resultType = resultType;
			this.csImpl = csImpl;
		}

		public string Name { get; private set; }

		public Type GetResultType()
		{
			return resultType;
		}

		/// <summary>The full name of the implementing method, as the generated code calls it.</summary>
		public string CallCSImpl()
		{
			return csImpl;
		}

		internal bool Accepts(Type[] argTypes)
		{
			if (argTypes.Length != parameterTypes.Length)
				return false;
			for (int i = 0; i < argTypes.Length; i++)
			{
				if (argTypes[i] != null && !parameterTypes[i].IsAssignableFrom(argTypes[i]))
					return false;
			}
			return true;
		}
	}
}
