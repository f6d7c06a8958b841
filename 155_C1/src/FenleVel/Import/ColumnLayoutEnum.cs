using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.FenleVel.Import
{
	/// <summary>
	/// Values 0 to 2 line up with C1.TalleRen.ColumnLayoutEnum, member for member.
	/// </summary>
	[DoNotObfuscateType]
	[Obfuscation(Exclude=true, ApplyToMembers=true)]
	internal enum ColumnLayoutEnum
	{
		Down,
		Accross,
		Labels
	}
}
