/*
 * Static helpers for Windows file paths. They convert between URI-style, relative and full paths,
 * test whether one folder lies inside another, change extensions, format file sizes and fetch
 * shell icons through shell32, shlwapi and user32 calls. The IsWellFormedPath group validates
 * names by normalizing them with Path.GetFullPath. It may first switch the process current
 * directory to the system directory and restores it in a finally block, so other code reading the
 * current directory during those calls sees the switched value.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace C1.Win.NormeRel.Internal
{
	internal class IO
	{
		#region PInvoke
		
		/// <summary>
		/// Sequential layout matching the native SHFILEINFO record; Marshal.SizeOf of this struct
		/// is passed as the buffer size in GetFileImage, so field order and the fixed string sizes
		/// must stay as they are.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private struct SHFILEINFO
		{
			public IntPtr hIcon;
			public IntPtr iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_PATH)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		};

		/// <summary>
		/// Flag bits for SHGetFileInfo; SHGFI_LARGEICON is 0, so the large icon is what you get
		/// when SHGFI_SMALLICON is not ORed in.
		/// </summary>
		private const uint SHGFI_ICON = 0x100;
		private const uint SHGFI_LARGEICON = 0x0; 
		private const uint SHGFI_SMALLICON = 0x1;
		internal const int FILE_ATTRIBUTE_DIRECTORY = 16;
		internal const int FILE_ATTRIBUTE_NORMAL = 128;
		internal const int MAX_PATH = 260;

		[DllImport("shell32.dll")]
		private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes,ref SHFILEINFO psfi, uint cbfileInfo, uint uFlags);

		/// <summary>
		/// Writes the relative path from pszFrom to pszTo into pszPath; the caller in
		/// IsWellFormedPath sizes the builder to MAX_PATH.
		/// </summary>
		[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
		internal static extern bool PathRelativePathTo(StringBuilder pszPath, string pszFrom, int dwAttrFrom, string pszTo, int dwAttrTo);

		[DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
		private static extern long StrFormatByteSize(	long fileSize, [MarshalAs(UnmanagedType.LPTStr)]StringBuilder buffer, int bufferSize);

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		#endregion PInvoke

		/// <summary>
		/// Walks from childDir up through its parents, comparing each full name with parentDir
		/// ignoring case, so a directory counts as inside itself. Returns false if parentDir or any
		/// visited level does not exist, if the root is passed without a match, or on any
		/// exception. Example: parent "C:\Docs" and child "C:\docs\img" match at the first parent
		/// step.
		/// </summary>
		internal static bool IsInsideDirectory(string parentDir, string childDir)
		{
			try // don't touch that
			{
				DirectoryInfo parentInfo = new DirectoryInfo(parentDir);
				if(!parentInfo.Exists) return false;

				DirectoryInfo childInfo = new DirectoryInfo(childDir);

				while(childInfo != null)
				{
					if(!childInfo.Exists) return false;

					if(string.Compare(childInfo.FullName, parentInfo.FullName, true) == 0) return true;

					childInfo = childInfo.Parent;
				}
			}
			catch{}

			return false;
		}

		//-----------------------------------------------------------------------------------
		/// <summary>
		/// Converts path as a local path. Formerly contained
		/// in url can be converted either or pass as is.
		/// </summary>
		internal static string GetLocalPath(string path)
		{
			Uri uri;
			// Any string Uri cannot parse as absolute or relative yields null instead of a path.
			if(!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out uri))
			{
				return null;
			}

			if(uri.IsAbsoluteUri)
			{
				path = uri.LocalPath;
			}
			else
			{
				// A relative reference keeps its text with forward slashes turned into the
				// platform separator, e.g. "img/a%20b.png" becomes "img\a%20b.png"; the unescape
				// below then turns %20 into a space.
				path = uri.OriginalString.Replace('/', Path.DirectorySeparatorChar);
			}

			return Uri.UnescapeDataString(path);
		}

		/// <summary>
		/// Returns path relative to the folder relativeTo, with escape sequences decoded. An empty
		/// relativeTo or path returns path unchanged, and a non-file URI returns an empty string.
		/// Any exception, such as from a null or relative path, returns path as given. Example:
		/// "C:\docs\img\a b.png" relative to "C:\docs" gives "img\a b.png".
		/// </summary>
		internal static string GetRelativePath(string path, string relativeTo)
		{
			try
			{
				if(relativeTo == null || relativeTo.Length == 0 || path.Length == 0) return path;

				Uri uriThis = new Uri(path);

				if(!uriThis.IsFile) return string.Empty;

				// The trailing separator makes MakeRelativeUri treat relativeTo as a folder;
				// without it "C:\docs" would be read as a file in "C:\" and the example above
				// would yield "docs\img\a b.png".
				Uri uriRelatedTo = new Uri(relativeTo[relativeTo.Length - 1] != Path.DirectorySeparatorChar ? relativeTo + Path.DirectorySeparatorChar : relativeTo);

				return Uri.UnescapeDataString(uriRelatedTo.MakeRelativeUri(uriThis).ToString()).Replace('/', Path.DirectorySeparatorChar);
			}
			catch
			{
				return path;
			}
		}

		/// <summary>
		/// Same rules as GetRelativePath, except the result keeps URI escaping, so the same example
		/// yields "img\a%20b.png".
		/// </summary>
		internal static string GetRelativePath2(string path, string relativeTo)
		{
			try
			{
				if(relativeTo == null || relativeTo.Length == 0 || path.Length == 0) return path;

				Uri uriThis = new Uri(path);

				if(!uriThis.IsFile) return string.Empty;

				Uri uriRelatedTo = new Uri(relativeTo[relativeTo.Length - 1] != Path.DirectorySeparatorChar ? relativeTo + Path.DirectorySeparatorChar : relativeTo);

				return uriRelatedTo.MakeRelativeUri(uriThis).OriginalString.Replace('/', Path.DirectorySeparatorChar);
			}
			catch
			{
				return path;
			}
		}


		/// <summary>
		/// Leaves null, empty and already rooted paths untouched; otherwise joins relPath to
		/// baseFolder and resolves "." and ".." segments, e.g. "C:\proj" with "..\img\a.png" gives
		/// "C:\img\a.png".
		/// </summary>
		internal static string GetFullPath(string baseFolder, string relPath)
		{
			if(relPath == null || relPath.Length == 0 || Path.IsPathRooted(relPath))
			{
				// relPath is empty or fullPath already
				return relPath;
			}

			return Path.GetFullPath(Path.Combine(baseFolder, relPath));
		}

		/// <summary>
		/// Rebuilds the path from directory and bare file name: "C:\a\b.txt" with ".htm" or "htm"
		/// gives "C:\a\b.htm", and a null or empty extension gives "C:\a\b".
		/// </summary>
		internal static string ModifyFileExtension(string file, string newExtension)
		{
			string newFile = Path.GetDirectoryName(file);
			newFile = Path.Combine(newFile, Path.GetFileNameWithoutExtension(file));

			if(! string.IsNullOrEmpty(newExtension))
			{
				if(newExtension[0] == '.') newExtension = newExtension.Substring(1);

				newFile += "." + newExtension;
			}

			return newFile;
		}

		/// <summary>
		/// FileInfo.Length throws for a missing file, and nothing here catches it.
		/// </summary>
		internal static string GetFileSizeAsString(string filename)
		{
			FileInfo fileinfo = new FileInfo(filename);
			return IO.GetFileSizeAsString(fileinfo.Length);
		}
		
		/// <summary>
		/// The shell's StrFormatByteSize writes a short human-readable size into the 255-character
		/// buffer; its return value is ignored.
		/// </summary>
		internal static string GetFileSizeAsString(long size)
		{
			StringBuilder s = new StringBuilder(255);
			IO.StrFormatByteSize(size, s, 255);
			return s.ToString();
		}

		/// <summary>
		/// A prefix test on lowercased full paths that ends at a separator, so a sibling such as
		/// "c:\\ab" does not count as inside "c:\\a".
		/// </summary>
		internal static bool IsFolderInside(string folderPath, string path)
		{
			// Both paths are resolved first, so relative input is judged against the current
			// directory and need not exist.
			folderPath = Path.GetFullPath(folderPath);
			path = Path.GetFullPath(path);

			folderPath = folderPath.ToLowerInvariant();
			path = path.ToLowerInvariant();

			return path == folderPath || path.StartsWith(folderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
		}

		/// <summary>
		/// Returns false when the directory is missing, empty or cannot be listed; returns true
		/// when it holds at least one file or subfolder.
		/// </summary>
		internal static bool DirectoryHasContent(string path)
		{
			bool hasContent = false;

			try
			{
				System.IO.DirectoryInfo myDir = new System.IO.DirectoryInfo(path);
				hasContent = myDir.Exists && myDir.GetFileSystemInfos().Length > 0;
			} 
			catch
			{}

			return hasContent;
		}

		/// <summary>
		/// Asks the shell for the small icon of path and copies it into a Bitmap. The native icon
		/// is then destroyed, because ToBitmap returns a separate copy. Any failure returns null.
		/// </summary>
		internal static System.Drawing.Image GetFileImage(string path)
		{
			try
			{
				SHFILEINFO fileInfo = new SHFILEINFO();
				
				//Get small icon
				IO.SHGetFileInfo(path, 0,ref fileInfo,(uint)Marshal.SizeOf(fileInfo), SHGFI_ICON | SHGFI_SMALLICON); 

				System.Drawing.Icon icon = System.Drawing.Icon.FromHandle(fileInfo.hIcon);
				System.Drawing.Bitmap bmp = icon.ToBitmap();
				IO.DestroyIcon(icon.Handle);

				return bmp;
			}
			catch
			{
				return null;
			}
		}
		//-----------------------------------------------------------------------------------


		#region IsWellFormedPath methods

		internal static bool IsWellFormedPath(string path, bool absoluteOnly, out string normalized, out Exception e)
		{
			e = null;
			normalized = string.Empty;
			string currentDirectory = null;
			try 
			{
				// When the current directory has no volume separator, it is temporarily replaced
				// by the system directory so GetFullPath resolves against a drive-based folder;
				// the finally block restores it.
				ExcludeSystemDirectory(out currentDirectory);
				normalized = Path.GetFullPath(path);
				// ok, we've normalized path and now we check, relative or absolute ?
				if(path.IndexOf(Path.VolumeSeparatorChar) == -1  &&
					normalized.IndexOf(Path.VolumeSeparatorChar) != -1)
				{
					// Reached only when the drive in normalized came from the current directory.
					// absoluteOnly rejects the input. Otherwise the drive is taken off again:
					// rooted "\data\a.txt" loses "C:", and "sub\..\a.txt" under current directory
					// "C:\work" becomes "a.txt".
					if(absoluteOnly)
					{
						normalized = string.Empty;
						e = new PathIsNotAbsoluteException();
					}
					else if(Path.IsPathRooted(path))
						normalized = normalized.Substring(2);
					else if(Environment.CurrentDirectory.Length < normalized.Length &&
						normalized.StartsWith(Environment.CurrentDirectory.EndsWith("\\") ? Environment.CurrentDirectory : Environment.CurrentDirectory + "\\", StringComparison.OrdinalIgnoreCase))
						normalized = normalized.Substring(Environment.CurrentDirectory.Length  + 
							(Environment.CurrentDirectory.EndsWith("\\") ? 0 : 1));
					else
					{
						// Input resolving outside the current directory, such as "..\a.txt", is
						// re-expressed relative to it, treating both ends as directories.
						StringBuilder b = new StringBuilder(MAX_PATH);
						PathRelativePathTo(b, Environment.CurrentDirectory, IO.FILE_ATTRIBUTE_DIRECTORY   , normalized, IO.FILE_ATTRIBUTE_DIRECTORY);
						normalized = b.ToString();
					}
				}
			} 
			catch(Exception ex1)
			{
				e = ex1;
			}
			finally
			{
				RestoreCurrentDirectory(currentDirectory);
			}

			// True unless normalizing threw or absoluteOnly rejected a path without a drive.
			return e == null;

		}

		/// <summary>
		/// Allows an empty name but rejects one that includes a directory.
		/// </summary>
		internal static bool IsWellFormedFileName(string fileName, out Exception e)
		{
			return IsWellFormedFileName(fileName, true, false, out e);
		}
		
		/// <summary>
		/// Checks run in this order: malformed path; directory part, where canContainDirectory
		/// means only the bare name is checked further; empty name when not allowed; a name
		/// FileWorks.IsReservedFileName reports; a name not resolving into the current directory.
		/// The first failure sets e to its specific exception and returns false.
		/// </summary>
		internal static bool IsWellFormedFileName(string fileName, bool emptyFileNameAllowed, bool canContainDirectory, out Exception e)
		{
			string normalizedPath;
			if(!IsWellFormedPath(fileName, false, out normalizedPath, out e))
				return false;

			string monoFileName = Path.GetFileName(fileName);
			if(monoFileName != fileName)
			{
				if(canContainDirectory)
					fileName = monoFileName;
				else
				{
					e = new FileNameContainsDirectoryException();
					return false;
				}
			}

			if(!emptyFileNameAllowed && string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(fileName)))
			{
				e = new FileNameIsEmptyException();
				return false;
			}

			if(FileWorks.IsReservedFileName(fileName))
			{
				e = new FileNameIsDeviceException();
				return false;
			}

			// A name made only of dots is caught here: ".." resolves to the parent folder, so its
			// directory differs from Environment.CurrentDirectory.
			string fullName = Path.GetFullPath(fileName);
			if((string.IsNullOrEmpty(Path.GetExtension(fileName)) && 
				string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(fileName))) ||
				Path.GetDirectoryName(fullName) != Environment.CurrentDirectory)
			{
				e = new FileNameConsistsOfDotsException();
				return false;
			}

			return true;
		}

		/// <summary>
		/// currentDirectory stays null unless a switch was attempted, which tells
		/// RestoreCurrentDirectory whether to switch back; errors are swallowed.
		/// </summary>
		private static void ExcludeSystemDirectory(out string currentDirectory)
		{
			currentDirectory = null;
			try 
			{
				string cd = Directory.GetCurrentDirectory();
				if(cd.IndexOf(Path.VolumeSeparatorChar) != -1)
					return;
				currentDirectory = cd;
				Directory.SetCurrentDirectory(Environment.SystemDirectory);
			} 
			catch{}
		}

		private static void RestoreCurrentDirectory(string currentDirectory)
		{
			try 
			{
				if(currentDirectory != null)
					Directory.SetCurrentDirectory(currentDirectory);
			} 
			catch{}
		}

		#endregion IsWellFormedPath methods
	}
}
