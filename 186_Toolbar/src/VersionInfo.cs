internal class VersionInfo
  {
    /// <summary>
    /// The build version string, kept internal to this assembly.
    /// </summary>
    internal const string Version = "20152.479";
  }
