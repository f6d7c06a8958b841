/*
 * Auto is zero and so the default; Text is 1 and Table is 2.
 */
namespace C1.FenleVel.Export.Xls
{
	public enum XlsBookContentEnum
	{
		Auto,
		Text,
		Table
	}
}
