// Written from its caller (557's ProxyTypeFactory): the dynamic module LiveLinq defines its generated types in.
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace C1.LiveLinq.TypeGeneration
{
	internal static class Module
	{
		static ModuleBuilder _module;

		static ModuleBuilder Builder
		{
			get
			{
				if (_module == null)
				{
					var assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("C1.LiveLinq.Generated"), AssemblyBuilderAccess.Run);
					_module = assembly.DefineDynamicModule("C1.LiveLinq.Generated");
				}
				return _module;
			}
		}

		public static TypeBuilder DefineType(string name, TypeAttributes attributes)
		{
			return Builder.DefineType(name, attributes);
		}
	}
}
