using System;

// ReSharper disable once CheckNamespace
class VersionInfo
{
	// ReSharper disable once InconsistentNaming
	internal const string Version = "20223.777";
}
