/*
 * Holds an internal version string constant and has no other members.
 */
using System;

class VersionInfo
{
    internal const string Version = "20152.479";
    public VersionInfo()
    {
    }
}
