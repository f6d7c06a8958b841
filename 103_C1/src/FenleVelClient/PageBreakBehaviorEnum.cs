using System;
using System.ComponentModel;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Specifies the pagebreak behavior.
	/// </summary>
	[SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal enum PageBreakBehaviorEnum
	{
		/// <summary>
		/// The value is inherited.
		/// </summary>
		Default = 0,
		/// <summary>
		/// Force break.
		/// </summary>
		MustBreak = 1,
		/// <summary>
		/// Want to break.
		/// </summary>
		PreferredBreak = 2,
		/// <summary>
		/// <para>Prefer to break. Use "PreferredBreak" instead.</para>
		/// </summary>
		[Obsolete("Use PreferredBreak instead")]
		[EditorBrowsable( EditorBrowsableState.Never)]
		PrefferedBreak = 2,
		/// <summary>
		/// Don't break.
		/// </summary>
		NoBreak = 3,
	}
}
