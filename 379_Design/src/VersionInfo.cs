/*
 * Holds an assembly-internal version string as a const, so the compiler copies its value into any
 * code that reads it.
 */
using System;

internal class VersionInfo
{
    internal const string Version = "20221.764";
}
