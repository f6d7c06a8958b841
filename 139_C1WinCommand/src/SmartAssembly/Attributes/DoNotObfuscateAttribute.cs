using System;

namespace SmartAssembly.Attributes {
	/// <summary>
	/// These are marker attributes only. Each AttributeUsage list fixes the declarations the marker
	/// may be placed on, and using it anywhere else is a compile error.
	/// </summary>
	[AttributeUsage( AttributeTargets.Assembly
		| AttributeTargets.Module
		| AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Method
		| AttributeTargets.Property
		| AttributeTargets.Field
		| AttributeTargets.Interface
		| AttributeTargets.Delegate )]
	sealed internal class DoNotObfuscateAttribute : Attribute {
		/// <summary>
		/// The attribute carries no data; tools that look for it check only whether it is present.
		/// </summary>
		public DoNotObfuscateAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	/// <summary>
	/// This variant applies only to type declarations.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Interface )]
	sealed internal class DoNotObfuscateTypeAttribute : Attribute {
		public DoNotObfuscateTypeAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	/// <summary>
	/// This marker has the widest target list of the group, adding events, constructors and
	/// parameters.
	/// </summary>
	[AttributeUsage( AttributeTargets.Assembly
		| AttributeTargets.Module
		| AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Constructor
		| AttributeTargets.Method
		| AttributeTargets.Property
		| AttributeTargets.Field
		| AttributeTargets.Event
		| AttributeTargets.Interface
		| AttributeTargets.Parameter
		| AttributeTargets.Delegate )]
	sealed internal class DoNotPruneAttribute : Attribute {
		public DoNotPruneAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	[AttributeUsage( AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Interface )]
	sealed internal class DoNotPruneTypeAttribute : Attribute {
		public DoNotPruneTypeAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	[AttributeUsage( AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Interface )]
	sealed internal class DoNotSealTypeAttribute : Attribute {
		public DoNotSealTypeAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	/// <summary>
	/// Allowed on methods only.
	/// </summary>
	[AttributeUsage( AttributeTargets.Method )]
	sealed internal class ReportExceptionAttribute : Attribute {
		public ReportExceptionAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	/// <summary>
	/// This attribute and the next one share the same targets, so either may be placed on the same
	/// class, struct, constructor or method.
	/// </summary>
	[AttributeUsage( AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Constructor
		| AttributeTargets.Method )]
	sealed internal class ObfuscateControlFlowAttribute : Attribute {
		public ObfuscateControlFlowAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	[AttributeUsage( AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Constructor
		| AttributeTargets.Method )]
	sealed internal class DoNotObfuscateControlFlowAttribute : Attribute {
		public DoNotObfuscateControlFlowAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	[AttributeUsage( AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Method
		| AttributeTargets.Field
		| AttributeTargets.Interface )]
	sealed internal class ObfuscateToAttribute : Attribute {
		/// <summary>
		/// The newName argument is accepted but not stored, so it cannot be read back through
		/// reflection on the attribute instance.
		/// </summary>
		public ObfuscateToAttribute(string newName) { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	[AttributeUsage( AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Interface )]
	sealed internal class ObfuscateNamespaceToAttribute : Attribute {
		public ObfuscateNamespaceToAttribute(string newName) { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	/// <summary>
	/// Unlike its counterpart below, this one can also be placed on a whole assembly or module.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Assembly
		| AttributeTargets.Module
		| AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Constructor
		| AttributeTargets.Method )]
	sealed internal class DoNotEncodeStringsAttribute : Attribute {
		public DoNotEncodeStringsAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	[AttributeUsage(
		AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Constructor
		| AttributeTargets.Method )]
	sealed internal class EncodeStringsAttribute : Attribute {
		public EncodeStringsAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}

	/// <summary>
	/// Can be placed on an assembly or module as well as on types and members.
	/// </summary>
	[AttributeUsage( AttributeTargets.Assembly
		| AttributeTargets.Module
		| AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Constructor
		| AttributeTargets.Method )]
	sealed internal class ExcludeFromMemberRefsProxyAttribute : Attribute {
		public ExcludeFromMemberRefsProxyAttribute() { /* Implementation is not needed because this attribute is for attributing only. */ }
	}
}
