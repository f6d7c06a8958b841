// Written for this build from its callers (C1Theme, C1ThemeController, Utils, the controls' ControlThemeVersion
// strings such as "1.1 4.5.20141.20"): the version of a theme (the version of its storage format and the
// version of the assembly that wrote it), the two storage formats and the application theme event.
using System;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Version of a theme: the version of its storage format and the assembly version that wrote it.
	/// </summary>
	public class C1ThemeVersion
	{
		readonly Version m_FormatVersion;
		readonly Version m_AssemblyVersion;

		/// <summary>
		/// Constructor.
		/// </summary>
		public C1ThemeVersion(Version formatVersion, Version assemblyVersion)
		{
			m_FormatVersion = formatVersion;
			m_AssemblyVersion = assemblyVersion;
		}

		/// <summary>
		/// Parses a version written as the format version and the assembly version separated by a space,
		/// e.g. "1.1 4.0.20141.20". An invalid string throws when <paramref name="throwOnError"/> is true,
		/// else gives <paramref name="defaultValue"/>.
		/// </summary>
		public static C1ThemeVersion Parse(string s, bool throwOnError, C1ThemeVersion defaultValue)
		{
			string[] parts = s == null ? new string[0] : s.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			Version format, assembly;
			if (parts.Length == 2 && Version.TryParse(parts[0], out format) && Version.TryParse(parts[1], out assembly))
			{
				return new C1ThemeVersion(format, assembly);
			}
			if (throwOnError)
			{
				throw new FormatException(string.Format(Strings.InvalidThemeVersion, s));
			}
			return defaultValue;
		}

		/// <summary>
		/// Gets the version of the storage format.
		/// </summary>
		public Version FormatVersion
		{
			get { return m_FormatVersion; }
		}

		/// <summary>
		/// Gets the version of the assembly.
		/// </summary>
		public Version AssemblyVersion
		{
			get { return m_AssemblyVersion; }
		}

		/// <summary>
		/// Returns the version in the form <see cref="Parse"/> reads.
		/// </summary>
		public override string ToString()
		{
			return m_FormatVersion + " " + m_AssemblyVersion;
		}
	}

	/// <summary>
	/// Versions of the theme storage format.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class ThemeFormatVersions
	{
		/// <summary>
		/// The format this library writes (the newest of C1Theme's known versions).
		/// </summary>
		public static readonly Version Current = new Version(1, 1, 1);
	}

	/// <summary>
	/// Formats of theme files.
	/// </summary>
	public enum C1ThemeFormat
	{
		/// <summary>
		/// XML.
		/// </summary>
		Xml,

		/// <summary>
		/// XML compressed into a zip archive.
		/// </summary>
		Compressed,
	}

	/// <summary>
	/// Represents the method that handles the application theme events of <see cref="C1ThemeController"/>.
	/// </summary>
	public delegate void ApplicationThemeEventHandler(ThemeEventArgs e);
}
