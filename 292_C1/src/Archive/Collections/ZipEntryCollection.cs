/*
 * Exposes the list held in `zip.axw` as an enumerable, indexable collection with name lookup, and
 * forwards add, remove, extract and stream-open calls to overloads on the shared `g` instance.
 * Name lookup is a linear, case-insensitive scan over each element's `d()` string, and the
 * name-based overloads reuse it. Adding a file passes through `AddFileAtDepth`, `AddFileAs` and
 * `AddFileWithTime`, which in turn compute the entry name, pick a timestamp and validate the path
 * before calling `zip.a`. Directory adding recurses and grows the entry name's folder prefix by
 * one level per depth step. `ExtractAll` checks that every output path stays under the target
 * folder before extracting.
 */
namespace Archive.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    internal class ZipEntryCollection : IEnumerable<f>
    {
        /// <summary>
        /// No list of its own is kept, so `Count`, the indexers and enumeration always show the
        /// current contents of `zip.axw`.
        /// </summary>
        private g zip;

        internal ZipEntryCollection(g zipFile)
        {
            this.zip = zipFile;
        }

        IEnumerator<f> IEnumerable<f>.GetEnumerator()
        {
            return this.zip.axw.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.zip.axw.GetEnumerator();
        }

        public int Count
        {
            get
            {
                return this.zip.axw.Count;
            }
        }

        public f this[int index]
        {
            get
            {
                return this.zip.axw[index];
            }
        }

        public f this[string name]
        {
            get
            {
                // A missing name yields null here rather than an exception.
                int num = this.IndexOfName(name);
                if (num >= 0)
                {
                    return this[num];
                }
                return null;
            }
        }

        public bool ContainsName(string name)
        {
            int num = this.IndexOfName(name);
            return num >= 0;
        }

        public bool Contains(f entry)
        {
            int num = this.IndexOf(entry);
            return num >= 0;
        }

        public int IndexOfName(string name)
        {
            // The first match wins, so of two elements whose strings differ only in case, the
            // lower index is found.
            for (int i = 0; i < this.Count; i++)
            {
                string text = this[i].d();
                // This is an ordinal, case-insensitive comparison, so "A.txt" matches "a.TXT".
                if (string.Equals(name, text, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        public int IndexOf(f entry)
        {
            return this.zip.axw.IndexOf(entry);
        }

        public void AddFile(string fileName)
        {
            this.AddFileAtDepth(fileName, 0);
        }

        public void AddFiles(string[] fileNames)
        {
            foreach (string text in fileNames)
            {
                this.AddFileAtDepth(text, 0);
            }
        }

        public void AddFileAtDepth(string fileName, int depth)
        {
            // For example, "C:\data\sub\x.txt" at depth 1 gives "sub\x.txt".
            string text = ZipEntryCollection.GetEntryName(fileName, depth);
            this.AddFileAs(fileName, text);
        }

        public void AddFileAs(string fileName, string entryName)
        {
            // The current time stays in use when `fileName` is null or the path doesn't exist;
            // `AddFileWithTime` then throws for a missing path.
            DateTime lastWriteTime = DateTime.Now;
            if (fileName != null && (File.Exists(fileName) || Directory.Exists(fileName)))
            {
                lastWriteTime = File.GetLastWriteTime(fileName);
            }
            this.AddFileWithTime(fileName, entryName, lastWriteTime);
        }

        public void AddFileWithTime(string fileName, string entryName, DateTime dateTime)
        {
            // A `fileName` equal to `zip.k()` (ignoring case) is rejected before any file-system
            // check.
            if (string.Equals(fileName, this.zip.k(), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(Localizer.a("Can't add a zip file to itself."));
            }
            bool flag = File.Exists(fileName);
            // Directories are accepted as well as files; the directory check runs only when no
            // file exists.
            bool flag2 = !flag && Directory.Exists(fileName);
            if (!flag && !flag2)
            {
                throw new FileNotFoundException(string.Format(Localizer.a("File not found: '{0}'."), fileName));
            }
            this.zip.a(fileName, entryName, dateTime);
        }

        public void AddStream(Stream stream, string entryName)
        {
            DateTime lastWriteTime = DateTime.Now;
            // Only a `FileStream` carries a path; any exception while reading its time is
            // swallowed, so the current time is kept.
            if (stream is FileStream fileStream)
            {
                try
                {
                    string name = fileStream.Name;
                    if (name != null && (File.Exists(name) || Directory.Exists(name)))
                    {
                        lastWriteTime = File.GetLastWriteTime(name);
                    }
                }
                catch
                {
                }
            }
            this.AddStreamWithTime(stream, entryName, lastWriteTime);
        }

        public void AddStreamWithTime(Stream stream, string entryName, DateTime dateTime)
        {
            this.zip.a(stream, entryName, dateTime);
        }

        public void AddDirectory(string path)
        {
            // Both `AddDirectory` and `AddFilesMatching` always recurse; only
            // `AddDirectoryMatching` lets the caller turn recursion off.
            this.AddDirectoryRecursive(path, "*.*", true, 0);
        }

        public void AddFilesMatching(string path, string searchPattern)
        {
            this.AddDirectoryRecursive(path, searchPattern, true, 0);
        }

        public void AddDirectoryMatching(string path, string searchPattern, bool recursive)
        {
            this.AddDirectoryRecursive(path, searchPattern, recursive, 0);
        }

        private void AddDirectoryRecursive(string path, string searchPattern, bool recursive, int depth)
        {
            string[] files = Directory.GetFiles(path, searchPattern);
            // Subdirectories are listed unfiltered, so the search pattern applies only to files.
            string[] directories = Directory.GetDirectories(path);
            // An empty subdirectory is added as an entry of its own with depth minus one, so its
            // name ends in the folder itself. For example, an empty "C:\r\e" at depth 1 gives the
            // entry "e". An empty root folder adds nothing.
            if (files.Length == 0 && directories.Length == 0 && depth > 0)
            {
                this.AddFileAtDepth(path, depth - 1);
            }
            string[] array = files;
            foreach (string text in array)
            {
                this.AddFileAtDepth(text, depth);
            }
            if (!recursive)
            {
                return;
            }
            array = directories;
            foreach (string text2 in array)
            {
                // The depth grows by one per level, so "C:\r\a\x.txt" gets the entry name
                // "a\x.txt" when "C:\r" is added.
                this.AddDirectoryRecursive(text2, searchPattern, true, depth + 1);
            }
        }

        public void ExtractAll(string path)
        {
            foreach (f item in this)
            {
                string text = item.d();
                string text2 = Path.Combine(path, Path.GetDirectoryName(text));
                string fileName = Path.GetFileName(text);
                // Both the folder and the full file path are checked. The first entry that escapes
                // throws, and entries extracted before it stay on disk.
                if (!ZipEntryCollection.IsInsideFolder(path, text2) || !ZipEntryCollection.IsInsideFolder(path, Path.Combine(text2, fileName)))
                {
                    throw new IOException(string.Format(Localizer.a("Entry '{0}' is outside the target folder."), text));
                }
                if (!Directory.Exists(text2))
                {
                    Directory.CreateDirectory(text2);
                }
                // Extraction looks the entry up again by name, so of two entries whose names
                // differ only in case, the first one is written each time.
                this.ExtractEntryByName(item.d(), Path.Combine(text2, fileName));
            }
        }

        private static bool IsInsideFolder(string basePath, string targetPath)
        {
            string separator = Path.DirectorySeparatorChar.ToString();
            // An empty base path means the current directory. The trailing separator stops
            // "C:\out" from matching "C:\output\x".
            string root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            if (!root.EndsWith(separator, StringComparison.Ordinal))
            {
                root += separator;
            }
            // A separator is added to the target too, so a target equal to the root ("C:\out")
            // becomes "C:\out\" and passes.
            string full = Path.GetFullPath(string.IsNullOrEmpty(targetPath) ? "." : targetPath) + separator;
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void RemoveAt(int index)
        {
            this.zip.b(index);
        }

        public void Remove(string name)
        {
            // When the name isn't found, -1 is passed on to `zip.b` unchanged.
            this.RemoveAt(this.IndexOfName(name));
        }

        public void RemoveEntries(int[] indices)
        {
            this.zip.a(indices);
        }

        public void RemoveEntries(string[] names)
        {
            int[] array = new int[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // Names that aren't found leave -1 at their position in the array.
                array[i] = this.IndexOfName(names[i]);
            }
            this.RemoveEntries(array);
        }

        public void ExtractEntry(int index, string targetName)
        {
            if (string.Equals(targetName, this.zip.k(), StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(Localizer.a("Can't extract entry over parent zip file."), targetName);
            }
            // Because of this range check, `ExtractEntryByName` with an unknown name throws
            // `IndexOutOfRangeException`.
            if (index < 0 || index >= this.Count)
            {
                throw new IndexOutOfRangeException(Localizer.a("Invalid index or entry name."));
            }
            this.zip.a(index, targetName);
        }

        public void ExtractEntryByName(string name, string targetName)
        {
            this.ExtractEntry(this.IndexOfName(name), targetName);
        }

        public void ExtractEntryToFolder(int index)
        {
            // The target is the folder of `zip.k()` plus the entry's file name. When `k()` is
            // empty, only the bare file name is used, which resolves against the current
            // directory.
            string text = ((this.zip.k().Length > 0) ? Path.GetDirectoryName(this.zip.k()) : string.Empty);
            if (text.Length > 0)
            {
                string text2 = text;
                char directorySeparatorChar = Path.DirectorySeparatorChar;
                text = text2 + directorySeparatorChar;
            }
            text += Path.GetFileName(this.zip.i()[index].d());
            this.ExtractEntry(index, text);
        }

        public void ExtractEntryToFolderByName(string name)
        {
            this.ExtractEntryToFolder(this.IndexOfName(name));
        }

        public Stream OpenEntryStream(string entryName, bool flag)
        {
            // This overload stamps the stream with the current time.
            return this.zip.a(entryName, DateTime.Now, flag);
        }

        public Stream OpenEntryStream(string entryName, DateTime dateTime, bool flag)
        {
            return this.zip.a(entryName, dateTime, flag);
        }

        internal static string GetEntryName(string fileName, int depth)
        {
            string text = Path.GetFileName(fileName);
            DirectoryInfo directoryInfo = new DirectoryInfo(fileName);
            for (int i = 0; i < depth; i++)
            {
                // Each step prefixes one more parent folder name. For example, "C:\a\b\c.txt" at
                // depth 2 gives "b\c.txt" and then "a\b\c.txt".
                text = $"{directoryInfo.Parent.Name}{Path.DirectorySeparatorChar}{text}";
                directoryInfo = directoryInfo.Parent;
            }
            return text;
        }
    }
}
