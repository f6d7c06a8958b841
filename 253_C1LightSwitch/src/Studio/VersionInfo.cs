namespace C1.LightSwitch.Studio
{
  using System.Reflection;

  internal static class VersionInfo
  {
    /// <summary>
    /// The assembly metadata reads these constants, so changing one changes every assembly that
    /// uses it.
    /// </summary>
    public const string AssemblyVersion = "4.0.20192.87";
    public const string Copyright = "(c) GrapeCity, Inc. All rights reserved.";
    public const string Product = "VelteNor Studio for LightSwitch";
    public const string Company = "GrapeCity, Inc.";
  }
}
