namespace C1.C1Zip
{
	using System;
	using System.Text;
	using System.IO;
	using System.Collections;

	/// <summary>
	/// Describes a .Zip file.
	/// </summary>
	/// <remarks>
	/// <para>Use members of this class to open, edit and close
	/// .Zip files.</para>
	/// </remarks>
	internal class ZipFile : IDisposable
	{
		/// <summary>
		/// Also used as the block size when searching backwards for the end record, and as the size
		/// of each copy pass.
		/// </summary>
		internal const int BufferSize = 32768; // size of zip's copy buffer
		/// <summary>
		/// Signature 4 + four 2-byte disk and count fields + two 4-byte size and offset fields +
		/// 2-byte comment length = 22 bytes; an archive with no entries and no comment is exactly
		/// this record.
		/// </summary>
		internal const int EndOfCentralDirSize = 22; // minimum zip file size, zero files
		internal const int VersionSize = 20;
		internal const char FolderSeparator = '/'; // standard zip directory delimiter

		/// <summary>
		/// The end-record search scans for these four bytes, and WriteEndOfCentralDir writes them
		/// first.
		/// </summary>
		internal static byte[] EndSignature = { 0x50, 0x4B, 0x05, 0x06 }; // standard trailing header sig

		internal short DiskNumber; // disk number where the archive starts
		internal short CentralDirDisk; // disk number where central dir starts
		internal short DiskEntryCount; // number of entries on this disk
		internal short TotalEntryCount; // total number of entries
		internal uint CentralDirSize; // size of central dir
		internal uint CentralDirOffset; // relative start of the central dir
		/// <summary>
		/// ReadArchive rejects any archive where this comes out nonzero, so offsets read from the
		/// directory are used as absolute stream positions.
		/// </summary>
		internal int BytesBeforeZip; // 0 if zip is standalone, #bytes before if sfx
		internal short CommentLength; // size of comment text
		internal string FileName; // archive filename
		internal string Comment; // comment

		internal string Password; // password
		internal ArrayList Entries; // entry headers
		internal bool OverwriteReadOnly; // set to allow overwriting writable read-only files
		internal bool OverwriteHidden; // set to allow overwriting writable hidden files
		internal bool OverwriteSystem; // set to allow overwriting writable system files
		internal byte[] CopyBuffer = new byte[BufferSize]; // file copy buffer
		internal CompressionMethod Compression; // compression method
		internal EntryList EntryCollection; // collection of entries
		internal Stream BaseStream; // underlying file stream
		/// <summary>
		/// Compared with a strict less-than against the whole stream length: with the default
		/// 524288, a 100000-byte stream is buffered in memory and a 524288-byte stream is not.
		/// </summary>
		internal int MemoryThreshold; // streams shorter than this are buffered in memory
		internal string Tag; // user-defined value

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.C1Zip.ZipFile"/> class.
        /// </summary>
        public ZipFile()
        {
            // Compression, the overwrite flags, MemoryThreshold and Tag are set only here; Reset
            // leaves them alone.
            this.Compression = CompressionMethod.NotSet;
            this.FileName = string.Empty;
            this.Comment = string.Empty;
            this.Password = string.Empty;
            this.Entries = new ArrayList();
            this.EntryCollection = new EntryList(this);

            // buffer streams up to 512kb in memory
            this.MemoryThreshold = 512 * 1024;
            this.Tag = null;
            this.BaseStream = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.C1Zip.ZipFile"/> class with the given file.
        /// </summary>
        /// <param name="fileName">Name of the file to open or create.</param>
        /// <param name="create">Create a new empty file instead of opening an existing one.</param>
        public ZipFile(string fileName, bool create)
            : this()
        {
            if (create)
                this.Create(fileName);
            else
                this.OpenFile(fileName);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.C1Zip.ZipFile"/> class with the given file.
        /// </summary>
        /// <param name="fileName">Name of the file to open or create.</param>
        public ZipFile(string fileName)
            : this(fileName, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.C1Zip.ZipFile"/> class from the given stream.
        /// </summary>
        /// <param name="stream">Stream containing the zip data.</param>
        /// <param name="create">Write an empty zip directory to the stream instead of reading it.</param>
        public ZipFile(Stream stream, bool create)
            : this()
        {
            // With create set, an empty directory is written at the stream's current position
            // (Attach); otherwise the stream's existing directory is read (Create(Stream)). Either
            // way the stream is kept as BaseStream.
            if (create)
                this.Attach(stream);
            else
                this.Create(stream);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:C1.C1Zip.ZipFile"/> class from the given stream.
        /// </summary>
        /// <param name="stream">Stream containing the zip data.</param>
        public ZipFile(Stream stream)
            : this(stream, false)
        {
        }

		/// <summary>
		/// Closes only the stream kept as BaseStream; streams opened per call are closed by the
		/// methods that open them.
		/// </summary>
		void IDisposable.Dispose()
		{
			this.CloseStream();
		}
        
        /// <summary>
        /// Opens the file with the given name.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the file doesn't exist, this method creates a new empty file. 
        /// If the file exists and contains valid zip entries, this method
        /// reads the directory and prepares to accept new entries. If the file exists but
        /// is not a valid zip file, this method throws an exception.
        /// </para>
        /// </remarks>
        /// <param name="fileName">Name of the file to open or create.</param>
        public void OpenFile(string fileName)
        {
			this.CloseStream();
			// A missing file is not an error: a new empty archive is written under that name.
			if (!File.Exists(fileName))
            {
				this.Create(fileName);
				return;
			}

			Stream stream = null;
			try
            {
				// Read-only shared access is enough here, because only the directory and entry
				// headers are loaded.
				stream = this.GetStream(fileName, true, true);
			}
			finally
			{
				// The file is not left open after loading, unless a kept-open BaseStream is in
				// use.
				this.CloseUnlessOwned(stream);
			}
		}

        /// <summary>
        /// Creates a new empty zip file with the given name, replacing any existing file.
        /// </summary>
        /// <param name="fileName">Name of the file to create.</param>
        public void Create(string fileName)
        {
  			// Reset runs first, so the directory written below starts from cleared counts, offsets
  			// and comment; FileMode.Create truncates any existing file.
  			this.Reset();
            using(FileStream stream = new FileStream(fileName, FileMode.Create))
	  		{
		  		this.WriteArchive(stream);
			}
			// Set only after the write succeeds, so a failed create leaves the name empty from
			// Reset.
			this.FileName = fileName;
		}

        /// <summary>
        /// Opens the given stream, reads its zip directory and keeps the stream open.
        /// </summary>
        /// <param name="stream">Stream containing the zip data.</param>
        public void Create(Stream stream)
        {
            this.Reset();
            this.CloseStream();
			// BaseStream is assigned only after the directory has been read, so a stream that is
			// not a valid archive is never kept.
			this.ReadArchive(stream, true);
			this.BaseStream = stream;
		}

        /// <summary>
        /// Writes an empty zip directory to the given stream and keeps the stream open.
        /// </summary>
        /// <param name="stream">Stream to use when reading and/or writing zip data.</param>
        public void Attach(Stream stream)
        {
            this.Reset();
            this.CloseStream();
			// The directory is written at the stream's current position, which becomes the central
			// dir offset.
			this.WriteArchive(stream);
			this.BaseStream = stream;
		}

        /// <summary>
        /// Resets zip variables.
        /// </summary>
        public void Reset()
        {
			// Password and comment are cleared too, so a password set before opening another file
			// has to be set again.
			this.DiskNumber= 0;
			this.CentralDirDisk= 0;
			this.DiskEntryCount= 0;
			this.TotalEntryCount= 0;
			this.CentralDirSize= 0;
			this.CentralDirOffset= 0;
			this.BytesBeforeZip= 0;
			this.CommentLength= 0;
			this.FileName = string.Empty;
			this.Comment = string.Empty;
			this.Password = string.Empty;
			this.Entries.Clear();
		}

        /// <summary>
        /// Opens the current file again, reloading its directory.
        /// </summary>
        public void Reopen()
        {
			this.OpenFile(this.FileName);
		}

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string GetFileName()
        {
            return this.FileName;
        }

        /// <summary>
        /// Gets the password used for decryption.
        /// </summary>
        public string GetPassword()
        {
            return this.Password;
        }

        /// <summary>
        /// Sets the password used for decryption. Can be null.
        /// </summary>
        public void SetPassword(string password)
        {
            // Null is stored as empty, so OpenEntry's empty check covers both cases.
            this.Password = password != null ? password : string.Empty;
        }

        /// <summary>
        /// Gets the zip comment. 
        /// </summary>
        public string GetComment()
        {
            return this.Comment;
        }

        /// <summary>
        /// Sets the zip comment and writes it to the end of the file. 
        /// </summary>
        public void SetComment(string comment)
        {
            Stream stream = null;
            try
            {
                stream = this.OpenFileStream(this.GetFileName());
                // Cuts off the old central dir and comment; WriteArchive then writes both again
                // from the stream's current position, which has to be the end of the entry data.
                stream.SetLength(this.BytesBeforeZip + this.CentralDirOffset);
                stream.Position = stream.Length;
                if (comment == null)
                {
                    comment = string.Empty;
                }
                this.Comment = comment;
                this.CommentLength = (short)this.Comment.Length;
                this.WriteArchive(stream);
            }
            finally
            {
                this.CloseUnlessOwned(stream);
            }
        }

        /// <summary>
        /// Gets the compression method. 
        /// </summary>
		public CompressionMethod GetCompression()
		{
            return this.Compression;
		}

        /// <summary>
        /// Sets the compression method. 
        /// </summary>
		public void SetCompression(CompressionMethod compression)
		{
            this.Compression = compression;
		}

        /// <summary>
        /// Gets the <see cref="T:C1.C1Zip.EntryList"/> collection for this file.
        /// </summary>
		public EntryList GetEntries()
		{
            return this.EntryCollection;
		}

        /// <summary>
        /// Tests whether a file contains a valid Zip archive.
        /// </summary>
        public static bool IsZipFile(string fileName)
        {
			// does file exist
			if (!File.Exists(fileName))
				return false;
			// try to open zip
			try
            {
				// OpenFile closes the file it reads, so no stream is left open by this check.
				ZipFile zip = new ZipFile();
				zip.OpenFile(fileName);
				return true;
			}
            catch
            {
				return false;
			}
		}

        /// <summary>
        /// Tests whether a stream contains a valid Zip archive.
        /// </summary>
        public static bool IsZipStream(Stream stream)
        {
			// no stream?
			if (stream == null || stream.Length < EndOfCentralDirSize)
				return false;
			// try reading archive contents
			try
            {
				ZipFile zip = new ZipFile();
				// Reading seeks within the caller's stream, so its position is not preserved.
				zip.Create(stream);
				return true;
			}
            catch
            {
				return false;
			}
		}

        /// <summary>
        /// Gets whether ZipFile can overwrite read-only files when extracting.
        /// </summary>
        public bool GetOverwriteReadOnly()
		{
            return this.OverwriteReadOnly;
		}

        /// <summary>
        /// Sets whether ZipFile can overwrite read-only files when extracting.
        /// </summary>
        public void SetOverwriteReadOnly(bool value)
		{
            this.OverwriteReadOnly = value;
		}

        /// <summary>
        /// Gets whether ZipFile can overwrite hidden files when extracting.
        /// </summary>
		public bool GetOverwriteHidden()
		{
            return this.OverwriteHidden;
		}

        /// <summary>
        /// Sets whether ZipFile can overwrite hidden files when extracting.
        /// </summary>
		public void SetOverwriteHidden(bool value)
		{
            this.OverwriteHidden = value;
		}

        /// <summary>
        /// Gets whether ZipFile can overwrite system files when extracting.
        /// </summary>
		public bool GetOverwriteSystem()
		{
            return this.OverwriteSystem;
		}

        /// <summary>
        /// Sets whether ZipFile can overwrite system files when extracting.
        /// </summary>
		public void SetOverwriteSystem(bool value)
		{
            this.OverwriteSystem = value;
		}

        /// <summary>
        /// Closes and reopens the underlying file.
        /// </summary>
        public void Reload()
        {
			this.CloseStream();
			// Opens for read-write when possible and reloads the directory; the stream stays open
			// as BaseStream until CloseStream.
			this.BaseStream = this.OpenFileStream(this.GetFileName());
		}

        /// <summary>
        /// Closes the underlying stream, if one is kept open.
        /// </summary>
        public void CloseStream()
        {
			if (this.BaseStream != null)
			{
				this.BaseStream.Close();
				this.BaseStream = null;
			}
		}

        /// <summary>
        /// Gets the stream size below which new entries are buffered in memory.
        /// </summary>
		public int GetMemoryThreshold()
		{
            return this.MemoryThreshold;
		}

        /// <summary>
        /// Sets the stream size below which new entries are buffered in memory.
        /// </summary>
		public void SetMemoryThreshold(int value)
		{
            this.MemoryThreshold = value;
		}

        /// <summary>
        /// Gets a user-defined value.
        /// </summary>
		public string GetTag()
		{
            return this.Tag;
		}

        /// <summary>
        /// Sets a user-defined value.
        /// </summary>
		public void SetTag(string value)
		{
            this.Tag = value;
		}

        /// <summary>
        /// Reads the file specified by <paramref name="fileName"/> and
        /// adds it as a new entry to this ZipFile.
        /// </summary>
        /// <param name="fileName">File to open and add as entry.</param>
        /// <param name="folderName">Folder in Zip file where entry will be placed.</param>
		internal void AddFile(string fileName, string folderName)
		{
			// Files are added as data entries, existing directories as empty entries; anything
			// else raises FileNotFoundException.
			if (File.Exists(fileName))
			{
                // share reading and writing with other processes
				using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					this.AddStream(stream, folderName);
				}
				return;
			}
			if (Directory.Exists(fileName))
			{
				// A directory entry carries no data, so its entry stream is closed straight away.
				Stream entryStream = this.CreateEntryStream(fileName, folderName, true);
				entryStream.Close();
				return;
			}

			string msg = Messages.GetString("File not found: '{0}'.");
			msg = string.Format(msg, fileName);
			throw new FileNotFoundException(msg);
		}

        /// <summary>
        /// Reads an open stream and adds it as an entry in the ZipFile.
        /// </summary>
        /// <param name="stream">Stream to add as an entry to this ZipFile.</param>
        /// <param name="folderName">Folder in Zip file where entry will be placed.</param>
		internal void AddStream(Stream stream, string folderName)
		{
			// An archive counts as open if it has a file name or a kept-open stream; either one is
			// enough.
			if (this.GetFileName() == null || this.GetFileName().Length == 0)
			{
				if (this.BaseStream == null)
				{
					string msg = Messages.GetString("Zip file is not open.");
					throw new ArgumentException(msg);
				}
			}

			// get the file name (to set the new entry)
			string sourceName = null;
			// Only file streams provide a source name for the entry; other streams pass null.
			FileStream fileStream = stream as FileStream;
			if (fileStream != null)
			{
				sourceName = fileStream.Name;
			}

			// select memory or file buffer according to how big the stream is
            bool useMemory = stream.Length < this.MemoryThreshold;

			// create temp stream and copy there, compressing on the fly
			Stream entryStream = this.CreateEntryStream(sourceName, folderName, useMemory);
			// Only the bytes from the current position to the end are copied: a 1000-byte stream
			// at position 200 gives a 800-byte entry.
			long length = stream.Length - stream.Position;
			bool copied = this.CopyData(entryStream, stream, (uint)length, folderName);
			
			// if copying was cancelled, remove the entry
			if (!copied)
			{
				EntryStream pending = entryStream as EntryStream;
				pending.Discard();
			}

            // done
			entryStream.Close();
		}

        /// <summary>
        /// Deletes the entry with the given index from the ZipFile.
        /// </summary>
        /// <param name="index">Index of the entry to be deleted.</param>
		internal void RemoveEntry(int index)
		{
			if (this.GetFileName() == null || this.GetFileName().Length == 0)
			{
				if (this.BaseStream == null)
				{
					string msg = Messages.GetString("Zip file is not open.");
					throw new ArgumentException(msg);
				}
			}

            // validate index 
            if (index < 0 || index >= this.GetEntries().GetCount())
            {
                // Checked before the file is opened, so a bad index leaves the archive untouched.
                string indexMsg = Messages.GetString("Invalid index or entry name.");
                throw new IndexOutOfRangeException(indexMsg);
            }

            // remove entry from file and entry list
			Stream stream = null;
			try
            {
				// open the file
				stream = this.OpenFileStream(this.GetFileName());
				// Truncates to where the central dir starts, so the data moved by RemoveEntryData
				// is entry data only.
				stream.SetLength(this.BytesBeforeZip + this.CentralDirOffset);// remove central dir and comment

                // remove entry from file and entry list
                int removed = this.RemoveEntryData(stream, index);
                // Every later entry moves down by the removed byte count: removing 300 bytes turns
                // a header offset of 700 into 400.
                this.Entries.RemoveAt(index);
                EntryList entries = this.GetEntries();
                for (int i = index; i < entries.GetCount(); i++)
                {
                    entries.GetItem(i).HeaderOffset -= (uint)removed;
                }

				// save central dir and comment
				this.WriteArchive(stream);
			}
			finally
			{
				this.CloseUnlessOwned(stream);
			}
		}

		/// <summary>
        /// Deletes the entries with the given indices from the ZipFile.
		/// </summary>
		/// <param name="indices">Indices of entries to be deleted.</param>
		internal void RemoveEntries(int[] indices)
		{
			// a convenient sorted copy of the list of indices so we can remove entries from the end
			int[] sorted = (int[])indices.Clone();
			// A sorted copy leaves the caller's array unchanged.
			System.Array.Sort(sorted);

            // remove entries from file and entry list
			Stream stream = null;
			try
            {
				// open the file
				stream = this.OpenFileStream(this.GetFileName());
				stream.SetLength(this.BytesBeforeZip + this.CentralDirOffset);// remove central dir and comment

				// remove entries from file and entry list
				int last = -1;
				EntryList entries = this.GetEntries();
				// Working from the highest index down means each removal only shifts entries that
				// have already been handled, so the remaining indices still point at the right
				// entries.
				for (int i = sorted.Length - 1; i >= 0; i--)
				{
					// check index
					int index = sorted[i];
					if (index < 0 || index >= entries.GetCount())
						continue;
					// After sorting, duplicates are adjacent, so comparing with the previous index
					// is enough to remove each entry only once.
					if (index == last)
						continue;
					last = index;

					// remove this one
					int removed = this.RemoveEntryData(stream, index);
					this.Entries.RemoveAt(index);
					for (int j = index; j < entries.GetCount(); j++)
					{
						entries.GetItem(j).HeaderOffset -= (uint)removed;
					}
				}

				// save central dir and comment
				this.WriteArchive(stream);
			}
			finally
			{
				this.CloseUnlessOwned(stream);
			}
		}

        /// <summary>
        /// Extracts the entry with the given index into a file.
        /// </summary>
        /// <param name="index">Index of the entry to extract.</param>
        /// <param name="fileName">Extraction file name.</param>
        /// <remarks>The entry that was extracted is not deleted from the ZipFile.</remarks>
		internal void ExtractEntry(int index, string fileName)
		{
			// validate destination file name
			string folder = Path.GetDirectoryName(fileName);
			// An empty folder part means a bare file name, which resolves against the current
			// directory.
			if (folder.Length > 0 && !Directory.Exists(folder))
			{
				string msg = Messages.GetString("Invalid destination folder: ");
				msg = msg + folder;
				throw new DirectoryNotFoundException(msg);
			}

			//  get the entry
			ZipEntry entry = this.GetEntries().GetItem(index);

			//  skip directories
			if ((entry.ExternalAttributes & (int)FileAttributes.Directory) != 0)
			{
				// Folder entries carry the Directory attribute and have no data to extract.
				return;
			}

            // if the filename is empty (target is a folder)
            string name = Path.GetFileName(fileName);
            // A destination ending in a separator names a folder; the entry's own file name,
            // without its zip path, is appended to it.
            if (name.Length == 0)
            {
                fileName = folder;
                if (fileName.Length > 0) fileName += Path.DirectorySeparatorChar;
                fileName += Path.GetFileName(entry.GetFileName());
            }

            // if dest file exists, check attributes
			if (File.Exists(fileName))
			{
				// Read-only, hidden and system files are overwritten only when the matching
				// Overwrite flag allows it; otherwise the method throws.
				FileInfo info = new FileInfo(fileName);
				FileAttributes attributes = info.Attributes;
				bool readOnly = (attributes & FileAttributes.ReadOnly) != 0;
				bool hidden = (attributes & FileAttributes.Hidden) != 0;
				bool system = (attributes & FileAttributes.System) != 0;

				// check we can overwrite based on the file attributes
				if (readOnly && !this.GetOverwriteReadOnly())
				{
					string readOnlyMsg = Messages.GetString("Cannot overwrite read-only file.");
					throw new UnauthorizedAccessException(readOnlyMsg);
				}
				if (hidden && !this.GetOverwriteHidden())
				{
					string hiddenMsg = Messages.GetString("Cannot overwrite hidden file.");
					throw new UnauthorizedAccessException(hiddenMsg);
				}
				if (system && !this.GetOverwriteSystem())
				{
					string systemMsg = Messages.GetString("Cannot overwrite system file.");
					throw new UnauthorizedAccessException(systemMsg);
				}

				// change attributes to allow overwriting
				if (readOnly)
				{
					attributes &= ~FileAttributes.ReadOnly;
				}
				if (hidden)
				{
					attributes &= ~FileAttributes.Hidden;
				}
				if (system)
				{
					attributes &= ~FileAttributes.System;
				}

				// if we changed any attributes
                if (info.Attributes != attributes)
                {
					// Failure to clear the attributes is ignored here; the FileStream opened below
					// raises the error if the file still can't be written.
					try
					{
						info.Attributes = attributes;
					}
                    catch
					{
					}
				}
			}

			// open input and output files for decompression
			Stream output = null;
			Stream input = null;
			// The input is opened after the output file is created, so an entry error leaves an
			// empty or truncated target behind.
			try
            {
				// open output stream
				output = new FileStream(fileName, FileMode.Create, FileAccess.Write);

				// open input stream
				input = this.OpenEntry(entry);

				// decompress
				bool copied = this.CopyData(output, input, (uint)entry.GetSize(), fileName);

				// if copying was cancelled, delete target file and leave
				if (!copied)
				{
					output.Close();
					File.Delete(fileName);
                    return;
                }
			}
			finally
			{
				if (input != null) input.Close();
				if (output != null) output.Close();
			}


			// fix file dates and attributes
			if (File.Exists(fileName))
			{
				// Date and attributes are applied after the output is closed, so they are not
				// changed again by the writes.
				FileInfo info = new FileInfo(fileName);
				// MinValue means the entry has no date; the file keeps its extraction time.
				if (entry.GetDate() != DateTime.MinValue)
				{
					try
					{
						info.LastWriteTime = entry.GetDate();
					}
                    catch
					{
					}
				}
				// Failures restoring attributes are ignored; the extracted data is already
				// complete.
				if (info.Attributes != entry.GetAttributes())
				{
					try
					{
						info.Attributes = entry.GetAttributes();
					}
					catch
					{
					}
				}
			}
		}

        /// <summary>
        /// Sets an entry's comment.
        /// </summary>
        /// <param name="entryName">Name of entry to set comment on.</param>
        /// <param name="comment">New comment string.</param>
        internal void SetEntryComment(string entryName, string comment)
        {
            // make sure comment is a string
            if (comment == null) comment = string.Empty;

            Stream stream = null;
			try
			{
				// open the file
				stream = this.OpenFileStream(this.GetFileName());

                // get entry
                ZipEntry entry = this.GetEntries().Find(entryName);
                if (entry == null)
                {
                    string msg = Messages.GetString("Cannot find entry '{0}'.");
                    msg = string.Format(msg, entryName);
                    throw new IndexOutOfRangeException(msg);
                }

                // store the comment in the entry
                entry.Comment = comment;
                entry.CommentLength = (short)comment.Length;
                // Only the central dir holds the entry comment here, so it is rewritten while the
                // entry data is left in place.
                stream.SetLength(this.BytesBeforeZip + this.CentralDirOffset); // remove central dir & comment
				
				// save central dir and comment
				this.WriteArchive(stream);
			}
			finally
			{
				this.CloseUnlessOwned(stream);
			}
        }

        // creates a stream used to write a new entry
        internal Stream CreateStream(string entryName, bool useMemory)
        {
            return this.CreateEntryStream(null, entryName, useMemory);
        }

        internal Stream CreateEntryStream(string sourceName, string entryName, bool useMemory)
        {
            // The entry is added when the returned stream is closed, after all data has been
            // written to it.
            return new EntryStream(this, sourceName, entryName, useMemory);
        }

        // checks whether the signature appears in the buffer at the given offset
        internal static bool MatchSignature(byte[] buffer, byte[] signature, int offset)
        {
            // The caller must make sure offset plus signature length stays inside the buffer.
            for (int i = 0; i < signature.Length; i++)
            {
                if (buffer[offset + i] != signature[i])
                {
                    return false;
                }
            }
            return true;
        }

        internal Stream OpenFileStream(string fileName)
        {
            // Prefers read-write access, because callers truncate and rewrite the directory.
            return this.GetStream(fileName, false, true);
        }

        // returns the open stream, or opens the file and reads its directory
        internal Stream GetStream(string fileName, bool readOnly, bool readEntries)
        {
            // A kept-open stream is returned as it is, with no reload of the directory and with
            // its current position.
            if (this.BaseStream != null)
            {
                return this.BaseStream;
            }

            Stream stream = null;
            if (!readOnly)
            {
                try
                {
                    // Exclusive read-write access; if that fails, for example because the file is
                    // in use or read-only, the code falls back to read-only below.
                    stream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                }
                catch
                {
                }
            }
            if (stream == null)
            {
                // Opening read-only and shared with other readers.
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            try
            {
                this.ReadArchive(stream, readEntries);
            }
            catch
            {
                // The stream is closed on a bad directory so that no file handle is leaked before
                // the exception is rethrown.
                stream.Close();
                throw;
            }
            // The name is recorded only for a stream whose directory was read successfully.
            this.FileName = fileName;
            return stream;
        }

        // reads the end of central dir record and optionally the entry headers
        internal Stream ReadArchive(Stream stream, bool readEntries)
        {
            // The record is found by searching backwards, because a trailing comment of any length
            // up to 65535 bytes may follow it.
            long endPosition = FindCentralDirEnd(stream);
            stream.Seek(endPosition, SeekOrigin.Begin);
            BinaryReader reader = new BinaryReader(stream);
            byte[] signature = reader.ReadBytes(EndSignature.Length);
            if (signature.Length != EndSignature.Length || !MatchSignature(signature, EndSignature, 0))
            {
                string msg = Messages.GetString("This is not a Zip file (wrong signature).");
                throw new ZipFileException(msg, this.GetFileName());
            }
            // Read in the same order and widths as WriteEndOfCentralDir writes them; BinaryReader
            // is little-endian, as the zip format requires.
            this.DiskNumber = reader.ReadInt16();
            this.CentralDirDisk = reader.ReadInt16();
            this.DiskEntryCount = reader.ReadInt16();
            this.TotalEntryCount = reader.ReadInt16();
            this.CentralDirSize = reader.ReadUInt32();
            this.CentralDirOffset = reader.ReadUInt32();
            this.CommentLength = reader.ReadInt16();

            // read the comment
            Encoding encoding = OemEncoding.GetOemEncoding();
            // An archive without a comment ends with an empty string, not the previous comment.
            this.Comment = string.Empty;
            if (this.CommentLength > 0)
            {
                byte[] commentBytes = reader.ReadBytes(this.CommentLength);
                if (commentBytes.Length != this.CommentLength)
                {
                    string commentMsg = Messages.GetString("Zip file is corrupted (wrong comment size).");
                    throw new ZipFileException(commentMsg, this.GetFileName());
                }
                this.Comment = encoding.GetString(commentBytes, 0, commentBytes.Length);
            }

            // check the directory
            if (this.DiskNumber != 0 || this.CentralDirDisk != 0 || this.DiskEntryCount != this.TotalEntryCount)
            {
                // Only single-disk archives are accepted: both disk numbers 0 and both entry
                // counts equal.
                string spanMsg = Messages.GetString("Disk spanning not supported.");
                throw new NotSupportedException(spanMsg);
            }
            if ((long)this.CentralDirSize < this.TotalEntryCount * 46) // minimum central header size
            {
                // Each central header is at least 46 bytes, so 3 entries need a directory of at
                // least 138 bytes.
                string sizeMsg = Messages.GetString("Zip file is corrupted (wrong header size).");
                throw new ZipFileException(sizeMsg, this.GetFileName());
            }
            // The end record should sit right after the directory: with the record at 1000, a
            // directory size of 200 and an offset of 800, this gives 0.
            this.BytesBeforeZip = (int)(endPosition - this.CentralDirSize - this.CentralDirOffset);
            if (this.BytesBeforeZip != 0)
            {
                string formatMsg = Messages.GetString("Zip file format unrecognized (bytesBeforeZip != 0).");
                throw new ZipFileException(formatMsg, this.GetFileName());
            }

            if (readEntries)
            {
                this.ReadEntries(stream);
            }
            return stream;
        }

        // closes a stream unless it is the stream kept open by this ZipFile
        internal void CloseUnlessOwned(Stream stream)
        {
            // Whenever BaseStream is set, GetStream hands it out, so skipping the close keeps the
            // shared stream usable.
            if (this.BaseStream == null && stream != null)
            {
                stream.Close();
            }
        }

        // writes the central dir and the end of central dir record
        internal void WriteArchive(Stream stream)
        {
            // The directory has to be written first, because it sets the counts, size and offset
            // that the end record stores.
            this.WriteCentralDir(stream);
            this.WriteEndOfCentralDir(stream);
        }

        internal bool CopyData(Stream target, Stream source, uint count, string name)
        {
            while (count > 0)
            {
                // Copies in buffer-sized passes: a 70000-byte entry is copied as 32768, 32768 and
                // 4464 bytes.
                int size = (int)Math.Min((long)this.CopyBuffer.Length, (long)count);
                int read = source.Read(this.CopyBuffer, 0, size);
                // A source that ends early stops the copy without an error, so fewer than count
                // bytes can be written.
                if (read == 0)
                {
                    break;
                }
                target.Write(this.CopyBuffer, 0, read);
                count -= (uint)read;
            }
            // Flushing makes the written data visible to readers of the target before the caller
            // closes it.
            target.Flush();
            return true;
        }

        internal static void CopyStream(Stream target, Stream source, uint count)
        {
            // Uses a buffer of its own, not the instance CopyBuffer, so no ZipFile instance is
            // needed.
            byte[] buffer = new byte[BufferSize];
            while (count > 0)
            {
                int size = (int)Math.Min((long)buffer.Length, (long)count);
                int read = source.Read(buffer, 0, size);
                if (read == 0)
                {
                    break;
                }
                target.Write(buffer, 0, read);
                count -= (uint)read;
            }
            target.Flush();
        }

        // opens a stream that reads the decompressed data of an entry
        internal Stream OpenEntry(ZipEntry entry)
        {
            ZipInflateStream inflater = null;
            Stream stream = null;
            try
            {
                // Only the local header is needed here, so the entry list is not reloaded.
                stream = this.GetStream(this.GetFileName(), true, false);
                // The local header is read before the data position is worked out from the entry's
                // name and extra-field lengths.
                entry.ReadLocalHeader(stream);

                // skip the local header (30 bytes plus name and extra field)
                stream.Position = this.BytesBeforeZip + entry.HeaderOffset + 30L + entry.FileNameLength + entry.ExtraFieldLength;
                if (entry.IsEncrypted())
                {
                    // An empty password fails at once, without reading the encryption header.
                    if (this.Password == null || this.Password.Length == 0)
                    {
                        string noPasswordMsg = Messages.GetString("Password not set: can't decrypt data.");
                        throw new ZipFileException(noPasswordMsg);
                    }
                    PasswordDecryptor decryptor = new PasswordDecryptor(entry, stream);
                    if (!decryptor.CheckPassword())
                    {
                        string badPasswordMsg = Messages.GetString("Invalid password: can't decrypt data.");
                        throw new ZipFileException(badPasswordMsg);
                    }

                    // skip the 12-byte encryption header
                    int dataSize = entry.GetCompressedSize() - 12;
                    // The 12-byte encryption header is part of the compressed size: 1012 stored
                    // bytes leave 1000 bytes of data.
                    inflater = new ZipInflateStream(decryptor, true, dataSize, (int)entry.Method);
                }
                else
                {
                    inflater = new ZipInflateStream(stream, true, entry.GetCompressedSize(), (int)entry.Method);
                }
            }
            catch (Exception ex)
            {
                // Closes whatever was opened and wraps the error with the entry's name; a
                // kept-open BaseStream stays open.
                this.CloseUnlessOwned(stream);
                if (inflater != null)
                {
                    inflater.Close();
                }
                string msg = Messages.GetString("Error extracting entry from Zip file.");
                throw new ZipFileException(msg, entry.GetFileName(), ex);
            }
            // Without a kept-open stream the inflater owns the file stream it reads, so closing
            // the entry stream also closes the file.
            if (inflater != null && this.BaseStream == null)
            {
                inflater.SetOwnsBaseStream(true);
            }
            return inflater;
        }

        // checks the password of an encrypted entry
        internal bool VerifyEntry(ZipEntry entry)
        {
            // Unencrypted entries pass without opening the file.
            if (!entry.IsEncrypted())
            {
                return true;
            }
            bool valid = true;
            Stream stream = null;
            try
            {
                stream = this.GetStream(this.GetFileName(), true, false);
                entry.ReadLocalHeader(stream);
                stream.Position = this.BytesBeforeZip + entry.HeaderOffset + 30L + entry.FileNameLength + entry.ExtraFieldLength;
                PasswordDecryptor decryptor = new PasswordDecryptor(entry, stream);
                valid = decryptor.CheckPassword();
            }
            finally
            {
                this.CloseUnlessOwned(stream);
            }
            return valid;
        }

        // reads the entry headers from the central dir
        private void ReadEntries(Stream stream)
        {
            // Clearing first means a failed read cannot leave entries from an earlier archive
            // mixed with new ones.
            this.Entries.Clear();
            // Directory offsets are relative to the zip start, so BytesBeforeZip is added to get
            // the stream position.
            stream.Seek(this.CentralDirOffset + this.BytesBeforeZip, SeekOrigin.Begin);
            for (int i = 0; i < this.TotalEntryCount; i++)
            {
                ZipEntry entry = new ZipEntry(this);
                if (!entry.ReadCentralHeader(stream))
                {
                    string msg = Messages.GetString("Zip file is corrupted (wrong entry headers).");
                    throw new ZipFileException(msg, this.GetFileName());
                }
                this.Entries.Add(entry);
            }
        }

        // writes the entry headers at the current position
        private void WriteCentralDir(Stream stream)
        {
            EntryList entries = this.GetEntries();
            // The entry count is cast to 16 bits, as the end record stores it.
            this.TotalEntryCount = (short)entries.GetCount();
            this.DiskEntryCount = this.TotalEntryCount;
            // The offset comes from the current position, so the stream has to sit right after the
            // last entry's data.
            this.CentralDirOffset = (uint)(stream.Position - this.BytesBeforeZip);
            this.CentralDirSize = 0;
            // With no entries, the offset is still recorded and the size stays 0.
            if (this.TotalEntryCount == 0)
            {
                return;
            }
            for (int i = 0; i < entries.GetCount(); i++)
            {
                this.CentralDirSize += (uint)entries.GetItem(i).WriteCentralHeader(stream);
            }
        }

        // writes the end of central dir record and the comment
        private void WriteEndOfCentralDir(Stream stream)
        {
            // The same encoding is used when reading, so comments round-trip on the same machine.
            Encoding encoding = OemEncoding.GetOemEncoding();
            byte[] commentBytes = encoding.GetBytes(this.Comment);
            BinaryWriter writer = new BinaryWriter(stream);
            // This writes 22 bytes in the order ReadArchive reads them, followed by the comment
            // bytes.
            writer.Write(EndSignature);
            writer.Write(this.DiskNumber);
            writer.Write(this.CentralDirDisk);
            writer.Write(this.DiskEntryCount);
            writer.Write(this.TotalEntryCount);
            writer.Write(this.CentralDirSize);
            writer.Write(this.CentralDirOffset);
            // The length written is the encoded byte count, not the character count.
            writer.Write((short)commentBytes.Length);
            writer.Write(commentBytes);
        }

        // removes an entry's data from the file and returns the number of bytes removed
        private int RemoveEntryData(Stream stream, int index)
        {
            EntryList entries = this.GetEntries();

            // last entry: just truncate the file
            if (index == entries.GetCount() - 1)
            {
                // Nothing follows the last entry's data in the already truncated file, so cutting
                // at its header offset is enough, and no later offsets need adjusting.
                long end = entries.GetItem(index).HeaderOffset + this.BytesBeforeZip;
                stream.SetLength(end);
                return 0;
            }

            // move the following data over the removed entry
            long start = entries.GetItem(index).HeaderOffset + this.BytesBeforeZip;
            // The entry spans from its own header offset to the next one; offsets 100 and 400 mean
            // 300 bytes to remove.
            long next = entries.GetItem(index + 1).HeaderOffset + this.BytesBeforeZip;
            long chunk = stream.Length - next;
            long total = chunk;
            long moved = 0;
            int read = 0;
            byte[] buffer = this.CopyBuffer;
            // Everything from the next entry to the end is moved down in buffer-sized chunks.
            if (chunk > buffer.Length)
            {
                chunk = buffer.Length;
            }
            // Each pass reads ahead of where it writes, so the bytes read have not been
            // overwritten yet: with start 100 and next 400, bytes at 400 go to 100.
            do
            {
                stream.Seek(next + moved, SeekOrigin.Begin);
                read = stream.Read(buffer, 0, (int)chunk);
                if (read > 0)
                {
                    stream.Seek(start + moved, SeekOrigin.Begin);
                    stream.Write(buffer, 0, read);
                }
                moved += read;
            } while (read == chunk);

            // A short move means the file is now inconsistent, so an error is raised and the old
            // length is kept, not truncated.
            if (total != moved)
            {
                string msg = Messages.GetString("Error writing data to Zip file (file may be corrupted).");
                throw new IOException(msg);
            }
            // With a length of 1000 and 300 bytes removed, the file ends at 700.
            uint removed = (uint)(next - start);
            stream.SetLength(stream.Length - removed);
            return (int)removed;
        }

        // finds the position of the end of central dir record
        private static long FindCentralDirEnd(Stream stream)
        {
            // the record may be followed by a comment of up to 64k
            long maxBack = EndOfCentralDirSize + ushort.MaxValue;
            // Files shorter than the 65557-byte window are searched whole; an empty file skips the
            // loop and reports no central dir.
            long length = stream.Length;
            if (maxBack > length)
            {
                maxBack = length;
            }
            long back = 0;
            long searched = 0;
            byte[] buffer = new byte[BufferSize];
            while (back < maxBack)
            {
                // Blocks overlap by 3 bytes: the first block covers the last 32768 bytes, the
                // second the 32768 bytes ending 32765 bytes from the end, the third only the last
                // 27 bytes of the window.
                back = searched + BufferSize;
                if (back > maxBack)
                {
                    back = maxBack;
                }
                int size = (int)(back - searched);
                // Offsets are negative from the end, so the block read always ends where the
                // previous one began plus the overlap.
                stream.Seek(-back, SeekOrigin.End);
                int read = stream.Read(buffer, 0, size);
                if (read != size)
                {
                    string readMsg = Messages.GetString("Error reading data from Zip file (file may be corrupted).");
                    throw new IOException(readMsg);
                }
                // Scanning from the end of each block finds the signature closest to the end of
                // the file first.
                for (int i = size - 4; i >= 0; i--)
                {
                    if (MatchSignature(buffer, EndSignature, i))
                    {
                        // Converts the index in the block into an absolute position: a match at
                        // index i of a block starting at length - back lies at length - back + i.
                        return length - (back - i);
                    }
                }

                // overlap blocks so a signature across the boundary is found
                searched += size - 3;
            }
            // No signature within 65557 bytes of the end means this is not a zip archive.
            string msg = Messages.GetString("Central dir not found.");
            throw new ZipFileException(msg);
        }
	}
}
