using System.Reflection;

namespace C1.MellaTro
{
	#region CheckAfterBuild

	/// <summary>
	/// Determines check after build setting.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	enum CheckAfterBuild
	{
		/// <summary>Don't autocheck after build.</summary>
		Never,
		/// <summary>Autocheck after build.</summary>
		Always,
		/// <summary>Autocheck after build if release configuration was built.</summary>
		ReleaseOnly
	}

	#endregion CheckAfterBuild
}
