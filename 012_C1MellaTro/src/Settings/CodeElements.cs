using System;
using System.Reflection;

namespace C1.MellaTro.Settings
{
	#region CodeElements

	/// <summary>
	/// Describes elements of a code.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[Flags()]
	enum CodeElements
	{
		/// <summary>Do not use any elements.</summary>
		None = 0,

		/// <summary>String elements.</summary>
		Strings = 0x0001,

		/// <summary>Comment elements.</summary>
		Comments = 0x0002,

		/// <summary>XML comment elements.</summary>
		XmlComments = 0x0004
	}

	#endregion CodeElements
}
