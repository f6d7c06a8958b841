// AttributesAndModifiers.cs
//
// These attributes and modifiers control how SmartAssembly .NET will obfuscate and optimize your application.
//
// The visibility of these attributes and modifiers can be changed by regular visibility modifiers (public, internal or required).
// Use Required if you want to be able to use using attributes and modifiers on each of your assemblies.
using System;
namespace SmartAssembly.Attributes
{
	//Apply this attribute to an assembly, module, class, struct, enum, method or field to exclude this item from the obfuscation process.
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Method|AttributeTargets.Field|AttributeTargets.Interface|AttributeTargets.Delegate)]
	internal sealed class DoNotObfuscateAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new do not obfuscate attribute.
		/// </summary>
		public DoNotObfuscateAttribute()
		{
		}
	}
	
	//Apply this attribute to a class, struct, enum or interface to exclude its type from the obfuscation process. 
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class DoNotObfuscateTypeAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new do not obfuscate type attribute.
		/// </summary>
		public DoNotObfuscateTypeAttribute()
		{
		}
	}
	
	//Apply this attribute to an assembly, module, class, struct, enum, constructor, method, property, field, event, interface, parameter or delegate to exclude it from the optimization (pruning) process.
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Constructor|AttributeTargets.Method|AttributeTargets.Property|AttributeTargets.Field|AttributeTargets.Event|AttributeTargets.Interface|AttributeTargets.Parameter|AttributeTargets.Delegate)]
	internal sealed class DoNotPruneAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new do not prune attribute.
		/// </summary>
		public DoNotPruneAttribute()
		{
		}
	}
	
	//Apply this attribute to a class, struct, enum or interface to exclude its type from the optimization (pruning) process.
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class DoNotPruneTypeAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new do not prune type attribute.
		/// </summary>
		public DoNotPruneTypeAttribute()
		{
		}
	}
	
	//DoNotSealTypeAttribute
	//Apply this attribute to a class, struct, enum or interface to prevent SmartAssembly from sealing this type. (default sealing setting for the project must be enabled)
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class DoNotSealTypeAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new do not seal type attribute.
		/// </summary>
		public DoNotSealTypeAttribute()
		{
		}
	}
		
	//ReportException
	//Apply this attribute to a method to report the exceptions that occur in the method to Reflector.
	//SmartAssembly.Generated_Code.ExceptionReport.Report(Exception exception, Object[] stateList) must be called in the method's catch block
	[AttributeUsage(AttributeTargets.Method)]
	internal sealed class ReportExceptionAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new report exception attribute.
		/// </summary>
		public ReportExceptionAttribute()
		{
		}
	}

	//Apply this attribute to a type or method to override the default obfuscate control flow settings for the project.
	//This attribute has no effect when control flow obfuscation is disabled.
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class ObfuscateControlFlowAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new obfuscate control flow attribute.
		/// </summary>
		public ObfuscateControlFlowAttribute()
		{
		}
	}

	//Apply this attribute to a type or method to override the default obfuscate control flow settings for the project.
	//This attribute has no effect when control flow obfuscation is not selected.
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class DoNotObfuscateControlFlowAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new do not obfuscate control flow attribute.
		/// </summary>
		public DoNotObfuscateControlFlowAttribute()
		{
		}
	}
		
	//Apply this attribute to a class, struct, enum, method, field or interface to override the renaming of this item, or the default renaming settings.
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Method|AttributeTargets.Field|AttributeTargets.Interface)]
	internal sealed class ObfuscateToAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new obfusctate to attribute.
		/// </summary>
		/// <param name="newName">Replacement value.</param>
		public ObfuscateToAttribute(string newName)
		{
		}
	}

	// Apply this attribute to a class, struct, enum or interface to override the renaming of the namespace for this type.
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Interface)]
	internal sealed class ObfuscateNamespaceToAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new obfusctate namespace attribute.
		/// </summary>
		/// <param name="newName">Replacement value.</param>
		public ObfuscateNamespaceToAttribute(string newName)
		{
		}
	}
	
	//Apply this attribute to an assembly, module, class, struct, constructor or method to exclude the strings from this item from the string encoding process.
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class DoNotEncodeStringsAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new do not encode strings attribute.
		/// </summary>
		public DoNotEncodeStringsAttribute()
		{
		}
	}
	
	//Apply this attribute to a type, constructor or method to override the default string encoding settings.
	//This attribute has no effect when string encoding is disabled.
	[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class EncodeStringsAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new encode strings attribute.
		/// </summary>
		public EncodeStringsAttribute()
		{
		}
	}
		
	//Apply this attribute to a method to exclude it from the member references proxy generation.
	[AttributeUsage(AttributeTargets.Assembly|AttributeTargets.Module|AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Constructor|AttributeTargets.Method)]
	internal sealed class ExcludeFromMemberRefsProxyAttribute : System.Attribute
	{
		/// <summary>
		/// Creates a new exclude from member refs proxy attribute.
		/// </summary>
		public ExcludeFromMemberRefsProxyAttribute()
		{
		}
	}
}
