/*
 * Declares three internal contracts: reading or updating support-info text, and returning an
 * Assembly.
 */
namespace C1.Win
{
	internal interface IC1RuntimeSupport
	{
		string GetRuntimeSupportInfo();
	}

	internal interface IC1CompactSupportInfo
	{
		void UpdateSupportInfo(string info);
	}

	internal interface IC1LibrarySupport
	{
		System.Reflection.Assembly GetCallingAssembly();
	}
}
