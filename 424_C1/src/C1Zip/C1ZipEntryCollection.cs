using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1.C1Zip
{
    /// <summary>
    /// Represents a collection of <see cref="C1ZipEntry"/> objects.
    /// </summary>
    internal class C1ZipEntryCollection : IEnumerable<C1ZipEntry>
    {
        C1ZipFile _owner;
        internal C1ZipEntryCollection(C1ZipFile owner)
        {
            _owner = owner;
        }

        #region IEnumerable
        System.Collections.Generic.IEnumerator<C1ZipEntry> IEnumerable<C1ZipEntry>.GetEnumerator()
        {
            // Enumeration walks the owner's header list directly, so adding or removing entries
            // while iterating affects this enumerator.
            return _owner._headers.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _owner._headers.GetEnumerator();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the number of <see cref="C1ZipEntry"/> objects in this collection.
        /// </summary>
        public int Count
        {
            get { return _owner._headers.Count; }
        }

        /// <summary>
        /// Gets the <see cref="C1ZipEntry"/> object at a specified position in this collection.
        /// </summary>
        /// <param name="index">The zero-based position of the <see cref="C1ZipEntry"/> object in this collection.</param>
        /// <returns>The entry at the specified position in this collection.</returns>
        public C1ZipEntry this[int index]
        {
            get { return _owner._headers[index]; }
        }

        /// <summary>
        /// Gets the <see cref="C1ZipEntry"/> object with a given file name
        /// in this collection.
        /// </summary>
        /// <param name="name">The file name (without path) of the
        /// <see cref="C1ZipEntry"/> to look for.</param>
        /// <returns>The entry with the given file name, or null if no entry with the
        /// given file name exists (<em>returns null if two entries with the same
        /// file name exist</em>).</returns>
        public C1ZipEntry this[string name]
        {
            get
            {
                // IndexOf returns the first match, so with duplicate file names this yields the
                // first entry.
                int index = IndexOf(name);
                if (index >= 0)
                    return this[index];
                return null;
            }
        }

        /// <summary>
        /// Checks whether a file name exists (only the file name is
        /// evaluated, not the entry's path).
        /// </summary>
        /// <param name="name">File name to check.</param>
        /// <returns>True if the file name exists.</returns>
        public bool Contains(string name)
        {
            if (IndexOf(name) >= 0)
                return true;
            return false;
        }

        /// <summary>
        /// Checks whether a zip entry exists.
        /// </summary>
        /// <param name="entry">Zip entry to check.</param>
        /// <returns>True if the zip entry exists.</returns>
        public bool Contains(C1ZipEntry entry)
        {
            if (IndexOf(entry) >= 0)
                return true;
            return false;
        }

        /// <summary>
        /// Returns the index of a given file name in this collection.
        /// </summary>
        /// <param name="name">The file name.</param>
        /// <returns>The zero-based index of the specified entry within this
        /// collection, or -1 if the entry was not found.</returns>
        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                string fileName = this[i].FileName;
                // The match is on FileName and ignores case, so "A.TXT" finds "a.txt". A null name
                // matches nothing unless a FileName is also null.
                if (string.Equals(name, fileName, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of a given <see cref="C1ZipEntry"/> within this collection.
        /// </summary>
        /// <param name="entry">The <see cref="C1ZipEntry"/> to locate in this collection.</param>
        /// <returns>The zero-based index of the specified entry within this collection,
        /// or -1 if the entry was not found.</returns>
        public int IndexOf(C1ZipEntry entry)
        {
            return _owner._headers.IndexOf(entry);
        }
        #endregion

        #region File system interaction
        /// <summary>
        /// Adds a single file to a new entry within this zip using
        /// the same path and file name.
        /// </summary>
        /// <param name="fileName">The disk file to be added to this zip.</param>
        public void Add(string fileName)
        {
            Add(fileName, 0);
        }

        /// <summary>
        /// Adds the specified files to entries within this zip file using
        /// the same path and file names.
        /// </summary>
        /// <param name="fileNames">An array of paths to disk files that are to be added to this zip.</param>
        public void Add(string[] fileNames)
        {
            foreach (string s in fileNames)
                Add(s, 0);
        }

        /// <summary>
        /// Adds a single file to a new entry within this zip,
        /// trimming the path according to the desired number of levels.
        /// </summary>
        /// <param name="fileName">Path of file to be added.</param>
        /// <param name="pathLevels">Number of intermediate directories to be included in the
        /// entry name (0 means use just the file name, 2 means include two levels of
        /// directories, and so on).</param>
        public void Add(string fileName, int pathLevels)
        {
            // get entry name with specified path levels
            string entryName = TrimPath(fileName, pathLevels);

            // add the file
            Add(fileName, entryName);
        }

        /// <summary>
        /// Adds a single file to a new entry within this zip using
        /// the same name as the original file.
        /// </summary>
        /// <param name="fileName">The disk file to be added to this zip.</param>
        /// <param name="entryName">The file name to assign to the added entry.</param>
        public void Add(string fileName, string entryName)
        {
            // A missing or null file falls back to the current time here, but the next overload
            // then throws for a missing file.
            DateTime dt = (fileName != null && (File.Exists(fileName) || Directory.Exists(fileName)))
                        ? File.GetLastWriteTime(fileName)
                        : DateTime.Now;
            Add(fileName, entryName, dt);
        }

        /// <summary>
        /// Adds a single file to a new entry within this zip using
        /// the specified name.
        /// </summary>
        /// <param name="fileName">The disk file to be added to this zip.</param>
        /// <param name="entryName">The file name to assign to the added entry.</param>
        /// <param name="dateTime">Last modified <see cref="DateTime"/> to assign to the added entry.</param>
        public void Add(string fileName, string entryName, DateTime dateTime)
        {
            // check entry name
            if (string.Equals(fileName, _owner.FileName, StringComparison.OrdinalIgnoreCase))
            {
                string msg = StringTables.GetString("Can't add a zip file to itself.");
                throw new ArgumentException(msg);
            }

            // make sure the file exists
            bool isFile = File.Exists(fileName);
            // File is tested first, so a path that is a file never counts as a folder.
            bool isFolder = !isFile && Directory.Exists(fileName);
            if (!isFile && !isFolder)
            {
                string msg = StringTables.GetString("File not found: '{0}'.");
                msg = string.Format(msg, fileName);
                throw new FileNotFoundException(msg);
            }

            // add file or folder
            _owner.Add(fileName, entryName, dateTime);
        }

        /// <summary>
        /// Adds the content of a <see cref="Stream"/> within this zip using
        /// the specified name.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to read the entry content.</param>
        /// <param name="entryName">The file name to assign to the added entry.</param>
        public void Add(Stream stream, string entryName)
        {
            DateTime dt = DateTime.Now;
            FileStream fs = stream as FileStream;
            if (fs != null)
            {
                try
                {
                    string name = fs.Name;
                    if (name != null)
                    {
                        // Only a stream backed by an existing file takes that file's timestamp; a
                        // stream that fails while its name is read keeps DateTime.Now.
                        if (File.Exists(name) || Directory.Exists(name))
                        {
                            dt = File.GetLastWriteTime(name);
                        }
                    }
                }
                catch
                {
                }
            }

            Add(stream, entryName, dt);
        }

        /// <summary>
        /// Adds the content of a <see cref="Stream"/> within this zip using
        /// the specified name.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to read the entry content.</param>
        /// <param name="entryName">The file name to assign to the added entry.</param>
        /// <param name="dateTime">Last modified <see cref="DateTime"/> to assign to the added entry.</param>
        public void Add(Stream stream, string entryName, DateTime dateTime)
        {
            // add the stream
            _owner.Add(stream, entryName, dateTime);
        }

        /// <summary>
        /// Add all the files in the specified folder.
        /// </summary>
        /// <param name="path">Folder to add.</param>
        public void AddFolder(string path)
        {
            AddFolder(path, "*.*", true, 0);
        }

        /// <summary>
        /// Add the files that match a search pattern inside the specified folder.
        /// </summary>
        /// <param name="path">Folder to add.</param>
        /// <param name="searchPattern">Search pattern (ex. "*.jpg").</param>
        public void AddFolder(string path, string searchPattern)
        {
            AddFolder(path, searchPattern, true, 0);
        }

        /// <summary>
        /// Adds files that match a search pattern inside the specified folder,
        /// optionally adding all files and subfolders within the each folder.
        /// </summary>
        /// <param name="path">Folder to add.</param>
        /// <param name="searchPattern">Search pattern (ex. "*.jpg").</param>
        /// <param name="includeSubfolders">Indicates whether to include subfolders.</param>
        public void AddFolder(string path, string searchPattern, bool includeSubfolders)
        {
            AddFolder(path, searchPattern, includeSubfolders, 0);
        }

        // internal work: but level is trimmed on leaf
        private void AddFolder(string path, string searchPattern, bool includeSubfolders, int level)
        {
            // add files in the specified folder
            string[] files = Directory.GetFiles(path, searchPattern);
            string[] subfolders = Directory.GetDirectories(path);

            // empty leaf folder
            if (files.Length == 0 && subfolders.Length == 0 && level > 0)
            {
                Add(path, level - 1);
            }

            // add files
            foreach (string file in files)
            {
                // level is the recursion depth, so a file found two folders down keeps those two
                // folder names, e.g. "sub1\sub2\a.txt".
                Add(file, level);
            }

            // subfolders
            if (includeSubfolders)
            {
                foreach (string sub in subfolders)
                {
                    AddFolder(sub, searchPattern, true, level + 1);
                }
            }
        }

        /// <summary>
        /// Extracts all entries of the zip to the specified destination path.
        /// <para><b>Note:</b> In version 1.6, this method was not recursive.
        /// In order to have the same behavior, use the following code:</para>
        /// <code>foreach (C1ZipEntry entry in zip.Entries) zip.Extract(entry.FileName)</code>
        /// </summary>
        /// <param name="path">The destination directory to extract the entries.</param>
        public void ExtractFolder(string path)
        {
            // The base path always ends with a separator, so that "C:\out" does not accept
            // "C:\outside\x" in the prefix test below.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                basePath += Path.DirectorySeparatorChar;

            foreach (C1ZipEntry entry in this)
            {
                string fileName = entry.FileName;
                string folderName = Path.Combine(path, Path.GetDirectoryName(fileName));
                string fileOnly = Path.GetFileName(fileName);
                string fullDest = Path.GetFullPath(Path.Combine(folderName, fileOnly));
                // An entry whose name resolves outside the destination, for example through "..\",
                // throws before any folder or file is created.
                if (!fullDest.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    string msg = StringTables.GetString("Invalid entry name: '{0}'.");
                    msg = string.Format(msg, fileName);
                    throw new IOException(msg);
                }
                if (!Directory.Exists(folderName)) Directory.CreateDirectory(folderName);
                // This extracts by name, so with duplicate file names the first matching entry is
                // written each time.
                Extract(entry.FileName, Path.Combine(folderName, fileOnly));
            }
        }
        #endregion

        #region Remove, Extract

        /// <summary>
        /// Removes an entry from the collection.
        /// </summary>
        /// <param name="index">Zero-based index of the entry.</param>
        public void Remove(int index)
        {
            _owner.Remove(index);
        }

        /// <summary>
        /// Removes all entries with a given file name from the collection.
        /// </summary>
        /// <param name="fileName">File name (without path) of the entries to
        /// remove.</param>
        public void Remove(string fileName)
        {
            // With duplicate names only the first match is removed. An unknown name passes -1 to
            // the owner.
            Remove(IndexOf(fileName));
        }

        /// <summary>
        /// Removes a group of entries in the C1ZipEntryCollection.
        /// </summary>
        /// <param name="indices">One or more indices of the entries to remove.</param>
        public void Remove(int[] indices)
        {
            _owner.Remove(indices);
        }

        /// <summary>
        /// Removes a group of entries in the C1ZipEntryCollection.
        /// </summary>
        /// <param name="entryNames">One or more entry names to remove.</param>
        public void Remove(string[] entryNames)
        {
            int[] indices = new int[entryNames.Length];
            for (int i = 0; i < entryNames.Length; i++)
            {
                // Unknown names produce -1 in the array passed to the owner.
                indices[i] = IndexOf(entryNames[i]);
            }
            Remove(indices);
        }

        /// <summary>
        /// Extracts a single file which matches with a given index from the zip and
        /// writes it to a disk file.
        /// </summary>
        /// <param name="index">The index of the file to be extracted from the zip.</param>
        /// <param name="destFileName">Path to write the extracted content.</param>
        public void Extract(int index, string destFileName)
        {
            // make sure we're not trying to overwrite the current file
            if (string.Equals(destFileName, _owner.FileName, StringComparison.OrdinalIgnoreCase))
            {
                string msg = StringTables.GetString("Can't extract entry over parent zip file.");
                throw new ArgumentException(msg, destFileName);
            }

            // check that the file exists
            if (index < 0 || index >= Count)
            {
                string msg = StringTables.GetString("Invalid index or entry name.");
                throw new IndexOutOfRangeException(msg);
            }

            // extract it
            _owner.Extract(index, destFileName);
        }

        /// <summary>
        /// Extracts a single file which matches with a given entry name from the zip and
        /// writes it to a disk file.
        /// </summary>
        /// <param name="entryName">The entry name to be extracted from the zip.</param>
        /// <param name="destFileName">Path to write the extracted content.</param>
        public void Extract(string entryName, string destFileName)
        {
            Extract(IndexOf(entryName), destFileName);
        }

        /// <summary>
        /// Extracts a single file which matches with a given index to current directory (or to zip directory,
        /// if the zip is created from an existing zip on file system).
        /// </summary>
        /// <param name="index">The index of the file to be extracted from the zip.</param>
        public void Extract(int index)
        {
            // the file name
            string path = (_owner.FileName.Length > 0) ? Path.GetDirectoryName(_owner.FileName) : string.Empty;
            if (path.Length > 0) path += Path.DirectorySeparatorChar;
            // This indexes the entries before the range check in Extract(int, string), so a bad
            // index fails here with the list's own exception.
            path += Path.GetFileName(_owner.Entries[index].FileName);

            // extract
            Extract(index, path);
        }

        /// <summary>
        /// Extracts a single file which matches with a given entry name to current directory (or to zip directory,
        /// if the zip is created from an existing zip on file system).
        /// </summary>
        /// <param name="entryName">The entry name to be extracted from the zip.</param>
        public void Extract(string entryName)
        {
            Extract(IndexOf(entryName));
        }
        #endregion

        #region OpenWriter
        /// <summary>
        /// Open a writer to custom add files to the zip.
        /// </summary>
        /// <param name="entryName">Full name with path to add the file.</param>
        /// <param name="useMemory">Use memory to write the file instead of a temporary file on disk.</param>
        /// <returns>Stream to write the file content.</returns>
        public Stream OpenWriter(string entryName, bool useMemory)
        {
            // The entry time is taken when the writer is opened, not when the stream is closed.
            return _owner.OpenWriter(entryName, DateTime.Now, useMemory);
        }

        /// <summary>
        /// Open a writer to custom add files to the zip with a specified last modification time.
        /// </summary>
        /// <param name="entryName">Full name with path to add the file.</param>
        /// <param name="dateTime">Last modified <see cref="DateTime"/> to assign to the added entry.</param>
        /// <param name="useMemory">Use memory to write the file instead of a temporary file on disk.</param>
        /// <returns>Stream to write the file content.</returns>
        public Stream OpenWriter(string entryName, DateTime dateTime, bool useMemory)
        {
            return _owner.OpenWriter(entryName, dateTime, useMemory);
        }
        #endregion

        #region ** special
        // trim path levels from a string: C:\dir\subdir\file.ext
        internal static string TrimPath(string fileName, int pathLevels)
        {
            // start with file name only
            string entryName = Path.GetFileName(fileName);

            // add directories
            DirectoryInfo d = new DirectoryInfo(fileName);
            // Each pass prefixes one parent folder: "C:\dir\subdir\file.ext" with 2 levels gives
            // "dir\subdir\file.ext". Asking for more levels than exist reaches a null Parent.
            for (int i = 0; i < pathLevels; i++)
            {
                entryName = string.Format("{0}{1}{2}",
                    d.Parent.Name, Path.DirectorySeparatorChar, entryName);
                d = d.Parent;
            }

            // done
            return entryName;
        }
        #endregion
    }
}
