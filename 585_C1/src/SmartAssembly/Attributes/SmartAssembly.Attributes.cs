using System;

namespace SmartAssembly.Attributes {
	/// <summary>Indicates to Dotfuscator that an exception thrown in the attributed method should be [re]thrown. Adding this attribute is especially useful for applications that were originally written in VB.NET.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	[DoNotObfuscateType]
	internal sealed class ReportExceptionAttribute : Attribute {
		/// <summary>Create a new instance of the ReportExceptionAttribute class.</summary>
		public ReportExceptionAttribute() {
		}
	}
	/// <summary>Indicates to Dotfuscator that obfuscate control flow for described member.</summary>	
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	[DoNotObfuscateType]
	internal sealed class ObfuscateControlFlowAttribute : Attribute {
		/// <summary>Create a new instance of the ObfuscateControlFlowAttribute class.</summary>
		public ObfuscateControlFlowAttribute() {
		}
	}
	/// <summary>Indicates to Dotfuscator that do not obfuscate control flow for described member.</summary>	
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	[DoNotObfuscateType]
	internal sealed class DoNotObfuscateControlFlowAttribute : Attribute {
		/// <summary>Create a new instance of the DoNotObfuscateControlFlowAttribute class.</summary>
		public DoNotObfuscateControlFlowAttribute() {
		}
	}
	/// <summary>Harden string: Encode strings in described members.</summary>	
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
	[DoNotObfuscateType]
	internal sealed class EncodeStringsAttribute : Attribute {
		/// <summary>Create a new instance of the EncodeStringsAttribute class.</summary>
		public EncodeStringsAttribute() {
		}
	}
}
