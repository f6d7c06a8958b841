/*
 * Lists five line drawing styles, with None at zero as the default value.
 */
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.C1Themes.Shared
{
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal enum LineStyle
	{
		None = 0,
		Single = 1,
		Double = 2,
		Raised = 3,
		Inset = 4,
	}
}
