using System;
using System.Reflection;

namespace SmartAssembly.Attributes
{
	//This attribute will instruct SmartAssember to report exceptions that occur inside the marked method
	//This is only attribute that is used for exception reporting - all others must be enabled/disabled using GUI settings
	//Methods that use iterators will be reported even if they don't have this attribute
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : Attribute
	{

	}

	//This attribute will instruct SmartAssembly to obfuscate Control Flow in the marked method/methods 
	//when one or more attributes is used (no matter which one) then other methods are not protected (unless using AutomaticControlFlowObfuscationAttribute)
	//simpler version is to enable protection for only some methods in IL Code settings dialog
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : Attribute
	{

	}

	//This attribute will instruct SmartAssembly to skip Control Flow obfuscation in the marked method
	//This attribute will only have effect if AutomaticControlFlowObfuscationAttribute is used
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
	{

	}

	//This attribute will instruct Smart Assembly to encode all strings in the method. 
	//This attribute will only have effect if StringEncodingAttribute is used
	//and particular string is assigned to or used as argument in a method
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : Attribute
	{

	}
}
