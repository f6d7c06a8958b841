using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

[assembly: AssemblyTitle("C1ExpressionEditor.Design")]
[assembly: AssemblyDescription("")]

// The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("47FF8CF7-EAA4-4813-9D72-C37F60D6E1FE")]
[assembly: NeutralResourcesLanguage("en")]
[assembly: SecurityTransparent]

#region Assembly version
[assembly: AssemblyVersion(VersionInfo.Version)]

internal class VersionInfo
{
    internal const string Version = "20223.777";
}
#endregion
