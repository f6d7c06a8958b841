[assembly: System.Reflection.AssemblyConfiguration("WPF")]
// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//

[assembly: System.Reflection.AssemblyInformationalVersion("4.0.20221.764")]
[assembly: System.Reflection.AssemblyVersion("4.0.20221.764")]
[assembly: System.Reflection.AssemblyFileVersion("4.0.20221.764")]
/// <summary>
/// Defines the default assembly version information
/// </summary>
internal class VersionInfo
{
    /// <summary>
    /// The default version
    /// </summary>
    internal const string Version = "20221.764";
}
