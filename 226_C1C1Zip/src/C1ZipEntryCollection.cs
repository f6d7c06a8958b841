using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.IO;

using Windows.Storage.Streams;

namespace C1.C1Zip
{
    /// <summary>
    /// Represents a collection of <see cref="C1ZipEntry"/> items.
    /// </summary>
    public class C1ZipEntryCollection : List<C1ZipEntry>
    {
        #region ** fields
        /// <summary>
        /// Owner file that carries out every add, remove and writer operation for this collection.
        /// </summary>
        C1ZipFile _owner;
        #endregion

        #region ** ctor
        internal C1ZipEntryCollection(C1ZipFile owner)
        {
            _owner = owner;
        }
        #endregion

        #region ** object model
        /// <summary>
        /// Gets the <see cref="C1ZipEntry"/> with the specified name.
        /// </summary>
        public C1ZipEntry this[string name]
        {
            get
            {
                // Returns null rather than throwing when no entry matches the name.
                int index = IndexOf(name);
                if (index >= 0)
                {
                    return base[index];
                }
                return null;
            }
        }
        /// <summary>
        /// Determines whether an entry with the given name is present in
        /// this array.
        /// </summary>
        /// <param name="name">Name of the file and optionally directory entries.</param>
        /// <returns>True if there is an entry with the given name,
        /// false if none exists.</returns>
        public bool Contains(string name)
        {
            if (IndexOf(name) >= 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the index of the first occurrence of an entry with
        /// the given name in this array.
        /// </summary>
        /// <param name="name">Name of the file and optionally directory entries.</param>
        /// <returns>The zero-based index of the first occurrence of the
        /// entry named with <paramref name="name"/>, if found; otherwise, -1.</returns>
        public int IndexOf(string name)
        {
            int i = 0;
            string n;
            foreach (C1ZipEntry entry in this)
            {
                n = entry.FileName;
                // Matching ignores case with ordinal rules, so "Readme.TXT" and "readme.txt" refer
                // to the same entry; when several entries differ only by case, the first one in
                // list order wins.
                if (string.Equals(name, n, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// Adds a file entry to the C1Zip file.
        /// Stream compression trailer "and length" fields will be
        /// automatically updated during compression.
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> to read file entry data from.</param>
        /// <param name="entryName">The entry name.</param>
        /// <param name="dateTime">Date and time of the file entry.</param>
        public void Add(Stream stream, string entryName, DateTime dateTime)
        {
            // The change is made through the owner file; this collection never adds or removes its
            // own items here.
            _owner.Add(stream, entryName, dateTime);
        }
        /// <summary>
        /// Adds a file entry to the C1Zip file, with a current date and time.
        /// Stream compression trailer "and length" fields will be
        /// automatically updated during compression.
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> to read file entry data from.</param>
        /// <param name="entryName">The entry name.</param>
        public void Add(Stream stream, string entryName)
        {
            // DateTime.Now is local time, so the stored timestamp depends on the machine's time
            // zone.
            DateTime now = DateTime.Now;
            Add(stream, entryName, now);
        }


        /// <summary>
        /// 将 StorageFile 添加为 C1Zip 文件(.c1z/.c1zx) 中的条目，
        /// 条目名为 StorageFile 的 Name（不含目录）。
        /// </summary>
        /// <param name="file">要添加的 StorageFile。</param>
        public async Task AddAsync(Windows.Storage.StorageFile file)
        {
            Windows.Storage.Streams.IInputStream streamInput = await
                file.OpenSequentialReadAsync();
            
            // The entry name is only the file's Name, so two files with the same name from
            // different folders produce entries with equal names.
            await AddAsync(streamInput.AsStreamForRead(), file.Name);
        }

        /// <summary>
        /// 向当前 C1Zip 文件 (.c1z/.c1zx) 中添加 StorageFile（包含路径的文件名）。
        /// 为此条目使用 <paramref name="entryName"/>。 
        /// </summary>
        /// <param name="file">要添加的 StorageFile。</param>
        /// <param name="entryName">要添加到 <see cref="Stream"/> 对应的 ZipEntry 中的名称。</param>
        public async Task AddAsync(Windows.Storage.StorageFile file, string entryName)
        {
            Windows.Storage.Streams.IInputStream streamInput = await
                file.OpenSequentialReadAsync();

            // The stream is read sequentially from the start of the file; the given entryName is
            // used as is, with no added prefix.
            await AddAsync(streamInput.AsStreamForRead(), entryName);
        }

        /// <summary>
        /// Adds a file entry to the C1Zip file.
        /// Stream compression trailer "and length" fields will be
        /// automatically updated during compression.
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> to read file entry data from.</param>
        /// <param name="entryName">The entry name.</param>
        /// <param name="dateTime">Date and time of the file entry.</param>
        public async Task AddAsync(Stream stream, string entryName, DateTime dateTime)
        {
            await _owner.AddAsync(stream, entryName, dateTime);
        }
        /// <summary>
        /// Adds a file entry to the C1Zip file, with a current date and time.
        /// Stream compression trailer "and length" fields will be
        /// automatically updated during compression.
        /// </summary>
        /// <param name="stream"><see cref="Stream"/> to read file entry data from.</param>
        /// <param name="entryName">The entry name.</param>
        public async Task AddAsync(Stream stream, string entryName)
        {
            // Takes local time at the moment of the call, as the synchronous overload does.
            DateTime now = DateTime.Now;
            await AddAsync(stream, entryName, now);
        }


        /// <summary>
        /// 将 StorageFolder 以及它所有的文件、子目录添加到 .c1z 或 .c1zx 文件中。
        /// 保留原始的目录结构。
        /// </summary>
        /// <param name="folder">要添加的 StorageFolder。</param>
        public async Task AddFolderAsync(Windows.Storage.StorageFolder folder)
        {
            // 调用内部方法，并将 folder.Name + '/' 添加到条目路径前。
            await AddZipFolderToEntryAsync(folder, folder.Name + '/');
        }


        /// <summary>
        /// 根据条目前缀，将文件夹添加到 Zip 的条目中
        /// </summary>
        /// <param name="folder">要添加的 StorageFolder。</param>
        /// <param name="entryFirst">Zip 中的条目前缀。</param>
        /// <returns></returns>
        private async Task AddZipFolderToEntryAsync(
            Windows.Storage.StorageFolder folder, 
            string entryFirst
            )
        {
            // An empty folder returns before anything is added, so it leaves no entry and no
            // prefix in the archive; a folder whose only content is empty subfolders is still
            // walked but adds nothing.
            bool bEmpty = await IsFolderEmpty(folder);

            // 没有文件和文件夹（空文件夹），则返回
            if (bEmpty)
            {
                return;
            }

            // 给 folder 添加所有的文件（仅一层）
            var files = await folder.GetFilesAsync();
            foreach (var file in files)
            {
                // Files go through the owner's Entries collection rather than this instance
                // directly; each entry name is the accumulated prefix plus the bare file name.
                await _owner.Entries.AddAsync(file, entryFirst + file.Name);
            }

            // 给 folder 添加所有的子文件夹（仅一层）
            var folders = await folder.GetFoldersAsync();
            foreach (var folderSub in folders)
            {
                // Recursion builds the path one level at a time: for folder "A" holding subfolder
                // "B" with file "c.txt", the entry becomes "A/B/c.txt". The '/' separator is
                // appended here, not in the file step.
                await AddZipFolderToEntryAsync(
                    folderSub,
                    entryFirst + folderSub.Name + '/'
                    );
            }
        }

        /// <summary>
        /// 判断文件夹是否没有文件和子文件夹
        /// </summary>
        private async Task<bool> IsFolderEmpty(
            Windows.Storage.StorageFolder folder
            )
        {
            // Get a few items from the list only
            var items = await folder.GetItemsAsync(0, 1);

            // If there are any items return false
            if (items.Count > 0)
            {
                // Asking for one item at most is enough to tell empty from not empty without
                // listing the whole folder.
                return false;
            }

            return true;
        }


        /// <summary>
        /// Removes the entry with the specified index from this collection.
        /// </summary>
        /// <param name="index">Zero based index of the entry to remove.</param>
        public void Remove(int index)
        {
            _owner.Remove(index);
        }

        /// <summary>
        /// Removes the first entry with the specified name from this collection.
        /// </summary>
        /// <param name="fileName">The file name of the entry to remove.</param>
        public void Remove(string fileName)
        {
            // IndexOf returns -1 for an unknown name, and that -1 is handed to Remove(int) without
            // a check.
            Remove(IndexOf(fileName));
        }

        /// <summary>
        /// Removes all entries with specified indices from this collection.
        /// </summary>
        /// <param name="indices">An array containing zero-based indices of
        /// the entries to remove.</param>
        public void Remove(int[] indices)
        {
            _owner.Remove(indices);
        }
        /// <summary>
        /// Removes all entries with specified names from this collection.
        /// </summary>
        /// <param name="entryNames">An array of file names of entries to remove.</param>
        public void Remove(string[] entryNames)
        {
            int[] indices = new int[entryNames.Length];
            for (int i = 0; i < entryNames.Length; i++)
            {
                // A name that is not found yields -1 in the array, which is passed on to the
                // owner's index-based removal as is.
                indices[i] = IndexOf(entryNames[i]);
            }
            Remove(indices);
        }
        /// <summary>
        /// Creates a new entry with the specified name in the <see cref="C1ZipFile"/>,
        /// and returns a <see cref="Stream"/> to use to write data to this entry.
        /// Dispose the stream when finished writing.
        /// </summary>
        /// <param name="entryName">
        /// The name of the entry to create, in any format supported by <see cref="C1ZipEntry.FileName"/>.
        /// </param>
        /// <param name="useMemory">
        /// Whether the new entry content should be stored in memory.
        /// If set to false then a temporary file will be created instead.
        /// </param>
        /// <returns><see cref="Stream"/> to write data into the new entry.</returns>
        public Stream OpenWriter(string entryName, bool useMemory)
        {
            // The current local time is used as the entry's date.
            return _owner.OpenWriter(entryName, DateTime.Now, useMemory);
        }
        /// <summary>
        /// Creates a new entry with the specified name in the <see cref="C1ZipFile"/>,
        /// and returns a <see cref="Stream"/> to use to write data to this entry.
        /// Dispose the stream when finished writing.
        /// </summary>
        /// <param name="entryName">
        /// The name of the entry to create, in any format supported by <see cref="C1ZipEntry.FileName"/>.
        /// </param>
        /// <param name="dateTime">Date/time of the entry.</param>
        /// <param name="useMemory">
        /// Whether the new entry content should be stored in memory.
        /// If set to false then a temporary file will be created instead.
        /// </param>
        /// <returns><see cref="Stream"/> to write data into the new entry.</returns>
        public Stream OpenWriter(string entryName, DateTime dateTime, bool useMemory)
        {
            return _owner.OpenWriter(entryName, dateTime, useMemory);
        }

        #endregion


    }
}
