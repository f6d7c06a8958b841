using System;
using System.Reflection;

namespace C1.MellaTro.Settings
{
	#region ScriptType

	/// <summary>
	/// Types of script that we want to support.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[Flags()]
	enum ScriptType
	{
		/// <summary>none.</summary>
		None = 0,

		/// <summary>C Sharp.</summary>
		CSharp = 0x0001,

		/// <summary>JavaScript.</summary>
		JavaScript = 0x0002,

		/// <summary>VB.NET.</summary>
		VB = 0x0004
	}

	#endregion ScriptType
}
