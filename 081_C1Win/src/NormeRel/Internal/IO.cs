using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;

namespace C1.Win.NormeRel.Internal
{
  class IO
  {
    #region Original Win32 Bindings

    /// <summary>
    /// The layout must match the shell's structure. The strings are fixed buffers of 260 and 80
    /// characters.
    /// </summary>
    private struct SHFILEINFO
    {
      public IntPtr hIcon;
      public IntPtr iIcon;
      public uint dwAttributes;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
      public string szDisplayName;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
      public string szTypeName;
    }

    private const uint SHGFI_ICON = 0x100;
    private const uint SHGFI_LARGEICON = 0x0; // 'Large icon
    private const uint SHGFI_SMALLICON = 0x1; // 'Small icon

    [DllImport("shell32.dll")]
    private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

    [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
    internal static extern bool PathRelativePathTo(StringBuilder pszPath, string pszFrom, int dwAttrFrom, string pszTo, int dwAttrTo);

    [DllImport("shlwapi.dll", CharSet = CharSet.Auto)]
    private static extern long StrFormatByteSize(long fileSize, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder buffer, int bufferSize);

    [DllImport("User32.dll")]
    private static extern bool DestroyIcon(IntPtr hIcon);
    
    #endregion
    internal const int FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
    internal const int FILE_ATTRIBUTE_NORMAL = 0x00000080;
    internal const int MAX_PATH = 260;

    /// <summary>
    /// True when childDir is parentDir itself or lies below it. For example, parent C:\a and child
    /// C:\a\b\c walk c, b, a and give true. A missing folder on the walk or any exception gives
    /// false.
    /// </summary>
    internal static bool IsInsideDirectory( string parentDir, string childDir )
    {
      try
      {
        DirectoryInfo parentInfo = new DirectoryInfo( parentDir );
        // the parent does not exist
        // it cannot contain anything
        if( !parentInfo.Exists )
          return false;
        DirectoryInfo childInfo = new DirectoryInfo( childDir );
        // traverse hierarchy from the child dir towards the root
        while( childInfo != null )
        {
          if( !childInfo.Exists )
            return false;
          // found the parent
          // the child must be there
          if( String.Compare( childInfo.FullName, parentInfo.FullName, true ) == 0 )
            return true;

          childInfo = childInfo.Parent;
        }
      }
      catch
      {
      }

      // default
      return false;
    }

    internal static string GetLocalPath(string path)
    {
      Uri parsedUri;
      if (!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out parsedUri))
        return null;

      if (parsedUri.IsAbsoluteUri)
        path = parsedUri.LocalPath;  // unescapes path as well
      else
        path = parsedUri.OriginalString.Replace('/', Path.DirectorySeparatorChar);

      return Uri.UnescapeDataString(path); 
    }

    /// <summary>
    /// An empty relativeTo returns path as is, a non-file path returns an empty string, and errors
    /// return path.
    /// </summary>
    internal static string GetRelativePath(string path, string relativeTo)
    {
      try
      {
        if (relativeTo == null || relativeTo.Length == 0 || path.Length == 0)
          return path;

        Uri uripath = new Uri(path);
        if (!uripath.IsFile)
          return string.Empty;
        // The trailing separator makes the base a folder. C:\docs with C:\docs\img\a.png gives
        // img\a.png, but without it the result would be docs\img\a.png.
        Uri relativeToPath = 
          new Uri( (relativeTo[ relativeTo.Length - 1 ] != Path.DirectorySeparatorChar) ? 
          relativeTo + Path.DirectorySeparatorChar : //if the incoming string has the slash at the end,
          relativeTo);                               // we'll use this 
        return Uri.UnescapeDataString(relativeToPath.MakeRelativeUri(uripath).ToString()).Replace('/', Path.DirectorySeparatorChar);
      }
      catch
      {
        return path;
      }
    }

    /// <summary>
    /// Same as GetRelativePath, except the result stays escaped, so a space remains %20.
    /// </summary>
    internal static string GetRelativePath2(string path, string relativeTo)
    {
      try
      {
        if (relativeTo == null || relativeTo.Length == 0 || path.Length == 0)
          return path;

        Uri uripath = new Uri(path);
        if (!uripath.IsFile)
          return string.Empty;
        Uri relativeToPath =
          new Uri((relativeTo[relativeTo.Length - 1] != Path.DirectorySeparatorChar) ?
          relativeTo + Path.DirectorySeparatorChar : //if the incoming string has the slash at the end,
          relativeTo);                               // we'll use this 
        return relativeToPath.MakeRelativeUri(uripath).OriginalString.Replace('/', Path.DirectorySeparatorChar);
      }
      catch
      {
        return path;
      }
    }

    /// <summary>
    /// Null, empty or rooted relPath is returned unchanged. Otherwise C:\a with ..\b.htm gives
    /// C:\b.htm.
    /// </summary>
    internal static string GetFullPath(string baseFolder, string relPath)
    {
      // let's return the unloadable as is
      if (relPath == null || relPath.Length == 0 || System.IO.Path.IsPathRooted(relPath))
        return relPath;

      return System.IO.Path.GetFullPath(System.IO.Path.Combine(baseFolder, relPath));
    }

    /// <summary>
    /// C:\x\page.htm with ".png" or "png" gives C:\x\page.png. A null or empty extension gives
    /// C:\x\page.
    /// </summary>
    internal static string ModifyFileExtension(string file, string newExtension)
    {
      string dirName = Path.GetDirectoryName(file);
      dirName = Path.Combine(dirName,
        Path.GetFileNameWithoutExtension(file));
      if (!string.IsNullOrEmpty(newExtension))
      {
        if (newExtension[0] == '.')
          newExtension = newExtension.Substring(1);
        dirName += "." + newExtension;
      }
      return dirName;
    }
    internal static string GetFileSizeAsString(string filename)
    {
      System.IO.FileInfo fi = new System.IO.FileInfo(filename);
      return GetFileSizeAsString(fi.Length);
    }
    internal static string GetFileSizeAsString(long size)
    {
      StringBuilder sb = new StringBuilder(255);
      StrFormatByteSize(size, sb, 255);
      return sb.ToString();
    }
    /// <summary>
    /// Both paths are made full and lowercased, then tested as a prefix that ends at a separator.
    /// C:\Docs and c:\docs\a.htm give true, C:\Docs and c:\docs2\a.htm false.
    /// </summary>
    internal static bool IsFolderInside(string folderPath, string path)
    {
      // demand the complete paths
      // relative paths would lead to a peculiar comparison
      // e.g. the relative path "start" could mean
      // "%documents%\users\<username>\start.xml"
      // but also
      // "c:\program files\normeRel\start.xml"
      // so lets require the fully specified path
      folderPath = Path.GetFullPath(folderPath);
      path = Path.GetFullPath(path);

      folderPath = folderPath.ToLowerInvariant();
      path = path.ToLowerInvariant();
      return path == folderPath || path.StartsWith(folderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar);
    }
    /// <summary>
    /// A missing folder or any access error gives false.
    /// </summary>
    internal static bool DirectoryHasContent(string path)
    {
      bool hasContent = false;
      try
      {
        DirectoryInfo d = new DirectoryInfo(path);
        if (d.Exists)
          hasContent = (d.GetFileSystemInfos().Length > 0);
      }
      catch { }
      return hasContent;
    }


    internal static System.Drawing.Image GetFileImage(string path)
    {
      try
      {
        SHFILEINFO shfi = new SHFILEINFO();
        // Attributes members do not matter
        SHGetFileInfo(path, 0, ref shfi, (uint)Marshal.SizeOf(shfi), SHGFI_ICON | SHGFI_SMALLICON);

        System.Drawing.Icon icon =
          System.Drawing.Icon.FromHandle(shfi.hIcon);
        System.Drawing.Bitmap result = icon.ToBitmap();
        // Icon.FromHandle does not own the handle, so it is destroyed here after ToBitmap has made
        // its copy.
        DestroyIcon(icon.Handle); // cleanup
        return result;
      }
      catch { }
      return null;
    }
    /// <summary>
    /// True when the path resolves. normalized gets the full path, or for input without a volume a
    /// form without one. e receives the failure. The current directory is always restored in
    /// finally.
    /// </summary>
    internal static bool IsWellFormedPath(string path, bool absoluteOnly, out string normalized, out Exception e)
    {
      e = null;
      normalized = string.Empty;
      string saveCurrentDirectory = null;
      try
      {
        // We must manipulate the current path here.
        // GetFullPath(path) resolves relative paths against
        // the current directory, and the checks below rely on
        // a disk-bound result.
        // If the current directory is disk-bound, it is kept.
        // Otherwise (e.g. a UNC path) we temporarily move
        // the current directory to the system directory.
        //
        SetCurrentLocalDirectory(out saveCurrentDirectory);
        normalized = Path.GetFullPath(path);
        if (path.IndexOf(Path.VolumeSeparatorChar) == -1 && normalized.IndexOf(Path.VolumeSeparatorChar) != -1)
        {
          if (absoluteOnly)
          {
            normalized = String.Empty;
            e = new PathIsNotAbsoluteException();
          }
          else if (Path.IsPathRooted(path))
          {
            // a rooted path that is also not complete yet
            // contains only the volume --> drop it
            normalized = normalized.Substring(2);
          }
          else if (Environment.CurrentDirectory.Length < normalized.Length
            && normalized.StartsWith(Environment.CurrentDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
          {
            // we must compute a relative path from the current directory to the path
            normalized = normalized.Substring(Environment.CurrentDirectory.Length + (Environment.CurrentDirectory.EndsWith("\\") ? 0 : 1));
          }
          else
          {
            // Reached when the result does not lie under the current directory. With C:\work\a,
            // ..\x resolves to C:\work\x and the shell gives ..\x.
            StringBuilder relative = new StringBuilder(MAX_PATH);
            PathRelativePathTo(relative, Environment.CurrentDirectory, FILE_ATTRIBUTE_DIRECTORY, normalized, FILE_ATTRIBUTE_DIRECTORY);
            normalized = relative.ToString();
          }
        }
      }
      catch (Exception x)
      {
        e = x;
      }
      finally
      {
        RestoreCurrentDirectory(saveCurrentDirectory);
      }
      return e == null;
    }
    internal static bool IsWellFormedFileName(string fileName, out Exception e)
    {
      return IsWellFormedFileName(fileName, true, false, out e);
    }
    /// <summary>
    /// The checks run in order: path, directory part, empty name, device name, then dots. Each
    /// failure sets e to its own exception.
    /// </summary>
    internal static bool IsWellFormedFileName(string fileName, bool emptyFileNameAllowed, bool canContainDirectory, out Exception e)
    {
      string normalized;
      if (!IsWellFormedPath(fileName, false, out normalized, out e))
        return false;
      string name = Path.GetFileName(fileName);
      if (name != fileName)
        if (canContainDirectory)
          fileName = name;
        else
        {
          e = new FileNameContainsDirectoryException();
          return false;
        }
      if (!emptyFileNameAllowed && string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(fileName)))
      {
        e = new FileNameIsEmptyException();
        return false;
      }
      if (FileWorks.IsReservedFileName(fileName))
      {
        e = new FileNameIsDeviceException();
        return false;
      }

      // A name made only of dots resolves outside the current directory, so the directory
      // comparison rejects it.
      string fullpath = Path.GetFullPath(fileName);
      if (
        (string.IsNullOrEmpty(Path.GetExtension(fileName)) &&
        string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(fileName)))
        || Path.GetDirectoryName(fullpath) != Environment.CurrentDirectory)
      {
        e = new FileNameConsistsOfDotsException();
        return false;
      }
      return true;
    }
    /// <summary>
    /// Set only when the directory was switched. null means nothing to restore. Failures leave the
    /// directory as it was.
    /// </summary>
    private static void SetCurrentLocalDirectory(out string savedCurrentDirectory)
    {
      savedCurrentDirectory = null;
      try
      {
        string currentDirectory = Directory.GetCurrentDirectory();
        // if any volume separator exists, it is (assumed) a disk-bound path
        // and can be kept as it is
        if (currentDirectory.IndexOf(Path.VolumeSeparatorChar) != -1)
          return;
        savedCurrentDirectory = currentDirectory;
        Directory.SetCurrentDirectory(Environment.SystemDirectory);
      }
      catch
      {
      }
    }
    private static void RestoreCurrentDirectory(string savedCurrentDirectory)
    {
      try
      {
        if (savedCurrentDirectory != null)
          Directory.SetCurrentDirectory(savedCurrentDirectory);
      }
      catch
      {
      }
    }
  }
}
