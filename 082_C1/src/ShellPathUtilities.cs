using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

/// <summary>
/// Shell support class for retrieving file information from the 
/// shell (small icon, etc.) and for working with paths.
/// </summary>
internal class ShellPathUtilities
{
	#region SHGetFileInfo P/Invoke

	// get icon
	private const uint SHGFI_ICON = 0x100;
	// get large icon
	private const uint SHGFI_LARGEICON = 0x0;
	// get small icon
	private const uint SHGFI_SMALLICON = 0x1;

	/// <summary>
	/// Native struct used by SHGetFileInfo
	/// </summary>
	private struct ShellFileInfo
	{
		/// <summary>handle to the icon that represents the file and the index of the icon within the system image list</summary>
		public IntPtr IconHandle;
		/// <summary>Index to the icon image within the system image list.</summary>
		public IntPtr IconIndex;
		/// <summary>Array of values that indicates the attributes of the file object</summary>
		public uint Attributes;

		/// <summary>Display name</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=MaxPathLength)]
		public string DisplayName;
		/// <summary>Text description of file type</summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=80)]
		public string TypeName;
	};

	/// <summary>
	/// P/Invoke for the native SHGetFileInfo
	/// </summary>
	/// <param name="pszPath">full path to the file</param>
	/// <param name="dwFileAttributes">file attributes</param>
	/// <param name="psfi">address of ShellFileInfo structure</param>
	/// <param name="cbSizeFileInfo">size of ShellFileInfo structure</param>
	/// <param name="uFlags">flags</param>
	/// <returns>handle to image list, or 0 if error</returns>
	[DllImport("shell32.dll")]
	private static extern IntPtr SHGetFileInfo(
	 string pszPath,
	 uint dwFileAttributes,
	 ref ShellFileInfo psfi,
	 uint cbSizeFileInfo,
	 uint uFlags );

	#endregion

	#region native api members

	[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
	internal static
	extern bool PathRelativePathTo(
		   StringBuilder pszPath,
		   string pszFrom,
		   int dwAttrFrom,
		   string pszTo,
		   int dwAttrTo);

	[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
	static extern Int64 StrFormatByteSize(
		Int64 fileSize, 
		[MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer,
		int bufSize);

	[DllImport("user32.dll")]
	static extern bool DestroyIcon(IntPtr hIcon);

	internal const int DirectoryAttribute = 16;
	internal const int FileAttributeNormal = 128;
	/// <summary>
	/// Matches the native MAX_PATH buffer size, also used for the DisplayName field.
	/// </summary>
	internal const int MaxPathLength = 260;

	#endregion

	/// <summary>
	/// Checks the path to see if its under parent[directory]
	/// </summary>
	internal static bool IsSubdirectory(string parent, string path)
	{
		try
		{
			DirectoryInfo dp = new DirectoryInfo(parent);
			if (!dp.Exists)
				return false;
			DirectoryInfo d = new DirectoryInfo(path);
			// Walks from path up through its ancestors, comparing case-insensitively with parent;
			// a missing ancestor ends the walk with false.
			while (d != null)
			{
				if (!d.Exists)
					return false;
				if (string.Compare(d.FullName, dp.FullName, true) == 0)
					return true;
				d = d.Parent;
			}
		}
		catch {}
		return false;
	}

	/// <summary>
	/// Gets the "good" absolute path.
	/// </summary>
	internal static string UriToLocalPath(string path)
	{
		Uri uri;
		// Returns null for a string Uri cannot parse; relative inputs keep their text with '/'
		// turned into the platform separator.
		if (!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out uri))
			return null;
		if (uri.IsAbsoluteUri)
			path = uri.LocalPath;
		else
			path = uri.OriginalString.Replace('/', Path.DirectorySeparatorChar);

		return Uri.UnescapeDataString(path);
	}

	/// <summary>
	/// Returns the "good" relative path: newPath relative to basePath
	/// if no common path - return newPath
	/// if either basepath or newpath is empty, return newpath
	/// </summary>
	/// <param name="newPath"></param>
	/// <param name="basePath"></param>
	/// <returns></returns>
	internal static string MakeRelativePath(string newPath, string basePath)
	{
		try
		{
			// A null newPath with a non-empty basePath throws here and is caught, so null is
			// returned.
			if ((basePath == null) || (basePath.Length == 0) || (newPath.Length == 0))
				return newPath;
			Uri n = new Uri(newPath);
			// Non-file URIs give an empty string, not the input.
			if (!n.IsFile)
				return string.Empty;
			// A trailing separator makes the base a directory URI; without it MakeRelativeUri
			// would treat the last segment as a file. E.g. base C:\a with C:\a\b\c.htm gives
			// b\c.htm.
			string basePath2 = (basePath[basePath.Length-1] != Path.DirectorySeparatorChar) ? basePath + Path.DirectorySeparatorChar : basePath;
			Uri b = new Uri(basePath2);
			// Percent escapes are decoded here, whereas MakeRelativeUriPath keeps them.
			return Uri.UnescapeDataString(b.MakeRelativeUri(n).ToString()).Replace('/', Path.DirectorySeparatorChar);
		}
		catch { }
		return newPath;
	}

	/// <summary>
	/// Returns the "good" relative path: newPath relative to basePath
	/// if no common path - return newPath
	/// if either basepath or newpath is empty, return newpath
	/// </summary>
	/// <param name="newPath"></param>
	/// <param name="basePath"></param>
	/// <returns></returns>
	internal static string MakeRelativeUriPath(string newPath, string basePath)
	{
		try
		{
			if ((basePath == null) || (basePath.Length == 0) || (newPath.Length == 0))
				return newPath;
			Uri n = new Uri(newPath);
			if (!n.IsFile)
				return string.Empty;
			string basePath2 = (basePath[basePath.Length-1] != Path.DirectorySeparatorChar) ? basePath + Path.DirectorySeparatorChar : basePath;
			Uri b = new Uri(basePath2);
			return b.MakeRelativeUri(n).OriginalString.Replace('/', Path.DirectorySeparatorChar);
		}
		catch { }
		return newPath;
	}

	/// <summary>
	/// Resolve the path given rootpath
	/// </summary>
	/// <param name="rootpath"></param>
	/// <param name="newpath"></param>
	/// <returns></returns>
	internal static string GetAbsolutePath(string rootpath, string newpath)
	{
		// Rooted paths are returned unchanged; only relative ones are combined with rootpath and
		// normalised.
		if ((newpath == null) || (newpath.Length == 0))
			return newpath;
		if (System.IO.Path.IsPathRooted(newpath))
			return newpath;
		return System.IO.Path.GetFullPath(System.IO.Path.Combine(rootpath, newpath));
	}

	/// <summary>
	/// Changes the extension
	/// </summary>
	internal static string ChangeFileExtension(string path, string newextension)
	{
		string newpath = Path.GetDirectoryName(path);
		newpath = Path.Combine(newpath, Path.GetFileNameWithoutExtension(path));
		// Accepts the extension with or without a leading dot; null or empty leaves no extension.
		if (newextension != null && newextension.Length > 0)
		{
			if (newextension[0] == '.')
				newextension = newextension.Substring(1);
			newpath += "." + newextension;
		}
		return newpath;
	}

	/// <summary>
	/// Gets the size of the given file in the appropriate format.
	/// </summary>
	internal static string GetFileSizeText(string path)
	{
		FileInfo fi = new FileInfo(path);
		return FormatByteSize(fi.Length);
	}

	/// <summary>
	/// Formats the given size in human-readable form.
	/// </summary>
	internal static string FormatByteSize(Int64 size)
	{
		StringBuilder sb = new StringBuilder( 255 );
		// The buffer size passed matches the builder capacity of 255.
		StrFormatByteSize( size, sb, 255 );
		return sb.ToString();
	}

	/// <summary>
	/// Returns if the newPath path is under the basePath 
	/// </summary>
	/// <param name="basePath"></param>
	/// <param name="newPath"></param>
	internal static bool IsPathUnder(string basePath, string newPath)
	{
		basePath = System.IO.Path.GetFullPath(basePath);
		newPath  = System.IO.Path.GetFullPath(newPath);
		// Lower-casing makes the comparison case-insensitive. It is a plain prefix test, so C:\ab
		// counts as under C:\a.
		basePath = basePath.ToLowerInvariant();
		newPath  = newPath.ToLowerInvariant();

		return newPath.StartsWith(basePath);
	}

	/// <summary>
	/// Returns if the given path exists and has files and/or directories
	/// </summary>
	/// <param name="path"></param>
	/// <returns></returns>
	internal static bool HasContent(string path)
	{
		bool containsFiles = false;
		try
		{
			DirectoryInfo di = new DirectoryInfo(path);
			containsFiles = (di.Exists && di.GetFileSystemInfos().Length > 0);
		}
		catch {}

		return containsFiles;
	}

	/// <summary>
	/// Gets a small icon for the given file
	/// </summary>
	/// <returns>16x16 icon, or null</returns>
	internal static System.Drawing.Image GetFileIcon(string path)
	{
		try 
		{
			// get a file info structure
			ShellFileInfo shfi = new ShellFileInfo();

			#region Call SHGetFileInfo for small icon

			SHGetFileInfo(path, 0,
				ref shfi, (uint)System.Runtime.InteropServices.Marshal.SizeOf(shfi),
							SHGFI_ICON | SHGFI_SMALLICON
				);
			#endregion

			Icon ico = System.Drawing.Icon.FromHandle(shfi.IconHandle);
			Bitmap bmp = ico.ToBitmap();
			DestroyIcon(ico.Handle);

			return bmp;
		}
		catch 
		{
			return null;
		}
	}

	/// <summary>
	/// Resolves the given path against the current directory; returns false if an exception was found.
	/// </summary>
	internal static bool TryResolvePath(string path, bool relative, out string correctedPath, out Exception exception)
	{
		exception = null;
		correctedPath = string.Empty;

		// change dir
		string oldCurDir = null;
		// The original directory is restored in finally even when GetFullPath throws.
		SetCurrentDirectory(out oldCurDir);

		try
		{
			correctedPath = Path.GetFullPath(path); // note: may throw ArgumentException

			// Runs only when the input had no drive but the resolved path gained one.
			if (path.IndexOf(Path.VolumeSeparatorChar)==-1 && correctedPath.IndexOf(Path.VolumeSeparatorChar)!=-1)
			{
				if (relative)
				{
					// disallow paths resolved onto a volume
					correctedPath = string.Empty;
					exception = new VolumeNotAllowedException();
				}
				else if (Path.IsPathRooted(path))
				{
					// leading slash; simply remove drive
					correctedPath = correctedPath.Substring(2);
				}
				else if (Environment.CurrentDirectory.Length < correctedPath.Length
					&& correctedPath.StartsWith(Environment.CurrentDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
				{
					// Skips the current directory plus its separator; e.g. "C:\w" with
					// "C:\w\f.txt" gives pos 5 and "f.txt".
					int pos = Environment.CurrentDirectory.Length + (Environment.CurrentDirectory.EndsWith("\\") ? 0 : 1);
					correctedPath = correctedPath.Substring(pos); // remove drive and current directory
				}
				else
				{
					// use PathRelativePathTo
					StringBuilder b = new StringBuilder(MaxPathLength);
					PathRelativePathTo(b, Environment.CurrentDirectory, DirectoryAttribute, correctedPath, DirectoryAttribute);
					correctedPath = b.ToString();
				}
			}
		}
		catch(Exception ex)
		{
			// record exception
			exception = ex;
		}
		finally
		{
			SetOldCurrentDirectory(oldCurDir);
		}

		// return false if exception found
		return exception == null;
	}

	/// <summary>
	/// Validates the given file name; returns false if Exception given
	/// </summary>
	internal static bool IsValidFileName(string path, out Exception exception)
	{
		// Only a bare file name is checked; directory parts are rejected and an empty name is
		// allowed.
		return IsValidFileNameFull(path, true, false, out exception);
	}
	internal static bool IsValidFileNameFull(string path, bool verifyFilenameOnly, bool lastFileName, out Exception exception)
	{
		string adjusted;
		if (!TryResolvePath(path, false, out adjusted, out exception))
			return false;

		// check last file
		string lastFile = Path.GetFileName(path);
		// A path differing from its file name has a directory part; it is either stripped or
		// rejected according to lastFileName.
		if (lastFile != path) // have directory?
		{
			if (lastFileName)
			{
				// found a filename; use it
				path = lastFile;
			}
			else
			{
				exception = new PathNotInCurrentDirectoryException();
				return false; 
			}
		}

		// for file name only validation, allow empty file names
		if (!verifyFilenameOnly && Path.GetFileNameWithoutExtension(path).Length == 0)
		{
			exception = new EmptyFileNameException();
			return false;
		}

		// reject reserved names
		if (FileUtility.IsReservedName(path))
		{
			exception = new ReservedFileNameException();
			return false;
		}

		// get adjusted path
		string fullPath = Path.GetFullPath(path);

		// check that the name is not empty and lies in the current directory
		if ((Path.GetExtension(path).Length==0 && Path.GetFileNameWithoutExtension(path).Length==0) || 
			Path.GetDirectoryName(fullPath) != Environment.CurrentDirectory)
		{
			exception = new InvalidPathFormatException();
			return false;
		}

		// all is ok if we get this far
		return true;
	}

	/// <summary>
	/// Switches to the system directory when the current directory is not on a volume.
	/// </summary>
	private static void SetCurrentDirectory(out string oldCurrentDirectory)
	{
		oldCurrentDirectory = null;

		// change to system directory if not current
		try
		{
			// get current directory
			string curDir = System.IO.Directory.GetCurrentDirectory();
			// A current directory without a volume separator is replaced by the system directory
			// so path resolution has a drive.
			if(curDir.IndexOf(Path.VolumeSeparatorChar)!=-1)
			{
				// found current directory
				return;
			}

			// preserve directory
			oldCurrentDirectory = curDir;

			// set to system directory
			System.IO.Directory.SetCurrentDirectory(Environment.SystemDirectory);
		}
		catch { }

	}

	/// <summary>
	/// Sets the current directory to the original value
	/// </summary>
	private static void SetOldCurrentDirectory(string oldCurrentDirectory)
	{
		try
		{
			if(oldCurrentDirectory != null)
				System.IO.Directory.SetCurrentDirectory(oldCurrentDirectory);
		}
		catch { }
	}
}
