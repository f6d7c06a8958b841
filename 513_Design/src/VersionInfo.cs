/// <summary>
/// Holds one internal version-string constant, fixed at compile time and visible only inside this
/// assembly.
/// </summary>
internal class VersionInfo {
    internal const string Version = "20221.764";
}
