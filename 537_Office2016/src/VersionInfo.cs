/*
 * Supplies a single internal version string constant for this assembly.
 */
using System;

internal class VersionInfo
{
    /// <summary>
    /// Being const, its value is compiled into each place that references it.
    /// </summary>
    internal const string Version = "20221.764";
}
