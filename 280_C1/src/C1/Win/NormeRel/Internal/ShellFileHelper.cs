/*
 * Static file-system, path, URI and shell helpers. Many of them catch every exception and report
 * failure through a return value such as false, an empty string or null instead of throwing. The
 * path helpers build on one another. IsPathInsideFolder passes MakeRelativePath's result to
 * IsRelativePath and rejects anything starting with "..". ImportFileWithStatus uses
 * MakeRelativePath both to place a copied file under the target folder and to express the returned
 * path. The shell helpers reach shell32 and user32 through the P/Invoke declarations at the end of
 * the class and launch programs through StartShellProcess.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Web;
using System.Diagnostics;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Summary description for FileHelper.
	/// </summary>
	internal sealed class ShellFileHelper
	{
		#region Silent deletion

		/// <summary>
		/// File.Delete does not throw for a file that is already absent, and any other exception,
		/// such as a locked file, is discarded, so callers get no signal either way.
		/// </summary>
		internal static void DeleteFileSilently(string fileName)
		{
			try
			{
				File.Delete(fileName);
			}
			catch (Exception ex)
			{ }
		}

		/// <summary>
		/// The try wraps the whole loop, so the first file that fails to delete stops the loop and
		/// leaves the remaining matches in place without reporting anything.
		/// </summary>
		internal static void DeleteFilesMatching(string folder, string pattern)
		{
			try
			{
				string[] files = Directory.GetFiles(folder, pattern);
				foreach (string sz in files)
				{
					File.Delete(sz);
				}
			}
			catch
			{ }
		}
		#endregion

		#region File System related methods

		/// <summary>
		/// Deletes all the sub-folders and files recursively.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="recursive"></param>
		/// <param name="deleteFolderItself"></param>
		internal static void ClearDirectory(string folder, bool recursive, bool deleteFolderItself)
		{
			// With deleteFolderItself the whole tree goes in one recursive Delete, whatever
			// recursive says. Otherwise only the top-level files are removed, and with recursive
			// each subfolder is removed completely. Any failure silently ends the remaining work.
			try
			{
				DirectoryInfo di = new DirectoryInfo(folder);
				if (!di.Exists)
					return;

				if (deleteFolderItself)
				{
					di.Delete(true);
					return;
				}

				FileInfo[] files = di.GetFiles();
				foreach (FileInfo fi in files)
				{
					fi.Delete();
				}

				if (recursive)
				{
					DirectoryInfo[] dirs = di.GetDirectories();
					foreach (DirectoryInfo dRoot in dirs)
					{
						// Passing true deletes the subfolder together with its contents, so a
						// recursive clear leaves the folder empty rather than holding emptied
						// subfolders.
						ClearDirectory(dRoot.FullName, recursive, true);
					}
				}
			}
			catch
			{ }
		}

		internal static bool DirectoryHasFiles(string folder)
		{
			try
			{
				DirectoryInfo di = new DirectoryInfo(folder);
				if (!di.Exists)
					return false;

				// Only files directly in the folder count, so a folder that holds only subfolders
				// returns false, as does a missing or unreadable one.
				FileInfo[] files = di.GetFiles();
				return (files.Length > 0);
			}
			catch { }

			return false;
		}
		#endregion

		#region Read/Write
		/// <summary>
		/// Returns an empty string when the file is missing or any read fails, so an empty file and
		/// an error look the same.
		/// </summary>
		internal static string ReadFileText(string fileName)
		{
			try
			{ 
				if (!File.Exists(fileName))
					return string.Empty;

				// The StreamReader constructor used here still honours a byte-order mark, so UTF-8
				// files written by WriteFileTextWithEncoding are decoded correctly despite
				// Encoding.Default.
				Stream sr = File.Open(fileName, FileMode.Open, FileAccess.Read);
				if (sr != null)
				{
					//  readint the file
					string s = new StreamReader(sr, System.Text.Encoding.Default).ReadToEnd();
					sr.Close();

					return s;
				}
				else
					return "";
			}
			catch
			{
				return "";
			}
		}

		internal static void WriteFileText(string fileName, string text)
		{
			// Passing false selects the system default encoding.
			WriteFileTextWithEncoding(fileName, text, false);
		}

		/// <summary>
		/// Creates missing parent folders first. A bare file name yields an empty folder, which
		/// skips that step and writes relative to the current directory. Unlike the reading
		/// helpers, exceptions reach the caller.
		/// </summary>
		internal static void WriteFileTextWithEncoding(string fileName, string text, bool utf8)
		{
			string folder = Path.GetDirectoryName(fileName);
			if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}

			// FileMode.Create truncates an existing file, so the old content is fully replaced.
			FileStream stream = File.Open(fileName, FileMode.Create, FileAccess.Write);

			// Encoding.UTF8 emits a byte-order mark, which is what lets ReadFileText recognise
			// these files.
			Encoding encoding = utf8 ? Encoding.UTF8
							 : Encoding.Default;

			StreamWriter sw = new StreamWriter(stream, encoding);
			sw.Write(text);
			// Closing the writer flushes buffered text and also closes the underlying FileStream.
			sw.Close();
		}
		#endregion

		#region Copy/Delete
		/// <summary>
		/// Returns false when the source folder is missing or an exception escapes this level. The
		/// results of the recursive calls for subfolders are not checked, so a failure inside a
		/// subfolder still yields true here.
		/// </summary>
		internal static bool CopyDirectory(string sourceFolder, string targetFolder, bool overwrite)
		{
			try
			{
				if (!Directory.Exists(sourceFolder))
					return false;

				if (!Directory.Exists(targetFolder))
					Directory.CreateDirectory(targetFolder);

				DirectoryInfo ds = new DirectoryInfo(sourceFolder);
				DirectoryInfo dt = new DirectoryInfo(targetFolder);

				foreach (FileInfo fi in ds.GetFiles())
				{
					string dest = Path.Combine(dt.FullName, fi.Name);
					// With overwrite false, files already at the target are skipped, so CopyTo is
					// never asked to replace a file and cannot throw for that reason.
					if (overwrite || !File.Exists(dest))
						fi.CopyTo(dest, overwrite);
				}

				foreach (DirectoryInfo di in ds.GetDirectories())
				{
					CopyDirectory(di.FullName, Path.Combine(dt.FullName, di.Name), overwrite);
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// A null, empty or missing folder counts as success. False comes only from
		/// Directory.Delete throwing, for example on a non-empty folder with recursive false.
		/// </summary>
		internal static bool DeleteDirectory(string folder, bool recursive)
		{
			try
			{
				if (folder != null
						&& folder != string.Empty
							&& Directory.Exists(folder))
					Directory.Delete(folder, recursive);

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}
		#endregion

		#region Reserved device names
		/// <summary>
		/// Lower-case names that IsReservedFileName compares against a file's base name; Windows
		/// reserves these for devices.
		/// </summary>
		private static string[] ReservedDeviceNames = new string[]
		{
			"com1",
			"com2",
			"com3",
			"com4",
			"com5",
			"com6",
			"com7",
			"com8",
			"com9",
			"lpt1",
			"lpt2",
			"lpt3",
			"lpt4",
			"lpt5",
			"lpt6",
			"lpt7",
			"lpt8",
			"lpt9",
			"con",
			"prn",
			"aux",
			"clock$",
			"nul"
		};
		#endregion

		#region Path helpers

		#region Executables

		/// <summary>
		/// Probes the current directory, then the system directory, then each PATH entry in order,
		/// and returns the first candidate that exists, or an empty string. Each candidate is the
		/// folder text with fileName appended directly, so any separator has to come from fileName.
		/// </summary>
		internal static string FindExecutableInPath(string fileName)
		{
			ArrayList folders = new ArrayList();
			folders.Add(Environment.CurrentDirectory);
			folders.Add(Environment.SystemDirectory);
			string[] paths = Environment.GetEnvironmentVariable("path").Split(new Char[] { ';' });
			foreach (string path in paths)
				folders.Add(path);

			string candidate;
			foreach (string folder in folders)
			{
				try
				{
					// A PATH entry wrapped in double quotes has the quotes stripped before
					// fileName is appended.
					candidate = (folder.StartsWith("\"") && folder.EndsWith("\"")) ?
						  folder.Substring(1, folder.Length - 2) + fileName : folder + fileName;
					if (new FileInfo(candidate).Exists)
						return candidate;
				}
				catch
				{
					// Entries that make FileInfo throw, such as malformed paths, are skipped.
					continue;
				}
			}

			return "";
		}

		/// <summary>
		/// Keeps the program part of a command line and trims quotes and spaces from both ends. A
		/// quoted start keeps through the closing quote, so "C:\P F\a.exe" -x gives C:\P F\a.exe.
		/// Otherwise it keeps up to the first space, so notepad.exe a.txt gives notepad.exe. With
		/// no delimiter the whole string is trimmed.
		/// </summary>
		internal static string ExtractExecutablePath(string commandLine)
		{
			string path = commandLine;
			int end = (path.Substring(0, 1) == "\"") ? path.IndexOf("\"", 1) :
							 path.IndexOf(" ", 1);
			if (end >= 0)
				path = path.Substring(0, end + 1);

			return path.Trim(new char[] { '"', ' ' });
		}

		internal static string GetFileDescription(string fileName)
		{
			try
			{
				// The description from the version resource may itself be null or empty; any
				// exception also yields null.
				FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
				return info.FileDescription;
			}
			catch
			{
				return null;
			}
		}
		#endregion

		#region Http paths
		/// <summary>
		/// Combines folder and fileName with the platform separator, then lets UriBuilder put it
		/// into URI path form. Only the path component is returned, not a full URL.
		/// </summary>
		internal static string BuildHttpPath(string fileName, string folder)
		{
			if (fileName == null || fileName.Length == 0)
				return "";

			UriBuilder builder = new UriBuilder("http");
			builder.Path = Path.Combine(folder, fileName);
			return builder.Path;
		}
		#endregion

		#region Relative paths
		/// <summary>
		/// Compares two file URIs. Returns path unchanged for an empty folder or path, or when
		/// parsing throws, as it does for a relative path. Returns an empty string for a non-file
		/// URI such as http. Example: C:\a\b\c.txt against C:\a gives b\c.txt, and against C:\x
		/// gives ..\a\b\c.txt.
		/// </summary>
		internal static string MakeRelativePath(string path, string folder)
		{
			try
			{
				if (folder == null || folder.Length == 0 || path.Length == 0)
					return path;

				Uri fileUri = new Uri(path);
				if (!fileUri.IsFile)
					return string.Empty;

				// A trailing separator makes the folder URI a directory; without it
				// MakeRelativeUri would treat the last folder name as a file and drop it.
				string folderPath = folder[folder.Length - 1] != Path.DirectorySeparatorChar ?
								 folder + Path.DirectorySeparatorChar.ToString() : folder;

				Uri folderUri = new Uri(folderPath);
				// UnescapeDataString turns sequences such as %20 back into characters, and forward
				// slashes are mapped back to the platform separator.
				return Uri.UnescapeDataString(folderUri.MakeRelativeUri(fileUri).ToString()).Replace('/', Path.DirectorySeparatorChar);
			}
			catch (Exception ex)
			{
				return path;
			}
		}

		/// <summary>
		/// A rooted path is never relative. Otherwise the text must also parse as a non-absolute
		/// URI, so anything Uri rejects, or anything IsPathRooted throws on, counts as not
		/// relative.
		/// </summary>
		internal static bool IsRelativePath(string path)
		{
			try
			{
				if (Path.IsPathRooted(path))
				{
					return false;
				}
				else
				{
					try
					{
						Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
						return !uri.IsAbsoluteUri;
					}
					catch
					{
						return false;
					}
				}
			}
			catch (Exception ex)
			{
				return false;
			}
		}
		#endregion

		#region Uris

		/// <summary>
		/// Makes uri relative to baseUri, or leaves it absolute when baseUri is null, and returns
		/// it unescaped. If either string fails to parse, NormalizeUriPath of the original uri is
		/// returned instead.
		/// </summary>
		internal static string GetRelativeUri(string baseUri, string uri)
		{
			try
			{
				Uri targetUri = new Uri(uri);
				Uri relativeUri = (baseUri != null) ? new Uri(baseUri).MakeRelativeUri(targetUri) : targetUri;
				return Uri.UnescapeDataString(new Uri(relativeUri.ToString(), UriKind.RelativeOrAbsolute).ToString());
			}
			catch
			{
				return NormalizeUriPath(uri);
			}
		}

		internal static string NormalizeUriPath(string path)
		{
			try
			{
				Uri uri = new Uri(path.Replace("/", @"\"), UriKind.RelativeOrAbsolute);
				return Uri.UnescapeDataString(uri.AbsoluteUri);
			}
			catch
			{
				return path;
			}
		}

		internal static string ResolveLocalPath(string baseFolder, string path)
		{
			try
			{
				Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
				// an absolute path needs no combining with the base folder
				if (uri.IsAbsoluteUri)
					return uri.LocalPath;

				// The base folder's last segment is replaced unless it ends with a separator:
				// C:\a\b with x.txt gives C:\a\x.txt, but C:\a\b\ gives C:\a\b\x.txt. Null is
				// returned when either value cannot be parsed.
				Uri combined = new Uri(new Uri(baseFolder), path);
				return combined.LocalPath;
			}
			catch
			{ }

			return null;
		}

		/// <summary>
		/// True when the path, made relative to folder, stays relative and does not start with
		/// "..". C:\a\b.txt in C:\a gives b.txt, so true. C:\x\b.txt gives ..\x\b.txt, so false. An
		/// empty folder returns path unchanged, so the answer then depends on whether path itself
		/// is relative.
		/// </summary>
		internal static bool IsPathInsideFolder(string path, string folder)
		{
			string relative = path;
			relative = MakeRelativePath(relative, folder);
			return IsRelativePath(relative) && !relative.StartsWith("..");
		}
		#endregion

		#region Reserved names

		internal static bool IsReservedFileName(string fileName)
		{
			// Trimming, lower-casing and stripping folder and extension reduce " C:\Temp\COM1.txt
			// " to com1, which matches. Only exact names match, so com10 or console do not; a null
			// name throws.
			String preparePath = fileName.Trim().ToLowerInvariant();
			preparePath = Path.GetFileNameWithoutExtension(preparePath);
			
			foreach (string sp in ReservedDeviceNames)
			{
				if (sp.Equals(preparePath))
					return true;
			}
			return false;
		}
		#endregion

		#region Http check

		internal static bool IsHttpUrl(string url)
		{
			try
			{
				// Scheme comparison ignores case, so HTTPS also counts. A relative URI has no
				// scheme, and reading Scheme throws into the catch below.
				Uri uri = new Uri(url, UriKind.RelativeOrAbsolute);
				return (String.Compare(uri.Scheme, "http", true) == 0
							|| String.Compare(uri.Scheme, "https", true) == 0);
			}
			catch { }

			return false; // it is considered that relative  path is local ...
		}
		#endregion

		#region Import

		internal static string ImportFile(string targetFolder, string sourceFolder, string fileName)
		{
			bool b;
			// The copy status is discarded.
			return ImportFileWithStatus(targetFolder, sourceFolder, fileName, out b);
		}

		/// <summary>
		/// Copies a file named relative to sourceFolder to the same relative place under
		/// targetFolder and returns its path relative to targetFolder. A file outside sourceFolder
		/// is not copied; its path relative to targetFolder is returned instead. An empty name, or
		/// a missing file inside sourceFolder, returns fileName unchanged. success is false only
		/// when the copy throws, and the relative path is still returned.
		/// </summary>
		internal static string ImportFileWithStatus(string targetFolder, string sourceFolder, string fileName, out bool success)
		{
			success = true;
			if (!String.IsNullOrEmpty(fileName))
			{
				string sourcePath = Path.Combine(sourceFolder, fileName);
				if (ShellPathHelper.IsInDirectory(sourceFolder, Path.GetDirectoryName(sourcePath)))
				{
					// A relative fileName makes MakeRelativePath's Uri parse throw, so it comes
					// back as given. An absolute one inside sourceFolder is reduced to its part
					// below that folder.
					string relativePath = MakeRelativePath(fileName, sourceFolder);
					if (File.Exists(sourcePath))
					{
						string targetPath = Path.Combine(targetFolder, relativePath);
						try
						{
							Directory.CreateDirectory(Path.GetDirectoryName(targetPath));
							// Overwrite is true, so an existing target file is replaced.
							File.Copy(sourcePath, targetPath, true);
						}
						catch (Exception e)
						{
							success = false;
						}
						return MakeRelativePath(targetPath, targetFolder);
					}
				}
				else
				{
					return MakeRelativePath(sourcePath, targetFolder);
				}
			}
			
			return fileName;
		}
		#endregion

		#region Shell

		internal static void EnsureDirectory(string folder)
		{
			try
			{
				// CreateDirectory also creates missing parents and succeeds for an existing
				// folder; errors are discarded.
				Directory.CreateDirectory(folder);
			}
			catch
			{ }
		}

		/// <summary>
		/// Asks the shell for the file's small icon, copies it into a managed Bitmap, then destroys
		/// the native icon handle, which the Bitmap no longer needs. Any exception yields null.
		/// </summary>
		internal static Image GetFileIcon(string fileName)
		{
			ShellFileInfo info = new ShellFileInfo();

			try
			{
				ShellFileHelper.SHGetFileInfo(fileName, 0, ref info, (uint)Marshal.SizeOf(info), (uint)(ShellFileHelper.SHGFI_ICON | ShellFileHelper.SHGFI_SMALLICON));
				Icon iconFromHandle = Icon.FromHandle(info.IconHandle);
				Bitmap bitmap = iconFromHandle.ToBitmap();
				ShellFileHelper.DestroyIcon(iconFromHandle.Handle);
				return bitmap;
			}
			catch
			{
				return null;
			}
		}

		internal static void ShowOpenAsDialog(string fileName)
		{
			// The file name is passed unquoted because StartShellProcess leaves Rundll32.exe
			// arguments as they are.
			ShellFileHelper.StartShellProcess("Rundll32.exe", string.Format("shell32.dll,OpenAs_RunDLL {0}", fileName));
		}

		/// <summary>
		/// Arguments are wrapped in double quotes as a single argument, except for Rundll32.exe and
		/// msohtmed.exe, compared ignoring case, which get them verbatim. The Process object is
		/// disposed right after Start without waiting for the program to exit.
		/// </summary>
		internal static void StartShellProcess(string fileName, string arguments)
		{
			Process p = new Process();
			p.StartInfo.UseShellExecute = true;
			p.StartInfo.FileName = fileName;
			if ((0 == string.Compare(fileName, "Rundll32.exe", true)) ||
				(0 == string.Compare(fileName, "msohtmed.exe", true)))
				p.StartInfo.Arguments = arguments;
			else
				p.StartInfo.Arguments = "\"" + arguments + "\"";
			p.Start();
			p.Dispose();
		}
		#endregion
		#endregion

		#region Compare/Full path

		/// <summary>
		/// False when either file is missing, the lengths differ or reading throws. Otherwise bytes
		/// are compared until they differ or both streams end. Equal lengths mean both reach -1
		/// together, which returns true. FileShare.ReadWrite allows reading files that are open
		/// elsewhere for writing.
		/// </summary>
		internal static bool FilesEqual(string firstFile, string secondFile)
		{
			try
			{
				if (!File.Exists(firstFile)
							|| !File.Exists(secondFile))
					return false;

				FileInfo firstInfo = new FileInfo(firstFile);
				FileInfo secondInfo = new FileInfo(secondFile);
				if (firstInfo.Length != secondInfo.Length)
					return false;

				FileStream first = new FileStream(firstFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				FileStream second = new FileStream(secondFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				int firstByte, secondByte;

				do
				{
					firstByte = first.ReadByte();
					secondByte = second.ReadByte();
				} while (firstByte == secondByte && firstByte != -1 && secondByte != -1);

				first.Close();
				second.Close();

				return firstByte == secondByte;
			}
			catch
			{
				return false;
			}
		}

		internal static string GetFullPathSafe(string path)
		{
			try
			{
				// Path is returned as given when GetFullPath throws, for example on null, empty or
				// invalid input.
				path = Path.GetFullPath(path);
			}
			catch (Exception ex)
			{
			}
			return path;
		}
		#endregion

		#region Dll Imports
		const uint SHGFI_ICON = 0x000000100;
		const uint SHGFI_SMALLICON = 0x000000001;
		const int SW_SHOW = 5;
		
		/// <summary>
		/// Managed layout of the structure SHGetFileInfo fills. Field order and the fixed string
		/// sizes must match the native structure; only IconHandle is read afterwards.
		/// </summary>
		private struct ShellFileInfo
		{
			public IntPtr IconHandle;
			public IntPtr IconIndex;

			public uint Attributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string DisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string TypeName;
		}

		[DllImport("shell32.dll")]
		private static extern IntPtr SHGetFileInfo(string path, uint fileAttributes, ref ShellFileInfo info, uint infoSize, uint flags);

		/// <summary>
		/// The icon handle from SHGetFileInfo belongs to the caller and is released through this
		/// call after the Bitmap copy is made.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool DestroyIcon(IntPtr iconHandle);

		const string RunDllExe = "Rundll32.exe";

		const string MsoHtmEdExe = "msohtmed.exe";

		const string OpenAsArguments = "shell32.dll,OpenAs_RunDLL {0}";
		#endregion
	}
}
