using System;
using System.Reflection;

namespace C1.MellaTro.Settings
{
	#region SimplifiedCodeElements

	/// <summary>
	/// Describes elements of a CSS file.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[Flags()]
	enum SimplifiedCodeElements
	{
		/// <summary>Do not use any elements.</summary>
		None = 0,

		/// <summary>String elements.</summary>
		Strings = 0x0001,

		/// <summary>Comment elements.</summary>
		Comments = 0x0002
	}

	#endregion SimplifiedCodeElements
}
