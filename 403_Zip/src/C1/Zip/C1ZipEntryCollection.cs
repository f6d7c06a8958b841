using System;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace C1.Zip
{
	/// <summary>
	/// Represents a collection of file and folder entries in a compressed (zipped) file.
	/// </summary>
	/// <remarks>
	///		This class provides methods to add files, extract them and remove them from the zip file.
	///		To create an instance of the <see cref="C1ZipEntryCollection"/> class, use the
	///		<see cref="C1ZipFile.Entries"/> property of <see cref="C1ZipFile"/>.
	/// </remarks>
	public class C1ZipEntryCollection : List<C1ZipEntry>
	{
		//------------------------------------------------------------------------------------------
		#region ** fields
		private C1ZipFile _zipFile;
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** ctor
		internal C1ZipEntryCollection(C1ZipFile zipFile)
		{
			_zipFile = zipFile;
		}
		#endregion

		//------------------------------------------------------------------------------------------
		#region ** object model
		/// <summary>
		/// Gets an entry from the zip file given the file name containing paths.
		/// </summary>
		/// <param name="name">File name to get.</param>
		/// <returns>File entry with the given name, or null if none can be found.</returns>
		public C1ZipEntry this[string name]
		{
			get
			{
				// Returns null instead of throwing when no entry has this name.
				var index = IndexOf(name);
				if (index >= 0)
				{
					return this[index];
				}

				return null;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the zip file contains a file with the given name.
		/// </summary>
		/// <param name="name">File name.</param>
		/// <returns>True if a file entry with the given name is found, or False otherwise.</returns>
		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		/// <summary>
		/// Gets the index of a file entry with a given name.
		/// </summary>
		/// <param name="name">File name.</param>
		/// <returns>The zero-based index of the given file name, if found, or -1.</returns>
		public int IndexOf(string name)
		{
			for (int i = 0; i < Count; i++)
			{
				var entry = this[i];

				var entryName = entry.FileName;
				// Names match without regard to case, so the first entry found wins when names
				// differ only in case. The separators in the stored name must match exactly.
				if (string.Equals(name, entryName, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			return -1;
		}
		#endregion

		#region ** add
		/// <summary>
		/// Adds a stream to the zip file.
		/// </summary>
		/// <param name="stream">Source <see cref="Stream"/> with the data to compress.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <param name="dateTime">Date and time of the entry to add.</param>
		public void Add(Stream stream, string entryName, DateTime dateTime)
		{
			_zipFile.Add(stream, entryName, dateTime);
		}

		/// <summary>
		/// Adds a stream to the zip file using the current date on the entry.
		/// </summary>
		/// <param name="stream">Source <see cref="Stream"/> with the data to compress.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		public void Add(Stream stream, string entryName)
		{
			// The entry date comes from the underlying file when the stream is a FileStream;
			// otherwise the current time is used.
			_zipFile.Add(stream, entryName, GetStreamLastWriteTime(stream));
		}

		/// <summary>
		/// Uses the last write time of the file behind a FileStream if it can be read, or the
		/// current time for any other stream. Any error reading the time falls back to the current
		/// time instead of failing the add.
		/// </summary>
		private DateTime GetStreamLastWriteTime(Stream stream)
		{
			var result = DateTime.Now;
			//try to get file name from FileStream
			FileStream filestrm = stream as FileStream;
			if (filestrm != null)
			{
				try
				{
					result = GetFileLastWriteTime(filestrm.Name);
				}
				catch { }
			}
			return result;
		}

		/// <summary>
		/// Returns the current time for a null or missing path. Folders are checked too, because
		/// Add also accepts folder paths.
		/// </summary>
		private DateTime GetFileLastWriteTime(string fileName)
		{
			if (fileName != null)
				if (File.Exists(fileName) || Directory.Exists(fileName))
					return File.GetLastWriteTime(fileName);
			return DateTime.Now;
		}

		/// <summary>
		/// Async <see cref="Add(Stream, string, DateTime)"/>.
		/// </summary>
		/// <param name="stream">Source <see cref="Stream"/> with the data to compress.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <param name="dateTime">Date and time of the entry to add.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(Stream stream, string entryName, DateTime dateTime)
		{
			await _zipFile.AddAsync(stream, entryName, dateTime);
		}

		/// <summary>
		/// Async <see cref="Add(Stream, string)"/>.
		/// </summary>
		/// <param name="stream">Source <see cref="Stream"/> with the data to compress.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(Stream stream, string entryName)
		{
			await _zipFile.AddAsync(stream, entryName, GetStreamLastWriteTime(stream));
		}

		/// <summary>
		/// Async <see cref="Add(string)"/>.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(string fileName)
		{
			await AddAsync(fileName, 0);
		}

		/// <summary>
		/// Async <see cref="Add(string[])"/>.
		/// </summary>
		/// <param name="fileNames">Names of the files to add to the zip file.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(string[] fileNames)
		{
			// Files are added one after another, each awaited before the next starts. A failure
			// stops the loop, and the files already added stay in the zip.
			foreach (string path in fileNames)
				await AddAsync(path, 0);
		}

		/// <summary>
		/// Async <see cref="Add(string, int)"/>.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		/// <param name="pathLevels">Number of parent folder names to include in the entry name.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(string fileName, int pathLevels)
		{
			var entryName = BuildEntryName(fileName, pathLevels);
			await AddAsync(fileName, entryName);
		}

		/// <summary>
		/// Async <see cref="Add(string, string)"/>.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(string fileName, string entryName)
		{
			await AddAsync(fileName, entryName, GetFileLastWriteTime(fileName));
		}

		/// <summary>
		/// Async <see cref="Add(string, string, DateTime)"/>.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <param name="dateTime">Date and time of the entry to add.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(string fileName, string entryName, DateTime dateTime)
		{
			// prevent zipping zip file
			if (string.Equals(fileName, _zipFile.FileName, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException(Localizer.GetString("Can't add a zip file to itself."));
			}

			// make sure file exists
			var isFileExists = File.Exists(fileName);
			// The folder check is skipped when a file already exists, so a path is treated as a
			// file first.
			var isDirExists = !isFileExists && Directory.Exists(fileName);

			if (!isFileExists && !isDirExists)
			{
				throw new FileNotFoundException(string.Format(Localizer.GetString("File not found: '{0}'."), fileName));
			}

			// add file or folder
			await _zipFile.AddAsync(fileName, entryName, dateTime);
		}

#if WINDOWS_UWP
		// Joined from 226_C1C1Zip (the UWP copy of this collection): files and folders of the Windows storage API.

		/// <summary>
		/// Adds a <see cref="Windows.Storage.StorageFile"/> to the zip file, named by the file's Name (no folders).
		/// </summary>
		/// <param name="file">The file to add.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(Windows.Storage.StorageFile file)
		{
			// Two files of the same name from different folders give entries of equal names.
			await AddAsync(file, file.Name);
		}

		/// <summary>
		/// Adds a <see cref="Windows.Storage.StorageFile"/> to the zip file using a given entry name.
		/// </summary>
		/// <param name="file">The file to add.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddAsync(Windows.Storage.StorageFile file, string entryName)
		{
			Windows.Storage.Streams.IInputStream streamInput = await file.OpenSequentialReadAsync();
			// The file is read sequentially from its start; the entry gets the current local time.
			await AddAsync(streamInput.AsStreamForRead(), entryName, DateTime.Now);
		}

		/// <summary>
		/// Adds a <see cref="Windows.Storage.StorageFolder"/> with all its files and subfolders to the zip file,
		/// keeping the folder structure under the folder's own name.
		/// </summary>
		/// <param name="folder">The folder to add.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task AddFolderAsync(Windows.Storage.StorageFolder folder)
		{
			await AddFolderAsync(folder, folder.Name + '/');
		}

		/// <summary>
		/// Adds the files of a folder under the entry prefix, then each subfolder under the prefix plus its name.
		/// An empty folder adds nothing.
		/// </summary>
		private async Task AddFolderAsync(Windows.Storage.StorageFolder folder, string entryPrefix)
		{
			// asking for one item at most tells empty from not empty without listing the folder
			var items = await folder.GetItemsAsync(0, 1);
			if (items.Count == 0)
			{
				return;
			}

			foreach (var file in await folder.GetFilesAsync())
			{
				await AddAsync(file, entryPrefix + file.Name);
			}

			foreach (var sub in await folder.GetFoldersAsync())
			{
				await AddFolderAsync(sub, entryPrefix + sub.Name + '/');
			}
		}
#endif

		/// <summary>
		/// Adds a file to the zip file using the current file name but without any paths.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		public void Add(string fileName)
		{
			Add(fileName, 0);
		}

		/// <summary>
		/// Adds an array of files to the zip file, with no paths in the entry names.
		/// </summary>
		/// <param name="fileNames">Names of the files to add to the zip file.</param>
		public void Add(string[] fileNames)
		{
			// A failure stops the loop, and the files already added stay in the zip.
			foreach (string path in fileNames)
				Add(path, 0);
		}

		/// <summary>
		/// Adds a file to the zip file preceded by a number of folder names.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		/// <param name="pathLevels">Number of parent folder names to include in the entry name.</param>
		public void Add(string fileName, int pathLevels)
		{
			var entryName = BuildEntryName(fileName, pathLevels);
			Add(fileName, entryName);
		}

		/// <summary>
		/// Adds a file to the zip file using a given entry name.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		public void Add(string fileName, string entryName)
		{
			Add(fileName, entryName, GetFileLastWriteTime(fileName));
		}

		/// <summary>
		/// Adds a file to the zip file.
		/// </summary>
		/// <param name="fileName">Name of the file to add to the zip file.</param>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <param name="dateTime">Date and time of the entry to add.</param>
		public void Add(string fileName, string entryName, DateTime dateTime)
		{
			// prevent zipping zip file
			if (string.Equals(fileName, _zipFile.FileName, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException(Localizer.GetString("Can't add a zip file to itself."));
			}

			// make sure file exists
			var isFileExists = File.Exists(fileName);
			var isDirExists = !isFileExists && Directory.Exists(fileName);

			if (!isFileExists && !isDirExists)
			{
				throw new FileNotFoundException(string.Format(Localizer.GetString("File not found: '{0}'."), fileName));
			}

			// add file or folder
			_zipFile.Add(fileName, entryName, dateTime);
		}

		/// <summary>
		/// Adds a folder recursively to the zip file.
		/// </summary>
		/// <param name="path">The folder to compress and add to the file entry.</param>
		public void AddFolder(string path)
		{
			AddFolder(path, "*.*", true, 0);
		}

		/// <summary>
		/// Adds a folder to the zip file, specifying whether to recurse through subfolders.
		/// </summary>
		/// <param name="path">The folder to compress and add to the file entry.</param>
		/// <param name="searchPattern">Search pattern used to filter files to be added to the zip file.</param>
		public void AddFolder(string path, string searchPattern)
		{
			AddFolder(path, searchPattern, true, 0);
		}

		/// <summary>
		/// Adds a folder to the zip file specifying whether to recurse through subfolders.
		/// </summary>
		/// <param name="path">The folder to compress and add to the file entry.</param>
		/// <param name="searchPattern">Search pattern used to filter files to be added to the zip file.</param>
		/// <param name="includeSubfolders">True to include subfolders in the zip file, or False to include only files in the first folder.</param>
		public void AddFolder(string path, string searchPattern, bool includeSubfolders)
		{
			AddFolder(path, searchPattern, includeSubfolders, 0);
		}

		/// <summary>
		/// The pathLevels value is the folder depth below the starting folder and is how many
		/// parent names each file keeps in its entry name. At the top call it is 0, so files there
		/// are added with bare names.
		/// </summary>
		private void AddFolder(string path, string searchPattern, bool includeSubfolders, int pathLevels)
		{
			// get files and folders
			var files = Directory.GetFiles(path, searchPattern);
			var folders = Directory.GetDirectories(path);

			// add empty folder as is
			if (files.Length == 0 && folders.Length == 0 && pathLevels > 0)
			{
				Add(path, pathLevels - 1);
			}

			// add all files in this folder
			foreach (string file in files)
			{
				Add(file, pathLevels);
			}

			// recurse into subfolders
			if (includeSubfolders)
			{
				foreach (string folder in folders)
				{
					// recurse
					AddFolder(folder, searchPattern, true, pathLevels + 1);
				}
			}
		}

		/// <summary>
		/// Extracts a folder and subfolders from the zip file preserving the folder structure.
		/// </summary>
		/// <param name="path">Destination path for the extracted folder.</param>
		public void ExtractFolder(string path)
		{
			// Relative or empty paths resolve against the process working directory, and an empty
			// path becomes ".", so the containment check below compares full paths with a trailing
			// separator.
			var basePath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
			// The base path gets exactly one trailing separator so a sibling such as "out2" does
			// not count as inside "out" by a plain prefix match.
			var basePrefix = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

			foreach (var entry in this)
			{
				var entryName = entry.FileName;
				// An entry name with no folder part gives an empty directory name, so the file
				// lands directly in the destination path.
				var dirName = Path.Combine(path, Path.GetDirectoryName(entryName));
				var fileName = Path.GetFileName(entryName);

				// make sure the entry stays inside the destination folder
				if (!IsInFolder(Path.GetFullPath(dirName), basePrefix) ||
					!IsInFolder(Path.GetFullPath(Path.Combine(dirName, fileName)), basePrefix))
				{
					throw new IOException(string.Format(Localizer.GetString("Entry is outside the destination folder: '{0}'."), entryName));
				}

				// verify that the folder exists
				if (!Directory.Exists(dirName))
				{
					Directory.CreateDirectory(dirName);
				}

				// extract file into folder
				Extract(entry.FileName, Path.Combine(dirName, fileName));
			}
		}

		/// <summary>
		/// Adds one trailing separator before the prefix test so the destination folder itself
		/// counts as inside it. The ordinal comparison is case-sensitive, so two paths that differ
		/// only in letter case do not match.
		/// </summary>
		private static bool IsInFolder(string fullPath, string basePrefix)
		{
			var normalized = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return normalized.StartsWith(basePrefix, StringComparison.Ordinal);
		}

		/// <summary>
		/// Removes a file from the zip file given its index.
		/// </summary>
		/// <param name="index">A zero-based integer that indicates the position of the entry to be removed.</param>
		public void Remove(int index)
		{
			// remove by index
			_zipFile.Remove(index);
		}

		/// <summary>
		/// Removes a file from the zip file given its name.
		/// </summary>
		/// <param name="fileName">Name of the entry to remove.</param>
		public void Remove(string fileName)
		{
			// A missing name gives -1, which is passed on to the zip file's own index handling.
			Remove(IndexOf(fileName));
		}

		/// <summary>
		/// Removes a number of file entries from the zip file.
		/// </summary>
		/// <param name="indices">Array of zero-based integers that indicate the position of the entries to remove.</param>
		public void Remove(int[] indices)
		{
			// remove by index
			_zipFile.Remove(indices);
		}

		/// <summary>
		/// Removes a number of file entries from the zip file given their names.
		/// </summary>
		/// <param name="entryNames">Array of entry names to remove.</param>
		public void Remove(string[] entryNames)
		{
			int[] indices = new int[entryNames.Length];
			for (int i = 0; i < entryNames.Length; i++)
				indices[i] = IndexOf(entryNames[i]);
			Remove(indices);
		}
		#endregion

		#region ** extraction & utilities
		/// <summary>
		/// Async <see cref="Extract(int, string)"/>.
		/// </summary>
		/// <param name="index">A zero-based integer that indicates the position of the entry to be extracted.</param>
		/// <param name="destFileName">Name and path of the destination file.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task ExtractAsync(int index, string destFileName)
		{
			// check that source is not the zip file we're reading
			if (string.Equals(destFileName, _zipFile.FileName, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException(Localizer.GetString("Can't extract entry over parent zip file."), destFileName);
			}

			// check validity of index
			if (index < 0 || index >= Count)
			{
				throw new IndexOutOfRangeException(Localizer.GetString("Invalid index or entry name."));
			}

			// extract entry
			await _zipFile.ExtractAsync(index, destFileName);
		}

		/// <summary>
		/// Async <see cref="Extract(string, string)"/>.
		/// </summary>
		/// <param name="entryName">Name of the entry to extract.</param>
		/// <param name="destFileName">Name and path of the destination file.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task ExtractAsync(string entryName, string destFileName)
		{
			await ExtractAsync(IndexOf(entryName), destFileName);
		}

		/// <summary>
		/// Async <see cref="Extract(int)"/>.
		/// </summary>
		/// <param name="index">A zero-based integer that indicates the position of the entry to be extracted.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task ExtractAsync(int index)
		{
			// The default destination is the zip's own folder plus the entry's bare file name, so
			// entry folders are dropped. With no zip file name, it is relative to the working
			// directory.
			string destDir = _zipFile.FileName.Length > 0
				? Path.GetDirectoryName(_zipFile.FileName)
				: string.Empty;

			if (destDir.Length > 0)
			{
				destDir += Path.DirectorySeparatorChar;
			}

			// use file name inside zip archive to build destination file path
			destDir += Path.GetFileName(_zipFile.Entries[index].FileName);

			await ExtractAsync(index, destDir);
		}

		/// <summary>
		/// Async <see cref="Extract(string)"/>.
		/// </summary>
		/// <param name="entryName">Name of the entry to extract.</param>
		/// <returns><see cref="System.Threading.Tasks.Task"/> object that can be used to await or add callbacks.</returns>
		public async Task ExtractAsync(string entryName)
		{
			await ExtractAsync(IndexOf(entryName));
		}

		/// <summary>
		/// Extracts an entry from the zip file into a file on disk.
		/// </summary>
		/// <param name="index">A zero-based integer that indicates the position of the entry to extract.</param>
		/// <param name="destFileName">Name and path of the destination file.</param>
		public void Extract(int index, string destFileName)
		{
			// check that source is not the zip file we're reading
			if (string.Equals(destFileName, _zipFile.FileName, StringComparison.OrdinalIgnoreCase))
			{
				throw new ArgumentException(Localizer.GetString("Can't extract entry over parent zip file."), destFileName);
			}

			// check validity of index
			if (index < 0 || index >= Count)
			{
				throw new IndexOutOfRangeException(Localizer.GetString("Invalid index or entry name."));
			}

			// extract entry
			_zipFile.Extract(index, destFileName);
		}

		/// <summary>
		/// Extracts an entry from the zip file into a file on disk.
		/// </summary>
		/// <param name="entryName">Name of the entry to extract.</param>
		/// <param name="destFileName">Name and path of the destination file.</param>
		public void Extract(string entryName, string destFileName)
		{
			Extract(IndexOf(entryName), destFileName);
		}

		/// <summary>
		/// Extracts an entry from the zip file into a file on disk.
		/// </summary>
		/// <param name="index">A zero-based integer that indicates the position of the entry to extract.</param>
		public void Extract(int index)
		{
			string destDir = _zipFile.FileName.Length > 0
				? Path.GetDirectoryName(_zipFile.FileName)
				: string.Empty;

			if (destDir.Length > 0)
			{
				destDir += Path.DirectorySeparatorChar;
			}

			// use file name inside zip archive to build destination file path
			destDir += Path.GetFileName(_zipFile.Entries[index].FileName);

			Extract(index, destDir);
		}

		/// <summary>
		/// Extracts an entry from the zip file into a file on disk.
		/// </summary>
		/// <param name="entryName">Name of the entry to extract.</param>
		public void Extract(string entryName)
		{
			Extract(IndexOf(entryName));
		}

		/// <summary>
		/// Opens a writable <see cref="Stream"/> in the zip file so data can be added to it.
		/// </summary>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <param name="useMemory">Whether to use a temporary memory file before applying compression (faster but uses more memory).</param>
		/// <returns>A writable stream.</returns>
		public Stream OpenWriter(string entryName, bool useMemory)
		{
			// The entry gets the current local time.
			return _zipFile.OpenWriter(entryName, DateTime.Now, useMemory);
		}

		/// <summary>
		/// Opens a writable <see cref="Stream"/> in the zip file so data can be added to it.
		/// </summary>
		/// <param name="entryName">Path and file name to use for the entry added to the zip file.</param>
		/// <param name="dateTime">Entry date and time.</param>
		/// <param name="useMemory">Whether to use a temporary memory file before applying compression (faster but uses more memory).</param>
		/// <returns>A writable stream.</returns>
		public Stream OpenWriter(string entryName, DateTime dateTime, bool useMemory)
		{
			return _zipFile.OpenWriter(entryName, dateTime, useMemory);
		}
		#endregion

		/// <summary>
		/// Prefixes the file name with pathLevels parent folder names. For example, "C:\a\b\c.txt"
		/// with pathLevels 2 gives "a\b\c.txt". If pathLevels goes above the real depth, Parent
		/// becomes null and the loop throws.
		/// </summary>
		internal static string BuildEntryName(string fileName, int pathLevels)
		{
			// return file name with path
			var entryName = Path.GetFileName(fileName);
			var folder = new DirectoryInfo(fileName);
			for (int i = 0; i < pathLevels; i++)
			{
				entryName = string.Format("{0}{1}{2}", folder.Parent.Name, Path.DirectorySeparatorChar, entryName);
				folder = folder.Parent;
			}

			return entryName;
		}
	}
}
