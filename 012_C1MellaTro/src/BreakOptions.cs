using System;
using System.Reflection;

namespace C1.MellaTro
{
	#region BreakOptions

	/// <summary>
	/// Determines additional conditions when an exceptional case should apply.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[Flags()]
	enum BreakOptions
	{
		/// <summary>Nothing.</summary>
		None = 0,

		/// <summary>Break words which contains underscore.</summary>
		Underscore = 1,

		/// <summary>Break mixed case words.</summary>
		MixedCase = 2,

		/// <summary>The default choice is to break on underscore.</summary>
		Default = Underscore,
	}

	#endregion BreakOptions
}
