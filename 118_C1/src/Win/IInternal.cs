/*
 * Declares three internal interfaces, each requiring implementers to provide exactly one method.
 */
namespace C1.Win
{
	internal interface IC1CompactSupportInfo
	{
		void SetupCompactSupport(string expireVersion);
	}

	internal interface IC1LibrarySupport
	{
		System.Reflection.Assembly GetLibrarySupport();
	}

	internal interface IC1RuntimeSupport
	{
		string GetCc();
	}
}
