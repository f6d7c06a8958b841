using System.IO;
using System.Threading.Tasks;
using Windows.Storage;

namespace C1.C1Zip
{
    /// <summary>
    /// Buffers the compressed data of one entry in a scratch stream. On disposal, unless Cancel was
    /// called, it appends that data to the owner archive as a new entry and replaces any entry with
    /// the same name.
    /// </summary>
    internal class ZipEntryStreamWriter : C1ZStreamWriter
    {
        private C1ZipFile _owner;
        private string _entryName;
        private string _fileName;
        private bool _cancel;
        private System.DateTime _dateTime;

        /// <summary>
        /// Both branches create a MemoryStream, so this constructor always buffers in memory
        /// whatever the memory flag says.
        /// </summary>
        internal ZipEntryStreamWriter(C1ZipFile zipFile, string fileName, string entryName, System.DateTime dateTime, bool memory)
        {
            Stream stream;
            if (memory)
            {
                stream = new MemoryStream();
            }
            else
            {
                stream = new MemoryStream();
            }
            this.Initialize(zipFile, fileName, entryName, dateTime, stream);
        }

        private void Initialize(C1ZipFile zipFile, string fileName, string entryName, System.DateTime dateTime, Stream baseStream)
        {
            _owner = zipFile;
            _entryName = entryName;
            _fileName = fileName;
            _dateTime = dateTime;
            _cancel = false;

            this.InitStream(baseStream, zipFile.CompressionLevel, false, true);
            // The buffer stays open past the base disposal, so Dispose can rewind it and
            // AddCompressed can read it before Dispose closes it explicitly.
            this.OwnsBaseStream = false;
        }

        /// <summary>
        /// When memory is false, the buffer is backed by a temporary file named with a new GUID.
        /// This initializes and returns the same instance it is called on.
        /// </summary>
        internal async Task<ZipEntryStreamWriter> CreateAsync(C1ZipFile zipFile, string fileName, string entryName, System.DateTime dateTime, bool memory)
        {
            Stream stream;

            if (memory)
            {
                stream = new MemoryStream();
            }
            else
            {
                StorageFolder folder = ApplicationData.Current.TemporaryFolder;
                System.Guid fileGuid = System.Guid.NewGuid();
                StorageFile file = await folder.CreateFileAsync(fileGuid.ToString(), CreationCollisionOption.ReplaceExisting);
                var randomAccessStream = await file.OpenAsync(FileAccessMode.ReadWrite);
                stream = randomAccessStream.AsStreamForWrite();

                // Need to delete the file right away because we are using streams
                await file.DeleteAsync();
                file = null;
            }

            this.Initialize(zipFile, fileName, entryName, dateTime, stream);

            return this;
        }

        /// <summary>
        /// The data is still buffered and disposed, but no entry is added to the archive.
        /// </summary>
        public void Cancel()
        {
            _cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs before the buffer is rewound and read. The finally block closes
            // the buffer even if AddCompressed throws.
            base.Dispose(disposing);

            try
            {
                if (!_cancel)
                {
                    this.BaseStream.Position = 0;
                    this.AddCompressed();
                }
            }
            finally
            {
                this.BaseStream.Dispose();
            }
        }

        /// <summary>
        /// Adds external compressed file to zip file.
        /// </summary>
        private void AddCompressed()
        {
            C1ZipEntry entry = new C1ZipEntry(_owner);
            entry.SetNameAndFlags(_fileName, _entryName, _dateTime);

            // Removing an existing entry with the same file name keeps names unique, so writing an
            // entry again replaces it.
            int index = _owner.Entries.IndexOf(entry.FileName);
            if (index >= 0)
                _owner.Remove(index);

            Stream myStream = null;

            try
            {
                myStream = _owner.OpenInternal(_owner.FileName);
                _owner.Entries.Add(entry);

                // The new entry starts where the central directory began. Truncating there
                // discards the old directory, which is written again after the data. For example,
                // with 100 prefix bytes and _offset 5000, the local header goes at 5100.
                entry._offset = _owner._bytesBeforeZip + _owner._offset;
                myStream.SetLength(entry._offset);	// chop!

                entry._szComp = SizeCompressedLong + (entry.IsEncrypted ? 12 : 0);
                entry._szOriginal = SizeUncompressedLong;
                myStream.Position = entry._offset;
                // This header only reserves space. It is rewritten after the data, once the CRC
                // and final sizes are known.
                entry.WriteLocalHeader(myStream);

                Stream inputStream = base.BaseStream;
                inputStream.Position = 0;
                // write encryption header
                if (entry.IsEncrypted)
                {
                    C1CryptStream cs = new C1CryptStream(entry, myStream);
                    byte[] cryptHdr = new byte[12];
                    long modTime = entry._modTime << 16;      // use modification time instead of CRC
                    cs.CryptCryptHeader(modTime, cryptHdr);
                    myStream.Write(cryptHdr, 0, cryptHdr.Length);
                    // The 12-byte header is written to myStream directly, and the entry data is
                    // copied through cs.
                    C1ZipFile.StreamCopy(cs, inputStream, inputStream.Length);
                    entry._szComp = SizeCompressedLong + 12;
                }
                else
                {
                    // The buffer already holds compressed bytes, so they are copied unchanged.
                    C1ZipFile.StreamCopy(myStream, inputStream, inputStream.Length);
                    entry._szComp = SizeCompressedLong;
                }

                entry._szOriginal = SizeUncompressedLong;
                entry._crc32 = Checksum;

                // The header is rewritten in place with the final CRC and sizes, then the position
                // returns to the end for the central directory.
                myStream.Position = entry._offset;
                entry.WriteLocalHeader(myStream);
                myStream.Position = myStream.Length;

                // _offset is kept relative to the start of the zip data, excluding the prefix
                // bytes that _bytesBeforeZip counts.
                _owner._offset = myStream.Position - _owner._bytesBeforeZip;
                _owner.WriteCentralDir(myStream);
            }
            finally
            {
                // Runs even when writing fails, and also when myStream was never opened.
                _owner.CloseInternal(myStream);
            }
        }
    }
}
