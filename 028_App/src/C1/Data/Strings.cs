namespace C1.Data
{
	/// <summary>
	/// Names and messages of the Borland data provider (BDP) support: its registry keys, package
	/// assemblies and configuration files. Written from its callers BdpServices and
	/// C1BorlandDPConnection; no part declares it.
	/// </summary>
	internal class Strings
	{
		internal const string BorlandRegPath = @"SOFTWARE\Borland\Borland Data Provider\";
		internal const string BdpRegPath = @"SOFTWARE\Borland\BDS\3.0";
		internal const string BdpPackage = "Borland.Data.Provider.dll";
		internal const string BdpCommonPackage = "Borland.Data.Common.dll";
		internal const string BdpProvider = "Borland.Data.Provider";
		internal const string BdpCommon = "Borland.Data.Common";
		internal const string BdpConnectionFile = "bdpConnections.xml";
		internal const string BdpCshcFile = "bdpDataSources.xml";
		internal const string BorlandDataProvider = "Borland Data Provider";
		internal const string ProviderLoadException = "The Borland data provider could not be loaded.";
		internal const string CantCastToType = "The object cannot be cast to the Borland data provider type.";
	}
}
