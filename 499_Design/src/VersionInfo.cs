/*
 * Lets partially trusted callers use this assembly and keeps an internal version constant.
 */
using System;
using System.Security;

[assembly: AllowPartiallyTrustedCallers()]

internal class VersionInfo
{
    internal const string Version = "20221.764";
}
