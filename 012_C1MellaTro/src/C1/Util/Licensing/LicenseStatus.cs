namespace C1.Util.Licensing
{
	/// <summary>
	/// These are constants, so any change needs a rebuild of everything that uses them.
	/// </summary>
	internal static class AssemblyNames
	{
		public const string Title = "VelteNor IntelliSpell";//assembly version info title
		public const string Desc = "VelteNor IntelliSpell";//assembly version info description
	}

	internal enum LicenseStatus
	{
		Valid,
		Expired,
		Unlicensed
	}
}
