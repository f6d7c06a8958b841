using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
// the path errors are 082_C1's exceptions of ShellPathUtilities, the same checks
using PathNotAllowedException = global::VolumeNotAllowedException;
using PathNotRelativeException = global::PathNotInCurrentDirectoryException;
using FileIsDirectoryException = global::ReservedFileNameException;
using ChangedEventHandler = global::InvalidPathFormatException;

namespace C1.Win.NormeRel.Internal
{
    /// <summary>
    /// Helper class.
    /// </summary>
    internal class ShellPathHelper
    {
        #region ** win32 api

        //declaration for SHGetFileInfo API
        [StructLayout(LayoutKind.Sequential)]
        private struct ShellFileInfo
        {
            public IntPtr IconHandle;
            public IntPtr IconIndex;
            public uint Attributes;
            /// <summary>
            /// The fixed string lengths must match the native structure, because
            /// Marshal.SizeOf(shfi) is passed as its size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string DisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string TypeName;
        };

        [DllImport("shell32.dll")]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes,
                                       ref ShellFileInfo psfi, uint cbFileInfo, uint uFlags);

        /// <summary>
        /// With SHGFI_ICON the shell returns an icon handle that the caller must destroy.
        /// </summary>
        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;

        //declaration for PathRelativePathTo API
        [DllImport("shlwapi.dll", BestFitMapping = false, CharSet = CharSet.Auto)]
        internal static extern bool PathRelativePathTo([Out] StringBuilder pszPath, [In] string pszFrom, [In] int dwAttrFrom, [In] string pszTo, [In] int dwAttrTo);

        //declaration for StrFormatByteSize API
        [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
        private static extern Int64 StrFormatByteSize
            (Int64 fileSize,
             [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer,
             int bufferSize);

        //declaration for DestroyIcon API
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        private static extern bool DestroyIcon(IntPtr hicon);
        #endregion

        /// <summary>
        /// This is the classic Windows MAX_PATH.
        /// </summary>
        internal const int MaxPathLength = 260;
        /// <summary>
        /// These are the Win32 FILE_ATTRIBUTE_DIRECTORY and FILE_ATTRIBUTE_NORMAL values used by
        /// PathRelativePathTo.
        /// </summary>
        internal const int DirectoryAttribute = 16;
        internal const int FileAttributeNormal = 128;

        #region ** utilities

        /// <summary>
        /// Determines whether the specified directory is or parent directory of the specified file.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="file">The file.</param>
        /// <returns>
        /// 	<c>true</c> if the specified directory is or parent directory of the specified file; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsInDirectory(string directory, string file)
        {
            try
            {
                DirectoryInfo dir1 = new DirectoryInfo(directory);
                if (!dir1.Exists)
                {
                    return false;
                }

                DirectoryInfo dir2 = File.Exists(file) ? new FileInfo(file).Directory : new DirectoryInfo(file);
                while (dir2 != null)
                {
                    // The upward walk stops at the first level that does not exist as a directory.
                    if (!dir2.Exists)
                    {
                        break;
                    }

                    // Full names are compared without regard to case. Because the walk starts at
                    // the given path, the directory itself also counts as a match.
                    if (string.Compare(dir2.FullName, dir1.FullName, true) == 0)
                    {
                        return true;
                    }
                    dir2 = dir2.Parent;
                }
            }
            catch
            {
            }
            // Any exception from parsing or access also gives false.
            return false;
        }

        /// <summary>
        /// Returns the full path and file name for the file or directory specified by the given URI.
        /// </summary>
        /// <param name="uri">The path URI.</param>
        /// <returns>The local path</returns>
        internal static string ToLocalFilePath(string uri)
        {
            Uri u;
            if (!Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out u))
            {
                return null;
            }

            if (u.IsAbsoluteUri)
            {
                uri = u.LocalPath;
            }
            else
            {
                uri = u.OriginalString.Replace('/', Path.DirectorySeparatorChar);
            }

            // Escapes are decoded last, so "a%20b.htm" becomes "a b.htm".
            return Uri.UnescapeDataString(uri);
        }

        /// <summary>
        /// Create a relative path from one path to another.
        /// </summary>
        /// <param name="fullPath">The target path.</param>
        /// <param name="basePath">The source path.</param>
        /// <returns></returns>
        internal static string GetRelativePath(string fullPath, string basePath)
        {
            try
            {
                // A null fullPath throws inside the try, and the catch returns it unchanged as
                // null.
                if (basePath == null || basePath.Length == 0 || fullPath.Length == 0)
                {
                    return fullPath;
                }

                Uri pathUri = new Uri(fullPath);
                if (!pathUri.IsFile)
                {
                    // Non-file URIs, such as http addresses, give an empty string rather than the
                    // input.
                    return string.Empty;
                }

                // A trailing separator makes the Uri treat the base as a folder. For example,
                // "C:\docs" with "C:\docs\img\a.png" gives "img\a.png".
                string folder = (basePath[basePath.Length - 1] != Path.DirectorySeparatorChar) ? basePath + Path.DirectorySeparatorChar.ToString() : basePath;
                Uri folderUri = new Uri(folder);
                // Escapes are decoded so that spaces appear literally in the result.
                return Uri.UnescapeDataString(folderUri.MakeRelativeUri(pathUri).ToString()).Replace('/', Path.DirectorySeparatorChar);
            }
            catch
            {
                return fullPath;
            }
        }

        /// <summary>
        /// Create a relative path from one path to another, keeping escaped characters.
        /// New file path maybe in parent folder of folder path was provide.
        /// </summary>
        /// <param name="fullPath">The target path.</param>
        /// <param name="basePath">The source path.</param>
        /// <returns></returns>
        internal static string GetRelativePathRaw(string fullPath, string basePath)
        {
            try
            {
                if (basePath == null || basePath.Length == 0 || fullPath.Length == 0)
                {
                    return fullPath;
                }

                Uri pathUri = new Uri(fullPath);
                if (!pathUri.IsFile)
                {
                    return string.Empty;
                }

                string folder = (basePath[basePath.Length - 1] != Path.DirectorySeparatorChar) ? basePath + Path.DirectorySeparatorChar.ToString() : basePath;
                Uri folderUri = new Uri(folder);
                // OriginalString keeps escapes such as %20, and only the slashes are converted.
                // Targets outside the base come out with ".." segments.
                return folderUri.MakeRelativeUri(pathUri).OriginalString.Replace('/', Path.DirectorySeparatorChar);
            }
            catch
            {
                return fullPath;
            }
        }

        /// <summary>
        /// Create a absolutely path from path and base path.
        /// </summary>
        /// <param name="basePath">The base path.</param>
        /// <param name="uri">The path uri.</param>
        /// <returns></returns>
        internal static string ResolveFullPath(string basePath, string uri)
        {
            // Empty and rooted values pass through unchanged, and basePath is never consulted for
            // them.
            if (string.IsNullOrEmpty(uri) || Path.IsPathRooted(uri))
            {
                return uri;
            }

            // GetFullPath collapses ".." segments after combining, so "C:\a" with "..\b.htm" gives
            // "C:\b.htm".
            return Path.GetFullPath(Path.Combine(basePath, uri));
        }

        /// <summary>
        /// Returns the specified file path with its extension replaced by the specified suffix.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="suffix"></param>
        /// <returns></returns>
        internal static string ChangeExtension(string fileName, string suffix)
        {
            string path = Path.GetDirectoryName(fileName);
            // Only the last extension is removed, so "x.tar.gz" becomes "x.tar" before the suffix
            // is added.
            path = Path.Combine(path, Path.GetFileNameWithoutExtension(fileName));
            if (!string.IsNullOrEmpty(suffix))
            {
                // A leading dot is dropped so that ".htm" and "htm" both give a single dot. A null
                // or empty suffix leaves the name with no extension.
                if (suffix[0] == '.')
                {
                    suffix = suffix.Substring(1);
                }
                path += "." + suffix;
            }
            return path;
        }

        /// <summary>
        /// Gets the file size.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        internal static string GetFileSizeText(string fileName)
        {
            FileInfo fileInfo = new FileInfo(fileName);
            return ShellPathHelper.FormatByteSize(fileInfo.Length);
        }

        /// <summary>
        /// Returns a "1.2 MB" representation for the specified number of bytes.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        internal static string FormatByteSize(long bytes)
        {
            // The buffer capacity and the size passed to the API must agree, because the API
            // writes no more than the size it is given.
            StringBuilder buffer = new StringBuilder(MaxPathLength - 5);
            StrFormatByteSize(bytes, buffer, MaxPathLength - 5);
            return buffer.ToString();
        }

        /// <summary>
        /// Determines whether the specified path file starts with the specified key path.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="pathFile">The path file.</param>
        /// <returns>
        /// 	<c>true</c> if the path file starts with the key path; otherwise, <c>false</c>.
        /// </returns>
        internal static bool IsPathUnder(string key, string pathFile)
        {
            // Both sides are made full and lower-cased, so the prefix test ignores case and
            // relative forms.
            key = Path.GetFullPath(key);
            pathFile = Path.GetFullPath(pathFile);

            key = key.ToLowerInvariant();
            pathFile = pathFile.ToLowerInvariant();

            return pathFile.StartsWith(key);
        }

        /// <summary>
        /// Determines whether the specified directory exists and is not empty.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        /// 	<c>true</c> if the specified directory exists and is not empty; otherwise, <c>false</c>.
        /// </returns>
        internal static bool HasFiles(string path)
        {
            bool isNotEmpty = false;
            try
            {
                DirectoryInfo dirInfo = new DirectoryInfo(path);
                // Exists is checked first, so a missing directory gives false without enumerating.
                // Access errors also give false.
                isNotEmpty = dirInfo.Exists && dirInfo.GetFileSystemInfos().Length > 0;
            }
            catch
            {
            }

            return isNotEmpty;
        }

        /// <summary>
        /// Get small icon from extension
        /// </summary>
        /// <param name="extesion">The extesion</param>
        /// <returns></returns>
        internal static Image GetFileIcon(string extesion)
        {
            try
            {
                ShellFileInfo shfi = new ShellFileInfo();
                // The return value is not checked. A zero handle makes Icon.FromHandle throw, and
                // the catch turns that into null.
                SHGetFileInfo(extesion, 0, ref shfi, (uint)Marshal.SizeOf(shfi), SHGFI_ICON | SHGFI_SMALLICON);
                Icon icon = System.Drawing.Icon.FromHandle(shfi.IconHandle);
                // ToBitmap creates a separate bitmap, so the native icon can be released before
                // returning.
                Bitmap bitmap = icon.ToBitmap();

                // Icon.FromHandle does not take ownership of the handle, so it is destroyed here
                // to avoid leaking it.
                DestroyIcon(icon.Handle);
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Return relative path from current directory
        /// </summary>
        /// <param name="path">Target Path</param>
        /// <param name="disallowRelative">Whether a path without a drive is rejected</param>
        /// <param name="conveted">The converted path</param>
        /// <param name="error">Error of path</param>
        /// <returns></returns>
        internal static bool TryResolveRelativePath(string path, bool disallowRelative, out string conveted, out Exception error)
        {
            error = null;
            conveted = string.Empty;

            string currentDirectory = null;
            try
            {
                // Before resolving, the current directory is switched away when it has no volume
                // separator. The finally block below switches it back.
                SetClearCurrentDirectory(out currentDirectory);

                conveted = Path.GetFullPath(path);
                // The input has no colon but the result does. This means the input had no drive
                // and GetFullPath supplied one.
                if (path.IndexOf(Path.VolumeSeparatorChar) == -1 && conveted.IndexOf(Path.VolumeSeparatorChar) != -1)
                {
                    //Not absolutePath
                    if (disallowRelative)
                    {
                        conveted = string.Empty;
                        error = new PathNotAllowedException();
                    }
                    else if (Path.IsPathRooted(path))
                    {
                        // A rooted path without a drive, such as "\docs\a.htm", resolves to
                        // "C:\docs\a.htm". Dropping the first two characters removes the drive
                        // letter and colon again.
                        conveted = conveted.Substring(2);
                    }
                    else if (Environment.CurrentDirectory.Length < conveted.Length
                        && conveted.StartsWith(Environment.CurrentDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                    {
                        // This cuts off the current directory and its separator. With "C:\work"
                        // and "C:\work\a.htm" the result is "a.htm". If the directory already ends
                        // in a backslash, only its own length is removed.
                        conveted = conveted.Substring(Environment.CurrentDirectory.Length + (Environment.CurrentDirectory.EndsWith("\\") ? 0 : 1));
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder(MaxPathLength);
                        // This is reached when the resolved path does not lie under the current
                        // directory, for example "..", so no prefix can be cut. The shell builds
                        // the relative form instead, and both ends are passed as directories.
                        ShellPathHelper.PathRelativePathTo(sb, Environment.CurrentDirectory, DirectoryAttribute, conveted, DirectoryAttribute);
                        conveted = sb.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                // This runs even after an exception, so the process-wide current directory is
                // always restored. A null value means nothing was changed.
                SetFocusCurrentDirectory(currentDirectory);
            }

            // Success depends only on error. A relative path rejected by disallowRelative returns
            // false with conveted left empty.
            return error == null;
        }

        /// <summary>
        /// Validates the specified file name using the default options.
        /// </summary>
        /// <param name="path">Target Path</param>
        /// <param name="error">Error of path</param>
        /// <returns></returns>
        internal static bool TryValidateFilePathDefault(string path, out Exception error)
        {
            return ValidateFilePath(path, true, false, out error);
        }

        /// <summary>
        /// Validates the specified file name.
        /// </summary>
        /// <param name="path">Target Path</param>
        /// <param name="onlySameDir">Whether an empty file name is allowed</param>
        /// <param name="convetToRelativePath">Whether the path is reduced to its file name</param>
        /// <param name="error">Error of path</param>
        /// <returns></returns>
        internal static bool ValidateFilePath(string path, bool onlySameDir, bool convetToRelativePath, out Exception error)
        {
            string valideName;
            // Resolution only serves as a check here. The resolved value is not used afterwards.
            if (!TryResolveRelativePath(path, false, out valideName, out error))
            {
                return false;
            }

            string fileName = Path.GetFileName(path);
            // Any directory part makes the file name differ from the input. For example,
            // "sub\a.htm" gives "a.htm".
            if (fileName != path)
            {
                if (convetToRelativePath)
                {
                    path = fileName;
                }
                else
                {
                    error = new PathNotRelativeException();
                    return false;
                }
            }

            // When onlySameDir is true this check is skipped, so a name like ".htm" passes this
            // step.
            if (!onlySameDir && string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(path)))
            {
                error = new EmptyFileNameException();
                return false;
            }

            if (ShellFileHelper.IsReservedFileName(path))
            {
                error = new FileIsDirectoryException();
                return false;
            }

            // GetFullPath resolves against the current directory. The test below therefore
            // requires the name to land directly in that directory.
            string full = Path.GetFullPath(path);
            if ((string.IsNullOrEmpty(Path.GetExtension(path)) && string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(path)))
                || Path.GetDirectoryName(full) != Environment.CurrentDirectory)
            {
                error = new ChangedEventHandler();
                return false;
            }
            return true;
        }

        private static void SetClearCurrentDirectory(out string currentDir)
        {
            currentDir = null;
            try
            {
                string current = Directory.GetCurrentDirectory();
                // When the path holds a volume separator, currentDir stays null, which tells
                // SetFocusCurrentDirectory to restore nothing.
                if (current.IndexOf(Path.VolumeSeparatorChar) != -1)
                {
                    return;
                }

                currentDir = current;
                Directory.SetCurrentDirectory(Environment.SystemDirectory);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Errors while restoring are swallowed, so the finally block that calls this never throws.
        /// </summary>
        private static void SetFocusCurrentDirectory(string currentDir)
        {
            try
            {
                if (currentDir != null)
                {
                    Directory.SetCurrentDirectory(currentDir);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
