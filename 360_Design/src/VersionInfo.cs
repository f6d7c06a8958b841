/*
 * Sets the assembly version; the internal constant repeats its last two parts as a string.
 */
using System;
using System.Reflection;

[assembly: AssemblyVersion("4.0.20221.764")]
internal class VersionInfo {
  internal const string Version = "20221.764";
}
