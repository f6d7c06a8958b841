/*
 * Auto is zero; six providers follow, OLEDB 1 through ExternalObject 6.
 */
namespace C1.TalleRen
{
	public enum DataProvider
	{
		Auto,
		OLEDB,
		ODBC,
		SqlServerCe3_5,
		SqlServerCe4_0,
		XmlFile,
		ExternalObject
	}
}
