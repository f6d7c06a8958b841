/*
 * Declares internal sealed marker attributes that have no fields, properties or behaviour of their
 * own; applying one only adds metadata to the target. Every declaration carries the same two
 * marking attributes and differs only in its AttributeUsage targets, which the compiler enforces.
 */
using System;
using System.Reflection;

namespace SmartAssembly.Attributes
{
	/// <summary>
	/// Allowed only on classes, structs, constructors and methods. With AttributeUsage defaults it
	/// may appear once per target and is inherited by derived classes.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class ObfuscateControlFlowAttribute: Attribute {}

	/// <summary>
	/// Unlike the previous attribute, it may also be placed on the assembly and on modules.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Struct)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute: Attribute {}

	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class DoNotObfuscateControlFlowAttribute: Attribute {}

	/// <summary>
	/// This attribute is applied to its own declaration as well as to every other declaration in
	/// this file.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Property | AttributeTargets.Struct)]
	internal sealed class DoNotObfuscateAttribute: Attribute {}

	/// <summary>
	/// Only methods may carry this attribute.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute: Attribute {}

	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class ObfuscateToAttribute: Attribute {
		/// <summary>
		/// A newName argument is required wherever the attribute is applied, but it is not stored,
		/// so no property exposes it.
		/// </summary>
		public ObfuscateToAttribute(string newName) {}
	}

	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct)]
	internal sealed class ObfuscateNamespaceToAttribute: Attribute {
		public ObfuscateNamespaceToAttribute(string newName) {}
	}

	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct)]
	internal sealed class DoNotObfuscateTypeAttribute: Attribute {}

	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Struct)]
	internal sealed class EncodeStringsAttribute: Attribute {}

	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Struct)]
	internal sealed class DoNotEncodeStringsAttribute: Attribute {}

	/// <summary>
	/// Has the widest target set in this file, adding events and parameters.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Module | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Struct)]
	internal sealed class DoNotPruneAttribute: Attribute {}

	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct)]
	internal sealed class DoNotPruneTypeAttribute: Attribute {}

	/// <summary>
	/// Like the other type-only attributes here, it is restricted to classes, enums, interfaces and
	/// structs.
	/// </summary>
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	[DoNotObfuscate]
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Struct)]
	internal sealed class DoNotSealTypeAttribute: Attribute {}

}
