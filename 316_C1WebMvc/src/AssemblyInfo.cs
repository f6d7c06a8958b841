internal static class AssemblyInfo
{
	/// <summary>
	/// A const is copied into every assembly that references it at compile time, so those
	/// assemblies keep the old value until they are rebuilt.
	/// </summary>
	public const string Version = "4.5.20203.296";
}
