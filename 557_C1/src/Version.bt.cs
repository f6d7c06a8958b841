/*
 * Builds the assembly and file version strings from one shared major version and build suffix, so
 * the two always match.
 */
using System.Reflection;

internal static class VersionInfo
{
  private const string BuildSuffix = ".20251.708";
  private const string MajorVersion = "4.8";
  internal const string AssemblyVersion = MajorVersion + BuildSuffix;
  internal const string FileVersion = MajorVersion + BuildSuffix;
}
