/*
 * Keeps the theme format version strings in one place and exposes the minimum and current
 * supported ranges through ControlThemeVersion. Each range string joins a short format version and
 * a four-part version with one space. Only the short forms are parsed into Version objects, which
 * other code uses to compare format numbers.
 */
using System;
using SmartAssembly.Attributes;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1Themes.Shared
{
	internal static class ThemeVersions
	{
		internal const string VersionTwo = "2.0";
		internal const string VersionOne = "1.0";
		internal const string VersionTwoBuild20133 = "2.0.20133.12";
		/// <summary>
		/// The constants are joined at compile time, so the value is VersionOne, one space, then
		/// VersionTwoBuild20133.
		/// </summary>
		internal const string VersionRangeOneTwoBuild20133 = VersionOne + " " + VersionTwoBuild20133;

		internal const string VersionOnePointOne = "1.1";
		internal const string VersionTwoBuild20141 = "2.0.20141.20";
		internal const string VersionRangeOnePointOneBuild20141 = VersionOnePointOne + " " + VersionTwoBuild20141;

		internal const string VersionOnePointOnePointOne = "1.1.1";
		internal const string VersionTwoBuild20141Patch30 = "2.0.20141.30";
		internal const string VersionRangeOnePointOnePointOneBuild20141Patch30 = VersionOnePointOnePointOne + " " + VersionTwoBuild20141Patch30;

		/// <summary>
		/// Parsed once when the type is initialized. BackgroundBrushProvider.LoadStyle compares a
		/// reader's FormatVersion against Version11Object to choose how a brush is read.
		/// </summary>
		internal static readonly Version Version10Object = new Version(VersionOne);
		internal static readonly Version Version11Object = new Version(VersionOnePointOne);
		internal static readonly Version Version111Object = new Version(VersionOnePointOnePointOne);
	}
}

namespace C1.Win.C1Themes
{
	[DoNotObfuscateType]
	class ControlThemeVersion
	{
		/// <summary>
		/// These are the space-joined range strings, not Version objects.
		/// </summary>
		public static readonly string Min = ThemeVersions.VersionRangeOneTwoBuild20133;
		public static readonly string Current = ThemeVersions.VersionRangeOnePointOneBuild20141;

		public ControlThemeVersion() { }
	}
}
