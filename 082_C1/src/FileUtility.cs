using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

internal sealed class FileUtility
{
	const uint SHGFI_ICON = 0x100;     // get icon
	const uint SHGFI_SMALLICON = 0x1;     // get small icon
	const string OPEN_WI_WITH_WORD = "Rundll32.exe";
	const string OPEN_WI_WITH_WORD_FOR_VISTA = "msohtmed.exe";
	const string OPEN_AS_RUNDLL = "shell32.dll,OpenAs_RunDLL {0}";

	#region additional methods

	/// <summary>
	/// Device names Windows reserves for any folder. They are compared in lower case without an
	/// extension by IsReservedName.
	/// </summary>
	static string[] reservedNames = new string[] { "com1", "com2", "com3", "com4", "com5", "com6", "com7", "com8", "com9",
		"lpt1", "lpt2", "lpt3", "lpt4", "lpt5", "lpt6", "lpt7", "lpt8", "lpt9", "con", "prn", "aux", "clock$", "nul" };

	/// <summary>
	/// Sequential layout with the 260 and 80 character inline buffers matches the native SHFILEINFO
	/// block that SHGetFileInfo fills, so field order and sizes must stay as they are.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	struct ShellFileInfo
	{
		public IntPtr IconHandle;
		public IntPtr IconIndex;
		public uint Attributes;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string DisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string TypeName;
	};

	[DllImport("shell32.dll")]
	private static extern IntPtr SHGetFileInfo(string pszPath,
								uint dwFileAttributes,
								ref ShellFileInfo psfi,
								uint cbfileInfo,
								uint flags);

	[DllImport("user32.dll")]
	private static extern bool DestroyIcon(IntPtr hIcon);

	/// <summary>
	/// Best effort. Any failure, including a missing file or a locked one, is swallowed and the
	/// caller gets no signal.
	/// </summary>
	internal static void DeleteFile(string file)
	{
		try
		{
			System.IO.File.Delete(file);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Deletes the files in path that match fileMask, without recursing. The first failure stops
	/// the loop and leaves the remaining files in place.
	/// </summary>
	internal static void DeleteFiles(string path, string fileMask)
	{
		try
		{
			var fileList = Directory.GetFiles(path, fileMask);
			foreach (var item in fileList)
			{
				System.IO.File.Delete(item);
			}
		}
		catch
		{
		}
	}

	internal static void DeleteDirectory(string folder, bool deleteSubFolders, bool recursive)
	{
		try
		{
			DirectoryInfo directInfo = new DirectoryInfo(folder);
			if(!directInfo.Exists)
				return;

			// With recursive set, the whole tree goes at once, including the folder itself.
			// Otherwise only the files are removed, and the folder stays.
			if(recursive)
				directInfo.Delete(recursive);
			else
			{
				foreach(FileInfo file in directInfo.GetFiles())
				{
					file.Delete();
				}

				// Each subfolder is removed whole, because the recursive call passes true.
				if(deleteSubFolders)
				{
					foreach(DirectoryInfo subDir in directInfo.GetDirectories())
						DeleteDirectory(subDir.FullName, deleteSubFolders, true);
				}
			}
		}
		catch
		{
		}
	}

	internal static bool HasFiles(string folder)
	{
		try
		{
			DirectoryInfo directInfo = new DirectoryInfo(folder);
			if(!directInfo.Exists)
				return false;
			return (directInfo.GetFiles().Length != 0);
		}
		catch
		{
		}
		return false;
	}

	internal static string ReadAllText(string filePath)
	{
		try
		{
			// A missing file and a read error both give an empty string, so callers cannot tell
			// them from an empty file.
			if (!File.Exists(filePath))
				return string.Empty;

			Stream stream = File.Open(filePath, FileMode.Open, FileAccess.Read);
			if (stream != null)
			{
				// Encoding.Default is the system ANSI code page. It matches what WriteText writes.
				string rv = new StreamReader(stream, Encoding.Default).ReadToEnd();
				stream.Close();

				return rv;
			}

			return "";
		}
		catch
		{
			return "";
		}
	}

	internal static void WriteText(string file, string text)
	{
		WriteTextFile(file, text, false/*Save file in Ansi Default*/);
	}

	internal static void WriteTextFile(string file, string text, bool saveWithUtf8Encoding)
	{
		// The parent folder is created first, so a new document can be saved into a folder that
		// does not exist yet.
		string folderPath = Path.GetDirectoryName(file);
		if (!string.IsNullOrEmpty(folderPath) && !Directory.Exists(folderPath))
			Directory.CreateDirectory(folderPath);

		// FileMode.Create truncates an existing file, so a shorter text leaves no tail from the
		// old content.
		FileStream fs = File.Open(file, FileMode.Create, FileAccess.Write);
		StreamWriter sr = new StreamWriter(fs, saveWithUtf8Encoding ? Encoding.UTF8 : Encoding.Default);
		sr.Write(text);
		sr.Close();
	}


	/// <summary>
	/// Copies files in directory to given location
	/// </summary>
	/// <param name="oldFolder">Old directory. All files in that directory will be copied</param>
	/// <param name="newFolder">New directory</param>
	/// <param name="overwrite">If set to true, existing files are overwritten.</param>
	/// <returns>True if copy operation successful.</returns>
	internal static bool CopyDirectory(string oldFolder, string newFolder, bool overwrite)
	{
		try
		{
			if (!Directory.Exists(oldFolder))
				return false;

			if (!Directory.Exists(newFolder))
				Directory.CreateDirectory(newFolder);

			DirectoryInfo oldDir = new DirectoryInfo(oldFolder);
			DirectoryInfo newDir = new DirectoryInfo(newFolder);
			string newFullName;
			foreach (FileInfo fileInfo in oldDir.GetFiles())
			{
				newFullName = Path.Combine(newDir.FullName, fileInfo.Name);
				// Existing targets are skipped when overwrite is false, because CopyTo would throw
				// on them and abort the whole copy.
				if (overwrite || !File.Exists(newFullName))
					fileInfo.CopyTo(newFullName, overwrite);
			}
			foreach (DirectoryInfo dirInfo in oldDir.GetDirectories())
			{
				// The return value of the subfolder copy is ignored. Only an exception at this
				// level makes the method return false.
				CopyDirectory(dirInfo.FullName, Path.Combine(newDir.FullName, dirInfo.Name), overwrite);
			}
		}
		catch
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Removes the specified directory.
	/// </summary>
	/// <param name="directory">string.The directory to delete.</param>
	/// <param name="recursive">boolean.If set to true - operation is rectursive.</param>
	/// <returns>True if no error occurred.</returns>
	internal static bool TryDeleteDirectory(string directory, bool recursive)
	{
		try
		{
			// A null, empty or absent directory counts as success, since there is nothing to
			// delete.
			if (directory != null && !(directory == string.Empty) && Directory.Exists(directory))
			{
				Directory.Delete(directory, recursive);
			}
			return true;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Finds file in EnvironmentPath, such as "e.g. app.exe" 
	/// </summary>
	/// <param name="filePart">string.Name of file to search</param>
	/// <returns>Full path to file or empty string if file isn't found.</returns>
	internal static string FindInPath(string filePart)
	{
		ArrayList dirs = new ArrayList();
		// The current folder is searched first, then the system folder, then each PATH entry. The
		// first existing file wins.
		dirs.Add(Environment.CurrentDirectory);
		dirs.Add(Environment.SystemDirectory);
		foreach (string path in Environment.GetEnvironmentVariable("path").Split(';'))
			dirs.Add(path);

		foreach (string dir in dirs)
		{
			try
			{
				// filePart is appended with no separator, so it must start with one, for example
				// "\app.exe". PATH entries written in quotes are unquoted first.
				string testFullName = (dir.StartsWith("\"") && dir.EndsWith("\"") ? dir.Substring(1, dir.Length - 2) : dir) + filePart;
				FileInfo testFile = new FileInfo(testFullName);
				if (testFile.Exists)
					return testFullName;
			}
			catch
			{
			}
		}
		return "";
	}

	/// <summary>
	/// Returns the exe file path when having the full text with command line switches.
	/// </summary>
	/// <param name="commandLineString">string.Text, that contains command line for execution.</param>
	/// <returns>string.Exe file patch.</returns>
	internal static string GetExecutablePath(string commandLineString)
	{
		String rvalue = commandLineString;
		// For "\"C:\a b\x.exe\" /p" the closing quote is found at index 13. The cut keeps it, and
		// the trim then yields C:\a b\x.exe. For "notepad.exe f" the cut stops after the space,
		// giving notepad.exe.
		Int32 p = (rvalue.Substring(0, 1) == "\"" ? rvalue.IndexOf("\"", 1) : rvalue.IndexOf(" ", 1));
		if (p >= 0) rvalue = rvalue.Substring(0, p + 1);
		return rvalue.Trim(new Char[] { '\"', ' ' });
	}


	internal static string GetFileDescription(string fileName)
	{
		try
		{
			return System.Diagnostics.FileVersionInfo.GetVersionInfo(fileName).FileDescription;
		}
		catch
		{
		}
		return null;
	}

	internal static string ToUrlPath(string relPath, string basePath)
	{
		if (relPath == null || relPath.Length == 0)
			return "";
		// UriBuilder escapes the combined path, so spaces come back as %20 and backslashes as
		// forward slashes.
		UriBuilder urlBuilder = new UriBuilder(System.Uri.UriSchemeHttp);
		urlBuilder.Path = Path.Combine(basePath, relPath);
		return urlBuilder.Path;
	}

	/// <summary>
	/// function, that makes the path relative to the specificed folder.
	/// </summary>
	/// <param name="path">The path to value.</param>
	/// <param name="basePath">The basic path.</param>
	internal static string GetRelativePath(string path, string basePath)
	{
		try
		{
			// don't do anything if we don't have a url or a root to append
			if (basePath == null || basePath.Length == 0 || path.Length == 0) { return path; }

			Uri fileUri = new Uri(path);
			// return an empty string if it doesn't come back as a file URI
			// ex. a mailto: url
			if (!fileUri.IsFile) { return string.Empty; }
			// The trailing separator makes MakeRelativeUri treat basePath as a folder. Without it
			// the last folder name is taken as a file and dropped. For example, base C:\docs and
			// path C:\docs\img\a b.png give img\a b.png.
			Uri relativeUri = new Uri((basePath[basePath.Length - 1] != Path.DirectorySeparatorChar) ? basePath + Path.DirectorySeparatorChar : basePath);
			// Unescaping turns %20 back into spaces before the slashes become backslashes.
			return Uri.UnescapeDataString(relativeUri.MakeRelativeUri(fileUri).ToString()).Replace('/', System.IO.Path.DirectorySeparatorChar);
		}
		catch {
			return path; 
		}
	}

	internal static bool IsRelativePath(string path)
	{
		try
		{
			// A rooted path such as "\x" or "C:x" is not relative, even though Uri might parse it
			// as relative.
			if (Path.IsPathRooted(path))
				return false;

			try
			{
				Uri url = new Uri(path, UriKind.RelativeOrAbsolute);
				return !url.IsAbsoluteUri;
			}
			catch
			{
				return false;
			}
		}
		catch
		{
		   return false;
		}

	}

	internal static string GetRelativeUri(string rootUrl, string docUrl)
	{
		try
		{
			Uri docAbsUri = new Uri(docUrl);
			// A null rootUrl keeps the document URI absolute.
			Uri relativeUri = (rootUrl != null ? new Uri(rootUrl).MakeRelativeUri(docAbsUri) : docAbsUri);
			return Uri.UnescapeDataString(new Uri(relativeUri.ToString(), UriKind.RelativeOrAbsolute).ToString());
		}
		catch {
			// When either value cannot be parsed as a URI, the document path is returned
			// normalized rather than made relative.
			return NormalizePath(docUrl);
		}
	}

	internal static string NormalizePath(string url)
	{
		try {
			Uri uri = new Uri(url.Replace("/", "\\"), UriKind.RelativeOrAbsolute);
			return Uri.UnescapeDataString(uri.AbsoluteUri);
		}
		catch
		{
			return url;
		}
	}

	internal static string ResolveLocalPath(string rootPath, string refPath)
	{
		try {
			Uri refUri = new Uri(refPath, UriKind.RelativeOrAbsolute);
			if (refUri.IsAbsoluteUri)
				return refUri.LocalPath;

			Uri docUri = new Uri(rootPath);
			Uri physicalUri = new Uri(docUri, refPath);
			return physicalUri.LocalPath;
		}
		catch
		{ 
		}
		return null;
	}

	internal static bool IsPathWithin(string rootPath, string refPath)
	{
		string relativePath = GetRelativePath(rootPath, refPath);
		// Only a relative result that does not climb out with ".." counts as within the root.
		return IsRelativePath(relativePath) && !relativePath.StartsWith("..");
	}

	/// <summary>
	/// Checks whether the file name is a reserved device name
	/// </summary>
	/// <param name="fileRelativePath">File name for check</param>
	/// <returns>True if the name is reserved</returns>
	internal static bool IsReservedName(string fileRelativePath)
	{
		// The name is lower-cased and its extension removed, so "CON.txt" and " Nul " both count
		// as reserved.
		string fileName = fileRelativePath.Trim().ToLowerInvariant();
		fileName = System.IO.Path.GetFileNameWithoutExtension(fileName);
		foreach (string reservedName in reservedNames)
			if (reservedName.Equals(fileName))
				return true;

		return false;
	}

	/// <summary>
	/// Checks whether the address uses the http or https scheme.
	/// </summary>
	/// <param name="address">Address to check</param>
	/// <returns>true - address is remote, false - in other case.</returns>
	internal static bool IsHttpUrl(string address)
	{
		try
		{
			// A relative address has no scheme and makes Scheme throw, which ends in false.
			Uri uri = new Uri(address, UriKind.RelativeOrAbsolute);
			return (string.Compare(uri.Scheme, "http", true) == 0 || string.Compare(uri.Scheme, "https", true) == 0);
		}
		catch
		{
		}
		return false;
	}


	internal static string ImportFile(string newRoot, string oldRoot, string refFileName)
	{
		bool success;
		return TryImportFile(newRoot, oldRoot, refFileName, out success);
	}

	/// <summary>
	/// Moves referenced file together with document, containing reference
	/// </summary>
	/// <param name="newRoot">Root folder with new document</param>
	/// <param name="oldRoot">Root folder with old document. Physical referenced file will be determined according to this parameter</param>
	/// <param name="refFileName">Source file path</param>
	/// <param name="success">False if the file could not be copied.</param>
	/// <returns>Path of new file for refFileName, relative to newRoot.</returns>
	internal static string TryImportFile(string newRoot, string oldRoot, string refFileName, out bool success)
	{
		success = true;
		// For a null or empty reference, refFileName is returned unchanged and success stays true.
		if (!string.IsNullOrEmpty(refFileName))
		{
			string fileFullName = Path.Combine(oldRoot, refFileName);

			// Only files whose folder lies under oldRoot are copied. Any other reference is
			// rewritten relative to newRoot and left where it is.
			if (ShellPathUtilities.IsSubdirectory(oldRoot, Path.GetDirectoryName(fileFullName)))//to avoid directory traversal attack
			{
				string newRelativePath = GetRelativePath(refFileName, oldRoot);

				// A referenced file that does not exist is not copied. The original refFileName is
				// returned, with success still true.
				if (File.Exists(fileFullName))
				{
					string newRefPath = Path.Combine(newRoot, newRelativePath);
					try
					{
						// The target subfolder is created first, so File.Copy does not fail on a
						// missing folder.
						Directory.CreateDirectory(Path.GetDirectoryName(newRefPath));
						File.Copy(fileFullName, newRefPath, true);//may throw Unauthorized exception
					}
					catch
					{
						// A failed copy still returns the new relative path. Callers must check
						// success to know whether the file is really there.
						success = false;
					}
					return GetRelativePath(newRefPath, newRoot);
				}
			}
			else return GetRelativePath(fileFullName, newRoot);
		}
		return refFileName;
	}

	internal static void CreateDirectory(string path)
	{
		try
		{
			Directory.CreateDirectory(path);
		}
		catch
		{ 
		}
	}

	internal static System.Drawing.Image ExtractIconImage(string fileFullPath)
	{
		ShellFileInfo shinfo = new ShellFileInfo();
		shinfo = new ShellFileInfo();
		try
		{
			// The small shell icon comes back as a handle that this code must free. A path the
			// shell cannot resolve leaves the handle zero, and the FromHandle call then fails into
			// the catch, returning null.
			SHGetFileInfo(fileFullPath, 0, ref shinfo, (uint)Marshal.SizeOf(shinfo), SHGFI_ICON | SHGFI_SMALLICON);
			Icon icon = Icon.FromHandle(shinfo.IconHandle);
			Bitmap bmp = icon.ToBitmap();
			// ToBitmap has already copied the pixels, so the native icon can be destroyed here
			// without affecting the returned image.
			DestroyIcon(icon.Handle);
			return bmp;
		}
		catch
		{
		}
		return null;
	}

	internal static void ShowOpenWithDialog(string filePath)
	{
		// Starts Rundll32 with the shell's OpenAs entry point, which shows the system "Open with"
		// dialog for filePath.
		StartProcess(OPEN_WI_WITH_WORD, string.Format(OPEN_AS_RUNDLL, filePath));
	}

	internal static void StartProcess(string filename, string commandLine)
	{
		System.Diagnostics.Process p = new System.Diagnostics.Process();
		p.StartInfo.UseShellExecute = true;
		p.StartInfo.FileName = filename;

		// Rundll32 and msohtmed receive their arguments exactly as given. Any other program gets
		// the whole command line wrapped in quotes, so a path with spaces stays one argument.
		if (String.Compare(filename, OPEN_WI_WITH_WORD, true) == 0 ||
			String.Compare(filename, OPEN_WI_WITH_WORD_FOR_VISTA, true) == 0)
			p.StartInfo.Arguments = commandLine;
		else
			p.StartInfo.Arguments = "\"" + commandLine + "\"";

		p.Start();
		// Dispose only releases this Process object. The started program keeps running.
		p.Dispose();
	}


	/// <summary>
	/// Compares the contents of two files.
	/// </summary>
	/// <param name="file1">The path to the first file.</param>
	/// <param name="file2">The path to the second file.</param>
	/// <returns>true if the files are identical, false otherwise.</returns>
	internal static bool AreFilesEqual(string file1, string file2)
	{
		try
		{
			if (!File.Exists(file1) || !File.Exists(file2))
				return false;

			FileInfo f1 = new FileInfo(file1);
			FileInfo f2 = new FileInfo(file2);

			// Equal lengths are required here, so the byte loop below reaches end of file on both
			// streams together.
			if (f1.Length != f2.Length)
				return false;

			FileStream fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			FileStream fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

			int b1;
			int b2;

			do
			{
				b1 = fs1.ReadByte();
				b2 = fs2.ReadByte();
			}
			while ((b1 == b2) && (b1 != -1 && b2 != -1));

			fs1.Close();
			fs2.Close();
			return (b1 == b2);
		}
		catch { return false; }
	}

	internal static string GetFullPathSafe(string filePath)
	{
		try
		{
			// Paths that GetFullPath rejects are returned unchanged instead of throwing.
			return Path.GetFullPath(filePath);
		}
		catch
		{
		}
		return filePath;
	}
	#endregion
}
