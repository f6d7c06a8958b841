/*
 * Carries out file explorer operations (listing, creating folders, renaming, moving, copying and
 * deleting) on the server file system. Every incoming path is a virtual or relative path, which
 * GetAbsolutePath maps to a physical one. Most operations report their outcome as an ActionResult:
 * exceptions are caught and turned into a failed result that carries the exception message, while
 * GetItems swallows errors and returns what it collected. The array overloads handle items in
 * order and stop at the first failure. Items processed before that failure stay moved, copied or
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Web.UI;
using System.Web;

namespace C1.Web.Wijmo.Controls.C1FileExplorer
{
	internal class FileExplorerAction : IFileExplorerAction
	{
		/// <summary>
		/// Backing field for Success. It is created on first use and then reused.
		/// </summary>
		private ActionResult success;

		/// <summary>
		/// Hands out one shared success result on every call after the first, so callers must not
		/// change it.
		/// </summary>
		private ActionResult Success
		{
			get
			{
				var ret = success;
				return ret ?? (success = new ActionResult
				{
					Success = true,
					ErrorMsg = ""
				});
			}
		}

		/// <summary>
		/// The hosting control. It is used only to decide how virtual paths are mapped.
		/// </summary>
		private Control Owner { get; set; }

		public FileExplorerAction(Control control)
		{
			Owner = control;
		}

		/// <summary>
		/// Moves each item in turn. The first failure is returned as is, and an empty array yields
		/// Success.
		/// </summary>
		public ActionResult Move(string[] srcPath, string desPath)
		{
			foreach (string path in srcPath)
			{
				ActionResult result = Move(path, desPath);
				if (!result.Success)
				{
					return result;
				}					
			}
			return Success;
		}

		public ActionResult Copy(string[] srcPath, string desPath)
		{
			foreach (string path in srcPath)
			{
				ActionResult result = Copy(path, desPath);
				if (!result.Success)
				{
					return result;
				}
			}
			return Success;
		}

		public ActionResult Delete(string[] path)
		{
			foreach (string p in path)
			{
				ActionResult result = Delete(p);
				if (!result.Success)
				{
					return result;
				}
			}
			return Success;
		}

		/// <summary>
		/// Lists the direct children of the mapped folder, folders first and then files, each group
		/// in natural order. A missing folder gives an empty list. An exception part-way through
		/// stops the enumeration and returns whatever was collected.
		/// </summary>
		public List<IItem> GetItems(string path, string[] searchPatterns)
		{
			List<IItem> dirs = new List<IItem>();
			List<IItem> files = new List<IItem>();
			string absolutePath = GetAbsolutePath(path);
			if (Directory.Exists(absolutePath))
			{
				try
				{
					string[] directories = Directory.GetFileSystemEntries(absolutePath);
					foreach (string item in directories)
					{
						if (File.Exists(item))
						{
							FileInfo fileInfo = new FileInfo(item);
							// A file is kept when a pattern equals "*" plus its extension,
							// ignoring case, so "*.PNG" keeps "photo.png". Patterns are not
							// expanded as wildcards. An empty pattern array keeps every file.
							if(searchPatterns.Length == 0 || searchPatterns.Where(s => string.Equals(s, "*"+fileInfo.Extension, StringComparison.InvariantCultureIgnoreCase)).ToArray().Length > 0)
							{
								FileItem fileItem = new FileItem
								{
									Name = fileInfo.Name,
									Size = fileInfo.Length,
									Extension = fileInfo.Extension,
									Path = path + "/" + fileInfo.Name
								};
								files.Add(fileItem);
							}								
						}
						else if (Directory.Exists(item))
						{
							DirectoryInfo dirInfo = new DirectoryInfo(item);
							// Looks one level into each subfolder so the entry can say whether it
							// has children. An access error here also ends the whole listing
							// through the catch below.
							bool containFolders = (dirInfo.GetDirectories().Length > 0),
								containFiles = (dirInfo.GetFiles().Length > 0);
							FolderItem itemFolad = new FolderItem
							{
								Name = dirInfo.Name,
								Path = path + "/" + dirInfo.Name
							};
							if (containFolders)
								itemFolad.ContainFolders = true;
							if (containFiles)
								itemFolad.ContainFiles = true;
							dirs.Add(itemFolad);
						}
					}
				}
				catch (Exception)
				{
				}			
			}
			// Natural-order comparison. Every digit run in both names is left-padded to the
			// longest run found in either. For example, "file2" and "file10" become "file02" and
			// "file10", so "file2" sorts first. The padded names are then compared ignoring case.
			Comparison<IItem> MyComparison =
				delegate(IItem a, IItem b)
				{
					string _aname = a.Name;
					string _bname = b.Name;

					Regex numberRegex = new Regex(@"\d+");
					var allNumber = numberRegex.Matches(_aname + _bname).Cast<Match>();
					if (allNumber.Count() > 0)
					{
						int maxLen = allNumber.Max(num => num.Length);

						_aname = numberRegex.Replace(_aname, m => m.Value.PadLeft(maxLen, '0'));
						_bname = numberRegex.Replace(_bname, m => m.Value.PadLeft(maxLen, '0'));
					}

					return String.Compare(_aname, _bname, true);

				};
			dirs.Sort(MyComparison);
			files.Sort(MyComparison);

			// Files are appended after the sorted folders.
			dirs.InsertRange(dirs.Count, files);

			return dirs;
		}

		/// <summary>
		/// Creates one folder directly under path. Empty names, names containing slashes and names
		/// containing invalid path characters are rejected before anything is created.
		/// </summary>
		public ActionResult CreateDirectory(string path, string directoryName)
		{
			try
			{
				string absolutePath = GetAbsolutePath(path);
				if (!IsValidName(directoryName, Path.GetInvalidPathChars()))
				{
					return Error(String.Format("Invalid directory name: \"{0}\"", directoryName));
				}
				string createdFullPath = Path.Combine(absolutePath, directoryName);
				// An existing folder is reported as an error rather than treated as success.
				if (!Directory.Exists(createdFullPath))
				{
					Directory.CreateDirectory(createdFullPath);
					return Success; 
				}

                return Error(String.Format("Target \"{0}\" is already exist.", createdFullPath));
			}
			catch(Exception ex)
			{
				return Error(ex.Message);
			}
		}

		/// <summary>
		/// Renames a folder or file in place. The trailing backslash is trimmed so the existence
		/// checks and parent lookup see the item itself. Folder names are checked against invalid
		/// path characters, file names against invalid file-name characters.
		/// </summary>
		public ActionResult Rename(string path, string newName, bool allowChangeFileExtension)
		{
			try
			{
				string absolutePath = GetAbsolutePath(path);
				string fullPath = absolutePath.TrimEnd('\\');
				if (Directory.Exists(fullPath))
				{
					if (!IsValidName(newName, Path.GetInvalidPathChars()))
					{
						return Error(String.Format("Invalid directory name: \"{0}\"", newName));
					}
					Directory.Move(fullPath, Path.Combine(GetParentDirectory(fullPath), newName));
				}
				else if (File.Exists(fullPath))
				{
					// The extension comparison ignores case, so renaming "a.TXT" to "b.txt" passes
					// even when extension changes are disallowed.
					if (!allowChangeFileExtension &&
					    string.Compare(Path.GetExtension(path), Path.GetExtension(newName), true) != 0)
					{
						return Error(String.Format("Now allowed to change file extension: \"{0}\"", newName));
					}
					if (!IsValidName(newName, Path.GetInvalidFileNameChars()))
					{
						return Error(String.Format("Invalid file name: \"{0}\"", newName));
					}
					File.Move(fullPath, Path.Combine(GetFilePath(fullPath), newName));
				}
				else
				{
				    return Error(String.Format("Source \"{0}\" does not exist.", absolutePath));
				}

				return Success;
			}
			catch(Exception ex)
			{
				return Error(ex.Message);
			}
		}

		/// <summary>
		/// Moves one item into an existing destination folder. The item keeps its name, and the
		/// destination must exist before the source is examined.
		/// </summary>
		private ActionResult Move(string srcPath, string desPath)
		{
			try
			{
				string absoluteSrcPath = GetAbsolutePath(srcPath);
				string absoluteDesPath = GetAbsolutePath(desPath);

				if (!Directory.Exists(absoluteDesPath))
				{
                    return Error(String.Format("Target \"{0}\" does not exist.", absoluteDesPath));					
				}

				string fullPath = absoluteSrcPath.TrimEnd('\\');
			    if (Directory.Exists(fullPath))
			    {
			        // Directory.Move and File.Move throw if the target name already exists. The
			        // catch turns that into an error result.
			        Directory.Move(fullPath, Path.Combine(absoluteDesPath, GetDirectoryName(fullPath)));
			    }
			    else if (File.Exists(fullPath))
			    {
			        File.Move(fullPath, Path.Combine(absoluteDesPath, GetFileName(fullPath)));
			    }
			    else
			    {
                    return Error(String.Format("Source \"{0}\" does not exist.", absoluteSrcPath));					
			    }
				return Success;
			}
			catch (Exception ex)
			{
				return Error(ex.Message);
			}
		}

		/// <summary>
		/// Copies one item into an existing destination folder under the same name. File.Copy here
		/// does not overwrite, so a name clash ends up as an error result.
		/// </summary>
		private ActionResult Copy(string srcPath, string desPath)
		{
			try
			{
				string absoluteSrcPath = GetAbsolutePath(srcPath);
				string absoluteDesPath = GetAbsolutePath(desPath);

				if (!Directory.Exists(absoluteDesPath))
				{
					return Error(String.Format("Target \"{0}\" does not exist.", absoluteDesPath));
				}

				string fullPath = absoluteSrcPath.TrimEnd('\\');
				if (File.Exists(fullPath))
				{
					File.Copy(fullPath, Path.Combine(absoluteDesPath, GetFileName(fullPath)));
				}
				else if (Directory.Exists(fullPath))
				{
					// Copying a folder into its own parent would target the source path itself.
					if (GetParentDirectory(fullPath) == absoluteDesPath)
					{
						return Error("Source and destination path must be different.");
					}
					// Both paths get a trailing separator before the prefix test. So "C:\a\b"
					// blocks the destination "C:\a\b\c" but not "C:\a\bc".
					if ((absoluteDesPath.TrimEnd('\\', '/') + Path.DirectorySeparatorChar).StartsWith(fullPath.TrimEnd('/') + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
					{
						return Error("Cannot copy a folder into itself or one of its subfolders.");
					}
					CopyDirectory(absoluteSrcPath, Path.Combine(absoluteDesPath, GetDirectoryName(absoluteSrcPath)));
				}
				else
				{
                    return Error(String.Format("Source \"{0}\" does not exist.", absoluteSrcPath));					
				}
				return Success;
			}
			catch (Exception ex)
			{
				return Error(ex.Message);
			}
		}

		/// <summary>
		/// Deletes one file or one whole folder tree.
		/// </summary>
		private ActionResult Delete(string path)
		{
			try
			{
				string absolutePath = GetAbsolutePath(path);
				string fullPath = absolutePath.TrimEnd('\\');
				if (File.Exists(fullPath))
				{
					File.Delete(fullPath);
				}
				else if (Directory.Exists(fullPath))
				{
					DeleteDirectory(fullPath);
				}
				else
				{
                    return Error(String.Format("Target \"{0}\" does not exist.", absolutePath));					
				}
				return Success;
			}
			catch (Exception ex)
			{				
				return Error(ex.Message);
			}
		}

		/// <summary>
		/// When the control is sited, mapping goes through C1TargetControlHelper. Otherwise the
		/// current request's Server.MapPath does it, which needs an HttpContext.
		/// </summary>
		private string GetAbsolutePath(string relativePath)
		{
			if (Owner.Site != null)
				return C1TargetControlHelper.ResolvePhysicalPath(Owner, relativePath);
			else
				return HttpContext.Current.Server.MapPath(relativePath);
		}

        private ActionResult Error(string errorMsg)
        {
            return new ActionResult { Success = false, ErrorMsg = errorMsg };
		}

		/// <summary>
		/// Deletes the contents depth-first before the folder itself, because Directory.Delete
		/// without recursion only removes an empty folder.
		/// </summary>
		private void DeleteDirectory(string path)
		{
			if (Directory.Exists(path))
			{
				string[] subitems = Directory.GetFileSystemEntries(path);
				foreach (string item in subitems)
				{
					if (File.Exists(item))
					{
						File.Delete(item);
					}
					else
					{
						DeleteDirectory(item);
					}
				}
				Directory.Delete(path);
			}			
		}

		/// <summary>
		/// Rejects null or empty names, any "/" or "\", and any character in invalidChars.
		/// </summary>
		private bool IsValidName(string name, char[] invalidChars)
		{
			if (string.IsNullOrEmpty(name) || name.Contains("/") || name.Contains("\\"))
			{
				return false;
			}
		    foreach (char c in invalidChars)
		    {
		        if (name.Contains(c))
		        {
		            return false;
		        }
		    }
			return true;
		}

		private string GetDirectoryName(string fullPath)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(fullPath);
			return dirInfo.Name;
		}

		/// <summary>
		/// For a root path Parent is null. The resulting exception is caught by the calling
		/// operation.
		/// </summary>
		private string GetParentDirectory(string fullPath)
		{
			DirectoryInfo dirInfo = new DirectoryInfo(fullPath);
			return dirInfo.Parent.FullName;
		}

		private string GetFileName(string fullName)
		{
			FileInfo dirInfo = new FileInfo(fullName);
			return dirInfo.Name;
		}

		private string GetFilePath(string fullName)
		{
			FileInfo dirInfo = new FileInfo(fullName);
			return dirInfo.Directory.FullName;
		}

		/// <summary>
		/// Copies a tree recursively. It creates the target folder if needed and merges into an
		/// existing one. The first file name clash throws and leaves a partial copy.
		/// </summary>
		private void CopyDirectory(string srcPath, string desPath)
		{
			if (!Directory.Exists(desPath))
			{
				Directory.CreateDirectory(desPath);
			}
			string[] names = Directory.GetFileSystemEntries(srcPath);
			foreach (string item in names)
			{

				if (File.Exists(item))
				{
					File.Copy(item, Path.Combine(desPath, GetFileName(item)));
				}
				else
				{
					CopyDirectory(item, Path.Combine(desPath, GetDirectoryName(item)));
				}
			}
		}
	}
}
