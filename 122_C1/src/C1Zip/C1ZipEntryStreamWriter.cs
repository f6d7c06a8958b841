using System;
using System.Collections.Generic;
using System.IO;

namespace C1.C1Zip
{
    internal class StringTables
    {
        #region Private ctor

        private StringTables()
        {
        }

        #endregion

        #region public method(s)

        /// <summary>
        ///  Searches for localized string corresponding to the supplied key.
        /// </summary>
        /// <param name="key">Key to search.</param>
        /// <returns>The localized string corresponding to supplied key (or same key if not found).</returns>
        internal static string GetString(string key)
        {
            return key;
        }
        #endregion
    }
}

namespace C1.C1Zip
{
    /// <summary>
    /// Stream that allows adding entries to the zip archive directly (without loading the entire input stream into memory at once).
    /// </summary>
    internal class ZipEntryStreamWriter : C1ZStreamWriter
    {
        C1ZipFile _zip;
        string _entryName;
        string _tempFileName;
        string _fileName;
        bool _cancel;
        DateTime _entryTime;

        //------------------------------------------------------------------------
        #region ** ctor

        internal ZipEntryStreamWriter(C1ZipFile zipFile, string fileName, string entryName, DateTime dateTime, bool memory)
        {
            // store destination file
            Stream s;

            // in memory
            if (memory)
            {
                // In-memory mode: the whole compressed entry is buffered in a MemoryStream until
                // Close.
                _tempFileName = null;
                s = new MemoryStream();
            }

            // using temporary file
            else
            {
                // Reuse the archive's temp file name when one is set; otherwise create a fresh
                // temp file.
                _tempFileName = zipFile._tempFileName;
                if (_tempFileName == null || _tempFileName.Length == 0)
                {
                    _tempFileName = System.IO.Path.GetTempFileName();
                }
                s = new FileStream(_tempFileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, FileShare.None);
            }

            // initialization
            _init(zipFile, fileName, entryName, dateTime, s);
        }

        // initialization
        private void _init(C1ZipFile zipFile, string fileName, string entryName, DateTime dateTime, Stream baseStream)
        {
            // save file/entry names
            _zip = zipFile;
            _entryName = entryName;
            _fileName = fileName;
            _entryTime = dateTime;
            _cancel = false;

            // OwnsBaseStream must be false so base.Close() leaves the buffer open for Close to
            // copy it into the archive.
            InitStream(baseStream, zipFile.CompressionLevel, false, true);
            OwnsBaseStream = false; // asking to NOT to dispose the inner stream
        }
        /// <summary>
        /// Cancels changes to zip file.
        /// </summary>
        public void Cancel()
        {
            _cancel = true;
        }
        /// <summary>
        /// Order matters. base.Close() flushes the last compressed bytes so the sizes and Checksum
        /// are final before the copy. The finally block closes the buffer and deletes the temp file
        /// even when the update throws.
        /// </summary>
        public override void Close()
        {
            base.Close();
            try
            {
                if (!_cancel)
                {
                    BaseStream.Position = 0;
                    _updateZipFile();
                }
            }
            finally
            {
                BaseStream.Close();
                if (BaseStream is FileStream)
                {
                    File.Delete(_tempFileName);
                }
            }
        }

        #endregion ** ctor
        //------------------------------------------------------------------------

        /*
         * Writes the data that has already been deflated into the zip archive as a new entry.
         */
        private void _updateZipFile()
        {
            // create a new zip entry with final name
            C1ZipEntry zNew = new C1ZipEntry(_zip);
            // Name and flags are set first because the duplicate lookup below uses zNew.FileName.
            zNew.SetNameAndFlags(_fileName, _entryName, _entryTime);

            // remove past versions of the entry we are adding
            int iOlder = _zip.Entries.IndexOf(zNew.FileName);
            // An existing entry with the same name is replaced, not duplicated.
            if (iOlder >= 0)
            {
                _zip.Remove(iOlder);
            }

            // get output stream
            Stream outStreamZip = null;
            try
            {
                outStreamZip = _zip.OpenInternal(_zip.FileName);

                // add entry to list in zip file to count in centralDir size when writing new comments.
                ((List<C1ZipEntry>)_zip.Entries).Add(zNew);

                // write new entry
                zNew._offset = _zip._bytesBeforeZip + _zip._offset;
                // Truncating at the new entry's offset drops the old central directory; it is
                // rewritten after the data.
                outStreamZip.SetLength(zNew._offset);
                // Sizes are set before the first header write. Encryption adds a 12-byte header to
                // the compressed size, e.g. 1000 compressed bytes are stored as 1012.
                zNew._szComp = SizeCompressedLong + (zNew.IsEncrypted ? 12 : 0);     // update final compressed size
                zNew._szOriginal = SizeUncompressedLong;
                outStreamZip.Position = zNew._offset;

                // This first header reserves space. It is rewritten in place at the same offset
                // once the CRC is known.
                zNew.WriteLocalHeader(outStreamZip);

                Stream inStream = BaseStream;
                inStream.Position = 0;

                // crypt stream if necessary
                if (zNew.IsEncrypted)
                {
                    C1CryptStream cs = new C1CryptStream(zNew, outStreamZip);

                    // write crypt header to the stream
                    byte[] header = new byte[12];
                    // The crypt header is built from the entry's modification time shifted left 16
                    // bits.
                    long timpack = zNew._modTime << 16;
                    cs.CryptCryptHeader(timpack, header);
                    // The 12-byte crypt header precedes the encrypted data in the archive.
                    outStreamZip.Write(header, 0, header.Length);

                    // write crypted data to zip stream
                    C1ZipFile.StreamCopy(cs, inStream, inStream.Length);
                    zNew._szComp = SizeCompressedLong + 12;     // update final compressed size
                }
                else
                {
                    // write data to zip stream
                    C1ZipFile.StreamCopy(outStreamZip, inStream, inStream.Length);
                    zNew._szComp = SizeCompressedLong;     // update final compressed size
                }

                zNew._szOriginal = SizeUncompressedLong; // update final uncompressed size
                // CRC of the uncompressed data, accumulated by the base writer as data was
                // written.
                zNew._crc32 = Checksum;                   // update final crc checksum

                // write zip entry info
                outStreamZip.Position = zNew._offset;
                zNew.WriteLocalHeader(outStreamZip);

                // The central directory goes after the new entry's data. _zip._offset records
                // where it starts so the next addition begins there.
                outStreamZip.Position = outStreamZip.Length;
                _zip._offset = outStreamZip.Position - _zip._bytesBeforeZip;
                _zip.WriteCentralDir(outStreamZip);

            }
            finally
            {
                // Runs even when writing fails, so the archive stream is always released.
                _zip.CloseInternal(outStreamZip);
            }

        }
    }
}
