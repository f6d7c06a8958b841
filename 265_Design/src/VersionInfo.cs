/*
 * Holds one internal constant string with the version number.
 */
using System;
using System.Windows;
using System.Windows.Resources;

internal class VersionInfo
{
	internal const string Version = "20202.629";
}
